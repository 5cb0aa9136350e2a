using System.Collections;
using System.Collections.Generic;
using Fibers;
using UnityEngine;

/// <summary>
/// Runs the spider rules once per turn on the first pre-drop iteration. Hit spiders flee to a web
/// or leave play, idle spiders jump onto a cell next to a web and turn it into a new web, and stun
/// states advance. The jump topology is rebuilt from the board for each spider, while the retreat
/// topology lists web cells that have no spider. Jump arcs and web reveals are fibers started on
/// each spider; removal animations run on the module's own runner, which Cleanup terminates.
/// </summary>
public class SpiderModule : LogicModule
{
    private const float JumpDuration = 0.3f;

    private List<Spider> spiders;
    private GameBoard board;
    private TopologyHelper jumpTopology;
    private TopologyHelper retreatTopology;
    private FiberRunner animations;
    private TurnLogic turnLogic;

    public SpiderModule()
    {
    }

    public override void LevelBegin(TurnLogic turnLogic)
    {
        this.turnLogic = turnLogic;
        this.animations = new FiberRunner(FiberBucket.Update);
        this.board = GameBoard.Instance;
        this.jumpTopology = new TopologyHelper(CanCellBeUsedAsTarget);
        // Retreat targets are enabled cells that hold a Web and no Spider.
        this.retreatTopology = new TopologyHelper((cell) => cell != null && !cell.Disabled && cell.ContainsPieceType<Web>() && !cell.ContainsPieceType<Spider>());
        this.spiders = new List<Spider>();

        board.IteratePieces((c, p) => {
            var spider = p as Spider;
            if (spider != null)
            {
                spiders.Add(spider);
            }
        });
    }

    /// <summary>
    /// A jump target is an enabled cell whose piece is shuffleable and that holds neither a Spider
    /// nor a Cage.
    /// </summary>
    private bool CanCellBeUsedAsTarget(Hex cell)
    {
        return cell != null && !cell.Disabled && cell.piece != null && cell.piece.IsShuffleable && !cell.ContainsPieceType<Spider>() && !cell.ContainsPieceType<Cage>();
    }

