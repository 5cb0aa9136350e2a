using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fills the scroll panel it sits on with the map's level dots, one for each available level at
/// the dot positions of its map setup, and reports taps on them. The dots are spawned from its
/// pool: a gate's dot for a gate, a level dot for any other level.
/// </summary>
[RequireComponent(typeof(UIScrollablePanel))]
[RequireComponent(typeof(SpawnPool))]
public class MapStreamer : MonoBehaviour
{
	public interface IDataProvider
	{
		int MaxAvailableLevel { get; }
	}

	public MapIdentifier mapIdentifier;
	public LevelDot dotPrefab;
	public GateDot gateDotPrefab;

	public event Action<MapDotBase> MapDotClicked;

	IDataProvider dataProvider;
	readonly List<MapDotBase> dots = new List<MapDotBase>();

	public SpawnPool SpawnPool
	{
		get { return GetComponent<SpawnPool>(); }
	}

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
	/// Spawns the dots anew, one for each available level, so each shows its level as it is now.
	/// </summary>
	public void ForceRespawn()
	{
		foreach (MapDotBase dot in dots)
		{
			SpawnPool.Despawn(dot.transform);
		}
		dots.Clear();
		List<Vector2> positions = DotPositions;
		int count = Mathf.Min(dataProvider.MaxAvailableLevel, positions.Count);
		for (int i = 0; i < count; i++)
		{
			dots.Add(Spawn(i, positions[i]));
		}
	}

	MapDotBase Spawn(int levelIndex, Vector2 position)
	{
		// A map whose data is a level collection (the main map) may hold gates.
		ILevelCollection levels = dataProvider as ILevelCollection;
		MapDot prefab = levels != null && levels.GetLevel(levelIndex).LevelMetaData is GateMetaData ? (MapDot)gateDotPrefab : dotPrefab;
		MapDotBase dot = SpawnPool.Spawn(prefab.transform, ScrollPanel.ScrollRoot).GetComponent<MapDotBase>();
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
