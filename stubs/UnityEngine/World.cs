// Stands in for the Unity engine: the player loop that the host drives frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class World
    {
        internal static List<GameObject> objects = new List<GameObject>(), pending = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<(MonoBehaviour owner, string method, double time)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static Dictionary<string, Object[]> resources = new Dictionary<string, Object[]>();
        internal static Dictionary<string, int> prefs = new Dictionary<string, int>();
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static double time;
        internal static int frame;
        internal static bool building;
        internal static string activeScene = "", nextScene;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Objects made while the host builds a scene belong to it; others are assets.
        internal static void Created(GameObject g)
        {
            if (building) pending.Add(g);
        }

        internal static void Birth(List<GameObject> born)
        {
            if (building) { pending.AddRange(born); return; }
            foreach (var g in born) { g.alive = true; objects.Add(g); }
            foreach (var g in born.Where(g => g.transform.parent == null || !born.Contains(g.transform.parent.gameObject))) Wake(g.transform);
        }

        // Awake for each behaviour that has not had it, on active objects.
        internal static void Wake(Transform t)
        {
            if (!t.gameObject || !t.gameObject.activeInHierarchy) return;
            foreach (var b in t.gameObject.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList()) Awaken(b);
            foreach (var child in t.children.ToList()) Wake(child);
        }

        internal static void Awaken(MonoBehaviour b)
        {
            b.awoken = true;
            behaviours.Add(b);
            if (b) Send(b, "Awake");
        }

        internal static object Send(MonoBehaviour b, string name, params object[] args)
        {
            if (!methods.TryGetValue((b.GetType(), name), out var m))
            {
                for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
                methods[(b.GetType(), name)] = m;
            }
            if (m == null) return null;
            try
            {
                return m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void SendAll(GameObject g, string name, object arg)
        {
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
                if (b) Send(b, name, arg);
        }

        internal static void Step(Coroutine c)
        {
            try
            {
                if (c.routine == null || !c.routine.MoveNext()) return;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return;
            }
            c.frame = frame + 1;
            c.time = c.routine.Current is WaitForSeconds w ? time + w.seconds - 1e-6 : 0;
            coroutines.Add(c);
        }

        static bool Running(MonoBehaviour b) => b && b.enabled && b.awoken && b.gameObject.activeInHierarchy;

        internal static void Frame(float dt)
        {
            frame++;
            time += dt;
            Time.deltaTime = dt;
            foreach (var b in behaviours.ToList())
                if (!b.started && Running(b)) { b.started = true; Send(b, "Start"); }
            // Unity runs physics in fixed steps that may repeat or skip per frame; here exactly
            // one physics step runs each frame, whatever dt is.
            Physics.Step();
            foreach (var b in behaviours.ToList())
                if (b.started && Running(b)) Send(b, "Update");
            foreach (var i in invokes.Where(i => i.time <= time + 1e-6).ToList())
            {
                invokes.Remove(i);
                if (i.owner) Send(i.owner, i.method);
            }
            foreach (var c in coroutines.Where(c => c.frame <= frame && c.time <= time).ToList())
            {
                coroutines.Remove(c);
                if (c.owner && c.owner.gameObject.activeInHierarchy) Step(c);
            }
            foreach (var ps in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<ParticleSystem>()).Where(p => p.isPlaying && p.collisionEnabled).ToList())
            {
                // Unity collides each particle with the scene. This stub casts one ray along the
                // emitter's forward axis and sends OnParticleCollision only to the first
                // non-trigger collider hit.
                var hit = Physics.RaycastAll(ps.transform.position, ps.transform.TransformDirection(Vector3.forward), float.PositiveInfinity).FirstOrDefault(h => !h.collider.isTrigger);
                if (hit.collider) SendAll(hit.collider.gameObject, "OnParticleCollision", ps.gameObject);
            }
            behaviours.RemoveAll(b => b.destroyed);
            if (nextScene != null) Load();
        }

        // The old scene's objects go, the new one becomes active and the host builds it.
        static void Load()
        {
            string name = nextScene;
            nextScene = null;
            foreach (var g in objects.Where(g => g.transform.parent == null && !g.kept).ToList()) Object.Destroy(g);
            activeScene = name;
            building = true;
            try
            {
                // In Unity, sceneLoaded comes after the new scene's Awake and OnEnable calls. Here
                // the handlers build the scene first, and its objects get Awake afterwards in
                // Birth.
                SceneManager.OnLoaded(name);
            }
            finally
            {
                building = false;
            }
            var born = pending.ToList();
            pending.Clear();
            Birth(born);
        }
    }

    /// <summary>
    /// What the Unity player does for the game: it starts a fresh world, registers resources,
    /// and runs frames with the input held during each.
    /// </summary>
    public static class Host
    {
        public static void Reset()
        {
            foreach (var g in World.objects.ToList()) Object.Destroy(g);
            World.objects.Clear();
            World.pending.Clear();
            World.behaviours.Clear();
            World.coroutines.Clear();
            World.invokes.Clear();
            World.resources.Clear();
            World.prefs.Clear();
            World.touching.Clear();
            World.time = 0;
            World.frame = 0;
            World.activeScene = "";
            World.nextScene = null;
            SceneManager.ClearLoaded();
            EventSystem.current = null;
            Input.Set(false, Vector3.zero);
        }

        public static void AddResource(string path, params Object[] assets) => World.resources[path] = assets;

        public static void Frame(float dt, bool mouse = false, Vector3 mousePosition = default, params KeyCode[] keys)
        {
            Input.Set(mouse, mousePosition, keys);
            World.Frame(dt);
        }
    }
}
