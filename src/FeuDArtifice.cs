using UnityEngine;

public class FeuDArtifice : MonoBehaviour
{
    public ParticleSystem boom;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        boom.gameObject.SetActive(true);
    }
}
