// Stands in for Mono.Android's Java.Util and Java.Util.Concurrent: UUID, Collections with a
// comparator, a real Timer (its tasks run on a background thread), a semaphore and a
// single-thread executor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.Runtime;

namespace Java.Util
{
    public interface IComparator : IJavaObject
    {
        int Compare(Java.Lang.Object lhs, Java.Lang.Object rhs);
    }

    public sealed class UUID : Java.Lang.Object, Java.Lang.IComparable
    {
        public UUID(long mostSigBits, long leastSigBits)
        {
            MostSignificantBits = mostSigBits;
            LeastSignificantBits = leastSigBits;
        }

        public long MostSignificantBits { get; }
        public long LeastSignificantBits { get; }

        /// <summary>A version 4 (random) UUID.</summary>
        public static UUID RandomUUID()
        {
            var bytes = new byte[16];
            System.Security.Cryptography.RandomNumberGenerator.Fill(bytes);
            bytes[6] = (byte)((bytes[6] & 0x0F) | 0x40);
            bytes[8] = (byte)((bytes[8] & 0x3F) | 0x80);
            long msb = 0, lsb = 0;
            for (int i = 0; i < 8; i++)
                msb = (msb << 8) | bytes[i];
            for (int i = 8; i < 16; i++)
                lsb = (lsb << 8) | bytes[i];
            return new UUID(msb, lsb);
        }

        public int CompareTo(Java.Lang.Object o)
        {
            var other = (UUID)o;
            var result = MostSignificantBits.CompareTo(other.MostSignificantBits);
            return result != 0 ? result : LeastSignificantBits.CompareTo(other.LeastSignificantBits);
        }

        public override bool Equals(object obj) => obj is UUID other && other.MostSignificantBits == MostSignificantBits && other.LeastSignificantBits == LeastSignificantBits;

        public override int GetHashCode() => (MostSignificantBits ^ LeastSignificantBits).GetHashCode();

        public override string ToString()
        {
            var hex = MostSignificantBits.ToString("x16") + LeastSignificantBits.ToString("x16");
            return hex.Substring(0, 8) + "-" + hex.Substring(8, 4) + "-" + hex.Substring(12, 4) + "-" + hex.Substring(16, 4) + "-" + hex.Substring(20);
        }
    }

    public static class Collections
    {
        /// <summary>
        /// A null comparator is called as it is and throws NullReferenceException;
        /// java.util.Collections falls back to natural ordering when the comparator is null.
        /// </summary>
        private static Comparison<object> By(IComparator comparator) => (a, b) => comparator.Compare(a as Java.Lang.Object, b as Java.Lang.Object);

        public static Java.Lang.Object Max(ICollection coll, IComparator comp)
        {
            object best = null;
            var first = true;
            foreach (var item in coll)
            {
                if (first || By(comp)(item, best) > 0)
                    best = item;
                first = false;
            }
            if (first)
                throw new NoSuchElementException();
            return best as Java.Lang.Object;
        }

        public static Java.Lang.Object Min(ICollection coll, IComparator comp)
        {
            object best = null;
            var first = true;
            foreach (var item in coll)
            {
                if (first || By(comp)(item, best) < 0)
                    best = item;
                first = false;
            }
            if (first)
                throw new NoSuchElementException();
            return best as Java.Lang.Object;
        }

        /// <summary>Stable sort in place, as java.util.Collections.sort.</summary>
        public static void Sort(IList list, IComparator comp)
        {
            var items = new List<object>();
            foreach (var item in list)
                items.Add(item);
            var order = new List<(object Item, int Index)>();
            for (int i = 0; i < items.Count; i++)
                order.Add((items[i], i));
            var compare = By(comp);
            order.Sort((a, b) =>
            {
                var result = compare(a.Item, b.Item);
                return result != 0 ? result : a.Index.CompareTo(b.Index);
            });
            for (int i = 0; i < order.Count; i++)
                list[i] = order[i].Item;
        }
    }

    public class NoSuchElementException : Java.Lang.RuntimeException
    {
    }

