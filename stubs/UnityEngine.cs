// Stand-in for the Unity engine: the members the scripts call, and Engine, the frame loop and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in the engine, a destroyed object reads as null.
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed && !(o is Component c && c.gameObject.destroyed);
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a ? a : null, b ? b : null);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        public static Object FindObjectOfType(Type type) => Engine.Live().FirstOrDefault(type.IsInstanceOfType);
        /// <summary>
        /// Unity also accepts a component and keeps its object; this stub casts to GameObject, so a
        /// component argument throws InvalidCastException.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        /// <summary>
        /// Unity delays destruction until after the frame's updates, but this stub marks the object
        /// destroyed and drops a GameObject from Engine.objects at once.
        /// </summary>
        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
            Engine.objects.Remove(obj as GameObject);
        }
    }

    public class GameObject : Object
    {
        public readonly List<Component> components = new();
        internal bool kept;

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        public GameObject gameObject => this;
        /// <summary>
        /// Unity runs Awake on an object's components when it becomes active for the first time;
        /// this stub only sets the flag, so a script added while inactive never gets Awake, though
        /// Start and Update run once it is active.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (activeSelf)
            {
                Engine.Call(component, "Awake");
            }
            return component;
        }
    }

    public class Component : Object
    {
        internal bool started;
        public GameObject gameObject { get; internal set; }
    }

    public class MonoBehaviour : Component
    {
        public void Invoke(string methodName, float time) => Engine.Later(this, time, () => Engine.Call(this, methodName, -1));
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.Later(this, time, () => Engine.Call(this, methodName, repeatRate));

        public void StartCoroutine(IEnumerator routine)
        {
            Func<float> step = () => routine.MoveNext() ? (routine.Current as WaitForSeconds)?.seconds ?? 0 : -1;
            Engine.Later(this, Engine.Run(step), step);
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Sprite : Object { }

    public class Animator : Component
    {
        public readonly List<string> triggers = new();
        public void SetTrigger(string name) => triggers.Add(name);
    }

    // A clip has no length here: a source that doesn't loop ends at once.
    public class AudioSource : Component
    {
        public float volume = 1;
        public bool loop, isPlaying;
        public int plays;

        public void Play()
        {
            isPlaying = loop;
            plays++;
        }

        public void Stop() => isPlaying = false;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Prefs live only in this dictionary, never on disk as in Unity, and Engine.Start clears
        /// them.
        /// </summary>
        public static readonly Dictionary<string, object> values = new();
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key) => values.GetValueOrDefault(key) is int i ? i : 0;
        public static float GetFloat(string key) => values.GetValueOrDefault(key) is float f ? f : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) => (int)Math.Round(f); // half to even, as the engine rounds
    }

    public static class Application
    {
        public static string openedURL;
        public static int loadedLevel { get; internal set; }
        public static void OpenURL(string url) => openedURL = url;
        public static void LoadLevel(string name) => LoadLevel(Array.FindIndex(Engine.scenes, s => s.name == name));
        public static void LoadLevel(int index) => Engine.pending = index;
    }

    public static class Engine
    {
        public static readonly List<GameObject> objects = new();
        public static (string name, Action build)[] scenes;
        internal static int pending = -1;
        static float clock; // scaled time, which Invoke, InvokeRepeating and WaitForSeconds count
        static readonly List<(MonoBehaviour owner, float due, Func<float> step)> timers = new();

        // A fresh device: loads the first scene of the build list.
        public static void Start((string name, Action build)[] buildList)
        {
            objects.ToList().ForEach(Object.Destroy);
            PlayerPrefs.values.Clear();
            Time.timeScale = 1;
            scenes = buildList;
            Application.LoadLevel(0);
            Frame(1 / 60f);
        }

        public static void Frame(float seconds)
        {
            if (pending >= 0)
            {
                objects.Where(o => !o.kept).ToList().ForEach(Object.Destroy);
                Application.loadedLevel = pending;
                pending = -1;
                scenes[Application.loadedLevel].build();
            }
            Time.deltaTime = seconds * Time.timeScale;
            clock += Time.deltaTime;
            foreach (Component c in Live().Where(c => !c.started))
            {
                c.started = true;
                Call(c, "Start");
            }
            Live().ForEach(c => Call(c, "Update"));
            var due = timers.Where(t => t.due <= clock || !t.owner).ToList();
            timers.RemoveAll(due.Contains);
            foreach (var (owner, _, step) in due.Where(t => t.owner))
            {
                Later(owner, Run(step), step);
            }
        }

        internal static List<Component> Live() => objects.Where(o => o.activeSelf).SelectMany(o => o.components).ToList();

        internal static void Later(MonoBehaviour owner, float delay, Func<float> step)
        {
            if (delay >= 0)
            {
                timers.Add((owner, clock + delay, step));
            }
        }

        internal static float Call(Component c, string method, float next = 0)
        {
            Run(() =>
            {
                c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, null);
                return 0;
            });
            return next;
        }

        // An exception from a script is printed, as on the engine's console, and the frame goes on.
        internal static float Run(Func<float> step)
        {
            try
            {
                return step();
            }
            catch (Exception e)
            {
                e = (e as TargetInvocationException)?.InnerException ?? e;
                Console.WriteLine(e.GetType().Name + ": " + e.Message);
                return -1;
            }
        }
    }
}
