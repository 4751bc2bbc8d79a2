using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A queued event is delivered in Update, in the order queued, to every listener of its type. An
/// event that nobody listens to is dropped.
/// </summary>
public class EventManager : Singleton<EventManager>
{
    public delegate void EventDelegate<T>(T _event) where T : GameEvent;

    Dictionary<Type, Delegate> delegates = new Dictionary<Type, Delegate>();
    Queue<GameEvent> eventQueue = new Queue<GameEvent>();

    public void AddListener<T>(EventDelegate<T> listener) where T : GameEvent
    {
        Delegate listeners;
        delegates.TryGetValue(typeof(T), out listeners);
        delegates[typeof(T)] = Delegate.Combine(listeners, listener);
    }

    public void RemoveListener<T>(EventDelegate<T> listener) where T : GameEvent
    {
        Delegate listeners;
        if (delegates.TryGetValue(typeof(T), out listeners))
        {
            delegates[typeof(T)] = Delegate.Remove(listeners, listener);
        }
    }

    public void QueueEvent(GameEvent _event)
    {
        eventQueue.Enqueue(_event);
    }

    void Update()
    {
        while (eventQueue.Count > 0)
        {
            GameEvent _event = eventQueue.Dequeue();
            Delegate listeners;
            if (delegates.TryGetValue(_event.GetType(), out listeners) && listeners != null)
            {
                listeners.DynamicInvoke(_event);
            }
        }
    }
}
