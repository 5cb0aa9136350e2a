using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fills the scroll panel it sits on with the map's level dots, one for each available level at
/// the dot positions of its map setup, and reports taps on them.
/// </summary>
[RequireComponent(typeof(UIScrollablePanel))]
public class MapStreamer : MonoBehaviour
{
	public interface IDataProvider
	{
		int MaxAvailableLevel { get; }
	}

	public MapIdentifier mapIdentifier;
	public LevelDot dotPrefab;

	public event Action<MapDotBase> MapDotClicked;

	IDataProvider dataProvider;
	readonly List<MapDotBase> dots = new List<MapDotBase>();

	UIScrollablePanel ScrollPanel
	{
		get { return GetComponent<UIScrollablePanel>(); }
	}

	// Positions in the scroll root's space, by level index.
	List<Vector2> DotPositions
	{
		get { return mapIdentifier.MapSettings.MapViewSetup.dotPositions; }
	}

	public void Initialize(IDataProvider dataProvider)
	{
		this.dataProvider = dataProvider;
		ForceRespawn();
	}

	/// <summary>
	/// Brings the dots in line with the levels: each shows its level anew, and dots are added or
	/// removed when the number of available levels has changed.
	/// </summary>
	public void ForceRespawn()
	{
		List<Vector2> positions = DotPositions;
		int count = Mathf.Min(dataProvider.MaxAvailableLevel, positions.Count);
		while (dots.Count > count)
		{
			Destroy(dots[dots.Count - 1].gameObject);
			dots.RemoveAt(dots.Count - 1);
		}
		for (int i = 0; i < count; i++)
		{
			if (i < dots.Count)
			{
				dots[i].UpdateUI();
			}
			else
			{
				dots.Add(Spawn(i, positions[i]));
			}
		}
	}

	MapDotBase Spawn(int levelIndex, Vector2 position)
	{
		MapDotBase dot = Instantiate(dotPrefab, ScrollPanel.ScrollRoot);
		dot.name = "Dot" + levelIndex;
		dot.gameObject.SetLayerRecursively(gameObject.layer);
		dot.transform.localPosition = position;
		UIButton button = dot.GetComponent<UIButton>();
		button.receiver = gameObject;
		button.methodName = "DotClicked";
		dot.LevelId = levelIndex;
		dot.Initialize();
		return dot;
	}

	void DotClicked(UIEvent e)
	{
		if (MapDotClicked != null)
		{
			MapDotClicked(e.sender.GetComponent<MapDotBase>());
		}
	}

	/// <summary>
	/// The position of a level's dot in the scroll root's space, whether its dot is spawned or not.
	/// </summary>
	public bool TryGetDotPosition(int levelIndex, out Vector3 position)
	{
		List<Vector2> positions = DotPositions;
		if (levelIndex < 0 || levelIndex >= positions.Count)
		{
			position = Vector3.zero;
			return false;
		}
		position = positions[levelIndex];
		return true;
	}

	/// <summary>
	/// Scrolls the map so the level's dot is in the middle of the screen.
	/// </summary>
	public void FocusCameraOnLevel(int levelIndex)
	{
		Vector3 position;
		if (TryGetDotPosition(levelIndex, out position))
		{
			ScrollPanel.SetScroll(new Vector2(0f, -position.y));
		}
	}
}
