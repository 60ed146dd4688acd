/*
 * Declares a static callback that takes two linked lists of DownloadTask, a sprite cache and a
 * download queue. UpdateTasks takes the same pair, but its body is empty, so a call has no effect.
 */
using System;
using System.Collections.Generic;
using Assets.AR_RPG.Scripts.Utils;
using static Assets.AR_RPG.Scripts.Utils.ImageFromWeb;
using UnityEngine;

public class DownloadEvents
{
    public static Action<LinkedList<DownloadTask>, LinkedList<DownloadTask>> OnUpdateTaskInfo;

    public static void UpdateTasks(LinkedList<DownloadTask> spritesCache,  LinkedList<DownloadTask> downloadQueue)
    {
    }

}
