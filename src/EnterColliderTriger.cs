/*
 * Passes this object's trigger enter and exit callbacks to optional Action listeners, logging each
 * one. Every time the component is enabled, it switches colliderSet off for 0.1 seconds and then
 * back on.
 */
using System.Collections;
using UnityEngine;

public class EnterColliderTriger : MonoBehaviour
{
    public System.Action<Collider> OnTriggerEnterEvent;
    public System.Action<Collider> OnTriggerExitEvent;

    public Collider colliderSet;
    void OnTriggerEnter(Collider other)
    {
        Debug.Log("OnTriggerEnter - " + other.name);
        
        if (this.OnTriggerEnterEvent != null)
        {
            this.OnTriggerEnterEvent(other);
        }
    }

    void OnTriggerExit(Collider other)
    {
        Debug.Log("OnTriggerExit - " + other.name);
        if (this.OnTriggerExitEvent != null)
        {
            this.OnTriggerExitEvent(other);
        }
    }

    void OnEnable()
    {
        StartCoroutine(UpdateCollider());
    }
    /// <summary>
    /// WaitForSeconds uses scaled time, so while Time.timeScale is 0 the collider stays off. If the
    /// GameObject is deactivated during the wait, the coroutine stops and colliderSet stays
    /// disabled.
    /// </summary>
    IEnumerator UpdateCollider()
    {
        colliderSet.enabled = false;
        yield return new WaitForSeconds(0.1f);
        colliderSet.enabled = true;
    }
}
