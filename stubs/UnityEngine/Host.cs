// Stands in for the game engine's player: runs the registered scenes from typed lines and prints what happens.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace StandIn
{
    public static class Host
    {
        public static TextWriter Out = Console.Out;
        public static bool Quit => Engine.quit;

        // Reads lines until their end or Application.Quit: "click NAME", or "[N] [KEY ...]" for N frames with those keys held.
        public static void Run(params (string path, Action build)[] scenes)
        {
            Begin(scenes);
            string line;
            while (!Quit && (line = Console.ReadLine()) != null) Line(line);
        }

        public static void Begin(params (string path, Action build)[] scenes)
        {
            Engine.log = text => Out.WriteLine(text);
            Engine.Reset(scenes);
            Engine.Load(0);
            Print();
        }

        public static void Line(string line)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 2 && words[0] == "click")
            {
                Button button = Find(words[1])?.GetComponent<Button>();
                if (button == null) Out.WriteLine("error: no button " + words[1]);
                else { button.onClick.Invoke(); Engine.EndFrame(); }
            }
            else
            {
                int frames = 1, skip = 0;
                if (words.Length > 0 && int.TryParse(words[0], out frames)) skip = 1; else frames = 1;
                var keys = new List<KeyCode>();
                foreach (string w in words.Skip(skip))
                {
                    if (Enum.TryParse(w, true, out KeyCode k)) keys.Add(k);
                    else { Out.WriteLine("error: no key " + w); return; }
                }
                for (int i = 0; i < frames && !Quit; i++) Engine.Frame(keys, i == 0);
            }
            Print();
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);

        static string F(float f) => f.ToString("0.##");
        static string V(Vector3 v) => $"({F(v.x)}, {F(v.y)})";
        static float Angle(Quaternion q) => (float)(2 * Math.Atan2(q.z, q.w) * 180 / Math.PI);

        static void Print()
        {
            Out.WriteLine($"t={F(Time.time)} scene={SceneManager.GetActiveScene().name}");
            foreach (GameObject o in Engine.objects)
            {
                var parts = new List<string>();
                var scripts = o.components.OfType<MonoBehaviour>().ToList();
                Rigidbody2D rb = o.GetComponent<Rigidbody2D>();
                Camera cam = o.GetComponent<Camera>();
                CanvasGroup group = o.GetComponent<CanvasGroup>();
                if (scripts.Count == 0 && rb == null && cam == null && group == null) continue;
                parts.Add(o.name + (o.activeInHierarchy ? "" : " (inactive)") + " pos" + V(o.transform.position));
                if (rb != null) parts.Add("vel" + V(rb.velocity) + (rb.rotation != 0 ? " rot=" + F(rb.rotation) : ""));
                foreach (Transform t in o.transform.children.Prepend(o.transform))
                {
                    Vector3 s = t.localScale;
                    if (s.x != 1 || s.y != 1 || s.z != 1) parts.Add(t.name + ".scale(" + F(s.x) + ", " + F(s.y) + ", " + F(s.z) + ")");
                    if (Math.Abs(Angle(t.rotation)) > 0.01f) parts.Add(t.name + ".rot=" + F(Angle(t.rotation)));
                    Animator anim = t.GetComponent<Animator>();
                    if (anim != null && anim.parameters.Count > 0)
                        parts.Add("anim{" + string.Join(", ", anim.parameters.Select(p => p.Key + "=" + (p.Value is float f ? F(f) : p.Value))) + "}");
                }
                foreach (MonoBehaviour m in scripts)
                {
                    var fields = m.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
                        .Where(f => f.FieldType == typeof(bool) || f.FieldType == typeof(int) || f.FieldType.IsEnum)
                        .Select(f => f.Name + "=" + f.GetValue(m));
                    parts.Add(m.GetType().Name + (m.enabled ? "" : " (off)") + "{" + string.Join(", ", fields) + "}");
                }
                if (cam != null) parts.Add("size=" + F(cam.orthographicSize));
                if (group != null) parts.Add("alpha=" + F(group.alpha));
                Out.WriteLine("  " + string.Join(" ", parts));
            }
        }
    }

    // What the editor does for the starts' scenes: places objects and gives them boxes.
    public static class Build
    {
        public static GameObject Make(string name, float x, float y, Transform parent = null)
        {
            var go = new GameObject(name);
            go.transform.parent = parent;
            go.transform.localPosition = new Vector3(x, y, 0f);
            return go;
        }

        public static BoxCollider2D Solid(GameObject go, float width, float height, int layer = 0)
        {
            go.layer = layer;
            var collider = go.AddComponent<BoxCollider2D>();
            collider.size = new Vector2(width, height);
            return collider;
        }
    }
}
