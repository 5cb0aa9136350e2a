/*
 * Marks board hexes for power hits and queues the matching visual effects. Rocket walks straight
 * lines of hexes from a coordinate in a direction and its opposite, giving each hex a delay read
 * from the rocket settings' curve by its distance to the line's first hex; Bomb marks rings of
 * neighbours outward with a fixed step per ring. All hits go to the ResolveState with
 * HitCause.Power, and the IHitResolver overloads only unwrap a PieceResolver's State.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class PowerHelper
{
    public static class Rocket
    {
        private static ResolverSettings.RocketSettings Settings
        {
            get { return SingletonAsset<ResolverSettings>.Instance.rocketSettings; }
        }
        /// <summary>
        /// The resolver must be a ResolveState.PieceResolver; the cast throws InvalidCastException
        /// for any other IHitResolver.
        /// </summary>
        public static void FireInOppositeDirections(Hex origin, IHitResolver resolver, Direction direction, bool clone)
        {
            FireInOppositeDirections(origin, ((ResolveState.PieceResolver)resolver).State, direction, clone);
        }
        // handles effect spawning and cell-marking.
        // provide a direction and the rocket effect will fire to both directions automatically.
        public static void FireInOppositeDirections(Hex origin, ResolveState resolver, Direction direction, bool clone)
        {
            // Effect angles are negated direction angles. Without clone only one rocket is shown,
            // yet both directions are still marked.
            resolver.QueueEffect(RocketEffect(origin, -direction.AngleDegrees()));
            if (clone)
                resolver.QueueEffect(RocketEffect(origin, -direction.Opposite().AngleDegrees()));

            // add cells to resolver
            MarkBothDirections(origin, direction, resolver);
        }

        public static void FireHorizontal(Hex origin, IHitResolver resolver)
        {
            FireHorizontal(origin, ((ResolveState.PieceResolver)resolver).State);
        }
        // produce a rocket in the left and right directions.
        public static void FireHorizontal(Hex origin, ResolveState resolver)
        {
            resolver.QueueEffect(RocketEffect(origin, 90));
            resolver.QueueEffect(RocketEffect(origin, -90));

            // add cells to resolver
            List<Hex> pos = origin.GetHorizontalRowOfNeighboors(true); // right
            // The origin goes at the head of both rows, making it the distance reference; so it is
            // marked twice, as MarkBothDirections marks it.
            pos.Insert(0, origin);
            List<Hex> neg = origin.GetHorizontalRowOfNeighboors(false); // left
            neg.Insert(0, origin);

            MarkRow(pos, resolver, true);
            MarkRow(neg, resolver, true);
        }

        /// <summary>
        /// Marks three parallel lines, through the origin and through its neighbours in the
        /// directions Shift(-1) and Shift(1), with both rocket effects drawn at 1.5 scale.
        /// </summary>
        public static void FireWideInOppositeDirections(Hex origin, ResolveState resolver, Direction direction)
        {
            resolver.QueueEffect(RocketEffect(origin, -direction.AngleDegrees(), 1.5f));
            resolver.QueueEffect(RocketEffect(origin, -direction.Opposite().AngleDegrees(), 1.5f));

            MarkBothDirections(origin, direction, resolver);
            // The neighbour coordinate may be off the board; EnumerateLine then skips it, and that
            // row's delays start from the first on-board hex found.
            Coord pL = HexGridUtils.GetNeighboorCoord(origin.Coord, direction.Shift(-1));
            MarkBothDirections(pL, direction, resolver);

            Coord pR = HexGridUtils.GetNeighboorCoord(origin.Coord, direction.Shift(1));
            MarkBothDirections(pR, direction, resolver);
        }

        private static void MarkBothDirections(Hex origin, Direction dir, ResolveState resolver)
        {
            MarkBothDirections(origin.Coord, dir, resolver);
        }
        /// <summary>
        /// Both lists start at originCoord when it is on the board, so the origin is marked once
        /// per direction.
        /// </summary>
        private static void MarkBothDirections(Coord originCoord, Direction dir, ResolveState resolver)
        {
            List<Hex> neighboors = new List<Hex>(EnumerateLine(originCoord, dir));
            MarkRow(neighboors, resolver);
            neighboors = new List<Hex>(EnumerateLine(originCoord, dir.Opposite()));
            MarkRow(neighboors, resolver);
        }

        private static void MarkRow(List<Hex> row, ResolveState resolver, bool horizontal = false)
        {
            foreach (Hex h in row)
            {
                // With flyDistance 4 and a hex 2 units from row[0], the curve is read at 0.5 and
                // its value times flyDuration is the delay; horizontal rows measure only the x
                // difference.
                float dist = horizontal ? Mathf.Abs(h.LocalPosition.x - row[0].LocalPosition.x) : Vector2.Distance(h.LocalPosition, row[0].LocalPosition);
                float delay = Settings.inverseMovementCurve.Evaluate(dist / Settings.flyDistance) * Settings.flyDuration;

                resolver.MarkHit(h, HitCause.Power, delay);
            }
        }

        // enumerate a line of hexes from a particular cell.
        private static IEnumerable<Hex> EnumerateLine(Coord at, Direction dir)
        {
            GameBoard board = GameBoard.Instance;
            // Ten coordinates including the start; off-board ones are skipped but stepping goes
            // on, so a line starting off the board can still reach on-board hexes.
            for (int i = 0; i < 10; i++)
            {
                if (GameBoard.CoordWithinBoard(at))
                {
                    // The board's width is passed to the coordinate-to-index conversion, and the
                    // index is bounds-checked after it.
                    int index = HexGridUtils.GetIndexFromCoord(GameBoard.MAX_X, at.x, at.y);
                    if (index >= 0 && index < board.boardCells.Count)
                        yield return board.boardCells[index];
                }

                at = HexGridUtils.GetNeighboorCoord(at, dir);
            }
        }

        // activate FX for a rocket flying off somewhere in a given world position.
        private static IEnumerator RocketEffect(Hex origin, float dir, float scale = 1f)
        {
            EffectPool.Instance.SpawnEffect("RocketEffect", origin.WorldPosition, origin.gameObject.layer, new RocketEffect.Parameters()
            {
                direction = dir,
                movementCurve = null,
                duration = Settings.flyDuration,
                distance = Settings.flyDistance,
                zOffset = 10f,
                afterburnerDelay = 0f,
                scale = scale
            });
            yield break;
        }
    }

    public static class Bomb
    {
        /// <summary>
        /// Breadth-first rings: each pass marks the unhandled, non-null neighbours of the previous
        /// ring, and the center itself is never marked. Radius 3 marks rings at 0, 0.05 and 0.10
        /// seconds; radius 0 or less marks nothing.
        /// </summary>
        public static void MarkCircle(Hex center, int radius, ResolveState resolver)
        {
            // ripples around the origin
            HashSet<Hex> handled = new HashSet<Hex>();
            List<Hex> cells = new List<Hex> { center };
            handled.Add(center);
            float delay = 0.0f;
            while (radius > 0)
            {
                List<Hex> current = new List<Hex>(cells);
                cells.Clear();

                foreach (Hex h in current)
                {
                    foreach (Hex n in h.GetNeighboors())
                    {
                        if (n == null)
                            continue;

                        if (handled.Contains(n))
                            continue;

                        cells.Add(n);
                        handled.Add(n);
                        resolver.MarkHit(n, HitCause.Power, delay);
                    }
                }

                --radius;
                delay += 0.05f;
            }
        }
    }
}
