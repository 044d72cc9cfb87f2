/*
 * A bouncing-ball loading indicator. The constructor reads its size and flag attributes and starts
 * an asynchronous inflate of the ball layout. OnInflateFinished then wires the inflated views,
 * sizes the panel, adds it to this view and starts the animation. StartAnim sets the running flag,
 * starts the ball loop and optionally a pulsing scale of the whole view. StopAnim clears the flag,
 * cancels the current animator and clears the view animation. The ball loop restarts itself from
 * each animator's end handler, swapping the two colors each cycle, until running is false.
 */
using System;
using Android.Animation;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AndroidX.AsyncLayoutInflater.View;
using Garmero.Core.Managers;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid {
    public class GarmeroLoadingImage : FrameLayout, AsyncLayoutInflater.IOnInflateFinishedListener {
        private ImageView image;
        private ImageView backBall, frontBall;
        private ValueAnimator valueAnimator;
        /// <summary>
        /// Shared by StartAnim, StopAnim and the end handler in AnimateBalls; a new rise is
        /// scheduled only while this is true.
        /// </summary>
        private bool running;
        public bool ScaleAnimation;
        public bool ShowLoadingMessage;
        /// <summary>
        /// Pixel dimensions from XML, defaulting to 0, applied to the inflated panel as its layout
        /// width and height.
        /// </summary>
        private readonly float loadingWidth, loadingHeight;
        /// <summary>
        /// The two ball colors; they swap after every rise, so the back ball takes the color of the
        /// ball that just rose.
        /// </summary>
        private Color backColor = ColorUtils.PRIMARY, frontColor = ColorUtils.PRIMARY_LIGHT;
        public GarmeroLoadingImage(Context context) : this(context, null) { }

        public GarmeroLoadingImage(Context context, IAttributeSet attrs) : base(context, attrs) {
            AsyncLayoutInflater inflater = new AsyncLayoutInflater(context);
            // This instance is the listener, so OnInflateFinished runs on the UI thread after this
            // constructor returns, by which time the attribute fields below are set.
            inflater.Inflate(Resource.Layout.activity_bouncing_ball, null, this);

            TypedArray a = context.ObtainStyledAttributes(attrs, Resource.Styleable.GarmeroLoadingImage);
            loadingWidth = a.GetDimension(Resource.Styleable.GarmeroLoadingImage_loadingWidth, 0);
            loadingHeight = a.GetDimension(Resource.Styleable.GarmeroLoadingImage_loadingHeight, 0);
            ScaleAnimation = a.GetBoolean(Resource.Styleable.GarmeroLoadingImage_scaleAnimation, false);
            ShowLoadingMessage = a.GetBoolean(Resource.Styleable.GarmeroLoadingImage_showLoadingMessage, false);
        }

        public void StartAnim() {
            running = true;
            AnimateBalls();
            if (ScaleAnimation) {
                // Scales from 1.0 to 1.2 around the view's center, 1000 ms each way, reversing
                // indefinitely because RepeatCount is -1.
                Animation anim = new ScaleAnimation(1f, 1.2f, 1f, 1.2f, Dimension.RelativeToSelf, 0.5f, Dimension.RelativeToSelf, 0.5f);
                anim.SetInterpolator(Context, Android.Resource.Animation.AccelerateDecelerateInterpolator);
                anim.Duration = 1000;
                anim.RepeatMode = RepeatMode.Reverse;
                anim.RepeatCount = -1;
                StartAnimation(anim);
            }
        }

        public void StopAnim() {
            try {
                running = false;
                // valueAnimator is null until the first rise starts. Cancel also raises
                // AnimationEnd, but running is cleared first, so the end handler does not start
                // another rise.
                valueAnimator?.Cancel();
                ClearAnimation();
            } catch (Exception e) {
                MobileAlertManager.Alert(e, nameof(GarmeroLoadingImage) + ".StopAnim()");
            }
        }

        public void OnInflateFinished(View view, int resid, ViewGroup parent) {
            FrameLayout panel = view.FindViewById<FrameLayout>(Resource.Id.panel);
            image = view.FindViewById<ImageView>(Resource.Id.image);
            image.SetImageDrawable(Resource.Drawable.icon_garmero_sphere);
            backBall = view.FindViewById<ImageView>(Resource.Id.back_ball);
            backBall.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.circle_teste, backColor));
            frontBall = view.FindViewById<ImageView>(Resource.Id.front_ball);
            frontBall.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.circle_teste, frontColor));
            TextView message = view.FindViewById<TextView>(Resource.Id.loading_message);
            // Width and height are truncated to whole pixels; with the 0 defaults the panel gets
            // zero size.
            LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams((int)loadingWidth, (int)loadingHeight) {
                Gravity = GravityFlags.Center
            };
            panel.LayoutParameters = layoutParams;
            message.SetVisible(ShowLoadingMessage);
            AddView(view);
            // Starts right away, so the indicator animates as soon as its layout is attached.
            StartAnim();
        }

        public void AnimateBalls() {
            try {
                // Each cycle resets the front ball to y = image height, then animates it up by its
                // own height; for example, image height 120 and ball height 40 moves y from 120 to
                // 80 over 1000 ms.
                frontBall.SetY(image.Height);
                frontBall.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.circle_teste, frontColor));
                frontBall.SetVisible();
                if (running) {
                    valueAnimator = ValueAnimator.OfFloat(frontBall.GetY(), frontBall.GetY() - frontBall.Height);
                    valueAnimator.SetDuration(1000);
                    valueAnimator.Update += (sender, e) => {
                        frontBall.SetY((float) e.Animation.AnimatedValue);
                    };
                    // A factor of 0.2 gives only a mild acceleration toward the top.
                    valueAnimator.SetInterpolator(new AccelerateInterpolator(0.2f));
                    valueAnimator.AnimationEnd += (sender, e) => {
                        try {
                            if (running) {
                                // Swap the colors so the next rise uses the other color, and
                                // repaint the back ball with the new back color.
                                Color color = backColor;
                                backColor = frontColor;
                                frontColor = color;
                                backBall.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.circle_teste, backColor));
                                // Starts the next cycle from this end event and reassigns
                                // valueAnimator, so StopAnim always cancels the latest animator.
                                AnimateBalls();
                            }
                        } catch {
                            // ignored
                        }
                    };
                    valueAnimator.Start();
                }
            } catch {
                // ignored
            }
        }
    }
}
