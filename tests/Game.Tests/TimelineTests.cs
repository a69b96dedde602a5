/*
 * Tests Timeline, which calls each queued action once the played time reaches it, and TaskRunner,
 * which runs ITask objects, updates each until it finishes or is killed, cleans it up and drops
 * it. CountingTask counts every call and reports done after updatesToFinish updates.
 */
using System.Collections.Generic;
using Xunit;

public class TimelineTests
{
    [Fact]
    public void ATimelineCallsEachActionOnceThePlayedTimeReachesIt()
    {
        var calls = new List<string>();
        var timeline = new Timeline();
        timeline.Call(0f, () => calls.Add("a"));
        timeline.Call(1f, calls.Add, "b");
        timeline.Call(1f, calls.Add, "c");
        timeline.Call(2.5f, calls.Add, "d");

        // Nothing plays before Run.
        timeline.Update(5f);
        Assert.Empty(calls);

        timeline.Run();
        timeline.Update(0f);
        Assert.Equal(new[] { "a" }, calls);

        // Played time reaches 1, so "b" and "c" both run, in the order they were added.
        timeline.Update(1f);
        Assert.Equal(new[] { "a", "b", "c" }, calls);

        // At 2 seconds "d" is still pending, so Update returns false. Reaching 2.5 calls it and
        // returns true.
        Assert.False(timeline.Update(1f));
        Assert.True(timeline.Update(0.5f));
        Assert.Equal(new[] { "a", "b", "c", "d" }, calls);
    }

    class CountingTask : ITask
    {
        public int runs, updates, cleanups;
        public int updatesToFinish = int.MaxValue;

        public void Run() { runs++; }
        public bool Update(float dt) { updates++; return updates >= updatesToFinish; }
        public void Cleanup() { cleanups++; }
    }

    [Fact]
    public void TheRunnerUpdatesATaskUntilItFinishesThenCleansItUpAndDropsIt()
    {
        var runner = new TaskRunner();
        var task = new CountingTask { updatesToFinish = 2 };

        runner.Run(task);
        Assert.Equal(1, task.runs);

        runner.Update(0.1f);
        runner.Update(0.1f);
        // The third Update leaves updates at 2, so the task was dropped once it reported done.
        runner.Update(0.1f);

        Assert.Equal(2, task.updates);
        Assert.Equal(1, task.cleanups);
    }

    [Fact]
    public void AKilledTaskIsCleanedUpAndNoLongerUpdatedWhileTheOthersGoOn()
    {
        var runner = new TaskRunner();
        var killed = new CountingTask();
        var other = new CountingTask();
        runner.Run(killed);
        runner.Run(other);
        runner.Update(0.1f);

        // Killed after one update, so it gets no second update while the other task does.
        runner.Kill(killed);
        runner.Update(0.1f);

        Assert.Equal(1, killed.updates);
        Assert.Equal(1, killed.cleanups);
        Assert.Equal(2, other.updates);
        Assert.Equal(0, other.cleanups);
    }
}
