using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/* 
 * Auto recenter the character when the character pessit to be to far away
 */
public class AutoRecenter : MonoBehaviour {
    #region External_var
    //Auto recenter when the player fall/pass to far away
    public float m_checkTime = 5.0f; //Time in seconde
    #region Limit
    public float m_MaxX = 10000; //maximum X
    public float m_MaxY = 10000; //maximum Y
    public float m_MaxZ = 10000; //maximum Z
    public float m_MinX = -10000; //mninimum X
    public float m_MinY = -10000; //mninimum Y
    public float m_MinZ = -10000; //mninimum Z
    #endregion
    
    [SerializeField] private Text dieCountLabel;
    private static int dieCount;
    private int localDieCount;
    private float localTime;

    #region Recentre_var
    //Where to recenter player if oob
    public Vector3 m_PositionToRecenterTo = new Vector3(0.0f, 0.0f, 0.0f);
    public bool m_AndStop = true; //If ture, will remove all velocity of the character when recentered
    public Vector3 m_NewVelocity = new Vector3(0.0f, 0.0f, 0.0f); //Specifie velocity when recentered
    public bool m_AndStand = true; //If ture, will stand the character
    public Vector3 m_NewOrientation = new Vector3(0.0f, 0.0f, 0.0f); //Specifie new rotation when recentered
    #endregion
    #region Gizmos_var
    //Where to return (Blue)
    //Lenght of box gizmo (Magenta)
    public Color m_GizmoBoxColor = Color.magenta; //Couleur du gizmo boxe
    public Color m_GizmoReturnColor = Color.blue; //Couleur du gizmo de recentrement
    #endregion
    #endregion
    void Start(){
        //Start sa
        InvokeRepeating("checkRecenter", 1.0f, m_checkTime);
    }

    // Update is called once per frame
    bool needRecenter = false;
    void Update () {
        if (CrossPlatformInputManager.GetButtonDown("Retry") || needRecenter) //Pressing R
        {
            needRecenter = false;
            this.transform.position = m_PositionToRecenterTo; //Set position
            if (m_AndStop)
                transform.gameObject.GetComponent<Rigidbody>().velocity = m_NewVelocity; //If ture stop and/or new velocity
            if (m_AndStand)
                transform.eulerAngles = m_NewOrientation; //If true, new orientation
            dieCount++;
            localDieCount++;

            Object_Gatherer objectGatherer = GetComponent<Object_Gatherer>();
            if (objectGatherer != null)
                objectGatherer.Restart();
        }

        //Display information
        localTime += Time.deltaTime;
        dieCountLabel.text = "Suicide Attempt : " + dieCount.ToString() + "\nThis round : " + localDieCount + "\nTime : " + string.Format("{0:00.00}", localTime);
    }

    //Check if player have to return up or not
    private void checkRecenter()
    {
        if (this.transform.position.x > m_MaxX || this.transform.position.x < m_MinX
            || this.transform.position.y > m_MaxY || this.transform.position.y < m_MinY
            || this.transform.position.z > m_MaxZ || this.transform.position.z < m_MinZ) {

            needRecenter = true;

            Restart_Position.RestartAll();
        }
    }

    //Gizmos
    private void OnDrawGizmosSelected()
    { 
        Gizmos.color = m_GizmoBoxColor;
        Gizmos.DrawCube(new Vector3((m_MinX + m_MaxX) / 2, (m_MaxY + m_MinY) / 2, (m_MinZ + m_MaxZ) / 2),
            new Vector3(Mathf.Abs(m_MaxX) + Mathf.Abs(m_MinX), Mathf.Abs(m_MaxY) + Mathf.Abs(m_MinY), Mathf.Abs(m_MaxZ) + Mathf.Abs(m_MinZ)));
        Gizmos.DrawSphere(new Vector3((m_MinX + m_MaxX)/2, (m_MaxY + m_MinY)/2, (m_MinZ + m_MaxZ) / 2), 1);
        Gizmos.DrawWireCube(new Vector3((m_MinX + m_MaxX) / 2, (m_MaxY + m_MinY) / 2, (m_MinZ + m_MaxZ) / 2),
            new Vector3(Mathf.Abs(m_MaxX) + Mathf.Abs(m_MinX), Mathf.Abs(m_MaxY) + Mathf.Abs(m_MinY), Mathf.Abs(m_MaxZ) + Mathf.Abs(m_MinZ)));
        
        //Sphere at return palce
        Gizmos.color = m_GizmoReturnColor;
        Gizmos.DrawWireCube(m_PositionToRecenterTo, new Vector3(1, 1, 1));
        Gizmos.DrawWireSphere(m_PositionToRecenterTo, 1);
    }
}
