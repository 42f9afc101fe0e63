using UnityEngine;
using RALNEVAN.SpecialInput;

namespace RALNEVAN.Characters.FirstPerson
{
    /// <summary>
    /// Turns the character around its vertical axis and pitches the camera from "Mouse X" and
    /// "Mouse Y", scaled by the controller's sensitivities. CameraRotation.x is the camera pitch
    /// in degrees (negative looks up).
    /// </summary>
    public class MouseLook
    {
        public Vector3 CameraRotation = Vector3.zero;

        private float minimumX = -90f;
        private float maximumX = 90f;

        public void Init(Transform camera)
        {
            CameraRotation = camera.localEulerAngles;
            if (CameraRotation.x > 180f) CameraRotation.x -= 360f;
        }

        public void LookRotation(Transform character, Transform camera)
        {
            float yRot = RALNEVANCrossPlatformInputManager.GetAxis("Mouse X") * RALNEVANFirstPersonController.XSENSITIBITY;
            float xRot = RALNEVANCrossPlatformInputManager.GetAxis("Mouse Y") * RALNEVANFirstPersonController.YSENSITIBITY;

            character.localRotation *= Quaternion.Euler(0f, yRot, 0f);

            CameraRotation.x = Mathf.Clamp(CameraRotation.x - xRot, minimumX, maximumX);
            camera.localRotation = Quaternion.Euler(CameraRotation);
        }
    }
}
