/*
 * Each call deactivates the first object in the array that is active in the hierarchy, one per
 * call. Once none is active, a call does nothing.
 */
using Assets.AR_RPG.Scripts.Map3d.Objects.Markers;
using UnityEngine;

public class DisableOneObjects : MonoBehaviour
{

    public GameObject[] gameObjects;

    public void OnDisableOneObject()
    {
        foreach (var item in gameObjects)
        {
            if (item.activeInHierarchy)
            {
                item.SetActive(false);
                break;
            }
        }
    }
}
