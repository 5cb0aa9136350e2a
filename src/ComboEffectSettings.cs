/*
 * Asset that holds durations and curves for combo effects: pieces flying to the centre and
 * merging, background twirl and fade, and the bee moving onto the board.
 */
using UnityEngine;

public class ComboEffectSettings : ScriptableObject
{
	public float pieceFlyToCenterDuration = 1f;
	public AnimationCurve pieceFlyCurve;
	public AnimationCurve pieceScaleCurve;
	public AnimationCurve pieceMoveMergeCurve;
	public AnimationCurve twirlBackgroundAlphaCurve;
	public float beeMoveToBoardDuration;
	public AnimationCurve beeScaleToBoardCurve;
	public AnimationCurve beeMoveToBoardCurve;
	public AnimationCurve backgroundFadeOutCurve;
}
