/*
 * Replays a recorded battle log from a text asset for debugging. Parse cuts the text into blocks
 * between separator lines. It keeps battle-event blocks with their timestamps, and it maps a
 * battle-info block to the battle state. StartFromDebug parses, sends that state to
 * BattleController and sets a static flag. Any BattleLogPlayer that wakes after that parses again
 * and replays the events with the recorded gaps between them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.AR_RPG.Scripts.GameControllerScripts;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Events.Event;
using LitJson;
using UnityEngine;

public class BattleLogPlayer : MonoBehaviour
{
    /// <summary>
    /// Static, so it outlives this instance. It is only ever set to true, so every BattleLogPlayer
    /// woken after StartFromDebug replays.
    /// </summary>
    private static bool isStartFromEditor = false;

    public class EventBattle
    {
        public DateTime dataTime;
        public string eventString;
    }

    public TextAsset debugAsset;


    /// <summary>
    /// Parse appends to this list without clearing it, so parsing twice on one instance queues
    /// every event twice.
    /// </summary>
    public List<EventBattle> eventsBlocks = new List<EventBattle>();

    private EventBattleInfo.BattleStateInfo info;

    /// <summary>
    /// A block starts after a line containing this text and ends at the next such line.
    /// </summary>
    private string splitPattern = "**********************************************";


    void Awake()
    {
        if (isStartFromEditor)
        {
            StartSendEvents();
        }
    }

    public void StartSendEvents()
    {
        Parse();
        StartCoroutine(StartSend());
    }

    public void StartFromDebug()
    {
        Parse();
        if (info != null)
        {
            AccessController<BattleController>.instance.OnEventBattleInfo(info);
        }

        isStartFromEditor = true;
    }

    private IEnumerator StartSend()
    {
        // Waits 3 s before the first event. After that, each event waits the time between its
        // timestamp and the previous one, so events at 10:00:00 and 10:00:02.5 are sent 2.5 s
        // apart.
        yield return new WaitForSeconds(3);

        DateTime? currentDataTime  = null;

        foreach (EventBattle eventsBlock in eventsBlocks)
        {
            if (currentDataTime != null)
            {
                TimeSpan delayTime = eventsBlock.dataTime - currentDataTime.Value;

                yield return new WaitForSeconds((float)delayTime.TotalSeconds);
            }

            Send(eventsBlock.eventString, eventsBlock.dataTime);
            currentDataTime = eventsBlock.dataTime;
        }
    }

    private void Send(string sendString, DateTime dataTime)
    {
        // Maps the block's JSON text to a BattleEvent with LitJson and hands it to the
        // BattleController instance.
        var publicMessage = JsonMapper.ToObject<EventBattleEvent.BattleEvent>(sendString);

        AccessController<BattleController>.instance.OnEventBattleEvent(publicMessage);
    }

    private void Parse()
    {
        // Splitting on '\n' leaves a trailing '\r' on each line of a CRLF file.
        string[] lines = debugAsset.text.Split('\n');

        List<string> strList = new List<string>();


        List<string> listLines = new List<string>(100);

        for (int i = 0; i < lines.Length; i++)
        {
            string line = lines[i];

            if (line.Contains(splitPattern))
            {
                listLines.Clear();
                // Moves past the separator to the block's first line.
                i++;
                for (int j = i; j < lines.Length; j++)
                {
                    // The block ends at the next separator or at the text's last line, and that
                    // last line is not added to the block.
                    if ((j >= (lines.Length - 1)) || lines[j].Contains(splitPattern))
                    {
                        // After the outer loop's i++, scanning resumes at the separator j, which
                        // then starts the next block.
                        i = j - 1;
                        if (listLines.Count == 0)
                        {
                            break;
                        }
                        // The first line names the block type. For a battle event, the time is the
                        // second space-separated token of the second line.
                        if (listLines[0].Contains("event.battle_event"))
                        {
                            string result = String.Join("\n", listLines.ToArray());

                            EventBattle battle = new EventBattle();

                            // For a second line of "t 12:00:05\r", Split(' ')[1] gives
                            // "12:00:05\r". The "\r" is removed, and DateTime.Parse reads 12:00:05
                            // on the current date.
                            string datetime = listLines[1].Split(' ')[1].Replace("\r", string.Empty);

                            battle.dataTime = DateTime.Parse(datetime);

                            // Drops the two header lines, so that only the JSON body is kept.
                            listLines.RemoveAt(0);
                            listLines.RemoveAt(0);

                            battle.eventString = String.Join("\n", listLines.ToArray());

                            eventsBlocks.Add(battle);

                            strList.Add(result);
                        }
                        else if (listLines[0].Contains("battle_info"))
                        {
                            // Drops the two header lines and maps the rest to the battle state. A
                            // later battle_info block replaces an earlier one.
                            listLines.RemoveAt(0);
                            listLines.RemoveAt(0);
                            string param = String.Join("\n", listLines.ToArray());
                            info = JsonMapper.ToObject<EventBattleInfo.BattleStateInfo>(param);
                        }
                        // Once one block is handled, control returns to the outer loop.
                        break;
                    }
                    listLines.Add(lines[j]);
                }
            }
        }
    }
}
