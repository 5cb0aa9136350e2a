/*
 * Holds one orientation's HUD: a score bar, a pause button and size references for the booster bar
 * and the board. Initialize stores the session, the shared booster bar and the pause callback.
 * Enable then initializes the score bar and moves the shared booster bar under this layout, and
 * Disable uninitializes the score bar.
 */
using System;
using UnityEngine;

public class GameViewLayout : MonoBehaviour
{
	[SerializeField] private UIInstantiator scoreBar;
	[SerializeField] private UIElement boosterBarReference;
	[SerializeField] private GameObject pauseButton;
	[SerializeField] private UIElement boardSizeReference = null;

	private Action pauseButtonClicked;
	private LevelSession levelSession;
	private BoosterBar boosterBar;

	public ScoreBar ScoreBar { get { return scoreBar.GetInstance<ScoreBar>(); } }
	public UIElement BoardSizeReference { get { return boardSizeReference; } }

	public void Initialize(LevelSession levelSession, BoosterBar boosterBar, Action pauseButtonClicked)
	{
		this.levelSession = levelSession;
		// The pause button is hidden only on the level with Index 0 of MainLevelDatabase.
		pauseButton.SetActive(!(levelSession.Level.LevelCollection is MainLevelDatabase && levelSession.Level.Index == 0));
		this.pauseButtonClicked = pauseButtonClicked;
		this.boosterBar = boosterBar;
	}

	private void PauseButtonClicked(UIEvent e)
	{
		if(pauseButtonClicked != null)
		{
			pauseButtonClicked();
		}
	}

	public void Enable()
	{
		ScoreBar.Initialize(levelSession);

		// The one booster bar is reparented to this layout's reference, placed at its origin and
		// resized to its size.
		boosterBar.transform.parent = boosterBarReference.transform;
		boosterBar.transform.localPosition = Vector3.zero;
		boosterBar.GetElement().SetSizeAndDoLayout(boosterBarReference.Size);
	}

	public void Disable()
	{
		ScoreBar.Uninitialize();
	}
}
