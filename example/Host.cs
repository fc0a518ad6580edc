// The host's part: builds each scene in code, runs frames, passes on what the user does and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZenFulcrum.EmbeddedBrowser;
using Object = UnityEngine.Object;

public static class Host
{
    // LogInTest's address, as the scene sets it: the portal stand-in on this machine.
    const string PortalLogin = "http://127.0.0.1:18080/portal/api/dangerous/info/login";
    /// <summary>
    /// Game seconds per frame: a second is 8 frames, and the usual 4 frames after a Do action are
    /// half a second.
    /// </summary>
    const float FrameTime = 0.125f;
    // The scenes by build index.
    static readonly string[] levels = { "login", "main", "browse" };
    /// <summary>
    /// Name of the scene that Load built last; Screen prints it in its header and tests read it
    /// after a load.
    /// </summary>
    public static string scene;

    /// <summary>
    /// Opens the scene named by the first argument, then runs each input line as one Do action and
    /// echoes the line before the result. A failing action prints its innermost exception message,
    /// and the loop goes on.
    /// </summary>
    public static void Main(string[] args)
    {
        Console.WriteLine(Open(args[0]));
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine("> " + line);
            try
            {
                Console.WriteLine(Do(line));
            }
            catch (Exception e)
            {
                Console.WriteLine("cannot: " + e.GetBaseException().Message);
            }
        }
    }

    /// <summary>
    /// The one frame runs each new behaviour's Start and its first Update, so the returned screen
    /// already shows what Start filled in.
    /// </summary>
    public static string Open(string name)
    {
        Load(name);
        Frames(1);
        return Screen();
    }

    static void Load(string name)
    {
        // Clears the whole previous scene before building the new one; destroying an object also
        // destroys its children and components.
        foreach (var gameObject in Object.FindObjectsOfType<GameObject>())
            Object.Destroy(gameObject);
        scene = name;
        new GameObject("EventSystem").AddComponent<EventSystem>();
        switch (name)
        {
            case "login":
                // postUrl is not public, so reflection points the login at the local portal
                // address.
                SetSerialized(Bind(new GameObject("LogInTest").AddComponent<LogInTest>()), "postUrl", PortalLogin);
                break;
            case "register":
                Bind(new GameObject("LogInTest1").AddComponent<LogInTest1>());
                break;
            case "email":
                Bind(new GameObject("LogInTest2").AddComponent<LogInTest2>());
                break;
            case "main":
                Bind(new GameObject("ShowName").AddComponent<ShowName>());
                // With the camera at (-400, -300), the cube at (20, 10) sits at screen point (420,
                // 310), so the offset puts the label at (420, 340).
                new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(-400, -300, -10);
                var follow = new GameObject("Cube").AddComponent<UIFollow>();
                follow.transform.position = new Vector3(20, 10, 0);
                follow.offset = new Vector2(0, 30);
                // Passing typeof(RectTransform) makes the label's transform a RectTransform, which
                // the private rectTrans field needs for the reflective set to succeed.
                SetSerialized(follow, "rectTrans", new GameObject("FollowLabel", typeof(RectTransform)).transform);
                var canvas = new GameObject("Canvas", typeof(RectTransform)).AddComponent<Canvas>();
                canvas.transform.position = new Vector3(400, 300, 0);
                var mouseLabel = new GameObject("MouseLabel", typeof(RectTransform)).AddComponent<UIUseMousePos>();
                mouseLabel.transform.parent = canvas.transform;
                mouseLabel.myCanvas = canvas;
                new GameObject("RNR_User").AddComponent<RNR_User>();
                break;
            case "demo":
                var player = new GameObject("Player");
                player.AddComponent<Collider>();
                player.AddComponent<PlayerInventory>();
                Coin("Coin", false, 3);
                Coin("BigCoin", true, 6);
                // Rock has a Collider but no PlayerInventory, so it can touch things without being
                // the player.
                new GameObject("Rock").AddComponent<Collider>();
                var sign = new GameObject("Sign").AddComponent<Text>();
                new GameObject("Timer").AddComponent<ActionTimer>().thingsToDo = new[]
                {
                    Timed(1, () => sign.text += "the door opens. "),
                    Timed(2, () => sign.text += "the lights come on. "),
                };
                new GameObject("HUD").AddComponent<HUDManager>().browseLevel = 2;
                break;
            case "browse":
                var spawner = new GameObject("Browser").AddComponent<BallBrowserSpawner>();
                spawner.spawnPosition = new GameObject("SpawnPoint").transform;
                spawner.spawnPosition.position = new Vector3(0, 5, 2);
                spawner.size = 0.5f;
                break;
            default:
                // An unknown name throws after the old scene is destroyed and scene is renamed,
                // which leaves only the new EventSystem.
                throw new ArgumentException("no scene " + name);
        }
    }

    // Gives each InputField and Text of the script an object of its own, named after the field.
    static T Bind<T>(T script) where T : MonoBehaviour
    {
        // GetFields returns only public fields. Each new object takes its field's name, and that
        // is the name that type and the tests look up with GameObject.Find.
        foreach (var field in typeof(T).GetFields().Where(f => f.FieldType == typeof(InputField) || f.FieldType == typeof(Text)))
            field.SetValue(script, new GameObject(field.Name).AddComponent(field.FieldType));
        return script;
    }

    /// <summary>
    /// A name that matches no non-public instance field makes GetField return null, and the
    /// SetValue call then throws.
    /// </summary>
    static void SetSerialized(object script, string fieldName, object value) =>
        script.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);

    static void Coin(string name, bool isMassive, float x)
    {
        var coin = new GameObject(name).AddComponent<CoinPickup>();
        coin.isMassive = isMassive;
        coin.transform.position = new Vector3(x, 0, 0);
        new GameObject("Vis").transform.parent = coin.transform;
    }

    static ActionTimer.TimedAction Timed(float delay, UnityAction call)
    {
        var timed = new ActionTimer.TimedAction { delay = delay, action = new UnityEvent() };
        timed.action.AddListener(call);
        return timed;
    }

    public static string Do(string line)
    {
        // Splits into at most three parts, so everything after the second space stays whole: "type
        // userName a b" types "a b".
        var words = line.Split(' ', 3);
        switch (words[0])
        {
            case "type":
                // With no text, the field is emptied. An unknown object name makes Find return
                // null, and this line throws.
                GameObject.Find(words[1]).GetComponent<InputField>().text = words.Length > 2 ? words[2] : "";
                break;
            case "enter":
                // The key counts only in the first of the following frames, because each Step
                // clears keysDown at its end.
                Input.keysDown.Add(KeyCode.Return);
                break;
            case "click":
                foreach (var gameObject in Object.FindObjectsOfType<GameObject>())
                    gameObject.SendMessage(words[1]);
                break;
            case "mouse":
                Input.mousePosition = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0);
                break;
            case "touch":
                // The second word names the target and the optional third names the toucher,
                // Player by default; the target gets that object's Collider.
                GameObject.Find(words[1]).SendMessage("OnTriggerEnter", GameObject.Find(words.Length > 2 ? words[2] : "Player").GetComponent<Collider>());
                break;
            case "popup":
                GameObject.Find("Browser").GetComponent<Browser>().OpenNewWindow();
                break;
            case "wait":
                // Rounds seconds to whole frames, so wait 2 is 16 frames. MathF.Round sends halves
                // to even, so wait 0.0625 runs no frames at all. No extra frames follow a wait.
                Frames((int)MathF.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameTime));
                return Screen();
            default:
                return "unknown action: " + line;
        }
        Frames(4);
        return Screen();
    }

    /// <summary>
    /// A scene load asked for during a frame happens right after that frame. The remaining frames
    /// run in the new scene, and its Start calls come in the next Step.
    /// </summary>
    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            EngineLoop.Step(FrameTime);
            if (SceneManager.requestedScene is int index)
            {
                // Cleared before Load, so a load that throws is not retried on the next call.
                SceneManager.requestedScene = null;
                Load(levels[index]);
            }
        }
    }

    // Degrees about the up axis.
    public static float Spin(Transform transform) => (2 * MathF.Atan2(transform.rotation.y, transform.rotation.w) * 180 / MathF.PI + 360) % 360;

    /// <summary>
    /// Gives one line per live object, in creation order, adding only the parts that apply:
    /// position when it is not exactly zero, field and label text, spin, coins, Rigidbody, browser
    /// size and context.
    /// </summary>
    public static string Screen()
    {
        var lines = new List<string> { $"[scene {scene}]" };
        foreach (var gameObject in Object.FindObjectsOfType<GameObject>())
        {
            var line = "  " + gameObject.name;
            var transform = gameObject.transform;
            if (!transform.position.Equals(default(Vector3)))
                line += " at " + transform.position;
            if (gameObject.GetComponent<InputField>() is InputField field)
                line += $" field \"{field.text}\"" + (gameObject == EventSystem.current.currentSelectedGameObject ? " (selected)" : "");
            if (gameObject.GetComponent<Text>() is Text text)
                line += $" text \"{text.text}\"";
            if (gameObject.name == "Vis")
                line += $" spin {Spin(transform):0.#}°";
            if (gameObject.GetComponent<PlayerInventory>() is PlayerInventory inventory)
                line += " coins " + inventory.coins;
            if (gameObject.GetComponent<Rigidbody>() != null)
                line += " with a Rigidbody";
            if (gameObject.GetComponent<Browser>() is Browser browser)
                line += $" scale {transform.localScale.x} browser {browser.width}x{browser.height}";
            if (gameObject.GetComponent<RNR_User>()?.owvlabContext is { } context)
                line += $" context {context.marketUrl} {context.appGuid} {context.appKey} {context.account}";
            lines.Add(line);
        }
        return string.Join(Environment.NewLine, lines);
    }
}