    private bool DoesWebHaveTargetNeigbors(Hex webCell)
    {
        foreach (var neighbor in webCell.GetActiveNeighboors())
        {
            if (CanCellBeUsedAsTarget(neighbor))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Webs that border at least one valid jump target sort first, and ties are broken by squared
    /// distance from the spider. A near web with targets therefore beats a far one, and a web
    /// without targets is chosen only when no web has any. Returns null when no free web exists.
    /// </summary>
    Hex GetRetreatCell(Hex spiderCell)
    {
        this.retreatTopology.Clear();
        this.retreatTopology.AddCellsFromBoardWithType<Web>(this.board);

        var sortedWebs = this.retreatTopology.GetSortedHexs((a, b) =>
        {
            var aTargets = DoesWebHaveTargetNeigbors(a);
            var bTargets = DoesWebHaveTargetNeigbors(b);

            if (aTargets && !bTargets)
            {
                return -1;
            }
            if (!aTargets && bTargets)
            {
                return 1;
            }

            return (a.LocalPosition - spiderCell.LocalPosition).sqrMagnitude.CompareTo((b.LocalPosition - spiderCell.LocalPosition).sqrMagnitude);
        });

        return sortedWebs.Count > 0 ? sortedWebs[0] : null;
    }

    public override void Cleanup()
    {
        this.animations.Terminate();
        foreach (var spider in spiders)
        {
            spider.Cleanup();
        }
    }

    public override void AllHitsApplied(List<HitMark> hitMarks)
    {
    }

    public override void PreDropIteration(int iterationIndex)
    {
        if (iterationIndex > 0)
        {
            return;
        }

        // Order matters. A spider hit this turn is set Stunned before JumpSpiders runs, so it
        // cannot jump, and CooldownSpiders then advances its state.
        RetreatSpiders();
        JumpSpiders();
        CooldownSpiders();
    }

    public override IEnumerator ResolveAfterInteraction()
    {
        yield break;
    }

    void JumpSpiders()
    {
        float delay = 0f;

        for (int i = 0; i < spiders.Count; i++)
        {
            Spider spider = spiders[i];
            if (spider.CurrentState != Spider.State.Idle)
            {
                continue;
            }

            // The topology is rebuilt per spider because the web spawned by a previous spider adds
            // new neighbor cells.
            this.jumpTopology.Clear();
            this.jumpTopology.AddNeighborCellsOfCellsWithType<Web>(this.board);
            Hex randomCell = this.jumpTopology.GetRandomCell();
            if (randomCell != null)
            {
                Piece pieceBellow = randomCell.piece;
                pieceBellow.DetachFromBoard();
                // The piece below is detached now but despawned only when AnimateWeb exits.
                Piece web = this.board.SpawnPieceAt(randomCell, PieceId.Create<Web>(string.Empty));
                spider.StartAnimation(
                    FiberHelper.RunParallel(AnimateWeb(pieceBellow, web as Web, delay + JumpDuration),
                    JumpSpider(pieceBellow, spider, spider.Cell, randomCell, delay, JumpDuration))
                );
                // Each attacking spider starts 0.2 s after the previous one. Retreat jumps below
                // reuse the current delay without advancing it.
                delay += 0.2f;
                spider.Cell = randomCell;
            }
            else
            {
                Hex retreatCell = GetRetreatCell(spider.Cell);
                if (retreatCell != null)
                {
                    // With no piece passed, the retreat jump plays no sound and does not wait for
                    // a drop.
                    spider.StartAnimation(JumpSpider(null, spider, spider.Cell, retreatCell, delay, JumpDuration));
                    spider.Cell = retreatCell;
                }
            }
        }
    }

    void RetreatSpiders()
    {
        this.retreatTopology.Clear();
        this.retreatTopology.AddCellsFromBoardWithType<Web>(this.board);

        float delay = 0f;

        for (int i = 0; i < this.spiders.Count; i++)
        {
            Spider spider = this.spiders[i];
            if (spider.CurrentState != Spider.State.Hit)
            {
                continue;
            }
            // Set spider to stunned, to block it from attacking this turn
            spider.SetState(Spider.State.Stunned);
            // Removing the chosen web keeps two fleeing spiders from sharing it.
            Hex randomCell = this.retreatTopology.GetRandomCell();
            if (randomCell != null)
            {
                this.retreatTopology.RemoveCell(randomCell);
                spider.Cleanup();
                spider.StartAnimation(JumpSpider(null, spider, spider.Cell, randomCell, delay, JumpDuration));
                spider.Cell = randomCell;
                delay += 0.2f;
            }
            else
            {
                // With no free web, the spider leaves play: goal pieces despawn at once, while
                // others fly off screen first. Decrementing i after RemoveAt keeps the next spider
                // from being skipped.
                this.turnLogic.ClearPiece(spider);
                this.spiders.RemoveAt(i--);
                EffectPool.Instance.SpawnEffect("BlastEffect", spider.transform.position + Vector3.back * 5.0f, spider.gameObject.layer);
                if (this.turnLogic.Session.IsGoalPiece(spider.TypeId))
                {
                    this.board.DespawnPiece(spider);
                }
                else
                {
                    this.animations.Run(AnimateRemoval(spider), false);
                }
            }
        }
    }

    public IEnumerator AnimateRemoval(Spider spider)
    {
        spider.dizzyStars.gameObject.SetActive(false);

        Vector3 worldStart = spider.transform.position;
        UICamera cam = UIViewManager.Instance.FindCameraFromObjectLayer(spider.gameObject.layer);
        // The exit point is on the bottom edge of the view, a quarter of the width in from the
        // spider's side. A spider right of center (local x > 0) heads for viewport x 0.75,
        // otherwise for 0.25, and its z is kept.
        Vector3 worldEnd = cam.cachedCamera.ViewportToWorldPoint(new Vector3(spider.transform.localPosition.x > 0 ? 0.75f : 0.25f, 0, 0));
        worldEnd.z = worldStart.z;


        int sineHeight = 350;
        int sineWidth = 0;

        // Along the death curve, the spider arcs up to 350 units at mid-flight, spins a full turn
        // and grows to 1.75 times its size. It is then despawned.
        yield return FiberAnimation.Animate(0f, spider.deathCurve, (t) =>
            {
                Vector3 pos = FiberAnimation.LerpNoClamp(worldStart, worldEnd, t);
                
                pos.y += Mathf.Sin(t * Mathf.PI) * sineHeight;
                pos.x += Mathf.Sin(t * Mathf.PI) * sineWidth;

                spider.transform.position = pos;
                spider.transform.rotation = Quaternion.Euler(0f, 0f, t * 360);
                spider.transform.localScale = Vector3.one * Mathf.Lerp(1f, 1.75f, t);
            }, false);

        this.board.DespawnPiece(spider);
    }

    void CooldownSpiders()
    {
        // A stun spans turns. A spider hit on turn N becomes Stunned, then Stunned2 in the same
        // call, then Idle at the end of turn N+1, and it can jump again on turn N+2.
        foreach (Spider spider in this.spiders)
        {
            if (spider.CurrentState == Spider.State.Stunned)
            {
                spider.SetState(Spider.State.Stunned2);
            }
            else if (spider.CurrentState == Spider.State.Stunned2)
            {
                spider.SetState(Spider.State.Idle);
            }
        }
    }

    IEnumerator JumpSpider(Piece normalPiece, Spider spider, Hex origin, Hex target, float delay, float duration)
    {
        Vector2 source = origin.LocalPosition;
        Vector2 dest = target.LocalPosition;

        yield return new Fiber.OnExit(() =>
        {
            spider.transform.localPosition = dest;
        });

        if (normalPiece != null)
        {
            // Waiting until the piece stops dropping keeps the spider from leaving before the
            // target piece has settled.
            while (normalPiece.IsDropping)
            {
                yield return null;
            }
        }
        // The arc height is half the travel distance, clamped to 150..500. A 200-unit jump peaks
        // at 150, and a 1400-unit jump peaks at 500.
        float jumpMagnitude = Mathf.Clamp((source - dest).magnitude * 0.5f, 150f, 500f);

        yield return FiberHelper.Wait(delay);

        if (normalPiece != null)
        {
            SingletonAsset<SoundDatabase>.Instance.spiderJump.Play();
        }

        yield return FiberAnimation.Animate(duration,
            (t) =>
            {
                spider.transform.localPosition = Vector3.Lerp(source, dest, t) + Vector3.up * Mathf.Sin(t * Mathf.PI) * jumpMagnitude;
            }
        );
    }

    IEnumerator AnimateWeb(Piece normalPiece, Web web, float delay)
    {
        // The web stays hidden and the old piece visible until the spider's landing time, and they
        // swap when the fiber exits.
        web.gameObject.SetActive(false);
        yield return new Fiber.OnExit(() =>
        {
            web.gameObject.SetActive(true);
            this.board.DespawnPiece(normalPiece);
        });
        while (normalPiece.IsDropping)
        {
            yield return null;
        }
        yield return FiberHelper.Wait(delay);
    }
}
