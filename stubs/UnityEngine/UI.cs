// Stand-in for the Unity engine: UI graphics and buttons, text, scenes and tilemaps.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() => listeners.ToList().ForEach(l => l());
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    /// <summary>
    /// Has none of Unity's slider members, such as value or onValueChanged.
    /// </summary>
    public class Slider : Behaviour { }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        // Listeners are added in code, so a copy starts with none.
        [NonSerialized] public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.LoadScene(Engine.scenes.FindIndex(s => s.name == sceneName), sceneName);
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex, sceneBuildIndex.ToString());
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene, name = Engine.activeScene < 0 ? "" : Engine.scenes[Engine.activeScene].name };
    }
}

namespace UnityEngine.Tilemaps
{
    public class TileBase : Object { }
    public class Tile : TileBase { }
    public class RuleTile : TileBase { }

    // Cells of one unit counted from the tilemap's position.
    public class Tilemap : Component
    {
        [NonSerialized] internal readonly Dictionary<(int, int, int), TileBase> tiles = new Dictionary<(int, int, int), TileBase>();
        [NonSerialized] Vector3Int min, max;
        [NonSerialized] bool any;

        public Vector3Int WorldToCell(Vector3 p)
        {
            Vector3 local = p - transform.position;
            return new Vector3Int(Mathf.FloorToInt(local.x), Mathf.FloorToInt(local.y), Mathf.FloorToInt(local.z));
        }

        public Vector3 CellToWorld(Vector3Int cell) => transform.position + new Vector3(cell.x, cell.y, cell.z);

        public void SetTile(Vector3Int cell, TileBase tile)
        {
            if (!any) { min = cell; max = cell; any = true; }
            min = new Vector3Int(Math.Min(min.x, cell.x), Math.Min(min.y, cell.y), Math.Min(min.z, cell.z));
            max = new Vector3Int(Math.Max(max.x, cell.x), Math.Max(max.y, cell.y), Math.Max(max.z, cell.z));
            if (tile == null) tiles.Remove((cell.x, cell.y, cell.z));
            else tiles[(cell.x, cell.y, cell.z)] = tile;
        }

        // Covers every cell ever set.
        public BoundsInt cellBounds => new BoundsInt(min, new Vector3Int(max.x - min.x + 1, max.y - min.y + 1, max.z - min.z + 1));

        public TileBase[] GetTilesBlock(BoundsInt b)
        {
            var block = new List<TileBase>();
            for (int z = b.z; z < b.zMax; z++)
                for (int y = b.y; y < b.yMax; y++)
                    for (int x = b.x; x < b.xMax; x++)
                        block.Add(tiles.TryGetValue((x, y, z), out TileBase t) ? t : null);
            return block.ToArray();
        }
    }
}

namespace UnityEngine.Assertions
{
    // Only imported by the scripts: nothing here is called.
    public static class Assert { }
}
