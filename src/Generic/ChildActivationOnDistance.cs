/*
 * Switches direct children on or off by their distance to the active camera. It checks at most 20
 * children per frame, in rotation, to spread the cost.
 */
using UnityEngine;
using System.Collections.Generic;
using RALNEVAN.Basics;

namespace RALNEVAN.Generic
{
    public class ChildActivationOnDistance : MonoBehaviour
    {
        private List<GameObject> childList = new List<GameObject>();
        private int jump = 20;
        private int jumpIndex;
        public float workingDistanceForChilds = 400;

        void Awake()
        {
            // The child list is filled once here, so children added later are never checked.
            foreach (Transform child in transform) childList.Add(child.gameObject);
        }

        void Update()
        {
            Camera actualRealCamera = Camera.main;
            // An object returned by WeAreTheMainCamera.RealCamera takes priority over Camera.main.
            if (WeAreTheMainCamera.RealCamera) actualRealCamera = WeAreTheMainCamera.RealCamera;
            if (actualRealCamera == null) return;

            // With 45 children, successive frames handle 0–19, 20–39 and 40–44, and then the index
            // wraps back to 0.
            for (int i = jumpIndex * jump; i < Mathf.Min((jumpIndex + 1) * jump, childList.Count); i++)
            {
                childList[i].SetActive(Vector3.Distance(childList[i].transform.position, actualRealCamera.transform.position) <= workingDistanceForChilds);
            }

            jumpIndex++;
            if (jumpIndex * jump >= childList.Count) jumpIndex = 0;
        }
    }
}
