/*
 * Marks its GameObject in Awake to survive scene loads, so it persists after the scene that
 * created it is unloaded.
 */
using UnityEngine;

public class DontDestroyOnLoadThis : MonoBehaviour
{

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }
}
