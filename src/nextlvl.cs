using UnityEngine;
using UnityEngine.SceneManagement;

public class nextlvl : MonoBehaviour
{

    public GameObject FinNiveau;

    int nb_scene;
    // Start is called before the first frame update
    void Start()
    {
        FinNiveau = GameObject.FindGameObjectsWithTag("Player")[0];
        FinNiveau = FinNiveau.GetComponentInChildren<MenuFinNiveau>(true).gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ChangeScene()
    {
        nb_scene = SceneManager.sceneCountInBuildSettings;

        SceneManager.LoadScene((SceneManager.GetActiveScene().buildIndex + 1) % nb_scene);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            Cursor.visible = true;
            FinNiveau.SetActive(true);

            //on switch les lvls dans menufinlvl
        }
    }
}
