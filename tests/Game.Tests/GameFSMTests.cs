/*
 * Tests the order in which GameFSM calls state callbacks and the transition: each call is appended
 * to a shared log, and the log is compared with the expected sequence. xUnit builds a new instance
 * for every test, so the constructor resets Host, adds an EventSystem, registers states A and B
 * under keys 0 and 1, and plays A, and every test starts in A with a fresh log. FinishedShow stays
 * false until a test sets shown, which lets a test hold a switch at the point where the screen is
 * covered.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class GameFSMTests
{
    // A state whose scene loads at once, or on demand when loadsAtOnce is false.
    class TestState : GameState
    {
        readonly List<string> _log;
        /// <summary>
        /// GetLoadState returns this field. When loadsAtOnce is false, Load leaves it at Loading
        /// until the test sets it to Loaded.
        /// </summary>
        public LoadState loadState = LoadState.NotLoaded;
        public bool loadsAtOnce = true;

        public TestState(string name, List<string> log) : base(null, name)
        {
            _log = log;
        }

        public override void Setup(object arg1) { _log.Add(_sceneName + ".Setup " + arg1); }
        public override void Load() { _log.Add(_sceneName + ".Load"); loadState = loadsAtOnce ? LoadState.Loaded : LoadState.Loading; }
        public override void Unload() { _log.Add(_sceneName + ".Unload"); loadState = LoadState.NotLoaded; }
        public override LoadState GetLoadState() { return loadState; }
        public override void Enter() { _log.Add(_sceneName + ".Enter"); }
        public override void Exit() { _log.Add(_sceneName + ".Exit"); }
        public override void Update(float dt) { _log.Add(_sceneName + ".Update"); }
    }

    class TestTransition : TORVAVIO.ITransition
    {
        readonly List<string> _log;
        public bool shown;

        public TestTransition(List<string> log)
        {
            _log = log;
        }

        public void Show() { _log.Add("Show"); }
        public bool FinishedShow() { return shown; }
        public void Hide() { _log.Add("Hide"); }
        public bool FinishedHide() { return true; }
    }

    readonly List<string> _log = new List<string>();
    readonly GameFSM<int> _fsm = new GameFSM<int>();
    readonly TestTransition _transition;
    readonly TestState _a;
    readonly TestState _b;

    public GameFSMTests()
    {
        Host.Reset();
        new GameObject("EventSystem").AddComponent<EventSystem>();
        _transition = new TestTransition(_log);
        _fsm.defaultTransition = _transition;
        _a = new TestState("A", _log);
        _b = new TestState("B", _log);
        _fsm.Add(_a, 0);
        _fsm.Add(_b, 1);

        // The transition never finishes showing here: the first Play must not wait for it.
        _fsm.Play(0);
        _fsm.LateUpdate(0.1f);
    }

    [Fact]
    public void TheFirstStateLoadsAndEntersWithoutWaitingForATransition()
    {
        Assert.Equal(new[] { "A.Load", "A.Enter" }, _log);
    }

    [Fact]
    public void ASwitchExitsAtOnceThenLoadsBehindTheTransitionAndSwapsAFrameAfterTheLoad()
    {
        // Clears the A.Load and A.Enter entries left by the constructor.
        _log.Clear();

        _fsm.Play(1, "arg");
        _fsm.LateUpdate(0.1f);
        // A exits and B is set up with "arg" before the transition shows, and nothing loads while
        // FinishedShow is false.
        Assert.Equal(new[] { "B.Setup arg", "A.Exit", "Show" }, _log);

        _transition.shown = true;
        // Once the transition reports shown, this LateUpdate loads B. A is unloaded and B entered
        // only on the next LateUpdate, followed by Hide, and then Update reaches B.
        _fsm.LateUpdate(0.1f);
        Assert.Equal("B.Load", _log[_log.Count - 1]);
        _fsm.LateUpdate(0.1f);
        _fsm.Update(0.1f);

        Assert.Equal(new[] { "B.Setup arg", "A.Exit", "Show", "B.Load", "A.Unload", "B.Enter", "Hide", "B.Update" }, _log);
    }

    [Fact]
    public void Playing_TheCurrentStateAgainReloadsItAndItIsNotUpdatedUntilEnteredAgain()
    {
        _log.Clear();
        // The transition counts as shown from the start, so the reload is not held back by it, and
        // A stays Loading until the test marks it Loaded.
        _transition.shown = true;
        _a.loadsAtOnce = false;

        _fsm.Play(0);
        _fsm.Update(0.1f);
        _fsm.LateUpdate(0.1f);
        // Update ran here but logged no A.Update, because the exited state gets no updates while
        // it reloads.
        Assert.Equal(new[] { "A.Exit", "Show", "A.Unload", "A.Load" }, _log);

        _a.loadState = GameState.LoadState.Loaded;
        _fsm.LateUpdate(0.1f);
        _fsm.Update(0.1f);

        Assert.Equal(new[] { "A.Exit", "Show", "A.Unload", "A.Load", "A.Enter", "Hide", "A.Update" }, _log);
    }
}
