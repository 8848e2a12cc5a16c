// Stand-in for the Unity engine: the host's side. It holds the scenes and objects, runs frames of 1/60
// second (Start, physics, Update, coroutines, LateUpdate, animation events, OnRenderObject, destroys,
// scene loads) and plays them from typed commands: hold, press, click, wait, show and map.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Turns commands into whole frames: Frames fills the Input key sets, steps Frame the rounded
    /// number of times and clears them, while a click waits in pendingClick and runs inside the
    /// next frame before Update. A scene load asked for during a frame waits in pendingScene until
    /// that frame ends, and one asked for outside a frame happens at once. Print and Say gather
    /// lines in output, which Flush empties into each command's reply. Send caches the method it
    /// finds for each type, name and argument count, and Cloner serves Instantiate by copying a
    /// tree and remapping its references.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<(Object obj, double at)> doomed = new List<(Object, double)>();
        static Dictionary<(int, int), (Collider2D a, Collider2D b)> touching = new Dictionary<(int, int), (Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly List<(string text, int count)> output = new List<(string, int)>();
        internal static int frame, activeScene = -1;
        internal static double time;
        static int pendingScene = -1;
        static bool building, inFrame;
        static Action pendingClick;

        // The scenes in build order; SceneManager loads them by name or index.
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        // Destroys every object, kept ones too, and starts the clock again.
        public static void Reset()
        {
            foreach (GameObject g in objects.ToList()) DestroyNow(g);
            objects.Clear(); routines.Clear(); doomed.Clear(); touching.Clear(); output.Clear();
            Input.held.Clear(); Input.down.Clear(); Input.mouseDown = false; Input.mousePosition = Vector3.zero;
            time = 0; frame = 0; Time.timeScale = 1; activeScene = pendingScene = -1; pendingClick = null;
        }

        // Reads commands until the input ends, printing what each one shows.
        public static void Run(TextReader input, TextWriter writer)
        {
            writer.Write(Flush());
            string line;
            while ((line = input.ReadLine()) != null)
            {
                writer.Write(Execute(line));
                writer.Flush();
            }
        }

        // Runs one command and returns what it printed.
        public static string Execute(string line)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return Flush();
            string rest = string.Join(" ", words.Skip(1));
            switch (words[0])
            {
                case "hold" when words.Length == 3 && Keys(words[1]) is HashSet<KeyCode> keys && Seconds(words[2]) is double s:
                    Frames(s, keys);
                    break;
                case "press" when words.Length == 2 && Keys(words[1]) is HashSet<KeyCode> keys:
                    Frames(0, keys);
                    break;
                case "wait" when words.Length == 2 && Seconds(words[1]) is double s:
                    Frames(s, new HashSet<KeyCode>());
                    break;
                case "click" when words.Length == 3 && Number(words[1]) is float x && Number(words[2]) is float y:
                    Camera cam = Camera.main;
                    var p = new Vector3(x, y, 0);
                    Input.mousePosition = cam != null ? cam.WorldToScreenPoint(p) : p;
                    Input.mouseDown = true;
                    pendingClick = () => Buttons().FirstOrDefault(b => Holds(b, p))?.onClick.Invoke();
                    Frames(0, new HashSet<KeyCode>());
                    break;
                case "click" when words.Length > 1:
                    if (!Buttons().Any(b => b.name == rest)) return Say($"nothing to click: no active button named '{rest}'");
                    pendingClick = () => Buttons().FirstOrDefault(b => b.name == rest)?.onClick.Invoke();
                    Frames(0, new HashSet<KeyCode>());
                    break;
                case "show":
                    output.Add((Show(rest), -1));
                    break;
                case "map" when words.Length == 1:
                    output.Add((Map(), -1));
                    break;
                case "hold": case "press": case "wait": case "click": case "map":
                    return Say($"'{line.Trim()}' is not a command: it takes " + Usage(words[0]));
                default:
                    return Say($"'{words[0]}' is not a command; the commands are hold KEYS SECONDS, press KEYS, click X Y, click NAME, wait SECONDS, show [TEXT] and map");
            }
            return Flush();
        }

        static string Usage(string command) => command switch
        {
            "hold" => "KEYS SECONDS, e.g. hold D+LeftShift 0.3",
            "press" => "KEYS, e.g. press E",
            "wait" => "SECONDS, e.g. wait 2",
            "click" => "X Y or a button's NAME",
            _ => "nothing",
        };

        static string Say(string why) { output.Add((why + "\n", -1)); return Flush(); }

        static HashSet<KeyCode> Keys(string text)
        {
            var keys = new HashSet<KeyCode>();
            foreach (string k in text.Split('+'))
            {
                if (!Enum.TryParse(k, true, out KeyCode key) || int.TryParse(k, out _)) return null;
                keys.Add(key);
            }
            return keys;
        }

        static float? Number(string text) =>
            float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : null;

        static double? Seconds(string text) => Number(text) is float v && v >= 0 ? v : null;

        // Keys are held for the whole time (at least one frame) and down in the first frame.
        static void Frames(double seconds, HashSet<KeyCode> keys)
        {
            int count = Math.Max(1, (int)Math.Round(seconds * 60));
            Input.held.UnionWith(keys);
            Input.down.UnionWith(keys);
            for (int i = 0; i < count; i++) Frame();
            Input.held.Clear();
        }

        static IEnumerable<Button> Buttons() => Object.FindObjectsOfType<Button>().Where(b => b.enabled);

        static bool Holds(Button b, Vector3 p)
        {
            if (!(b.transform is RectTransform r)) return false;
            Vector3 c = r.position, s = r.lossyScale;
            return Math.Abs(p.x - c.x) <= r.sizeDelta.x / 2 * Math.Abs(s.x) && Math.Abs(p.y - c.y) <= r.sizeDelta.y / 2 * Math.Abs(s.y);
        }

        static void Frame()
        {
            frame++;
            inFrame = true;
            time += Time.deltaTime;
            foreach (MonoBehaviour mb in Behaviours().Where(b => !b.started)) { mb.started = true; Send(mb, "Start"); }
            // Physics steps once per frame by Time.deltaTime here, unlike Unity, which runs it in
            // fixed steps of 0.02 seconds by default.
            if (Time.timeScale > 0) PhysicsStep();
            if (pendingClick != null)
            {
                Action click = pendingClick;
                pendingClick = null;
                try { click(); } catch (Exception e) { Print($"{e.GetType().Name} in a button's click: {e.Message}"); }
            }
            foreach (MonoBehaviour mb in Behaviours().Where(b => b.started)) if (Runs(mb)) Send(mb, "Update");
            foreach (Coroutine c in routines.ToList())
            {
                if (c.done) continue;
                if (c.owner.IsGone || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (c.frame != frame && c.resumeAt <= time + 1e-6) c.Step();
            }
            routines.RemoveAll(c => c.done);
            foreach (MonoBehaviour mb in Behaviours().Where(b => b.started)) if (Runs(mb)) Send(mb, "LateUpdate");
            foreach (Animator anim in Object.FindObjectsOfType<Animator>().Where(a => a.enabled))
            {
                float before = anim.played;
                anim.played += Time.deltaTime;
                foreach (var e in anim.events.Where(e => e.time > before && e.time <= anim.played))
                    SendAll(anim.gameObject, e.method);
            }
            // OnRenderObject is sent once per frame whatever the cameras, unlike Unity, which
            // calls it after each camera renders.
            foreach (MonoBehaviour mb in Behaviours().Where(b => b.started)) if (Runs(mb)) Send(mb, "OnRenderObject");
            foreach (var d in doomed.Where(d => d.at <= time + 1e-6).ToList())
            {
                doomed.Remove(d);
                DestroyNow(d.obj);
            }
            objects.RemoveAll(g => g.destroyed);
            inFrame = false;
            Input.down.Clear();
            Input.mouseDown = false;
            if (pendingScene >= 0) LoadNow();
        }

        static List<MonoBehaviour> Behaviours() =>
            Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled).ToList();

        static bool Runs(MonoBehaviour mb) => !mb.IsGone && mb.enabled && mb.gameObject.activeInHierarchy;

        static void PhysicsStep()
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            var colliders = Physics2D.All().Select(c => (c, left: c.Center.x - c.HalfExtents.x, right: c.Center.x + c.HalfExtents.x))
                .OrderBy(c => c.left).ToList();
            var now = new Dictionary<(int, int), (Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count && colliders[j].left < colliders[i].right; j++)
                {
                    Collider2D a = colliders[i].c, b = colliders[j].c;
                    if (a.id > b.id) (a, b) = (b, a);
                    // Only pairs with a trigger raise messages and no bodies are pushed apart,
                    // unlike Unity, which also resolves solid colliders and sends OnCollision
                    // messages.
                    if ((a.isTrigger || b.isTrigger) && Physics2D.Overlaps(a, b)) now[(a.id, b.id)] = (a, b);
                }
            var events = now.Select(p => (p.Value, touching.ContainsKey(p.Key) ? "OnTriggerStay2D" : "OnTriggerEnter2D"))
                .Concat(touching.Where(p => !now.ContainsKey(p.Key) && !p.Value.a.IsGone && !p.Value.b.IsGone).Select(p => (p.Value, "OnTriggerExit2D")))
                .ToList();
            touching = now;
            foreach (var ((a, b), message) in events)
            {
                SendAll(a.gameObject, message, b);
                SendAll(b.gameObject, message, a);
            }
        }

        static void SendAll(GameObject go, string message, params object[] args)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) Send(mb, message, args);
        }

        // Messages are found by name on any access level, as Unity finds them.
        static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            if (mb.IsGone) return;
            var key = (mb.GetType(), message, args.Length);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = key.Item1; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                messages[key] = method;
            }
            if (method == null) return;
            try
            {
                object result = method.Invoke(mb, args);
                if (result is IEnumerator routine) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Report(mb, message, e.InnerException); }
        }

        internal static void Report(MonoBehaviour mb, string message, Exception e) =>
            Print($"{e.GetType().Name} in {mb.GetType().Name}.{message}: {e.Message}");

        internal static void Awake(MonoBehaviour mb)
        {
            if (building || mb.awoken) return;
            mb.awoken = true;
            Send(mb, "Awake");
        }

        // Awake for every script of an active object in the tree that has not had it.
        internal static void AwakeTree(GameObject root)
        {
            if (building) return;
            foreach (MonoBehaviour mb in Tree(root).Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
                Awake(mb);
        }

        static IEnumerable<GameObject> Tree(GameObject root) =>
            new[] { root }.Concat(root.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

        internal static void StopRoutines(GameObject root)
        {
            var tree = new HashSet<GameObject>(Tree(root));
            foreach (Coroutine c in routines) if (tree.Contains(c.owner.gameObject)) c.done = true;
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (!(obj is null) && !obj.IsGone) doomed.Add((obj, time + delay));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.IsGone) return;
            // Destroying a Transform does nothing in this stub, unlike Unity, which logs an error.
            if (obj is GameObject go)
            {
                StopRoutines(go);
                foreach (GameObject g in Tree(go).ToList()) g.destroyed = true;
                go.transform.m_parent?.children.Remove(go.transform);
            }
            else if (obj is Component c && !(c is Transform))
            {
                (c as MonoBehaviour)?.StopAllCoroutines();
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        internal static void LoadScene(int index, string label)
        {
            if (index < 0 || index >= scenes.Count) { Print($"Error: scene '{label}' is not in the build"); return; }
            pendingScene = index;
            if (!inFrame) LoadNow();
        }

        // Everything not kept with DontDestroyOnLoad goes, then the scene is built and woken.
        static void LoadNow()
        {
            foreach (GameObject g in objects.Where(g => g.transform.m_parent is null && !g.keep).ToList()) DestroyNow(g);
            objects.RemoveAll(g => g.destroyed);
            doomed.RemoveAll(d => d.obj.IsGone);
            activeScene = pendingScene;
            pendingScene = -1;
            building = true;
            try { scenes[activeScene].build(); }
            finally { building = false; }
            foreach (GameObject g in objects.Where(g => g.transform.m_parent is null).ToList()) AwakeTree(g);
        }

        // A log line carries the game time; the same message again within one command is counted.
        internal static void Print(string message)
        {
            int i = output.FindIndex(o => o.count > 0 && o.text.EndsWith("] " + message));
            if (i >= 0) output[i] = (output[i].text, output[i].count + 1);
            else output.Add(($"[{time.ToString("0.00", CultureInfo.InvariantCulture)}] {message}", 1));
        }

        static string Flush()
        {
            var sb = new StringBuilder();
            foreach (var (text, count) in output)
            {
                if (count < 0) sb.Append(text);
                else sb.AppendLine(count > 1 ? $"{text} (x{count})" : text);
            }
            output.Clear();
            return sb.ToString();
        }

        static string F(float v) => v.ToString("0.##", CultureInfo.InvariantCulture);
        static string V(Vector3 v) => $"({F(v.x)}, {F(v.y)})";
        static string Alpha(Graphic g) => F(g.color.a) == "1" ? "" : " alpha " + F(g.color.a);

        static string Show(string filter)
        {
            var sb = new StringBuilder();
            string scene = activeScene < 0 ? "none" : scenes[activeScene].name;
            sb.AppendLine($"scene {scene}  time {F(Time.time)}  timeScale {F(Time.timeScale)}");
            foreach (GameObject g in objects.Where(g => g.transform.m_parent is null && !g.IsGone && g.activeSelf)) Describe(g, 0, filter, sb);
            return sb.ToString();
        }

        static void Describe(GameObject g, int depth, string filter, StringBuilder sb)
        {
            bool shown = filter == "" || g.name.Contains(filter);
            if (shown)
            {
                var parts = new List<string> { new string(' ', depth * 2) + g.name };
                if (g.tag != "Untagged") parts.Add($"[{g.tag}]");
                Transform t = g.transform;
                if (t.position != Vector3.zero) parts.Add("at " + V(t.position));
                float angle = t.rotation.zAngle;
                if (angle > 0.01f && angle < 359.99f) parts.Add("rot " + F(angle));
                if (t.localScale != Vector3.one) parts.Add("scale " + V(t.localScale));
                foreach (Component c in g.components.Where(c => !c.IsGone))
                {
                    switch (c)
                    {
                        case SpriteRenderer r:
                            parts.Add(r.enabled ? "sprite " + (r.sprite?.name ?? "none") : "sprite off");
                            if (r.color.r != 1 || r.color.g != 1 || r.color.b != 1 || r.color.a != 1) parts.Add("color " + r.color);
                            if (r.flipX) parts.Add("flipX");
                            break;
                        case Image i:
                            parts.Add("image " + (i.sprite?.name ?? "none") + Alpha(i));
                            break;
                        case TMPro.TextMeshProUGUI text:
                            parts.Add($"text \"{text.text}\"" + Alpha(text));
                            break;
                        case Camera cam:
                            parts.Add(cam.enabled ? "camera on" : "camera off");
                            break;
                        case Collider2D col when !col.enabled:
                            parts.Add("collider off");
                            break;
                        case Animator anim when anim.parameters.Any(p => p.Value):
                            parts.Add("anim " + string.Join(",", anim.parameters.Where(p => p.Value).Select(p => p.Key)));
                            break;
                        case Rigidbody2D body when body.velocity != Vector2.zero:
                            parts.Add("vel " + V(body.velocity));
                            break;
                    }
                }
                sb.AppendLine(string.Join(" ", parts));
            }
            // Under an object that is shown, its whole tree is shown.
            foreach (Transform child in g.transform.children.Where(c => !c.IsGone && c.gameObject.activeSelf)) Describe(child.gameObject, depth + 1, shown ? "" : filter, sb);
        }

        // One character for each 4x4 cells: the first letter of the last tilemap with a tile there, @ the player.
        static string Map()
        {
            var blocks = new Dictionary<(int, int), char>();
            foreach (Tilemap map in Object.FindObjectsOfType<Tilemap>())
                foreach (var cell in map.tiles.Keys)
                    blocks[(Block(cell.Item1 + map.transform.position.x), Block(cell.Item2 + map.transform.position.y))] = map.name[0];
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            if (player != null) blocks[(Block(player.transform.position.x), Block(player.transform.position.y))] = '@';
            if (blocks.Count == 0) return "no tiles\n";
            int left = blocks.Keys.Min(b => b.Item1), right = blocks.Keys.Max(b => b.Item1);
            int bottom = blocks.Keys.Min(b => b.Item2), top = blocks.Keys.Max(b => b.Item2);
            var sb = new StringBuilder($"map of x {left * 4} to {right * 4 + 3}, y {bottom * 4} to {top * 4 + 3}, one character for 4x4 cells\n");
            for (int y = top; y >= bottom; y--)
            {
                for (int x = left; x <= right; x++) sb.Append(blocks.TryGetValue((x, y), out char ch) ? ch : '.');
                sb.AppendLine();
            }
            return sb.ToString();
        }

        static int Block(float v) => (int)Math.Floor(v / 4);
    }

    // Instantiate: copies an object with its children; serialized fields that point inside the copy
    // point to the copies.
    static class Cloner
    {
        internal static T Clone<T>(T original, Transform parent, (Vector3 position, Quaternion rotation)? at) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            copy.name = source.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, false);
            if (at.HasValue)
            {
                copy.transform.position = at.Value.position;
                copy.transform.rotation = at.Value.rotation;
            }
            if (copy.activeInHierarchy) Engine.AwakeTree(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            Transform from = source.transform;
            var go = from is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            go.tag = source.tag;
            go.layer = source.layer;
            go.m_active = source.m_active;
            Transform to = go.transform;
            to.lp = from.lp; to.lr = from.lr; to.ls = from.ls;
            if (from is RectTransform rect) ((RectTransform)to).m_size = rect.m_size;
            map[source] = go;
            map[from] = to;
            foreach (Component c in source.components.Where(c => !(c is Transform) && !c.IsGone))
            {
                var made = (Component)Activator.CreateInstance(c.GetType(), true);
                made.m_go = go;
                go.components.Add(made);
                map[c] = made;
            }
            foreach (Transform child in from.children.Where(c => !c.IsGone))
            {
                Transform copy = CopyTree(child.gameObject, map).transform;
                copy.m_parent = to;
                to.children.Add(copy);
            }
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && (t.Assembly == typeof(Object).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object copy) ? copy : o;
                case string _: return value;
                case Array array:
                    var items = (Array)array.Clone();
                    for (int i = 0; i < items.Length; i++) items.SetValue(Remap(array.GetValue(i), map), i);
                    return items;
                case IList list:
                    var newList = (IList)Activator.CreateInstance(list.GetType());
                    foreach (object item in list) newList.Add(Remap(item, map));
                    return newList;
            }
            Type type = value.GetType();
            if (type.IsValueType || !type.IsDefined(typeof(SerializableAttribute)) || value is Delegate) return value;
            object made = Activator.CreateInstance(type, true);
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                f.SetValue(made, Remap(f.GetValue(value), map));
            return made;
        }
    }
}
