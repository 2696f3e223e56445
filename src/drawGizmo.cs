using UnityEngine;

public class drawGizmo : MonoBehaviour
{
    public bool m_IsWire = true;
    public Color m_GizmoColor = Color.red;

    public MeshCollider mycollider;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = m_GizmoColor;
        Gizmos.DrawWireMesh(this.gameObject.GetComponent<MeshCollider>().sharedMesh);
        Gizmos.DrawMesh(this.gameObject.GetComponent<MeshCollider>().sharedMesh);
    }

}
