/*
 * A* over a width x height grid of PathNodes, moving to any of the 8 neighbours. All nodes are
 * walkable until SetNodeNotWalkable; FindPath returns the nodes from start to end, or null.
 */
using System.Collections.Generic;

/// <summary>
/// One grid cell's search state. FindPath resets gCost and cameFromNode, and sets hCost when the
/// node is queued.
/// </summary>
public class PathNode
{
    public int x;
    public int y;
    public bool isWalkable = true;
    public int gCost;
    public int hCost;
    public PathNode cameFromNode;

    public PathNode(int x, int y)
    {
        this.x = x;
        this.y = y;
    }
}

/// <summary>
/// Cells in a C# array indexed [x, y]. GetNode throws IndexOutOfRangeException for coordinates
/// outside the width and height.
/// </summary>
public class PathGrid
{
    private PathNode[,] nodes;

    public PathGrid(int width, int height)
    {
        nodes = new PathNode[width, height];
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                nodes[x, y] = new PathNode(x, y);
            }
        }
    }

    public int GetWidth() { return nodes.GetLength(0); }
    public int GetHeight() { return nodes.GetLength(1); }

    public PathNode GetNode(int x, int y)
    {
        return nodes[x, y];
    }
}

public class Pathfinding
{
    private const int MOVE_STRAIGHT_COST = 10;
    private const int MOVE_DIAGONAL_COST = 14;

    private PathGrid grid;

    public Pathfinding(int width, int height)
    {
        grid = new PathGrid(width, height);
    }

    public PathGrid GetGrid() { return grid; }

    public PathNode GetNode(int x, int y) { return grid.GetNode(x, y); }

    public void SetNodeNotWalkable(int x, int y)
    {
        grid.GetNode(x, y).isWalkable = false;
    }

    public List<PathNode> FindPath(int startX, int startY, int endX, int endY)
    {
        PathNode startNode = grid.GetNode(startX, startY);
        PathNode endNode = grid.GetNode(endX, endY);
        // The reset keeps the previous search's costs and links from leaking into this one.
        for (int x = 0; x < grid.GetWidth(); x++)
        {
            for (int y = 0; y < grid.GetHeight(); y++)
            {
                grid.GetNode(x, y).gCost = int.MaxValue;
                grid.GetNode(x, y).cameFromNode = null;
            }
        }

        // Open nodes ordered by f cost, then h cost; the last number only keeps the entries apart.
        SortedSet<(int, int, int)> openList = new SortedSet<(int, int, int)>();
        startNode.gCost = 0;
        startNode.hCost = CalculateDistanceCost(startNode, endNode);
        // With gCost 0, the start's f cost equals its h cost.
        openList.Add((startNode.hCost, startNode.hCost, Index(startNode)));

        while (openList.Count > 0)
        {
            (int, int, int) first = openList.Min;
            openList.Remove(first);
            // Reverses Index (y * width + x). With width 10, entry 23 gives x = 3 and y = 2.
            PathNode currentNode = grid.GetNode(first.Item3 % grid.GetWidth(), first.Item3 / grid.GetWidth());
            // Stopping when the end is taken off the open set, not when it is first reached, means
            // its gCost is already final.
            if (currentNode == endNode)
            {
                return CalculatePath(endNode);
            }

            for (int dx = -1; dx <= 1; dx++)
            {
                for (int dy = -1; dy <= 1; dy++)
                {
                    int x = currentNode.x + dx;
                    int y = currentNode.y + dy;
                    if ((dx == 0 && dy == 0) || x < 0 || y < 0 || x >= grid.GetWidth() || y >= grid.GetHeight())
                    {
                        continue;
                    }
                    PathNode neighbour = grid.GetNode(x, y);
                    if (!neighbour.isWalkable)
                    {
                        continue;
                    }
                    int gCost = currentNode.gCost + CalculateDistanceCost(currentNode, neighbour);
                    if (gCost < neighbour.gCost)
                    {
                        // The entry is keyed by the old costs, so it must be removed before they
                        // change. For a node never queued in this search, nothing matches and
                        // nothing is removed.
                        openList.Remove((neighbour.gCost + neighbour.hCost, neighbour.hCost, Index(neighbour)));
                        neighbour.cameFromNode = currentNode;
                        neighbour.gCost = gCost;
                        neighbour.hCost = CalculateDistanceCost(neighbour, endNode);
                        // A node already taken off the set is queued again when a cheaper route to
                        // it turns up.
                        openList.Add((gCost + neighbour.hCost, neighbour.hCost, Index(neighbour)));
                    }
                }
            }
        }

        // No way through
        return null;
    }

    /// <summary>
    /// A row-major index, unique per cell, so entries with equal f and h costs still stay apart in
    /// the set.
    /// </summary>
    private int Index(PathNode node)
    {
        return node.y * grid.GetWidth() + node.x;
    }

    /// <summary>
    /// Follows cameFromNode back from the end until it reaches the start, whose link was reset to
    /// null, then reverses the list. The path holds both ends; when start and end are the same cell
    /// it holds just that one node.
    /// </summary>
    private List<PathNode> CalculatePath(PathNode endNode)
    {
        List<PathNode> path = new List<PathNode>();
        for (PathNode node = endNode; node != null; node = node.cameFromNode)
        {
            path.Add(node);
        }
        path.Reverse();
        return path;
    }

    /// <summary>
    /// Octile distance: diagonal steps while both gaps remain, then straight steps. From (0, 0) to
    /// (3, 5): 3 diagonals cost 42, the remaining 2 straight steps cost 20, 62 in all.
    /// </summary>
    private int CalculateDistanceCost(PathNode a, PathNode b)
    {
        int xDistance = System.Math.Abs(a.x - b.x);
        int yDistance = System.Math.Abs(a.y - b.y);
        int remaining = System.Math.Abs(xDistance - yDistance);
        return MOVE_DIAGONAL_COST * System.Math.Min(xDistance, yDistance) + MOVE_STRAIGHT_COST * remaining;
    }
}
