/*
 * Flower blocker with one petal per colour enabled in the level, cleared by hitting it with each
 * of those colours. clearedColors maps every level colour to whether it is done: splash counts
 * only from an uncleared colour, and a power hit clears a random uncleared one. Petal fold-outs
 * run on a manual hit fiber stepped in Update, while face idles and reactions share
 * animationFiber. When the last colour clears, all six petals are shown and folded out, and the
 * blocker scales away along removalCurve before it is removed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Fibers;

public class MultiBlocker : Piece {
    [System.Serializable]
    public class Petal {
        public MatchFlag color;
        public SkeletonAnimation spine;
        public string foldOutAnimation;
    }

    [SerializeField]
    private SkeletonAnimation faceSpine;

    [SerializeField]
    private string stillAnimation;
    [SerializeField]
    private List<string> idleAnimations;
    [SerializeField]
    private List<string> hitAnimations;
    [SerializeField]
    private List<string> removeAnimations;

    [SerializeField]
    private AnimationCurve removalCurve;
    [SerializeField]
    private AnimationCurve shimmerScaleCurve;

    [SerializeField]
    private UISprite shimmer;

    /// <summary>
    /// Six slots, one per possible colour; GetPetal returns the first slot with the requested
    /// colour, or null.
    /// </summary>
    [SerializeField]
    private Petal[] petals = new Petal[6];

    private Fiber animationFiber = new Fiber();
    private Fiber hitFiber = new Fiber(FiberBucket.Manual);

    /// <summary>
    /// Keys are the colours in play; false means not yet cleared.
    /// </summary>
    private Dictionary<MatchFlag, bool> clearedColors = new Dictionary<MatchFlag, bool>();

    private Petal GetPetal(MatchFlag color) {
        for(int i = 0; i < petals.Length; i++) {
            if(petals[i].color == color)
                return petals[i];
        }

        return null;
    }

    protected override void OnSpawned() {
        base.OnSpawned();

        shimmer.gameObject.SetActive(false);
    }

    protected override void OnDespawned() {
        base.OnDespawned();

        Fiber.TerminateIfAble(animationFiber);
    }

    protected override void OnDestroy() {
        Fiber.TerminateIfAble(animationFiber);
    }

    public override bool HasGravity {
        get { return false; }
    }

    public override void Hit(IHitResolver resolver) {
        // Only the first hit of a resolution is handled.
        if(resolver.HitNumber > 0)
            return;

        // Trying to determine which color is passed to this functions
        MatchFlag hitMatchFlag = string.Empty;
        if(resolver.Hit.cause == HitCause.Power) {
            Lottery<MatchFlag> lottery = new Lottery<MatchFlag>();
            // Equal weights make each uncleared colour equally likely; with none left a power hit
            // does nothing.
            foreach(var entry in clearedColors) {
                if(!entry.Value)
                    lottery.Add(1, entry.Key);
            }

            if(lottery.Count == 0)
                return;

            hitMatchFlag = lottery.PickRandomItem();
        } else if(resolver.Hit.causedBy != null) {
            // For a PowerMagic source the colour comes from ColorToClear instead of its MatchFlag.
            if(resolver.Hit.causedBy is PowerMagic)
                hitMatchFlag = ((PowerMagic)(resolver.Hit.causedBy)).ColorToClear;
            else
                hitMatchFlag = resolver.Hit.causedBy.MatchFlag;
        }

        // Colours outside the level are ignored; a colour already cleared is set again and replays
        // its hit.
        if(clearedColors.ContainsKey(hitMatchFlag))
            clearedColors[hitMatchFlag] = true;
        else
            return;

        resolver.QueueAnimation(ScheduleHit(hitMatchFlag));

        // If not everything is cleared 
        foreach(var entry in clearedColors) {
            if(!entry.Value) {
                // Any colour left keeps the blocker alive with a random hit face.
                animationFiber.Push(PlayAndWait(hitAnimations.GetRandom()));
                return;
            }
        }

        // Everything has been cleared, animate removal
        animationFiber.Start(PlayAndWait(removeAnimations.GetRandom()));
        resolver.QueueAnimation(AnimateRemoval(), 0.5f);
        // Removal is timed to the length of removalCurve, the same curve AnimateRemoval scales
        // with.
        resolver.MarkForRemoval(removalCurve.Duration(), -1);
    }

    public override bool CanBeHit(HitMark hit) {
        if(hit.cause == HitCause.Power)
            return true;

        // Example with Red, Blue and Green enabled: a Blue splash passes until Blue is cleared,
        // and a Yellow splash never does.
        if(hit.cause == HitCause.Splash && hit.causedBy != null) {
            MatchFlag matchFlag;
            if(hit.causedBy is PowerMagic)
                matchFlag = ((PowerMagic)(hit.causedBy)).ColorToClear;
            else
                matchFlag = hit.causedBy.MatchFlag;

            // When splash hitting the blocker, only allow hits from one of the colors in level (and not already gone)
            if(!clearedColors.ContainsKey(matchFlag))
                return false;

            bool alreadyCleared = clearedColors[matchFlag];
            if(!alreadyCleared)
                return true;
        }

        return false;
    }

    public override void InitializeFromLevel(GameBoard board, Level.CellInfo cellInfo, Level.TileElementInfo pieceInfo) {
        shimmer.gameObject.SetActive(false);

        clearedColors.Clear();
        // Reloading rebuilds the map from the level's colours, all uncleared.
        foreach(var color in board.LevelSession.LevelAsset.enabledColors)
            clearedColors[color] = false;
        AlignPeddles();

        // Start idle logic
        animationFiber.Start(IdleLogic());
    }

    private IEnumerator ScheduleHit(MatchFlag color) {
        // Runs on hitFiber instead of the resolver's queue, so the queued step returns at once and
        // the fold-out continues through Update.
        hitFiber.Start(AnimateHit(color));
        yield break;
    }

    private IEnumerator AnimateHit(MatchFlag color) {
        SingletonAsset<SoundDatabase>.Instance.pieceHit.GetSound(TypeId).Play();

        Petal petal = GetPetal(color);

        var anim = petal.spine.PlayAnimation(0, petal.foldOutAnimation, false, true);
        // If the fiber is stopped early, the petal snaps to its folded-out pose and keeps it with
        // no track left.
        yield return new Fiber.OnExit(() => {
            anim.Time = anim.EndTime; // Jump to end
            petal.spine.Update(anim.EndTime); // Apply pose
            petal.spine.state.ClearTracks(); // Clear pose to allow others to change it
        });

        yield return FiberAnimation.ShakeLocalPosition(transform, transform.localPosition, null, 0.3f, 10f, 30f);
        // Waits the fold-out's full length again after the shake ends.
        yield return FiberHelper.Wait(anim.EndTime);
    }

    private IEnumerator FoldOutPetal(Petal petal) {
        yield return petal.spine.PlayTimeline("animation", 0.6f);
        petal.spine.state.ClearTracks();
    }

    private IEnumerator AnimateRemoval() {
        SingletonAsset<SoundDatabase>.Instance.pieceCleared.GetSound(TypeId).Play();

        shimmer.gameObject.SetActive(true);

        // Activate all petals
        clearedColors.Clear();
        // Filling the map with all six colours makes AlignPeddles show every petal, spaced 60
        // degrees apart.
        clearedColors.Add("Red", false);
        clearedColors.Add("Green", false);
        clearedColors.Add("Blue", false);
        clearedColors.Add("Yellow", false);
        clearedColors.Add("Pink", false);
        clearedColors.Add("Purple", false);
        AlignPeddles();

        // Stopping hitFiber snaps any running petal fold-out to its end through its OnExit.
        hitFiber.Terminate();

        // Play shimmer and continue from hit
        this.ZSorter().layer = ZLayer.AboveTilesAndPieces2;

        var enums = new List<IEnumerator>();
        for(int i = 0; i < petals.Length; i++) {
            enums.Add(FoldOutPetal(petals[i]));
        }
        enums.Add(FiberAnimation.ScaleTransform(transform, Vector3.zero, Vector3.one, removalCurve));
        enums.Add(FiberAnimation.ScaleTransform(shimmer.transform, Vector3.zero, Vector3.one, shimmerScaleCurve));
        // Petal fold-outs, body scale and shimmer scale run together; the blast effect plays once
        // all of them finish.
        yield return FiberHelper.RunParallel(enums);

        EffectPool.Instance.SpawnEffect("BlastEffect", transform.position, gameObject.layer);
    }

    private void AlignPeddles() {
        // Align all cleared
        int clearIndex = 0;
        for(int i = 0; i < petals.Length; i++) {
            petals[i].spine.gameObject.SetActive(false);
        }

        foreach(var entry in clearedColors) {
            var petal = GetPetal(entry.Key);
            petal.spine.gameObject.SetActive(true);
            // Visible petals share the circle evenly: with 4 colours they sit at 0, 90, 180 and
            // 270 degrees.
            petal.spine.transform.localRotation = Quaternion.Euler(0, 0, clearIndex * (360.0f / clearedColors.Count));
            // Apply to track
            petal.spine.state.SetAnimation(0, petal.foldOutAnimation, false);
            petal.spine.Update(0);
            petal.spine.state.ClearTrack(0);
            petal.spine.Update(0);
            clearIndex++;
        }
    }

    private IEnumerator IdleLogic() {
        // Loops until the fiber stops: still pose, a 2 to 4 second wait, then one random idle
        // played to its end.
        while(true) {
            // Make sure to apply the still pose, as we just cleared a random idle
            faceSpine.state.SetAnimation(0, stillAnimation, false);
            faceSpine.Update(0);
            faceSpine.state.ClearTrack(0);
            faceSpine.Update(0);

            yield return FiberHelper.Wait(Random.Range(2.0f, 4.0f));
            yield return PlayAndWait(idleAnimations.GetRandom());
        }
    }

    private IEnumerator PlayAndWait(string anim) {
        var state = faceSpine.PlayAnimation(0, anim, false, false);
        yield return FiberHelper.Wait(state.endTime);
    }

    private void Update() {
        // hitFiber is manual, so it only advances here.
        if(hitFiber != null)
            hitFiber.Step();
    }
}
