using UnityEngine;

/*
 * Plateforme qui tombe a l'oppose du haut donne quand on se tient dessus
 */
public class ReactPlat : MonoBehaviour
{
    public void StartFalling(Vector3 p_Up)
    {
        Rigidbody rb = GetComponent<Rigidbody>();
        if (!rb.isKinematic) //Deja en train de tomber
            return;

        rb.isKinematic = false;
        GetComponent<ConstantForce>().force = -p_Up.normalized * Physics.gravity.magnitude;
        Debug.Log("StartFalling " + GetComponent<ConstantForce>().force);
    }
}
