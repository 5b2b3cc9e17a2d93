// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement), which
// cannot be had here. It holds only the members that src/ and example/ call: objects with
// components in one loaded scene, a frame loop of 1/captureFramerate s, the mouse, and saved ints.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
    }

    public struct Quaternion
    {
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f) => (this.r, this.g, this.b, this.a) = (r, g, b, a);

        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public class Object
    {
        public string name;

        // Copies the object and its components into the scene at that position; a field that
        // pointed at the original object or one of its components points at the copy.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name);
            copy.components = original.components.Select(c => (Component)c.MemberwiseClone()).ToList();
            foreach (var component in copy.components)
            {
                for (var type = component.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = field.GetValue(component);
                        if (value == original)
                        {
                            field.SetValue(component, copy);
                        }
                        else if (value is Component c && original.components.Contains(c))
                        {
                            field.SetValue(component, copy.components[original.components.IndexOf(c)]);
                        }
                    }
                }
                if (component is MonoBehaviour behaviour)
                {
                    behaviour.startCalled = false;
                }
            }
            copy.transform = copy.GetComponent<Transform>();
            copy.transform.localPosition = position;
            copy.transform.rotation = rotation;
            copy.activeSelf = original.activeSelf;
            return copy;
        }

        // The object leaves the scene, with the Invoke calls of its behaviours.
        public static void Destroy(Object obj) => PlayerLoop.scene.Remove(obj as GameObject);

        public static T[] FindObjectsOfType<T>() => PlayerLoop.scene.Where(o => o.activeSelf).Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            PlayerLoop.scene.Add(this);
        }

        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; internal set; }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value) => activeSelf = value;

        public static GameObject Find(string name) => PlayerLoop.scene.FirstOrDefault(o => o.activeSelf && o.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        internal Transform parent;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Quaternion rotation;

        // The parent's position plus the parent's scale times the local position.
        public Vector3 position
        {
            get
            {
                if (parent == null)
                {
                    return localPosition;
                }
                Vector3 p = parent.position, s = parent.localScale;
                return new Vector3(p.x + s.x * localPosition.x, p.y + s.y * localPosition.y, p.z + s.z * localPosition.z);
            }
            set
            {
                Vector3 p = parent?.position ?? default, s = parent?.localScale ?? new Vector3(1f, 1f, 1f);
                localPosition = new Vector3((value.x - p.x) / s.x, (value.y - p.y) / s.y, (value.z - p.z) / s.z);
            }
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            var world = position;
            this.parent = parent;
            if (worldPositionStays)
            {
                position = world;
            }
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool startCalled;

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0f);

        // Calls the named method once that much frame time has passed, then every repeatRate
        // seconds when that is above 0.
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            PlayerLoop.invocations.Add(new PlayerLoop.Invocation { behaviour = this, method = methodName, due = PlayerLoop.time + time, rate = repeatRate });
        }

        internal void Call(string method) => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }

    // The host's side of the stand-in: runs frames and presses the mouse.
    public static class PlayerLoop
    {
        internal class Invocation
        {
            public MonoBehaviour behaviour;
            public string method;
            public double due;
            public float rate;
        }

        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<Invocation> invocations = new List<Invocation>();
        internal static double time;

        // The mouse button is down in the next frame.
        public static void PressMouse() => Input.mouseDown = true;

        // One frame: Start on each behaviour of an active object before its first Update, then
        // Update, then the Invoke calls that fell due; then a pending scene load; then the mouse
        // press clears. Objects made during the frame wait for the next one.
        public static void RunFrame()
        {
            time += Time.deltaTime;
            var behaviours = scene.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var behaviour in behaviours.Where(b => !b.startCalled && Live(b)))
            {
                behaviour.startCalled = true;
                behaviour.Call("Start");
            }
            foreach (var behaviour in behaviours.Where(b => b.startCalled && Live(b)))
            {
                behaviour.Call("Update");
            }
            foreach (var invocation in invocations.ToList())
            {
                if (!scene.Contains(invocation.behaviour.gameObject))
                {
                    invocations.Remove(invocation);
                }
                else if (invocation.due <= time + 0.001f)
                {
                    invocation.behaviour.Call(invocation.method);
                    if (invocation.rate > 0f)
                    {
                        invocation.due += invocation.rate;
                    }
                    else
                    {
                        invocations.Remove(invocation);
                    }
                }
            }
            SceneManagement.SceneManager.Load();
            Input.mouseDown = false;
        }

        static bool Live(MonoBehaviour behaviour) => behaviour.gameObject.activeSelf && scene.Contains(behaviour.gameObject);
    }

    public static class Time
    {
        // Each frame lasts 1/captureFramerate s of game time.
        public static int captureFramerate = 60;

        public static float deltaTime => 1f / captureFramerate;
    }

    public class Camera : Component
    {
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault();
    }

    public static class Input
    {
        internal static bool mouseDown;

        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
    }

    // Kept for the process; 0 when unset.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key) => ints.GetValueOrDefault(key);

        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static void OpenURL(string url) => Console.WriteLine("Opening URL " + url);
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = true;
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("Playing sound " + clip.name);
    }

    public class Animator : Component
    {
        public string lastTrigger;

        public void SetTrigger(string name) => lastTrigger = name;
    }

    public class CanvasGroup : Component
    {
        public bool interactable = true;
    }

    public class SpriteRenderer : Component
    {
        public Color color;
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color;
        public bool raycastTarget = true;
    }

    public class Text : Component
    {
        public string text;
        public Color color;
    }

    public class Button : Component
    {
        public bool interactable = true;
    }

    public class Shadow : Component
    {
        public Color effectColor;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string pending;

        // The host's side: what builds the scene of that name.
        public static void AddScene(string sceneName, Action build) => builders[sceneName] = build;

        // At the end of this frame every object of the scene goes and that scene is built anew.
        public static void LoadScene(string sceneName) => pending = sceneName;

        internal static void Load()
        {
            if (pending == null)
            {
                return;
            }
            var build = builders[pending];
            pending = null;
            PlayerLoop.scene.Clear();
            PlayerLoop.invocations.Clear();
            build();
        }
    }
}
