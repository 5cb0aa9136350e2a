/*
 * Runs the score bar shown during a level: the moves counter, the points label and meter, the
 * collect box row, the bee, and the aftermath plank. Initialize subscribes three session events
 * that all refresh the moves display; Uninitialize removes the same handlers and must be called
 * before the session is dropped. Points are never written directly from events. Instead Update
 * eases smoothPoints toward the session total each frame and rewrites the label and meter only
 * when the rounded-up value changes. A manually stepped fiber, advanced in Update and terminated
 * in OnDestroy, runs the moves flash.
 */
using System.Collections;
using Fibers;
using Jumbo;
using Spine;
using UnityEngine;

public class ScoreBar : MonoBehaviour
{
    [SerializeField] private UILabel movesLabel;
    [SerializeField] private GameObject movesPivot;
    [SerializeField] private UILabel pointsLabel;
    [SerializeField] private ScoreBarMeter meter;
    [SerializeField] private CollectBoxRow collectBoxRow;
    [SerializeField] private ScoreBarBee scoreBarBee;
    [SerializeField] private Transform aftermathBeeSpawnPoint;
    [SerializeField] private AftermathBee aftermathBeePrefab;
    [SerializeField] private SkeletonAnimation plank;

    private LevelSession levelSession;

    /// <summary>
    /// smoothPoints is the eased total being displayed; previousDisplayedPoints is the last whole
    /// number written, so unchanged frames skip the label update.
    /// </summary>
    private float smoothPoints;		
	private int previousDisplayedPoints;
    /// <summary>
    /// A Manual bucket fiber advances only when Step is called, which Update does once per frame.
    /// </summary>
    private readonly Fiber animFiber = new Fiber(FiberBucket.Manual);

    public void Initialize(LevelSession session)
    {
        levelSession = session;
		levelSession.TurnLogic.ResolvePointsCalculated += HandlePointsCalculated;
		levelSession.PointsAdded += HandlePointsAdded;
		levelSession.MovesChanged += HandleMovesChanged;

        collectBoxRow.Initialize(session);

        meter.Initialize(levelSession.Level, levelSession.Points);

		scoreBarBee.gameObject.SetActive(true);
		plank.gameObject.SetActive(false);

		UpdateUI();
        UpdatePoints(levelSession.Points);
        // Starting smoothPoints at the current total stops the label counting up from zero on the
        // first frames.
        smoothPoints = levelSession.Points;

		scoreBarBee.Initialize(session);
		// Starting moves of 10000 or more hide the points label; UpdateUI applies the same limit
		// to the moves display.
		pointsLabel.gameObject.SetActive(levelSession.GetStartingMovesAvailable() < 10000);
	
		// If the goal is already reached, the plank is shown in its end pose. The animation jumps
		// to 1.4333 s, which is 1 + 13/30, the same length AnimatePlankIn waits. The state is
		// updated by zero time and then its tracks are cleared.
		if (levelSession.State == LevelSession.SessionState.GoalReached) {
			plank.gameObject.SetActive(true);
			var track = plank.PlayAnimation( 0, "Aftermath_Plank" );
			track.Time = 1.4333333f;
			Plank.state.Update( 0 );
			Plank.state.ClearTracks();
		}
    }

    public void Uninitialize()
    {
		// These are the three handlers added in Initialize, so levelSession must still be the
		// session passed there.
		levelSession.TurnLogic.ResolvePointsCalculated -= HandlePointsCalculated;
		levelSession.PointsAdded -= HandlePointsAdded;
		levelSession.MovesChanged -= HandleMovesChanged;
		collectBoxRow.Uninitialize();
        scoreBarBee.Uninitialize();
    }

    private void OnDestroy()
    {
        animFiber.Terminate();
    }

    public SkeletonAnimation Plank {
        get { return plank; }
    }

    public Transform AftermathBeeSpawnPoint {
        get { return aftermathBeeSpawnPoint; }
    }

    public Transform MovesPivot
    {
        get {return movesLabel.transform; }
    }

    public CollectBoxRow CollectBoxRow
    {
        get { return collectBoxRow; }
    }

