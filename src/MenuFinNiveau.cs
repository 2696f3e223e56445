/*
 * Acts as the end-of-level menu: enabling it shows the cursor, writes the level time into temps
 * and freezes time, and disabling it undoes this.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;

public class MenuFinNiveau : MonoBehaviour
{

    public Text temps;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnDisable()
    {
        Cursor.visible = false;

        temps.text = "1234";
        Time.timeScale = 1.0f;
    }

    void OnEnable()
    {
        Cursor.visible = true;

        // For example, 7.456 seconds is shown as "07.46".
        temps.text = string.Format("{0:00.00}", Time.timeSinceLevelLoad);
        Time.timeScale = 0.0f;
    }

    public void Retry()
    {
        // Time stays frozen while the menu is shown, so it is restored before loading.
        Time.timeScale = 1.0f;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    
    public void NextLvl()
    {
        Time.timeScale = 1.0f;
        int nb_scene = SceneManager.sceneCountInBuildSettings;
        // With 3 scenes, index 2 wraps to (2+1)%3 = 0.
        SceneManager.LoadScene((SceneManager.GetActiveScene().buildIndex + 1) % nb_scene);
    }

    public void Quit()
    {
        Debug.Log("Quit");
        Application.Quit();
    }
}
