/*
 * Provides a public OnStart method with an empty body, so calling it, for example from a UI
 * button, has no effect.
 */
using UnityEngine;

public class DebugStartAttack : MonoBehaviour
{

    public void OnStart()
    {

    }
}
