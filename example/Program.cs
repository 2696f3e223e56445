/*
 * Plays the game from typed lines. Main hands each line to Play, which parses it into a frame
 * count, held buttons and axis values, steps Engine that many frames and then prints State. Start
 * registers the levels, subscribes Remember to scene loads and plays one frame so that level 0
 * gets built. Remember snapshots every level object's active flag and position after each load,
 * and State reports the player, the HUD, the open menu and the objects that differ from that
 * snapshot.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/*
 * Le lecteur Unity: charge les niveaux et joue les images depuis l'entree tapee.
 * Une ligne: "N INPUT, INPUT, ..." (N images avec ces boutons tenus et ces axes, "Vertical=1"), "N" (images sans rien),
 * "click NOM" (le bouton du menu ouvert: Retry, NextLvl, Quit); les lignes en # sont sautees.
 */
public static class Program
{
    static Dictionary<GameObject, (bool active, Vector3 position)> s_LevelStart = new Dictionary<GameObject, (bool, Vector3)>();

    public static void Main()
    {
        PlayerPrefs.path = "PlayerPrefs.txt";
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
                continue;
            Play(line);
            Console.WriteLine(State());
            if (Application.quitRequested)
            {
                Console.WriteLine("The game quit.");
                return;
            }
        }
    }

    // Charge le premier niveau (a la fin d'une image, comme tout chargement)
    public static void Start()
    {
        Levels.Register();
        // Removing first keeps Remember subscribed only once if Start runs again.
        SceneManager.sceneLoaded -= Remember;
        SceneManager.sceneLoaded += Remember;
        SceneManager.LoadScene(0);
        // Loads happen at the end of a frame, so this one frame builds Level1 before any input is
        // read.
        Play("1");
    }

    public static void Play(string line)
    {
        if (line.StartsWith("click "))
        {
            MonoBehaviour menu = OpenMenu();
            // With no open menu, or no public method of that name, nothing is called; one frame is
            // played either way.
            menu?.GetType().GetMethod(line.Substring(6).Trim())?.Invoke(menu, null);
            line = "1";
        }
        // "30 Vertical=1, Jump" plays 30 frames with Vertical at 1 and Jump held; "Jump" is not a
        // number, so it plays one frame with the whole line as input; "5" plays five empty frames.
        string[] words = line.Split(' ', 2);
        if (int.TryParse(words[0], out int frames))
            line = words.Length > 1 ? words[1] : "";
        else
            frames = 1;
        List<string> buttons = new List<string>();
        Dictionary<string, float> axes = new Dictionary<string, float>();
        foreach (string input in line.Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries))
        {
            string[] parts = input.Split('=');
            // Exactly one "=" makes an axis; any other text is taken as a button name. A value
            // that is not a number makes float.Parse throw.
            if (parts.Length == 2)
                axes[parts[0].Trim()] = float.Parse(parts[1], CultureInfo.InvariantCulture);
            else
                buttons.Add(input);
        }
        for (int i = 0; i < frames && !Application.quitRequested; i++)
        {
            // The same buttons are set on each frame, so GetButtonDown fires only in the line's
            // first frame, and only if the frame before did not hold that button.
            Input.SetFrame(buttons, axes);
            Engine.Frame();
        }
    }

    public static GameObject Player => GameObject.FindGameObjectsWithTag("Player")[0];

    static MonoBehaviour OpenMenu()
    {
        // The cast gives both sides one type for ??. The end menu wins, and inactive panels count
        // as closed.
        return (MonoBehaviour)Player.GetComponentInChildren<MenuFinNiveau>(false) ?? Player.GetComponentInChildren<MenuPause>(false);
    }

    public static string State()
    {
        Transform player = Player.transform;
        // Angles arrive in the range 0 to 360; anything past 180 prints as negative, so 350 shows
        // as -10.0.
        float tilt = player.GetComponentInChildren<Camera>(false).transform.localEulerAngles.x;
        MonoBehaviour menu = OpenMenu();
        string menuText = menu is MenuPause pause ? "pause " + pause.temps.text : menu is MenuFinNiveau end ? "end " + end.temps.text : "none";
        AudioClip sound = player.GetComponent<AudioSource>().lastPlayed;
        List<string> changes = new List<string>();
        foreach (GameObject gameObject in Objects())
        {
            // Each object reports at most one change, the first that matches; moves count only for
            // objects with a Rigidbody, and Vector3 == ignores tiny differences.
            if (!s_LevelStart.TryGetValue(gameObject, out var start))
                changes.Add("new " + gameObject.name + " at " + gameObject.transform.position);
            else if (start.active != gameObject.activeSelf)
                changes.Add((gameObject.activeSelf ? "shown " : "hidden ") + gameObject.name);
            else if (gameObject.GetComponent<Rigidbody>() != null && start.position != gameObject.transform.position)
                changes.Add(gameObject.name + " at " + gameObject.transform.position);
        }
        return string.Format(CultureInfo.InvariantCulture,
            "{0} time {1:00.00} | pos {2} up {3} turn {4} tilt {5:0.0} vel {6} | HUD {7} / {8} | menu {9} | timeScale {10} cursor {11} sound {12} | changes: {13}",
            SceneManager.GetActiveScene().name, Time.timeSinceLevelLoad, player.position, player.up, player.eulerAngles, tilt > 180f ? tilt - 360f : tilt,
            player.GetComponent<Rigidbody>().velocity, player.Find("DieCount").GetComponent<Text>().text.Replace("\n", ", "),
            player.Find("AmmoCount").GetComponent<Text>().text, menuText, Time.timeScale, Cursor.visible ? "shown" : "hidden",
            sound == null ? "none" : sound.name, changes.Count == 0 ? "none" : string.Join(", ", changes));
    }

    // Les objets du niveau, sauf le joueur et ce qu'il porte
    static IEnumerable<GameObject> Objects()
    {
        IEnumerable<GameObject> Below(Transform parent) => Enumerable.Range(0, parent.childCount).SelectMany(i => Below(parent.GetChild(i))).Prepend(parent.gameObject);
        // Only root objects are tested for the Player tag, so the player's camera, labels and
        // panels are left out along with it.
        return SceneManager.GetActiveScene().GetRootGameObjects().Where(root => !root.CompareTag("Player")).SelectMany(root => Below(root.transform));
    }

    static void Remember(Scene scene, LoadSceneMode mode)
    {
        s_LevelStart = Objects().ToDictionary(gameObject => gameObject, gameObject => (gameObject.activeSelf, gameObject.transform.position));
    }
}
