/*
 * Translucent sheet that lists one FilterItem's options as tappable text rows inside a scroll view
 * that slides up from the bottom. OnCreate only looks up the views; SetUpAdapter, called
 * afterwards by FilterItem, fills the rows and starts the enter animation. A tap on a row goes to
 * the item's OnOptionSelected. A tap on the background or the back button runs the exit animation
 * before Finish. When the list overflows, top and bottom shadows fade in and out with the scroll
 * position.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using AndroidX.RecyclerView.Widget;
using Garmero.Core;
using Garmero.Droid;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views;
using Android.Widget;
using Java.Lang;
using String = System.String;

namespace Garmero.Droid
{
    [Activity(Label = "", Icon = "@drawable/icon_garmero", Theme = "@style/Theme.AppCompat.Translucent", ScreenOrientation = ScreenOrientation.Unspecified)]
    public class FilterOptionsActivity : BaseCompatActivity, ViewTreeObserver.IOnScrollChangedListener
    {
        private LinearLayout optionsList;
        private FrameLayout backgroundLayout;
        private View shadowTop;
        private View shadowBottom;
        private View dividerLine;
        private ScrollView scrollView;

        /// <summary>
        /// Scale factor taken from the bottom shadow's alpha at setup, divided by 20. With an alpha
        /// of 1 it is 0.05, so a distance of 40 gives 0.05 * 40 / 2 = 1.
        /// </summary>
        private float alpha;

        protected override int LayoutResource => Resource.Layout.activity_filter_options;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            optionsList = FindViewById<LinearLayout>(Resource.Id.optionsList);
            scrollView = FindViewById<ScrollView>(Resource.Id.scroll);

            backgroundLayout = FindViewById<FrameLayout>(Resource.Id.backgroundLayout);
            backgroundLayout.Click += delegate (object sender, EventArgs e) {
                CloseActivity();
            };

            shadowBottom = FindViewById<View>(Resource.Id.shadowBottom);
            shadowTop = FindViewById<View>(Resource.Id.shadowTop);
            dividerLine = FindViewById<View>(Resource.Id.dividerLine);
        }

        public void SetUpAdapter(FilterItem filterItem)
        {
            foreach (var option in filterItem.GetOptions())
            {
                AddOption(filterItem, option);
            }

            // Posting waits for layout, so the child heights and the scroll view height are
            // measured before they are used.
            optionsList.Post(delegate
            {
                // With more than five rows, the viewport is capped to the height of the first five
                // plus the list padding; with fewer, it wraps its content.
                if (optionsList.ChildCount > 5)
                {
                    LayoutParametersUtils.SetHeightInPx(scrollView, ViewUtils.GetHeightByChildren(optionsList, 5) + optionsList.PaddingTop + optionsList.PaddingBottom);
                }

                // Moving the view down by its own height, then animating Y to 0 over 200, makes it
                // slide up into place.
                scrollView.SetY(scrollView.Height);

                AnimationUtils.MoveY(scrollView, 0, 200);
                ViewVisibilityUtils.SetVisible(scrollView, true);

                AnimationUtils.SetAlpha(backgroundLayout, 1f, 200);
                // Runs after the 200 enter animation, once the scroll position is settled. The
                // scroll listener and the shadows are set up only when content lies below the
                // viewport.
                ActionUtils.RunAfter(delegate
                {
                    alpha = shadowBottom.Alpha / 20;

                    // Content bottom minus (viewport height + scroll offset) is the distance still
                    // hidden below; a positive value means the list can scroll.
                    if (scrollView.GetChildAt(0).Bottom - (scrollView.Height + scrollView.ScrollY) > 0)
                    {
                        scrollView.ViewTreeObserver.AddOnScrollChangedListener(this);

                        ViewVisibilityUtils.SetVisible(shadowTop, true);
                        ViewVisibilityUtils.SetVisible(shadowBottom, true);
                    }
                }, 200);
            });
        }

        private void AddOption(FilterItem filterItem, FilterOption option)
        {
            var optionView = new Android.Widget.TextView(this);
            optionView.Text = option.Name;
            optionView.SetTextSize(ComplexUnitType.Dip, 18);
            optionView.SetTextColor(ColorUtils.BLACK_54);
            optionView.SetTypeface(Android.Graphics.Typeface.DefaultBold, Android.Graphics.TypefaceStyle.Bold);
            // The sheet does not close by itself on a tap; the item's callback decides, and
            // InstallmentFilterAdapter calls CloseActivity there.
            optionView.Click += (sender, e) => { filterItem.OnOptionSelected(option); };
            optionView.SetBackgroundResource(Resource.Drawable.ripple);
            optionView.SetPadding(PixelConvert.DpToPx(16),PixelConvert.DpToPx(12),PixelConvert.DpToPx(12),PixelConvert.DpToPx(16));
            optionsList.AddView(optionView);
        }

        public override void OnBackPressed() => CloseActivity();

        /// <summary>
        /// Static, so callers can close the sheet without a reference to it; the null-conditional
        /// does nothing when no instance is open.
        /// </summary>
        public static void CloseActivity()
        {
            GetOpenedActivity<FilterOptionsActivity>()?.Close();
        }

        private void Close()
        {
            ViewVisibilityUtils.SetVisible(dividerLine, false);
            ViewVisibilityUtils.SetVisible(shadowTop, false);
            ViewVisibilityUtils.SetVisible(shadowBottom, false);

            AnimationUtils.SetAlpha(backgroundLayout, 0f, 200);
            // Finish runs only in the animation's end callback, so the slide-down completes before
            // the activity goes away.
            AnimationUtils.MoveY(optionsList, optionsList.Height, 200, delegate { Finish(); });
        }

        public void OnScrollChanged()
        {
            var scrollPos = scrollView.GetChildAt(0).Bottom - (scrollView.Height + scrollView.ScrollY);

            // Within 40 of the end, the bottom shadow scales with the remaining distance: with
            // alpha 0.05, 20 left gives 0.5 and 0 left hides it. Beyond 40 it is fully opaque.
            if (scrollPos <= 40)
            {
                shadowBottom.Alpha = alpha * scrollPos / 2f;
            }
            else if (scrollPos > 40)
            {
                shadowBottom.Alpha = 1f;
            }

            // Same ramp for the top shadow, measured from the top of the list.
            if (scrollView.ScrollY <= 40)
            {
                shadowTop.Alpha = alpha * scrollView.ScrollY / 2;
            }
            else if (scrollView.ScrollY > 40)
            {
                shadowTop.Alpha = 1f;
            }

            // The divider shows whenever the list is scrolled away from its top.
            if (scrollView.ScrollY == 0) ViewVisibilityUtils.SetVisible(dividerLine, false);
            else ViewVisibilityUtils.SetVisible(dividerLine, true);
        }
    }
}
