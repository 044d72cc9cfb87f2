/*
 * A panel with a no-connection icon and a retry button. Clicking retry runs the owner's
 * OnTryAgainClick callback, then shows a spinning image in place of the button for 3 seconds.
 * StopAnimation restores the button on the UI thread and loads a fresh rotation animation for the
 * next click. Setting Visibility to Gone triggers the same reset.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid {
    class GarmeroNetworkProblem : FrameLayout {
        private Animation rotationAnim;
        private Button tryAgainButton;
        private ImageView loadingImage;

        public GarmeroNetworkProblem(Context context, IAttributeSet attrs) : base(context, attrs) {
            Inflate(context, Resource.Layout.actitivity_network_problem, this);
            ImageView networkProblemImage = FindViewById<ImageView>(Resource.Id.image);
            tryAgainButton = FindViewById<Button>(Resource.Id.try_again_button);
            loadingImage = FindViewById<ImageView>(Resource.Id.loading_image);

            InitAnim(context);

            loadingImage.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.gift_loading, ColorUtils.PRIMARY));
            networkProblemImage.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.icon_no_wifi, ColorUtils.BLACK_54));
            
            tryAgainButton.SetOnClickListener(new SafeOnClickListener(() => {
                OnTryAgainClick?.Invoke();

                // A freshly loaded animation is not initialized until it starts running. This
                // check skips a restart while the spinner is already going, and InitAnim replaces
                // the animation once it stops.
                if (!rotationAnim.IsInitialized) {
                    StartLoading();
                }
            }));
        }

        public Action OnTryAgainClick { get; set; }

        private void StartLoading() {
            tryAgainButton.SetVisible(false);
            loadingImage.SetVisible();
            loadingImage.StartAnimation(rotationAnim);

            // StopAnimation posts its work to the UI thread, so it can be called from this 3000 ms
            // timer callback.
            ActionUtils.RunAfter(() => {
                StopAnimation();
            }, 3000);
        }

        private void StopAnimation() {
            ViewUtils.RunOnUiThread(() => {
                tryAgainButton.SetVisible();
                loadingImage.SetVisible(false);
                loadingImage.ClearAnimation();
                InitAnim(Context);
            });
        }

        private void InitAnim(Context context) {
            rotationAnim = Android.Views.Animations.AnimationUtils.LoadAnimation(context, Resource.Animation.rotate);
            // Infinite, linear, restarting repetition gives a continuous spin until
            // ClearAnimation.
            rotationAnim.RepeatCount = Animation.Infinite;
            rotationAnim.RepeatMode = RepeatMode.Restart;
            rotationAnim.SetInterpolator(context, Android.Resource.Animation.LinearInterpolator);
        }

        public override ViewStates Visibility {
            get => base.Visibility;
            set {
                // Hiding the panel resets the spinner and the button before the base visibility
                // changes.
                if (value == ViewStates.Gone) {
                    StopAnimation();
                }

                base.Visibility = value;
            }
        }
    }

}
