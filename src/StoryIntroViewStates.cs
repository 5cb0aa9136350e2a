/*
 * Hands the intro's four serialized states (hive zoom, inside, playing, spider sucking) to the
 * base state machine, in array order.
 */
using UnityEngine;

public class StoryIntroViewStates : StoryStateMachine
{
    public StoryIntroView.HiveZoomState hiveZoom;
    public StoryIntroView.InsideHiveState inside;
    public StoryIntroView.PlayingState playing;
    public StoryIntroView.SpiderSucking spiderSucking;

    protected override StoryState[] GetStates()
    {
        return new StoryState[] { hiveZoom, inside, playing, spiderSucking };
    }
}
