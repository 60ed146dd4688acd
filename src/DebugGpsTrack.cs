/*
 * Replays a recorded track from a text asset, one "latitude_longitude" line every `time` seconds,
 * into two static nullable fields that other code can poll; both stay null until the first line is
 * applied.
 */
using UnityEngine;
using System.Collections;

public class DebugGpsTrack : MonoBehaviour
{

    public TextAsset textTrack;
    public float time;

    public static double? latitude;
    public static double? longitude;

    // Use this for initialization
    void Awake()
    {
        string[] lines = textTrack.text.Split('\n');
        StartCoroutine(Play(lines));
    }

    private IEnumerator Play(string[] lines)
    {
        foreach (var line in lines)
        {
            Set(line);
            yield return new WaitForSeconds(time);
        }
    }

    private void Set(string line)
    {
        string[] latLon = line.Split('_');
        // Parsing uses the invariant culture, so the file must use '.' as the decimal separator
        // whatever the device locale is.
        latitude = double.Parse(latLon[0], System.Globalization.CultureInfo.InvariantCulture);
        longitude = double.Parse( latLon[1], System.Globalization.CultureInfo.InvariantCulture);
        Debug.Log(latitude + " - " + longitude);

    }
}
