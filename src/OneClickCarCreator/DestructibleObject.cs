/*
 * Makes car parts take damage and dent their meshes on impact. Start chooses a setup: a main body
 * with a CarController gathers the meshes under its Body child; a meshless object copies itself
 * onto its mesh children and removes itself; a part with a mesh gets a collider, a Rigidbody
 * unless it is the main body, and a recorded local pose. Each collision with another object dents
 * nearby vertices through OnMeshForce and adds damage through Hit. At 100 damage the main body
 * destroys its car and a detachable part leaves its parent, while Update holds intact parts at
 * their recorded pose.
 */
using RALNEVAN.Basics;
using System.Collections.Generic;
using UnityEngine;

namespace RALNEVAN.OneClickCarCreator
{
    public class DestructibleObject : MonoBehaviour
    {
        public bool mainCarBody = false;
        public bool autodetachablePart = false;
        public float fragilityMultiplier = 1;

        /// <summary>
        /// Slerp factor in OnMeshForce: 0 pushes vertices straight away from the impact point, and
        /// 1 pulls them horizontally toward this object's position.
        /// </summary>
        public float impactDirManipulator = 0;

        public float maxMoveDelta = 1;
        /// <summary>
        /// Collision strength that maps to the full deformation force of 1; stronger hits are
        /// clamped.
        /// </summary>
        public float maxCollisionStrength = 50;
        public float YforceDamp = 0.1f;

        public float damageLevel = 0;

        public float demolutionRange = 0.5f;
        /// <summary>
        /// A hit whose scaled power is below this adds no damage at all.
        /// </summary>
        public float minimunDamageIncrementToBeConsidered = 10;


        Vector3 basePosition;
        Quaternion baseRotation;
        float sqrDemRange;

        List<MeshFilter> meshFilterList = new List<MeshFilter>();

        bool destroyed = false;

        /// <summary>
        /// Car this part belongs to. It is set in Start and used to ignore collisions with the same
        /// car and to reparent the part in Restore.
        /// </summary>
        CarController carControllerParent;

        public void Start()
        {
            if (!GetComponent<MeshFilter>())    //Only if part has got mesh, it is a customizable part (like a spoiler, or a fender ...
            {
                //We ignore the check, and init the childs as destructible
                if (mainCarBody && gameObject.GetComponent<CarController>())
                {
                    Transform body = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(transform, "Body");   //We must always put the body on the right name

                    RALNEVAN.Basics.BasicFunctions.GetMeshFilterChildListInATransform(body, ref meshFilterList);

                    carControllerParent = GetComponent<CarController>();
                }
                else
                {
                    // Only direct children with a MeshFilter get the component, and only
                    // autodetachablePart and fragilityMultiplier are copied. A main body without a
                    // CarController also lands here. DestroyImmediate removes this component at
                    // once, and the copies take the mesh branch when their own Start runs.
                    foreach (Transform child in transform)
                    {
                        if (child.gameObject.GetComponent<MeshFilter>())
                        {
                            child.gameObject.AddComponent<DestructibleObject>();
                            child.GetComponent<DestructibleObject>().autodetachablePart = autodetachablePart;
                            child.GetComponent<DestructibleObject>().fragilityMultiplier = fragilityMultiplier;
                        }
                    }
                    DestroyImmediate(this);
                }
            }
            else
            {
                if (!gameObject.GetComponent<Collider>())
                {
                    // A collider is required for OnCollisionEnter to receive contacts.
                    gameObject.AddComponent<BoxCollider>();
                }

                if (!mainCarBody && !gameObject.GetComponent<Rigidbody>())
                {
                    // Hit sets the velocity of this Rigidbody when a detachable part breaks off.
                    gameObject.AddComponent<Rigidbody>();
                }

                // Update restores this local pose each frame while the part is not destroyed.
                basePosition = transform.localPosition;
                baseRotation = transform.localRotation;

                meshFilterList.Add(gameObject.GetComponent<MeshFilter>());     //Little bug, if parent is not destructible, we have no info

                carControllerParent = BasicFunctions.GetParentCarController(transform);
                if (carControllerParent == null)
                {
                    //We dont need to worry about, any custom part can be out of a car
                }
            }

            // Squared so that OnMeshForce can compare squared distances; the default of 0.5 gives
            // 0.25.
            sqrDemRange = demolutionRange * demolutionRange;
        }

        // Update is called once per frame
        void Update()
        {
            if (!destroyed && !mainCarBody)       //If is the main body, we use a simpler configuration without modifing it's core defaults (maybe must be changed while a car is cleaned or restored)
            {
                // Writing the local pose every frame overrides any motion from the part's
                // Rigidbody; once destroyed, the part is no longer pinned.
                transform.localPosition = basePosition;
                transform.localRotation = baseRotation;
            }
        }

        /// <summary>
        /// Clears the damage and reparents the part to the car's root transform, whatever the
        /// original parent was; Update then puts it back at the recorded local pose under that
        /// parent. Mesh dents are left as they are.
        /// </summary>
        public void Restore()
        {
            damageLevel = 0f;
            destroyed = false;

            if (carControllerParent)
            {
                transform.parent = carControllerParent.transform;
            }
        }

