/*
 * Holds the state of one level play: moves, points, remaining collect goals, booster use and a
 * SessionState. The constructor reads moves and goals from the level asset. Initialize must then
 * be called with the board to create TurnLogic, Stats and the point system, and to subscribe to
 * turn and drop events; End raises Ended and removes those subscriptions. Piece clears lower
 * goalAmountsLeft, and a drop start moves Playing to GoalReached once every goal is met. A drop
 * completion shuffles a stuck board or ends play when moves run out. Failure counts per level
 * persist in player prefs across sessions.
 */
using System;
using System.Collections.Generic;
using Fibers;
using UnityEngine;

public class LevelSession
{
    public event Action<int> PointsAdded = delegate { };		// How many points should be added
    public event Action<LevelSession> StateChanged = delegate { };
    /// <summary>
    /// Raised with -1 by UseMove and with the added count by AddExtraMoves.
    /// </summary>
    public event Action<LevelSession, int> MovesChanged = delegate { };
    public event Action<List<BoardShuffler.ShuffleAnimationInfo>> DetectedNoPossibleMoves = delegate { };
    public event Action<LevelSession> Ended = delegate { };
    public event Action ObjectiveViewVisibleChanged = delegate { };
    public enum SessionState
    {
        Playing = 0,
        GoalReached = 1,
        Completed = 2,
        NoMoreMoves = 3,
        BombsTimedOut = 4,
        NoPossibleMoves = 5,
        Failed = 6,
        Abandoned = 7,
    }
    private int pendingPresents;

    private int numMovesForNextPresent;
    private int movesUsed;
    private readonly bool wasCompletedBefore;
    private readonly Dictionary<InventoryItem, int> boostersUsed;
    /// <summary>
    /// Holds only goals whose amount at this difficulty is above zero; HandlePieceCleared lowers
    /// the counts and never takes them below zero.
    /// </summary>
    private readonly Dictionary<PieceId, int> goalAmountsLeft;
    /// <summary>
    /// Shuffled bag for GetRandomColor, refilled from the level's enabled colors whenever it is
    /// empty.
    /// </summary>
    private readonly List<MatchFlag> colorPool = new List<MatchFlag>();
    private readonly DateTime levelBeginTime;
    private readonly int previousAmountOfStars;

    const string PREFS_GAMESESSION_FAILS_FOR_SAME_LEVEL = "gameSessionFailsForSameLevel";
    const string PREFS_GAMESESSION_LAST_FAILED_LEVEL_ID = "gameSessionLastFailedLevelId";
    const string PREFS_GAMESESSION_MOVES_UNTIL_PRESENT = "gameSessionMovesUntilPresent";

    public LevelSession(LevelProxy levelProxy, List<LevelFlowBase.SelectedBooster> startingBoosters)
    {
        Level = levelProxy;
        boostersUsed = new Dictionary<InventoryItem, int>();
        StartingBoosters = new List<LevelFlowBase.SelectedBooster>();
        if (startingBoosters != null)
        {
            StartingBoosters.AddRange(startingBoosters);
        }
        // Captured before play, so FirstTimeCompleted still compares against the state from before
        // this session.
        wasCompletedBefore = levelProxy.IsCompleted;
        previousAmountOfStars = levelProxy.Stars;
        Experience = SingletonAsset<ExperienceSettings>.Instance.GetAppropriateForLevel(Level);
        MovesLeft = GetStartingMovesAvailable();
        Points = 0;
        MovesUsed = 0;
        ExtraMovesAdded = 0;
        boostersUsed.Clear();
        levelBeginTime = DateTime.UtcNow;

        AdditionallySpawnedThisTurn = new Dictionary<Level.SpawnInfo, int>();
        goalAmountsLeft = new Dictionary<PieceId, int>();

        // Goals with amount 0 at this difficulty are skipped, so HasReachedGoal is true at once
        // for a level with no positive goals. Two positive goals with the same pieceId would make
        // Add throw.
        foreach (var goal in LevelAsset.collectGoals)
        {
            int amount = goal.GetAmount(levelProxy.LevelDifficulty);
            if (amount > 0)
            {
                goalAmountsLeft.Add(goal.pieceId, amount);
            }
        }
        // Scans every collect goal, including those skipped above, for a DropToBottom type or
        // subtype.
        foreach (var goal in LevelAsset.collectGoals)
        {
            Type type = goal.pieceId.SystemType;
            bool isDropToBottom = typeof(DropToBottom).IsAssignableFrom(type);
            if (isDropToBottom)
            {
                HasDropsInGoals = true;
                break;
            }
        }
        Tutorial = new TutorialLogic();
        Tutorial.Initialize(this);
    }

