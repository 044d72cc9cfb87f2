/*
 * Builds GarmeroCountDownTimer instances from either raw millisecond counts or TimeSpans.
 */
using System;

namespace Garmero.Core
{
    public static class CountDownTimerBuilder
    {
        public static GarmeroCountDownTimer With(long millisInFuture, long countDownInterval)
        {
            return new GarmeroCountDownTimer(millisInFuture, countDownInterval);
        }

        public static GarmeroCountDownTimer With(TimeSpan millisInFuture, TimeSpan countDownInterval)
        {
            // Fractional milliseconds are truncated, so 1.9 ms becomes 1.
            return new GarmeroCountDownTimer((long) millisInFuture.TotalMilliseconds, (long) countDownInterval.TotalMilliseconds);
        }
    }
}