        public float GetDamageLevel()
        {
            return damageLevel;
        }
        public void Hit(float multiplier, float hitPower, string zone)
        {
            // Example: fragility 1 and strength 30 give 30, which passes the default threshold of
            // 10 and takes damage from 80 to 110, clamped to 100, marking the part destroyed.
            // Strength 8 is ignored, and so is any negative strength.
            float damageHitPower = multiplier * hitPower;

            if (damageHitPower >= minimunDamageIncrementToBeConsidered)
            {
                damageLevel += damageHitPower;

                if (damageLevel >= 100)
                {
                    damageLevel = 100;

                    destroyed = true;

                    if (mainCarBody)
                    {
                        if (carControllerParent)
                        {
                            carControllerParent.DestroyCar();
                        }
                    }
                    else if (autodetachablePart)
                    {
                        // Unparenting lets the part fall under its own Rigidbody, and the upward
                        // 10 units per second pops it clear.
                        transform.parent = null;
                        gameObject.GetComponent<Rigidbody>().velocity += (10 * Vector3.up);
                    }
                }
            }
        }

        public void OnCollisionEnter(Collision collision)
        {
            bool checkAgain = true;

            bool sameCarHit = false;

            // Found by walking up from the other collider. When this part has no car, no collision
            // counts as a same-car hit.
            CarController carController = BasicFunctions.GetParentCarController(collision.collider.transform);

            if (carControllerParent && carControllerParent == carController)
            {
                sameCarHit = true;
            }

            if (sameCarHit)
            {
                checkAgain = false;
            }

            if (checkAgain)
            {
                Vector3 relativeVelocity = collision.relativeVelocity;

                relativeVelocity.y *= YforceDamp;

                // Strength is the damped speed times the cosine between the first contact's normal
                // and the direction from the contact to this object, so glancing hits count less.
                // Example: a relative velocity of (10, 4, 0) with YforceDamp 0.1 becomes (10, 0.4,
                // 0), with a magnitude of about 10.01; a cosine of 0.8 gives about 8. The mesh
                // force is then 8 / 50 = 0.16, and Hit ignores 8 because it is under 10.
                Vector3 localImpactBodyPoint = transform.position - collision.contacts[0].point;

                float velocityStrenght = relativeVelocity.magnitude * Vector3.Dot(collision.contacts[0].normal, localImpactBodyPoint.normalized);   //We force that the relativeVelocity is away from the normal (normal is away as well)

                OnMeshForce(collision.contacts[0].point, Mathf.Clamp01(velocityStrenght / maxCollisionStrength));

                Hit(fragilityMultiplier, velocityStrenght, "OnCollisionEnter: " + gameObject.name);
            }
        }

        public void OnMeshForce(Vector4 originPosAndForce)
        {
            // The xyz components carry the origin position and w carries the force.
            OnMeshForce((Vector3)originPosAndForce, originPosAndForce.w);
        }

        public void OnMeshForce(Vector3 originPos, float force)
        {
            force = Mathf.Clamp01(force);

            for (int i = 0; i < meshFilterList.Count; i++)
            {
                // Reading MeshFilter.mesh gives the object its own mesh instance, so dents leave
                // the shared asset untouched; vertices returns a copy, so the array must be
                // written back.
                var vertices = meshFilterList[i].mesh.vertices;

                for (var j = 0; j < vertices.Length; j++)     //We need to use "normalized" vertex,  and include transformScale !! 
                {
                    // Scale comes from this object's transform for every mesh in the list, while
                    // position and rotation come from each mesh's own transform.
                    Vector3 meshVertexPos = Vector3.Scale(vertices[j], transform.localScale);        //Vertex isn't consider tranform.localPosition as well, so, we must apply the scaling first!

                    Vector3 meshVertexPosWithDispacement = meshFilterList[i].transform.position + meshFilterList[i].transform.rotation * meshVertexPos;

                    Vector3 impactVector = meshVertexPosWithDispacement - originPos;

                    Vector3 directionToDragIntoCenterOfMass = transform.position - meshVertexPosWithDispacement;
                    directionToDragIntoCenterOfMass.y = 0;

                    if (impactVector.sqrMagnitude < sqrDemRange)
                    {
                        // Falloff uses squared distance. Example: range 0.5 (squared 0.25) and a
                        // vertex 0.25 away (squared 0.0625) give dif 0.25; with force 0.16 and
                        // maxMoveDelta 1, the vertex moves 0.16 × 0.75 = 0.12 units.
                        float dif = Mathf.Clamp01(impactVector.sqrMagnitude / sqrDemRange);     //0 means 100% hit
                        float deltaMove = force * (1 - dif) * maxMoveDelta;
                        Vector3 adjustedDirection = Vector3.Slerp(impactVector, directionToDragIntoCenterOfMass, impactDirManipulator).normalized * deltaMove;
                        // The world offset is turned back by this object's rotation only, not by
                        // each mesh's own rotation, and no scale is undone.
                        vertices[j] += Quaternion.Inverse(transform.rotation) * adjustedDirection;
                    }
                }

                // Writing back and recalculating the bounds keeps culling in step with the dented
                // shape.
                meshFilterList[i].mesh.vertices = vertices;
                meshFilterList[i].mesh.RecalculateBounds();
            }
        }


    }
}
