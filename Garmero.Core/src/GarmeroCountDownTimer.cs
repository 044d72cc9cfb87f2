/*
 * Counts down from a fixed duration in fixed steps on a System.Timers.Timer and reports the
 * remaining time. Configure the callbacks fluently with OnTick and OnFinish, then call Init.
 * Callbacks set after Init are still used on later ticks. Example: 10000 ms with a 1000 ms step
 * and tickOnStart reports 10 immediately, then 9 down to 1, and the tenth Elapsed event calls
 * OnFinish instead of ticking. Elapsed runs on thread-pool threads, so callbacks are not on the UI
 * thread.
 */
using System;
using System.Timers;

namespace Garmero.Core
{
    public class GarmeroCountDownTimer
    {
        private readonly long mMillisInFuture;
        private long mCountDownInterval;
        private bool mRunning;

        private Action<long> mOnTickCallback;
        private Action mOnFinishCallback;

        /// <summary>
        /// Stays at the enum's default unless OnTick(timeUnit, ...) sets it, and anything other
        /// than Milliseconds means ticks report whole seconds.
        /// </summary>
        private TimeUnitEnum mTimeUnit;

        private Timer mTimer;

        public GarmeroCountDownTimer(long millisInFuture, long countDownInterval)
        {
            mMillisInFuture = millisInFuture;
            mCountDownInterval = countDownInterval;
        }

        public GarmeroCountDownTimer OnTick(TimeUnitEnum timeUnit, Action<long> onTick)
        {
            mOnTickCallback = onTick;

            mTimeUnit = timeUnit;

            return this;
        }

        public GarmeroCountDownTimer OnTick(Action<long> onTick)
        {
            mOnTickCallback = onTick;

            return this;
        }

        public GarmeroCountDownTimer OnFinish(Action onFinish)
        {
            mOnFinishCallback = onFinish;

            return this;
        }

        public GarmeroCountDownTimer Init(bool tickOnStart = true)
        {
            // Stop runs first, so calling Init again disposes the running timer before a new one
            // starts.
            Stop();

            // A local captured by the handler below, so each Init restarts from the full duration.
            var remainingTime = mMillisInFuture;

            mTimer = new Timer
            {
                Interval = mCountDownInterval
            };

            mTimer.Elapsed += (sender, args) =>
            {
                remainingTime -= mCountDownInterval;

                // Reaching zero or less finishes without a tick, so no 0 value is ever reported.
                if (remainingTime <= 0)
                {
                    Stop();
                    mOnFinishCallback?.Invoke();
                    return;
                }

                mOnTickCallback?.Invoke(GetRemaingTime(remainingTime));
            };

            mTimer.Start();

            if (tickOnStart)
            {
                mOnTickCallback?.Invoke(GetRemaingTime(remainingTime));
            }

            mRunning = true;

            return this;
        }

        private long GetRemaingTime(long remainingTime)
        {
            // Integer division truncates: 9500 ms reports 9.
            return mTimeUnit == TimeUnitEnum.Milliseconds ? remainingTime : remainingTime / 1000;
        }

        public void Stop()
        {
            // The timer is disposed only while the flag says it is running.
            if (mRunning)
            {
                mTimer?.Stop();
                mTimer?.Close();
                mTimer?.Dispose();
            }

            mRunning = false;
        }
    }
}
