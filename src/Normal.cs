/*
 * Implements the ordinary colored piece. It becomes clickable once its cluster reaches the minimum
 * match size, and a cluster hit on it splashes its neighbours. Each piece carries a cluster
 * direction drawn from a shared lottery of upward directions, and the majority direction is copied
 * to every Normal in a refreshed cluster. The cluster size also picks which power piece the icon
 * previews and what ClusterMerge reports, so a merged power piece inherits both that type and the
 * shared direction.
 */
using UnityEngine;
using System.Collections.Generic;

public class Normal : Piece
{
    #region Unity fields

    [SerializeField] protected MatchFlag matchColor;

    [SerializeField] private UISprite powerIcon;

    #endregion


    #region Properties

    public override MatchFlag MatchFlag { get { return matchColor; } }

    public override bool IsShuffleable { get { return true; } }

    /// <summary>
    /// Power pieces are always clickable, but a Normal needs a CurrentClusterSize of at least the
    /// configured minimum: with a minimum of 2, a cluster size of 1 cannot be clicked.
    /// </summary>
    public override bool Clickable { get { return CurrentClusterSize >= SingletonAsset<ResolverSettings>.Instance.minimumClusterSizeForMatch; } }

    #endregion


    #region Public Methods

    public override void Hit(IHitResolver resolver)
    {
        // Only a cluster match spreads: every neighbour gets a Splash mark with no delay before
        // the base hit runs.
        if (resolver.Hit.cause == HitCause.Cluster)
        {
            foreach (Hex neighbour in Cell.GetNeighboors())
            {
                resolver.MarkHit(neighbour, HitCause.Splash, 0);
            }
        }
        base.Hit(resolver);
    }

    #endregion


    #region Item properties

    private Direction clusterDirection;
    /// <summary>
    /// Created on the first SpawnedByBoard and shared by all Normal pieces; it holds only Up,
    /// UpLeft and UpRight, each with weight 1.
    /// </summary>
    private static Lottery<Direction> clusterDirectionLottery;
    /// <summary>
    /// Shared scratch buffer of counts indexed by Direction value, cleared at the start of every
    /// GetDirectionFromCluster call.
    /// </summary>
    private static readonly int[] directionCounts = new int[6];

    private LevelSession levelSession;

    /// <summary>
    /// Types not listed here fall back to the flower icon in UpdateIcon.
    /// </summary>
    private static readonly Dictionary<PieceId, string> powerPieceIdToSpriteName = new Dictionary<PieceId, string>
    {
        { PieceId.Create<PowerMagic>(""), "powerCluster_crown_" },
        { PieceId.Create<PowerBomb>(""), "powerCluster_bomb_" },
        { PieceId.Create<PowerRocket>(""), "powerCluster_rocket_" },
    };

    #endregion


    #region Item life cycle

    protected override void OnSpawned()
    {
        base.OnSpawned();
        RefreshCluster(null);
    }

    public override void SpawnedByBoard(GameBoard board, LevelSession session)
    {
        base.SpawnedByBoard(board, session);
        levelSession = session;

        if (clusterDirectionLottery == null)
        {
            clusterDirectionLottery = new Lottery<Direction>();
            clusterDirectionLottery.Add(1, Direction.Up);
            clusterDirectionLottery.Add(1, Direction.UpLeft);
            clusterDirectionLottery.Add(1, Direction.UpRight);
        }
        clusterDirection = clusterDirectionLottery.PickRandomItem();

        if (powerIcon != null)
            powerIcon.gameObject.SetActive(true);
    }

    #endregion


    #region Item events

