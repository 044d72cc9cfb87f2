/*
 * Animation helpers for views. Each helper creates a ValueAnimator from the view's current value
 * to a target and applies every frame in the Update handler: height or width through
 * LayoutParameters, or X, Y, rotation and alpha directly. Duration defaults to 300 ms in most
 * helpers. An interpolator is applied only when one is passed. Move treats -1 as "leave this axis
 * unchanged", and the MoveX/MoveY overloads are shortcuts that pass -1 for the other axis.
 */
using System;
using System.Linq;
using Android.Animation;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Object = Java.Lang.Object;
using Android.Graphics;
using Android.Views.Animations;

namespace Garmero.Droid.Utils.Views
{
    public static class AnimationUtils
    {
        /// <summary>
        /// The change is relative: a 200 px view with height 50 animates from 200 to 250.
        /// </summary>
        public static void AddHeight(this View view, int height, int duration, Action? onAnimationEnded = null)
        {
            SetHeight(view, view.Height + height, duration, onAnimationEnded);
        }

        /// <summary>
        /// The start value is the current measured Height, not the layout parameter value.
        /// </summary>
        public static void SetHeight(this View view, int height, int duration = 300, Action? onAnimationEnded = null)
        {
            var layoutParams = view.LayoutParameters;
            var animator = ValueAnimator.OfInt(view.Height, height);

            animator.SetDuration(duration);
            animator.Update += (s, e) =>
            {
                var value = (int) e.Animation.AnimatedValue;

                layoutParams.Height = value;
                // Assigning LayoutParameters again on each frame is what makes the view lay out
                // with the new height.
                view.LayoutParameters = layoutParams;
            };

            animator.AnimationEnd += (sender, args) => 
                onAnimationEnded?.Invoke();

            animator.Start();
        }

        /// <summary>
        /// The animator is returned so the caller can cancel or listen to it; the other helpers do
        /// not return theirs.
        /// </summary>
        public static ValueAnimator SetWidth(this View view, int width, int duration = 300,
            ITimeInterpolator? interpolator = null)
        {
            var layoutParams = view.LayoutParameters;
            var animator = ValueAnimator.OfInt(view.Width, width);

            animator.SetDuration(duration);
            animator.Update += (s, e) =>
            {
                var value = (int) e.Animation.AnimatedValue;

                layoutParams.Width = value;
                view.LayoutParameters = layoutParams;
            };

            if (ObjectUtils.IsNotNull(interpolator))
            {
                animator.SetInterpolator(interpolator);
            }

            animator.Start();

            return animator;
        }

        /// <summary>
        /// Unlike most helpers here, SetX, SetY and the three-argument SetAlpha are plain static
        /// methods, not extensions.
        /// </summary>
        public static void SetX(View view, int x, int duration)
        {
            var animator = ValueAnimator.OfFloat(view.GetX(), x);

            animator.SetDuration(duration);

            animator.Update += (s, e) =>
            {
                var value = (float) e.Animation.AnimatedValue;

                view.SetX(value);
            };

            animator.Start();
        }

        public static void SetY(View view, int y, int duration, ITimeInterpolator? interpolator = null)
        {
            var animator = ValueAnimator.OfFloat(view.GetY(), y);

            animator.SetDuration(duration);

            animator.Update += (s, e) =>
            {
                var value = (float) e.Animation.AnimatedValue;

                view.SetY(value);
            };

            if (ObjectUtils.IsNotNull(interpolator))
            {
                animator.SetInterpolator(interpolator);
            }

            animator.Start();
        }

        /// <summary>
        /// The start angle is truncated to an int, so a rotation of 45.7 starts at 45.
        /// </summary>
        public static void Rotate(this View view, int angle, int duration = 300)
        {
            var animator = ValueAnimator.OfInt((int) view.Rotation, angle);
            
            animator.SetDuration(duration);
            animator.Update += (s, e) =>
            {
                var value = (int) e.Animation.AnimatedValue;

                view.Rotation = value;
            };
            
            animator.Start();
        }

        /// <summary>
        /// Animates from the view's current Alpha to the target.
        /// </summary>
        public static void SetAlpha(this View view, float alpha, int duration, ITimeInterpolator? interpolator = null)
        {
            SetAlpha(view, view.Alpha, alpha, duration, interpolator);
        }

        public static void SetAlpha(View view, float from, float to, int duration, ITimeInterpolator? interpolator = null)
        {
            var animator = ValueAnimator.OfFloat(from, to);

            animator.SetDuration(duration);

            animator.Update += (s, e) =>
            {
                var value = (float) e.Animation.AnimatedValue;

                view.Alpha = value;
            };

            if(ObjectUtils.IsNotNull(interpolator))
            {
                animator.SetInterpolator(interpolator);
            }

            animator.Start();
        }
        public static void MoveX(this View view, float x)
        {
            view.Move(x, -1, 300, null);
        }

        public static void MoveY(this View view, float y, Action onMoveFinish)
        {
            view.Move(-1, y, 300, onMoveFinish);
        }

        public static void MoveY(this View view, float y)
        {
            view.Move(-1, y, 300, null);
        }

        public static void MoveY(this View view, float y, int duration)
        {
            view.Move(-1, y, duration, null);
        }

        public static void MoveY(this View view, float y, int duration, Action onMoveFinish)
        {
            view.Move(-1, y, duration, onMoveFinish);
        }

        /// <summary>
        /// Pass -1 for an axis to skip it. The check uses Convert.ToInt32, which rounds, so x =
        /// -1.4 also skips the X axis, and -1.5 rounds to -2 and animates. When both axes move,
        /// they run as two separate animators with the same duration.
        /// </summary>
        public static void Move(this View view, float x, float y, int duration, Action? onMoveFinish)
        {

            if (Convert.ToInt32(x) != -1)
            {
                var animator = ValueAnimator.OfFloat(view.GetX(), x);
                
                animator.SetDuration(duration);

                animator.Update += (s, e) =>
                {
                    var value = (float)e.Animation.AnimatedValue;

                    view.SetX(value);
                };

                animator.Start();
            }

            if (Convert.ToInt32(y) != -1)
            {
                var animator = ValueAnimator.OfFloat(view.GetY(), y);
                
                animator.SetDuration(duration);

                animator.Update += (s, e) =>
                {
                    var value = (float)e.Animation.AnimatedValue;

                    view.SetY(value);

                    // The callback belongs to the Y animation only, so a call with y of -1 never
                    // invokes onMoveFinish.
                    if (e.Animation.AnimatedFraction == 1)
                    {
                        onMoveFinish?.Invoke();
                    }

                };

                animator.Start();
            }
        }
    }
}
