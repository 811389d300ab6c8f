using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

    public class AlternativeUIController : MonoBehaviour
    {
        private GTAThirdPersonCharacter m_Character; // A reference to the ThirdPersonCharacter on the object
        private Transform m_Cam;                  // A reference to the main camera in the scenes transform
        private Vector3 m_CamForward;             // The current forward direction of the camera
        private Vector3 m_Move;
        private bool m_Jump;


        private void Start()
        {
            // get the transform of the main camera
            if (Camera.main != null)
            {
                m_Cam = Camera.main.transform;
            }
            else
            {
                Debug.LogWarning(
                    "Warning: no main camera found. Third person character needs a Camera tagged \"MainCamera\", for camera-relative controls.");
                // we use self-relative controls in this case, which probably isn't what the user wants, but hey, we warned them!
            }

            // get the third person character
            m_Character = GetComponent<GTAThirdPersonCharacter>();
        }

        // Fixed update is called in sync with physics
        private void FixedUpdate()
        {
            #region Movement

            // read inputs
            float h =0f;
            // Holding the left mouse button or a touch drives forward at full speed, with no
            // analogue range.
            if (Input.GetMouseButton(0))
                h = 1f;
            float v = 0f;
            // A dead zone of 0.3 on device tilt keeps small hand movements from steering sideways.
            if (Mathf.Abs(Input.acceleration.x) > 0.3f)
            {
                v = Input.acceleration.x;
            }

            // calculate move direction to pass to character
            if (m_Cam != null)
            {
                // calculate camera relative direction to move:
                m_CamForward = Vector3.Scale(m_Cam.forward, new Vector3(1, 0, 1)).normalized;
                // The camera forward is flattened to the ground plane, so looking up or down does
                // not change the move speed.
                m_Move = h*m_CamForward + v*m_Cam.right;
            }
            else
            {
                // we use world-relative directions in the case of no main camera
                m_Move = h*Vector3.forward + v*Vector3.right;
            }
            // Crouch and jump are always false, so this controller gives no jump or crouch.
            m_Character.Move(m_Move, false, false);
             #endregion
        }
    }
