using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Timings and curves of the level result screen, and the boosters a free gift can be.
/// </summary>
public class LevelVisuals : SingletonAsset<LevelVisuals> {
	public LevelResultVisuals levelResultVisuals;
	// The first gifts in this order while ExperienceConfig.FixedFirstFreebies is on, then a draw by
	// chance; hard levels draw from their own list.
	public List<FreebieEntry> freebeeBoosters;
	public List<FreebieEntry> hardModeFreebeeBoosters;

	[Serializable]
	public class FreebieEntry {
		public float chance;
		public BoosterLogic logicPrefab;
	}

	[Serializable]
	public class LevelResultVisuals {
		public float starHitDelay;
		public AnimationCurve starMoveCurve;
		public AnimationCurve starScaleCurve;
		public AnimationCurve starColorCurve;
		public AnimationCurve glowCurve;
		// Delays of the second and third star.
		public float starAnimationDuration;
		public float starAnimationDuration2;
		public AnimationCurve scoreLabelFinishedScaleCurve;
		public float beeFlyoutOfHiveDuration;
		public float buttonMovementOffset;
		public float delayBetweenButtonAnimations;
		public AnimationCurve buttonMovementCurve;
		public float starIntoLevelDotDuration;
		public AnimationCurve starIntoLevelDotMovementCurve;
		public AnimationCurve starIntoLevelDotScaleCurve;
	}
}
