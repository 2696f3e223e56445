/*
 * Collects tagged pickups into a static ammo count and throws bullets from the main camera.
 * Entering a GatherableItem trigger hides the item and adds one ammo. Restart takes back the ammo
 * from items still in the pickups list. PrepareThrow resets a charge that Update grows each frame,
 * and Throw spends one ammo to spawn a bullet whose speed depends on that charge.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class Object_Gatherer : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every instance and kept across scene loads; each instance's Start
    /// adds one to it.
    /// </summary>
    public static int ammoNumber = 0;

    [SerializeField]
    private UnityEngine.UI.Text ammoCountLabel;
    [SerializeField]
    private GameObject bullet;
    List<GameObject> pickups = new List<GameObject>();
    private float throwForce;

    void Start()
    {
        ammoNumber++;
        ammoCountLabel.text = "Ammo : " + ammoNumber.ToString();
    }

    // Update is called once per frame
    void Update()
    {
        #region devKey sleep
        if (CrossPlatformInputManager.GetButtonDown("DevKey"))
        {
            Debug.Log("-======ammoNumber " + ammoNumber);
        }
        #endregion

        throwForce += Time.deltaTime;
    }

    void OnTriggerEnter(Collider other)
    {
        
        if (other.gameObject.CompareTag("GatherableItem"))
        {
            // The list stops an item from counting twice if it triggers again.
            if (!pickups.Contains(other.gameObject))
            {
                pickups.Add(other.gameObject);
                other.gameObject.SetActive(false);
                ammoNumber++;
                Debug.Log("-----------ammoNumber " + ammoNumber);
                ammoCountLabel.text = "Ammo : " + ammoNumber.ToString();
            }
        }

    }

    public void Restart()
    {
        Debug.Log("Gatherer.Restart ");
        // Subtracts only items still listed, since Throw removes one entry per bullet.
        ammoNumber -= pickups.Count;
        pickups.Clear();

        Debug.Log("-----------ammoNumber " + ammoNumber);
        ammoCountLabel.text = "Ammo : " + ammoNumber.ToString();
    }

    public void PrepareThrow()
    {
        // The charge starts at 0.3 and grows by deltaTime each frame.
        throwForce = 0.3f;//0.3f du au Update
    }

    public void Throw()
    {
        if (ammoNumber > 0)
        {
            ammoNumber--;
            if (pickups.Count > 0)
                pickups.RemoveAt(pickups.Count - 1);
            ammoCountLabel.text = "Ammo : " + ammoNumber.ToString();

            // Clamped to 0..3 and then multiplied by 20: throwing 1.2 s after PrepareThrow gives
            // 1.5, or 30 units/s, and the maximum is 60.
            throwForce = Mathf.Clamp(throwForce, 0f, 3f);
            Debug.Log("dev Fire force" + throwForce);


            // Spawned one unit in front of the main camera, along its view direction.
            GameObject iBullet = Instantiate(bullet, Camera.main.transform.position + Camera.main.transform.rotation * Vector3.forward,
                Quaternion.identity);

            iBullet.GetComponent<Rigidbody>().velocity = Camera.main.transform.rotation * Vector3.forward * throwForce * 20;
            // The prefab's constant force is turned by this object's rotation, so it follows the
            // gatherer's orientation.
            iBullet.GetComponent<ConstantForce>().force = transform.rotation * iBullet.GetComponent<ConstantForce>().force;
        }
    }
}
