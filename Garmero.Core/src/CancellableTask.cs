/*
 * Runs an action on a background task, once or repeatedly, until Cancel flags the token source
 * that Execute creates. The Create overloads build and start a one-shot task and CreateLoop starts
 * a repeating one. Run sleeps first, then checks for cancellation, so a Cancel during the sleep
 * stops the pending invocation.
 */
using System;
using System.Threading;

namespace Garmero.Core
{
    public class CancellableTask
    {
	    private readonly int Delay;
	    private readonly Action Action;
	    private readonly bool Loop;
	    private CancellationTokenSource CancellationTokenSource;
	    public bool Cancelled => CancellationTokenSource.IsCancellationRequested;

	    public CancellableTask(Action action, int delay, bool loop)
	    {
		    Action = action;
		    Delay = delay;
		    Loop = loop;
	    }

	    public void Execute()
	    {
		    // Each Execute makes a fresh source, so Cancel reaches only the most recent run.
		    CancellationTokenSource = new CancellationTokenSource();
		    System.Threading.Tasks.Task.Factory.StartNew(
			    () =>
			    {
				    if (Loop)
				    {
					    while (!CancellationTokenSource.IsCancellationRequested)
					    {
						    Run();
					    }
				    }
				    else
				    {
					    Run();
				    }
			    }, CancellationTokenSource.Token);
	    }

	    public void Cancel()
	    {
		    // Before Execute the source is null, so this does nothing.
		    CancellationTokenSource?.Cancel();
	    }

	    public static CancellableTask Create(Action action)
	    {
		    var task = new CancellableTask(action, 0, false);
		    task.Execute();

		    return task;
	    }

	    public static CancellableTask Create(Action action, int delay)
	    {
		    var task = new CancellableTask(action, delay, false);
		    task.Execute();

		    return task;
	    }

	    public static CancellableTask Create(Action action, TimeSpan timeSpan)
	    {
		    var task = new CancellableTask(action, (int)timeSpan.TotalMilliseconds, false);
		    task.Execute();

		    return task;
	    }

	    public static CancellableTask CreateLoop(Action action, int interval)
	    {
		    var task = new CancellableTask(action, interval, true);
		    task.Execute();

		    return task;
	    }

	    private void Run()
	    {
		    // Thread.Sleep(-1) would block forever, so -1 means no wait; 0 still yields the
		    // thread.
		    if (Delay != -1)
		    {
			    Thread.Sleep(Delay);
		    }

		    if (CancellationTokenSource.IsCancellationRequested)
		    {
			    return;
		    }

		    Action?.Invoke();
	    }
    }
}
