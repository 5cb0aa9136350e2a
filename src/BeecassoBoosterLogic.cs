/*
 * Runs the painter-bee booster as a coroutine: the bee flies in and shows the booster title,
 * repaints every usable piece of one colour into a second colour, and then flies back and off to
 * the side. Logic drives the sequence. ActivatePainterBee picks the two colours and does the
 * repainting, and it waits on PaintCell before changing each cell. MoveAndScaleBee only writes
 * animatedPosition and the scale. Update adds a hover bob and a depth offset every frame and
 * writes the real pivot position, so the bee keeps bobbing even when no move is running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Fibers;
using Synetro;

public class BeecassoBoosterLogic : BoosterLogic	
{
    public SkeletonAnimation spineObject;
    public Transform visualPivot;
    public Transform brushPivot;
    public float visualSize = 300;
    /// <summary>
    /// Depth captured from this object in StartSequence; Update places the bee at this z minus 30.
    /// </summary>
    float z;

    /// <summary>
    /// Offset from the brush to the bee pivot, measured once at the start of Logic, so that adding
    /// it to a cell position puts the brush over that cell.
    /// </summary>
    Vector3 brushOffset;
    /// <summary>
    /// Amplitude of the vertical hover bob applied in Update.
    /// </summary>
    float hoverFactor = 15;

    /// <summary>
    /// Bee position without the bob; MoveAndScaleBee writes it and Update reads it every frame.
    /// </summary>
    protected Vector3 animatedPosition;

    public override IEnumerator Logic(LevelSession session) 
    {
        brushOffset = visualPivot.transform.position - brushPivot.transform.position; 
        spineObject.state.SetAnimation(0, "idle", true);
        spineObject.state.SetAnimation(1, "active", false);

        BBBoosterMetaData meta = InventoryManager.Instance.GetMetaData<BBBoosterMetaData>("BoosterBeecasso");
        yield return StartSequence(L.Get(meta.Title), 0);

        spineObject.state.SetAnimation(0, "action", true);
		// ActivatePainterBee returns without painting when fewer than two usable colours exist,
		// and the callback that reports this is a no-op here.
		yield return ActivatePainterBee(session, PaintCell, (bool didRemoveAny) => {});
        spineObject.state.SetAnimation(0, "idle", true);
        
        // Fly back to booster button
        yield return MoveAndScaleBee(transform.position, 1, SingletonAsset<CurvesDatabase>.Instance.easeInOut, 0.2f);
        yield return FiberHelper.Wait(0.4f);

        Vector3 target = visualPivot.transform.position;
        // Parks the bee beyond the right side of the element: with an element width of 1000 and
        // visualSize 300, the target x is 500 + 300 = 800.
        target.x = (this.GetElementSize().x * 0.5f) + visualSize;
        yield return MoveAndScaleBee(target, 1, SingletonAsset<CurvesDatabase>.Instance.easeInOut, 0.5f);
    }

    IEnumerator PaintCell(Hex cell, MatchFlag color)
    {
        Vector3 p = cell.transform.position + brushOffset;
        // Clamps the bee horizontally: a width of 1000 and visualSize 300 give a margin of 350, so
        // x stays within [-350, 350].
        float margin = (this.GetElementSize().x - visualSize) * 0.5f;
        p.x = Mathf.Clamp(p.x, -margin, margin);
        // The bee shrinks to 0.6 scale with no curve, and the sound and blast effect fire only
        // after it arrives.
        yield return MoveAndScaleBee(p, 0.6f, null, 0.2f);

        SingletonAsset<SoundDatabase>.Instance.beecassoSwoosh.Play();
        EffectPool.Instance.SpawnEffect("BlastEffect", cell.transform.position, gameObject.layer);
    }

    protected IEnumerator StartSequence(string message1, float x = 0, float waitTime = 1)
    {
        UICamera.DisableInput();
        yield return new Fiber.OnExit(UICamera.EnableInput);

        visualPivot.gameObject.SetActive(false);

        z = transform.position.z;
        SingletonAsset<SoundDatabase>.Instance.boosterActivated.Play();
        visualPivot.gameObject.SetActive(true);
        // MoveAndScaleBee reads this origin as its start point; after that, Update overrides the
        // position from animatedPosition.
        visualPivot.transform.position = new Vector3(0,0,0);
        visualPivot.transform.localScale = Vector3.one * 0.1f;

        yield return MoveAndScaleBee(transform.position + new Vector3(x, 0, 0), 1, SingletonAsset<CurvesDatabase>.Instance.easeInOut, 0.5f);

        SingletonAsset<SoundDatabase>.Instance.coolMove.Play();
        SpawnedEffect effect = EffectPool.Instance.SpawnEffect("GameMessage", transform.position + new Vector3(0, 300.0f, -40.0f), gameObject.layer, message1);
        yield return effect.WaitUntilFinished();
    }

    protected IEnumerator MoveAndScaleBee(Vector3 endPos, float endScale, AnimationCurve curve, float duration)
    {
        // Start values come from the pivot's current transform, which already includes the hover
        // bob and depth offset added by Update.
        Vector3 src = visualPivot.transform.position;
        float scale = visualPivot.transform.localScale.x;
        yield return FiberAnimation.Animate(duration, curve, (float t) =>
        {
            // LerpNoClamp lets an overshooting curve carry the bee past endPos, while the scale
            // uses the clamping Lerp.
            animatedPosition = FiberAnimation.LerpNoClamp(src, endPos, t);
            visualPivot.localScale = Vector3.one * Mathf.Lerp(scale, endScale, t);
        },false);
    }

    void Update()
    {
        // The bob is a sine of level time at 10 rad/s with an amplitude of ±hoverFactor (±15 by
        // default).
        Vector3 p = animatedPosition + new Vector3(0, Mathf.Sin(Time.timeSinceLevelLoad * 10.0f) * hoverFactor, z - 30);
        visualPivot.transform.position = p;
    }

	public IEnumerator ActivatePainterBee(LevelSession session, System.Func<Hex, MatchFlag, IEnumerator> callback, System.Action<bool> wasBoosterUsed) {
		Dictionary<MatchFlag, List<Hex>> colorDict = new Dictionary<MatchFlag, List<Hex>>();
		List<Hex> cellsToReplace = null;
		string colorToUse = string.Empty;
        // Colours cleared by PowerMagic pieces are collected first so the pass below can exclude
        // them.
        HashSet<MatchFlag> queenColors = new HashSet<MatchFlag>();

        foreach(Hex cell in session.Board.boardCells)
        {
            if(cell.piece is PowerMagic) {
                queenColors.Add(((PowerMagic)cell.piece).ColorToClear);
            }
        }

		foreach(Hex cell in session.Board.boardCells) {
			// Colored blockers, time bombs, colourless pieces and the colours that queens clear are
			// never painted and never chosen as the target colour.
			if(cell.piece != null && !(cell.piece is ColoredBlocker) && !(cell.piece is TimeBomb) && cell.piece.MatchFlag != string.Empty && !queenColors.Contains(cell.piece.MatchFlag)) {
				if(!colorDict.ContainsKey(cell.piece.MatchFlag)) {
					colorDict[cell.piece.MatchFlag] = new List<Hex>();
					
					// The first usable colour met in board order becomes the colour to repaint,
					// and the second distinct colour becomes the new colour; with pieces red, red,
					// blue, green in that order, both reds turn blue.
					if(cellsToReplace == null) {
						cellsToReplace = colorDict[cell.piece.MatchFlag];
					} else if(colorToUse == string.Empty) {
						colorToUse = cell.piece.MatchFlag;
					}
				}
				
				colorDict[cell.piece.MatchFlag].Add(cell);
			}
		}
		
		// With no usable colour, or only one, nothing is painted and the caller is told the
		// booster was not used.
		if(cellsToReplace == null) {
			wasBoosterUsed(false);
			yield break;
		}
        
        if(colorToUse == string.Empty)
        {
            wasBoosterUsed(false);
            yield break;
        }

		wasBoosterUsed(true);
		foreach(Hex cell in cellsToReplace) 
        {
            // The bee's per-cell animation finishes before the piece changes.
            yield return callback(cell, colorToUse);

            // Morph pieces change colour in place; any other piece is despawned and respawned with
            // the same type name and the new colour.
            if(cell.piece is Morph) {
                Morph m = (Morph) cell.piece;
                m.ChangeColor(colorToUse, false);
            } else {
                PieceId oldId = cell.piece.TypeId;
                session.Board.DespawnPiece(cell.piece);
                session.Board.SpawnPieceAt(cell, new PieceId(oldId.TypeName, colorToUse));
            }
        }
        // Clusters are recomputed once, after every cell has been repainted.
        GameBoard.Instance.RefreshPieceClusters();
	}
}
