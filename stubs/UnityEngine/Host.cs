// Engine stand-in: the scene, the frame loop and the host entry that the example and the tests share.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class Scene
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();

        internal static IEnumerable<Collider2D> Colliders() =>
            objects.SelectMany(o => o.components).OfType<Collider2D>().Where(c => c.enabled);

        internal static IEnumerable<MonoBehaviour> Scripts() =>
            objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToArray();

        // Clones an object with its components, their field values and its children; references
        // inside the copied hierarchy point to the copies.
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject clone = Copy(original, null, map);
            foreach (Component component in map.Values.OfType<Component>())
            {
                for (Type t = component.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    foreach (var field in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                        | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(component) is Object value && map.TryGetValue(value, out Object copy)) field.SetValue(component, copy);
                    }
                }
            }
            return clone;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(parent == null ? original.name + "(Clone)" : original.name) { tag = original.tag, layer = original.layer };
            clone.transform.position = original.transform.position;
            clone.transform.localScale = original.transform.localScale;
            clone.transform.parent = parent;
            map[original] = clone;
            map[original.transform] = clone.transform;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)component.Copy();
                copy.gameObject = clone;
                if (copy is MonoBehaviour script) script.started = false;
                clone.components.Add(copy);
                map[component] = copy;
            }
            foreach (Transform child in original.transform.children.ToArray()) Copy(child.gameObject, clone.transform, map);
            return clone;
        }

        internal static IEnumerable<GameObject> WithChildren(GameObject o) =>
            new[] { o }.Concat(o.transform.children.SelectMany(c => WithChildren(c.gameObject)));

        internal static void Remove(GameObject o)
        {
            foreach (GameObject gone in WithChildren(o).ToArray())
            {
                gone.destroyed = true;
                foreach (Component c in gone.components) c.destroyed = true;
                objects.Remove(gone);
            }
        }

        internal static void EndOfFrame()
        {
            foreach (GameObject o in destroyQueue.ToArray()) Remove(o);
            destroyQueue.Clear();
        }
    }

    public static class Host
    {
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        static int? pendingScene;
        static bool pendingTap;
        static Touch[] pendingTouches = new Touch[0];

        public const float FrameTime = 0.02f;

        public static void Register(int buildIndex, string name, Action build) { scenes[buildIndex] = (name, build); }

        internal static void LoadAtEndOfFrame(int buildIndex) { pendingScene = buildIndex; }

        internal static void LoadAtEndOfFrame(string name) { pendingScene = Index(name); }

        static int Index(string name) => int.TryParse(name, out int index) ? index : scenes.First(s => s.Value.name == name).Key;

        // Loads the scene by its build index or its name.
        public static void Load(string scene) { Load(Index(scene)); }

        // Builds the scene registered under this index anew; the objects of the scene before are gone.
        public static void Load(int buildIndex)
        {
            foreach (GameObject o in Scene.objects.ToArray()) Scene.Remove(o);
            Scene.destroyQueue.Clear();
            Physics2D.Clear();
            Time.timeSinceLevelLoad = 0;
            SceneManagement.SceneManager.active = new SceneManagement.Scene { buildIndex = buildIndex, name = scenes[buildIndex].name };
            scenes[buildIndex].build();
        }

        // Keeps an object out of the scene, to be instantiated later.
        public static GameObject Prefab(GameObject o)
        {
            foreach (GameObject part in Scene.WithChildren(o)) Scene.objects.Remove(part);
            return o;
        }

        public static IEnumerable<GameObject> Objects => Scene.objects;

        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }

        public static void Tap() { pendingTap = true; }

        public static void Swipe(Vector2 delta) { pendingTouches = new[] { new Touch { phase = TouchPhase.Moved, deltaPosition = delta } }; }

        // One frame: Start where due, one fixed step with its triggers while time runs, Update, then
        // destroys and scene loads take effect; a loaded scene's scripts start before it is first seen.
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                Input.anyKeyDown = pendingTap;
                Input.touches = pendingTouches;
                pendingTap = false;
                pendingTouches = new Touch[0];
                RunStarts();
                if (Time.timeScale > 0)
                {
                    Time.deltaTime = FrameTime;
                    // Exactly one fixed step runs per frame while time runs here, unlike Unity,
                    // which runs FixedUpdate zero or more times a frame as the elapsed game time
                    // requires.
                    foreach (MonoBehaviour m in Scene.Scripts().Where(m => m.started && m.enabled)) if (m) m.Send("FixedUpdate");
                    Physics2D.Step();
                }
                Time.deltaTime = FrameTime * Time.timeScale;
                Time.timeSinceLevelLoad += Time.deltaTime;
                RunStarts();
                foreach (MonoBehaviour m in Scene.Scripts().Where(m => m.started && m.enabled)) if (m) m.Send("Update");
                Scene.EndOfFrame();
                Input.anyKeyDown = false;
                Input.touches = new Touch[0];
                if (pendingScene is int next)
                {
                    pendingScene = null;
                    Load(next);
                    RunStarts();
                }
            }
        }

        static void RunStarts()
        {
            MonoBehaviour[] due;
            while ((due = Scene.Scripts().Where(m => !m.started && m.enabled).ToArray()).Length > 0)
            {
                foreach (MonoBehaviour m in due)
                {
                    m.started = true;
                    m.Send("Start");
                }
            }
        }
    }
}
