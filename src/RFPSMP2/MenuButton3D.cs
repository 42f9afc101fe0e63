/*
 * Animates a 3D menu button and reports it to the menu handler when it is detected. Load stores
 * the resting pose that UpdateExtended reuses every frame. While selected, the button spins about
 * its local z axis; otherwise it snaps back to the stored rotation. When hasMovementSpline is set,
 * it also moves up and down around the stored position along a spline.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using RALNEVAN.Generic;
using RALNEVAN.OneClickWeaponCreator;
using RALNEVAN.Basics;
using RALNEVAN.OneClickCarCreator;
using RALNEVAN.PACS;

namespace RALNEVAN.RFPSMP2
{
    public class MenuButton3D : Button3D
    {
        public bool hasMovementSpline = true;

        private Vector3 originalPosition = Vector3.zero;
        private Quaternion originalRotation = Quaternion.identity;

        GenericSplineFunction cameraSpline;

        protected override void Load()
        {
            base.Load();
            originalPosition = transform.position;
            originalRotation = transform.rotation;
            if (hasMovementSpline)
            {
                cameraSpline = new GenericSplineFunction();
                cameraSpline.AddPoint(new Vector3(0.0f, 1.0f, 0.0f), false);
                cameraSpline.AddPoint(new Vector3(0, -1.0f, 0), true);
                cameraSpline.AddPoint(new Vector3(0, 1, 0), true);
                // A random start along the spline, so several buttons bob out of step.
                cameraSpline.ActualLength = UnityEngine.Random.Range(0, cameraSpline.TotalLength);
            }
        }

        public override void Reset()
        {
            base.Reset();
            selected = false;
        }

        protected override void DoWhenDetected()
        {
            base.DoWhenDetected();
            if (MenuHandler.Singleton != null && !MenuHandler.Singleton.HandleButton(this)) return;
            selected = true;
        }

        protected override void UpdateExtended()
        {
            base.UpdateExtended();
            if (selected)
            {
                // 900 degrees per second while selected.
                transform.Rotate(new Vector3(0, 0, 1), Time.deltaTime * 900);
            }
            else
            {
                transform.rotation = originalRotation;
            }
            if (hasMovementSpline)
            {
                // The position is read before the spline advances. The spline's points lie at y
                // +1, -1 and +1 relative to the resting position.
                transform.position = (originalPosition + cameraSpline.GetActualPoint());
                cameraSpline.Update(Time.deltaTime * 600);
            }
        }
    }
}
