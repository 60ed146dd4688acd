/*
 * Mirrors the current player character from GlobalGameInfo into serializable inspector fields
 * every half second. The copied values are the object and character IDs, the active character ID,
 * the inventory sorted by item ID, the stats as name/value strings, and the labyrinth flags. The
 * character count comes from the global characters dictionary. Each pass builds new lists, so the
 * inspector always shows a snapshot rather than live references to the lists.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.NetworkApi.Scripts.WebSocket;
using static ServerTypes;
using UnityEngine;

public class DebugPlayerInfo : MonoBehaviour
{

    #region DataObjects

    [System.Serializable]
    public class ThingsInfo
    {
        public string thingName;
        public int id;

    }

    [System.Serializable]
    public class StatsInfo
    {
        public string name;
        public string value;
    }

    [System.Serializable]
    public class LabyrinthDataDebug
    {
        public bool closed;
        public bool gateOpened;
        public bool haveGateKey;
    }

    #endregion

    public long playerCharacterId;
    public long playerObjectId;
    public long activeCharacterId;
    public int dictCharactersCount;

    [Header("Inventory")]
    public List<InventoryItem> listThings;

    [Header("Inventory")]
    public List<StatsInfo> statsInfo;

    [Header("LabyrinthData")]
    public LabyrinthDataDebug labyrinthData;

    void OnEnable()
    {
        StartCoroutine(UpdateInEditor());

    }


    private IEnumerator UpdateInEditor()
    {
        // One frame of delay before the first read, so other components can populate
        // GlobalGameInfo first.
        yield return null;


        while (true)
        {
            if (GlobalGameInfo.currentPlayerCharacterInfo != null)
            {
                CharInfo character = GlobalGameInfo.currentPlayerCharacterInfo;
                playerObjectId = character.objectId;
                playerCharacterId = character.characterId;
                activeCharacterId = GlobalGameInfo.activeCharacterId;
                // The items are copied one by one into a fresh list, so the sort below reorders
                // only this copy and never the character's own array.
                InventoryItem[] items = character.inventory.items;
                listThings = new List<InventoryItem>();
                foreach (var item in items)
                {
                    listThings.Add(item);
                }
            }

            if (GlobalGameInfo.currentPlayerCharacterInfo != null)
            {
                CharInfo character = GlobalGameInfo.currentPlayerCharacterInfo;
                // Each Stat becomes a name/value pair of strings holding its stat and value
                // fields.
                Stat[] stats = character.stats.GetStats();
                statsInfo = new List<StatsInfo>();
                foreach (var item in stats)
                {
                    var stat = new StatsInfo();
                    stat.name = item.stat;
                    stat.value = item.value;
                    statsInfo.Add(stat);
                }
            }

            if (GlobalGameInfo.currentPlayerCharacterInfo != null)
            {
                LabyrinthData charLabyrinth = GlobalGameInfo.currentPlayerCharacterInfo.labyrinth;
                if (charLabyrinth == null)
                {
                    // A character without labyrinth data clears the panel instead of leaving the
                    // previous character's flags.
                    labyrinthData = null;
                }
                else
                {
                    labyrinthData = new LabyrinthDataDebug();
                    // A missing value reads as false.
                    labyrinthData.closed = charLabyrinth.closed ?? false;
                    labyrinthData.gateOpened = charLabyrinth.gateOpened ?? false;
                    labyrinthData.haveGateKey = charLabyrinth.haveGateKey ?? false;

                }
            }

            // Ascending itemId order keeps the inspector list stable between refreshes, e.g. IDs
            // 7, 2, 5 show as 2, 5, 7.
            listThings = listThings.OrderBy(x => x.itemId).ToList();

            if (GlobalGameInfo.dictCharactersInfo != null)
            {
                // If the dictionary is null the count keeps its last value.
                dictCharactersCount = GlobalGameInfo.dictCharactersInfo.Count;
            }

            yield return new WaitForSeconds(0.5f);
        }
    }
}
