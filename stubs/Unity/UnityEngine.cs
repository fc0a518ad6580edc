// Stands in for the Unity engine: the objects, components, frame loop and web requests that the scripts use; no renderer, physics or scene files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class Object
    {
        static readonly List<Object> live = new List<Object>();
        bool destroyed;
        public string name;

        public Object()
        {
            live.Add(this);
        }

        public static implicit operator bool(Object target) => target != null && !target.destroyed;

        public static T[] FindObjectsOfType<T>() where T : Object => live.OfType<T>().ToArray();

        /// <summary>
        /// Takes effect at once, so the object is gone before the caller's next line; Unity delays
        /// Destroy until after the current frame's update loop.
        /// </summary>
        public static void Destroy(Object target)
        {
            target.destroyed = true;
            live.Remove(target);
            if (target is GameObject gameObject)
            {
                foreach (var child in FindObjectsOfType<Transform>().Where(t => t.parent == gameObject.transform))
                    Destroy(child.gameObject);
                foreach (var component in gameObject.components.ToArray())
                    Destroy(component);
            }
            else if (target is Component component)
            {
                component.gameObject.components.Remove(component);
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = (Transform)AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
        }

        public static GameObject Find(string name) => FindObjectsOfType<GameObject>().FirstOrDefault(g => g.name == name);

        /// <summary>
        /// Gives a bare object named after the type; Unity's primitive also carries a mesh filter,
        /// a mesh renderer and a matching collider.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type) => new GameObject(type.ToString());

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// Never calls Awake; Unity runs Awake on the new component before AddComponent returns.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Exists(required.type.IsInstanceOfType))
                    AddComponent(required.type);
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // Calls the method on every component of this object that has it, as Unity does for messages and events.
        public void SendMessage(string methodName, object value = null)
        {
            // When no component has the method, nothing happens; Unity's default SendMessage logs
            // an error when no receiver exists.
            foreach (var component in components.ToArray())
                EngineLoop.Call(component, methodName, value == null ? null : new[] { value });
        }
    }

    public enum PrimitiveType { Sphere }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => EngineLoop.Resume(this, routine);
    }

    // Positions add up through the parents; rotation and scale are the object's own.
    public class Transform : Component
    {
        /// <summary>
        /// A plain field: setting it keeps localPosition, so the world position shifts. Unity's
        /// parent setter keeps the world position instead.
        /// </summary>
        public Transform parent;
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get => parent ? parent.position + localPosition : localPosition;
            set => localPosition = parent ? value - parent.position : value;
        }

        public Transform Find(string name) => FindObjectsOfType<Transform>().FirstOrDefault(t => t.parent == this && t.gameObject.name == name);
    }

    public class RectTransform : Transform { }

    public class Collider : Component { }

    public class Rigidbody : Component { }

    public class Canvas : Component
    {
        public Camera worldCamera;
    }

    // One world unit is one screen pixel from the camera's position.
    public class Camera : Component
    {
        public static Camera main;

        /// <summary>
        /// Here the last camera created becomes main; Unity picks the first enabled camera tagged
        /// MainCamera.
        /// </summary>
        public Camera()
        {
            main = this;
        }

        public Vector3 WorldToScreenPoint(Vector3 position) => position - transform.position;
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// Ignores the camera and the rectangle's rotation and scale, and always returns true;
        /// Unity returns false when the ray misses the rectangle's plane.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera camera, out Vector2 localPoint)
        {
            localPoint = new Vector2(screenPoint.x - rect.position.x, screenPoint.y - rect.position.y);
            return true;
        }
    }

    public struct Vector2(float x, float y)
    {
        public float x = x, y = y;

        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3(float x, float y, float z)
    {
        public float x = x, y = y, z = z;

        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:0.###}, {y:0.###}, {z:0.###})";
    }

    public struct Quaternion(float x, float y, float z, float w)
    {
        public float x = x, y = y, z = z, w = w;

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float half = angle * MathF.PI / 360, sin = MathF.Sin(half);
            return new Quaternion(axis.x * sin, axis.y * sin, axis.z * sin, MathF.Cos(half));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    public enum KeyCode { Return }

    // The host sets the mouse and the keys pressed in the next frame.
    public static class Input
    {
        public static Vector3 mousePosition;
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Random
    {
        /// <summary>
        /// NextSingle never returns 1, while Unity's Random.value can.
        /// </summary>
        public static float value => System.Random.Shared.NextSingle();
    }

    public class WaitForSeconds(float seconds)
    {
        internal readonly float seconds = seconds;
    }

    // Web requests here are done by the time SendWebRequest returns one of these.
    public class AsyncOperation { }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in memory only and lost when the process ends; Unity writes preferences to
        /// persistent storage.
        /// </summary>
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public static string GetString(string key) => values.GetValueOrDefault(key, "");
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("error: " + message);
    }

    public static class Application
    {
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
    }

    public class WWWForm
    {
        readonly List<string> fields = new List<string>();

        public void AddField(string fieldName, string value) => fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value));

        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields));
    }

    public class RequireComponent(Type type) : Attribute
    {
        public readonly Type type = type;
    }

    public class SerializeField : Attribute { }

    // The host's part: one frame at a time, Start once, then Update, then the coroutines that are due.
    public static class EngineLoop
    {
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float resumeAt)> coroutines = new List<(MonoBehaviour, IEnumerator, float)>();
        static float time;

        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            time += deltaTime;
            var waiting = coroutines.ToArray();
            var behaviours = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (var behaviour in behaviours.Where(b => b))
                Call(behaviour, "Update");
            foreach (var coroutine in waiting.Where(c => c.resumeAt <= time))
            {
                coroutines.Remove(coroutine);
                if (coroutine.owner)
                    Resume(coroutine.owner, coroutine.routine);
            }
            Input.keysDown.Clear();
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            // Any yielded value other than WaitForSeconds resumes on the next frame; Unity waits
            // for a yielded nested enumerator or AsyncOperation to finish.
            if (routine.MoveNext())
                coroutines.Add((owner, routine, time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0)));
        }

        internal static void Call(Object target, string methodName, object[] arguments = null) =>
            target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, arguments);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction calls;

        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class InputField : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Component
    {
        public static EventSystem current;
        public GameObject currentSelectedGameObject;

        public EventSystem()
        {
            current = this;
        }

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}