    public UILabel MovesLabel
    {
        get { return movesLabel; }
    }

    private void HandleMovesChanged(LevelSession obj, int amountChanged)
    {
        UpdateUI();
    }

    private void HandlePointsAdded(int obj)
    {
        UpdateUI();
    }
		
	private void HandlePointsCalculated(int pointsForResolve)
	{
        UpdateUI();
	}

    /// <summary>
    /// The fiber is stepped before the points easing on each frame.
    /// </summary>
    private void Update()
    {
        animFiber.Step();
		AnimatePoints();
    }

    public void FlashMoves()
    {
        animFiber.Start(AnimateFlash());
    }

    /// <summary>
    /// Two effects run at once: the moves pivot's scale follows a wobble curve, and its sprite
    /// fades over 0.8 s from the reddish flash color back to grey.
    /// </summary>
    private IEnumerator AnimateFlash()
    {
        UISprite spr = movesPivot.GetComponent<UISprite>();
        Color orgColor = new Color(0.5f, 0.5f, 0.5f, 1f);
        Color flashColor = new Color(1f, 0.6f, 0.5f, 1f);

        yield return FiberHelper.RunParallel(
          FiberAnimation.Animate(0, SingletonAsset<CurvesDatabase>.Instance.bonusBuzzMovesWobble, t => movesPivot.transform.localScale = Vector3.one * t),
          FiberAnimation.Animate(0.8f, t => spr.Color = Color.Lerp(flashColor, orgColor, t)));
    }

    public void UpdateUI()
    {
        movesPivot.SetActive(levelSession.GetStartingMovesAvailable() < 10000);
        movesLabel.text = levelSession.MovesLeft.ToString();
    }

    private void AnimatePoints()
    {
        // The factor deltaTime * 6 closes that share of the gap each frame. At 60 fps the factor
        // is 0.1, so a jump from 0 to 1000 shows 100 after one frame and 190 after two. CeilToInt
        // lets the display reach the target while rising, for example 999.2 shows as 1000.
        smoothPoints = Mathf.Lerp(smoothPoints, levelSession.Points, Time.deltaTime * 6);

		int currentDisplayedPoints = Mathf.CeilToInt(smoothPoints);
		if (currentDisplayedPoints != previousDisplayedPoints)
		{
			UpdatePoints(currentDisplayedPoints);
		}
		previousDisplayedPoints = currentDisplayedPoints;
    }

    private void UpdatePoints(int points)
    {
        pointsLabel.text = L.FormatNumber(points);
        meter.UpdatePoints(points, true);
    }

    public AftermathBee SpawnAftermathBee()
    {
        AftermathBee bee = Instantiate(aftermathBeePrefab);
        // The bee is parented with zero local position and unit scale, so it appears exactly at
        // the spawn point.
        bee.transform.parent = aftermathBeeSpawnPoint;
        bee.transform.localPosition = Vector3.zero;
        bee.transform.localScale = Vector3.one;

        return bee;
    }

    public bool PlankVisible {
        get { return plank.gameObject.activeSelf; }
    }

    public IEnumerator AnimatePlankIn()
    {
        plank.gameObject.SetActive( true );
        plank.PlayAnimation( 0, "Aftermath_Plank" );
        // 1 + 13/30 s, about 1.43 s, is 43 frames at 30 fps. The tracks are cleared once that time
        // has passed.
        yield return FiberHelper.Wait( (1 + 13.0f / 30.0f) );
        Plank.state.ClearTracks();
    }

    public IEnumerator AnimatePlankBounce()
    {
        var track = plank.PlayAnimation( 0, "Aftermath_Plank" );
        track.TimeScale = 1.5f;
        // The bounce is replayed from 1 + 22/30 s at 1.5x speed. After waiting 19/30 s the tracks
        // are cleared.
        track.Time = 1 + 22.0f / 30.0f;
        SingletonAsset<SoundDatabase>.Instance.aftermathPlankBounce.Play();
        yield return FiberHelper.Wait( 19.0f / 30.0f );
        Plank.state.ClearTracks();
    }
}
