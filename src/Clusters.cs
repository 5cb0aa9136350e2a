/*
 * Finds groups of adjacent cells whose pieces can cluster together. GatherAll visits every board
 * cell and flood-fills from each one that is valid and not yet scanned. It keeps groups of two or
 * more and, when a singles list is given, appends lone cells to it. Gather starts a recursive
 * depth-first search that shares one visited list. By default it accepts a neighbour when that
 * neighbour's piece is compatible with the origin's piece. IsValidCell rejects empty, disabled,
 * dropping or cluster-blocked cells, both as seeds and as neighbours. ClusterMergeInfo is a plain
 * data holder.
 */
using System;
using System.Collections.Generic;
using Extensions;
using TileTypes;
using UnityEngine;

public class Clusters
{
    public static List<List<Hex>> GatherAll(GameBoard board, List<Hex> singles)
    {
        List<List<Hex>> clusters = new List<List<Hex>>();
        // Holds every cell already placed in a group, including singles, so no cell seeds a second
        // group. Contains on a list is linear, so the scan's cost grows quadratically with board
        // size.
        List<Hex> scanned = new List<Hex>();
        foreach (Hex hex in board.boardCells)
        {
            if (scanned.Contains(hex))
            {
                continue;
            }
            if (!IsValidCell(hex))
            {
                continue;
            }
            // The seed was checked by IsValidCell just above. Gather does not recheck its origin.
            List<Hex> group = Gather(board, hex, null);
            if (group.Count >= 2)
            {
                clusters.Add(group);
            }
            else if (singles != null)
            {
                singles.AddRange(group);
            }
            scanned.AddRange(group);
        }
        return clusters;
    }
    public static List<Hex> Gather(GameBoard board, Hex origin, Func<Hex, bool> condition = null)
    {
        List<Hex> cluster = new List<Hex>
        {
            origin
        };
        // A cell that fails the condition still stays in visited, so it is tested at most once per
        // Gather. This holds because the condition compares against the origin, not against the
        // path that reached the cell.
        List<Hex> visited = new List<Hex>
        {
            origin
        };
        if (condition == null)
        {
            // The lambda captures origin, so every member is compared with the first cell rather
            // than with the neighbour that led to it.
            condition = ((Hex h) => origin.piece.ClusterCompatibleWithPiece(h.piece));
        }
        Clusters.GatherNeighboors(board, origin, cluster, visited, condition);
        return cluster;
    }
    private static void GatherNeighboors(GameBoard board, Hex origin, List<Hex> cluster, List<Hex> visited, Func<Hex, bool> condition)
    {
        using (IEnumerator<Hex> enumerator = origin.GetNeighboors().GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                Hex hex = enumerator.Current;
                if (visited.Contains(hex))
                {
                    continue;
                }
                // Marked before the validity check, so null or invalid neighbours are also not
                // looked at again.
                visited.Add(hex);
                if (!IsValidCell(hex))
                {
                    continue;
                }
                if (!condition(hex))
                {
                    continue;
                }
                cluster.Add(hex);
                // Recursion depth can grow to the size of the cluster.
                GatherNeighboors(board, hex, cluster, visited, condition);
            }
        }
    }
    private static bool IsValidCell(Hex n)
    {
        if (n == null)
        {
            return false;
        }
        if (n.Disabled)
        {
            return false;
        }
        if (n.piece == null)
        {
            return false;
        }
        if (n.piece.IsDropping)
        {
            return false;
        }
        // Every piece on the cell is checked, not only the main piece. Any one with PreventCluster
        // blocks the cell.
        using (IEnumerator<Piece> enumerator = n.Pieces.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                if (enumerator.Current.PreventCluster)
                {
                    return false;
                }
            }
        }
        return true;
    }
    public class ClusterMergeInfo
    {
        public Piece clickedPiece;
        public PieceId pieceId;
        public List<Hex> cluster;
        public int hitStage;
        public Direction direction;
        public PowerCombo comboLogic;
        public bool isCollectGoal;
    }
}
