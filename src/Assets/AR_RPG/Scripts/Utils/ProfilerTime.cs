using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Utils
{
/// <summary>
/// Простой профайлер процессов.
/// В методе PrintAllAClear(); в конце считается вычитание из текущего времени суммы до начала метода(start) и после(end)
/// PrintAllAClear очищает результаты и кеш проходяего выделеного участка кода
/// </summary>
public class ProfilerTime
{
    /// <summary>
    /// Список таймеров
    /// </summary>
    private static Dictionary<string, ProfilerTicket> watchers = new Dictionary<string, ProfilerTicket>();

    /// <summary>
    /// Таймер начала
    /// </summary>
    /// <param name="name"></param>
    public static void StartTime(string name)
    {
        // This stopwatch times only the bookkeeping below, so its cost can be subtracted from the
        // result later.
        Stopwatch start = new Stopwatch();
        start.Start();
        ProfilerTicket profilerTicket = null;
        if (watchers.TryGetValue(name, out profilerTicket) == false)
        {
            profilerTicket = new ProfilerTicket();
            profilerTicket.current = new Stopwatch();
            watchers.Add(name, profilerTicket);
        }
        // Calling StartTime again with the same name restarts the timer and drops the earlier
        // measurement.
        profilerTicket.current.Reset();
        profilerTicket.current.Start();
        start.Stop();
        profilerTicket.start = start.Elapsed.TotalMilliseconds;
    }
    /// <summary>
    /// Таймер конца
    /// </summary>
    /// <param name="name"></param>
    public static void EndTime(string name)
    {
        // An unknown name returns early, and an EndTime without a matching StartTime is silently
        // ignored.
        Stopwatch endStopTiker = new Stopwatch();
        endStopTiker.Start();

        ProfilerTicket profilerTicket;
        if (watchers.TryGetValue(name, out profilerTicket) == false)
        {
            return;
        }
        endStopTiker.Stop();
        profilerTicket.end = endStopTiker.Elapsed.TotalMilliseconds;
        profilerTicket.current.Stop();
    }

    /// <summary>
    /// отчет
    /// </summary>
    public static void PrintAllAClear()
    {
        foreach (var watcher in watchers)
        {
            ProfilerTicket ticket = watcher.Value;
            // Reported time is the measured section minus the bookkeeping cost of StartTime and
            // EndTime, e.g. 12.5 - (0.1 + 0.05) = 12.35 ms.
            string str = string.Format("{0}", ticket.current.Elapsed.TotalMilliseconds - (ticket.start+ticket.end));
            UnityEngine.Debug.Log(watcher.Key + "- ms - <color=red>" + str + "</color>");
        }

        foreach (var watcher in watchers)
        {
            watcher.Value.current.Stop();
        }

        // All timers are dropped after the report, so every section has to be started again before
        // the next print.
        watchers.Clear();
    }
    public class ProfilerTicket
    {
        public double start;
        public double end;
        public Stopwatch current;
    }
}
}
