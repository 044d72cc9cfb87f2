// Part of the Android stand-in (Mono.Android's main looper): the one main thread of the device the
// host plays, a loop of posted callbacks with a SynchronizationContext.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Android.Host
{
    /// <summary>
    /// The main loop. Posts (Handler, View.Post, RunOnUiThread, awaits resumed on it, Essentials'
    /// MainThread) run in order on the thread that pumps. Delayed posts run on a clock that Pump may
    /// move forward when nothing else is left to do.
    /// </summary>
    public sealed class MainLoop : SynchronizationContext
    {
        private sealed class Item
        {
            public TimeSpan Due;
            public long Sequence;
            public SendOrPostCallback Callback;
            public object State;
            public object Owner;
            public object Token;
        }

        private static MainLoop instance;

        private readonly object gate = new object();
        private readonly List<Item> items = new List<Item>();
        private readonly Stopwatch clock = Stopwatch.StartNew();
        private TimeSpan skipped;
        private long sequence;
        private int operations;
        private int running;

        public static MainLoop Instance
        {
            get
            {
                if (instance == null)
                {
                    Interlocked.CompareExchange(ref instance, new MainLoop(), null);
                    Xamarin.Essentials.MainThread.MainContext = instance;
                    HttpWatch.Start(instance);
                }
                return instance;
            }
        }

        /// <summary>Exceptions thrown by posted work (the device would have crashed on them).</summary>
        public List<Exception> Errors { get; } = new List<Exception>();

        /// <summary>How long Pump waits for more work while async work it started is still open.</summary>
        public TimeSpan QuietWait { get; set; } = TimeSpan.FromSeconds(2);

        /// <summary>How far Pump may move the clock forward to reach delayed posts.</summary>
        public TimeSpan MaxAdvance { get; set; } = TimeSpan.FromSeconds(10);

        /// <summary>The longest one Pump may take in real time.</summary>
        public TimeSpan MaxPump { get; set; } = TimeSpan.FromSeconds(30);

        public TimeSpan Now
        {
            get
            {
                lock (gate)
                {
                    return clock.Elapsed + skipped;
                }
            }
        }

        public bool IsCurrent => SynchronizationContext.Current == this;

        /// <summary>
        /// The base SynchronizationContext.CreateCopy returns a new base context; this stub returns
        /// the same instance, so every copy shares one queue and one clock.
        /// </summary>
        public override SynchronizationContext CreateCopy()
        {
            return this;
        }

        /// <summary>
        /// The base SynchronizationContext.Post queues the callback to the thread pool; here it
        /// only joins the list, and nothing runs until some thread calls Pump, which runs it on
        /// that thread.
        /// </summary>
        public override void Post(SendOrPostCallback d, object state)
        {
            Enqueue(d, state, TimeSpan.Zero, null, null);
        }

        /// <summary>
        /// The base SynchronizationContext.Send runs the delegate at once on the calling thread;
        /// this stub does so only on its own context, and from any other thread it blocks until a
        /// Pump call runs the callback, then rethrows what it threw.
        /// </summary>
        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsCurrent)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                Exception error = null;
                Post(_ =>
                {
                    try
                    {
                        d(state);
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                    }
                    finally
                    {
                        done.Set();
                    }
                }, null);
                done.Wait();
                if (error != null)
                {
                    throw error;
                }
            }
        }

        /// <summary>
        /// OperationStarted and OperationCompleted do nothing in the base SynchronizationContext;
        /// here they count open work, which makes Pump wait up to QuietWait, and a completion also
        /// wakes a waiting Pump.
        /// </summary>
        public override void OperationStarted()
        {
            Interlocked.Increment(ref operations);
        }

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref operations);
            lock (gate)
            {
                Monitor.PulseAll(gate);
            }
        }

        public void Post(Action action, long delayMillis = 0, object owner = null, object token = null)
        {
            Enqueue(_ => action(), null, TimeSpan.FromMilliseconds(Math.Max(0, delayMillis)), owner, token);
        }

        /// <summary>Drops posts of the given owner (and token, when one is given).</summary>
        public void Remove(object owner, object token = null)
        {
            lock (gate)
            {
                items.RemoveAll(i => (owner == null || ReferenceEquals(i.Owner, owner)) && (token == null || Equals(i.Token, token)));
            }
        }

        private void Enqueue(SendOrPostCallback callback, object state, TimeSpan delay, object owner, object token)
        {
            lock (gate)
            {
                items.Add(new Item
                {
                    Due = clock.Elapsed + skipped + delay,
                    Sequence = sequence++,
                    Callback = callback,
                    State = state,
                    Owner = owner,
                    Token = token,
                });
                Monitor.PulseAll(gate);
            }
        }

        private Item TakeDue()
        {
            lock (gate)
            {
                var now = clock.Elapsed + skipped;
                Item best = null;
                foreach (var item in items)
                {
                    if (item.Due <= now && (best == null || item.Due < best.Due || (item.Due == best.Due && item.Sequence < best.Sequence)))
                    {
                        best = item;
                    }
                }
                if (best != null)
                {
                    items.Remove(best);
                }
                return best;
            }
        }

        /// <summary>Runs the action on the main loop now (on the calling thread, which becomes the main thread).</summary>
        public void Run(Action action)
        {
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(this);
            try
            {
                action();
            }
            catch (Exception ex) when (!(ex is HostException))
            {
                Report(ex);
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        private void Report(Exception ex)
        {
            lock (Errors)
            {
                Errors.Add(ex);
            }
            Console.Error.WriteLine("[main loop] " + ex);
        }

        /// <summary>
        /// Runs posts until idle: nothing due, the async work it started finished (or quiet for
        /// QuietWait), and no delayed post within MaxAdvance of the clock.
        /// </summary>
        public void Pump()
        {
            if (Interlocked.Exchange(ref running, 1) == 1)
            {
                return;
            }
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(this);
            try
            {
                var started = Stopwatch.StartNew();
                var budget = MaxAdvance;
                while (started.Elapsed < MaxPump)
                {
                    var item = TakeDue();
                    if (item != null)
                    {
                        try
                        {
                            item.Callback(item.State);
                        }
                        catch (Exception ex)
                        {
                            Report(ex);
                        }
                        continue;
                    }

                    lock (gate)
                    {
                        var wait = Volatile.Read(ref operations) > 0 ? QuietWait : TimeSpan.FromMilliseconds(40);
                        var next = NextDue();
                        var now = clock.Elapsed + skipped;
                        if (next.HasValue && next.Value - now < wait)
                        {
                            wait = next.Value - now;
                        }
                        if (wait > TimeSpan.Zero && Monitor.Wait(gate, wait))
                        {
                            continue;
                        }
                        now = clock.Elapsed + skipped;
                        next = NextDue();
                        if (next.HasValue && next.Value <= now)
                        {
                            continue;
                        }
                        if (next.HasValue && next.Value - now <= budget)
                        {
                            budget -= next.Value - now;
                            skipped += next.Value - now;
                            continue;
                        }
                    }
                    break;
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
                Volatile.Write(ref running, 0);
            }
        }

        private TimeSpan? NextDue()
        {
            TimeSpan? next = null;
            foreach (var item in items)
            {
                if (!next.HasValue || item.Due < next.Value)
                {
                    next = item.Due;
                }
            }
            return next;
        }
    }
}
