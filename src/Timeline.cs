/*
 * Schedules delegates at times measured from Run. Call stores a time and a wrapped delegate with
 * its arguments in parallel lists. Update advances the clock and fires, in insertion order, every
 * event whose time has been reached. As an ITask it can be driven by TaskRunner, and Cleanup skips
 * any events not yet fired.
 */
using System.Collections.Generic;

public class Timeline : ITask
{
    List<float> _times = new List<float>();
    List<ITimelineEvent> _events = new List<ITimelineEvent>();
    float _time;    
    int _nextEventIndex;

    public void Call(float time, System.Action action)
    {
        _times.Add(time);
        _events.Add(new TimelineCall(action));
        // Adding an event moves the index to the end, so the timeline reads as finished until Run
        // resets it.
        _nextEventIndex = _events.Count;
    }

    public void Call<T>(float time, System.Action<T> action, T arg1)
    {
        _times.Add(time);
        _events.Add(new TimelineCall<T>(action, arg1));
        _nextEventIndex = _events.Count;
    }

    public void Call<T1, T2>(float time, System.Action<T1, T2> action, T1 arg1, T2 arg2)
    {
        _times.Add(time);
        _events.Add(new TimelineCall<T1, T2>(action, arg1, arg2));
        _nextEventIndex = _events.Count;
    }

    public void Call<T1, T2, T3>(float time, System.Action<T1, T2, T3> action, T1 arg1, T2 arg2, T3 arg3)
    {
        _times.Add(time);
        _events.Add(new TimelineCall<T1, T2, T3>(action, arg1, arg2, arg3));
        _nextEventIndex = _events.Count;
    }

    public void Run()
    {
        _time = 0;
        _nextEventIndex = 0;
    }

    public bool Update(float dt)
    {
        _time += dt;
        // Events must be added in non-decreasing time order, because the loop stops at the first
        // event still in the future. With times 0.5 and 1.0, an Update of 0.6 fires the first
        // event; an Update of 0.5 then reaches 1.1, fires the second and returns true.
        while (_nextEventIndex < _events.Count)
        {
            if (_times[_nextEventIndex] > _time)
                break;

            _events[_nextEventIndex].Send();
            _nextEventIndex++;
        }
        return IsFinished;
    }

    public void Cleanup()
    {
        _time = 0;
        // Moving the index to the end skips any events not yet fired.
        _nextEventIndex = _events.Count;
    }

    public void Clear()
    {
        _time = 0;
        _times.Clear();
        _events.Clear();
        _nextEventIndex = _events.Count;
    }

    public bool IsFinished
    {
        get {
            return _nextEventIndex == _events.Count;
        }
    }
}

/// <summary>
/// Wraps a delegate with no arguments; the generic variants below store their arguments when the
/// event is scheduled and pass them on Send.
/// </summary>
public struct TimelineCall : ITimelineEvent
{
    public System.Action action;

    public TimelineCall(System.Action action)
    {
        this.action = action;
    }

    public void Send()
    {
        action();
    }
}

public struct TimelineCall<T1> : ITimelineEvent
{
    public System.Action<T1> action;
    public T1 arg1;

    public TimelineCall(System.Action<T1> action, T1 arg1)
    {
        this.action = action;
        this.arg1 = arg1;
    }

    public void Send()
    {
        action(arg1);
    }
}

public struct TimelineCall<T1, T2> : ITimelineEvent
{
    public System.Action<T1, T2> action;
    public T1 arg1;
    public T2 arg2;

    public TimelineCall(System.Action<T1, T2> action, T1 arg1, T2 arg2)
    {
        this.action = action;
        this.arg1 = arg1;
        this.arg2 = arg2;
    }

    public void Send()
    {
        action(arg1, arg2);
    }
}

public struct TimelineCall<T1, T2, T3> : ITimelineEvent
{
    public System.Action<T1, T2, T3> action;
    public T1 arg1;
    public T2 arg2;
    public T3 arg3;

    public TimelineCall(System.Action<T1, T2, T3> action, T1 arg1, T2 arg2, T3 arg3)
    {
        this.action = action;
        this.arg1 = arg1;
        this.arg2 = arg2;
        this.arg3 = arg3;
    }

    public void Send()
    {
        action(arg1, arg2, arg3);
    }
}
