// Stand-in for the Unity engine (not Unity's code, and no Unity API): what the engine's player loop
// does for the scripts. The host registers a builder per scene and runs frames through here.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        private static HashSet<(Collider, Collider)> s_contacts = new HashSet<(Collider, Collider)>();
        private static string s_pending;
        internal static AsyncOperation async;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool building;
        internal static int frame;
        internal static string sceneName = string.Empty;

        /// <summary>Registers the code that builds the named scene's objects, as its scene file would.</summary>
        public static void RegisterScene(string name, Action build) { s_scenes[name] = build; }

        /// <summary>Takes a built object out of the scene: it stays only as a prefab to copy.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            roots.Remove(go);
            return go;
        }

        /// <summary>Runs one frame that lasts the given real seconds.</summary>
        public static void RunFrame(float seconds)
        {
            if (async != null && async.progress >= 0.9f && async.allowSceneActivation)
            {
                AsyncOperation done = async;
                Load(done.scene);
                done.progress = 1f;
            }
            else if (s_pending != null)
            {
                Load(s_pending);
            }
            if (async != null) async.progress = Math.Min(0.9f, async.progress + 0.1f);

            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += seconds;

            foreach (MonoBehaviour mb in Live<MonoBehaviour>())
                if (mb.isActiveAndEnabled && mb.awoken && !mb.started) { mb.started = true; mb.Send("Start"); }
            foreach (MonoBehaviour mb in Live<MonoBehaviour>())
                if (mb.isActiveAndEnabled && mb.started) mb.Send("Update");
            foreach (Coroutine c in coroutines.ToArray()) c.Resume(false);
            foreach (Animator a in Live<Animator>()) if (a.isActiveAndEnabled) a.Tick(Time.deltaTime);
            foreach (AudioSource s in Live<AudioSource>()) if (s.isActiveAndEnabled) s.Tick(seconds);
            Contacts();
            foreach (Coroutine c in coroutines.ToArray()) c.Resume(true);
            Input.EndFrame();
        }

        internal static void RequestScene(string name) { s_pending = name; }

        /// <summary>Every object of the loaded scene, depth first from the roots.</summary>
        internal static List<GameObject> Objects() { return roots.ToArray().SelectMany(r => r.Tree()).ToList(); }

        internal static bool InScene(GameObject go)
        {
            Transform t = go.transform;
            while (t.parent != null) t = t.parent;
            return roots.Contains(t.gameObject);
        }

        internal static void Wake(GameObject go)
        {
            foreach (GameObject o in go.Tree().ToList())
                foreach (MonoBehaviour mb in o.components.OfType<MonoBehaviour>().ToList())
                    mb.Wake();
        }

        internal static void Sleep(GameObject go)
        {
            foreach (GameObject o in go.Tree().ToList())
                foreach (MonoBehaviour mb in o.components.OfType<MonoBehaviour>().ToList())
                    mb.Sleep(true);
        }

        private static List<T> Live<T>() where T : Component
        {
            return Objects().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToList();
        }

        private static void Load(string name)
        {
            s_pending = null;
            if (!s_scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered");
                return;
            }

            List<GameObject> old = Objects();
            foreach (GameObject root in roots.ToList()) Sleep(root);
            foreach (MonoBehaviour mb in old.SelectMany(go => go.components.OfType<MonoBehaviour>()))
                if (mb.awoken) mb.Send("OnDestroy");
            roots.Clear();
            coroutines.Clear();
            s_contacts.Clear();
            async = null;

            sceneName = name;
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (GameObject root in roots.ToList()) Wake(root);
        }

        /// <summary>Sends OnTriggerEnter to both objects of every pair of enabled colliders whose
        /// boxes have started to overlap since the last frame.</summary>
        private static void Contacts()
        {
            List<Collider> colliders = Live<Collider>().Where(c => c.enabled).ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (colliders[i].Overlaps(colliders[j])) now.Add((colliders[i], colliders[j]));

            List<(Collider, Collider)> fresh = now.Where(p => !s_contacts.Contains(p)).ToList();
            s_contacts = now;
            foreach ((Collider a, Collider b) in fresh)
            {
                if (!a.enabled || !b.enabled) continue;
                foreach (MonoBehaviour mb in a.gameObject.components.OfType<MonoBehaviour>().ToList()) mb.Send("OnTriggerEnter", b);
                foreach (MonoBehaviour mb in b.gameObject.components.OfType<MonoBehaviour>().ToList()) mb.Send("OnTriggerEnter", a);
            }
        }
    }
}
