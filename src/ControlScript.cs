/*
 * Reads button presses each frame through CrossPlatformInputManager and forwards each one:
 * inversion and jumping go to the ChanginRigidBody on this object, throwing goes to its
 * Object_Gatherer, pause and quick save/load go to the assigned MenuPause, and reset goes to
 * Restart_Position. Start stores the instance for GetControl and locks and hides the cursor.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class ControlScript : MonoBehaviour
{

    float currentTimescale = 1.0f;
    public static ControlScript TheControl;
    public bool isPaused = false;
    public MenuPause menuPause;
    public ChanginRigidBody crb;



    // Start is called before the first frame update
    void Start()
    {
        // TheControl is only assigned here, so GetControl returns null until this Start has run.
        TheControl = this;
        // If this object has no ChanginRigidBody, crb stays null and the first inversion, jump or
        // fire press throws.
        crb = GetComponent<ChanginRigidBody>();

        // lock the cursor into the game window
        Cursor.lockState = CursorLockMode.Locked;
        // don't show the cursor
        Cursor.visible = false;
    }

    public static ControlScript GetControl()
    {
        return TheControl;
    }

    // Update is called once per frame
    void Update()
    {
        if (CrossPlatformInputManager.GetButtonDown("InverseX"))
        {
            crb.InverseX();
        }

        if (CrossPlatformInputManager.GetButtonDown("InverseY"))
        {
            crb.InverseY();
        }
        
        if (CrossPlatformInputManager.GetButtonDown("Pause"))
        {
            Debug.Log("dev fin");
            // Pause shows or hides the menu without touching isPaused, which only setPause
            // changes.
            menuPause.gameObject.SetActive(!menuPause.gameObject.active);
        }  


        if (CrossPlatformInputManager.GetButtonDown("Fire1"))
        {
            crb.GetComponent<Object_Gatherer>().PrepareThrow();
        }

        // PrepareThrow runs on press and Throw on release, so a throw needs both halves of one
        // click.
        if (CrossPlatformInputManager.GetButtonUp("Fire1"))
        {
            crb.GetComponent<Object_Gatherer>().Throw();
        }


        if (CrossPlatformInputManager.GetButtonDown("Jump"))
        {
            crb.TryJump();
        }

        if (CrossPlatformInputManager.GetButtonDown("Quick Save"))
        {
            menuPause.QuickSave();
        }
        if (CrossPlatformInputManager.GetButtonDown("Quick Load"))
        {
            menuPause.QuickLoad();
        }

        if (CrossPlatformInputManager.GetButtonDown("Retry"))
        {
            Restart_Position.RestartAll();
        }

        if (CrossPlatformInputManager.GetButtonDown("DevKey"))
        {
            // ammoNumber is static, so the ten rounds apply to every Object_Gatherer.
            Object_Gatherer.ammoNumber += 10;
        }
    }

    public void setPause()
    {
        isPaused = true;
    }
    private void OnGUI()
    {
        
    }
}
