using UnityEngine;

/// <summary>
/// Tutorial index set in the inspector; OnStartTutorial has an empty body.
/// </summary>
public class DebugStartTuttorial : MonoBehaviour
{
    public int indexTutorial;

    public void OnStartTutorial()
    {
    }
}
