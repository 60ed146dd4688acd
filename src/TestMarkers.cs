/*
 * Builds three arrays of test markers at random positions around startPosition. After a short
 * delay it also moves mp back and forth in latitude without end. Awake fills the arrays. Start
 * waits 0.2 seconds, then the coroutine waits half a second and switches the step every three
 * seconds.
 */
using Assets.AR_RPG.Scripts.Map3d;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestMarkers : MonoBehaviour
{
    public class MarkerInfo
    {
        public MapCoordinates positon;
        public int id;
    }

    public MarkerInfo[] players;
    public MarkerInfo[] powerPlace;
    public MarkerInfo[] treasurePlace;
    public int countMarkers = 1000;
    public float offset = 0.001f;

    public Vector2 startPosition;

    public MapMarkers gameContext;

    public MapCoordinates mp = new MapCoordinates(44.724998474121094, 37.763710021972656);

    private void Awake()
    {
        players = CreateMarkers();
        powerPlace = CreateMarkers();
        treasurePlace = CreateMarkers();
    }

    public void Start()
    {
        Invoke("DelayStart", 0.2f);
    }

    private void DelayStart()
    {
        StartCoroutine(ChangePosition());
    }
    public IEnumerator ChangePosition()
    {
        float delay = 3;
        yield return new WaitForSeconds(0.5f);

        while (true)
        {
            // The same step is added and then removed, so latitude swings between two values and
            // does not drift.
            mp.latitude += 0.00009999999747378752f;
            yield return new WaitForSeconds(delay);

            mp.latitude -= 0.00009999999747378752f;
            yield return new WaitForSeconds(delay);
        }
    }

    private MarkerInfo[] CreateMarkers()
    {
        List<MarkerInfo> markers = new List<MarkerInfo>(countMarkers);

        for (int i = 0; i < countMarkers; i++)
        {
            float offset = this.offset;
            // Each marker is shifted by the random step minus offset/2; with offset 0.001, a step
            // in 0.0001 to 0.001 gives a shift of -0.0004 to +0.0005.
            float stepX = Random.Range(0.0001f, offset);
            float stepY = Random.Range(0.0001f, offset);

            Vector2 pos = new Vector2(startPosition.x + stepX - offset / 2, startPosition.y + stepY - offset / 2);
            MarkerInfo markerInfo = new MarkerInfo();
            // Ids run from 1 to countMarkers within each array, so the three arrays reuse the same
            // ids.
            markerInfo.id = i + 1;
            markerInfo.positon = new MapCoordinates(pos.y, pos.x);
            markers.Add(markerInfo);
        }

        return markers.ToArray();
    }
}
