/*
 * Anchored dropdown list, added to a root layout as a click-catching overlay and animated open
 * beside a parent view. The parent's screen position is captured once in the constructor, so the
 * popup opens where the anchor was at that moment. SetAdapter must receive a BasePopupAdapter<T>
 * before Show, because Show measures its width and item clicks resolve items through GetPopupItem.
 * Show decides whether to grow upward or downward and records the choice in openOrientation, which
 * the height animator and Dismiss both read. Tapping the overlay dismisses it.
 */
using System;
using Android.Animation;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.Interpolator.View.Animation;

namespace Garmero.Droid
{
    public class Popup<T> : RelativeLayout
    {
        public Action<T> OnItemClicked;

        private ListView listItems;
        private IOnItemClickListener<T> mOnItemClickListener;

        private View popupView;

        readonly int screenX;
        readonly int screenY;

        private ViewGroup rootLayout;
        private View parent;

        private string openOrientation;

        public Popup(Context context, View parent, ViewGroup rootLayout) : base(context)
        {
            var popupLocation = new int[2];
            parent.GetLocationOnScreen(popupLocation);

            this.screenX = popupLocation[0];
            this.screenY = popupLocation[1];

            this.parent = parent;

            // With no root layout given, this falls back to the navigation activity's root. If
            // that is null too, Show adds nothing to the screen.
            if(rootLayout == null)
                this.rootLayout = GarmeroAndroid.NavigationActivityInstance?.GetRootLayout();
            else
                this.rootLayout = rootLayout;

            LayoutParameters = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent,
                ViewGroup.LayoutParams.WrapContent);

            popupView = LayoutInflater.From(context)
                .Inflate(Resource.Layout.popup, null, false);

            listItems = popupView.FindViewById<ListView>(Resource.Id.listItems);
            // The listener and the OnItemClicked action both receive the same item, looked up in
            // the adapter by the clicked row's position.
            listItems.ItemClick += (sender, e) =>
            {
                var adapter = (BasePopupAdapter<T>)listItems.Adapter;
                mOnItemClickListener?.OnItemClick(e.View, adapter.GetPopupItem(e.Position));
                OnItemClicked?.Invoke(adapter.GetPopupItem(e.Position));
            };
        }

        public void SetAdapter(BasePopupAdapter<T> adapter)
        {
            listItems.Adapter = adapter;
        }

        public void SetOnItemClickListener(IOnItemClickListener<T> listener)
        {
            mOnItemClickListener = listener;
        }

        /// <summary>
        /// show popup
        /// </summary>
        public void Show()
        {
            // The popup stays invisible until the posted block below has positioned it, so it does
            // not appear at a default position first.
            Utils.Views.ViewVisibilityUtils.SetInvisible(popupView, true);

            int width = ListUtils.GetListViewMaxWidth(this.Context, (BaseAdapter)listItems.Adapter);
            popupView.LayoutParameters = new ViewGroup.LayoutParams(width, ViewGroup.LayoutParams.WrapContent);

            // Removing first lets Show run again on the same instance without adding the view
            // twice.
            this.RemoveView(popupView);
            this.AddView(popupView);
            popupView.Post(() =>
            {
                // X right-aligns the popup with the anchor's right edge. Y is the anchor's screen
                // top minus the anchor's height plus 16 dp.
                popupView.SetX(screenX - popupView.Width + parent.Width);
                popupView.SetY(screenY - parent.Height + PixelConvert.DpToPx(16));

                popupView.Left = popupView.Right;

                var offsetY = (screenY + popupView.Height - parent.Width);
                var popupContainerHeight = rootLayout.Height;
                // diff is how far the popup's computed lower end, plus a 24 dp margin, passes the
                // root layout's height. Example at 2x density: offsetY 1900 against a 1800 px root
                // gives 1900 - 1800 + 48 = 148, so the popup opens upward.
                int diff = offsetY - popupContainerHeight + PixelConvert.DpToPx(24);

                Utils.Views.ViewVisibilityUtils.SetVisible(popupView, true);
                this.AnimationWidth(popupView, popupView.Right, 0);

                if (diff > 0)
                {
                    openOrientation = "TOP";
                    this.AnimationHeight(popupView, 0, 0 - popupView.Bottom);

                    //ajusta a altura do popup, para quando este ultrapassar o menu
                    popupView.SetY(popupView.GetY() + (popupView.Bottom - popupView.Height + PixelConvert.DpToPx(38)));
                    // diff is reused here. If the popup's Y is smaller than its own height, Y is
                    // raised to equal the height. Example: height 400 and Y 250 give diff 150, and
                    // Y becomes 400.
                    diff = popupView.Height - Convert.ToInt32(popupView.GetY());

                    if (diff > 0)
                        popupView.SetY(popupView.GetY() + diff);

                    popupView.Bottom = 0;
                }
                else
                {
                    openOrientation = "BOTTOM";
                    this.AnimationHeight(popupView, 0, popupView.Bottom);
                }
            });

            var container = rootLayout;
            container?.AddView(this);

            // Unsubscribing first keeps a single overlay handler when Show is called more than
            // once.
            this.Click -= OnOverlayClick;
            this.Click += OnOverlayClick;
        }

        //PUBLIC METHODS
        /// <summary>
        /// dismiss popup
        /// </summary>
        public bool Dismiss()
        {
            // Acts only while the overlay is attached to the root layout. Otherwise it returns
            // false, so callers can tell whether a popup was open.
            if(rootLayout.IndexOfChild(this) != -1)
            {
                this.AnimationWidth(popupView, 0, popupView.Right);

                // Collapses along the same edge that Show grew from, as recorded in
                // openOrientation.
                if (openOrientation == "TOP")
                    this.AnimationHeight(popupView, popupView.Top, 0);
                else if(openOrientation == "BOTTOM")
                    this.AnimationHeight(popupView, popupView.Bottom, 0);

                // Detaching is delayed 150 ms so the collapse animations start on screen before
                // the overlay leaves the layout.
                new Android.OS.Handler().PostDelayed(() =>
                {
                    rootLayout.RemoveView(this);
                }, 150);

                return true;
            }

            return false;
        }

        //PRIVATE METHODS
        private void OnOverlayClick(object sender, EventArgs e)
        {
            this.Dismiss();
        }

        /// <summary>
        /// Faz a transição horizontal do view
        /// </summary>
        private void AnimationWidth(View view, int start, int end)
        {
            // Animates the view's Left edge from start to end over 175 ms. Show passes Right to 0,
            // so the popup widens leftward from its right edge.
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

                // openOrientation picks the edge: TOP animates Top so the popup grows upward, and
                // BOTTOM animates Bottom so it grows downward. When neither is set, nothing moves.
                if (openOrientation == "TOP")
                    view.Top = val;
                else if (openOrientation == "BOTTOM")
                    view.Bottom = val;
            };

            animator.Start();
        }
    }
}
