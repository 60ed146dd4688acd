/*
 * Shows the average frame rate on this object's Text, refreshed every updateInterval seconds and
 * coloured red below 10, yellow below 30 and green otherwise. Start turns off vSync and the frame
 * rate target in both editor and player, so the readout is not capped by them.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPS : MonoBehaviour
{
    public float updateInterval = 0.5F;

    private float accum = 0;
    private int frames = 0;
    private float timeleft;
    Text text;

    void Start()
    {
        text = GetComponent<Text>();

        timeleft = updateInterval;

        if (Application.isEditor)
        {
            QualitySettings.vSyncCount = 0;
        }
        else
        {
            QualitySettings.vSyncCount = 0;
        }
        Application.targetFrameRate = 0;

    }

    void Update()
    {
        timeleft -= Time.deltaTime;
        // Adds the per-frame rate, scaled by timeScale. Example: 30 frames of 1/60 s at timeScale
        // 1 add up to 1800, and 1800 / 30 gives 60, shown in green.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        if (timeleft <= 0.0)
        {
            float avFPS = accum / frames;

            text.text = string.Format("{0:F0}", avFPS);

            if (avFPS < 10)
            {
                text.color = Color.red;
            }
            else if (avFPS < 30)
            {
                text.color = Color.yellow;

            }
            else
            {
                text.color = Color.green;
            }

            // Resets the window so each reading averages only the frames since the last one.
            timeleft = updateInterval;
            accum = 0;
            frames = 0;
        }
    }
}
