/*
 * Sets the target frame rate from fps at start, with vsync off so that the target applies.
 */
using UnityEngine;

public class SetFps : MonoBehaviour
{
	public int fps;
	void Start ()
    {
		Application.targetFrameRate = fps;
        QualitySettings.vSyncCount = 0;
    }
}
