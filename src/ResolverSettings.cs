/*
 * Holds the game's tuning values as a single shared asset: scoring, drop motion, piece and board
 * animation curves, cluster sizes, aftermath pacing, messages and rocket motion. Most members are
 * plain data for other code to read. GetPowerPieceTypeFromCluster turns a matched cluster's size
 * into a power piece by checking the three configured tiers. GetAwesomeMessage picks one of the
 * configured messages at random.
 */
using System;
using System.Collections.Generic;
using Jumbo;
using UnityEngine;

[SingletonAssetPath("Assets/[Database]/Resources/ResolverSettings.asset")]
public class ResolverSettings : SingletonAsset<ResolverSettings>
{
    [Header("Points")]
    public int pieceBasePoints = 50;
    public int aftermathMultiplier = 5;
    public float dropAcceleration = 50;
    public float dropMaxSpeed = 40;
    public float dropGapDelay = 0.1f;

    [Header("Gameboard appearance")]
    public float flowerAlpha = 0.5f;
    public float flowerIconScale = 0.8f;
    public float powerIconScale = 0.7f;

    [Header("Merging animation")]
    public AnimationCurve mergeIntoPowerMove;

    [Header("Piece behavior")]
    public float dropEndWobbleDurationOverride;
    public AnimationCurve dropEndWobble;
    public AnimationCurve pieceDenyAnimation;
    public AnimationCurve pieceDenyScaleAnimation;
    public AnimationCurve powerPieceAppearScaleCurve;
    public AnimationCurve powerPieceAppearScaleCurveGoal;

    public PowerClusterTier powerPieceClusterTier1;
    public PowerClusterTier powerPieceClusterTier2;
    public PowerClusterTier powerPieceClusterTier3;

    [Header("Clustering")]
    public int minimumClusterSizeForMatch = 2;
    public int setupClusterSizeLimit = 5;

    [Header("Aftermath")]
    public AftermathSettings aftermathAllAtOnce;
    public AftermathSettings aftermathOneAtATime;

    public AnimationCurve aftermathBeeFall;

    [Header("Board Establishment")]
    public AnimationCurve boardIntroScaleCurve;

    [Header("Awesome Messages")]
    public List<string> awesomeMessages;
    public int awesomeMessageThreshold = 15;

    [Header("Other")]
    public RocketSettings rocketSettings;

    public bool useShuffledColorList;
    public bool enableInviteFriends;

    [Serializable]
    public class PowerClusterTier
    {
        public int minAmount;
        public PieceId powerPiece;
    }

    [Serializable]
    public class AftermathSettings
    {
        public float aftermathSpawnInterval = 0.5f;
        public float aftermathWaitAfterFirstBee = 1f;
        public float aftermathFastBeeTimeScale = 1.25f;
    }

    [Serializable]
    public class RocketSettings
    {
        public AnimationCurve movementCurve;
        public AnimationCurve inverseMovementCurve;
        public float flyDuration = 0.0f;
        public AnimationCurve rotateCurve;
        public float flyDistance = 1000f;
    }

    /// <summary>
    /// Tiers are tried in the order 3, 2, 1, and the first one wins if its minAmount is reached and
    /// the session allows its piece. Example: with minimums 5, 7 and 9 for tiers 1 to 3, a cluster
    /// of 8 fails tier 3 and yields tier 2's piece, or tier 1's piece if the session refuses tier
    /// 2. PieceId.Empty means no tier applied.
    /// </summary>
    public PieceId GetPowerPieceTypeFromCluster(LevelSession session, int clusterSize)
    {
        if (clusterSize >= powerPieceClusterTier3.minAmount && session.IsAbleToMakePowerPiece(powerPieceClusterTier3.powerPiece)) {
            return powerPieceClusterTier3.powerPiece;
        }

        if (clusterSize >= powerPieceClusterTier2.minAmount && session.IsAbleToMakePowerPiece(powerPieceClusterTier2.powerPiece)) {
            return powerPieceClusterTier2.powerPiece;
        }

        if (clusterSize >= powerPieceClusterTier1.minAmount && session.IsAbleToMakePowerPiece(powerPieceClusterTier1.powerPiece)) {
            return powerPieceClusterTier1.powerPiece;
        }

        return PieceId.Empty;
    }

    public string GetAwesomeMessage(int degree)
    {
        // Picks any entry in awesomeMessages, whatever degree is passed.
        return awesomeMessages.GetRandom();
    }
}
