/*
 * Shows title and text steps, passed as the view's first parameter, one at a time; each Continue
 * click moves the shared index on.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows tournament messages one after another; it closes after the last.
/// </summary>
public class TournamentTutorialView : UIView
{
	[SerializeField] private UILabel titleLabel;
	[SerializeField] private UILabel textLabel;

	private List<TournamentSetup.TutorialStep> steps;
	private int step;

	protected override void ViewLoad(object[] parameters)
	{
		steps = (List<TournamentSetup.TutorialStep>)parameters[0];
		ShowStep();
	}

	private void ShowStep()
	{
		titleLabel.text = L.Get(steps[step].title);
		textLabel.text = L.Get(steps[step].text);
	}

	private void ContinueClicked(UIEvent e)
	{
		// The index moves on before the check, so with three steps the third click closes the
		// view.
		if (++step < steps.Count)
		{
			ShowStep();
		}
		else
		{
			Close(0);
		}
	}
}
