/*
 * Outro view that keeps the caller's parameters and the map scroll offsets its nested states
 * share; they scroll the map through ScrollMapView and finish through CloseView.
 */
using System;
using UnityEngine;

public partial class StoryOutroView : UIView
{
    private StoryOutroViewParameters parameters;
    private Vector2 startMapOffset;
    private Vector2 endMapOffset;


    public class StoryOutroViewParameters
    {
        public Action done;
        public MainMapView mainMapView;
    }

    protected override void ViewLoad(params object[] parameters)
    {
        // The first parameter must be a StoryOutroViewParameters, or the cast throws.
        this.parameters = (StoryOutroViewParameters)parameters[0];
    }

    void PlayClicked(UIEvent e)
    {
        CloseView();
    }

    private void CloseView()
    {
        // done runs before Close, so the caller sees completion while the view is still open.
        this.parameters.done();
        this.Close();
    }

    /// <summary>
    /// Scrolls the panel and moves the map's parent by the opposite y, so a position of (0,-1680)
    /// puts the parent at y 1680.
    /// </summary>
    static void ScrollMapView(Vector2 position, MainMapView mainMapView)
    {
        mainMapView.ScrollPanel.SetScroll(position);
        var pos = mainMapView.transform.parent.localPosition;
        pos.y = -position.y;
        mainMapView.transform.parent.localPosition = pos;
    }

    private Camera MapViewCamera(UIView mapView)
    {
        return UIViewManager.Instance.GetViewLayerWithView(mapView).UICamera.cachedCamera;
    }
}

public class StoryOutroViewStates : StoryStateMachine
{
    public StoryOutroView.ShowMap showMap;
    public StoryOutroView.SadBees sadBees;
    public StoryOutroView.BeesOutsideHive beesOutsideHive;
    public StoryOutroView.ScrollBack scrollBack;
    
    protected override StoryState[] GetStates()
    {
        return new StoryState[]
            {
                this.showMap, 
                this.sadBees, 
                this.beesOutsideHive, 
                this.scrollBack,
            };
    } 
}
