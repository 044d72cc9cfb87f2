/*
 * Shows a busy overlay made of a full-size translucent white layer and a centered image that spins
 * with an animation resource. BuildLoading creates both children hidden and adds them to this
 * frame. ToggleLoading then shows or hides both together on the UI thread and starts or clears the
 * spin, and IsShowing reports the image's visibility.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Content.Res;
using Android.Graphics.Drawables;
using AndroidX.Core.Content.Resources;

namespace Garmero.Droid
{
    public class CustomLoading : FrameLayout
    {
        private View loadingBackground;
        private FrameLayout.LayoutParams layoutParams;
        private ImageView loadingImage;
        private Android.Views.Animations.Animation loadingAnimation;

        public CustomLoading(Context context)
            : base(context)
        {
            BuildLoading(context);
        }

        public CustomLoading(Context context, Android.Util.IAttributeSet attr)
            : base(context, attr)
        {
            BuildLoading(context);
        }

        /// <summary>
        /// Both constructors call this, so calling it again would add a second pair of children.
        /// The layoutParams field is reassigned halfway through, which leaves the background with
        /// the first, full-size instance and gives the image the centered wrap-content one.
        /// </summary>
        public void BuildLoading(Context context)
        {
            layoutParams = new FrameLayout.LayoutParams(
                ViewGroup.LayoutParams.MatchParent,
                ViewGroup.LayoutParams.MatchParent
            );

            loadingBackground = new View(context);
            loadingBackground.SetBackgroundColor(Android.Graphics.Color.White);
            // An alpha of 0.24 lets the content under the overlay show through faintly.
            loadingBackground.Alpha = 0.24F;
            loadingBackground.LayoutParameters = layoutParams;
            loadingBackground.Visibility = ViewStates.Gone;

            layoutParams = new FrameLayout.LayoutParams(
                ViewGroup.LayoutParams.WrapContent,
                ViewGroup.LayoutParams.WrapContent
            );

            layoutParams.Gravity = GravityFlags.Center;
            // The top margin of 16 is in raw pixels, not density-scaled, and pushes the centered
            // image slightly down.
            layoutParams.SetMargins(0, 16, 0, 0);

            loadingImage = new ImageView(context);
            loadingImage.SetImageDrawable(ResourcesCompat.GetDrawable(context.Resources, Resource.Drawable.ic_loading_garmero, null));
            loadingImage.LayoutParameters = layoutParams;
            loadingImage.Visibility = ViewStates.Gone;

            loadingAnimation = Android.Views.Animations.AnimationUtils.LoadAnimation(context, Resource.Animation.rotate);
            // Restart mode makes each repeat begin again from the start. It is set only on this
            // default animation, not on one loaded by SetLoadingAnimation.
            loadingAnimation.RepeatMode = Android.Views.Animations.RepeatMode.Restart;

            AddView(loadingBackground);
            AddView(loadingImage);
        }

        public void SetLoadingImage(Drawable imageDrawable)
        {
            loadingImage.SetImageDrawable(imageDrawable);
        }

        public void SetLoadingAnimation(int resId)
        {
            // The new animation takes effect on the next ToggleLoading(true); an image that is
            // already spinning keeps the old one until then.
            loadingAnimation = Android.Views.Animations.AnimationUtils.LoadAnimation(Context, resId);
        }

        public bool IsShowing()
        {
            return loadingImage.Visibility == ViewStates.Visible;
        }

        /// <summary>
        /// Context is cast to Activity, so this view must be created with an Activity context. The
        /// body is posted to the UI thread so that callers on other threads can toggle it.
        /// </summary>
        public void ToggleLoading(bool boolean)
        {
            ((Android.App.Activity)Context).RunOnUiThread(() =>
            {
                if (boolean)
                {
                    loadingImage.StartAnimation(loadingAnimation);
                }
                else {
                    loadingImage.ClearAnimation();
                }

                Utils.Views.ViewVisibilityUtils.SetVisible(loadingImage, boolean);
                Utils.Views.ViewVisibilityUtils.SetVisible(loadingBackground, boolean);
            });
        }
    }
}
