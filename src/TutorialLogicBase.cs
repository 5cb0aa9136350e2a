using System;
using System.Collections;

/// <summary>
/// Takes the player through the level's tutorial steps one at a time, on a fiber of its own. The
/// subclass shows a step and waits until it is dismissed.
/// </summary>
public abstract class TutorialLogicBase
{
	// Raised with each step as it becomes current, and with null when the tutorial is over.
	public event Action<TutorialStep> ChangedStep = delegate { };

	private readonly Fiber fiber = new Fiber();

	protected LevelSession Session { get; private set; }

	public TutorialStep CurrentStep { get; private set; }

	public bool HasSteps
	{
		get { return Session.GetTutorialSteps().Any(); }
	}

	public void Initialize(LevelSession session)
	{
		Session = session;
	}

	public void Begin()
	{
		fiber.Start(RunSteps());
	}

	// Stops the tutorial where it is, without reporting it as over.
	public void Destroy()
	{
		fiber.Terminate();
		CurrentStep = null;
	}

	protected abstract IEnumerator WaitForStep(TutorialStep step, bool isFirstStep);

	private IEnumerator RunSteps()
	{
		bool isFirstStep = true;
		foreach (TutorialStep step in Session.GetTutorialSteps())
		{
			SetCurrentStep(step);
			yield return WaitForStep(step, isFirstStep);
			isFirstStep = false;
		}
		SetCurrentStep(null);
	}

	private void SetCurrentStep(TutorialStep step)
	{
		CurrentStep = step;
		ChangedStep(step);
	}
}