    public Points PointSystem { get; private set; }
    public TurnLogic TurnLogic { get; private set;}
    public LevelProxy Level { get; private set; }
    public Level LevelAsset { get { return Level.LevelAsset as Level; } }
    public bool IsGateLevel { get; set; }
    public int MovesLeft { get; private set; }
    public int MovesUsed { get; private set; }
    public int ExtraMovesAdded { get; private set; }

    public bool HasDropsInGoals { get; private set; }

    public int Points { get; private set; }
    public List<LevelFlowBase.SelectedBooster> StartingBoosters { get; private set; }

    public SessionState State { get; private set; }
    public GameBoard Board { get; private set; }
    public TutorialLogic Tutorial { get; private set; }
    public Dictionary<Level.SpawnInfo, int> AdditionallySpawnedThisTurn { get; private set; }

    public LevelSessionStats Stats { get; private set; }

    public ExperienceSettings.Entry Experience { get; private set; }

    public bool InAftermath { get; set; }
    public bool ObjectiveViewVisible { get; private set; }

    public bool FirstTimeCompleted
    {
        get { return !wasCompletedBefore && (State == SessionState.GoalReached || State == SessionState.Completed); }
    }

    public int PreviousAmountOfStars { get { return previousAmountOfStars; } }

    /// <summary>
    /// Must be called once after construction; TurnLogic, Stats and PointSystem stay null until
    /// then. LevelSessionStats reads TurnLogic, so it is built only after TurnLogic exists.
    /// </summary>
    public void Initialize(GameBoard gameBoard)
    {
        Board = gameBoard;
        TurnLogic = new TurnLogic(gameBoard, this);
        TurnLogic.PieceCleared += HandlePieceCleared;
        TurnLogic.ResolvePointsCalculated += HandlePointsForResolve;
        TurnLogic.DropCompleted += HandleDropCompleted;
        TurnLogic.MoveStarted += HandleMoveStarted;
        // DropStarted is a static event, so this session stays subscribed to it until End removes
        // the handler.
        DropLogic.DropStarted += HandleDropStarted;
        Stats = new LevelSessionStats(this);
        PointSystem = new Points(this, TurnLogic);
        Analytics.Instance.RegisterLevelSession(this);
    }

    private void HandlePointsForResolve(int pointsToGive)
    {
        AddPoints(pointsToGive);
    }

    public void End()
    {
        // Listeners are told before any handler is removed or TurnLogic is cleaned up.
        Ended(this);
        TurnLogic.PieceCleared -= HandlePieceCleared;
        TurnLogic.DropCompleted -= HandleDropCompleted;
        TurnLogic.MoveStarted -= HandleMoveStarted;
        TurnLogic.ResolvePointsCalculated -= HandlePointsForResolve;
        DropLogic.DropStarted -= HandleDropStarted;
        TurnLogic.Cleanup();
        Stats.End();
        Tutorial.Destroy();
    }

    private void HandleMoveStarted()
    {
        // A move start after moves have run out is ignored, so MovesLeft cannot drop below zero by
        // this path.
        if (MovesLeft > 0)
        {
            UseMove();
        }
    }

