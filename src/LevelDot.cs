/*
 * Draws a main-map level dot from its level proxy: the name label, the locked or unlocked root,
 * the normal or hard pivot and sprite, the hard banner and the stars. Outside play mode it sets
 * only the label.
 */
using Synetro;
using UnityEngine;

public class LevelDot : MapDot
{
	public UILabel nameLabel;
	public MapDotStars stars;

	public GameObject enabledRoot;
	public GameObject disabledRoot;
	public GameObject normalPivot;
	public GameObject hardPivot;

	public UISprite normalDotSprite;
	public UISprite hardDotSprite;
	public GameObject hardBanner;
	
	protected override ILevelCollection LevelContext
	{
		get { return SingletonAsset<MapsAndLevelsBundle>.Instance.GetLevelDatabase<MainLevelDatabase>(); }
	}
	
	protected override void UpdateUI(bool gameIsRunning)
	{
		 // An invalid level shows "???" and leaves every other widget as it was.
		 if (!Level.IsValid)
		 {
			 if (nameLabel != null)
			 {
				 nameLabel.text = "???";
			 }
			 return;
		 }

		 if (nameLabel != null)
		 {
		 	nameLabel.text = Level.DisplayName;
		 }

		 if (!Application.isPlaying)
		 {
		 	return;
		 }

		 LevelDifficulty difficulty = Level.LevelDifficulty;
		 if (Level.IsUnlocked)
		 {
			 enabledRoot.SetActive(true);
			 disabledRoot.SetActive(false);
			 hardPivot.SetActive(difficulty == LevelDifficulty.Hard);
			 normalPivot.SetActive(!(difficulty == LevelDifficulty.Hard));
			 
			 UISprite sprite = difficulty == LevelDifficulty.Hard ? hardDotSprite : normalDotSprite;
			 NormalLevelMetaData meta = Level.LevelMetaData as NormalLevelMetaData;

			 // The sprite name comes from the goals database, keyed by the level's goal type and
			 // its difficulty.
			 sprite.SpriteName = SingletonAsset<GoalsDatabase>.Instance.GetSpriteNameForGoalType(meta.GoalType, difficulty);
		 }
		 else
		 {
			 enabledRoot.SetActive(false);
			 disabledRoot.SetActive(true);
		 }

		 // The banner and stars are set whether or not the level is unlocked.
		 hardBanner.SetActive(difficulty == LevelDifficulty.Hard);
		 
		 stars.SetStars(Level.Stars);
	}
}
