/*
 * Pauses the game and saves or restores a snapshot of the player and of every Restart_Position
 * object through PlayerPrefs. Enabling this component stops time and shows the elapsed level time,
 * and disabling it resumes. QuickSave writes the scene, the player's pose and velocity, and each
 * tracked object's pose, velocity and active state under keys suffixed with that object's
 * ToString. QuickLoad reads them back; when the saved scene is not the active one, it sets the
 * static isQuickLoading flag and loads that scene, whose MenuPause repeats QuickLoad in Update and
 * then hides the menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class MenuPause : MonoBehaviour
{

    public UnityEngine.UI.Text temps;

    [SerializeField]
    private GameObject menuPause;
    [SerializeField]
    private Rigidbody player;
    /// <summary>
    /// Static so it survives the scene load started by QuickLoad, letting the instance in the new
    /// scene see it.
    /// </summary>
    private static bool isQuickLoading = false;


    // Start is called before the first frame update
    void Start()
    {
        // During a quick load the menu is left as it is; Update hides it once the restore has run.
        if (!isQuickLoading)
        {
            menuPause.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

        // Runs the restore on the new scene's first Update, then clears the flag so it happens
        // only once.
        if (isQuickLoading)
        {
            QuickLoad();
            isQuickLoading = false;

            menuPause.SetActive(false);
        }
    }

    void OnDisable()
    {
        Cursor.visible = false;

        temps.text = "1234";
        // Time.timeScale is global and persists across scene loads, so it is reset here and before
        // each load below.
        Time.timeScale = 1.0f;
    }

    void OnEnable()
    {
        Cursor.visible = true;

        // At least two integer digits and two decimals: 7.456 s shows "07.46" and 123.4 s shows
        // "123.40".
        temps.text = string.Format("{0:00.00}", Time.timeSinceLevelLoad);
        // A zero time scale halts scaled time and physics steps while the menu is shown.
        Time.timeScale = 0.0f;
    }

    public void Retry()
    {
        Time.timeScale = 1.0f;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void QuickSave()
    {
        // Both index and name are saved, but QuickLoad compares and loads by name only.
        PlayerPrefs.SetInt("lvlId", SceneManager.GetActiveScene().buildIndex);
        PlayerPrefs.SetString("lvlName", SceneManager.GetActiveScene().name);

        PlayerPrefs.SetFloat("posX", player.transform.position.x);
        PlayerPrefs.SetFloat("posY", player.transform.position.y);
        PlayerPrefs.SetFloat("posZ", player.transform.position.z);

        // The rotation is stored as raw quaternion components and rebuilt with the x, y, z, w
        // constructor on load.
        PlayerPrefs.SetFloat("rotW", player.transform.rotation.w);
        PlayerPrefs.SetFloat("rotX", player.transform.rotation.x);
        PlayerPrefs.SetFloat("rotY", player.transform.rotation.y);
        PlayerPrefs.SetFloat("rotZ", player.transform.rotation.z);

        PlayerPrefs.SetFloat("velocityX", player.velocity.x);
        PlayerPrefs.SetFloat("velocityY", player.velocity.y);
        PlayerPrefs.SetFloat("velocityZ", player.velocity.z);

        List<Restart_Position> restartPositions = Restart_Position.GetList();

        Debug.Log("Save " + restartPositions.ToString());

        foreach (Restart_Position elem in restartPositions)
        {
            Debug.Log(elem.ToString());
            Debug.Log(elem.transform.position + "Pos");
            Debug.Log(elem.transform.rotation + "Rot");

            //position
            PlayerPrefs.SetFloat("PosX" + elem.ToString(), elem.transform.position.x);
            PlayerPrefs.SetFloat("PosY" + elem.ToString(), elem.transform.position.y);
            PlayerPrefs.SetFloat("PosZ" + elem.ToString(), elem.transform.position.z);

            //rotation
            PlayerPrefs.SetFloat("RotW" + elem.ToString(), elem.transform.rotation.w);
            PlayerPrefs.SetFloat("RotX" + elem.ToString(), elem.transform.rotation.x);
            PlayerPrefs.SetFloat("RotY" + elem.ToString(), elem.transform.rotation.y);
            PlayerPrefs.SetFloat("RotZ" + elem.ToString(), elem.transform.rotation.z);


            
            Rigidbody elem_rb = elem.GetComponent<Rigidbody>();
            

            // Velocity keys are written only for elements with a Rigidbody; QuickLoad checks for
            // VelX before reading them.
            if (elem_rb != null) //velocity
            {
                //velocity
                Debug.Log(elem_rb.velocity + "Vel");
                

                PlayerPrefs.SetFloat("VelX" + elem.ToString(), elem_rb.velocity.x);
                PlayerPrefs.SetFloat("VelY" + elem.ToString(), elem_rb.velocity.y);
                PlayerPrefs.SetFloat("VelZ" + elem.ToString(), elem_rb.velocity.z);
            }

            //active
            Debug.Log(elem.gameObject.activeSelf.ToString() + "Act");
            // bool.ToString gives "True" or "False", and QuickLoad compares against "True".
            PlayerPrefs.SetString("Act" + elem.ToString(), elem.gameObject.activeSelf.ToString());
        }
    }

    public void QuickLoad()
    {
        // If nothing has been saved yet, it returns without changing anything.
        if (!PlayerPrefs.HasKey("lvlName"))
            return;

        int lvlId = PlayerPrefs.GetInt("lvlId");
        string lvlName = PlayerPrefs.GetString("lvlName");

        float posX = PlayerPrefs.GetFloat("posX");
        float posY = PlayerPrefs.GetFloat("posY");
        float posZ = PlayerPrefs.GetFloat("posZ");

        float rotW = PlayerPrefs.GetFloat("rotW");
        float rotX = PlayerPrefs.GetFloat("rotX");
        float rotY = PlayerPrefs.GetFloat("rotY");
        float rotZ = PlayerPrefs.GetFloat("rotZ");

        float velocityX = PlayerPrefs.GetFloat("velocityX");
        float velocityY = PlayerPrefs.GetFloat("velocityY");
        float velocityZ = PlayerPrefs.GetFloat("velocityZ");
        



        // LoadScene takes effect on the next frame, so the lines below still apply the values to
        // the current scene's objects; the new scene redoes the restore through the static flag.
        if (SceneManager.GetActiveScene().name != lvlName)
        {
            isQuickLoading = true;
            Debug.Log("Load lvl : " + lvlName);
            SceneManager.LoadScene(lvlName);
        }
        player.transform.rotation = new Quaternion(rotX, rotY, rotZ, rotW);
        player.velocity = new Vector3(velocityX, velocityY, velocityZ);
        player.transform.position = new Vector3(posX, posY, posZ);


        List<Restart_Position> restartPositions = Restart_Position.GetList();
        Rigidbody elem_rb;
        Vector3 tempVelocity = new Vector3();

        Debug.Log("Load " + restartPositions.ToString());

        foreach (Restart_Position elem in restartPositions)
        {
            Debug.Log(elem.ToString() + "---------------");


            elem_rb = elem.GetComponent<Rigidbody>();

            if (PlayerPrefs.HasKey("VelX" + elem.ToString()) && elem_rb != null) //velocity
            {
                tempVelocity.Set(PlayerPrefs.GetFloat("VelX" + elem.ToString()), 
                    PlayerPrefs.GetFloat("VelY" + elem.ToString()), 
                    PlayerPrefs.GetFloat("VelZ" + elem.ToString()));


                Debug.Log(elem_rb.velocity + "Vel");
                Debug.Log("New Vel" + tempVelocity);

                // Threshold on magnitude: a saved (0,-2,0) exceeds 0.01 and calls StartFalling
                // with (0,2,0), while (0,0.005,0) skips it. The velocity is assigned in both
                // cases.
                if (Vector3.Distance(tempVelocity, Vector3.zero) > 0.01f)
                {
                    ReactPlat rp = elem.GetComponent<ReactPlat>();

                    if (rp != null)
                    {
                        rp.StartFalling(-tempVelocity);
                    }
                }


                Debug.Log(elem_rb.velocity + "Vel");
                // Assigned after StartFalling, so this saved value replaces whatever velocity that
                // call leaves on the body.
                elem_rb.velocity = tempVelocity;
                Debug.Log(elem_rb.velocity + "ReVel");
            }



            
            Debug.Log(elem.transform.position + "Pos");
            Debug.Log(elem.transform.rotation + "Rot");

            //position
            Debug.Log("New Pos" + PlayerPrefs.GetFloat("PosX" + elem.ToString()) + "," + PlayerPrefs.GetFloat("PosY" + elem.ToString()) + ","
                + PlayerPrefs.GetFloat("PosZ" + elem.ToString()));
            Debug.Log(elem.transform.rotation + "Rot");
            // Missing keys read as 0, so an element that had no saved entry is moved to the
            // origin.
            elem.transform.position = new Vector3(PlayerPrefs.GetFloat("PosX" + elem.ToString()), PlayerPrefs.GetFloat("PosY" + elem.ToString()), PlayerPrefs.GetFloat("PosZ" + elem.ToString()));
            Debug.Log(elem.transform.position + "RePos");
            //rotation
            Debug.Log("New Rot" + PlayerPrefs.GetFloat("RotX" + elem.ToString())  + "," + PlayerPrefs.GetFloat("RotY" + elem.ToString()) + "," +
                PlayerPrefs.GetFloat("RotZ" + elem.ToString()) + "," + PlayerPrefs.GetFloat("RotW" + elem.ToString()));
            
            elem.transform.rotation = new Quaternion(PlayerPrefs.GetFloat("RotX" + elem.ToString()), PlayerPrefs.GetFloat("RotY" + elem.ToString()), 
                PlayerPrefs.GetFloat("RotZ" + elem.ToString()), PlayerPrefs.GetFloat("RotW" + elem.ToString()));

        

            
            
            //active
            if (PlayerPrefs.GetString("Act" + elem.ToString()) == "True")
            {
                elem.gameObject.SetActive(true);
            }
            else
            {
                // A missing Act key reads as an empty string, which fails the "True" test, so such
                // elements end up inactive.
                elem.gameObject.SetActive(false);
            }
        }

    }

    public void Quit()
    {
        Debug.Log("Quit");
        Application.Quit();
    }

    public void NextLvl()
    {
        // Restores time before loading, as Retry does; the modulo wraps, so with 4 scenes, index 3
        // loads index 0.
        Time.timeScale = 1.0f;
        int nb_scene = SceneManager.sceneCountInBuildSettings;
        SceneManager.LoadScene((SceneManager.GetActiveScene().buildIndex + 1) % nb_scene);
    }
}