    public int GetStartingMovesAvailable()
    {
        // A movesHard of 0 makes hard difficulty fall back to the normal move count.
        if (Level.LevelDifficulty == LevelDifficulty.Hard && LevelAsset.movesHard != 0)
        {
            return LevelAsset.movesHard;
        }
        return LevelAsset.moves;
    }

    private void HandleDropStarted()
    {
        if (State == SessionState.Playing)
        {
            // Only Playing can move to GoalReached; meeting the goals while in another state
            // changes nothing here.
            if (HasReachedGoal)
            {
                SetState(SessionState.GoalReached);
            }
        }
    }

    private void HandleDropCompleted()
    {
        // Reset after every drop, so the per-turn spawn counts cover one turn's drops.
        AdditionallySpawnedThisTurn.Clear();
        if (State == SessionState.Playing)
        {
            if (!Board.AnyMovesPossible())
            {
                // A null result sets NoPossibleMoves; otherwise listeners receive the shuffle
                // animation data and play continues.
                var animationInfo = BoardShuffler.PerformShuffleAndGetAnimationInfo(Board);
                if (animationInfo != null)
                {
                    DetectedNoPossibleMoves(animationInfo);
                }
                else
                {
                    SetState(SessionState.NoPossibleMoves);
                }
            }

            // Uses the State read once above. On a stuck board with 0 moves left, NoPossibleMoves
            // is set and then replaced by NoMoreMoves, raising StateChanged twice.
            if (MovesLeft <= 0)
            {
                SetState(SessionState.NoMoreMoves);
            }
        }
    }

    private void HandlePieceCleared(Piece piece, int pointsToGive, HitMark hit, bool wasMerged)
    {
        // A cleared piece counts toward the first goal eligible for its TypeId; CollectTypeId is
        // tried only when none matches. At most one goal is lowered, by one.
        if(piece.CollectableForGoal)
        {
            PieceId foundId = PieceId.Empty;
            foreach (var item in goalAmountsLeft)
            {
                if(global::Level.IsElligableForGoal(item.Key, piece.TypeId))
                {
                    foundId = item.Key;
                    break;
                }
            }

            // Check for collect type id
            if (foundId.IsEmpty)
            {
                foreach (var item in goalAmountsLeft)
                {
                    if (global::Level.IsElligableForGoal(item.Key, piece.CollectTypeId))
                    {
                        foundId = item.Key;
                        break;
                    }
                }
            }
            // e.g. a goal already at 0 stays at 0 when more matching pieces are cleared.
            if (foundId != PieceId.Empty && goalAmountsLeft[foundId] > 0)
            {
                //				making sure not to store any negative values here... Could have caused trouble later on
                goalAmountsLeft[foundId] -= 1;
            }
        }
    }

    public List<InventoryItem> GetAvailableIngameBoostersForThisLevel()
    {
        var retVal = new List<InventoryItem>();
        // Outside the main database, the booster unlock check uses the farthest unlocked main
        // level instead.
        int currentLevelIndex = Level.LevelCollection is MainLevelDatabase 
            ? Level.Index 
            :SingletonAsset<MapsAndLevelsBundle>.Instance.GetLevelDatabase<MainLevelDatabase>().GetFarthestUnlockedLevelIndex();

        var allBoosterMetaData = Synetro.InventoryManager.Instance.GetAllMetaDataOf<BoosterMetaData>();

        foreach (var boosterMetaData in allBoosterMetaData)
        {
            // Pre-game boosters are left out; only in-game boosters unlocked at that index are
            // returned.
            if (boosterMetaData.PreGame)
            {
                continue;
            }
            if (BoosterManagerBase<BoosterManager>.Instance.IsBoosterUnlocked(boosterMetaData.Id, currentLevelIndex))
            {
                retVal.Add(boosterMetaData.Id);
            }
        }

        return retVal;
    }

