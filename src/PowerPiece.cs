/*
 * Base for power pieces, which are always clickable, cluster only with other power pieces, and
 * show a combo shimmer while an active neighbour is also a power piece. A piece created by a merge
 * scales up from zero along a settings curve while raised to a high draw layer. A manual fiber
 * stepped from Update drives that scaling.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class PowerPiece : Piece
{
    [SerializeField] private GameObject comboShimmer;
    private Fibers.Fiber resetLayerFiber;

    public override bool ClusterCompatibleWithPiece(Piece other)
    {
        return other is PowerPiece;
    }

    public override bool Clickable { get { return true; } }

    protected override void ClusterRefreshed(List<Hex> cluster)
    {
        base.ClusterRefreshed(cluster);

        // Only active neighbours count; the first power piece found turns the shimmer on.
        foreach (Hex neighbour in Cell.GetActiveNeighboors())
        {
            if (neighbour.piece is PowerPiece)
            {
                comboShimmer.SetActive(true);
                return;
            }
        }
        comboShimmer.SetActive(false);
    }

    protected override void OnSpawned()
    {
        base.OnSpawned();
        comboShimmer.SetActive(false);
    }

    public void DisableComboShimmer()
    {
        comboShimmer.SetActive(false);
    }

	public override void SpawnedByMerge(Clusters.ClusterMergeInfo mergeInfo, ref bool removeNow)
    {
		if(resetLayerFiber == null)
		{
	        resetLayerFiber = new Fibers.Fiber(Fibers.FiberBucket.Manual);
		}

        // Goal merges use their own appear curve. The duration is the curve length times the
        // session's merge speed scale, so 0.5 seconds times 1.2 gives 0.6.
        AnimationCurve powerPieceCurve = mergeInfo.isCollectGoal ? SingletonAsset<ResolverSettings>.Instance.powerPieceAppearScaleCurveGoal : SingletonAsset<ResolverSettings>.Instance.powerPieceAppearScaleCurve;

        ExperienceSettings.Entry experience = GameBoard.Instance.LevelSession.Experience;
        float duration = powerPieceCurve.Duration() * experience.mergeSpeedScale;

        resetLayerFiber.Start(FiberHelper.RunParallel
        (
            SetLayer(ZLayer.AboveTilesAndPieces3, duration),
            FiberAnimation.ScaleTransform(transform, Vector3.zero, Vector3.one, powerPieceCurve, duration)
        ));
	}

    private System.Collections.IEnumerator SetLayer(ZLayer layer, float delay)
    {
        ZLayer originalLayer = this.ZSorter().layer;
        // The original layer is put back when the fiber exits, after the delay has run.
        yield return new Fibers.Fiber.OnExit(() => this.ZSorter().layer = originalLayer);
        this.ZSorter().layer = layer;

        if (delay > 0)
        {
            yield return FiberHelper.Wait(delay);
        }
    }

    private void Update()
    {
        if(resetLayerFiber != null)
		{
        	resetLayerFiber.Step();
		}
    }
}
