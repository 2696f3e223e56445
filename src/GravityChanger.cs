/*
 * Turns an object's orientation between two configured up axes when it enters this trigger. Start
 * converts the two Euler angle fields into rotations once. OnTriggerEnter then picks one of them
 * by comparing the entering object's up vector, or the direction of its ConstantForce, with either
 * axis or its opposite. It either hands that rotation to ChanginRigidBody or rotates the force
 * directly. The changeDirection coroutine lerps a Transform toward one of the rotations over
 * m_ChangeTime, keeping its progress in the timechanging field.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GravityChanger : MonoBehaviour
{
    /// <summary>
    /// These axes are compared with == against up vectors and normalized forces, so they must be
    /// set as unit vectors or a normalized force can never match; Unity's Vector3 == allows only
    /// tiny float differences.
    /// </summary>
    public Vector3 m_Axe_Up1;
    public Vector3 m_Axe_Up2;

    /// <summary>
    /// Euler angles in degrees, read only in Start.
    /// </summary>
    public Vector3 m_Angle_12;
    public Vector3 m_Angle_21;

    public float m_ChangeTime;
    /// <summary>
    /// Elapsed lerp time kept in a field rather than a local; it goes back to 0 only when a run of
    /// the loop finishes.
    /// </summary>
    private float timechanging;

    Quaternion rotation1Vers2;
    Quaternion rotation2Vers1;



    IEnumerator coroutine;

    // Start is called before the first frame update
    void Start()
    {
        // Converted once, so editing the angle fields after Start has no effect. Example:
        // m_Angle_12 = (0,0,90) gives a 90 degree turn about z that maps (0,-1,0) onto (1,0,0).
        rotation1Vers2 = Quaternion.Euler(m_Angle_12);
        rotation2Vers1 = Quaternion.Euler(m_Angle_21);
    }

    IEnumerator changeDirection(float changeTime, Transform other)
    {
        Debug.Log("_____________________________Coroutine started ");
        

        Quaternion rotationOld = other.rotation;
        Quaternion rotationNew;

        // An up vector matching neither axis ends the coroutine without rotating anything.
        if (other.up == m_Axe_Up1)
        {

            rotationNew = rotation1Vers2;
        }
        else if (other.up == m_Axe_Up2)
        {
            rotationNew = rotation2Vers1;
        }
        else
        {
            yield break;
        }
        // Delta time is sampled once before the loop, so every iteration advances timechanging by
        // that same amount whatever later frames take; with 0.02 and changeTime 1 the loop runs
        // about 50 frames.
        float increment = Time.deltaTime;
        while (timechanging <= changeTime)
        {
            // rotationNew is an absolute target, not composed with rotationOld, so the object ends
            // at exactly the configured rotation.
            other.rotation = Quaternion.Lerp(rotationOld, rotationNew, timechanging / changeTime);
            yield return null;
            timechanging += increment;
        }
        timechanging = 0;
    }
    

    // Update is called once per frame
    void Update()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log(other.name);
        // Up along an axis or its opposite selects the same rotation: +Up1 or -Up1 passes
        // rotation1Vers2, and +Up2 or -Up2 passes rotation2Vers1. These four tests are separate
        // ifs, not an else chain.
        if (other.gameObject.GetComponent<ChanginRigidBody>() != null)//rigid body
        {
            if (other.gameObject.transform.up == m_Axe_Up1)
            {
                other.gameObject.GetComponent<ChanginRigidBody>().InitierRotationPlan(rotation1Vers2, false);
            }
            if (other.gameObject.transform.up == m_Axe_Up2)
            {
                other.gameObject.GetComponent<ChanginRigidBody>().InitierRotationPlan(rotation2Vers1, false);
            }

            
            if (other.gameObject.transform.up == -m_Axe_Up1)
            {
                other.gameObject.GetComponent<ChanginRigidBody>().InitierRotationPlan(rotation1Vers2, false);
            }

            if (other.gameObject.transform.up == -m_Axe_Up2)
            {
                other.gameObject.GetComponent<ChanginRigidBody>().InitierRotationPlan(rotation2Vers1, false);
            }
        }
        else if (other.gameObject.GetComponent<ConstantForce>() != null)//constantf 
        {
            //gravity
            if (Vector3.Normalize(other.gameObject.GetComponent<ConstantForce>().force) == m_Axe_Up1)
            {

                Debug.Log(other.gameObject.name + "11--" + Time.frameCount + "-----" + other.gameObject.GetComponent<ConstantForce>().force + "-------m_Axe_Up1 " + m_Axe_Up1+ "m_Axe_Up2 " + m_Axe_Up2);

                // The rotation multiplies the current force instead of replacing it, which is why
                // a force along -Up1 is also turned by rotation1Vers2 below.
                other.gameObject.GetComponent<ConstantForce>().force = rotation1Vers2 * other.gameObject.GetComponent<ConstantForce>().force;

                Debug.Log(other.gameObject.name + "12--"+ Time.frameCount + "-----" + other.gameObject.GetComponent<ConstantForce>().force + "-------m_Axe_Up1 " + m_Axe_Up1 + "m_Axe_Up2 " + m_Axe_Up2);
            }
            else if (Vector3.Normalize(other.gameObject.GetComponent<ConstantForce>().force) == m_Axe_Up2)
            {

                Debug.Log(other.gameObject.name + "21--"+ Time.frameCount + "----" + other.gameObject.GetComponent<ConstantForce>().force + "-------m_Axe_Up2 " + m_Axe_Up2+ "m_Axe_Up1 " + m_Axe_Up1);

                other.gameObject.GetComponent<ConstantForce>().force = rotation2Vers1 * other.gameObject.GetComponent<ConstantForce>().force;

                Debug.Log(other.gameObject.name + "22---"+ Time.frameCount + "---" + other.gameObject.GetComponent<ConstantForce>().force + "-------m_Axe_Up2 " + m_Axe_Up2 + "m_Axe_Up1 " + m_Axe_Up1);
            }
            else if (Vector3.Normalize(other.gameObject.GetComponent<ConstantForce>().force) == -m_Axe_Up1)
            {
                Debug.Log(other.gameObject.name + "31--"+ Time.frameCount + "----" + other.gameObject.GetComponent<ConstantForce>().force + "--------m_Axe_Up1 " + m_Axe_Up1 + "m_Axe_Up2 " + m_Axe_Up2);

                other.gameObject.GetComponent<ConstantForce>().force = rotation1Vers2 * other.gameObject.GetComponent<ConstantForce>().force;

                Debug.Log(other.gameObject.name + "32--"+ Time.frameCount + "----" + other.gameObject.GetComponent<ConstantForce>().force + "--------m_Axe_Up1 " + m_Axe_Up1 + "m_Axe_Up2 " + m_Axe_Up2);
            }
            else if (Vector3.Normalize(other.gameObject.GetComponent<ConstantForce>().force) == -m_Axe_Up2)
            {
                Debug.Log(other.gameObject.name + "41-"+Time.frameCount + "-" + other.gameObject.GetComponent<ConstantForce>().force + "----------m_Axe_Up2 " + m_Axe_Up2 + "m_Axe_Up1 " + m_Axe_Up1);

                other.gameObject.GetComponent<ConstantForce>().force = rotation2Vers1 * other.gameObject.GetComponent<ConstantForce>().force;

                Debug.Log(other.gameObject.name + "42-" + Time.frameCount + "-" + other.gameObject.GetComponent<ConstantForce>().force + "----------m_Axe_Up2 " + m_Axe_Up2 + "m_Axe_Up1 " + m_Axe_Up1);
            }           
        }
        Debug.Log(other.gameObject.name + "m_Axe_Up1 " + m_Axe_Up1 + "m_Axe_Up2 " + m_Axe_Up2);
    }

    private void OnDrawGizmos()
    {
        // Draws a unit cube at the position, ignoring this object's scale and rotation; it is
        // visible only in the editor.
        Gizmos.DrawWireCube(transform.position, Vector3.one);
    }
}
