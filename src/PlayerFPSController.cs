/*
 * Moves a CharacterController from keyboard input and turns the body and camera from mouse input,
 * easing speed, field of view and zoom toward their targets by a fixed fraction each frame.
 * Vertical speed is kept in m_grav and merged into the move vector before each Move. Holding the
 * left button fires pooled objects from ObjectPool ID 1. Other scripts can freeze input through
 * lockMovement and lockCamera.
 */
using UnityEngine;

public class PlayerFPSController : MonoBehaviour
{
    [Header("Movement")]
    public bool lockMovement;
    public bool isGrounded;
    [Header("Camera")]
    public bool lockCamera;
    public Camera playerCamera;
    public AudioClip meatballshot;
    private float meattime = .2f;

    [Header("Controls")]
    public KeyCode jumpButton = KeyCode.Space;
    public KeyCode sprintButton = KeyCode.LeftShift;
    public float moveSpeed = 5f;
    public float sprintSpeed = 8f;
    public float jumpPower = 4f;
    public float gravity = 0.1f;
    public Vector3 startRotation = Vector3.zero;
    public float mouseSensitivity = 1.5f;
    public Vector2 vertRestraint = new Vector2(-90,90);
    
    [Header("Zoom")]
    public float FOV = 60;
    public float sprintFOV = 75;
    public mouseSetting zoomButton = mouseSetting.rightMouse;
    public float zoomIntensity = 30;
    /// <summary>
    /// Added to the target field of view and eased toward -zoomIntensity while zooming; for
    /// example, FOV 60 with zoomIntensity 30 aims for 30.
    /// </summary>
    private float m_zoomAdditive;

    private bool m_sprinting;
    private float m_topSpeed;
    private Vector3 m_movement;
    private float m_grav;
    private Vector3 m_tracerAngles;
    private Vector3 m_goalAngles;
    private CharacterController m_char;

    

