using UnityEngine;

// this is a piece a block just like Blocker, except it can be dropped
public class BlockerWithGravity : Piece {
	public override bool CanBeHit(HitMark hit) {
		return true;
	}

	public override void Hit(IHitResolver resolver) {
		base.Hit(resolver);
		// The effect is queued with zero delay so it plays alongside the removal animations.
		resolver.QueueAnimation(FiberHelper.RunDelayed(0, () => {
			EffectPool.Instance.SpawnEffect("DandelionExplosion", transform.position, gameObject.layer);
		}));
	}
}