    public bool IsAbleToMakePowerPiece(PieceId pieceId)
    {
        return !LevelAsset.disabledPowers.Contains(pieceId);
    }

    public void AddPoints(int value)
    {
        // Zero is ignored, so PointsAdded is never raised for nothing.
        if (value == 0)
        {
            return;
        }

        Points += value;
        PointsAdded(value);
    }

    public int GetSecondsPlayed()
    {
        // Wall-clock UTC time since construction, truncated to whole seconds; e.g. 90.8 s gives
        // 90.
        return (int)(DateTime.UtcNow - levelBeginTime).TotalSeconds;
    }

    public IEnumerable<TutorialStep> GetTutorialSteps()
    {
        return LevelAsset.tutorialSteps;
    }

    public int TotalGoalAmountLeft
    {
        get
        {
            // Sums the remaining counts of positive goals only.
            int retVal = 0;
            foreach (var item in goalAmountsLeft)
            {
                retVal += item.Value;
            }
            return retVal;
        }
    }

    /// <summary>
    /// Uses the level's difficulty, as the constructor does for the amounts left.
    /// </summary>
    public int TotalGoalAmount
    {
        get
        {
            int retVal = 0;
            // Recomputed from the level asset on each read; goals with amount 0 add nothing.
            foreach (var item in LevelAsset.collectGoals)
            {
                retVal += item.GetAmount(Level.LevelDifficulty);
            }
            return retVal;
        }
    }

    public bool HasUsedAnyMoves {
        get { return MovesUsed > 0; }
    }

