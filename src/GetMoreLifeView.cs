/*
 * Borrows the lives overlay while the view is shown. The life button closes the view with 0 only
 * while it has focus, and the overlay is released after it disappears.
 */
using UnityEngine;

public class GetMoreLifeView : UIView
{
	private LivesOverlay livesOverlay;

	void ClosePressed( UIEvent e ) { Close(); }
    protected override void ViewWillAppear() 
	{
		livesOverlay = ObtainOverlay<LivesOverlay>();
	}

	protected override void ViewDidDisappear()
	{
		ReleaseOverlay<LivesOverlay>();
	}
	protected override void ViewGotFocus()
	{
		livesOverlay.OnLifeButtonClicked = () => { Close(0); };
	}

	protected override void ViewLostFocus()
	{
		livesOverlay.OnLifeButtonClicked = null;
	}
}
