using UnityEngine;

/*
 * Bord de la boite de securite: met l'objet qui entre au point d'apparition
 */
public class Teleport : MonoBehaviour
{
    public Vector3 m_ApparitionPoint;
    public bool m_IsTeleporting;

    private void OnTriggerEnter(Collider other)
    {
        if (m_IsTeleporting)
        {
            Debug.Log("Teleport " + other.name + " " + m_ApparitionPoint);
            other.transform.position = m_ApparitionPoint;
        }
    }
}
