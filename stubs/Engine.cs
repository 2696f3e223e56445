// Stand-in for the Unity player loop and its services (Time, Input, Cursor, Debug, Gizmos, PlayerPrefs,
// Application, SceneManager), written from the scripts' calls. The host registers the levels and plays frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invoke
        {
            public MonoBehaviour behaviour;
            public string method;
            public float next, rate;
        }

        internal static List<GameObject> s_Objects = new List<GameObject>();
        internal static List<Invoke> s_Invokes = new List<Invoke>();
        internal static bool s_Building;
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        // Un objet cree pendant qu'une scene est chargee en fait partie; avant, c'est un prefab
        internal static void Register(GameObject gameObject)
        {
            if (SceneManager.s_Active.buildIndex < 0)
                return;
            gameObject.m_InScene = true;
            s_Objects.Add(gameObject);
        }

        internal static List<T> Live<T>() where T : class
        {
            List<T> found = new List<T>();
            foreach (GameObject gameObject in s_Objects.ToArray())
                if (gameObject.activeInHierarchy)
                    foreach (Component component in gameObject.m_Components)
                        if (component is T match)
                            found.Add(match);
            return found;
        }

        internal static void Call(MonoBehaviour behaviour, string message, object argument = null)
        {
            Type type = behaviour.GetType();
            if (!s_Methods.TryGetValue((type, message), out MethodInfo method))
                s_Methods[(type, message)] = method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
                method.Invoke(behaviour, method.GetParameters().Length == 1 ? new[] { argument } : null);
        }

        // Envoie un message a tous les scripts d'un objet actif
        internal static void Send(GameObject gameObject, string message, object argument)
        {
            if (gameObject.activeInHierarchy && gameObject.m_InScene)
                foreach (MonoBehaviour behaviour in gameObject.m_Components.OfType<MonoBehaviour>().ToArray())
                    Call(behaviour, message, argument);
        }

        // Awake et OnEnable (ou OnDisable) pour l'objet et ses enfants qui changent d'etat
        internal static void Activate(GameObject gameObject, bool enable)
        {
            if (!gameObject.m_InScene || s_Building || !gameObject.activeSelf)
                return;
            foreach (MonoBehaviour behaviour in gameObject.m_Components.OfType<MonoBehaviour>().ToArray())
            {
                if (enable && !behaviour.m_Awoken)
                {
                    behaviour.m_Awoken = true;
                    Call(behaviour, "Awake");
                }
                if (behaviour.m_Awoken)
                    Call(behaviour, enable ? "OnEnable" : "OnDisable");
            }
            foreach (Transform child in gameObject.transform.m_Children.ToArray())
                Activate(child.gameObject, enable);
        }

        // Une image: Start, puis FixedUpdate et la physique (sauf si le temps est arrete), Update, les Invoke, le chargement demande
        public static void Frame()
        {
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
                if (!behaviour.m_Started && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.m_Started = true;
                    Call(behaviour, "Start");
                }
            // Every frame lasts exactly fixedDeltaTime times timeScale and runs at most one
            // FixedUpdate, unlike Unity, where frame time varies and a frame may run several
            // FixedUpdate steps or none.
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            Time.frameCount++;
            if (Time.timeScale > 0f)
            {
                Each("FixedUpdate");
                Physics.Step(Time.deltaTime);
            }
            Each("Update");
            foreach (Invoke invoke in s_Invokes.ToArray())
                while (invoke.next <= Time.time + 1e-4f && s_Invokes.Contains(invoke))
                {
                    invoke.next += invoke.rate;
                    Call(invoke.behaviour, invoke.method);
                }
            SceneManager.LoadPending();
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
                if (behaviour.m_Started && behaviour.gameObject.activeInHierarchy)
                    Call(behaviour, message);
        }
    }

    public static class Time
    {
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        public static float deltaTime, time, timeSinceLevelLoad;
        public static int frameCount;
    }

    // Ce que l'hote tient appuye et ce que lisent les axes pendant une image
    public static class Input
    {
        static HashSet<string> s_Held = new HashSet<string>(), s_HeldBefore = new HashSet<string>();
        static Dictionary<string, float> s_Axes = new Dictionary<string, float>();

        public static void SetFrame(IEnumerable<string> buttons, Dictionary<string, float> axes)
        {
            s_HeldBefore = s_Held;
            s_Held = new HashSet<string>(buttons);
            s_Axes = axes;
        }

        /// <summary>
        /// An unknown button reads as not held and an unknown axis reads as 0 here, unlike Unity,
        /// which throws an ArgumentException for names that are not set up in the Input Manager.
        /// </summary>
        public static bool GetButton(string buttonName) => s_Held.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => s_Held.Contains(buttonName) && !s_HeldBefore.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => !s_Held.Contains(buttonName) && s_HeldBefore.Contains(buttonName);
        /// <summary>
        /// The typed value comes back at once, with none of the smoothing that Unity's GetAxis
        /// applies to key input.
        /// </summary>
        public static float GetAxis(string axisName) => s_Axes.TryGetValue(axisName, out float value) ? value : 0f;
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Debug
    {
        /// <summary>
        /// Messages go to standard error here, and LogError only adds a prefix, unlike Unity, which
        /// sends them to its console and log.
        /// </summary>
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        /// <summary>
        /// These do nothing here, unlike Unity, where Break pauses the editor and the draw calls
        /// draw in the Scene view.
        /// </summary>
        public static void Break() { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 direction, Color color) { }
    }

    // Dessin de l'editeur: rien ici
    public static class Gizmos
    {
        public static Color color;
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawMesh(Mesh mesh) { }
        public static void DrawWireMesh(Mesh mesh) { }
    }

    public static class Application
    {
        public static bool quitRequested; // l'hote termine la partie

        /// <summary>
        /// This only sets the flag, unlike Unity, where Quit shuts the player down.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }

    // Valeurs gardees dans le fichier que l'hote nomme (en memoire sans fichier)
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
        static string s_Path;

        public static string path
        {
            set
            {
                s_Path = value;
                if (!File.Exists(value))
                    return;
                foreach (string[] line in File.ReadAllLines(value).Select(line => line.Split('\t')))
                    s_Values[line[0]] = line[1] == "int" ? int.Parse(line[2]) : line[1] == "float" ? float.Parse(line[2], CultureInfo.InvariantCulture) : line[2];
            }
        }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key) => s_Values.TryGetValue(key, out object value) && value is int i ? i : 0;
        public static float GetFloat(string key) => s_Values.TryGetValue(key, out object value) && value is float f ? f : 0f;
        public static string GetString(string key) => s_Values.TryGetValue(key, out object value) && value is string s ? s : "";
        public static bool HasKey(string key) => s_Values.ContainsKey(key);

        public static void DeleteAll()
        {
            s_Values.Clear();
            Save();
        }

        /// <summary>
        /// Each change is written to the file at once, unlike Unity, which writes on quit or on
        /// PlayerPrefs.Save.
        /// </summary>
        static void Set(string key, object value)
        {
            s_Values[key] = value;
            Save();
        }

        static void Save()
        {
            if (s_Path != null)
                File.WriteAllLines(s_Path, s_Values.Select(pair => pair.Key + "\t" + (pair.Value is int ? "int" : pair.Value is float ? "float" : "string") + "\t"
                    + Convert.ToString(pair.Value, CultureInfo.InvariantCulture)));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }

        public GameObject[] GetRootGameObjects() => Engine.s_Objects.FindAll(gameObject => gameObject.transform.parent == null).ToArray();
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> s_Scenes = new List<(string, Action)>();
        internal static Scene s_Active = new Scene { buildIndex = -1 };
        static int s_Pending = -1;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        // L'hote enregistre les niveaux dans l'ordre du build: leur nom et ce qui les construit
        public static void AddScene(string name, Action build) => s_Scenes.Add((name, build));

        public static int sceneCountInBuildSettings => s_Scenes.Count;
        public static Scene GetActiveScene() => s_Active;

        /// <summary>
        /// An index outside the list is not checked here and throws when LoadPending runs, unlike
        /// Unity, which logs an error.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => s_Pending = sceneBuildIndex;

        public static void LoadScene(string sceneName)
        {
            int index = s_Scenes.FindIndex(scene => scene.name == sceneName);
            if (index < 0)
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            else
                LoadScene(index);
        }

        // A la fin de l'image: l'ancienne scene s'en va, la nouvelle est construite, puis Awake et OnEnable
        internal static void LoadPending()
        {
            if (s_Pending < 0)
                return;
            int index = s_Pending;
            s_Pending = -1;
            GameObject[] old = Engine.s_Objects.ToArray();
            foreach (GameObject gameObject in old)
                if (gameObject.transform.parent == null && gameObject.activeInHierarchy)
                    Engine.Activate(gameObject, false);
            foreach (GameObject gameObject in old)
                foreach (MonoBehaviour behaviour in gameObject.m_Components.OfType<MonoBehaviour>())
                    if (behaviour.m_Awoken)
                        Engine.Call(behaviour, "OnDestroy");
            foreach (GameObject gameObject in old)
                gameObject.m_InScene = false;
            Engine.s_Objects.Clear();
            Engine.s_Invokes.Clear();
            Physics.s_Contacts.Clear();
            Physics.s_Triggers.Clear();

            s_Active = new Scene { name = s_Scenes[index].name, buildIndex = index };
            Time.timeSinceLevelLoad = 0f;
            Engine.s_Building = true;
            s_Scenes[index].build();
            Engine.s_Building = false;
            foreach (GameObject gameObject in Engine.s_Objects.ToArray())
                if (gameObject.transform.parent == null)
                    Engine.Activate(gameObject, true);
            sceneLoaded?.Invoke(s_Active, LoadSceneMode.Single);
        }
    }
}
