/*
 * Defines the pooled base for every board piece: virtual properties give default rules for
 * hitting, gravity, clustering, layering and scoring, which subclasses override. Setting Cell
 * registers the piece with the GameBoard before caching the cell, and OnSpawned resets per-use
 * state when a pooled instance returns. Hits queue either a removal or a merge-into-target
 * animation on the resolver and always mark the piece for removal. AnimateDropTravel replays a
 * drop history point by point, pacing moves by iteration, and then starts the landing wobble on
 * animFiber, which the deny animation shares.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static Clusters;
using Fibers;
using U = UnityEngine.Object;

[Serializable]
public class PieceInfo {
	public PieceId id;
	public Piece gamePrefab;

	public bool RequirePrefab {
		// A prefab is needed unless the piece database reports this match flag as token-only.
		get { return !SingletonAsset<PieceDatabase>.Instance.MatchFlagIsTokenOnly(id.MatchFlag); }
	}
}

// Every piece must have a prefab inheriting from Piece.
// Pieces are pooled. Any physics based movement needs to be done manually.
public class Piece : MonoBehaviour {
	// how many should we spawn by default when the game board is first created?
	public int prewarmAmount = 0;
	// what sprite is in this piece?
	public UISprite sprite = null;

	Hex cachedCell = null;
	Transform cachedTransform = null;
	Direction direction;
	Fiber animFiber = new Fiber();

	protected virtual int DefaultStage {
		get { return 1; }
	}

	public virtual bool CanBeHit(HitMark hit) {
		if (hit.cause != HitCause.Splash) {
			return true;
		} else {
			return false;
		}
	}

	public virtual bool Clickable {
		get { return false; }
	}

	public virtual void InitializeFromLevel(GameBoard board, Level.CellInfo cellInfo, Level.TileElementInfo pieceInfo) {
		// A level hit stage of 0 means "not set", so the subclass default is used instead.
		HitStage = pieceInfo.hitStage == 0 ? DefaultStage : pieceInfo.hitStage;
	}

	public virtual bool CollectableForGoal {
		get { return true; }
	}

	public virtual string CollectFlyingSpriteName {
		get { return null; }
	}

	public virtual bool IsShuffleable {
		get { return false; }
	}

	// does this piece subject able to be splashed damage or other?
	public virtual bool CanInflictSplashDamage {
		get { return true; }
	}

	// is this piece subject to player input, gravity, etc?
	public virtual bool HasGravity {
		get { return true; }
	}

	// does this piece prevent pieces in the same cell from perform actions?
	public virtual bool PreventGravity {
		get { return false; }
	}

	// can this be a part of a cluster?
	public virtual bool PreventCluster {
		get { return false; }
	}

	// will this piece be facing the player during victory power animations?
	public virtual bool IsPartOfVictoryAnimation {
		get { return true; }
	}

	// will any pieces underneath this block hits? this is set to false for most pieces, set to true for something like the "cage" piece.
	public virtual bool BlockHitsOnPiecesUnderneath {
		get { return false; }
	}

	// point value for when the piece is collected
	public virtual int PointsForRemoving {
		get { return 40; }
	}

	public virtual void SpawnedByBoard(GameBoard board, LevelSession session) {
	}

	public virtual void SpawnedByMerge(ClusterMergeInfo mergeInfo, ref bool removeNow) {	
	}

	// tile layer, 0 means the piece is just a regular piece or data piece inside a tile
	// TileLayer 1 and higher means the piece will be able to move with (attached to) another tile
	public virtual int TileLayer {
		get { return 0; }
	}

	public virtual int NumberOfVariants {
		get { return 1; }
	}

	// the match flag defines what it matches against
	public virtual MatchFlag MatchFlag {
		get { return ""; }
	}

	public bool IsAttachment {
		// Any non-zero tile layer means the piece rides attached to another piece in the cell.
		get { return TileLayer != 0; }
	}

	public virtual bool IsRotatable {
		get { return false; }
	}

	public virtual int GetPoints(HitCause cause) {
		return 0;
	}

	public virtual ClusterMergeInfo ClusterMerge(List<Hex> cluster) {
		return null;
	}

	public virtual bool AllowSidewaysDropFirst {
		get { return false; }
	}

	public virtual void BoardInitialized(GameBoard board) {
	}

	protected int CurrentClusterSize {
		get;
		private set;
	}

	public virtual bool ClusterCompatibleWithPiece(Piece other) {
		// An empty match flag never clusters, even against another piece whose flag is also empty.
		if (MatchFlag == "") {
			return false;
		}
		return other.MatchFlag == MatchFlag;
	}

	public virtual bool IsSameSpawnType(Piece piece) {
		return TypeId == piece.TypeId;
	}

	public Direction Direction {
		get { return direction; }
		set {
			direction = value;
			// The angle is negated, so increasing directions turn the piece clockwise.
			transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -direction.AngleDegrees()));
		}
	}

	public PieceId TypeId {
		// Combines the class name with the match flag, so two Normal pieces with different flags
		// count as different types.
		get { return new PieceId(GetType().Name, MatchFlag); }
	}

	public virtual PieceId CollectTypeId {
		get { return TypeId; }
	}

	public int HitStage {
		get;
		protected set;
	}

	public bool IsDropping {
		get;
		private set;
	}

	protected virtual void OnSpawned() {
		var mergeTransform = MergeTransform();
		if (mergeTransform != null) {
			mergeTransform.gameObject.SetActive(true);
		}
		// Pooled instances keep old state, so the stage, scale, running animation and cached cell
		// are reset on every spawn; the cell field is cleared directly so the board is not told
		// about it.
		HitStage = DefaultStage;
		transform.localScale = Vector3.one;
		animFiber.Terminate();
		cachedCell = null;
	}

	protected virtual void OnDespawned() {
		animFiber.Terminate();
	}

	protected virtual void OnDestroy() {
		animFiber.Terminate();
	}

	public void DetachFromBoard() {
		Cell = null;
	}

	public Hex Cell {
		get {
			return cachedCell;
		}
		set {
			IBoardTileAccess access = GameBoard.Instance;
			// The board is updated first, then the cached cell that Cell reads back.
			access.SetPieceTile(this, value);
			cachedCell = value;
		}
	}

	public void RefreshCluster(List<Hex> cluster) {
		// A null cluster counts as size 0.
		CurrentClusterSize = cluster == null ? 0 : cluster.Count;
		ClusterRefreshed(cluster);
	}

	protected virtual void ClusterRefreshed(List<Hex> cluster) {
	}

	public void InitializeDrop() {
		IsDropping = true;
	}

	private class MoveTowardsState {
		public Vector3 src;
		public Vector3 dest;
		public float t;
		public float speed;
	}

	public struct TravelPos {
		public int time;
		public Vector3 pos;
	}

	public IEnumerator AnimateDropTravel(DropLogic.DropHistory history) {
		IsDropping = true;
		ResolverSettings settings = SingletonAsset<ResolverSettings>.Instance;

		int n = 0;
		int it = 0;

		// Stops any landing or deny animation still running on animFiber before the piece moves.
		animFiber.Terminate();
		MoveTowardsState moveState = new MoveTowardsState();

		while (n < history.points.Count) {
			DropLogic.TravelPoint tr = history.points[n];

			// Each travel point waits dropGapDelay for every iteration it lies ahead of the
			// counter: points at iterations 0 and 3 move at once, then wait two gaps, then move.
			while (tr.atIteration > it) {
				yield return FiberHelper.Wait(settings.dropGapDelay);
				it++;
			}

			if (tr.wasTeleported == false) {
				moveState.t = 0;
				moveState.src = new Vector3(transform.localPosition.x, transform.localPosition.y, 2);
				Vector3 targetPos = tr.target.transform.localPosition;
				moveState.dest = new Vector3(targetPos.x, targetPos.y, 2);
				// moveState is reused across segments, so speed keeps building over the whole drop
				// instead of restarting at zero.
				yield return MoveTowards(moveState);
			}
			else {
				// A teleported piece slides one cell height below the source, then reappears one
				// cell height above the target and slides down into it, notifying the teleport on
				// entry, exit and finish.
				tr.teleport.PieceEntered(this);
				moveState.t = 0;
				moveState.src = transform.localPosition;
				moveState.dest = tr.source.LocalPosition + Vector2.down * GameBoard.Instance.CellRadius * HexGridUtils.WIDTH_TO_HEIGHT;
				yield return MoveTowards(moveState);
				moveState.t = 0;
				moveState.src = tr.target.LocalPosition + Vector2.up * GameBoard.Instance.CellRadius * HexGridUtils.WIDTH_TO_HEIGHT;
				moveState.dest = tr.target.LocalPosition;
				transform.localPosition = moveState.src;
				tr.teleport.PieceExited(this);
				yield return MoveTowards(moveState);
				tr.teleport.PieceFinished(this);
			}

			it++;
			n++;
		}

		animFiber.Start(AnimateLanding());

		IsDropping = false;
		if (Cell != null) {
			// The speed reached at the end of the fall is passed to the landing cell as a force.
			Cell.ApplyForce(moveState.speed);
		}
	}

	IEnumerator AnimateLanding() {
		ResolverSettings settings = SingletonAsset<ResolverSettings>.Instance;

		Vector3 pos = transform.localPosition;
		SingletonAsset<SoundDatabase>.Instance.pieceLand.GetSound(TypeId).Play();

		AudioSource snd = SingletonAsset<SoundDatabase>.Instance.landAfterDrop.Play();
		if (snd != null) {
			// Y position: 650 is fastest (2.5x Sound-Pitch), 
			// -450 is slowest (0.5x Sound-Pitch).

			float f = (650.0f - pos.y) * (1.0f/1100.0f);
			snd.pitch = Mathf.Lerp(2.5f, 0.5f, f);
		}

		yield return new Fiber.OnExit(() => {
			transform.localPosition = pos;
			transform.localScale = Vector3.one;
		});

		yield return FiberAnimation.Animate(settings.dropEndWobbleDurationOverride, settings.dropEndWobble, (t) => {
			// The unclamped lerp lets the curve overshoot; at t of 1 the piece is 1.4 wide, 0.7
			// tall and 10 units lower, and the exit handler restores position and scale.
			transform.localScale = FiberAnimation.LerpNoClamp(Vector3.one, new Vector3(1.4f, 0.7f, 0.987f), t);
			transform.localPosition = FiberAnimation.LerpNoClamp(pos, pos + Vector3.down * 10.0f, t);
		});
	}

	IEnumerator MoveTowards(MoveTowardsState state, float speedMultiplier = 1.0f) {
		ResolverSettings settings = SingletonAsset<ResolverSettings>.Instance;

		while (state.t < 1) {
			// t advances before speed is raised, so a segment that starts at speed 0 holds still
			// for one frame; Vector3.Lerp clamps, so overshooting past 1 lands exactly on dest.
			state.t += state.speed * Time.deltaTime * speedMultiplier;
			state.speed = Mathf.Min(state.speed + settings.dropAcceleration * Time.deltaTime, settings.dropMaxSpeed);
			Vector3 p = transform.localPosition;
			Vector3 position = Vector3.Lerp(state.src, state.dest, state.t);
			// The current depth is kept, so only x and y are animated.
			position.z = p.z;
			transform.localPosition = position;
			yield return null;
		}
	}

	public virtual void Hit(IHitResolver resolver) {
		// A hit with a merge target flies the piece into that cell; any other hit plays the normal
		// removal, using the power variant for power hits.
		if (resolver.Hit.mergeTarget != null) {
			resolver.QueueAnimation(AnimateRemovalByMerge(resolver.Hit.mergeTarget, resolver.Hit.isMergeCollectGoal));
		} else {
			resolver.QueueAnimation(AnimateRemoval(resolver.Hit.cause == HitCause.Power));
		}
		resolver.MarkForRemoval();
	}

	public virtual IEnumerator AnimateRemoval(bool byPower = false) {
		SingletonAsset<SoundDatabase>.Instance.pieceCleared.GetSound(TypeId).Play();

		if (byPower) {
			// The effect is offset 5 units along negative z, placing it in front of the piece.
			EffectPool.Instance.SpawnEffect("PowerBlastEffect", transform.position + Vector3.back * 5, gameObject.layer);
		} else {
			EffectPool.Instance.SpawnEffect("BlastEffect", transform.position + Vector3.back * 5, gameObject.layer);
		}

		yield return FiberAnimation.ScaleTransform(transform, Vector3.one, Vector3.zero, null, 0.05f);
	}

	protected virtual Transform MergeTransform() {
		return transform;
	}

	public IEnumerator AnimateRemovalByMerge(Hex intoHex, bool isCollectGoal) {
		ResolverSettings settings = SingletonAsset<ResolverSettings>.Instance;

		Transform t = MergeTransform();
		Vector3 orgPos = t.localPosition;
		// A ZSorter is added only for the merge and destroyed on exit if the piece did not already
		// have one; the local position is also restored, so the pooled instance comes back
		// unchanged.
		bool hasSorter = t.gameObject.GetComponent<ZSorter>() != null;

		yield return new Fiber.OnExit(() => {
			if (!hasSorter) {
				U.Destroy(t.gameObject.GetComponent<ZSorter>());
			}
			t.localPosition = orgPos;
		});

		if (!hasSorter) {
			t.gameObject.AddComponent<ZSorter>().layer = ZLayer.AboveTilesAndPieces2;
		}

		Vector3 sourcePosition = t.position;
		Vector3 targetPosition = intoHex.transform.position;
		targetPosition.z = sourcePosition.z;
		ExperienceSettings.Entry e = GameBoard.Instance.LevelSession.Experience;

		// Within about 3.16 units of the target (squared distance 10) the piece is treated as
		// already at the merge cell and gets the power blast.
		var spawnPowerBlastEffect = (sourcePosition - targetPosition).sqrMagnitude < 10f;
		// The move duration is scaled by the session's experience entry.
		var mergeDuration = settings.mergeIntoPowerMove.Duration() * e.mergeSpeedScale;

		yield return FiberHelper.RunParallel(
			FiberAnimation.MoveTransform(t, sourcePosition, targetPosition, settings.mergeIntoPowerMove, mergeDuration),
			FiberHelper.RunDelayed(mergeDuration, () => {
				t.gameObject.SetActive(false);
				// A piece that merged in from elsewhere toward a collect goal vanishes without a
				// blast effect.
				if (spawnPowerBlastEffect || !isCollectGoal) {
					Vector3 pos = transform.position;
					pos.z = ZLayer.AboveTilesAndPieces2.Z();
					var effect = EffectPool.Instance.SpawnEffect(spawnPowerBlastEffect ? "PowerBlastEffect" : "BlastEffect", pos, gameObject.layer);
					effect.transform.position = pos;
				}
			}));
	}

	public Transform transform {
		get {
			if (cachedTransform == null) {
				// Caches the Transform on first access; later reads return the cached reference.
				cachedTransform = gameObject.transform;
			}
			return cachedTransform;
		}
	}

	public void PlayDenyAnimation() {
		animFiber.Start(DenyAnimation());
	}

	IEnumerator DenyAnimation() {
		Quaternion sourceRotation = transform.localRotation;
		Vector3 sourceScale = transform.localScale;

		yield return new Fiber.OnExit(() => {
			transform.localRotation = sourceRotation;
			transform.localScale = sourceScale;
		});

		// The piece rotates 45 degrees from its current rotation while growing from zero to its
		// original scale; the exit handler restores both.
		Quaternion destRotation = (sourceRotation * Quaternion.Euler(0, 0, 45));
		yield return FiberHelper.RunParallel(
			FiberAnimation.RotateTransform(transform, sourceRotation.eulerAngles, destRotation.eulerAngles, SingletonAsset<ResolverSettings>.Instance.pieceDenyAnimation),
			FiberAnimation.ScaleTransform(transform, Vector3.zero, sourceScale, SingletonAsset<ResolverSettings>.Instance.pieceDenyScaleAnimation)
			);
	}

	public void ApplyTileLayerSorting() {
		if (TileLayer > 0) {
			// The z layer is offset from AboveTilesAndPieces by the tile layer, so a Cage (layer
			// 1) sorts one step above it; pieces on layer 0 keep their sorter unchanged.
			this.ZSorter().layer = (ZLayer)(ZLayer.AboveTilesAndPieces + TileLayer);
		}
	}
}