    void Start()
    {
        m_topSpeed = moveSpeed;
        m_char = gameObject.GetComponent<CharacterController>();

        //Camera Set-Up
        m_tracerAngles = startRotation;
        m_goalAngles = startRotation;
        gameObject.transform.rotation = Quaternion.Euler(0, startRotation.y, 0);
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    void Update()
    {
        #region Movement
        //True or False; turns on and off sprint
        if (Input.GetKey(sprintButton))
        {
            m_sprinting = true;

        }

        // Sprint ends when the average absolute axis input is below 0.5; full forward alone gives
        // (1+0)*0.5 = 0.5, so sprinting continues.
        if ((Mathf.Abs(Input.GetAxis("Horizontal")) + Mathf.Abs(Input.GetAxis("Vertical"))) * 0.5f < 0.5f)
        {
            m_sprinting = false;
        }

        //Sprint movement
        if (m_sprinting)
        {
            // Moves a fifth of the remaining gap each frame; going from 5 toward 8 gives 5.6, then
            // 6.08.
            m_topSpeed += (sprintSpeed - m_topSpeed) * 0.2f;
            playerCamera.fieldOfView += ((sprintFOV + m_zoomAdditive) - playerCamera.fieldOfView) * 0.2f;
        }
        else
        {
            playerCamera.fieldOfView += ((FOV + m_zoomAdditive) - playerCamera.fieldOfView) * 0.2f;


            m_topSpeed += (moveSpeed - m_topSpeed) * 0.2f;
        }

        //Locks movement, causes the character to slow down till a stop
        //Else gets input from keyboard to move player
        if (!lockMovement)
        {
            // Horizontal velocity in local space, eased the same way; when movement is locked it
            // glides to zero instead of stopping at once.
            m_movement += ((new Vector3(Input.GetAxis("Horizontal") * m_topSpeed, 0f, Input.GetAxis("Vertical") * m_topSpeed)) - m_movement) * 0.2f;
        }
        else
        {
            m_movement += (Vector3.zero - m_movement) * 0.2f;
        }
        
        //Adds in a vertical component for gravity/jumping
        m_movement.y = m_grav;

        //Checks if the player is grounded, and if so removes gravity
        isGrounded = (m_char.collisionFlags & CollisionFlags.Below) != 0;
        if ((m_char.collisionFlags & CollisionFlags.Above) != 0 && m_grav > 0)
        {
            m_grav = 0;
        }


        if (!isGrounded)
        {
            //Shortens the inital upward jump if the user releases their space early
            if (!lockMovement && m_grav > 0 && Input.GetKeyUp(jumpButton))
            {
                m_grav -= m_grav * 0.5f;
            }
            m_grav -= gravity;
        }
        else
        {
            if (!lockMovement && Input.GetKeyDown(jumpButton))
            {
                // Sprinting adds 15 percent, so jumpPower 4 becomes 4.6.
                m_grav += jumpPower + (!m_sprinting ? 0 : jumpPower * 0.15f);
            }
            // A landing speed of -5 becomes -0.5, so a jump adds to -0.5 rather than to -5; the
            // small downward move keeps the Below flag set.
            m_grav = Mathf.Clamp(m_grav, -0.5f, 1000);
        }

        //Feeds in readings to a built-in CharacterController script to handle collisions
        m_char.Move( gameObject.transform.TransformDirection(m_movement * Time.deltaTime));
        #endregion

        #region Camera
        //Mouse position for rotation of the player object/camera. Clamped vertically for that classic FPS rotation
        if (!lockCamera)
        {
            m_goalAngles += new Vector3(-Input.GetAxis("Mouse Y") * mouseSensitivity, Input.GetAxis("Mouse X") * mouseSensitivity);
            m_tracerAngles += (m_goalAngles - m_tracerAngles) * 0.1f;
            // Pitch is clamped after input is added, so input beyond the limit is discarded rather
            // than stored.
            m_goalAngles.x = Mathf.Clamp(m_goalAngles.x, vertRestraint.x, vertRestraint.y);
            gameObject.transform.rotation = Quaternion.Euler(0,m_goalAngles.y,0);
            playerCamera.transform.rotation = Quaternion.Euler(m_goalAngles);
        }
        

        //Zoom input detection and blending
        if (zoomButton != mouseSetting.none)
        {
            // The enum order matches Unity's mouse buttons 0 to 4, so the cast selects the button
            // directly.
            if (Input.GetMouseButton((int)zoomButton))
            {
                m_zoomAdditive += ((-zoomIntensity) - m_zoomAdditive) * 0.2f;
            }
            else
            {
                m_zoomAdditive -= m_zoomAdditive * 0.2f;
            }
        }
        #endregion

        if(Input.GetMouseButton(0)) {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
            // The two shots start one unit ahead of the camera and .4 to each side, shifted by
            // this frame's movement.
            var leftMeatball = ObjectPool.current.Spawn(1, playerCamera.transform.position + (playerCamera.transform.forward-playerCamera.transform.TransformDirection(Vector3.right*.4f)) + gameObject.transform.TransformDirection(m_movement * Time.deltaTime), playerCamera.transform.rotation);
            // The direction is camera forward plus a random offset of up to .1 per axis, scaled to
            // a speed of 200.
            leftMeatball.GetComponent<Rigidbody>().velocity = (new Vector3(Random.Range(-.1f,.1f), Random.Range(-.1f,.1f), Random.Range(-.1f,.1f))+ playerCamera.transform.forward)*200.0f;

            var rightMeatball = ObjectPool.current.Spawn(1, playerCamera.transform.position + (playerCamera.transform.forward+playerCamera.transform.TransformDirection(Vector3.right*.4f)) + gameObject.transform.TransformDirection(m_movement * Time.deltaTime), playerCamera.transform.rotation);
            rightMeatball.GetComponent<Rigidbody>().velocity = (new Vector3(Random.Range(-.1f,.1f), Random.Range(-.1f,.1f), Random.Range(-.1f,.1f))+ playerCamera.transform.forward)*200.0f;

            // Shots spawn every frame, but the sound plays at most once every .1 seconds.
            if(meattime <=0) {
                ObjectPool.current.PlaySound(meatballshot);
                meattime =.1f;
            }
        }

        if(transform.position.y < -100f) {
            transform.position = Vector3.zero;
        }

        // Counts down every frame, even when not firing, so the first shot after a pause plays its
        // sound at once.
        meattime -= Time.deltaTime;
    }
    
    public enum mouseSetting { leftMouse, rightMouse, middleMouse, extraMouse1, extraMouse2, none};
}
