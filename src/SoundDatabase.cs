/*
 * Singleton asset collecting sound definitions for the board, combos, aftermath, game UI,
 * boosters, UI and music, grouped under inspector headers. Per-piece sounds live in PieceTypeSound
 * tables that pick a sound by the piece's type and fall back to a default. Two lists hold
 * multi-tracks, which GetAllMultiTracks joins into one list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[SingletonAssetPath("Assets/[Database]/Resources/SoundDatabase.asset")]
public class SoundDatabase : SingletonAsset<SoundDatabase>
{
	[Serializable]
	public class PieceTypeSound
	{
		[Serializable]
		public class Sound
		{
			public PieceId id;

			public SoundDefinition sound;
		}

		public SoundDefinition defaultSound;

		public List<PieceTypeSound.Sound> sounds;

		public SoundDefinition GetSound(PieceId id)
		{
			// Linear scan comparing only SystemType; the first matching entry wins, so later
			// duplicates are never returned, and no match yields defaultSound.
			for (int i = 0; i < this.sounds.Count; i++)
			{
				if (this.sounds[i].id.SystemType == id.SystemType)
				{
					return this.sounds[i].sound;
				}
			}
			return this.defaultSound;
		}
	}

	[Header("Gameboard")]
	public SoundDefinition hitSpider;

	public SoundDefinition spiderJump;

	public SoundDefinition spiderLaugh;

	public SoundDefinition landAfterDrop;

	public SoundDefinition bombTick;

	public SoundDefinition mergingPieces;

	public SoundDefinition normalClusterCleared;

	[Header("Combos")]
	public SoundDefinition comboSkydiveBusyBees;

	public SoundDefinition comboSkydiveBombleBees;

	public SoundDefinition comboSkydiveMixedBees;

	public SoundDefinition comboExplode;

	public SoundDefinition doubleQueen;

	public SoundDefinition queenBusyCombo;

	public SoundDefinition queenBombCombo;

	public SoundDefinition queenComboSpawnPiece;

	[Header("Aftermath")]
	public SoundDefinition aftermathDeployPlank;

	public SoundDefinition aftermathPlankBounce;

	public SoundDefinition aftermathBeeEnterHole;

	public SoundDefinition bonusBuzz;

	public SoundDefinition aftermathMakeBee;

	[Header("GameUI")]
	public SoundDefinition gameComplete;

	public SoundDefinition collectGoalComplete;

	public SoundDefinition bonusDropCollectEffect;

	public SoundDefinition coolMove;

	[Header("Boosters")]
	public SoundDefinition honeyBombLand;

	public SoundDefinition boosterActivated;

	public SoundDefinition beecassoSwoosh;

	public SoundDefinition raygunShot;

	[Header("UI")]
	public SoundDefinition buttonTap;

	public SoundDefinition buttonDismiss;

	public SoundDefinition buttonEngage;

	public SoundDefinition getStar;

	public SoundDefinition resultScreenAfterStars;

	public SoundDefinition buyCoins;

	[Header("Music")]
	public SoundDefinition gameMusic;

	public SoundDefinition menuMusic;

	public SoundDefinition victoryScreenJingle;

	public SoundDefinition failedLevelJingle;

	[Header("Piece Sounds")]
	public SoundDatabase.PieceTypeSound pieceCleared;

	public SoundDatabase.PieceTypeSound pieceLand;

	public SoundDatabase.PieceTypeSound pieceCreatedByMerge;

	public SoundDatabase.PieceTypeSound pieceHit;

	public SoundDatabase.PieceTypeSound pieceCollected;

	public List<MultiTrack> introMultiTracks = new List<MultiTrack>();

	public List<MultiTrack> victoryMultiTracks = new List<MultiTrack>();

	/// <summary>
	/// Fixed values that ignore asset data: 0.05 here and 0.6 for LarvaPitchBase.
	/// </summary>
	public float LarvaPitchInterval
	{
		get
		{
			return 0.05f;
		}
	}

	public float LarvaPitchBase
	{
		get
		{
			return 0.6f;
		}
	}

	public List<MultiTrack> GetAllMultiTracks()
	{
		// A new list, intro tracks first and victory tracks after, so callers can add or remove
		// entries without changing the asset's own lists.
		List<MultiTrack> list = new List<MultiTrack>();
		list.AddRange(this.introMultiTracks);
		list.AddRange(this.victoryMultiTracks);
		return list;
	}

	public MultiTrack GetRandomVictoryMultiTrack()
	{
		return null;
	}

	public MultiTrack GetTrackById(string id)
	{
		return null;
	}
}
