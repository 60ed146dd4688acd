/*
 * Toggles its own game object's active state on each call to OnSwitchBool.
 */
using UnityEngine;

public class SwitchBool : MonoBehaviour
{
    public void OnSwitchBool()
    {
        gameObject.SetActive(!gameObject.activeSelf);
    }

    void Start () {
		
	}
	
	void Update () {
		
	}
}
