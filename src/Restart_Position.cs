/*
 * Returns objects to the state they had when they woke. In Awake, each instance records its
 * position, rotation, active flag and, if it has a Rigidbody, its kinematic flag, then joins a
 * static list that is shared across scenes. OnDestroy removes it from that list. RestartAll walks
 * the list, restores those values and zeroes velocity.
 */
using System.Collections.Generic;
using UnityEngine;

/*
 * Remet l'objet comme au debut du niveau (position, rotation, actif, cinematique)
 */
public class Restart_Position : MonoBehaviour
{
    /// <summary>
    /// GetList hands out this same list, so any change a caller makes affects RestartAll.
    /// </summary>
    private static List<Restart_Position> restartPositions = new List<Restart_Position>();

    private Vector3 m_StartPosition;
    private Quaternion m_StartRotation;
    private bool m_StartActive;
    private bool m_StartKinematic;

    void Awake()
    {
        m_StartPosition = transform.position;
        m_StartRotation = transform.rotation;
        m_StartActive = gameObject.activeSelf;
        Rigidbody rb = GetComponent<Rigidbody>();
        // Without a Rigidbody, m_StartKinematic stays false and RestartAll skips the body.
        if (rb != null)
            m_StartKinematic = rb.isKinematic;
        restartPositions.Add(this);
    }

    void OnDestroy()
    {
        restartPositions.Remove(this);
    }

    public static List<Restart_Position> GetList()
    {
        return restartPositions;
    }

    public static void RestartAll()
    {
        foreach (Restart_Position elem in restartPositions)
        {
            Debug.Log("Restart " + elem.ToString());
            elem.transform.position = elem.m_StartPosition;
            elem.transform.rotation = elem.m_StartRotation;
            elem.gameObject.SetActive(elem.m_StartActive);

            Rigidbody rb = elem.GetComponent<Rigidbody>();
            if (rb != null)
            {
                rb.isKinematic = elem.m_StartKinematic;
                rb.velocity = Vector3.zero;
            }
        }
    }
}
