using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;

public class FinNiveau : MonoBehaviour
{

    int nb_scene;

    // Start is called before the first frame update
    void Start()
    {
        // Cached once in Start; NextLvl divides by it, so a count of zero would make the modulo
        // throw.
        nb_scene = SceneManager.sceneCountInBuildSettings;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnEnable()
    {

    }


    public void NextLvl()
    {
        //prochain lvl, modulo : apres le dernier recommence au premier
        Debug.Log("NextLvl");
        // With 5 scenes in the build, index 4 gives (4+1)%5 = 0.
        SceneManager.LoadScene((SceneManager.GetActiveScene().buildIndex + 1) % nb_scene);
    }

    public void Retry()
    {
        Debug.Log("Retry");
        //on recharge la scene actuelle
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void Quit()
    {
        Debug.Log("Quit");
        Application.Quit();
    }
}
