using UnityEngine;

/*
 * Bord de la boite de securite: remet l'objet qui entre dans l'orientation donnee
 */
public class Stander : MonoBehaviour
{
    public bool m_IsForcingToStand;
    public Vector3 m_NewOrientation;

    private void OnTriggerEnter(Collider other)
    {
        if (m_IsForcingToStand)
        {
            Debug.Log("Stand " + other.name + " " + m_NewOrientation);
            other.transform.eulerAngles = m_NewOrientation;
        }
    }
}
