/*
 * Builds and runs a hexagonal play board for one level session. Initialize creates a piece pool
 * and lays out cell objects from a generated hex grid. It then caches neighbors and teleport
 * links, places the pieces the level defines, and fills the queued cells with colors that avoid
 * ready-made clusters, shuffling if no move exists. After setup, pieces come from and return to
 * the pool and are attached to cells in per-cell lists sorted by tile layer. A press is mapped to
 * the nearest enabled cell and passed to the session's turn logic, at most once per frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Fibers;

public class GameBoard : MonoBehaviour, IBoardTileAccess {
	/// <summary>
	/// Match flag marking a level cell whose main piece gets its color chosen during setup instead
	/// of a fixed one.
	/// </summary>
	public const string RANDOM_COLOR = "?";
	/// <summary>
	/// The grid is MAX_X by MAX_Y; CoordWithinBoard and the neighbor lookup in BuildBoardFromLevel
	/// both use these bounds.
	/// </summary>
	public const int MAX_X = 9;
	public const int MAX_Y = 9;
	public const int driftingLabelZ = 20;

	[SerializeField]
	private float cellBorderSize = 0.33f;
	[SerializeField]
	private Vector2 cellShadowOffset = Vector2.one;
	[SerializeField]
	private Color[] cellColors = new Color[3];
	[SerializeField]
	private Color cellShadowColor = Color.black;

	public Hex cellPrefab;
	public GameObject maskCell;
	public int MIN_GROUP_SIZE = 2;
	public SimpleTrailMesh selectionTrail;
	public TutorialFinger tutorialFinger;

	public Action<TutorialStep> TutorialStepStarted;
	public Action<TutorialStep> TutorialStepCompleted;

	private GameObject cellsRoot;
	private UIBounds cellBounds;
	private SpawnPool piecesPool;

	/// <summary>
	/// Set false when BuildBoardFromLevel starts and true in SetupRemainingPieces, just before
	/// pieces get BoardInitialized.
	/// </summary>
	public bool BoardIsBuilt {get; private set;}
	public float CellRadius { get; private set; }
	public UIBounds CellBounds { get { return this.cellBounds; } }
	public List<Hex> boardCells = new List<Hex>();
	public Transform conveyorArrowTr;

	/// <summary>
	/// Assigned in Initialize, so Instance stays null until a board has been initialized.
	/// </summary>
	private static GameBoard instance;
	public LevelSession LevelSession {
		get {
			return this.levelSession;
		}
	}

	private bool isTouching;
	/// <summary>
	/// Makes OnPress handle at most one call per frame; LateUpdate clears it.
	/// </summary>
	private bool boardWasClickedThisFrame;
	public BlastPowerIdleAnimationHelper IdleAnimationHelper = new BlastPowerIdleAnimationHelper();
	public int currentIdleTime = 0;
	public bool countIdle = false;
	/// <summary>
	/// currentIdleTime wraps to 0 on reaching this value, so it cycles 0 to 4.
	/// </summary>
	private int maxIdleTime = 5;
	private Fiber idlePlayerFiber = new Fiber();

	public GameObject backgroundSoil;
	private LevelSession levelSession;

	public BoardEdges Edges { get; private set; }

	public bool IsWaitingForBoosterAcceptance {get { return false;}}

	public static GameBoard Instance {
		get {
			return instance;
		}
	}

	/// <summary>
	/// Example: (8,8) is inside, while (9,0) and (-1,3) are outside.
	/// </summary>
	public static bool CoordWithinBoard(Coord c) {
		return (c.x >= 0) && (c.y >= 0) && (c.x < MAX_X) && (c.y < MAX_Y);
	}

	public Action OnBoardInitialized;

	/// <summary>
	/// Removes the piece from its current cell's list if it has one, then adds it to newHex's list;
	/// a null newHex only detaches it.
	/// </summary>
	void IBoardTileAccess.SetPieceTile(Piece e, Hex newHex) {
		if (e.Cell != null) {
			this.DetachPiece(e);
		}
		if (newHex != null) {
			this.AttachToTile(e, newHex);
		}
	}

	/// <summary>
	/// Order matters: the board is built, then clusters are refreshed over the placed pieces, then
	/// edges are calculated on the finished board, and only then does OnBoardInitialized fire.
	/// </summary>
	public void Initialize(LevelSession levelSession, int backgroundLayer) {
		this.levelSession = levelSession;

		if (levelSession.LevelAsset == null) {
			throw new ArgumentException("Provided level is null! Make sure the LevelAssetBase passed to GameLogic is of type Level.cs!");
		}

		var poolObj = new GameObject("PiecesPool");
		poolObj.transform.parent = this.transform;
		poolObj.transform.localPosition = new Vector3(0, 0, -3);

		this.piecesPool = PoolManager.Pools.Create("pieces", poolObj);
		// Set before BuildBoardFromLevel, so Instance already points at this board while cells and
		// pieces are being set up.
		instance = this;

		BuildBoardFromLevel(backgroundLayer, levelSession.LevelAsset, levelSession);
		RefreshPieceClusters();
		this.Edges = new BoardEdges();
		this.Edges.CalculateEdges(this);
		backgroundSoil.SetLayerRecursively(backgroundLayer);

		if (OnBoardInitialized != null) {
			OnBoardInitialized();
		}
	}

	void OnDestroy(){
		idlePlayerFiber.Terminate();
	}

	/// <summary>
	/// After this, cellsRoot and piecesPool are null, so spawning cannot work until Initialize runs
	/// again.
	/// </summary>
	public void Clear() {
		Destroy(this.cellsRoot.gameObject);
		this.cellsRoot = null;
		this.boardCells.Clear();

		Destroy(this.piecesPool.gameObject);
		this.piecesPool = null;
	}

	public void StartIdleCountdown(){
		countIdle = true;
		idlePlayerFiber.Start(CountDownIdle());
	}

	/// <summary>
	/// Once a second, while countIdle is true, advances currentIdleTime and wraps it at
	/// maxIdleTime: 0,1,2,3,4,0.
	/// </summary>
	IEnumerator CountDownIdle(){
		while(true){
			yield return FiberHelper.Wait(1.0f);
			if(countIdle){
				currentIdleTime += 1;
				if(currentIdleTime == maxIdleTime){
					currentIdleTime = 0;
				}
			}
		}
	}

	/// <summary>
	/// Cells are created in grid order, so boardCells[i] matches level.cells[i]; every later step
	/// relies on that index match. A null cellPrefab returns early with no cells and leaves
	/// BoardIsBuilt false.
	/// </summary>
	private void BuildBoardFromLevel(int backgroundLayer, Level level, LevelSession session) {
		BoardIsBuilt = false;

		// Calculate cell size
		if(cellPrefab == null) return;
		CellRadius = cellPrefab.GetElementSize().x;

		this.cellsRoot = new GameObject("BoardCells");
		this.cellsRoot.transform.parent = this.transform;
		this.cellsRoot.transform.localPosition = Vector3.zero;

		cellBounds = UIBounds.Empty;

		// Footprint of one cell: width CellRadius, height scaled by WIDTH_TO_HEIGHT; used when
		// growing the bounds.
		var cellSize = new Vector3(CellRadius, CellRadius * HexGridUtils.WIDTH_TO_HEIGHT);

		// Generate grid
		var grid = HexGridUtils.GenerateHexagonGrid(CellRadius, MAX_X, MAX_Y, true);

		// Create cells
		for (var i = 0; i < grid.Count; i++)
		{
			var cell = Instantiate(cellPrefab);
			cell.transform.parent = this.cellsRoot.transform;
			var cell2DPos = grid[i];
			cell.transform.localPosition = new Vector3(cell2DPos.x, cell2DPos.y, 0);

			cell.name = boardCells.Count.ToString();

			cell.GetElement().Size = new Vector2(CellRadius, CellRadius * HexGridUtils.WIDTH_TO_HEIGHT);

			cell.Disabled = level.cells[i].cellType == CellType.Disabled;

			boardCells.Add(cell);
			cell.gameObject.SetLayerRecursively(gameObject.layer);
			cell.CellMesh.SetShadowMeshLayer(backgroundLayer);

			// Only enabled cells grow cellBounds, so the collider size and the centering fit the
			// playable shape, not the full grid.
			if (!cell.Disabled) {
				cellBounds.Encapsulate(new Rect(cell.transform.localPosition - cellSize*0.5f, cellSize));
			}
		}

		// Adjust the cells so that they are centered around the board anchor
		foreach (var cell in boardCells) {
			// Every cell, disabled ones included, is shifted by the bounds center so the enabled
			// area is centered on the board origin.
			cell.transform.localPosition -= (Vector3)cellBounds.Center;
		}

		// Set board dimensions
		this.GetComponent<BoxCollider>().size = cellBounds.Size;

		UpdateBoardCellParameters();

		// Cache cell neighbors - do this after all cells have been instantiated
		for (var i = 0; i < this.boardCells.Count; i++) {
			if (this.boardCells[i] == null)
				continue;
			for (var direction = 0; direction < (int)Direction.Count; direction++) {
				// A negative index means the grid has no neighbor in that direction, as at an
				// edge.
				var neighborIndex = HexGridUtils.GetNeighboor(GameBoard.MAX_X, GameBoard.MAX_Y, i, (Direction)direction);
				if (neighborIndex >= 0) {
					boardCells[i].SetNeighboor((Direction)direction, boardCells[neighborIndex]);
				}
			}
		}

		// Setup predefined pieces
		List<Hex> tilesToBeFilledWithRandomStuff;
		// The out list collects cells marked RANDOM_COLOR, which SetupRemainingPieces fills.
		this.SetupFixedPiecesFromLevel(level, session, out tilesToBeFilledWithRandomStuff);

		// Maps each cell holding a Teleport to its target cell, plus the reverse map; out-of-range
		// TargetIndex values are skipped. Dictionary.Add throws on a duplicate key, so two
		// teleports with the same target throw while the reverse map is filled.
		this.CachedTeleportLinks = new Dictionary<Hex, Hex>();
		this.CachedReverseTeleportLinks = new Dictionary<Hex, Hex>();
		foreach (var cell in boardCells) {
			var teleport = cell.FindPieceType<Teleport>();
			if (teleport != null) {
				if (teleport.TargetIndex >= 0 && teleport.TargetIndex < this.boardCells.Count) {
					var target = this.boardCells[teleport.TargetIndex];
					this.CachedTeleportLinks.Add(cell, target);
					this.CachedReverseTeleportLinks.Add(target, cell);
				}
			}
		}

		// Cells are initialized from level data after fixed pieces and teleport links exist, but
		// before the queued cells are filled.
		for (var i = 0; i < this.boardCells.Count; i++) {
			this.boardCells[i].InitializeFromLevel(session, level.cells[i], i);
		}

		SetupRemainingPieces(level, session, tilesToBeFilledWithRandomStuff);



		// Refreshed last, once every cell holds its final pieces.
		foreach (var cell in boardCells)
			cell.UpdateDropCollectVisibility(session);
	}

	public Dictionary<Hex, Hex> CachedTeleportLinks { get; private set; }
	public Dictionary<Hex, Hex> CachedReverseTeleportLinks { get; private set; }

	/// <summary>
	/// Runs in two passes. The first spawns every main piece and attachment on enabled cells,
	/// initializing attachments immediately. The second initializes main pieces, so each sees the
	/// whole board already spawned. A main piece whose match flag is in specialMatchIds is not
	/// spawned: a RANDOM_COLOR one is queued, and other special flags leave the cell empty here.
	/// </summary>
	private void SetupFixedPiecesFromLevel(Level level, LevelSession session, out List<Hex> tilesToBeFilledWithRandomStuff) {

		tilesToBeFilledWithRandomStuff = new List<Hex>();

		for(var i = 0; i < level.cells.Count; i++){
			var cellInfo = level.cells[i];
			if (cellInfo.cellType == CellType.Disabled) continue;
			
			if (!(cellInfo.piece.id.IsEmpty)) {
				var id = cellInfo.piece.id;
				if (!(SingletonAsset<PieceDatabase>.Instance.specialMatchIds.Contains(id.MatchFlag))) {
					this.SpawnPieceAt(boardCells[i], id);
				} else {
					if (id.MatchFlag == GameBoard.RANDOM_COLOR) {
						tilesToBeFilledWithRandomStuff.Add(boardCells[i]);
					}
				}
			}
			foreach(var element in cellInfo.attachments){
				var e = this.SpawnPieceAt(boardCells[i], element.id);
				e.Direction = element.direction;
				this.InitializePiece(e, cellInfo, element);
			}
		}
		
		for (var i = 0; i < level.cells.Count; i++) {
			var cell = this.boardCells[i];
			var cellInfo = level.cells[i];

			if (cellInfo.piece.id.IsEmpty)
				continue;
			
			if (cellInfo.cellType == CellType.Disabled) continue;

			
			if (cell.piece != null)
				this.InitializePiece(cell.piece, cellInfo, cellInfo.piece);

		}
	}

	/// <summary>
	/// Fills the queued cells. If no move exists, it shuffles. Then it marks the board built, lets
	/// each piece on an enabled cell react, and switches the session to Playing.
	/// </summary>
	private void SetupRemainingPieces(Level level, LevelSession session, List<Hex> tilesToBeFilledWithRandomStuff) {


		FillEmptyTilesWithNonMatchingPieces(level, session, tilesToBeFilledWithRandomStuff);

		if (!AnyMovesPossible()) {
			var animationInfos = BoardShuffler.PerformShuffleAndGetAnimationInfo(this);
			foreach (var item in animationInfos) {
				// The shuffle result is applied by placing each piece at its destination cell at
				// once rather than animating it.
				item.piece.transform.localPosition = item.toCell.transform.localPosition;
			}
		}

		this.BoardIsBuilt = true;
		foreach (var cell in this.ActiveCells) {
			foreach (var piece in cell.Pieces) {
				piece.BoardInitialized(this);
			}
		}
		session.SetState(LevelSession.SessionState.Playing);
	}

	/// <summary>
	/// If the level entry carries json, its fields are copied onto the piece first; the direction
	/// and level initialization then apply on top of them.
	/// </summary>
	public void InitializePiece(Piece piece, Level.CellInfo cellInfo, Level.TileElementInfo pieceInfo) {
		if (!string.IsNullOrEmpty(pieceInfo.json)) {
			var pieceInstance = pieceInfo.json.hashtableFromJson();
			JsonSerializer.HashtableToObject(piece, pieceInstance);
		}
		
		piece.Direction = pieceInfo.direction;
		
		piece.InitializeFromLevel(this, cellInfo, pieceInfo);
	}

	/// <summary>
	/// A null tileList means all board cells; disabled and occupied cells are skipped. pieceColors
	/// is consumed from its end: the last color is used if it does not form a cluster, and it is
	/// removed from the list only then.
	/// </summary>
	private void FillEmptyTilesWithNonMatchingPieces(Level level, LevelSession session, List<Hex> tileList = null, List<MatchFlag> pieceColors = null) {
		if (tileList == null) {
			tileList = boardCells;
		}
		foreach (var tile in tileList) {
			if(tile.Disabled) continue;
			if (tile.piece != null) {
				continue;
			}
			MatchFlag color;
			if (pieceColors == null || pieceColors.Count == 0) {
				color = this.TryGetNonMatchingColorForTile(tile, (MatchFlag)String.Empty, session);
			}
			else {
				var desired = pieceColors[pieceColors.Count - 1];
				color = this.TryGetNonMatchingColorForTile(tile, desired, session);
				if (color == desired) {
					pieceColors.RemoveAt(pieceColors.Count - 1);
				}
			}

			var cellInfo = level.cells[tile.Index];

			// Keeps the type name from the level cell and replaces only the color.
			Piece piece = this.SpawnPieceAt(tile, new PieceId(cellInfo.piece.id.TypeName, color));
			
			piece.GetElement()
				.SetSizeAndDoLayout(tile.GetElementSize());
			this.InitializePiece(piece, cellInfo, cellInfo.piece);
		}
	}

	/// <summary>
	/// Returns initialColor if it is set and would not cluster. Otherwise it draws enabled colors
	/// at random, dropping each that clusters. Example: with colors A and B both clustering, both
	/// are tried and the last one drawn is returned anyway. With no enabled colors, it returns
	/// initialColor unchanged.
	/// </summary>
	private MatchFlag TryGetNonMatchingColorForTile(Hex tile, MatchFlag initialColor, LevelSession session) {
		if (initialColor != (MatchFlag)String.Empty && !this.TileWithColorIsPartOfCluster(tile, initialColor)) {
			return initialColor;
		}
		var colors = new Lottery<MatchFlag>(session.LevelAsset.enabledColors);
		while (colors.Count > 0) {
			initialColor = colors.PickRandomItem();
			if (!this.TileWithColorIsPartOfCluster(tile, initialColor)) break;
			colors.Remove(initialColor);
		}
		return initialColor;
	}

	/// <summary>
	/// True when the group gathered from origin, matching on the given color, reaches
	/// ResolverSettings.setupClusterSizeLimit cells.
	/// </summary>
	public bool TileWithColorIsPartOfCluster(Hex origin, MatchFlag color) {
		return
			Clusters.Gather(this, origin, delegate (Hex h) { return h.piece.MatchFlag == color; }).Count >= SingletonAsset<ResolverSettings>.Instance.setupClusterSizeLimit;
	}

	/// <summary>
	/// The scale is capped at 1.25: a fit factor of 1.6 becomes 1.25, while 0.8 stays 0.8.
	/// </summary>
	public void FitToEnclosingElement(UIElement e) {
		transform.parent = e.transform;
		transform.localPosition = Vector3.zero;
		var scale = Mathf.Min(UIUtility.FindScaleFactorToFit(this.cellBounds.Size, e.Size, AspectCorrection.Fit), 1.25f);
		this.transform.localScale = new Vector3(scale, scale, 1);
	}

	public void UpdateBoardCellParameters() {
		for(var i = 0; i < boardCells.Count; i++)
		{
			var cell = boardCells[i];
			cell.CellMesh.borderSize = cellBorderSize;
			var coord = HexGridUtils.GetCoordFromIndex(MAX_X, i);
			// Gives a three-color stripe pattern, (y + 2*(x%2)) % 3; for example (0,0)->0,
			// (1,0)->2, (1,2)->1.
			var colorInd = ((coord.y + coord.x % 2 * 2) % 3);
			cell.CellMesh.Color = cellColors[colorInd];
			cell.CellMesh.Alpha = 1;
			cell.CellMesh.shadowOffset = cellShadowOffset;
			cell.CellMesh.shadowColor = cellShadowColor;
			cell.CellMesh.MarkAsChanged ();
		}
	}

	public TutorialStep CurrentTutorialStep {
		get {
			return null;
		}
	}

	public bool IsTouching {
		get {
			return isTouching;
		}
	}

	public void CancelResolving(){}

	/// <summary>
	/// Each piece in a gathered group gets that group; pieces in cells left in remainingPieces get
	/// null.
	/// </summary>
	public void RefreshPieceClusters(){
		var remainingPieces = new List<Hex>();
		var groups = Clusters.GatherAll(this, remainingPieces);
		foreach (var group in groups) {
			foreach(var hex in group){
				foreach(var p in hex.Pieces){
					p.RefreshCluster(group);
				}
			}
		}
		foreach (var hex in remainingPieces) {
			foreach(var p in hex.Pieces){
				p.RefreshCluster(null);
			}
		}
	}

	protected PieceDatabase PieceDb {
		get {
			return SingletonAsset<PieceDatabase>.Instance;
		}
	}

	/// <summary>
	/// Throws on a null or disabled tile, or when the tile already holds a piece on the same
	/// TileLayer, so a tile keeps at most one piece per layer.
	/// </summary>
	public Piece SpawnPieceAt(Hex atHex, PieceId pieceId) {
		if (atHex == null) {
			throw new Exception("Spawning piece at invalid tile!");
		}

		if (atHex.Disabled) {
			throw new Exception("Spawning piece at disabled tile!");
		}
		
		PieceInfo info = this.PieceDb.GetPiece(pieceId);

		foreach (var otherPiece in atHex.Pieces) {
			if (otherPiece.TileLayer == info.gamePrefab.TileLayer) {
				throw new Exception("Spawning new piece at tile having piece with same tilelayer! " + atHex.name);
			}
		}

		Piece piece = this.SpawnPiece(info);
		piece.Cell = atHex;
		this.AlignPieceToTile(piece);
		var coord = atHex.Coord;
		// Produces names such as "type=X @ [3,5]", replacing the name SpawnPiece set.
		piece.name = string.Format("type={2} @ [{0},{1}]", coord.x, coord.y, pieceId);
		return piece;
	}

	public void AlignPieceToTile(Piece p) {
		AlignPieceToTile(p, p.Cell);
	}

	/// <summary>
	/// A null tile leaves the piece untouched.
	/// </summary>
	public void AlignPieceToTile(Piece p, Hex tile) {
		if (tile != null) {
			p.transform.localPosition = tile.transform.localPosition;
			p.gameObject.SetLayerRecursively(gameObject.layer);
			p.ApplyTileLayerSorting();
		}
	}
	
	public Piece SpawnPiece(PieceId type) {
		if (type.IsEmpty) {
			throw new Exception("Cant spawn piece with type: " + type);
		}

		var info = this.PieceDb.GetPiece(type);
		return SpawnPiece(info);
	}

	/// <summary>
	/// Scale is reset on every spawn so that a reused pooled instance starts from unit scale.
	/// </summary>
	private Piece SpawnPiece(PieceInfo info) {
		var piece = piecesPool.Spawn(info.gamePrefab.transform).GetComponent<Piece>();
		piece.gameObject.SetLayerRecursively(gameObject.layer);
		piece.transform.localScale = UIWidget.DEFAULT_VECTOR3_ONE;
		piece.SpawnedByBoard(this, levelSession);
		
		piece.name = string.Format("type={0}", info.id);
		return piece;
	}

	/// <summary>
	/// Only the tile's main piece is removed and returned to the pool; other pieces on the tile
	/// stay.
	/// </summary>
	public void DespawnPieceAt(Hex tile) {
		if (tile.piece != null) {
			var p = tile.piece;
			this.DetachPiece(p);
			piecesPool.Despawn(p.transform);
		}
	}
	
	public void DespawnPiece(Piece p){
		DetachPiece(p);
		piecesPool.Despawn(p.transform);
	}

	/// <summary>
	/// Removes the piece from its cell's list only; the piece's Cell value is not changed here.
	/// </summary>
	public void DetachPiece(Piece p) {
		if (p.Cell != null) {
			p.Cell.Pieces.Remove(p);
		}
	}

	/// <summary>
	/// Adding the same piece twice throws. After each add, the list is re-sorted so the highest
	/// TileLayer comes first.
	/// </summary>
	public void AttachToTile(Piece e, Hex hex) {
		if (hex.Pieces.Contains(e)) {
			throw new Exception("Same Element cant be twice at hex");
		}

		hex.Pieces.Add(e);
		hex.Pieces.Sort(this.SortByLayer);
	}

	/// <summary>
	/// Sorts in descending TileLayer order: layers 3,1,2 end up as 3,2,1.
	/// </summary>
	private int SortByLayer(Piece a, Piece b) {
		if (a.TileLayer > b.TileLayer) {
			return -1;
		}
		if (a.TileLayer < b.TileLayer) {
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// The flag is set before checking pressed, so a release also uses up the frame. Presses are
	/// ignored when no moves are left, and during a tutorial step with active cells only those cell
	/// indices are accepted.
	/// </summary>
	void OnPress(bool pressed) {
		if (this.boardWasClickedThisFrame) return;
		this.boardWasClickedThisFrame = true;
		
		if (pressed) {
			
			if (levelSession.MovesLeft <= 0)
				return;
			
			var tile = this.GetHexAtScreenPos(Input.mousePosition);
			if (tile != null) {
				if (levelSession.Tutorial.CurrentStep != null) {
					if (levelSession.Tutorial.CurrentStep.activeCells.Count > 0) {
						if (!levelSession.Tutorial.CurrentStep.activeCells.Contains(tile.Index)) {
							return;
						}
					}
				}
				
				levelSession.TurnLogic.TryResolveTurn(tile);
			}
		}
	}

	void LateUpdate() {
		this.boardWasClickedThisFrame = false;
	}

	/// <summary>
	/// radius is a multiple of CellRadius; the default of 1.5 accepts points up to one and a half
	/// cell radii from a cell center.
	/// </summary>
	public Hex GetHexAtScreenPos(Vector2 screenPos, MatchFlag colorFilter = default(MatchFlag), float radius = 1.5f) {
		var gameView = UIViewManager.Instance.FindView<GameView>();
		var cam = UIViewManager.Instance.GetViewLayerWithView(gameView).ViewCamera;

		var wp = cam.ScreenToWorldPoint(screenPos);
		
		return this.GetClosest(wp, this.CellRadius * radius, null);
	}

	/// <summary>
	/// Scans enabled cells in world space and returns the nearest one strictly within radius, or
	/// null if none is. On ties, the earlier cell wins.
	/// </summary>
	public Hex GetClosest(Vector2 wp, float radius, Func<Hex, bool> filter) {
		Hex closest = null;
		float bestDist = Single.MaxValue;

		foreach (Hex cell in boardCells) {
			if (cell.Disabled) continue;
			if (filter == null || filter.Invoke(cell)) {
				var cellDist = (((Vector2)cell.transform.position) - wp).magnitude;
				if (cellDist < radius && cellDist < bestDist) {
					bestDist = cellDist;
					closest = cell;
				}
			}
		}

		return closest;
	}

	/// <summary>
	/// Any enabled cell whose main piece is a PowerPiece counts as a move on its own; otherwise at
	/// least one gathered cluster is needed.
	/// </summary>
	public bool AnyMovesPossible() {

		// First clear detonators are clickable without forming a cluster.
		bool clickablePowerPiecesPresent = this.AnyCells(delegate(Hex cell) { return !cell.Disabled && cell.piece is PowerPiece; });
		if (clickablePowerPiecesPresent)
			return true;

		List<List<Hex>> movableCells = Clusters.GatherAll(this, null);
		return movableCells.Count > 0;
	}

	/// <summary>
	/// Counts main pieces only, never attachments.
	/// </summary>
	public int NumCellsWithMainPieceType(string typeName) {
		int count = 0;
		foreach (Hex cell in this.boardCells) {
			if (!cell.Disabled && cell.piece != null) {
				if (cell.piece.TypeId.TypeName == typeName) {
					count++;
				}
			}
		}
		return count;
	}

	/// <summary>
	/// Points are not added here; they go out as a ChainResolved event carrying the value.
	/// </summary>
	public void GivePoints(int points) {
		GameEventManager.Instance.Emit(GameEventType.ChainResolved, null, points);
	}

	public Hex FindCellWithPiece(Piece p) {
		foreach (var hex in boardCells) {
			if (hex != null && hex.piece == p) {
				return hex;
			}
		}
		return null;
	}

	/// <summary>
	/// Stops at the first match; the filter also sees disabled cells.
	/// </summary>
	public bool AnyCells(Func<Hex, bool> filter) {
		foreach (var hex in boardCells) {
			if (filter.Invoke(hex))
				return true;
		}
		return false;
	}
	
	public IEnumerable<Hex> FindCells(Func<Hex, bool> filter) {
		foreach (var cell in boardCells) {
			if (filter.Invoke(cell)) {
				yield return cell;
			}
		}
	}

	private static Func<Hex, bool> ait;

	/// <summary>
	/// Visits pieces in each cell's list order, which AttachToTile keeps sorted highest layer
	/// first.
	/// </summary>
	public void IteratePieces(Action<Hex, Piece> callback) {
		foreach (Hex hex in boardCells) {
			if (hex.Disabled)
				continue;
			foreach (Piece p in hex.Pieces) {
				callback(hex, p);
			}
		}
	}

	/// <summary>
	/// Yields lazily, so each enumeration reflects the cells' current Disabled state.
	/// </summary>
	public IEnumerable<Hex> ActiveCells {
		get {
			foreach (var cell in boardCells) {
				if(!cell.Disabled)
					yield return cell;
			}
		}
	}

	public IEnumerable<Hex> ActiveCellsWithPieceType<T>() {
		foreach (var cell in boardCells) {
			if (!cell.Disabled && cell.ContainsPieceType<T>()) {
				yield return cell;
			}
		}
	}
	
	/// <summary>
	/// Uses FindPieceType per cell, so at most one piece is yielded per enabled cell.
	/// </summary>
	public IEnumerable<T> ActivePieceTypes<T>() where T: Piece {
		foreach (var cell in boardCells) {
			if (cell.Disabled) {
				continue;
			}
			var piece = cell.FindPieceType<T>();
			if (piece != null) {
				yield return piece;
			}
		}
	}
}
