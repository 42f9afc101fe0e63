/*
 * Each Update reads the input unless AIEnabled is set, turns it into a horizontal velocity along
 * the character's facing, and sets the vertical speed: on the ground it is a downward stick force
 * or the jump speed, in the air it gains doubled gravity. It then moves the CharacterController
 * once, starts the jump bob on landing from a jump, and lowers the camera by the bob's offset.
 * MouseLook keeps the camera pitch between frames, and RestartRotations re-reads it from the
 * camera.
 */
using UnityEngine;
using RALNEVAN.SpecialInput;

namespace RALNEVAN.Characters.FirstPerson
{
    /// <summary>
    /// Walks the character with its CharacterController from the "Horizontal" and "Vertical"
    /// axes, jumps on "Jump", falls with gravity and looks around with the mouse. An AI-driven
    /// character takes no input here; it only falls and lands.
    /// </summary>
    [RequireComponent(typeof(CharacterController))]
    public class RALNEVANFirstPersonController : MonoBehaviour
    {
        /// <summary>
        /// These static sensitivities are shared by every controller and read by MouseLook each
        /// frame, so changing them affects all characters at once.
        /// </summary>
        public static float XSENSITIBITY = 2f;
        public static float YSENSITIBITY = 2f;

        [HideInInspector] public bool enableManualJoystickToMoveCamera = true;
        [HideInInspector] public bool enableGyroscopeToMoveCamera = false;
        [HideInInspector] public bool enableManualJoystickToMoveCharacter = true;
        [HideInInspector] public bool AIEnabled = false;
        [HideInInspector] public bool automaticForwardMovement = false;
        [HideInInspector] public bool automaticShootOnEnemies = false;

        public bool m_UseFovKick = false;
        /// <summary>
        /// This is public so the scene can tune BobDuration and BobAmount. Each Update subtracts
        /// its Offset from the camera's height.
        /// </summary>
        public RALNEVAN.Extra.RALNEVANLerpControlled m_JumpBob = new RALNEVAN.Extra.RALNEVANLerpControlled();

        private float m_WalkSpeed = 5f;
        private float m_JumpSpeed = 10f;
        /// <summary>
        /// While grounded, the vertical speed is set to -10 so each Move keeps pressing the
        /// controller into the ground.
        /// </summary>
        private float m_StickToGroundForce = 10f;
        /// <summary>
        /// With Physics.gravity at -9.81, an airborne character loses about 19.6 units per second
        /// of vertical speed each second, so a jump at 10 peaks after roughly 0.51 s.
        /// </summary>
        private float m_GravityMultiplier = 2f;

        private MouseLook m_MouseLook = new MouseLook();
        private Transform m_Camera;
        private CharacterController m_CharacterController;
        private Vector3 m_OriginalCameraPosition;
        private Vector3 m_MoveDir = Vector3.zero;
        private Vector2 m_Input = Vector2.zero;
        private bool m_Jump;
        private bool m_Jumping;

        public bool IsGrounded
        {
            get
            {
                return m_CharacterController.isGrounded;
            }
        }

        public bool IsJumping
        {
            get
            {
                return m_Jumping;
            }
        }

        /// <summary>
        /// The last movement input: x strafes (negative left), y walks (negative back).
        /// </summary>
        public Vector2 LastMovementVector
        {
            get
            {
                return m_Input;
            }
        }

        public MouseLook GetMouseLook()
        {
            return m_MouseLook;
        }

        /// <summary>
        /// Starts looking from the rotations the character and its camera have now.
        /// </summary>
        public void RestartRotations()
        {
            m_Jump = false;
            m_MoveDir = Vector3.zero;
            // Init copies the camera's current local angles, so call this after turning the camera
            // from outside; otherwise the next LookRotation snaps the pitch back.
            m_MouseLook.Init(m_Camera);
        }

        void Awake()
        {
            m_CharacterController = GetComponent<CharacterController>();
            // Awake needs a Camera on this object or one of its children.
            m_Camera = GetComponentInChildren<Camera>().transform;
            m_OriginalCameraPosition = m_Camera.localPosition;
            m_MouseLook.Init(m_Camera);
        }

        void Update()
        {
            // The input is reset every frame, so an AI-driven character walks nowhere and reports
            // a zero LastMovementVector.
            m_Input = Vector2.zero;

            if (!AIEnabled)
            {
                if (enableManualJoystickToMoveCamera)
                {
                    m_MouseLook.LookRotation(transform, m_Camera);
                }

                if (enableManualJoystickToMoveCharacter)
                {
                    m_Input = new Vector2(RALNEVANCrossPlatformInputManager.GetAxis("Horizontal"), RALNEVANCrossPlatformInputManager.GetAxis("Vertical"));

                    // A jump request is latched only when none is pending and no jump is under
                    // way, so a press in mid-air is ignored.
                    if (!m_Jump && !m_Jumping)
                    {
                        m_Jump = RALNEVANCrossPlatformInputManager.GetButtonDown("Jump");
                    }
                }

                if (automaticForwardMovement)
                {
                    m_Input.y = 1f;
                }

                // A diagonal input of (1, 1), with a length of 1.41, becomes (0.707, 0.707), so
                // diagonal speed stays at 5.
                if (m_Input.sqrMagnitude > 1f)
                {
                    m_Input.Normalize();
                }
            }

            Vector3 desiredMove = transform.forward * m_Input.y + transform.right * m_Input.x;
            // Flattening the direction keeps walking horizontal even if the transform is tilted.
            desiredMove.y = 0f;
            m_MoveDir.x = desiredMove.x * m_WalkSpeed;
            m_MoveDir.z = desiredMove.z * m_WalkSpeed;

            if (m_CharacterController.isGrounded)
            {
                m_MoveDir.y = -m_StickToGroundForce;

                if (m_Jump)
                {
                    m_MoveDir.y = m_JumpSpeed;
                    m_Jumping = true;
                }
            }
            else
            {
                m_MoveDir += Physics.gravity * m_GravityMultiplier * Time.deltaTime;
            }
            // A request is cleared whether or not it was used, so a press that arrives while
            // airborne is dropped.
            m_Jump = false;

            m_CharacterController.Move(m_MoveDir * Time.deltaTime);

            // isGrounded is read again after Move because it reflects this frame's collision, so a
            // landing is caught on the frame it happens.
            if (m_CharacterController.isGrounded)
            {
                // landing from a jump bobs the camera down and back
                if (m_Jumping) StartCoroutine(m_JumpBob.DoBobCycle());
                m_Jumping = false;
            }
            m_Camera.localPosition = m_OriginalCameraPosition - m_JumpBob.Offset() * Vector3.up;
        }
    }
}
