using System.Linq;
using Fibers;
using Synetro;
using UnityEngine;

// Base of the tests that play levels: the managers constructed as at boot, a level flow started
// as the map starts it, and input sent as the Player sends it.
public abstract class LevelTest : EngineTest
{

	protected LevelTest()
	{
		// The level rush manager may be made once a process, and each test is a new start.
		typeof(LevelRushManagerBase).GetProperty("Instance").SetValue(null, null);
		// As is input, which a test may leave disabled in the middle of an animation.
		typeof(NinjaUI.UICamera).GetField("disableCount", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, 0);
		new ApplicationConfigurator().ConstructObjects(Director.Create());
		// Level assets stay cached in the level database: each test starts from the files.
		for (int i = 0; i < 4; i++)
			LevelData(i);
	}

	// The level's data, to change before it is played. A flow still running (an earlier test's,
	// or an earlier play's) ends first, as its end unloads the level.
	protected static Level LevelData(int index)
	{
		Flow.Start(new NoFlow());
		Level(index).UnLoad();
		return (Level)Level(index).LevelAsset;
	}

	// The map's gate, with one level beyond it, the last.
	protected static int Gate
	{
		get { return MapsAndLevelsBundle.Instance.GetLevelDatabase<MainLevelDatabase>().NumberOfAvailableLevels - 2; }
	}

	protected static LevelProxy Level(int index)
	{
		return MapsAndLevelsBundle.Instance.GetLevelDatabase<MainLevelDatabase>().GetLevel(index);
	}

	// Opens the level's start view through NormalLevelFlow.
	protected static void OpenLevel(int index)
	{
		Flow.Start(new NormalLevelFlow(Level(index)));
		Wait(2f);
	}

	// Opens the level and plays it, past its start view and its objective popup.
	protected static void PlayLevel(int index)
	{
		OpenLevel(index);
		Click("StartLevel");
		Wait(3f);
		if (Open<LevelObjectiveView>())
			Click("CloseClicked");
		Wait(2f);
	}

	protected static void Wait(float seconds)
	{
		EngineHost.Run(seconds);
	}

	protected static void Click(string handler)
	{
		Xunit.Assert.True(Commands.Click(handler), "no button for " + handler);
	}

	protected static void Tap(int cell)
	{
		Commands.Tap(cell.ToString());
	}

	// Taps cells of the goal's colour until a move is made.
	protected static void TapGroupOf(MatchFlag color)
	{
		Hex cell = GameBoard.Instance.ActiveCells.First(c => c.piece is Normal && c.piece.MatchFlag == color
			&& c.GetActiveNeighboors().Any(n => n.piece is Normal && n.piece.MatchFlag == color));
		Tap(cell.Index);
		Wait(3f);
	}

	// The text of the open view's label of that name.
	protected static string Label<T>(string name) where T : NinjaUI.UIView
	{
		return UIViewManager.Instance.FindView<T>().GetComponentsInChildren<NinjaUI.UILabel>().First(l => l.name == name).text;
	}

	// Completes the level's first goal with one tap and waits for the aftermath and the result view.
	protected static LevelSession CompleteLevel(int index)
	{
		Level data = LevelData(index);
		data.collectGoals.RemoveRange(1, data.collectGoals.Count - 1);
		data.collectGoals[0].amount = data.collectGoals[0].amountHard = 2;
		PlayLevel(index);
		LevelSession session = Session;
		TapGroupOf(data.collectGoals[0].pieceId.MatchFlag);
		Wait(40f);
		return session;
	}

	// Uses the level's only move and declines the offer of more.
	protected static LevelSession FailLevel(int index)
	{
		LevelData(index).moves = 1;
		PlayLevel(index);
		LevelSession session = Session;
		TapGroupOf(GroupCell().piece.MatchFlag);
		Wait(2f);
		Click("GiveUpClicked");
		Wait(3f);
		return session;
	}

	protected static bool Open<T>() where T : NinjaUI.UIView
	{
		return UIViewManager.Instance.FindView<T>() != null;
	}

	protected static LevelSession Session
	{
		get { return GameBoard.Instance.LevelSession; }
	}

	// A cell whose flower has a neighbour of its colour.
	protected static Hex GroupCell()
	{
		return GameBoard.Instance.ActiveCells.First(c => c.piece is Normal && c.GetActiveNeighboors().Any(n => n.piece is Normal && n.piece.MatchFlag == c.piece.MatchFlag));
	}

	// A cell whose flower has no neighbour of its colour.
	protected static Hex LoneCell()
	{
		return GameBoard.Instance.ActiveCells.First(c => c.piece is Normal && !c.GetActiveNeighboors().Any(n => n.piece != null && n.piece.MatchFlag == c.piece.MatchFlag));
	}
}
