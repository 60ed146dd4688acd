/*
 * Rebuilds a debug text panel every 0.3 seconds. The panel shows the GPS fix, the last pressed
 * marker with its distance to the player, WebSocket traffic totals, and Unity's last location
 * accuracy and altitude. The marker line is filled in by an event handler subscribed in Start and
 * only read by the refresh loop, so it shows whichever press came last.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.Map3d.Objects.Markers;
using Assets.AR_RPG.Scripts.Map3d.Utils;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.WebSocket;
using UnityEngine;
using UnityEngine.UI;

public class DebugInfo : MonoBehaviour
{

    public Text text;
    public Assets.AR_RPG.Scripts.Map3d.MapMarkers markers;
    public PlayerCharacterMarker playerCharacterMarker;

    private string markerPressInfo = string.Empty;

    // Use this for initialization
    void Start()
    {
        markers.OnPressMarkerAction += OnPressMarkerAction;
    }

    void OnEnable()
    {
        // Each enable starts another refresh loop.
        StartCoroutine(UpdateInfo());
    }

    private void OnPressMarkerAction(GameMarkerBase mapMarkerBase)
    {
        // The distance comes from MapUtils.DistanceBetweenPointsKm and is printed with four
        // decimals, e.g. "dist - 0.1234".
        markerPressInfo = string.Format("name - {0}\ndist - {1:F4} ", mapMarkerBase.name, MapUtils.DistanceBetweenPointsKm(mapMarkerBase.GetPosition(),
            playerCharacterMarker.GetPosition()));
    }


    private IEnumerator UpdateInfo()
    {
        while (true)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(GetGPSCoord());

            sb.AppendLine(markerPressInfo);

            var send = Assets.NetworkApi.Scripts.WebSocket.WebSocketClient.GetCountSendBytes();
            // Multiplying by 0.001 scales the counter, so 2500 prints as "Send - 2.5 kB".
            sb.AppendLine(string.Format("Send - {0:F1} kB", send.send * 0.001));
            sb.AppendLine(string.Format("Rece - {0:F1} kB", send.back * 0.001));

            // recently recorded location
            LocationInfo lastData = Input.location.lastData;
            sb.AppendLine(string.Format("horizontalAccuracy - {0}", lastData.horizontalAccuracy));
            sb.AppendLine(string.Format("verticalAccuracy - {0}", lastData.verticalAccuracy));
            sb.AppendLine(string.Format("altitude - {0}", lastData.altitude));


            text.text = sb.ToString();
            yield return new WaitForSeconds(0.3f);
        }
    }

    private string GetGPSCoord()
    {
        MapCoordinates mapCoordinates = new MapCoordinates();
        // Yields an empty line when there is no controller instance or GetLocation reports
        // failure, so the panel keeps its layout without a fix.
        if (AccessController<PositionGPSController>.instance != null && AccessController<PositionGPSController>.instance.GetLocation(ref mapCoordinates))
        {
            return string.Format("Lat - {0}\nLon - {1}", mapCoordinates.latitude, mapCoordinates.longitude);

        }

        return string.Empty;
    }


    void Update()
    {
    }
}
