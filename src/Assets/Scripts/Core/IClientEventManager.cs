/*
 * EventDispatcher maps event names to ordered handler lists. IClientEventManager holds the one
 * shared dispatcher, which stays null until Init runs.
 */
using System.Collections.Generic;

public delegate void EventCallBack(object args);

/// <summary>String events, several handlers each, called in the order they were added.</summary>
public class EventDispatcher
{
    private Dictionary<string, List<EventCallBack>> mListeners = new Dictionary<string, List<EventCallBack>>();

    public void AddEventListener(string type, EventCallBack callBack)
    {
        List<EventCallBack> list;
        if (!mListeners.TryGetValue(type, out list))
        {
            list = new List<EventCallBack>();
            mListeners.Add(type, list);
        }
        // Delegate equality compares method and target, so adding the same handler twice keeps one
        // entry.
        if (!list.Contains(callBack))
        {
            list.Add(callBack);
        }
    }

    public void RemoveEventListener(string type, EventCallBack callBack)
    {
        List<EventCallBack> list;
        if (mListeners.TryGetValue(type, out list))
        {
            // The list stays in the dictionary even when it becomes empty.
            list.Remove(callBack);
        }
    }

    public void DispatchEvent(string type, object args)
    {
        List<EventCallBack> list;
        if (!mListeners.TryGetValue(type, out list))
        {
            return;
        }
        // a handler may add or remove handlers while the event runs
        foreach (EventCallBack callBack in list.ToArray())
        {
            // Runs over a snapshot: a handler removed mid-dispatch still runs this time, and one
            // added runs only from the next dispatch.
            callBack(args);
        }
    }
}

public static class IClientEventManager
{
    public static EventDispatcher ClientDispatcher = null;

    public static void Init()
    {
        // Calling Init again replaces the dispatcher and drops every registered handler.
        ClientDispatcher = new EventDispatcher();
    }
}
