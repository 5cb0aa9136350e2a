/*
 * Collects per-session counters: boosters spent, combos and power pieces activated, continues
 * bought, freebies and bonus drops. The constructor subscribes to inventory, turn logic, session
 * state, freebie and shop events, and End removes each of those handlers. It reads
 * session.TurnLogic, so it must be created after LevelSession.Initialize builds it. Each state
 * change takes a snapshot of move and goal progress unless the new state is Completed.
 */
using System;
using System.Collections.Generic;
using Fibers;
using UnityEngine;

public class LevelSessionStats
{
    private readonly float timeStarted;
    private float timeEnded;
    private readonly LevelSession session;
    /// <summary>
    /// Counted from inventory decreases, separately from LevelSession's own booster record.
    /// </summary>
    private readonly Dictionary<InventoryItem, int> boostersUsed = new Dictionary<InventoryItem, int>();
    private readonly Dictionary<Type, int> combosActivated = new Dictionary<Type, int>();
    private readonly Dictionary<Type, int> powerPiecesActivated = new Dictionary<Type, int>();

    public LevelSessionStats(LevelSession session)
    {
        this.session = session;
        // Game time from Unity's clock, unlike LevelSession.GetSecondsPlayed, which uses
        // wall-clock UTC.
        timeStarted = Time.time;
        // Starting values, kept if no state change other than Completed ever occurs.
        MovesLeftBeforeAftermath = session.MovesLeft;
        MovesUsedBeforeAftermath = session.MovesUsed;
        Synetro.InventoryManager.Instance.InventoryChanged += HandleInventoryChanged;
        session.TurnLogic.ClusterMerged += HandleClusterMerged;
        session.StateChanged += HandleSessionStateChanged;
        FreebieLogic.FreebieActivated += HandleFreebieActivated;
        session.TurnLogic.PieceCleared += TurnLogicOnPieceCleared;
        ShopManager.Instance.ShopItemBought += ShopManagerItemBought;
    }

    public int NormalContinuesBought { get; private set; }
    public int SpecialContinuesBought { get; private set; }
    public bool FreebieBusyBeeUsed { get; private set; }
    public bool FreebieExtraMovesUsed { get; private set; }
    public bool FreebiePaid { get; private set; }
    public int BonusDropsCollected { get; private set; }
    public int GoalPiecesCollectedBeforeAftermath { get; private set; }
    public int MovesLeftBeforeAftermath { get; private set; }
    public int MovesUsedBeforeAftermath { get; private set; }
    public int PowerPiecesCreatedByMerging { get; private set; }

    public void End()
    {
        Synetro.InventoryManager.Instance.InventoryChanged -= HandleInventoryChanged;
        session.TurnLogic.ClusterMerged -= HandleClusterMerged;
        session.StateChanged -= HandleSessionStateChanged;
        FreebieLogic.FreebieActivated -= HandleFreebieActivated;
        session.TurnLogic.PieceCleared -= TurnLogicOnPieceCleared;
        ShopManager.Instance.ShopItemBought -= ShopManagerItemBought;
    }

    private void ShopManagerItemBought(ShopItem shopItem)
    {
        // Two shop item types count as normal continues and one as special; any other purchase is
        // ignored.
        if (shopItem.Type == "ShopItemContinue" ||
            shopItem.Type == "ShopItemContinueAfterBombs")
        {
            ++NormalContinuesBought;
        }

        if (shopItem.Type == "ShopItemContinueSpecial")
        {
            ++SpecialContinuesBought;
        }
    }

    public float GetSecondsPlayed()
    {
        // timeEnded is updated on each state change, so this spans from construction to the latest
        // one.
        return timeEnded - timeStarted;
    }

    public int GetTimesBoosterWasUsed(InventoryItem boosterType)
    {
        return boostersUsed.GetValueOrDefault(boosterType);
    }

    public int GetTimesComboWasActivated<T>() where T : PowerCombo
    {
        return combosActivated.GetValueOrDefault(typeof(T));
    }

    public int GetTimesPowerBeeWasActivated<T>() where T : PowerPiece
    {
        return powerPiecesActivated.GetValueOrDefault(typeof(T));
    }

    public int GetTotalCombosActivated()
    {
        int total = 0;
        foreach (var item in combosActivated)
        {
            total += item.Value;
        }
        return total;
    }

    void TurnLogicOnPieceCleared(Piece piece, int i, HitMark hit, bool arg4)
    {
        if (piece is BonusDrop)
        {
            ++BonusDropsCollected;
        }

        // Only power pieces cleared by a cluster hit count, keyed by their concrete type.
        if (piece is PowerPiece && hit.cause == HitCause.Cluster)
        {
            powerPiecesActivated.IncreaseSafely(piece.GetType(), 1);
        }
    }


    private void HandleSessionStateChanged(LevelSession levelSession)
    {
        timeEnded = Time.time;
        // Completed is skipped, so the snapshot keeps the values from the latest earlier state
        // change.
        if (levelSession.State != LevelSession.SessionState.Completed)
        {
            MovesLeftBeforeAftermath = session.MovesLeft;
            MovesUsedBeforeAftermath = session.MovesUsed;
            // e.g. goals totalling 20 with 5 left give 15 collected.
            GoalPiecesCollectedBeforeAftermath = session.TotalGoalAmount - session.TotalGoalAmountLeft;
        }
    }

    private void HandleFreebieActivated(BoosterLogic boosterLogic, bool wasBought)
    {
        // Each flag stays true once any freebie activation sets it.
        FreebiePaid = FreebiePaid || wasBought;
        FreebieBusyBeeUsed = FreebieBusyBeeUsed || boosterLogic is PowerSpawnerBoosterLogic;
        FreebieExtraMovesUsed = FreebieExtraMovesUsed || boosterLogic is ExtraMovesBoosterLogic;
    }

    void HandleClusterMerged(Clusters.ClusterMergeInfo mergeInfo)
    {
        // A merge with combo logic counts as a combo by that logic's type. Otherwise it counts as
        // a created power piece only when the merged id is a strict subclass of PowerPiece.
        if (mergeInfo.comboLogic != null)
        {
            var type = mergeInfo.comboLogic.GetType();
            combosActivated.IncreaseSafely(type, 1);
        }
        else if (mergeInfo.pieceId.SystemType.IsSubclassOf(typeof(PowerPiece)))
        {
            ++PowerPiecesCreatedByMerging;
        }
    }

    void HandleInventoryChanged(InventoryItem item, int amount, string tag)
    {
        // Only decreases of booster items count, by absolute value; e.g. a change of -2 adds 2.
        if (amount < 0 && BoosterManagerBase<BoosterManager>.Instance.IsInventoryItemABooster(item))
        {
            AddBoosterUsage(item, Mathf.Abs(amount));
        }
    }

    void AddBoosterUsage(InventoryItem item, int amount)
    {
        if (!boostersUsed.ContainsKey(item))
        {
            boostersUsed[item] = 0;
        }
        boostersUsed[item] += amount;
    }
}
