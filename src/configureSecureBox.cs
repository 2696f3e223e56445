using UnityEngine;


public class configureSecureBox : MonoBehaviour
{
    public Teleport[] borders;
    public bool m_IsTeleporting;
    public Vector3 m_ApparitionPoint;
    public bool m_IsStoping;
    public bool m_IsForcingToStand;
    public Vector3 m_NewOrientation;

    // Start is called before the first frame update
    void Start()
    {
        gameObject.transform.GetChild(0);
    
        if (m_IsTeleporting)
        {
            foreach (Teleport ineTp in borders)
            {
                ineTp.m_ApparitionPoint = m_ApparitionPoint;
                ineTp.m_IsTeleporting = m_IsTeleporting;
            }
        }

        
        if (m_IsStoping)
        {
            foreach (Teleport ineTp in borders)
            {
                ineTp.gameObject.GetComponent<Stoper>().m_IsStoping = m_IsStoping;
            }
        }





        if (m_IsForcingToStand)
        {
            foreach (Teleport ineTp in borders)
            {
                ineTp.gameObject.GetComponent<Stander>().m_IsForcingToStand = m_IsForcingToStand;
                ineTp.gameObject.GetComponent<Stander>().m_NewOrientation = m_NewOrientation;

            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