    public abstract class TimerTask : Java.Lang.Object, Java.Lang.IRunnable
    {
        private volatile bool mCancelled;

        protected TimerTask() { }

        internal bool IsCancelled => mCancelled;

        public abstract void Run();

        public virtual bool Cancel()
        {
            // True on the first call even for a task that was never scheduled, where
            // java.util.TimerTask.cancel answers false.
            var wasScheduled = !mCancelled;
            mCancelled = true;
            return wasScheduled;
        }
    }

    /// <summary>Runs its tasks on a background thread, as java.util.Timer; Cancel stops them all.</summary>
    public class Timer : Java.Lang.Object
    {
        private readonly List<System.Threading.Timer> mTimers = new List<System.Threading.Timer>();
        private bool mCancelled;

        public Timer() { }

        public void ScheduleAtFixedRate(TimerTask task, long delay, long period) => Add(task, delay, period);

        private void Add(TimerTask task, long delay, long period)
        {
            lock (mTimers)
            {
                if (mCancelled)
                    throw new Java.Lang.IllegalStateException("Timer already cancelled.");
                System.Threading.Timer timer = null;
                // Each task gets its own System.Threading.Timer on the thread pool, so runs may
                // overlap; java.util.Timer runs every task in turn on one thread and rejects a
                // task scheduled twice or a period below one.
                timer = new System.Threading.Timer(_ =>
                {
                    if (task.IsCancelled)
                    {
                        timer?.Dispose();
                        return;
                    }
                    task.Run();
                }, null, delay, period);
                mTimers.Add(timer);
            }
        }

        public void Cancel()
        {
            lock (mTimers)
            {
                mCancelled = true;
                foreach (var timer in mTimers)
                    timer.Dispose();
                mTimers.Clear();
            }
        }

    }
}

namespace Java.Util.Concurrent
{
    public interface IExecutor : IJavaObject
    {
        void Execute(Java.Lang.IRunnable command);
    }

    public interface IExecutorService : IExecutor
    {
        bool IsShutdown { get; }

        void Shutdown();
    }

    public sealed class TimeUnit : Java.Lang.Object
    {
        private readonly long mMillisPerUnit;

        private TimeUnit(long millisPerUnit)
        {
            mMillisPerUnit = millisPerUnit;
        }

        public static TimeUnit Milliseconds { get; } = new TimeUnit(1);
        internal long ToMillis(long duration) => duration * mMillisPerUnit;
    }

    public class Semaphore : Java.Lang.Object
    {
        private readonly SemaphoreSlim mSemaphore;

        public Semaphore(int permits)
        {
            // Negative permits are raised to zero; java.util.concurrent.Semaphore keeps a negative
            // count, so there releases must first bring it above zero.
            mSemaphore = new SemaphoreSlim(Math.Max(0, permits));
        }

        public void Acquire() => mSemaphore.Wait();

        public bool TryAcquire(long timeout, TimeUnit unit) => mSemaphore.Wait(TimeSpan.FromMilliseconds(unit.ToMillis(timeout)));

        public void Release() => mSemaphore.Release();
    }

    /// <summary>Runs the commands one after the other on the thread pool.</summary>
    internal sealed class SingleThreadExecutor : Java.Lang.Object, IExecutorService
    {
        private readonly object mLock = new object();
        private Task mTail = Task.CompletedTask;

        public bool IsShutdown { get; private set; }

        public void Execute(Java.Lang.IRunnable command)
        {
            lock (mLock)
            {
                if (IsShutdown)
                    throw new RejectedExecutionException();
                mTail = mTail.ContinueWith(_ => command.Run(), TaskScheduler.Default);
            }
        }

        public void Shutdown()
        {
            lock (mLock)
            {
                IsShutdown = true;
            }
        }
    }

    public class RejectedExecutionException : Java.Lang.RuntimeException
    {
    }

    public static class Executors
    {
        public static IExecutorService NewSingleThreadExecutor() => new SingleThreadExecutor();
    }
}
