/*
 * Full-screen overlay that hosts a caller-supplied view and places it at an edge of a root layout
 * chosen by gravity flags and margins. SetView must be called before Show, because Show positions
 * and animates popupView. Show attaches the overlay to the root layout, which is the activity's
 * drawer when none is given, and positions the view on the next UI pass. An optional RunBeforeShow
 * hook runs first and delays positioning by 100 ms. Tapping the overlay calls Dismiss, which
 * collapses the view, detaches the overlay after 150 ms and invokes the dismiss listener.
 */
using System;
using Android.Animation;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.DrawerLayout.Widget;
using AndroidX.Interpolator.View.Animation;

namespace Garmero.Droid
{
    public class PopupWindow : RelativeLayout
    {
        private View popupView;
        private ViewGroup rootLayout;
        private Action onDismissListener;
        private Activity Activity { get;  set; }
        public System.Action RunBeforeShow { get; set; }
        private GravityFlags PopupGravity { get; set; }

        private int MarginTop { get; set; }

        private int MarginLeft { get; set; }

        private int MarginBottom { get; set; }

        private int MarginRight { get; set; }

        public bool IsOpened { get; set; }

        /// <summary>
        /// Passes a null root, so the activity's drawer layout is used.
        /// </summary>
        public PopupWindow(Activity context, GravityFlags gravity, int marginWidth, int marginHeight) : this(context, gravity, null, marginWidth, marginHeight)
        {
        }

        public PopupWindow(Activity activity,
            GravityFlags gravity,
            ViewGroup rootLayout,
            int marginWidth,
            int marginHeight)
            : base(activity)
        {
            this.Activity = activity;

            if (rootLayout == null)
                this.rootLayout = activity.FindViewById<DrawerLayout>(Resource.Id.drawer);
            else
                this.rootLayout = rootLayout;

            // The height margin serves both top and bottom, and the width margin serves both left
            // and right.
            this.MarginTop = marginHeight;
            this.MarginBottom = marginHeight;
            this.MarginLeft = marginWidth;
            this.MarginRight = marginWidth;

            PopupGravity = gravity;

            LayoutParameters = new LayoutParams(ViewGroup.LayoutParams.MatchParent,
                ViewGroup.LayoutParams.MatchParent);
        }

        public void Show()
        {
            IsOpened = true;
            Utils.Views.ViewVisibilityUtils.SetInvisible(popupView, true);
            popupView.Post(() =>
            {
                void Show() 
                {
                    // Top wins over Bottom and Left wins over Right when both are set. On an axis
                    // with neither flag, the coordinate keeps its laid-out value. Example for
                    // Bottom: a root of 1000, a view of 300 and a margin of 20 give Y 680.
                    if (PopupGravity.HasFlag(GravityFlags.Top))
                        popupView.SetY(MarginTop);
                    else if (PopupGravity.HasFlag(GravityFlags.Bottom))
                        popupView.SetY(rootLayout.Height - popupView.Height - MarginBottom);

                    if (PopupGravity.HasFlag(GravityFlags.Left))
                        popupView.SetX(MarginLeft);
                    else if (PopupGravity.HasFlag(GravityFlags.Right))
                        popupView.SetX(rootLayout.Width - popupView.Width - MarginRight);

                    popupView.Visibility = ViewStates.Visible;
                    this.AnimationWidth(popupView, popupView.Right, 0);
                    this.AnimationHeight(popupView, 0, popupView.Bottom);
                }

                // When RunBeforeShow is set, positioning runs 100 ms after the hook, so the sizes
                // the local Show reads are taken after the hook has run.
                if (RunBeforeShow != null)
                {
                    RunBeforeShow();

                    ActionUtils.RunAfter(Show, 100);
                }
                else
                    Show();
            });

            var container = rootLayout;
            // There is no null check here, so rootLayout must be non-null when Show is called.
            container.AddView(this);

            // The click handler is registered once, however often Show is called.
            this.Click -= OnOverlayClick;
            this.Click += OnOverlayClick;
        }

        private void OnOverlayClick(object sender, EventArgs e)
        {
            Dismiss();
        }

        public void SetView(View view)
        {
            // Replaces any previous content view, so only one view is hosted at a time.
            this.RemoveView(popupView);

            this.AddView(view);
            popupView = view;
        }

        public void SetOnDismissListener(Action onDismissListener)
        {
            this.onDismissListener = onDismissListener;
        }

        public bool Dismiss()
        {
            try
            {
                // IsOpened is cleared before the attachment check, so it reads false even when the
                // overlay was not attached.
                IsOpened = false;

                if(rootLayout.IndexOfChild(this) != -1)
                {
                    this.AnimationWidth(popupView, 0, popupView.Right);
                    this.AnimationHeight(popupView, popupView.Bottom, 0);

                    new Handler().PostDelayed(() => {
                        rootLayout.RemoveView(this);
                    }, 150);

                    // The listener fires immediately, before the delayed removal has taken place.
                    onDismissListener?.Invoke();

                    return true;
                }
            }
            catch { }            

            // An exception anywhere in the try block is swallowed and reported as false, the same
            // result as when the overlay was not attached.
            return false;
        }

        /// <summary>
        /// Faz a transição horizontal do view
        /// </summary>
        private void AnimationWidth(View view, int start, int end)
        {
            var animator = ValueAnimator.OfInt(start, end);
            animator.SetDuration(175);
            animator.SetInterpolator(new FastOutSlowInInterpolator());
            animator.Update += delegate (object sender, ValueAnimator.AnimatorUpdateEventArgs e)
            {
                int val = (int)e.Animation.AnimatedValue;
                view.Left = val;
            };

            animator.Start();
        }

        /// <summary>
        /// Faz a transição vertical do view
        /// </summary>
        private void AnimationHeight(View view, int start, int end)
        {
            var animator = ValueAnimator.OfInt(start, end);
            animator.SetDuration(200);
            animator.SetInterpolator(new FastOutSlowInInterpolator());
            animator.Update += delegate (object sender, ValueAnimator.AnimatorUpdateEventArgs e)
            {
                int val = (int)e.Animation.AnimatedValue;
                // Only the Bottom edge moves, so the view grows or collapses vertically from its
                // top.
                view.Bottom = val;
            };

            animator.Start();
        }
    }
}
