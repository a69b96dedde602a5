/*
 * Runs ITask objects: Run starts a task and keeps it, Update advances every kept task by dt and
 * cleans up those that report completion, and Kill ends a task early with Cleanup.
 */
using System.Collections.Generic;

public class TaskRunner
{
    List<ITask> _runningTasks = new List<ITask>();
    
    public void Run(ITask task)
    {
        _runningTasks.Add(task);
        task.Run();
    }

    public void Update(float dt)
    {
        // Walking backwards keeps RemoveAt from skipping the next task.
        for(int i = _runningTasks.Count - 1;i >= 0;--i)
        {
            var task = _runningTasks[i];
            if (task.Update(dt))
            {
                task.Cleanup();
                _runningTasks.RemoveAt(i);
            }
        }
    }

    public void Kill(ITask task)
    {
        for (int i = 0; i < _runningTasks.Count; ++i)
        {
            var current = _runningTasks[i];
            if (current == task)
            {
                current.Cleanup();
                _runningTasks.RemoveAt(i);
            }
        }
    }
}
