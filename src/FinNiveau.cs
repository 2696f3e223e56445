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
        //pas de prochain lvl donc recommence la scene actuelle
        Debug.Log("NextLvl");
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void Retry()
    {
        Debug.Log("Retry");
        //on recharge la scene var modulo
        SceneManager.LoadScene((SceneManager.GetActiveScene().buildIndex + 1) % nb_scene);
    }

    public void Quit()
    {
        Debug.Log("Quit");
        Application.Quit();
    }
}
