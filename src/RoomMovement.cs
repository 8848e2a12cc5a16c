/*
 * Spawns rooms from four prefab groups at random positions, pushes each new room off any room it
 * overlaps, and names them in spawn order. When showPaths is set, two coroutines run from Start:
 * after 0.05 s the first fits a bounding box around all rooms, sizes the pathfinding grid from the
 * walkable tilemap's cell bounds and marks obstacle cells as not walkable. After 0.2 s the second
 * orders the rooms' path points by nearest neighbour and asks the pathfinder for a route between
 * each pair, painting each route onto tileMap. The grid size and offset fields are written by the
 * first coroutine and read by DrawPathBetweenRooms. The shorter delay is what lets the grid exist
 * before any path is drawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public class RoomMovement : MonoBehaviour
{
    public float moveDistance = 1f;
    /// <summary>
    /// Half-width of the spawn area: room positions are drawn from -randDistanceX to
    /// +randDistanceX.
    /// </summary>
    public float randDistanceX = 100f;
    public float randDistanceY = 100f;
    /// <summary>
    /// Inclusive bounds for how many randomRooms prefabs spawn; the count is also capped by the
    /// array length.
    /// </summary>
    public int minRandomRooms = 1;
    public int maxRandomRooms = 3;
    public bool showPaths = true;

    public Tilemap tileMap;
    public LayerMask obstacleLayer;
    public RuleTile ruleTile;

    public Tilemap walkableTileMap;
    public TileBase tile;

    private Pathfinding pathFinding;

    public GameObject[] alwaysAppearRooms;
    public GameObject[] optionalRooms;
    public GameObject[] randomRooms;
    public GameObject[] bossRooms;

    /// <summary>
    /// Counts every room passed through MoveRoomsIfOverlap and gives each room its name, so it
    /// follows spawn order.
    /// </summary>
    private int roomCount = 0;
    private int GridXSize;
    private int GridYSize;
    /// <summary>
    /// Added to a tile cell x to get a pathfinding grid index. If bounds.x is -40, the offset is
    /// 40, so cell -40 maps to index 0.
    /// </summary>
    private int offsetXGrid;
    private int offsetYGrid;


    /// <summary>
    /// Boss rooms spawn first, so allRooms[0] is the boss room, and GeneratePathASync draws its
    /// first direct path from it to the last room spawned.
    /// </summary>
    void Start()
    {
        List<GameObject> allRooms = new List<GameObject>();
        allRooms.AddRange(InstantiateSingleRoom(bossRooms));
        allRooms.AddRange(InstantiateRooms(alwaysAppearRooms));
        // Spawns half the optional prefabs, rounded up: 5 optional rooms give CeilToInt(2.5) = 3.
        allRooms.AddRange(InstantiateRandomPercentageOfRooms(optionalRooms, 0.5f));
        allRooms.AddRange(InstantiateRandomNumberOfRooms(randomRooms, minRandomRooms, maxRandomRooms));

        if (showPaths == true)
        {
            StartCoroutine(PopulateWalkableTileMap(allRooms));
            StartCoroutine(GeneratePathASync(allRooms));
        }


    }

    public IEnumerator PopulateWalkableTileMap(List<GameObject> allRooms)
    {
        // The short wait places grid setup ahead of GeneratePathASync, which waits 0.2 s before it
        // reads the grid.
        yield return new WaitForSeconds(0.05f);

        // The bounds start at 0 rather than at the first room, so the box always contains the
        // world origin. The (int) casts truncate toward zero, so -30.7 becomes -30.
        int topleftX = 0;
        int topleftY = 0;
        int bottomrightX = 0;
        int bottomrightY = 0;



        foreach (GameObject room in allRooms)
        {
            // Corners 0 and 1 of each room are tested on both axes, so the box grows to cover them
            // whichever corner is further left or higher.
            Vector3[] corners = room.GetComponent<Room>().getRoomCorners();
            if (corners[0].x < topleftX)
            {
                topleftX = (int)corners[0].x;
            }
            if (corners[0].y > topleftY)
            {
                topleftY = (int)corners[0].y;
            }
            if (corners[1].x < topleftX)
            {
                topleftX = (int)corners[1].x;
            }
            if (corners[1].y > topleftY)
            {
                topleftY = (int)corners[1].y;
            }
            if (corners[0].x > bottomrightX)
            {
                bottomrightX = (int)corners[0].x;
            }
            if (corners[0].y < bottomrightY)
            {
                bottomrightY = (int)corners[0].y;
            }
            if (corners[1].x > bottomrightX)
            {
                bottomrightX = (int)corners[1].x;
            }
            if (corners[1].y < bottomrightY)
            {
                bottomrightY = (int)corners[1].y;
            }


        }
        Vector3 topLeftCorner = new Vector3(topleftX, topleftY, 0);
        Vector3 bottomRightCorner = new Vector3(bottomrightX, bottomrightY, 0);


        Debug.Log("Top Left: " + topLeftCorner.x.ToString() + " " + topLeftCorner.y.ToString());
        Debug.Log("Bottom Right: " + bottomRightCorner.x.ToString() + " " + bottomRightCorner.y.ToString());
        Debug.DrawLine(topLeftCorner, new Vector3(bottomRightCorner.x, topLeftCorner.y, 0), Color.red, 100);
        Debug.DrawLine(topLeftCorner, new Vector3(topLeftCorner.x, bottomRightCorner.y, 0), Color.red, 100);
        Debug.DrawLine(new Vector3(bottomRightCorner.x, topLeftCorner.y, 0), bottomRightCorner, Color.red, 100);
        Debug.DrawLine(new Vector3(topLeftCorner.x, bottomRightCorner.y, 0), bottomRightCorner, Color.red, 100);

        Vector3Int topLeftCell = walkableTileMap.WorldToCell(topLeftCorner);
        Vector3Int bottomRightCell = walkableTileMap.WorldToCell(bottomRightCorner);

        // Painting the four box corners makes the tilemap's cellBounds, which covers placed tiles,
        // span at least the whole room box.
        walkableTileMap.SetTile(topLeftCell, tile);
        walkableTileMap.SetTile(new Vector3Int(bottomRightCell.x, topLeftCell.y, 0), tile);
        walkableTileMap.SetTile(new Vector3Int(topLeftCell.x, bottomRightCell.y, 0), tile);
        walkableTileMap.SetTile(bottomRightCell, tile);


        BoundsInt bounds = walkableTileMap.cellBounds;
        TileBase[] allTiles = walkableTileMap.GetTilesBlock(bounds);

        Debug.Log("Bounds: " + bounds.x.ToString() + " " + bounds.y.ToString() + " " + bounds.xMax.ToString() + " " + bounds.yMax.ToString());

        // With bounds.x = -31 and xMax = 11, the grid is 42 cells wide and the offset is 31, so
        // every cell in the bounds maps to an index from 0 to 41.
        GridXSize = bounds.xMax - bounds.x;
        GridYSize = bounds.yMax - bounds.y;
        offsetXGrid = -bounds.x;
        offsetYGrid = -bounds.y;


        pathFinding = new Pathfinding(GridXSize, GridYSize);

        Debug.Log("Grid size: " + GridXSize.ToString() + " " + GridYSize.ToString());
        Debug.Log("Offset: " + offsetXGrid.ToString() + " " + offsetYGrid.ToString());
        Debug.Log("Path Grid size: " + pathFinding.GetGrid().GetWidth().ToString() + " " + pathFinding.GetGrid().GetHeight().ToString());



        for (int x = bounds.x; x < bounds.xMax; x++)
        {
            for (int y = bounds.y; y < bounds.yMax; y++)
            {
                Vector3Int cellPosition = new Vector3Int(x, y, (int)walkableTileMap.transform.position.y);
                // Cells that CheckForObstacles reports are painted and made unwalkable. The range
                // check keeps the offset index inside the grid before it reaches
                // SetNodeNotWalkable.
                if (CheckForObstacles(cellPosition) && x + offsetXGrid >= 0 && y + offsetYGrid >= 0 && x + offsetXGrid < GridXSize && y + offsetYGrid < GridYSize)
                {
                    walkableTileMap.SetTile(cellPosition, tile);
                    pathFinding.SetNodeNotWalkable(x + offsetXGrid, y + offsetYGrid);
                }


            }

        }


    }

    private IEnumerator GeneratePathASync(List<GameObject> allRooms)
    {
        // This delay is longer than the grid setup's 0.05 s, so pathFinding and the offsets are
        // already set when the paths are drawn.
        yield return new WaitForSeconds(0.2f);
        Vector3 startPosition = allRooms[0].GetComponent<Room>().readPathPoint();
        Vector3 endPosition = allRooms[allRooms.Count - 1].GetComponent<Room>().readPathPoint();

        // Draws a direct boss-to-last-room route first, then syncs transforms so physics sees the
        // current transforms before the chain of paths.
        DrawPathBetweenRooms(startPosition, endPosition);
        Physics2D.SyncTransforms();

        List<Vector3> pathPoints = new List<Vector3>();

        foreach (GameObject room in allRooms)
        {
            pathPoints.Add(room.GetComponent<Room>().readPathPoint());
        }

        // Greedy nearest-neighbour ordering starts from the boss room's point. With A(0,0),
        // B(10,0) and C(3,0), the order is A, then C at distance 3, then B. Each step scans all
        // remaining points, so the ordering costs O(n²).
        List<Vector3> orderedPathPoints = new List<Vector3>();

        if (pathPoints.Count > 0)
        {

            Vector3 current = pathPoints[0];
            orderedPathPoints.Add(current);
            pathPoints.RemoveAt(0);

            while (pathPoints.Count > 0)
            {
                int nearestPointIndex = 0;
                float nearestDistance = Vector3.Distance(current, pathPoints[0]);

                for (int i = 1; i < pathPoints.Count; i++)
                {
                    float distance = Vector3.Distance(current, pathPoints[i]);
                    if (distance < nearestDistance)
                    {
                        nearestDistance = distance;
                        nearestPointIndex = i;
                    }
                }

                current = pathPoints[nearestPointIndex];
                orderedPathPoints.Add(current);
                pathPoints.RemoveAt(nearestPointIndex);
            }


        }

        // Joins each consecutive pair of ordered points and waits 0.2 s between segments, so the
        // routes appear one at a time. A single room gives no segments.
        for (int i = 0; i < orderedPathPoints.Count - 1; i++)
        {
            DrawPathBetweenRooms(orderedPathPoints[i], orderedPathPoints[i + 1]);
            yield return new WaitForSeconds(0.2f);

        }

    }

    void DrawPathBetweenRooms(Vector3 startPosition, Vector3 endPosition)
    {
        // Converts world positions into grid indices with the same offsets used when the obstacles
        // were marked.
        int startX = walkableTileMap.WorldToCell(startPosition).x + offsetXGrid;
        int startY = walkableTileMap.WorldToCell(startPosition).y + offsetYGrid;
        int endX = walkableTileMap.WorldToCell(endPosition).x + offsetXGrid;
        int endY = walkableTileMap.WorldToCell(endPosition).y + offsetYGrid;

        if (startX < 0 || startY < 0 || endX < 0 || endY < 0 || startX >= GridXSize || startY >= GridYSize || endX >= GridXSize || endY >= GridYSize)
        {
            Debug.Log("Out of bounds");
            return;
        }

        // Caps the route length as a share of the grid's size: a 42 by 50 grid gives (int)(92 *
        // 0.4) = 36. The cap is compared with the straight-line world distance between the
        // endpoints.
        int maxpathsize = (int)((GridXSize + GridYSize) * 0.4f);
        Debug.Log("Max path size: " + maxpathsize.ToString());

        if (Vector3.Distance(startPosition, endPosition) > maxpathsize)
        {
            Debug.Log("Path too long" + Vector3.Distance(startPosition, endPosition).ToString() + " vs " + maxpathsize.ToString());
            return;
        }
        // The pathfinder is called only when both endpoints are walkable; otherwise the pair is
        // skipped with a log message.
        if (!pathFinding.GetNode(startX, startY).isWalkable || !pathFinding.GetNode(endX, endY).isWalkable)
        {
            Debug.Log("Start or end not walkable");
            return;
        }

        List<PathNode> path = pathFinding.FindPath(startX, startY, endX, endY);
        if (path != null)
        {
            for (int i = 0; i < path.Count; i++)
            {
                // Each path node is painted as a 2 by 2 block (the node plus +1 on x and y), which
                // makes every corridor two tiles wide. The offset is subtracted to turn grid
                // indices back into tile cells.
                for (int j = 0; j <= 1; j++)
                {
                    for (int k = 0; k <= 1; k++)
                    {
                        Vector3Int endCell = new Vector3Int(path[i].x - offsetXGrid + j, path[i].y - offsetYGrid + k, 0);
                        tileMap.SetTile(endCell, ruleTile);
                    }

                }

            }
        }

    }

    /// <summary>
    /// Returns true when any RoomTrigger-tagged collider lies within 0.5 units of the cell's world
    /// position, or when an obstacleLayer collider touches a 0.5 by 0.5 box shifted by (2, 2) from
    /// it.
    /// </summary>
    public bool CheckForObstacles(Vector3Int cellPosition)
    {

        Vector3 cellCenter = tileMap.CellToWorld(cellPosition);
        Collider2D[] colliders = Physics2D.OverlapCircleAll(cellCenter, 0.5f);

        foreach (var collider in colliders)
        {
            if (collider.CompareTag("RoomTrigger"))
            {
                return true;
            }
        }
        Vector3 boxcenter = cellCenter + new Vector3(2f, 2f, 0);
        Vector2 boxSize = new Vector2(0.5f, 0.5f);


        if (Physics2D.OverlapBox(boxcenter, boxSize, 0f, obstacleLayer))
        {
            return true;
        }
        return false;


    }






    /// <summary>
    /// Spawns every prefab in the array exactly once, each at its own random position, resolving
    /// overlaps before the next one is placed.
    /// </summary>
    List<GameObject> InstantiateRooms(GameObject[] rooms)
    {
        List<GameObject> instantiatedRooms = new List<GameObject>();

        foreach (GameObject room in rooms)
        {
            Vector3 randomPosition = GetRandomPosition();
            GameObject instantiatedRoom = Instantiate(room, randomPosition, Quaternion.identity);

            instantiatedRoom = MoveRoomsIfOverlap(instantiatedRoom);

            instantiatedRooms.Add(instantiatedRoom);

        }

        return instantiatedRooms;

    }

    List<GameObject> InstantiateRandomPercentageOfRooms(GameObject[] rooms, float percentage)
    {
        List<GameObject> instantiatedRooms = new List<GameObject>();
        int numberOfRooms = Mathf.CeilToInt(rooms.Length * percentage);

        List<int> selectedIndices = new List<int>();

        // Picks distinct indices by drawing again on repeats. The loop ends because numberOfRooms
        // never exceeds rooms.Length.
        while (selectedIndices.Count < numberOfRooms)
        {
            int randomIndex = Random.Range(0, rooms.Length);
            if (!selectedIndices.Contains(randomIndex))
            {
                selectedIndices.Add(randomIndex);

                Vector3 randomPosition = GetRandomPosition();
                GameObject instantiatedRoom = Instantiate(rooms[randomIndex], randomPosition, Quaternion.identity);

                instantiatedRoom = MoveRoomsIfOverlap(instantiatedRoom);

                instantiatedRooms.Add(instantiatedRoom);
            }
        }

        return instantiatedRooms;
    }

    List<GameObject> InstantiateRandomNumberOfRooms(GameObject[] rooms, int min, int max)
    {
        List<GameObject> instantiatedRooms = new List<GameObject>();

        // The integer Random.Range excludes its upper bound, hence max + 1. With min 1, max 3 and
        // two prefabs, the count is capped at 2, so the loop for distinct indices can finish.
        int numberOfRooms = Mathf.Min(Random.Range(min, max + 1), rooms.Length);

        List<int> selectedIndices = new List<int>();

        while (selectedIndices.Count < numberOfRooms)
        {
            int randomIndex = Random.Range(0, rooms.Length);
            if (!selectedIndices.Contains(randomIndex))
            {
                selectedIndices.Add(randomIndex);

                Vector3 randomPosition = GetRandomPosition();
                GameObject instantiatedRoom = Instantiate(rooms[randomIndex], randomPosition, Quaternion.identity);

                instantiatedRoom = MoveRoomsIfOverlap(instantiatedRoom);

                instantiatedRooms.Add(instantiatedRoom);
            }
        }

        return instantiatedRooms;

    }

    /// <summary>
    /// Spawns one prefab chosen at random from the array.
    /// </summary>
    List<GameObject> InstantiateSingleRoom(GameObject[] rooms)
    {
        List<GameObject> instantiatedRooms = new List<GameObject>();

        int randomIndex = Random.Range(0, rooms.Length);
        Vector3 randomPosition = GetRandomPosition();

        GameObject instantiatedRoom = Instantiate(rooms[randomIndex], randomPosition, Quaternion.identity);

        instantiatedRoom = MoveRoomsIfOverlap(instantiatedRoom);

        instantiatedRooms.Add(instantiatedRoom);



        return instantiatedRooms;
    }


    Vector3 GetRandomPosition()
    {
        float randomX = Random.Range(-randDistanceX, randDistanceX);
        float randomY = Random.Range(-randDistanceY, randDistanceY);

        return new Vector3(randomX, randomY, 0f);
    }

    /// <summary>
    /// Repeatedly tests the room's trigger box, or a 50 by 50 box around the room's position if it
    /// has no RoomTrigger child, against other rooms' RoomTrigger colliders. Each hit pushes the
    /// room away along the line between their centres.
    /// </summary>
    GameObject MoveRoomsIfOverlap(GameObject room)
    {
        bool overlaps = true;
        int attempts = 0;

        while (overlaps)
        {
            overlaps = false;

            Transform triggerTransform = room.transform.Find("RoomTrigger");

            Vector2 colliderSize = new Vector2(50, 50);
            Vector3 roomCenter = room.transform.position;


            if (triggerTransform != null)
            {
                colliderSize = triggerTransform.GetComponent<BoxCollider2D>().size;
                roomCenter = triggerTransform.position;
            }

            Collider2D[] colliders = Physics2D.OverlapBoxAll(roomCenter, colliderSize, 0f);

            foreach (Collider2D collider in colliders)
            {
                if (collider.CompareTag("RoomTrigger") && !collider.transform.IsChildOf(room.transform))
                {

                    Transform otherRoomTransform = collider.transform.parent;
                    Debug.Log("Room " + (roomCount + 1).ToString("000") + " colided with another room" + otherRoomTransform.name);

                    // The direction points from this room toward the other, and subtracting it
                    // moves the room away. With the other room at (3, 4) from this centre, the
                    // direction is (0.6, 0.8), the push is 5 + 0.5 units and the room moves by
                    // (-3.3, -4.4).
                    Vector2 direction = (collider.transform.position - roomCenter).normalized;
                    float moveDistanceCalculated = Vector2.Distance(collider.transform.position, roomCenter);
                    moveDistanceCalculated += 0.5f;
                    room.transform.position -= (Vector3)direction * moveDistanceCalculated;
                    // Physics2D.SyncTransforms makes the next OverlapBoxAll see the moved
                    // position.
                    Physics2D.SyncTransforms();
                    overlaps = true;

                }

            }


            attempts++;
            // Stops after 101 passes even if overlaps remain, so the room is kept where it stands.
            if (attempts > 100)
            {
                break;
            }

        }

        // The counter grows and the room is named for every room, moved or not, giving names such
        // as "Room 001".
        roomCount++;
        room.name = "Room " + roomCount.ToString("000");

        return room;
    }










}
