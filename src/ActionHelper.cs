/*
 * Runs game steps as frame-driven actions: each IAction gets one Play call, then Update with the
 * elapsed time each frame until Update returns true. ActionSequence chains children so that the
 * next child's Play runs in the same Update where the previous child finished.
 * ActionHelper.Coroutine drives any action from a Unity coroutine, calling Update once in the same
 * frame as Play before its first yield.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ActionCall : IAction
{
    public delegate void Call();

    private Call _call;

    public ActionCall(Call call)
    {
        _call = call;
    }

    public void Play()
    {
        // The delegate runs during Play, and Update reports completion on its first call.
        _call();
    }

    public bool Update(float dt)
    {
        return true;
    }
}

class ActionSequence : IAction
{
    List<IAction> _actions = new List<IAction>();

    int _currentActionIndex;

    public void Add(IAction action)
    {
        _actions.Add(action);
    }

    public void Play() 
    {
        // An empty sequence plays nothing, and Update then returns true at once because index 0 is
        // not below a count of 0.
        if (_actions.Count == 0)
            return;
        
        _currentActionIndex = 0;
        _actions[0].Play(); 
    }

    public bool Update(float dt)
    {
        if (_currentActionIndex >= _actions.Count)
            return true;
        
        var child = _actions[_currentActionIndex];
        if (child.Update(dt))
        {
            _currentActionIndex += 1; 
            if (_currentActionIndex < _actions.Count)
            {
                _actions[_currentActionIndex].Play();
            }
        }

        // Completion is reported one call after the last child finishes: with two children, the
        // Update that finishes child 1 moves the index to 2 and returns false, and the next call
        // returns true.
        return false;
    }

    public void Wait(float t)
    {
        Add(new ActionWaitSeconds(t));
    }

    public void Call(ActionCall.Call call)
    {
        Add(new ActionCall(call));
    }

    public void WaitButton(Button button)
    {
        Add(new ActionWaitButton(button));
    }

    public void Show(GameObject go)
    {
        Add(new ActionShow(go, true));
    }

    public void Show(Component c)
    {
        Add(new ActionShow(c.gameObject, true));
    }

    public void Hide(GameObject go)
    {
        Add(new ActionShow(go, false));
    }

    public void Hide(Component c)
    {
        Add(new ActionShow(c.gameObject, false));
    }
}

public class ActionShow : IAction
{
    bool _mustBeVisible;
    GameObject _go;

    public ActionShow(GameObject go, bool mustBeVisible)
    {
        _go = go;
        _mustBeVisible = mustBeVisible;
    }

    public void Play() { _go.SetActive(_mustBeVisible); }
    public bool Update(float dt) { return true; }
}

class ActionWaitButton : IAction
{
    Button _button;
    bool _pressed;

    public ActionWaitButton(Button button)
    {
        _button = button;
    }

    public void Play()
    {
        _pressed = false;
        // The listener removes itself in SetPressed, so each Play waits for exactly one click.
        _button.onClick.AddListener(SetPressed);
    }

    public bool Update(float dt)
    {
        return _pressed;
    }

    void SetPressed()
    {
        _button.onClick.RemoveListener(SetPressed);
        _pressed = true;
    }
}

class ActionWaitSeconds : IAction
{
    float _duration;
    float _time;

    public ActionWaitSeconds(float duration)
    {
        _duration = duration;
    }

    public void Play()
    {
        _time = 0;
    }

    public bool Update(float dt)
    {
        // Time accumulates from Play: with a duration of 1 and steps of 0.4, Update returns true
        // on the third call, at 1.2.
        _time += dt;
        return _time >= _duration;
    }

}

public static class ActionHelper
{
    public static IEnumerator Coroutine(IAction action)
    {
        action.Play();
        while(!action.Update(Time.deltaTime))
        {
            yield return null;
        }
    }
}
