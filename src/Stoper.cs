using UnityEngine;

/*
 * Bord de la boite de securite: arrete l'objet qui entre
 */
public class Stoper : MonoBehaviour
{
    public bool m_IsStoping;

    private void OnTriggerEnter(Collider other)
    {
        if (m_IsStoping)
        {
            Debug.Log("Stop " + other.name);
            other.GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
    }
}