    public bool HasReachedGoal
    {
        get
        {
            // Returns true when no positive goals exist at all.
            foreach (var amount in goalAmountsLeft.Values)
            {
                if (amount > 0)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public MatchFlag GetRandomColor()
    {
        if (SingletonAsset<ResolverSettings>.Instance.useShuffledColorList)
        {
            // Bag draw: with enabled colors R, G and B, three calls return each color once in
            // shuffled order, and the fourth call refills and reshuffles.
            if (colorPool.Count == 0)
            {
                colorPool.AddRange(LevelAsset.enabledColors);
                colorPool.Shuffle();
            }
            MatchFlag color = colorPool.Last();
            colorPool.RemoveAt(colorPool.Count - 1);
            return color;
        }
        else
        {
            // Independent draws, so the same color can repeat.
            return LevelAsset.enabledColors.GetRandom<MatchFlag>();
        }
    }

    public void RecordBoosterUsed(InventoryItem type)
    {
        // A type never recorded counts from 0, so the first call stores 1.
        boostersUsed[type] = GetTimesBoosterWasUsed(type) + 1;
    }

    public void UnRecordBoosterUsed(InventoryItem type)
    {
        boostersUsed[type] = GetTimesBoosterWasUsed(type) - 1;
    }

    public int GetTimesBoosterWasUsed(InventoryItem type)
    {
        return boostersUsed.ContainsKey(type)
                   ? boostersUsed[type]
                   : 0;
    }

    public string GetGoalTargetText()
    {
        return "TODO";
    }

    public int GetRemainingToCollect(PieceId id)
    {
        // Looks up the goal key the id is eligible for, so an id matching a broader goal reports
        // that goal's count.
        PieceId key = FindMatchingCollectGoalId(id);
        return goalAmountsLeft.GetValueOrDefault(key);
    }

    public bool IsGoalPiece(PieceId pieceId)
    {
        return FindMatchingCollectGoalId(pieceId) != PieceId.Empty;
    }

    public PieceId FindMatchingCollectGoalId(PieceId pieceId)
    {
        // Returns the first eligible key in dictionary enumeration order, or PieceId.Empty.
        foreach(var kvp in goalAmountsLeft)
        {
            if(global::Level.IsElligableForGoal(kvp.Key, pieceId))
            {
                return kvp.Key;
            }
        }
        return PieceId.Empty;
    }

    public bool IsCollectGoal(PieceId id)
    {
        // A goal piece whose count has reached 0 no longer counts as a collect goal.
        return IsGoalPiece(id) && GetRemainingToCollect(id) > 0;
    }

    public void SetState(SessionState newState)
    {
        // Side effects run before StateChanged, so listeners see the adjusted points and fail
        // count.
        State = newState;
        if (newState == SessionState.Completed)
        {
            EnsurePointsForReachedGoal();
        }
        else if (newState == SessionState.Failed)
        {
            IncrementFailsForSameLevel();
        }

        StateChanged(this);
    }

    public void IncrementFailsForSameLevel()
    {
        // e.g. last failed level 5: failing level 7 stores 7, resets the count to 0 and then makes
        // it 1; failing 7 again gives 2. The default of -1 starts a new run on the first failure.
        if (Level.Index != PersistedLastFailedLevelId)
        {
            PersistedLastFailedLevelId = Level.Index;
            PersistedFailsForSameLevel = 0;
        }
        ++PersistedFailsForSameLevel;
    }

    public void AddExtraMoves(int numExtra)
    {
        MovesLeft += numExtra;
        ExtraMovesAdded += numExtra;
        MovesChanged(this, numExtra);
    }

    public void UseMove()
    {
        // No lower bound here; HandleMoveStarted is the path that checks MovesLeft.
        MovesLeft--;
        MovesUsed++;
        MovesChanged(this,-1); 
    }

    public int StarsAchieved
    {
        get
        {
            // Thresholds are checked from the highest down; e.g. thresholds of 1000, 2000 and 3000
            // with 2500 points give 2 stars.
            if (Points >= Level.StarThresholds[2])
            {
                return 3;
            }
            if (Points >= Level.StarThresholds[1])
            {
                return 2;
            }
            if (Points >= Level.StarThresholds[0])
            {
                return 1;
            }

            return 0;
        }
    }

    public void EnsurePointsForReachedGoal()
    {
        // Sets Points directly without raising PointsAdded, raising a completed level to at least
        // one star; e.g. 400 points with a 1000 threshold become 1000.
        if (HasReachedGoal &&
            Points < Level.StarThresholds[0])
        {
            Points = Level.StarThresholds[0];
        }
    }

    public int GetContinuousFailsForThisLevel()
    {
        // Returns 0 when the last recorded failure was on another level.
        if (Level.Index != PersistedLastFailedLevelId)
        {
            return 0;
        }
        return PersistedFailsForSameLevel;
    }

    /// <summary>
    /// Static and kept in player prefs, so the count outlives the session.
    /// </summary>
    private static int PersistedFailsForSameLevel
    {
        get
        {
            return SynetroPlayerPrefs.GetInt(PREFS_GAMESESSION_FAILS_FOR_SAME_LEVEL, 0);
        }
        set
        {
            SynetroPlayerPrefs.SetInt(PREFS_GAMESESSION_FAILS_FOR_SAME_LEVEL, value);
        }
    }

    private static int PersistedLastFailedLevelId
    {
        get
        {
            return SynetroPlayerPrefs.GetInt(PREFS_GAMESESSION_LAST_FAILED_LEVEL_ID, -1);
        }
        set
        {
            SynetroPlayerPrefs.SetInt(PREFS_GAMESESSION_LAST_FAILED_LEVEL_ID, value);
        }
    }

    private static int PersistedMovesUntilPresent
    {
        get
        {
            return SynetroPlayerPrefs.GetInt(PREFS_GAMESESSION_MOVES_UNTIL_PRESENT, 3);
        }
        set
        {
            SynetroPlayerPrefs.SetInt(PREFS_GAMESESSION_MOVES_UNTIL_PRESENT, value);
        }
    }

    public void SetObjectiveViewVisible(bool visible)
    {
        ObjectiveViewVisible = visible;
        if (ObjectiveViewVisibleChanged != null)
        {
            ObjectiveViewVisibleChanged();
        }
    }
}
