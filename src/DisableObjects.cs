/*
 * Treats the objects array as a stack with index as its cursor: each disable deactivates
 * objects[index] and advances, and each enable steps back and reactivates that slot. Objects
 * therefore come back in reverse order. For example, after two disables index is 2, and the next
 * enable reactivates objects[1]. A third action force-disables one active marker under root per
 * call.
 */
using Assets.AR_RPG.Scripts.Map3d.Objects.Markers;
using UnityEngine;

public class DisableObjects : MonoBehaviour
{

    public Transform[] objects;
    private int index = 0;
    public Transform root;

    public void OnDisableOne()
    {
        if (index < 0)
        {
            return;
        }

        // At the end of the array further calls do nothing.
        if (index < objects.Length)
        {

            objects[index].gameObject.SetActive(false);
            index += 1;
        }
    }


    public void OnEnableOne()
    {
        if (index <= 0)
        {
            return;
        }
        index -= 1;
        if (index < 0)
        {
            index = 0;
        }

        objects[index].gameObject.SetActive(true);

    }

    public void OnDosableRendersToOneObject()
    {
        // Walks the markers under root, skipping markers already force-disabled, and stops after
        // the first one it changes.
        MarkerMapBase[] markers = root.GetComponentsInChildren<MarkerMapBase>();
        foreach (var item in markers)
        {
            if (item.gameObject.activeSelf && !item.forceDisableDebug)
            {
                item.ForceDisableDebug();
                break;
            }
        }
    }
}
