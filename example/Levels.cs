/*
 * Builds both levels in code and registers them as the scene list, but only when no scene is
 * registered yet. Register makes the bullet template once and adds Level1 and Level2, both bound
 * to Build, which runs on each load of either level. Build places every object through Node and
 * Box and wires script fields, going through Set where a field is private. It also hides the end
 * panel and the fireworks particles. Program later looks up the DieCount and AmmoCount labels by
 * these same names.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/*
 * Les niveaux, construits comme leur scene les tient (Level1 et Level2 ont la meme disposition).
 * Le joueur part de (0, 1, 0) face a +Z. Devant lui (x = 0): deux objets a ramasser (z = 3 et 5), le feu d'artifice (z = 9),
 * l'arrivee (z = 14). A droite (+X): le mur (x = 10 a 12). A gauche (-X): la plateforme qui tombe, un metre plus bas
 * (x = -16 a -10), au-dessus d'un puits hors limites (fond a y = -20). Devant a gauche: la zone de gravite (x = -8 a -4, z = 6 a 10).
 * Le sol va de x = -10 a 10 et de z = -10 a 20; les bords de la boite de securite l'entourent.
 */
public static class Levels
{
    static GameObject s_Bullet;

    public static void Register()
    {
        // A non-zero count means the levels are already registered, so a second call adds no
        // duplicate scenes and keeps the first bullet.
        if (SceneManager.sceneCountInBuildSettings > 0)
            return;
        // Le prefab de la balle, hors de toute scene
        s_Bullet = Box("Bullet", Vector3.zero, new Vector3(0.2f, 0.2f, 0.2f));
        s_Bullet.AddComponent<Rigidbody>();
        s_Bullet.AddComponent<ConstantForce>().force = Physics.gravity;
        // Registration order gives Level1 build index 0 and Level2 index 1, and because both share
        // Build the two levels come out identical.
        SceneManager.AddScene("Level1", Build);
        SceneManager.AddScene("Level2", Build);
    }

