/*
 * Moves a Rigidbody player whose gravity, walking and jumping all act along its own axes, so the
 * surface it treats as floor can change. Each fixed step it first probes for ground along local
 * down, then applies walk and jump forces, personal gravity and mouse look, and finally advances
 * any plane change. OnCollisionEnter picks a 90-degree turn from where a two-point contact lies
 * relative to the body. InitierRotationPlan then starts a slerp that RotationPlan steps through
 * over m_PlaneChangeSpeed seconds. TryJump and InverseX/InverseY are the public entry points, and
 * look inversion is saved in PlayerPrefs.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// RequireComponent guarantees only the Rigidbody; the CapsuleCollider and AudioSource are fetched
/// in Start with no such guarantee, and the jump and landing sounds need the AudioSource.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class ChanginRigidBody : MonoBehaviour
{

	#region external_var
	//Physique pour le personnage
	public Vector3 personalGravity = Physics.gravity;
	/// <summary>
	/// When true, personalGravity is added each fixed step as a relative force, so it pulls along
	/// the body's local axes rather than world down.
	/// </summary>
	public bool gravityIsPersonal = true;
    /// <summary>
    /// Euler target of the current plane change; RotationPlan stops stepping once
    /// transform.eulerAngles compares equal to it under Unity's approximate Vector3 comparison.
    /// </summary>
    public Vector3 m_WantedRotation = new Vector3();

    //Si le personnage est au sol
    [HideInInspector] public bool isGrounded = true;
    /// <summary>
    /// Local unit axes: walking forces are built from front and right, and relativeUp scaled by -2
    /// gives the ground probe.
    /// </summary>
    private Vector3 relativeFront = new Vector3(0f, 0f, 1f);
    private Vector3 relativeRight = new Vector3(1f, 0f, 0f);
    private Vector3 relativeUp = new Vector3(0f, 1f, 0f);
    //Variable physique pour le saut
    private Rigidbody rigBod;
    //Variable pour les collisions
    private CapsuleCollider playerCollider;


    //Variable pour les rotations (Changement de plan)
    public Quaternion m_RotationOrigine;
    /// <summary>
    /// World rotation the current plane change ends at; a refused InitierRotationPlan also resets
    /// m_WantedRotation from it.
    /// </summary>
    public Quaternion m_NewRotation;
    /// <summary>
    /// Start rotation of the slerp, captured when a plane change is accepted.
    /// </summary>
    private Quaternion changingPlaneRotation;
    //Variable pour les rotations predefinit
    private Quaternion rotationX90;
    /// <summary>
    /// Quarter turns about world X, Y and Z, built once in Start; InitierRotationPlan
    /// pre-multiplies one of them onto the current rotation.
    /// </summary>
    private Quaternion rotationXneg90;
    private Quaternion rotationY90;
    private Quaternion rotationYneg90;
    private Quaternion rotationZ90;
    private Quaternion rotationZneg90;
    //Pour le son
    private AudioSource m_AudioSource;
    [SerializeField] private AudioClip[] m_FootstepSounds;    // an array of footstep sounds that will be randomly selected from.
    [SerializeField] private AudioClip m_JumpSound;           // the sound played when character leaves the ground.
    [SerializeField] private AudioClip m_LandSound;           // the sound played when character touches back on ground.

    //Transform
    [SerializeField] public Camera cam;

	//Mouvement
	public float walkSpeed;

	/// <summary>
	/// Degrees of yaw or pitch per unit of mouse axis, multiplied by sensX or sensY.
	/// </summary>
	public float rotationSpeed;

	/// <summary>
	/// Applied once per jump through AddRelativeForce in the default Force mode, so the resulting
	/// speed depends on mass and the fixed time step.
	/// </summary>
	public Vector3 jumpSpeed;

    /// <summary>
    /// Duration in seconds of a plane change; Start turns it into a count of fixed steps.
    /// </summary>
    public float m_PlaneChangeSpeed;
    /// <summary>
    /// True from an accepted InitierRotationPlan until RotationPlan passes the last step; while
    /// true, new plane changes are refused and the grounded re-check is skipped.
    /// </summary>
    private bool isChangingPlane = false;
    /// <summary>
    /// Step counters for the slerp; for example 0.5 s at 0.02 s per step needs 25 steps.
    /// </summary>
    private float nbStepChangingPlane;
    private float nbStepChangingPlaneNeeded;

    #endregion
    #region internal_var
    private Vector3 changingPlaneVector;
	/// <summary>
	/// Accumulated camera pitch in degrees, kept within ±89 by the clamp in MyFixedInputs and
	/// zeroed by Fire2.
	/// </summary>
	private float hauteurCamera;
    /// <summary>
    /// Set by TryJump and cleared only when a jump actually happens, so a press made in the air
    /// waits until the player is grounded.
    /// </summary>
    private bool KeyJumpDown = false;

    #endregion

    // Use this for initialization
    void Start()
    {
        // Converts seconds to fixed steps once, so a later change to the fixed time step leaves
        // this count as it was. Example: 0.5 / 0.02 = 25.
        nbStepChangingPlaneNeeded = m_PlaneChangeSpeed/Time.fixedDeltaTime;
        // Starting the counter at its end means no interpolation is pending before the first
        // InitierRotationPlan.
        nbStepChangingPlane = nbStepChangingPlaneNeeded;

        Debug.Log("collision");
        // m_JumpSound and cam must be assigned in the inspector, since their names are read here.
        Debug.Log("Start Jump Sound " + m_JumpSound.name);
        Debug.Log("Start cam "+ cam.name );
        rigBod = GetComponent<Rigidbody>();
        playerCollider = GetComponent<CapsuleCollider>();
        m_AudioSource = GetComponent<AudioSource>();
        rotationX90 = Quaternion.Euler(90f, 0f, 0f);
        rotationXneg90 = Quaternion.Euler(-90f, 0f, 0f);
        rotationY90 = Quaternion.Euler(0f, 90f, 0f);
        rotationYneg90 = Quaternion.Euler(0f, -90f, 0f);
        rotationZ90 = Quaternion.Euler(0f, 0f, 90f);
        rotationZneg90 = Quaternion.Euler(0f, 0f, -90f);

        // Saved look inversions replace the default of 1; InverseX and InverseY write these keys.
        if (PlayerPrefs.HasKey("sensX"))
        {
            sensX = PlayerPrefs.GetInt("sensX");
            Debug.Log("sensX" + sensX);
        }
        if (PlayerPrefs.HasKey("sensY"))
        {
            sensY = PlayerPrefs.GetInt("sensY");
            Debug.Log("sensY" + sensY);
        }
    }

    private void FixedUpdate()
    {
        // Ground is tested before the inputs so the jump check uses this step's state; later code
        // reads the isGrounded field, not the returned value.
        IsGrounded();
        MyFixedInputs();
    }

    void Update()
    {
    }

    void MyFixedInputs()
    {

        // Holding DevPause pauses the editor through Debug.Break.
        if (CrossPlatformInputManager.GetButton("DevPause"))
        {
            Debug.Break();
        }
        #region forward
        if (CrossPlatformInputManager.GetAxis("Vertical") != 0 || CrossPlatformInputManager.GetAxis("Horizontal") != 0)
        {
            // Adds a local-space velocity change along the normalized input direction, scaled by
            // how far total speed is below walkSpeed. Example: walkSpeed 10, speed 4,
            // fixedDeltaTime 0.02 gives 6 × 0.02 = 0.12 per step; at 10 or more nothing is added.
            // Falling speed counts toward the total.
            rigBod.AddRelativeForce((relativeFront * CrossPlatformInputManager.GetAxis("Vertical") + relativeRight * CrossPlatformInputManager.GetAxis("Horizontal")).normalized * Mathf.Clamp(walkSpeed - rigBod.velocity.magnitude, 0, walkSpeed) * Time.fixedDeltaTime, ForceMode.VelocityChange);
        }
        #endregion
        #region Jump
        // A jump needs both the buffered request and ground contact; the request flag is cleared
        // only here.
        if (KeyJumpDown && isGrounded)
        {

            rigBod.AddRelativeForce(jumpSpeed);
            Debug.Log("AddRelativeForce(jumpSpeed) "+ jumpSpeed);
            Debug.Log("GBD Jump Sound " + m_JumpSound.name);
            Debug.Log("GBD Audio Source " + m_AudioSource);
            m_AudioSource.clip = m_JumpSound;
            m_AudioSource.Play();
            KeyJumpDown = false;
        }
        // While Jump is held, half of -personalGravity is added on top of the personal gravity
        // applied below, so the net pull is halved: (0,-9.81,0) becomes (0,-4.905,0) in local
        // space.
        if (CrossPlatformInputManager.GetButton("Jump"))
            {
            Debug.Log("AddRelativeForce((-personalGravity) / 2) " + (-personalGravity / 2));
            rigBod.AddRelativeForce((-personalGravity) / 2);
        }
        #endregion
        
        #region Changement de sens / Rotation

        if (CrossPlatformInputManager.GetAxis("Mouse X")!= 0)
        {
            // Yaw turns the body about its own up axis through MoveRotation, so turning follows
            // whichever plane is current.
            Vector3 playerRotation = new Vector3(0f, CrossPlatformInputManager.GetAxis("Mouse X"), 0) * rotationSpeed * sensX;//Fait bouger le perso Mouseaxis
            rigBod.MoveRotation(rigBod.rotation * Quaternion.Euler(playerRotation));
        }
        if (CrossPlatformInputManager.GetAxis("Mouse Y") != 0)
        {
            // The clamp keeps total pitch within [-89, 89]: with hauteurCamera at 80 and a
            // requested 15, the upper bound is 89 - 80 = 9, so pitch ends at 89.
            float yCamRotation = Mathf.Clamp(CrossPlatformInputManager.GetAxis("Mouse Y") * rotationSpeed * sensY, -89 - hauteurCamera, 89 - hauteurCamera);//Fait bouger la caméra Mouseaxis
            hauteurCamera += yCamRotation;
            Vector3 camRotation = new Vector3(yCamRotation, 0, 0);
            // The pitch is negated before it rotates the camera about its local X axis.
            cam.transform.Rotate(-camRotation);
        }
        if (CrossPlatformInputManager.GetButtonDown("Fire2"))
        {
            // Levels the camera relative to its parent and resets the tracked pitch so the clamp
            // range starts again from zero.
            cam.transform.localEulerAngles = new Vector3(0, 0, 0);
            hauteurCamera = 0;
        }
        //Changement de plan
        if (CrossPlatformInputManager.GetButtonDown("DevKey"))
        {
            DevFunction();
        }
        #endregion

        if (CrossPlatformInputManager.GetButtonDown("Retry"))
        {
            Debug.Log("Check auto recenter for Retry");

        }

        // Personal gravity acts in local axes, so after a plane change, down follows the body.
        if (gravityIsPersonal)
        {
            rigBod.AddRelativeForce(personalGravity);
         }
        // Advances the active plane change by one step at the end of every fixed step.
        RotationPlan();
    }

    void DevFunction()
    {
        Debug.Log("DEV :  ");
    }

    /// <summary>
    /// Starts a plane change by applying p_NewRotation on top of the current rotation.
    /// OnCollisionEnter uses the default p_needGround, so those turns only start while grounded.
    /// </summary>
    public void InitierRotationPlan(Quaternion p_NewRotation, bool p_needGround = true)
    {
        // Refuses the change while one is already running, or while airborne when ground is
        // required; on refusal m_WantedRotation is reset from the last target, dropping any offset
        // the caller added.
        if (isChangingPlane || (!isGrounded && p_needGround))
        {
            Debug.Log(" -----> PAS InitierRotationPlan isChangingPlane "+ isChangingPlane.ToString() + " isGrounded : "+ isGrounded.ToString()+ " p_needGround : "+ p_needGround.ToString());
            Debug.Log(" -----> PAS InitierRotationPlan  " + (isChangingPlane || (!isGrounded && p_needGround)).ToString()  + "(!isGrounded && p_needGround) " + (!isGrounded && p_needGround).ToString());
            m_WantedRotation = m_NewRotation.eulerAngles;
            return;
        }
        Debug.Log(" ----->  InitierRotationPlan isChangingPlane " + isChangingPlane.ToString() + " isGrounded : " + isGrounded.ToString() + " p_needGround : " + p_needGround.ToString());
        isChangingPlane = true;
        // Pre-multiplying applies p_NewRotation about world axes; for example, rotationZ90 times
        // the identity gives a 90-degree roll about world Z.
        m_NewRotation = p_NewRotation * transform.rotation;
        m_WantedRotation = m_NewRotation.eulerAngles;
        // Records the slerp start and resets the counter so RotationPlan begins at t = 0.
        changingPlaneRotation = transform.rotation;
        nbStepChangingPlane = 0;
    }
    //Sa bouge et sa tourne etc
    private void RotationPlan()
    {
        // Each call advances one step. With 25 steps needed, t runs 0, 0.04 … 1.0; the counter
        // then reaches 26 and the change ends, so it takes 26 fixed steps and the last lands
        // exactly on the target.
        if (transform.eulerAngles != m_WantedRotation && isChangingPlane)
        {
            transform.rotation = Quaternion.Slerp(changingPlaneRotation, m_NewRotation, nbStepChangingPlane/nbStepChangingPlaneNeeded);
            nbStepChangingPlane++;
            if(nbStepChangingPlane > nbStepChangingPlaneNeeded) { isChangingPlane = false; }
        }
    }

    private void OnDrawGizmosSelected()
    {
    }
    //Gestion collision
    void OnCollisionEnter(Collision collision)
    {
        // Sized for the exactly two contacts this handler analyses.
        ContactPoint[] contactPoint = new ContactPoint[2];
        // Only two contacts at different points are analysed; more than two are logged below, and
        // fewer are ignored.
        if (collision.contactCount == 2)
        {
            collision.GetContacts(contactPoint);
            Debug.Log("<<<<<<<<<>>>>>>>>>Info collision "+ (contactPoint[0].point == contactPoint[1].point) + contactPoint[0].point + contactPoint[1].point);
            if (contactPoint[0].point != contactPoint[1].point) 
            {
                Debug.Log(" -------------------------------------");
                Debug.Log(" Info collision " + collision.gameObject.name + " NB : " + collision.GetContacts(contactPoint));
                foreach (ContactPoint contact in contactPoint)
                {
                    Debug.Log(" Info collision contact point : " + contact.point );
                    Debug.DrawLine(transform.position, contact.point , Color.blue, 5f);
                }
                // Scales each coordinate of the first contact by 1 - |up component|, which zeroes
                // the coordinate along an axis-aligned up. Example with up (0,1,0): contact
                // (3,5,7) becomes (3,0,7).
                Vector3 relativeCollisionPoint = new Vector3(contactPoint[0].point.x * -(Mathf.Abs(transform.up.x) - 1) , contactPoint[0].point.y * -(Mathf.Abs(transform.up.y) - 1), contactPoint[0].point.z * -(Mathf.Abs(transform.up.z) - 1));
                Debug.Log(" Info collision fr " + (transform.right + transform.forward) + (transform.right + transform.forward).normalized+ (transform.position - relativeCollisionPoint));
                if (m_ReactToCollision)
                {
                    // Offset of the body's center from the flattened contact point, per axis.
                    float distanceX = transform.position.x - relativeCollisionPoint.x;
                    float distanceY = transform.position.y - relativeCollisionPoint.y;
                    float distanceZ = transform.position.z - relativeCollisionPoint.z;
                    // Removes the part of the offset along up, leaving the in-plane offset.
                    // Continuing the example, position (3,1,6) gives (0,1,-1), then (0,0,-1).
                    distanceX -= distanceX * Mathf.Abs(transform.up.x);
                    distanceY -= distanceY * Mathf.Abs(transform.up.y);
                    distanceZ -= distanceZ * Mathf.Abs(transform.up.z);
                  
                    Debug.Log(" Info collision x : "+ distanceX + " y : " + distanceY + " z : " + distanceZ  );
                    // Each block handles one dominant direction of up. Within a block, a test
                    // fires only when one in-plane offset is beyond 0.001 and the other two are
                    // within ±0.001, so the tests in a block exclude each other. In the example,
                    // up along +Y with distanceZ -1 picks rotationXneg90.
                    if (transform.up.x > 0.5f)
                    {
                        Debug.Log(" Info collision transform.up.x > 0 " + transform.up.x);
                        if (distanceY < -0.001 && distanceZ < 0.001 && distanceZ > -0.001 && distanceX < 0.001 && distanceX > -0.001)
                        {
                            // InitierRotationPlan overwrites m_WantedRotation from m_NewRotation
                            // on both of its paths, so this ±90 is replaced at once.
                            m_WantedRotation = m_WantedRotation + new Vector3(0f, 0f, 90f);
                            Debug.Log(" <<<<<<<<<<<<<<< Info collision rotationZneg90 >>>>>>>>>>>>>>>>" + m_WantedRotation);
                            InitierRotationPlan(rotationZneg90); 
                        }
                        if (distanceY > 0.001 && distanceZ < 0.001 && distanceZ > -0.001 && distanceX < 0.001 && distanceX > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(0f, 0f, -90f);
                            Debug.Log(" <<<<<<<<<<<<<<< Info collision rotationZ90 >>>>>>>>>>>>>>>> " + m_WantedRotation);
                            InitierRotationPlan(rotationZ90); 
                        }
                        if (distanceZ < -0.001 && distanceX < 0.001 && distanceX > -0.001 && distanceY < 0.001 && distanceY > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(-90f, 0f, 0f);
                            Debug.Log(" <<<<<<<<<<<<<<< Info collision rotationY90 >>>>>>>>>>>>>>>> " + m_WantedRotation);
                            InitierRotationPlan(rotationY90); 
                        }
                        if (distanceZ > 0.001 && distanceX < 0.001 && distanceX > -0.001 && distanceY < 0.001 && distanceY > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(90f, 0f, 0f);
                            Debug.Log("<<<<<<<<<<<<<<< Info collision rotationYneg90>>>>>>>>>>>>>>>> " + m_WantedRotation);
                            InitierRotationPlan(rotationYneg90);
                        }
                    }
                    if (transform.up.y > 0.5f)
                    {
                        Debug.Log(" Info collision transform.up.y > 0 " + transform.up.y);
                        if (distanceX < -0.001 && distanceZ < 0.001 && distanceZ > -0.001 && distanceY < 0.001 && distanceY > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(0f, 0f, 90f);
                            Debug.Log(" Info collision rotationZ90 " + m_WantedRotation);
                            InitierRotationPlan(rotationZ90);
                        }
                        if (distanceX > 0.001 && distanceZ < 0.001 && distanceZ > -0.001 && distanceY < 0.001 && distanceY > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(0f, 0f, -90f);
                            Debug.Log(" Info collision rotationZneg90 " + m_WantedRotation);
                            InitierRotationPlan(rotationZneg90);
                        }
                        if (distanceZ < -0.001 && distanceX < 0.001 && distanceX > -0.001 && distanceY < 0.001 && distanceY > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(-90f, 0f, 0f);
                            Debug.Log(" Info collision rotationXneg90 " + m_WantedRotation);
                            InitierRotationPlan(rotationXneg90);
                        }
                        if (distanceZ > 0.001 && distanceX < 0.001 && distanceX > -0.001 && distanceY < 0.001 && distanceY > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(90f, 0f, 0f);
                            Debug.Log(" Info collision rotationX90 " + m_WantedRotation);
                            InitierRotationPlan(rotationX90);
                        }
                    }
                    if (transform.up.z > 0.5f)
                    {
                        Debug.Log(" Info collision transform.up.z > 0 " + transform.up.z);
                        if (distanceY < -0.001 && distanceZ < 0.001 && distanceZ > -0.001 && distanceX < 0.001 && distanceX > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(0f, 0f, 90f);
                            Debug.Log(" <<<<<<<<<<<<<<< Info collision rotationX90 >>>>>>>>>>>>>>>>" + m_WantedRotation);
                            InitierRotationPlan(rotationX90);
                        }
                        if (distanceY > 0.001 && distanceZ < 0.001 && distanceZ > -0.001 && distanceX < 0.001 && distanceX > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(0f, 0f,-90f);
                            Debug.Log(" <<<<<<<<<<<<<<< Info collision rotationXneg90 >>>>>>>>>>>>>>>> " + m_WantedRotation);
                            InitierRotationPlan(rotationXneg90);
                        }
                        if (distanceX < -0.001 && distanceZ < 0.001 && distanceZ > -0.001 && distanceY < 0.001 && distanceY > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(-90f, 0f, 0f);
                            Debug.Log(" <<<<<<<<<<<<<<< Info collision rotationYneg90 >>>>>>>>>>>>>>>> " + m_WantedRotation);
                            InitierRotationPlan(rotationYneg90);
                        }
                        if (distanceX > 0.001 && distanceZ < 0.001 && distanceZ > -0.001 && distanceY < 0.001 && distanceY > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(90f, 0f, 0f);
                            Debug.Log("<<<<<<<<<<<<<<< Info collision rotationY90>>>>>>>>>>>>>>>> " + m_WantedRotation);
                            InitierRotationPlan(rotationY90);
                        }
                    }
                    // The negative-up blocks run the same offset tests, and for each offset they
                    // choose the turn opposite to the one in the matching positive-up block.
                    if (transform.up.x < -0.5f)
                    {
                        Debug.Log(" Info collision transform.up.x < 0 " + transform.up.x);
                        if (distanceY < -0.001 && distanceZ < 0.001 && distanceZ > -0.001 && distanceX < 0.001 && distanceX > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(0f, 0f, 90f);
                            Debug.Log(" <<<<<<<<<<<<<<< Info collision rotationZ90 >>>>>>>>>>>>>>>>" + m_WantedRotation);
                            InitierRotationPlan(rotationZ90);
                        }
                        if (distanceY > 0.001 && distanceZ < 0.001 && distanceZ > -0.001 && distanceX < 0.001 && distanceX > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(0f, 0f, -90f);
                            Debug.Log(" <<<<<<<<<<<<<<< Info collision rotationZneg90 >>>>>>>>>>>>>>>> " + m_WantedRotation);
                            InitierRotationPlan(rotationZneg90);
                        }
                        if (distanceZ < -0.001 && distanceX < 0.001 && distanceX > -0.001 && distanceY < 0.001 && distanceY > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(-90f, 0f, 0f);
                            Debug.Log(" <<<<<<<<<<<<<<< Info collision rotationYneg90 >>>>>>>>>>>>>>>> " + m_WantedRotation);
                            InitierRotationPlan(rotationYneg90);
                        }
                        if (distanceZ > 0.001 && distanceX < 0.001 && distanceX > -0.001 && distanceY < 0.001 && distanceY > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(90f, 0f, 0f);
                            Debug.Log("<<<<<<<<<<<<<<< Info collision rotationY90>>>>>>>>>>>>>>>> " + m_WantedRotation);
                            InitierRotationPlan(rotationY90);
                        }
                    }
                    if (transform.up.y < -0.5f)
                    {
                        Debug.Log(" Info collision transform.up.y > 0 " + transform.up.y);
                        if (distanceX < -0.001 && distanceZ < 0.001 && distanceZ > -0.001 && distanceY < 0.001 && distanceY > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(0f, 0f, 90f);
                            Debug.Log(" Info collision rotationZneg90 " + m_WantedRotation);
                            InitierRotationPlan(rotationZneg90);
                        }
                        if (distanceX > 0.001 && distanceZ < 0.001 && distanceZ > -0.001 && distanceY < 0.001 && distanceY > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(0f, 0f, -90f);
                            Debug.Log(" Info collision rotationZ90 " + m_WantedRotation);
                            InitierRotationPlan(rotationZ90);
                        }
                        if (distanceZ < -0.001 && distanceX < 0.001 && distanceX > -0.001 && distanceY < 0.001 && distanceY > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(-90f, 0f, 0f);
                            Debug.Log(" Info collision rotationX90 " + m_WantedRotation);
                            InitierRotationPlan(rotationX90);
                        }
                        if (distanceZ > 0.001 && distanceX < 0.001 && distanceX > -0.001 && distanceY < 0.001 && distanceY > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(90f, 0f, 0f);
                            Debug.Log(" Info collision rotationXneg90 " + m_WantedRotation);
                            InitierRotationPlan(rotationXneg90);
                        }
                    }
                    if (transform.up.z < -0.5f)
                    {
                        Debug.Log(" Info collision transform.up.z > 0 " + transform.up.z);
                        if (distanceY < -0.001 && distanceZ < 0.001 && distanceZ > -0.001 && distanceX < 0.001 && distanceX > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(0f, 0f, 90f);
                            Debug.Log(" <<<<<<<<<<<<<<< Info collision rotationXneg90 >>>>>>>>>>>>>>>>" + m_WantedRotation);
                            InitierRotationPlan(rotationXneg90);
                        }
                        if (distanceY > 0.001 && distanceZ < 0.001 && distanceZ > -0.001 && distanceX < 0.001 && distanceX > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(0f, 0f, -90f);
                            Debug.Log(" <<<<<<<<<<<<<<< Info collision rotationX90 >>>>>>>>>>>>>>>> " + m_WantedRotation);
                            InitierRotationPlan(rotationX90);
                        }
                        if (distanceX < -0.001 && distanceZ < 0.001 && distanceZ > -0.001 && distanceY < 0.001 && distanceY > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(-90f, 0f, 0f);
                            Debug.Log(" <<<<<<<<<<<<<<< Info collision rotationY90 >>>>>>>>>>>>>>>> " + m_WantedRotation);
                            InitierRotationPlan(rotationY90);
                        }
                        if (distanceX > 0.001 && distanceZ < 0.001 && distanceZ > -0.001 && distanceY < 0.001 && distanceY > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(90f, 0f, 0f);
                            Debug.Log("<<<<<<<<<<<<<<< Info collision rotationYneg90>>>>>>>>>>>>>>>> " + m_WantedRotation);
                            InitierRotationPlan(rotationYneg90);
                        }
                    }
                }
                Debug.Log("=======================================");
            }
        }
        // More than two contacts produce only log output.
        if (collision.contactCount > 2)
        {

            Debug.Log(" /!\\ /!\\ /!\\ /!\\ /!\\ /!\\ /!\\ /!\\ /!\\ /!\\ /!\\ /!\\  ");
            Debug.Log(" nb Point de contact " + collision.gameObject.name + " : " + collision.contactCount);
            Debug.Log(" /!\\ /!\\ /!\\ /!\\ /!\\ /!\\ /!\\ /!\\ /!\\ /!\\ /!\\ /!\\  ");
        }
    }

    /// <summary>
    /// Ends the interpolation wherever it is, leaving the rotation partway; a later
    /// InitierRotationPlan starts from that rotation.
    /// </summary>
    void StopChangingPlane()
    {
        isChangingPlane = false;
    }

    #region Raycast_OnCoolide

    //OnCollisionStay
    void OnCollisionStay(Collision collisionInfo)
    {
        // Draws each contact normal for one frame as a debugging aid, with no effect on gameplay.
        foreach (ContactPoint contact in collisionInfo.contacts)
        {
            Debug.DrawRay(contact.point, contact.normal, Color.white);
        }
    }
    #endregion
    private bool IsGrounded()
    {
        RaycastHit raycastHit;
        // Probe runs 2 units along the body's local down; Quaternion.Euler of eulerAngles rebuilds
        // the current rotation.
        Vector3 direction = Quaternion.Euler(transform.eulerAngles) * (relativeUp * -2); //En fonction de la gravité avec la direction en fonction du transform.rotation
        Debug.DrawLine(transform.position, transform.position + direction,Color.red,1f); //Dessine le vecteur direction;
        // While airborne, only landing is detected, and m_LandSound plays once on the step where
        // ground is found.
        if(!isGrounded)
        {
            isGrounded = Physics.Linecast(transform.position, transform.position + direction, 3);
            if (isGrounded)
            {
                Debug.Log("IG Audio Source " + m_AudioSource);
                m_AudioSource.clip = m_LandSound;
                m_AudioSource.Play();
            }
        } else
        if (!isChangingPlane)
        {
            // While grounded, this re-check is skipped during a plane change, so isGrounded stays
            // true through the rotation even though the probe direction is turning.
            isGrounded = Physics.Linecast(transform.position, transform.position + direction, out raycastHit, 3);
            // Ground tagged WeightReact gets StartFalling with the current up on every fixed step
            // the player stays on it, so that object must carry a ReactPlat component.
            if (isGrounded && raycastHit.transform.tag == "WeightReact")
            {
                Debug.Log("fall personalGravity "+transform.up);
                raycastHit.transform.GetComponent<ReactPlat>().StartFalling(transform.up);
            }
        }
        return isGrounded;
    }

    /// <summary>
    /// Only records the request; the jump itself happens in the next FixedUpdate where the player
    /// is grounded.
    /// </summary>
    public void TryJump()
    { 
        KeyJumpDown = true;
    }

    /// <summary>
    /// Flips the yaw sign and saves it, and Start reads it back on the next run.
    /// </summary>
    public void InverseX()
    {
        sensX = -sensX;
        PlayerPrefs.SetInt("sensX", sensX);
        Debug.Log("Set sensX"+ sensX);
    }
    public void InverseY()
    {
        sensY = -sensY;
        PlayerPrefs.SetInt("sensY", sensY);
        Debug.Log("Set sensY" + sensY);
    }

 /// <summary>
 /// Look multipliers of ±1; the field initializers give 1 until Start loads any saved values.
 /// </summary>
 private int sensX = 1;
 private int sensY = 1;
 /// <summary>
 /// When false, OnCollisionEnter still logs two-point contacts but never starts a plane change.
 /// </summary>
 public bool m_ReactToCollision = true;
}
