/*
 * Fills a tilemap rectangle with one tile at startup, spanning the cells under two corner marker
 * objects.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class WakableTileGenerator : MonoBehaviour
{
    public GameObject topLeftCorner;
    public GameObject bottomRightCorner;
    public Tilemap tileMap;
    public TileBase tile;

    // Start is called before the first frame update
    void Start()
    {
        Vector3Int topLeft = tileMap.WorldToCell(topLeftCorner.transform.position);
        Vector3Int bottomRight = tileMap.WorldToCell(bottomRightCorner.transform.position);

        // Both upper bounds are exclusive, so the right column and top row stay empty; corners
        // placed the wrong way round yield no tiles.
        for (var x = topLeft.x; x < bottomRight.x; x++)
        {
            for (var y = bottomRight.y; y < topLeft.y; y++)
            {
                tileMap.SetTile(new Vector3Int(x, y, 0), tile);
            }
        }
    }
    
}