    /// <summary>
    /// Returns the direction held by the most Normal pieces in the cluster. A shared top count
    /// gives a random lottery pick, and so does a cluster with no Normal pieces, where every count
    /// is 0. For example, Up 3 and UpLeft 1 return Up, but Up 2 and UpRight 2 pick randomly.
    /// </summary>
    private Direction GetDirectionFromCluster(List<Hex> cluster)
    {
        // count cluster items
        for (int i = 0; i < directionCounts.Length; ++i)
            directionCounts[i] = 0;
        foreach (Hex hex in cluster)
        {
            Normal normalPiece = hex.piece as Normal;
            if (normalPiece != null)
                directionCounts[(int) normalPiece.clusterDirection]++;
        }

        // find most common item
        int maxCount = 0;
        bool dirIsUnique = true;
        Direction dir = Direction.Up;
        for (int i = 0; i < directionCounts.Length; ++i)
        {
            if (directionCounts[i] > maxCount)
            {
                maxCount = directionCounts[i];
                dir = (Direction) i;
                dirIsUnique = true;
            }
            else if (directionCounts[i] == maxCount)
            {
                dirIsUnique = false;
            }
        }
        if (dirIsUnique)
            return dir;

        // ambiguous, pick randomly
        return clusterDirectionLottery.PickRandomItem();
    }

    protected override void ClusterRefreshed(List<Hex> cluster)
    {
        // Overwrites every Normal in the cluster with the majority direction, this piece included,
        // so whichever piece is clicked reports the same direction. With no cluster, the piece
        // gets a fresh random direction once the lottery exists.
        if (cluster != null)
        {
            // update all cluster items (including self)
            Direction dir = GetDirectionFromCluster(cluster);
            foreach (Hex hex in cluster)
            {
                Normal normalPiece = hex.piece as Normal;
                if (normalPiece != null)
                    normalPiece.clusterDirection = dir;
            }
        }
        else if (clusterDirectionLottery != null)
        {
            clusterDirection = clusterDirectionLottery.PickRandomItem();
        }

        UpdateIcon();
    }

    /// <summary>
    /// Shows a flower instead of the power preview when no power type applies, when the type is
    /// unmapped, or during the aftermath; showing the flower also re-rolls the direction. For a
    /// bomb-sized cluster whose color prints as Red, the sprite becomes powerCluster_bomb_red_01.
    /// </summary>
    private void UpdateIcon()
    {
        string matchColorName = matchColor.ToString().ToLower();
        PieceId iconPieceType = SingletonAsset<ResolverSettings>.Instance.GetPowerPieceTypeFromCluster(levelSession, CurrentClusterSize);
        powerIcon.transform.localRotation = Quaternion.identity;

        float iconScaleMultiplier = 1;
        bool usePowerIcon = levelSession == null || levelSession.InAftermath == false;
        if (usePowerIcon && iconPieceType != PieceId.Empty && powerPieceIdToSpriteName.ContainsKey(iconPieceType))
        {
            powerIcon.SpriteName = powerPieceIdToSpriteName[iconPieceType] + matchColorName + "_01";
            powerIcon.Alpha = 1;
            iconScaleMultiplier = SingletonAsset<ResolverSettings>.Instance.powerIconScale;
        }
        else
        {
            powerIcon.SpriteName = string.Format("boardPieces_{0}Flower_01", matchColorName);
            powerIcon.Alpha = SingletonAsset<ResolverSettings>.Instance.flowerAlpha;
            if (clusterDirectionLottery != null)
                clusterDirection = clusterDirectionLottery.PickRandomItem();
        }

        UIAtlas.Sprite sprite = powerIcon.Atlas.GetSprite(powerIcon.SpriteName);
        // Size is the sprite's outer size times flowerIconScale, and also times powerIconScale,
        // but only for a power icon.
        powerIcon.Size = sprite.outer.size * SingletonAsset<ResolverSettings>.Instance.flowerIconScale * iconScaleMultiplier;
    }

    /// <summary>
    /// A null cluster yields an empty info object, and a cluster too small for any power piece
    /// yields null. Otherwise the info carries the power type and this piece's direction, which
    /// PowerRocket reads on merge.
    /// </summary>
    public override Clusters.ClusterMergeInfo ClusterMerge(List<Hex> cluster)
    {
        if (cluster == null)
            return new Clusters.ClusterMergeInfo();

        PieceId pieceType = SingletonAsset<ResolverSettings>.Instance.GetPowerPieceTypeFromCluster(levelSession, CurrentClusterSize);
        if (pieceType != PieceId.Empty)
            return new Clusters.ClusterMergeInfo { pieceId = pieceType, direction = clusterDirection };
        else
            return null;
    }

    protected override Transform MergeTransform()
    {
        return powerIcon.transform;
    }

    #endregion
}
