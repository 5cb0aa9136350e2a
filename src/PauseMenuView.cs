using UnityEngine;

/// <summary>
/// The pause menu of a level: resume, or quit the level. Once a move is made, quitting costs a
/// life, and the menu says so.
/// </summary>
public class PauseMenuView : UIView
{
	public enum ClosingResult
	{
		Close,
		Quit,
	}

	[SerializeField] private GameObject loseLifeWarning;

	protected override void ViewLoad(object[] parameters)
	{
		LevelSession levelSession = (LevelSession)parameters[0];
		loseLifeWarning.SetActive(levelSession.MovesUsed > 0);
	}

	private void ResumeClicked(UIEvent e)
	{
		Close(ClosingResult.Close);
	}

	private void QuitClicked(UIEvent e)
	{
		Close(ClosingResult.Quit);
	}
}
