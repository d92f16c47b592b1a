// Stand-in player loop input (not a Unity API; the Unity editor/player is not available here): the commands
// that drive the simulated game from standard input or a test, one a line.
//   wait S           run S seconds of frames (Engine.Run)
//   click NAME       invoke onClick of the first Button (hierarchy order) whose GameObject is named NAME, or
//                    whose hierarchy path ends with NAME when NAME is a path A/B/C ("/A/B" = from a root),
//                    and that is active in the hierarchy, enabled and interactable. No frame is run; pending
//                    Start calls run first (as in Unity, Start runs before input reaches an object), as for drag.
//   drag NAME NAME2  on the first active object NAME (or its nearest parent with drag handlers; else the topmost
//                    one standing at NAME's position, as a press there): OnBeginDrag at its own position, OnDrag at NAME2's position, OnEndDrag there. No frame is run.
//   key CODE         Input.Press(KeyCode.CODE), then ONE frame (Engine.Step) runs, so that the key is seen by
//                    GetKeyDown in that frame and its effect shows right after the command.
//   show NAME        print NAME's active subtree, two spaces per depth: name, and "text" if it has a Text.
//   quit             Engine.Quit() (OnApplicationQuit); RunConsole stops reading.
// Each command is echoed first as "> command". Empty lines and lines starting with '#' are skipped.
// Execute lets exceptions from the game's code through (tests see them); RunConsole prints them and goes on.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class Engine
    {
        /// <summary>Runs one player-loop command line (see the file header).</summary>
        public static void Execute(string commandLine)
        {
            string line = (commandLine ?? "").Trim();
            if (line.Length == 0 || line.StartsWith("#")) return;
            Console.Out.WriteLine("> " + line);
            string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            string cmd = parts[0].ToLowerInvariant();
            switch (cmd)
            {
                case "wait":
                    if (parts.Length < 2 || !float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float s) || s < 0f)
                    { Say("usage: wait SECONDS"); return; }
                    Run(s);
                    break;
                case "click":
                    if (parts.Length < 2) { Say("usage: click NAME"); return; }
                    RunPendingStarts(s_Behaviours.ToArray());
                    Click(Rest(line, 1));
                    break;
                case "drag":
                    if (parts.Length != 3) { Say("usage: drag NAME NAME2"); return; }
                    RunPendingStarts(s_Behaviours.ToArray());
                    Drag(parts[1], parts[2]);
                    break;
                case "key":
                    if (parts.Length < 2 || !Enum.TryParse(parts[1], true, out KeyCode key) || int.TryParse(parts[1], out _))
                    { Say("no such key: " + (parts.Length < 2 ? "" : parts[1])); return; }
                    Input.Press(key);
                    Step();
                    break;
                case "show":
                    if (parts.Length < 2) { Say("usage: show NAME"); return; }
                    Show(Rest(line, 1));
                    break;
                case "quit":
                    Quit();
                    break;
                default:
                    Say("unknown command: " + parts[0] + " (wait S | click NAME | drag NAME NAME2 | key CODE | show NAME | quit)");
                    break;
            }
        }

        /// <summary>Reads command lines until `quit` or the end of input; both end with Engine.Quit().</summary>
        public static void RunConsole(TextReader input)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                string t = line.Trim();
                bool isQuit = t.Equals("quit", StringComparison.OrdinalIgnoreCase);
                try { Execute(line); }
                catch (Exception e) { Say("error: " + e); }
                if (isQuit) return;
            }
            Quit();
        }

        // ---------------------------------------------------------------------------------------------

        private static void Say(string text) { Console.Out.WriteLine(text); }

        // The text after the first `skip` words (names may hold spaces).
        private static string Rest(string line, int skip)
        {
            string r = line;
            for (int i = 0; i < skip; i++)
            {
                r = r.TrimStart();
                int sp = r.IndexOfAny(new[] { ' ', '\t' });
                r = sp < 0 ? "" : r.Substring(sp);
            }
            return r.Trim();
        }

        private static void Click(string name)
        {
            int seen = 0;
            foreach (var go in SceneObjects())
            {
                if (!NameMatches(go, name)) continue;
                foreach (var b in go.GetComponents<Button>())
                {
                    seen++;
                    if (b.CanBeClicked()) { b.onClick.Invoke(); return; }
                }
            }
            Say(seen == 0
                ? "no such active button: " + name
                : "no such active button: " + name + " (" + seen + " found, inactive, disabled or not interactable)");
        }

        private static void Drag(string name, string toName)
        {
            GameObject go = FindActive(name);
            if (go == null) { Say("no such active object: " + name); return; }
            GameObject to = FindActive(toName);
            if (to == null) { Say("no such active object: " + toName); return; }

            // As Unity's event system: the object itself, else its nearest parent that handles dragging.
            GameObject handlerGo = go;
            while (handlerGo != null && !HasDragHandler(handlerGo))
                handlerGo = handlerGo.transform.parent == null ? null : handlerGo.transform.parent.gameObject;
            // NAME handles no drag (a grid cell): press where it stands, on the topmost object that does.
            if (handlerGo == null)
                foreach (var other in SceneObjects())
                    if (other.activeInHierarchy && HasDragHandler(other)
                        && Vector3.Distance(other.transform.position, go.transform.position) < 1f) handlerGo = other;
            if (handlerGo == null) { Say("no drag handler on " + name); return; }

            Vector3 from = go.transform.position, target = to.transform.position;
            var data = new PointerEventData
            {
                position = new Vector2(from.x, from.y),
                pressPosition = new Vector2(from.x, from.y),
                pointerDrag = handlerGo,
            };
            foreach (var h in Handlers<IBeginDragHandler>(handlerGo)) h.OnBeginDrag(data);

            data.dragging = true;
            data.delta = new Vector2(target.x - from.x, target.y - from.y);
            data.position = new Vector2(target.x, target.y);
            foreach (var h in Handlers<IDragHandler>(handlerGo)) h.OnDrag(data);

            data.dragging = false;
            data.delta = Vector2.zero;
            foreach (var h in Handlers<IEndDragHandler>(handlerGo)) h.OnEndDrag(data);
        }

        private static bool HasDragHandler(GameObject go)
        {
            return Handlers<IBeginDragHandler>(go).Count + Handlers<IDragHandler>(go).Count
                 + Handlers<IEndDragHandler>(go).Count > 0;
        }

        // The object's components handling T; Unity sends pointer events only to enabled behaviours.
        private static List<T> Handlers<T>(GameObject go) where T : class
        {
            var list = new List<T>();
            foreach (var c in go.GetComponents<Component>())
            {
                if (!(c is T h)) continue;
                var b = c as Behaviour;
                if (b != null && !b.isActiveAndEnabled) continue;
                list.Add(h);
            }
            return list;
        }

        private static void Show(string name)
        {
            GameObject go = FindActive(name);
            if (go == null) { Say("no such active object: " + name); return; }
            var sb = new StringBuilder();
            ShowTree(go.transform, 0, sb);
            Console.Out.Write(sb.ToString());
        }

        private static void ShowTree(Transform t, int depth, StringBuilder sb)
        {
            if (!t.gameObject.activeSelf) return;
            sb.Append(' ', depth * 2).Append(t.gameObject.name);
            var text = t.GetComponent<Text>();
            if (text != null) sb.Append(": \"").Append((text.text ?? "").Replace("\n", "\\n")).Append('"');
            sb.Append('\n');
            for (int i = 0; i < t.childCount; i++) ShowTree(t.GetChild(i), depth + 1, sb);
        }

        private static GameObject FindActive(string name)
        {
            foreach (var go in SceneObjects())
                if (go.activeInHierarchy && NameMatches(go, name)) return go;
            return null;
        }

        // NAME, or a path A/B/C matched against the end of the object's hierarchy path ("/A/B/C": whole path).
        private static bool NameMatches(GameObject go, string name)
        {
            if (name.IndexOf('/') < 0) return go.name == name;
            bool fromRoot = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            Transform t = go.transform;
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (t == null || t.gameObject.name != parts[i]) return false;
                t = t.parent;
            }
            return !fromRoot || t == null;
        }

        // Every scene object (prefab templates excluded), roots in scene order, depth first by sibling order.
        private static IEnumerable<GameObject> SceneObjects()
        {
            var stack = new Stack<Transform>();
            var roots = SceneRoots();
            for (int i = roots.Count - 1; i >= 0; i--) stack.Push(roots[i].transform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                if (t == null) continue;
                yield return t.gameObject;
                for (int i = t.childCount - 1; i >= 0; i--) stack.Push(t.GetChild(i));
            }
        }

        private static List<GameObject> SceneRoots()
        {
            return new List<GameObject>(Engine.GetSceneRoots());
        }
    }
}
