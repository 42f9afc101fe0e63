/*
 * Shows its mesh when a collider enters its trigger and hides it when any collider leaves, even if
 * another one is still inside. Both events are logged.
 */
using UnityEngine;

public class XWorldLimit : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        this.GetComponent<MeshRenderer>().enabled = true;
        Debug.Log("X OnTriggerEnter");
    }

    private void OnTriggerExit(Collider other)
    {
        this.GetComponent<MeshRenderer>().enabled = false;
        Debug.Log("X OnTriggerExit");
    }
}
