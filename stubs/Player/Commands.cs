// The host's commands that reach into the game: taps through the engine's input, clicks on the
// buttons of the open views, and the printout of the screen.
using System;
using System.IO;
using System.Linq;
using NinjaUI;
using Synetro;
using UnityEngine;

public static class Commands
{
	// Touches the screen where the named active object is seen, for a frame, then lifts.
	public static void Tap(string name)
	{
		GameObject target = GameObject.Find(name);
		Camera camera = target == null ? null : CameraSeeing(target.layer);
		if (camera == null)
		{
			Console.Error.WriteLine("Nothing named " + name + " is on the screen.");
			return;
		}
		Vector3 point = camera.WorldToScreenPoint(target.transform.position);
		Input.SetPointer(point, true);
		EngineHost.Frame();
		Input.SetPointer(point, false);
		EngineHost.Frame();
	}

	static Camera CameraSeeing(int layer)
	{
		Camera[] cameras = Camera.allCameras;
		for (int i = cameras.Length - 1; i >= 0; i--)
		{
			if ((cameras[i].cullingMask & (1 << layer)) != 0)
				return cameras[i];
		}
		return null;
	}

	// Presses the button of the top-most open view that is wired to the handler.
	public static bool Click(string handler)
	{
		foreach (UIViewManager.ViewLayer layer in UIViewManager.Instance.LayersTopFirst)
		{
			if (layer.View == null)
				continue;
			foreach (UIButton button in layer.View.GetComponentsInChildren<UIButton>())
			{
				if (button.methodName == handler)
				{
					button.SendMessage("OnClick");
					EngineHost.Frame();
					return true;
				}
			}
		}
		Console.Error.WriteLine("No open view has a button for " + handler + ".");
		return false;
	}

	public static void PrintScreen(TextWriter output)
	{
		foreach (UIViewManager.ViewLayer layer in UIViewManager.Instance.LayersTopFirst)
		{
			if (layer.View == null)
				continue;
			output.WriteLine("view " + layer.View.GetType().Name);
			foreach (UILabel label in layer.View.GetComponentsInChildren<UILabel>())
				output.WriteLine("  label " + label.name + ": " + label.text);
			foreach (UISprite sprite in layer.View.GetComponentsInChildren<UISprite>())
				output.WriteLine("  sprite " + sprite.name + ": " + sprite.SpriteName);
		}
		PrintBoard(output);
	}

	// The open level's board: each cell that isn't a hole, by index, with the pieces on it from the top.
	static void PrintBoard(TextWriter output)
	{
		GameBoard board = GameBoard.Instance;
		if (board == null || !board.BoardIsBuilt)
			return;
		output.WriteLine("board");
		foreach (Hex cell in board.ActiveCells)
		{
			string pieces = string.Join(", ", cell.Pieces.Where(p => p != null && p.gameObject.activeSelf)
				.Select(p => p.MatchFlag == (MatchFlag)"" ? p.GetType().Name : p.GetType().Name + " " + p.MatchFlag));
			output.WriteLine("  cell " + cell.Index + ": " + (pieces.Length == 0 ? "empty" : pieces));
		}
	}
}
