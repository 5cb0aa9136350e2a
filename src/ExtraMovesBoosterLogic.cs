/*
 * Runs a booster that starts on any click outside the booster bar. It then flies a bee in and
 * resets every active time bomb if there are any. Next it grants extra moves one at a time while
 * the moves counter flashes, and finally flies the bee off past the right edge of the view. The
 * animation works as in the clear booster. MoveAndScaleBee writes animatedPosition, and Update
 * applies it with a hover bob and a depth offset. StartSequence shows a message after each fly-in.
 * When bombs exist it runs twice: first with the bomb message, then with the title.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using TileTypes;
using NinjaUI;
using NinjaEvents;

public class ExtraMovesBoosterLogic : BoosterLogic
{
    public SkeletonAnimation spineObject;
    public Transform visualPivot;
    /// <summary>
    /// Depth recorded by StartSequence and used by Update as z - 30. It is 0 until StartSequence
    /// has run.
    /// </summary>
    float z;
    protected Vector3 animatedPosition;
    /// <summary>
    /// Distance beyond half the view width that the bee flies to at the end.
    /// </summary>
    public float visualSize = 300f;
    /// <summary>
    /// Each move is granted separately with 0.3 s between them, so the default 5 takes 1.5 s.
    /// </summary>
    public int amountOfMovesToGive = 5;
    float hoverFactor = 15;


    protected override string SelectionMessage()
    {
        BBBoosterMetaData metaData = Synetro.InventoryManager.Instance.GetMetaData<BBBoosterMetaData>((InventoryItem)"BoosterExtraMoves");
        return L.Get(metaData.SelectionText);
    }

    protected override IEnumerator SelectionPhase(LevelSession session, GameView gameView)
    {


        this.visualPivot.gameObject.SetActive(false);

        while (true)
        {
            yield return null;

            if (Input.GetMouseButtonDown(0))
            {
                // The click is converted with the UI camera and tested against the booster bar's
                // world rect. A click inside the bar is ignored and waiting continues. Any other
                // click ends the phase.
                Vector3 wp = UIViewManager.Instance.GetCamera().ScreenToWorldPoint
                (Input.mousePosition);
                Rect r = gameView.BoosterBar.GetElement().GetRectInWorldPos();

                if (r.Contains(wp))
                {
                    continue;
                }
                else
                {
                    break;
                }
            }
        }


    }

    public override IEnumerator Logic(LevelSession session)
    {

        int numberOfBombs = GameBoard.Instance.ActivePieceTypes<TimeBomb>().Count();
        var metaData = Synetro.InventoryManager.Instance.GetMetaData<BBBoosterMetaData>((InventoryItem)"BoosterExtraMoves");

        // The opening message depends on whether any time bomb is active.
        if (numberOfBombs > 0)
        {
            yield return StartSequence(0.1f, L.Get("Resetting Bombs!"));
        }
        else
        {
            yield return StartSequence(0.1f, L.Get(metaData.Title));
        }
        this.visualPivot.gameObject.SetActive(true);
        this.spineObject.state.SetAnimation(0, "active", false);

        // Parks the bee 150 units left of and below the moves counter while it fires.
        Vector3 shootingOffset = new Vector3(-150, -150, 0);
        GameView gameView = UIViewManager.Instance.FindView<GameView>();
        ScoreBar scoreBar = gameView.ScoreBar;

        if (numberOfBombs > 0)
        {

            // Returns the bee to its home position at full scale over 0.3 s before the reset.
            yield return MoveAndScaleBee(this.transform.position, 1f, SingletonAsset<CurvesDatabase>.Instance.easeInOut, 0.3f);

            this.spineObject.state.SetAnimation(0, "action", true);

            // Each active bomb is reset and gets its own blast effect, while a single shot sound
            // plays for all of them.
            foreach (TimeBomb timebomb in GameBoard.Instance.ActivePieceTypes<TimeBomb>())
            {
                timebomb.Reset();
                EffectPool.Instance.SpawnEffect("BlastEffect", timebomb.transform.position, gameObject.layer, new object[0]);
            }
            SingletonAsset<SoundDatabase>.Instance.raygunShot.Play();

            yield return FiberHelper.Wait(0.6f);

            this.spineObject.state.SetAnimation(0, "idle", true);
            // The second sequence starts again from world origin, at scale 1 this time, and then
            // shows the title.
            yield return StartSequence(1f, L.Get(metaData.Title));
        }


        yield return MoveAndScaleBee(scoreBar.MovesPivot.position + shootingOffset, 1f, SingletonAsset<CurvesDatabase>.Instance.easeInOut, 0.5f);
        this.spineObject.state.SetAnimation(0, "action", true);

        for (int i = 0; i < amountOfMovesToGive; i++)
        {
            SingletonAsset<SoundDatabase>.Instance.raygunShot.Play();
            EffectPool.Instance.SpawnEffect("BlastEffect", scoreBar.MovesPivot.position, gameObject.layer, new object[0]);
            scoreBar.FlashMoves();
            // One move is added per iteration and the UI is refreshed each time, so the counter
            // visibly rises step by step.
            session.AddExtraMoves(1);
            scoreBar.UpdateUI();
            yield return FiberHelper.Wait(0.3f);
        }

        this.spineObject.state.SetAnimation(0, "idle", true);
        Vector3 target = this.visualPivot.transform.position;
        // Keeps the current y and z and sets x to half the view width plus visualSize. Example:
        // width 1080 gives 540 + 300 = 840.
        target.x = (gameView.GetElementSize().x * 0.5f) + visualSize;
        yield return MoveAndScaleBee(target, 1f, SingletonAsset<CurvesDatabase>.Instance.easeInOut, 0.5f);
    }

    /// <summary>
    /// Works like the clear booster's start sequence, but the starting scale is a parameter: 0.1
    /// for the first run and 1 for the second.
    /// </summary>
    protected IEnumerator StartSequence(float startScale, string message1, float x= 0, float waitTime=1)
    {
        this.visualPivot.gameObject.SetActive(false);
        this.z = this.transform.position.z;
        SingletonAsset<SoundDatabase>.Instance.boosterActivated.Play();
        visualPivot.gameObject.SetActive(true);
        // MoveAndScaleBee reads its start from this position, so each fly-in begins at world
        // origin.
        visualPivot.transform.position = new Vector3(0, 0, 0);
        visualPivot.transform.localScale = Vector3.one * startScale;
        yield return MoveAndScaleBee(this.transform.position + new Vector3(x, 0f, 0f), 1f, SingletonAsset<CurvesDatabase>.Instance.easeInOut, 0.5f);
        SingletonAsset<SoundDatabase>.Instance.coolMove.Play();
        
            SpawnedEffect effect = (EffectPool.Instance.SpawnEffect("GameMessage", this.transform.position + new Vector3(0,300,-40), gameObject.layer, new object[]
            {
            message1
            }));
        yield return effect.WaitUntilFinished();
        
    }
    /// <summary>
    /// Tweens from the pivot's current position and x scale to the targets. The position goes into
    /// animatedPosition for Update, and the scale is set directly.
    /// </summary>
    protected IEnumerator MoveAndScaleBee(Vector3 endPos, float endScale, AnimationCurve curve, float duration)
    {
        Vector3 src = this.visualPivot.transform.position;
        float scale = this.visualPivot.transform.localScale.x;
        yield return FiberAnimation.Animate(duration, curve, delegate(float t)
        {
            this.animatedPosition = FiberAnimation.LerpNoClamp(src, endPos, t);
            this.visualPivot.localScale = Vector3.one * Mathf.Lerp(scale, endScale, t);

        }, false);
        yield break;
    }
    /// <summary>
    /// Example: when the sine is 1, the pivot sits at animatedPosition + (0, 15, z - 30).
    /// </summary>
    private void Update()
    {
        Vector3 p = this.animatedPosition +
            new Vector3(0, Mathf.Sin(Time.timeSinceLevelLoad * 10) * this.hoverFactor, this.z - 30);

        this.visualPivot.transform.position = p;
    }

}
