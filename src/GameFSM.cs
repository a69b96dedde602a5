/*
 * Implements a state machine over GameState objects keyed by an ID. Play exits the current state,
 * shows a transition and records the next state. CheckStateChange, called from Play and every
 * LateUpdate, then waits for the transition's show to finish. It loads the next state and waits
 * one extra call after that state reports Loaded. Only then does it unload the old state, enter
 * the new one and hide the transition. Playing the current state again reloads it: unload, load,
 * then enter.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;

public class GameFSM<T_StateID>
{
    /// <summary>
    /// Used for every change except the first one, which uses _noTransition because there is no
    /// current state to exit.
    /// </summary>
    public TORVAVIO.ITransition defaultTransition = new TORVAVIO.TransitionNone();
    private TORVAVIO.TransitionNone _noTransition = new TORVAVIO.TransitionNone();
    private TORVAVIO.ITransition _currentTransition;
    private Stopwatch _loadingTimeWatch = new Stopwatch();
    private bool _reloadingState;
    /// <summary>
    /// Set once the current state has been unloaded during a reload; it stays set until the
    /// reloaded state enters.
    /// </summary>
    private bool _reloadPending;
    /// <summary>
    /// Counts calls after load completes, so entry happens one CheckStateChange later than the
    /// first Loaded report.
    /// </summary>
    private int _frameCountLoaded;

    private Dictionary<T_StateID, GameState> _states = new Dictionary<T_StateID, GameState>();
    private GameState _currentState;
    private GameState _nextState;

    public void Add(GameState state, T_StateID id)
    {
        // A duplicate ID is logged and ignored, so the first registration stays in place.
        if (_states.ContainsKey(id) == false)
        {
            _states[id] = state;
        }
        else
        {
            Debug.LogError("State with this ID already registered.");
        }
    }

    public void Play(T_StateID id)
    {
        _nextState = GetState(id);
        _reloadingState = _nextState == _currentState;

        if (_currentState != null)
        {
            _currentState.Exit();
            _currentTransition = defaultTransition;
            _currentTransition.Show();
        }
        else
        {
            _currentTransition = _noTransition;
        }

        CheckStateChange();
    }

    public void Play<T_Arg1>(T_StateID id, T_Arg1 arg1)
    {
        // The arguments are given to the target state before Play, so it already has them when it
        // loads and enters.
        GetState(id).Setup(arg1);
        Play(id);
    }

    public void Play<T_Arg1, T_Arg2>(T_StateID id, T_Arg1 arg1, T_Arg2 arg2)
    {
        GetState(id).Setup(arg1, arg2);
        Play(id);
    }

    public void Update(float dt)
    {
        if (_currentState != null)
        {
            // Skips Update only while a reload is in progress and the current state has already
            // been unloaded.
            if (_reloadingState == false || _reloadPending == false)
            {
                _currentState.Update(dt);
            }
        }
    }

    public void LateUpdate(float dt)
    {
        if (_currentState != null)
        {
            _currentState.LateUpdate(dt);
        }

        CheckStateChange();
    }

    private void CheckStateChange()
    {
        if (_nextState != null && _currentTransition.FinishedShow())
        {
            if (_nextState != _currentState)
            {
                // When Load completes synchronously, as in GameStateEnding, the Loaded check below
                // passes in this same call. _frameCountLoaded then becomes 1, and Enter runs on
                // the next LateUpdate.
                if (_nextState.GetLoadState() == GameState.LoadState.NotLoaded)
                {
                    _frameCountLoaded = 0;
                    _nextState.Load();
                    _loadingTimeWatch.Reset();
                    _loadingTimeWatch.Start();
                }

                if (_nextState.GetLoadState() == GameState.LoadState.Loaded)
                {
                    if (_frameCountLoaded == 0)
                    {
                        _frameCountLoaded++;
                    }
                    else
                    {
                        // The old state is unloaded only after the new one has loaded, so both
                        // exist briefly during the switch.
                        if (_currentState != null)
                        {
                            _currentState.Unload();
                        }

                        _currentState = _nextState;
                    
                        EventSystem.current.sendNavigationEvents = true;
                        _currentState.Enter();
                        _nextState = null;
                        _currentTransition.Hide();
                        _loadingTimeWatch.Stop();
                        Debug.Log($"State change took {_loadingTimeWatch.ElapsedMilliseconds} ms.");
                    }
                }
            }
            else
            {
                // Reload path: the state is unloaded once and marked pending, loaded again once it
                // reports NotLoaded, and entered when it reports Loaded.
                if (_reloadPending == false)
                {
                    if (_currentState.GetLoadState() == GameState.LoadState.Loaded)
                    {
                        _nextState.Unload();
                        _reloadPending = true;
                    }
                }

                if (_currentState.GetLoadState() == GameState.LoadState.NotLoaded)
                {
                    _nextState.Load();
                }

                if (_reloadPending && _nextState.GetLoadState() == GameState.LoadState.Loaded)
                {
                    _currentState = _nextState;
                    _currentState.Enter();
                    _nextState = null;
                    _currentTransition.Hide();
                    _reloadPending = false;
                }
            }
        }
    }

    public GameState GetState(T_StateID id)
    {
        // The Dictionary indexer throws KeyNotFoundException for an ID that was never added.
        return _states[id];
    }
}
