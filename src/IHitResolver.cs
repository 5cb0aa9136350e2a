using System;
using System.Collections;

/// <summary>
/// What a piece sees of the resolve while it takes a hit. Delays count from the time of this hit.
/// </summary>
public interface IHitResolver {
	HitMark Hit { get; }
	// How often this piece was already hit in this resolve; 0 for the first hit.
	int HitNumber { get; }
	void MarkHit(Hex hex, HitCause cause, float delay);
	void MarkForRemoval();
	// Takes the piece off the board after delay; points below 0 mean the piece's own points.
	void MarkForRemoval(float delay, int points);
	void QueueAnimation(IEnumerator animation, float delay = 0f);
	void QueueEffect(IEnumerator effect);
	void QueueFunction(Action function);
}
