/*
 * Plays Level1 by feeding input lines to Program.Play and checks what they produce in the player's
 * transform and rigidbody, the HUD texts, named scene objects, PlayerPrefs, the time scale and the
 * active scene. The constructor clears preferences and the quit flag and then calls Program.Start,
 * so each test begins from the same freshly loaded level. Parallel runs are turned off for the
 * assembly because the tests share static state such as Program.Player,
 * Object_Gatherer.ammoNumber, Time.timeScale and the active scene. A Play line is a count, one or
 * more inputs with optional values separated by commas, or "click" followed by a button name.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Chaque test part du Level1 de l'exemple, charge et pas encore demarre, et le joue par les lignes d'entree de l'exemple
public class GameTests
{
    public GameTests()
    {
        // Anything the run writes to standard error is thrown away.
        Console.SetError(TextWriter.Null);
        // J5 stores "sensX", and without this reset an inverted mouse would carry over into the
        // next test.
        PlayerPrefs.DeleteAll();
        Application.quitRequested = false;
        Program.Start();
    }

    /// <summary>
    /// These are evaluated on every access, so after a Retry or a level change they return the
    /// player that is current at that moment.
    /// </summary>
    static Transform Player => Program.Player.transform;
    static Rigidbody Body => Player.GetComponent<Rigidbody>();
    /// <summary>
    /// Roots are searched in order, each one depth-first. First throws InvalidOperationException if
    /// no root holds the name. Children are walked by index, so inactive objects such as a gathered
    /// Item1 are still found.
    /// </summary>
    static GameObject Find(string name) => SceneManager.GetActiveScene().GetRootGameObjects().Select(root => Find(root.transform, name)).First(found => found != null);
    static GameObject Find(Transform parent, string name) =>
        parent.name == name ? parent.gameObject : Enumerable.Range(0, parent.childCount).Select(i => Find(parent.GetChild(i), name)).FirstOrDefault(found => found != null);
    /// <summary>
    /// Transform.Find looks up a child of the player by name, so the HUD texts have to sit under
    /// the player.
    /// </summary>
    static string Hud(string label) => Player.Find(label).GetComponent<Text>().text;
    /// <summary>
    /// Vectors are compared by the length of their difference, with a strict less-than, so the
    /// default allows a distance of up to 0.01.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) => Assert.True((expected - actual).magnitude < tolerance, $"expected {expected}, got {actual}");

    [Fact]
    public void J1_WalkTurnAndTilt()
    {
        Program.Play("30 Vertical=1");
        Assert.True(Player.position.z > 1f);
        Assert.Equal(0f, Player.position.x, 3);
        Program.Play("18 Mouse X=1");
        // 18 calls with Mouse X=1 give 90 degrees, which is 5 degrees per call. J5 relies on the
        // same rate.
        Assert.Equal(90f, Player.eulerAngles.y, 1);
        float z = Player.position.z;
        Program.Play("30 Horizontal=1");
        // After the 90 degree turn the player's right points along -z, so Horizontal=1 now lowers
        // z.
        Assert.True(Player.position.z < z - 1f); // la droite du joueur tourne avec lui
        Program.Play("40 Mouse Y=1");
        // Pitch goes down by 5 degrees per call. 40 calls would make 200 degrees, but the value
        // stops at 271, which is -89 in local Euler angles.
        Assert.Equal(271f, Camera.main.transform.localEulerAngles.x, 1);
        Program.Play("Fire2");
        Assert.Equal(0f, Camera.main.transform.localEulerAngles.x, 1);
    }

    [Fact]
    public void J2_JumpAndLandWithSound()
    {
        Program.Play("Jump");
        Program.Play("10");
        Assert.True(Player.position.y > 1.5f);
        Assert.Equal("Jump", Player.GetComponent<AudioSource>().lastPlayed.name);
        Program.Play("80");
        // After landing the player rests again at y = 1, its starting height.
        Assert.Equal(1f, Player.position.y, 2);
        Assert.Equal("Land", Player.GetComponent<AudioSource>().lastPlayed.name);
    }

    static float Peak(string held)
    {
        // Jump is pressed once. Each of the 60 calls then plays the held line, where "1" holds
        // nothing and "Jump" keeps the button down, and the peak is the highest y seen.
        Program.Play("Jump");
        float peak = 0f;
        for (int i = 0; i < 60; i++)
        {
            Program.Play(held);
            peak = Math.Max(peak, Player.position.y);
        }
        return peak;
    }

    [Fact]
    public void JumpRules_HoldingJumpHalvesGravityAndNoJumpInTheAir()
    {
        Program.Play("Jump");
        Program.Play("20");
        Assert.True(Player.position.y > 2f);
        float falling = Body.velocity.y;
        Program.Play("Jump");
        // A second Jump while in the air must not push the body up, so its vertical speed keeps
        // dropping.
        Assert.True(Body.velocity.y < falling);
        // The 150 calls let the player land before the next measured jump.
        Program.Play("150");
        float tapped = Peak("1");
        Program.Play("150");
        // A held jump must peak more than 0.3 higher than a tapped one.
        Assert.True(Peak("Jump") > tapped + 0.3f);
    }

    [Fact]
    public void J3_WalkingIntoTheWallMakesItTheFloor()
    {
        // Walking right for 130 calls reaches the wall near x = 9. The player's up then becomes
        // -x, so the wall serves as floor.
        Program.Play("130 Horizontal=1");
        Program.Play("40");
        Near(new Vector3(-1f, 0f, 0f), Player.up);
        Assert.Equal(9f, Player.position.x, 1);
    }

    [Fact]
    public void J4_GravityZoneTurnsThePlayerAndABullet()
    {
        // Seven calls of Mouse X=-1 turn the player by -35 degrees before the throw.
        Program.Play("7 Mouse X=-1");
        Program.Play("DevKey");
        Program.Play("30 Fire1");
        Program.Play("20");
        // Inside the gravity zone the bullet's constant force points along +z with the usual 9.81
        // magnitude.
        Near(new Vector3(0f, 0f, 9.81f), Find("Bullet(Clone)").GetComponent<ConstantForce>().force);
        Program.Play("90 Vertical=1");
        Program.Play("30");
        Near(new Vector3(0f, 0f, -1f), Player.up);
        Program.Play("Retry");
        // After a Retry the player walks in diagonally without turning and still ends with up =
        // -z.
        Program.Play("100 Vertical=1, Horizontal=-1"); // sans tourner
        Program.Play("60");
        Near(new Vector3(0f, 0f, -1f), Player.up);
    }

    [Fact]
    public void J5_InvertedMouseIsKeptForTheNextLevelStart()
    {
        Program.Play("InverseX, InverseY");
        Program.Play("Mouse X=1, Mouse Y=1");
        // With both axes inverted, one call turns yaw by -5 degrees (355) and pitch by +5 degrees.
        Assert.Equal(355f, Player.eulerAngles.y, 1);
        Assert.Equal(5f, Camera.main.transform.localEulerAngles.x, 1);
        Assert.Equal(-1, PlayerPrefs.GetInt("sensX"));
        Program.Play("Pause");
        Program.Play("click Retry");
        Program.Play("Mouse X=1");
        // The level reloaded by Retry still applies the inverted yaw read from the saved
        // preference.
        Assert.Equal(355f, Player.eulerAngles.y, 1);
    }

    [Fact]
    public void J6_PauseMenuStopsTimeAndItsButtonsWork()
    {
        Program.Play("10");
        Program.Play("Pause");
        Assert.True(Find("PausePanel").activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Cursor.visible);
        Assert.Equal("00.22", Find("PauseTime").GetComponent<Text>().text);
        Program.Play("20 Vertical=1");
        // With the time scale at zero, 20 calls of walking leave the player at the start.
        Near(new Vector3(0f, 1f, 0f), Player.position);
        Program.Play("Pause");
        Assert.False(Find("PausePanel").activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Program.Play("1");
        Program.Play("Pause");
        Program.Play("click NextLvl");
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
        Program.Play("Pause");
        Program.Play("click NextLvl");
        // From Level2, NextLvl goes back to Level1.
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        Program.Play("30 Vertical=1");
        Program.Play("Pause");
        Program.Play("click Retry");
        Program.Play("1");
        Near(new Vector3(0f, 1f, 0f), Player.position);
        // One call after the reload must give a level clock of 0.02, so Retry restarted the clock.
        Assert.Equal(0.02f, Time.timeSinceLevelLoad, 3);
        Program.Play("Pause");
        Program.Play("click Quit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void J7_QuickLoadPutsBackThePlayerAndTheLevel()
    {
        // With nothing saved, Quick Load leaves the player where it starts.
        Program.Play("Quick Load"); // rien de sauve
        Near(new Vector3(0f, 1f, 0f), Player.position);
        Program.Play("60 Vertical=1");
        Program.Play("Mouse X=1");
        Program.Play("Quick Save");
        Vector3 position = Player.position, velocity = Body.velocity;
        Quaternion rotation = Player.rotation;
        Program.Play("Retry");
        Assert.True(Find("Item1").activeSelf);
        Program.Play("Quick Load");
        Near(position, Player.position);
        Near(velocity, Body.velocity);
        Assert.Equal(rotation.eulerAngles.y, Player.eulerAngles.y, 2);
        // Retry had made Item1 active again, and Quick Load has to hide it again because it was
        // gathered before the save.
        Assert.False(Find("Item1").activeSelf);
    }

    [Fact]
    public void QuickLoadRules_OtherLevelIsLoadedFirstAndAFallingPlatformFallsAgain()
    {
        // 125 calls to the left put the player on the falling platform, as in J12.
        Program.Play("125 Horizontal=-1");
        Program.Play("Quick Save");
        float platformY = Find("Platform").transform.position.y;
        Program.Play("Pause");
        Program.Play("click NextLvl");
        Program.Play("Quick Load");
        // The save was made in Level1, so loading from Level2 switches back to Level1 first.
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        Program.Play("1");
        Rigidbody platform = Find("Platform").GetComponent<Rigidbody>();
        // The platform comes back non-kinematic at its saved height and keeps falling, which the
        // check after 10 more calls confirms.
        Assert.False(platform.isKinematic);
        Assert.Equal(platformY, platform.transform.position.y, 2);
        Assert.True(Player.position.x < -10f);
        Assert.False(Find("PausePanel").activeSelf);
        Program.Play("10");
        Assert.True(platform.transform.position.y < platformY - 0.1f);
    }

    [Fact]
    public void J8_RetryRecentersCountsADeathAndTakesBackTheItems()
    {
        Program.Play("50 Vertical=1");
        Program.Play("Mouse X=1");
        int ammo = Object_Gatherer.ammoNumber;
        Assert.False(Find("Item1").activeSelf);
        Program.Play("Retry");
        Near(new Vector3(0f, 1f, 0f), Player.position);
        Near(Vector3.zero, Player.eulerAngles);
        // Retry takes back the ammo of the item gathered this round.
        Assert.Equal(ammo - 1, Object_Gatherer.ammoNumber);
        Assert.True(Find("Item1").activeSelf);
        Assert.Contains("This round : 1", Hud("DieCount"));
        Object_Gatherer.ammoNumber = 0;
        Program.Play("50 Vertical=1");
        // Two calls of Fire1 and one call of release throw the single gathered item.
        Program.Play("2 Fire1");
        Program.Play("1");
        Program.Play("Retry");
        // The thrown item is not subtracted again by Retry, so the count stays at 0 and does not
        // drop to -1.
        Assert.Equal(0, Object_Gatherer.ammoNumber); // l'objet lance n'est pas repris deux fois
    }

    [Fact]
    public void J9_OutOfBoundsRecentersAndPutsTheFallenPlatformBack()
    {
        Program.Play("125 Horizontal=-1");
        Program.Play("150");
        Near(new Vector3(0f, 1f, 0f), Player.position, 0.1f);
        Assert.StartsWith("Suicide Attempt : ", Hud("DieCount"));
        // The time uses the format "{0:00.00}", so 3.5 seconds reads "03.50".
        Assert.EndsWith("This round : 1\nTime : " + string.Format("{0:00.00}", Time.timeSinceLevelLoad), Hud("DieCount"));
        Assert.True(Find("Platform").GetComponent<Rigidbody>().isKinematic);
        // Going out of bounds puts the platform back, kinematic again, at its starting place (-13,
        // -1.5, 0).
        Near(new Vector3(-13f, -1.5f, 0f), Find("Platform").transform.position);
    }

    [Fact]
    public void J10_TouchingAnItemGathersIt()
    {
        Program.Play("1");
        int ammo = Object_Gatherer.ammoNumber;
        Program.Play("50 Vertical=1");
        Assert.False(Find("Item1").activeSelf);
        Assert.True(Find("Item2").activeSelf);
        Assert.Equal("Ammo : " + (ammo + 1), Hud("AmmoCount"));
    }

    [Fact]
    public void J11_ThrowIsFasterTheLongerFire1IsHeld()
    {
        Program.Play("DevKey");
        int ammo = Object_Gatherer.ammoNumber;
        Program.Play("10 Fire1");
        Program.Play("1");
        GameObject bullet = Find("Bullet(Clone)");
        // Holding Fire1 for 10 calls throws at speed 10. Outside the gravity zone the bullet's
        // force equals Physics.gravity.
        Assert.Equal(10f, bullet.GetComponent<Rigidbody>().velocity.magnitude, 2);
        Near(Physics.gravity, bullet.GetComponent<ConstantForce>().force);
        Program.Play("200 Fire1");
        Program.Play("1");
        // Find would return the first clone, so the newest bullet is taken as the last root
        // object. Holding for 200 calls gives 60 and not 200, so the speed does not grow in
        // proportion to how long Fire1 is held.
        Assert.Equal(60f, SceneManager.GetActiveScene().GetRootGameObjects().Last().GetComponent<Rigidbody>().velocity.magnitude, 2);
        Assert.Equal(ammo - 2, Object_Gatherer.ammoNumber);
    }

    [Fact]
    public void ThrowRules_NothingIsThrownAtZeroAmmo()
    {
        Program.Play("1");
        Object_Gatherer.ammoNumber = 0;
        Program.Play("5 Fire1");
        Program.Play("1");
        Assert.DoesNotContain(SceneManager.GetActiveScene().GetRootGameObjects(), o => o.name == "Bullet(Clone)");
        // With no ammo, no bullet is created and the count stays at 0 instead of going negative.
        Assert.Equal(0, Object_Gatherer.ammoNumber);
    }

    [Fact]
    public void J12_StandingOnThePlatformMakesItFall()
    {
        Program.Play("125 Horizontal=-1");
        Program.Play("10");
        GameObject platform = Find("Platform");
        Assert.False(platform.GetComponent<Rigidbody>().isKinematic);
        // ReactPlat sets the force to -up.normalized times the gravity magnitude. With up = (0, 1,
        // 0) and a magnitude of 9.81, that gives (0, -9.81, 0), which is Physics.gravity.
        Near(Physics.gravity, platform.GetComponent<ConstantForce>().force);
        // The platform starts at y = -1.5, so a y below -1.6 shows that it moved down.
        Assert.True(platform.transform.position.y < -1.6f);
    }

    [Fact]
    public void J13_GoalOpensTheEndMenu()
    {
        Program.Play("250 Vertical=1");
        Assert.True(Find("EndPanel").activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Cursor.visible);
        // The time scale is zero, so the level clock no longer moves and still matches the text
        // shown when the goal was reached.
        Assert.Equal(string.Format("{0:00.00}", Time.timeSinceLevelLoad), Find("EndTime").GetComponent<Text>().text);
        Program.Play("click NextLvl");
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EndMenuRules_NextLvlWrapsRetryReloadsQuitQuits()
    {
        Program.Play("Pause");
        Program.Play("click NextLvl");
        Program.Play("250 Vertical=1");
        Program.Play("click NextLvl");
        // Reaching the goal in Level2 and clicking NextLvl leads back to Level1.
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        Program.Play("250 Vertical=1");
        Program.Play("click Retry");
        Program.Play("1");
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        Near(new Vector3(0f, 1f, 0f), Player.position);
        Program.Play("250 Vertical=1");
        Program.Play("click Quit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void J14_FireworksStartWhenEntered()
    {
        Program.Play("150 Vertical=1");
        Assert.True(Find("Particles").activeSelf);
    }

    [Fact]
    public void J15_SafetyBoxBorderTeleportsStopsAndStands()
    {
        // After turning 90 degrees, walking right heads along -z into the edge of the safety box.
        Program.Play("18 Mouse X=1");
        Program.Play("120 Horizontal=1");
        Program.Play("30");
        // Teleport puts the player at (0, 1, -5), Stoper sets its velocity to zero and Stander
        // sets its Euler angles to zero. The wider tolerances allow for the 30 physics calls that
        // follow.
        Near(new Vector3(0f, 1f, -5f), Player.position, 0.05f);
        Near(Vector3.zero, Body.velocity, 0.2f);
        Near(Vector3.zero, Player.eulerAngles);
    }

    [Fact]
    public void SafetyBoxRules_BorderWhoseFlagIsOffLeavesThatAlone()
    {
        // With the stop flag turned off, the player's velocity has to pass through the edge
        // unchanged.
        Find("SecureBox").GetComponent<configureSecureBox>().m_IsStoping = false;
        Program.Play("120 Vertical=-1");
        Program.Play("12");
        Assert.True(Player.position.z > -6f);
        Assert.True(Body.velocity.magnitude > 1f);
    }

    [Fact]
    public void J16_EditorGizmosRunWithoutError()
    {
        Program.Play("1");
        // The gizmo methods are called by reflection, and the test passes as long as none of them
        // throws.
        MonoBehaviour[] scripts = { Player.GetComponent<AutoRecenter>(), Find("GravityZone").GetComponent<GravityChanger>(), Find("GizmoMesh").GetComponent<drawGizmo>() };
        foreach (MonoBehaviour script in scripts)
            foreach (string method in new[] { "OnDrawGizmos", "OnDrawGizmosSelected" })
                script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(script, null);
    }
}
