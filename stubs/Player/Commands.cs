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

	// Presses the shown button of the top-most open view that is wired to the handler.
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

	// The player locks the screen at a rotation (0 to 3 quarter turns), or lets it turn with the
	// device ("auto"), from the system's quick settings, which cover the game while they are open.
	public static void Rotate(string rotation)
	{
		AndroidActivity.AccelerometerRotation = rotation == "auto" ? 1 : 0;
		if (rotation != "auto")
			AndroidActivity.UserRotation = int.Parse(rotation);
		AndroidActivity.SetWindowFocus(false);
		EngineHost.Frame();
		AndroidActivity.SetWindowFocus(true);
		EngineHost.Frame();
	}

	// Opens a view by its class name, as a debug menu does (the ad tester view has no other way in).
	public static void Open(string view)
	{
		Type type = typeof(Director).Assembly.GetTypes().FirstOrDefault(t => t.Name == view && typeof(UIView).IsAssignableFrom(t));
		if (type == null)
		{
			Console.Error.WriteLine("No view is named " + view + ".");
			return;
		}
		typeof(UIViewManager).GetMethod("ShowView").MakeGenericMethod(type).Invoke(UIViewManager.Instance, new object[] { new object[0] });
		EngineHost.Frame();
	}

	public static void PrintScreen(TextWriter output)
	{
		output.WriteLine("screen " + Screen.width + "x" + Screen.height);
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