namespace UnityEngine.SceneManagement
{
    // The host loads the scene asked for, after the frame.
    public static class SceneManager
    {
        public static int? requestedScene;

        public static void LoadScene(int sceneBuildIndex) => requestedScene = sceneBuildIndex;
    }
}

namespace UnityEngine.Networking
{
    // Sends for real over HTTP, and is done when SendWebRequest returns.
    public class UnityWebRequest(string url, string method)
    {
        static readonly HttpClient client = new HttpClient();
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        public UploadHandlerRaw uploadHandler;
        public DownloadHandlerBuffer downloadHandler;
        public bool isHttpError, isNetworkError;
        public string error;

        public static UnityWebRequest Post(string url, WWWForm form)
        {
            var request = new UnityWebRequest(url, "POST") { uploadHandler = new UploadHandlerRaw(form.data), downloadHandler = new DownloadHandlerBuffer() };
            request.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
            return request;
        }

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        public AsyncOperation SendWebRequest()
        {
            var message = new HttpRequestMessage(new HttpMethod(method), url);
            if (uploadHandler != null)
                message.Content = new ByteArrayContent(uploadHandler.data);
            foreach (var header in headers)
                if (!(message.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value) ?? false))
                    message.Headers.TryAddWithoutValidation(header.Key, header.Value);
            try
            {
                using var response = client.Send(message);
                isHttpError = !response.IsSuccessStatusCode;
                error = isHttpError ? "HTTP " + (int)response.StatusCode : null;
                if (downloadHandler != null)
                    downloadHandler.text = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
            }
            catch (HttpRequestException e)
            {
                isNetworkError = true;
                error = e.Message;
            }
            return new AsyncOperation();
        }

        // Lets go of the handlers, as Unity does.
        public void Dispose()
        {
            uploadHandler = null;
            downloadHandler = null;
        }
    }

    public class UploadHandlerRaw(byte[] data)
    {
        internal readonly byte[] data = data;
    }

    public class DownloadHandlerBuffer
    {
        public string text { get; internal set; }
    }
}