    static void Build()
    {
        // Box centres on position and scales by size, so each extent is centre ± scale/2: this
        // ground spans y -1 to 0.
        Box("Ground", new Vector3(0f, -0.5f, 5f), new Vector3(20f, 1f, 30f));
        Box("Wall", new Vector3(11f, 5f, 5f), new Vector3(2f, 10f, 30f));
        Box("PitFloor", new Vector3(-13f, -20.5f, 0f), new Vector3(6f, 1f, 6f));
        // A width of 5.8 gives x -15.9 to -10.1, which leaves 0.1 between the platform and the
        // ground edge; its top sits at y = -1.
        GameObject platform = Box("Platform", new Vector3(-13f, -1.5f, 0f), new Vector3(5.8f, 1f, 6f), false, "WeightReact");
        // Kinematic so it hangs until ReactPlat.StartFalling clears the flag and sets the zero
        // ConstantForce; Restart_Position records the flag so a restart hangs it again.
        platform.AddComponent<Rigidbody>().isKinematic = true;
        platform.AddComponent<ConstantForce>();
        platform.AddComponent<ReactPlat>();
        platform.AddComponent<Restart_Position>();

        GameObject player = Node("Player", new Vector3(0f, 1f, 0f), null, "Player");
        player.transform.localScale = new Vector3(1f, 2f, 1f);
        player.AddComponent<Rigidbody>().drag = 2f;
        player.AddComponent<CapsuleCollider>();
        player.AddComponent<AudioSource>();
        Camera cam = Node("Camera", new Vector3(0f, 0.8f, 0f), player.transform, "MainCamera").AddComponent<Camera>();
        ChanginRigidBody crb = player.AddComponent<ChanginRigidBody>();
        crb.cam = cam;
        crb.walkSpeed = 15f;
        crb.rotationSpeed = 5f;
        crb.jumpSpeed = new Vector3(0f, 400f, 0f);
        crb.m_PlaneChangeSpeed = 0.5f;
        Set(crb, "m_JumpSound", new AudioClip { name = "Jump" });
        Set(crb, "m_LandSound", new AudioClip { name = "Land" });
        ControlScript control = player.AddComponent<ControlScript>();
        AutoRecenter recenter = player.AddComponent<AutoRecenter>();
        recenter.m_checkTime = 1f;
        recenter.m_MinY = -5f;
        recenter.m_PositionToRecenterTo = new Vector3(0f, 1f, 0f);
        // State in Program finds these labels with player.Find by name; if a label is renamed,
        // Find returns null there.
        Set(recenter, "dieCountLabel", Label("DieCount", player.transform));
        Object_Gatherer gatherer = player.AddComponent<Object_Gatherer>();
        Set(gatherer, "ammoCountLabel", Label("AmmoCount", player.transform));
        Set(gatherer, "bullet", s_Bullet);

        GameObject pausePanel = Node("PausePanel", Vector3.zero, player.transform);
        MenuPause menuPause = pausePanel.AddComponent<MenuPause>();
        menuPause.temps = Label("PauseTime", pausePanel.transform);
        // The panel is the very object holding MenuPause, so hiding it also hides the menu from
        // OpenMenu's search, which sees only active objects.
        Set(menuPause, "menuPause", pausePanel);
        Set(menuPause, "player", player.GetComponent<Rigidbody>());
        control.menuPause = menuPause;
        GameObject endPanel = Node("EndPanel", Vector3.zero, player.transform);
        endPanel.AddComponent<MenuFinNiveau>().temps = Label("EndTime", endPanel.transform);
        // OpenMenu finds MenuFinNiveau only once this panel is shown, and from then on prefers it
        // over the pause menu.
        endPanel.SetActive(false);

        // i = 0 and 1 put Item1 at z = 3 and Item2 at z = 5; Restart_Position lets a restart set
        // them active again.
        for (int i = 0; i < 2; i++)
            Box("Item" + (i + 1), new Vector3(0f, 1f, 3f + 2f * i), new Vector3(0.5f, 0.5f, 0.5f), true, "GatherableItem").AddComponent<Restart_Position>();

        GravityChanger zone = Box("GravityZone", new Vector3(-6f, 2f, 8f), new Vector3(4f, 4f, 4f), true).AddComponent<GravityChanger>();
        // A -90 degree turn about X carries (0, 1, 0) to (0, 0, -1), and +90 carries it back,
        // which matches the two angles below.
        zone.m_Axe_Up1 = Vector3.up;
        zone.m_Axe_Up2 = new Vector3(0f, 0f, -1f);
        zone.m_Angle_12 = new Vector3(-90f, 0f, 0f);
        zone.m_Angle_21 = new Vector3(90f, 0f, 0f);
        zone.m_ChangeTime = 0.5f;

        Box("Goal", new Vector3(0f, 1f, 14f), new Vector3(2f, 2f, 2f), true).AddComponent<nextlvl>();
        GameObject fireworks = Box("Fireworks", new Vector3(0f, 1f, 9f), new Vector3(2f, 2f, 1f), true);
        GameObject particles = Node("Particles", new Vector3(0f, 3f, 0f), fireworks.transform);
        fireworks.AddComponent<FeuDArtifice>().boom = particles.AddComponent<ParticleSystem>();
        particles.SetActive(false);

        configureSecureBox secureBox = Node("SecureBox", Vector3.zero).AddComponent<configureSecureBox>();
        // Vectors come in pairs of centre then size: Border1 is a slab at y -41 to -39 under the
        // pit, Border2 and Border3 are walls at x ±25, and Border4 and Border5 close z at -12 and
        // 23.
        Vector3[] borders = { new Vector3(0f, -40f, 5f), new Vector3(100f, 2f, 100f), new Vector3(-25f, 0f, 5f), new Vector3(2f, 80f, 100f),
            new Vector3(25f, 0f, 5f), new Vector3(2f, 80f, 100f), new Vector3(0f, 0f, -12f), new Vector3(100f, 80f, 2f), new Vector3(0f, 0f, 23f), new Vector3(100f, 80f, 2f) };
        secureBox.borders = new Teleport[borders.Length / 2];
        for (int i = 0; i < secureBox.borders.Length; i++)
        {
            GameObject border = Box("Border" + (i + 1), borders[2 * i], borders[2 * i + 1], true, "Untagged", secureBox.transform);
            border.AddComponent<Stoper>();
            border.AddComponent<Stander>();
            // Only the Teleport of each border is kept in borders; the flags and point below go on
            // configureSecureBox, and Build sets no field on the Stoper, Stander or Teleport
            // themselves.
            secureBox.borders[i] = border.AddComponent<Teleport>();
        }
        secureBox.m_IsTeleporting = true;
        secureBox.m_ApparitionPoint = new Vector3(0f, 1f, -5f);
        secureBox.m_IsStoping = true;
        secureBox.m_IsForcingToStand = true;

        GameObject gizmo = Node("GizmoMesh", new Vector3(6f, 0.5f, -6f));
        gizmo.AddComponent<drawGizmo>().mycollider = gizmo.AddComponent<MeshCollider>();
        gizmo.GetComponent<MeshCollider>().sharedMesh = new Mesh();
    }

    static GameObject Node(string name, Vector3 position, Transform parent = null, string tag = "Untagged")
    {
        GameObject gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.parent = parent;
        gameObject.transform.localPosition = position;
        return gameObject;
    }

    static GameObject Box(string name, Vector3 position, Vector3 scale, bool trigger = false, string tag = "Untagged", Transform parent = null)
    {
        GameObject gameObject = Node(name, position, parent, tag);
        gameObject.transform.localScale = scale;
        gameObject.AddComponent<BoxCollider>().isTrigger = trigger;
        return gameObject;
    }

    static Text Label(string name, Transform parent)
    {
        return Node(name, Vector3.zero, parent).AddComponent<Text>();
    }

    // Comme le fichier de scene: les champs, prives ou publics
    static void Set(object target, string field, object value)
    {
        // GetField gives null for a name the type itself does not declare, inherited private
        // fields included, and SetValue then throws NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
