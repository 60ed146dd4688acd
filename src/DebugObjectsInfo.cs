/*
 * Waits one frame, then every half second copies the sizes of the global stash and place
 * dictionaries into inspector-visible counters. A dictionary that is null leaves its counter at
 * its previous value.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.NetworkApi.Scripts.WebSocket;
using UnityEngine;

public class DebugObjectsInfo : MonoBehaviour
{

    #region DataObjects

    [System.Serializable]
    public class ThingsInfo
    {
        public string thingName;
        public int id;

    }

    #endregion


    public int countPlace;
    public int countStash;

    void OnEnable()
    {
        StartCoroutine(UpdateInEditor());

    }


    private IEnumerator UpdateInEditor()
    {
        // Skipping the first frame gives other components a frame to set up the global
        // dictionaries before the first read.
        yield return null;


        while (true)
        {
            if (GlobalGameInfo.dictStashInfo != null)
            {
                countStash = GlobalGameInfo.dictStashInfo.Count;
            }

            if (GlobalGameInfo.dictPlaceInfo != null)
            {
                countPlace = GlobalGameInfo.dictPlaceInfo.Count;
            }
            yield return new WaitForSeconds(0.5f);
        }
    }
}
