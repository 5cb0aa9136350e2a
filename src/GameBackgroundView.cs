/*
 * Loads the level's background texture when the view loads, starts the game music, and unloads the
 * texture when the view unloads.
 */
using UnityEngine;

public class GameBackgroundView : UIView
{
	public UITextureQuad background;
	Texture2D backgroundTexture;
	
	protected override void ViewLoad (object[] parameters)
	{
		if (parameters.Length > 0)
		{
			var level = (LevelProxy)parameters[0];
			var index = level.Index;
			// Alternates two backgrounds every four levels: index 5 gives 1 (back01), and index 9
			// gives 2 % 2 = 0 (back00).
			var subBGIndex = (index / 4) % 2;

			string backgroundResourcePath = string.Format("GameBackgrounds/back{0}", subBGIndex.ToString("D2"));
			backgroundTexture = Resources.Load<Texture2D>(backgroundResourcePath);

			background.SetTexture(backgroundTexture);

			AudioManager.Instance.SetMusic(SingletonAsset<SoundDatabase>.Instance.gameMusic, true);
		}
	}

	protected override void ViewUnload ()
	{
		Resources.UnloadAsset(backgroundTexture);
	}
}
