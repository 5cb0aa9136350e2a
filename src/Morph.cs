/*
 * Normal piece whose colour can change at runtime, shown as a butterfly skin and a matching
 * sprite. ChangeColor sets the colour and either swaps the graphics directly or runs AnimateMorph
 * on a fiber; the public skipNextChange flag swallows exactly one call. It cannot be shuffled and
 * counts for goals as a Normal piece of its current colour.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class Morph : Normal {
    [Serializable]
    public class ColorToSprite {
        public MatchFlag color;

        [UISpriteName]
        public string spriteName;

        public string spineSkin;
    }

    public bool skipNextChange;

    [SerializeField]
    protected List<ColorToSprite> spriteNames;

    [SerializeField]
    private SkeletonAnimation butterfly;

    private Fibers.Fiber animationFiber = new Fibers.Fiber();

    public override bool IsShuffleable {
        get {
            return false;
        }
    }

    protected override void OnDespawned() {
        Fibers.Fiber.TerminateIfAble(animationFiber);
    }

    protected override void OnDestroy() {
        Fibers.Fiber.TerminateIfAble(animationFiber);
    }

    public void ChangeColor(MatchFlag newColor, bool withAnimation = true) {
        // The flag is cleared here, so it skips one call only.
        if(skipNextChange) {
            skipNextChange = false;
            return;
        }

        var oldColor = matchColor;
        matchColor = newColor;

        // Early exit if no visual feedback is needed
        if(!withAnimation) {
            UpdateGfxColor(newColor);
            return;
        }

        animationFiber.Start(AnimateMorph(oldColor, newColor));
    }

    protected override void ClusterRefreshed(List<Hex> cluster) {
    }

    /// <summary>
    /// Initializes the morph color to a random color from the current level
    /// </summary>
    public override void SpawnedByBoard(GameBoard board, LevelSession session) {
        // The flag is cleared first so this silent colour set runs, then set again so the next
        // ChangeColor call after spawning is ignored.
        skipNextChange = false;
        ChangeColor(session.GetRandomColor(), false);
        skipNextChange = true;
        base.SpawnedByBoard(board, session);
    }

    public override PieceId CollectTypeId {
        get {
            return new PieceId(typeof(Normal).Name, MatchFlag);
        }
    }

    private string GetSpriteNameFromColor(MatchFlag color) {
        // The first matching entry wins; an unlisted colour falls back to white.
        foreach(var entry in spriteNames) {
            if(entry.color == color)
                return entry.spriteName;
        }
        return "white";
    }

    private string GetSkinFromColor(MatchFlag color) {
        foreach(var entry in spriteNames) {
            if(entry.color == color)
                return entry.spineSkin;
        }
        return "white";
    }

    private void UpdateGfxColor(MatchFlag color) {
        butterfly.skeleton.SetSkin(GetSkinFromColor(color));
        sprite.SpriteName = GetSpriteNameFromColor(color);
    }

    private IEnumerator AnimateMorph(MatchFlag source, MatchFlag dest) {
        EffectPool.Instance.SpawnEffect("MorphEffect", transform.position, gameObject.layer);

        // The graphics switch at once while the butterfly animation and effect play over them.
        UpdateGfxColor(dest);

        butterfly.PlayAnimation(0, "animation", false, false);

        // The fiber ends after this fixed wait.
        yield return FiberHelper.Wait(0.4888889f);
    }

    protected override Transform MergeTransform() {
        // Merge effects use the butterfly's transform.
        return butterfly.transform;
    }
}
