/*
 * Static relay that wraps API traffic into DebugInfoApiQuery records and broadcasts them to
 * OnUpdate subscribers, with a separate OnCountQuery channel for an integer count. Socket events,
 * and name-and-data pairs that found no handler, both get their JSON pretty-printed, go through a
 * log call and then go out through Update.
 */
using System;
using Assets.NetworkApi.Scripts.Api.Events;
using static Assets.NetworkApi.Scripts.WebSocket.WebSocketClient.WWWServerCommand;


public class ApiDebuger
{
    public static Action<DebugInfoApiQuery> OnUpdate;
    public static Action<int> OnCountQuery;

    public static void UpdateCountQuery(int count)
    {
        if (OnCountQuery != null)
        {
            OnCountQuery(count);
        }
    }
    public static void Update(DebugInfoApiQuery info)
    {
        // The null check makes raising with no subscribers a no-op; a subscriber that throws stops
        // the multicast, and the exception reaches the caller.
        if (OnUpdate != null)
        {
            OnUpdate(info);
        }
    }

    public static void UpdateEvent(WebSocketEvent eventSocket)
    {
        var debugInfoApiQuery = new DebugInfoApiQuery();
        debugInfoApiQuery.apiName = eventSocket.name;
        debugInfoApiQuery.replyJsonString = PrettyJson.FormatJson(eventSocket.GetJson());
        LogEvent(debugInfoApiQuery);
        Update(debugInfoApiQuery);
    }


    public static void UpdateDontFindEventHandler(string name, string data)
    {
        var debugInfoApiQuery = new DebugInfoApiQuery();
        debugInfoApiQuery.apiName = name;
        debugInfoApiQuery.replyJsonString = PrettyJson.FormatJson(data);
        LogEventNoFind(debugInfoApiQuery);
        Update(debugInfoApiQuery);
    }

    public static void Log(DebugInfoApiQuery info)
    {
    }

    public static void LogEvent(DebugInfoApiQuery info)
    {
    }

    public static void LogEventNoFind(DebugInfoApiQuery info)
    {
    }
}
