/*
 * Queen-shaped power piece that, on activation, hits every Normal-typed piece of one match color
 * on the board, plus their active neighbours, and plays a ray to each one. The color comes from
 * the serialized Color when loaded from a level, or from the clicked piece when created by a
 * merge. Setting ColorToClear also swaps both skeletons to the matching skin. During activation,
 * normalState is turned off and effectState on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;

/// <summary>
/// Power piece that hits every piece of one color.
/// </summary>
public class PowerMagic : PowerPiece
{
    #region Unity fields

    public SkeletonAnimation spine;

    public Transform crownPivot;
    public ParticleSystem crownGlowParticleEffect;
    public AnimationCurve jumpCurve;
    public AnimationCurve jumpSquashAndStretch;

    public GameObject normalState;
    public GameObject effectState;
    public SkeletonAnimation effectQueen;

    #endregion


    #region Properties

    private MatchFlag colorToClear;

    /// <summary>
    /// A value outside the six listed names is only stored; the skins stay as they were.
    /// </summary>
    public MatchFlag ColorToClear
    {
        get
        {
            return colorToClear;
        }
        set
        {
            colorToClear = value;
            switch (value)
            {
                case "Red":
                    {
                        spine.skeleton.SetSkin("Red");
                        effectQueen.skeleton.SetSkin("Red");
                        break;
                    }
                case "Green":
                    {
                        spine.skeleton.SetSkin("Green");
                        effectQueen.skeleton.SetSkin("Green");
                        break;
                    }
                case "Blue":
                    {
                        spine.skeleton.SetSkin("Blue");
                        effectQueen.skeleton.SetSkin("Blue");
                        break;
                    }
                case "Yellow":
                    {
                        spine.skeleton.SetSkin("Yellow");
                        effectQueen.skeleton.SetSkin("Yellow");
                        break;
                    }
                case "Pink":
                    {
                        spine.skeleton.SetSkin("Pink");
                        effectQueen.skeleton.SetSkin("Pink");
                        break;
                    }
                case "Purple":
                    {
                        spine.skeleton.SetSkin("Purple");
                        effectQueen.skeleton.SetSkin("purple");
                        break;
                    }
            }
        }
    }

    public enum ColorType {Red, Green, Blue, Yellow, Pink, Purple}

    /// <summary>
    /// Level data stores the color under the key c; InitializeFromLevel passes its name to
    /// ColorToClear.
    /// </summary>
    [JsonSerializable("c")]
    public ColorType Color { get; set; }

    #endregion


    #region Piece implementation

    public override void Hit(IHitResolver resolver)
    {
        // A piece that is being merged into another is only removed and does not fire.
        if (resolver.Hit.mergeTarget != null)
        {
            resolver.MarkForRemoval();
            return;
        }

        // With no matching pieces the list is empty, and only the activation animation and the
        // removal remain.
        List<Hex> cellsToHit = GetCellsToHit();

        foreach (Hex cell in cellsToHit)
        {
            // Targets and their neighbours all share the 1.7 delay.
            resolver.MarkHit(cell, HitCause.Power, 1.7f);

            // Add fake neighbours to make sure box is also broken
            foreach (Hex activeNeighbour in cell.GetActiveNeighboors())
                resolver.MarkHit(activeNeighbour, HitCause.Splash, 1.7f);

            resolver.QueueAnimation(AnimateRay(cell), 0.7f);
        }

        resolver.QueueAnimation(AnimateActivation());
        resolver.MarkForRemoval();
    }

    #endregion


    #region Board events

    public override void InitializeFromLevel(GameBoard board, Level.CellInfo cellInfo, Level.TileElementInfo pieceInfo)
    {
        base.InitializeFromLevel(board, cellInfo, pieceInfo);

        ColorToClear = Color.ToString();
        UpdateState();

        var track = spine.PlayAnimation(0, "Idle", true);
        track.Time = Random.value*track.EndTime;
    }

    public void UpdateState()
    {
        normalState.SetActive(true);
        effectState.SetActive(false);

        // The effect figure is mirrored horizontally for columns 0 to 3 and unmirrored from column
        // 4 on.
        if (Cell.Coord.x < 4)
        {
            effectState.transform.localScale = new Vector3(-1f, 1f, 1f);
        }
        else
        {
            effectState.transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }

    #endregion


    #region Ray stuff

    /// <summary>
    /// Matches on MatchFlag and on the collect type name Normal, so a TimeBomb, which reports
    /// Normal as its collect type, is also targeted. The queen itself is excluded.
    /// </summary>
    public List<Hex> GetCellsToHit()
    {
        List<Hex> cellsToHit = new List<Hex>();

        foreach (Hex cell in GameBoard.Instance.boardCells)
            if (cell.piece != null && cell.piece != this && cell.piece.MatchFlag == ColorToClear && cell.piece.CollectTypeId.TypeName == typeof(Normal).Name)
                cellsToHit.Add(cell);

        return cellsToHit;
    }

    public override void SpawnedByMerge(Clusters.ClusterMergeInfo info, ref bool removeNow)
    {
        base.SpawnedByMerge(info, ref removeNow);

        // A merged queen clears the color of the piece that was clicked to create it.
        ColorToClear = info.clickedPiece.MatchFlag;
        normalState.SetActive(true);
        effectState.SetActive(false);
    }

    #endregion


    #region Animations

    /// <summary>
    /// Jumps 100 units up and grows to 1.25 scale over 0.2 seconds, holding the Activate animation
    /// at its start for the first 0.1 seconds. It then waits 0.4 seconds in two parts, starting the
    /// crown glow between them. Finally it shakes for 1.2 seconds and spawns the explosion effect.
    /// </summary>
    private IEnumerator AnimateActivation()
    {
        normalState.SetActive(false);
        effectState.SetActive(true);

        SingletonAsset<SoundDatabase>.Instance.pieceHit.GetSound(TypeId).Play();

        TrackEntry anim = effectQueen.PlayAnimation(0, "Activate", false);

        this.ZSorter().layer = ZLayer.AboveTilesAndPieces3;
        yield return FiberHelper.RunParallel(new[]
        {
            FiberAnimation.MoveTransform(transform, transform.position, transform.position + Vector3.up*100f, jumpCurve, 0.2f),
            FiberAnimation.ScaleTransform(transform, Vector3.one, Vector3.one*1.25f, null, 0.2f),
            FiberAnimation.Animate(0.1f, t => { anim.time = 0; })
        });
        yield return FiberHelper.Wait(0.33333333f);
        crownGlowParticleEffect.Play();
        yield return FiberHelper.Wait(0.06666667f);
        yield return FiberAnimation.ShakeLocalPosition(transform, transform.localPosition, null, 1.2f, 5f, 100f);

        EffectPool.Instance.SpawnEffect("QueenExplodeEffect", transform.position, gameObject.layer);
    }

    private IEnumerator AnimateRay(Hex target)
    {
        // The ray takes 0.4 to 0.5 seconds to appear, fires for 0.8 seconds and fades over 0.2.
        var param = new QueenRayEffect.Parameters
        {
            startWorldPosition = crownPivot.transform.position,
            targetWorldPosition = target.WorldPosition,
            rayAppearDuration = 0.4f + Random.value * 0.1f,
            rayFireDuration = 0.8f,
            rayDisappearDuration = 0.2f,
        };
        EffectPool.Instance.SpawnEffect("QueenRayEffect", crownPivot.transform.position, gameObject.layer, param);

        yield return FiberHelper.Wait(0.4f);

        var piece = target.piece;
        // The target's piece is read after the wait, so a piece already gone by then is not
        // shaken.
        if (piece != null)
            yield return FiberAnimation.ShakeLocalPosition(piece.transform, piece.transform.localPosition, null, 0.8f, 7f, 200f, Random.value * 1000);
    }

    #endregion
}
