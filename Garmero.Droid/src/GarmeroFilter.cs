/*
 * A filter panel built on a card that slides vertically. It is hidden by moving it up by its
 * content height and shown at Y 0, and IsShowing reads the open state from that position.
 * SetAdapter lets a FilterAdapter fill the content frame and puts a full-size background view into
 * the parent, where taps close the panel. The first layout pass measures how far to move the card
 * up. The clear, complete and filter buttons call the adapter's reset and apply methods and update
 * the filter icon. Clearing while the panel is open only marks the reset, and it is applied when
 * the background is tapped.
 */
using System;
using AndroidX.CardView.Widget;
using Android.Content;
using Android.Util;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Utils.Views.LayoutParams;
using Android.Views;
using Android.OS;
using Android.Widget;
using Garmero.Core;

namespace Garmero.Droid
{
    public class GarmeroFilter : CardView, View.IOnTouchListener
    {
        FilterAdapter adapter;

        FrameLayout contentView;

        LinearLayout filterButton;
        LinearLayout linearLayout;
        FrameLayout layoutButtons;
        CardView clearButton;
        Button completeButton;
        ImageView filterIcon;
        ScrollView scrollView;

        /// <summary>
        /// A full-size view added to the parent by SetAdapter. It is visible only while the panel
        /// is open, and tapping it closes the panel.
        /// </summary>
        public View backgroundView;

        /// <summary>
        /// contentHeight is the upward offset currently used to hide the card. originalHeight is
        /// the offset from the first layout, used when clearing a closed panel.
        /// </summary>
        int contentHeight;
        int originalHeight;

        /// <summary>
        /// Set when the filter is cleared while open. The next background tap applies the reset
        /// before closing.
        /// </summary>
        bool mFilterWasClean = false;

        public Action OnFilterOpen { get; set; }
        public Action OnFilterClose { get; set; }
        public Action OnFilterClear { get; set; }

        /// <summary>
        /// True while the clear button is visible.
        /// </summary>
        public bool Filtering => clearButton.IsVisible();

        public int mBackgroundViewHeight = 0;

        /** IsHiddenFilter */
        public bool IsHiddenFilter = true;

        public GarmeroFilter(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Inflate(context, Resource.Layout.garmero_filter_layout, this);

            linearLayout = FindViewById<LinearLayout>(Resource.Id.garmeroFilter_layout);
            contentView = FindViewById<FrameLayout>(Resource.Id.garmeroFilter_contentFrameLayout);
            filterButton = FindViewById<LinearLayout>(Resource.Id.asaasfilter_view);
            clearButton = FindViewById<CardView>(Resource.Id.asaasfilter_cleanbutton);
            completeButton = FindViewById<Button>(Resource.Id.asaasfilter_completebutton);
            filterIcon = FindViewById<ImageView>(Resource.Id.asaasfilter_imageviewfilter);
            scrollView = FindViewById<ScrollView>(Resource.Id.garmeroFilter_scrollView);
            layoutButtons = FindViewById<FrameLayout>(Resource.Id.garmeroFilter_buttonsLayout);
            Clickable = true;

            if (AndroidVersionUtils.IsLowerThan(BuildVersionCodes.Lollipop))
                FindViewById<TextView>(Resource.Id.garmeroFilter_titleTextView).SetPaddingTopInDp(4);

            CardElevation = PixelConvert.DpToPx(6);
            Radius = 0;

            backgroundView = new View(context)
            {
                LayoutParameters =
                new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent)
            };

            // Height is read in a posted action, after layout has given the view its size.
            backgroundView.Post(() => mBackgroundViewHeight = backgroundView.Height);

            backgroundView.SetVisible(false);

            clearButton.Click += (s, e) =>
            {
                filterIcon.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.ic_filter_outline_orange, ColorUtils.PRIMARY));

                adapter?.ResetFilter();

                // When cleared while closed, the reset is applied at once and the card goes back
                // to its first-layout offset. When open, applying waits for the background tap.
                if (!IsShowing())
                {
                    if (!IsHiddenFilter)
                        clearButton.SetVisible(false);

                    adapter?.ApplyFilter();

                    SetY(-originalHeight);
                }
                else
                    mFilterWasClean = true;


                OnFilterClear?.Invoke();
            };

            completeButton.Click += (s, e) =>
            {
                ApplyAndHide();
            };

            filterButton.Click += (s, e) =>
            {
                Show();
            };

            backgroundView.Click += (s, e) =>
            {
                // Applies a reset left pending by the clear button before closing. Closing with
                // the complete button goes through ApplyAndHide instead.
                if (mFilterWasClean)
                {
                    mFilterWasClean = false;
                    adapter?.ApplyFilter();
                }

                Hide();
            };

            // While closed, touches on the scroll view go to OnTouch and are handled by the card.
            // Show removes this listener so the content can scroll.
            scrollView.SetOnTouchListener(this);

            filterIcon.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.ic_filter_outline_orange, ColorUtils.PRIMARY));
        }

        /// <summary>
        /// Needs the card already attached, because the background view is added through
        /// GetParentView. Must run before SetAsCardFilter or SetAsToolbarFilter, which use adapter.
        /// </summary>
        public void SetAdapter(object adapter)
        {
            contentView.BuildInBackground();

            this.adapter = adapter.Cast<FilterAdapter>();

            this.adapter.SetUpAdapter(contentView);

            // After the adapter fills contentView, it is moved into linearLayout at index 0. Only
            // then is the one-shot layout handler subscribed, so the measurement includes the
            // content.
            contentView.Post(() =>
            {
                contentView.DetachFromParent();

                linearLayout.AddView(contentView, 0);

                contentView.SetVisible(true);

                LayoutChange += OnLayoutChange;
            });

            // The background view is inserted at the index returned by GetIndex for this card.
            this.GetParentView().AddView(backgroundView, this.GetIndex());
        }

        /// <summary>
        /// Uses an outside icon in place of the built-in filter button. The icon is solid while the
        /// adapter's values differ from the originals, and every call adds new handlers to the
        /// adapter.
        /// </summary>
        internal void SetAsCardFilter(ImageView imageView)
        {
            Action updateIcon = () =>
            {
                if (adapter.IsOriginalValues())
                    imageView.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.ic_filter_outline_orange, Android.Graphics.Color.White));
                else
                    imageView.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.ic_filter_orange, Android.Graphics.Color.White));
            };

            adapter.OnApplyFilter += updateIcon;

            adapter.OnResetFilter += () =>
            {
                imageView.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.ic_filter_outline_orange, Android.Graphics.Color.White));
            };

            updateIcon();

            filterButton.SetVisible(false);
        }

        public void SetAsToolbarFilter(IMenuItem filterItem)
        {
            Action updateIcon = () =>
            {
                if (adapter.IsOriginalValues())
                    filterItem.SetIcon(DrawableUtils.GetDrawable(Resource.Drawable.ic_filter_outline_orange, Android.Graphics.Color.White));
                else
                    filterItem.SetIcon(DrawableUtils.GetDrawable(Resource.Drawable.ic_filter_orange, Android.Graphics.Color.White));
            };

            adapter.OnApplyFilter += updateIcon;

            adapter.OnResetFilter += () =>
            {
                filterItem.SetIcon(DrawableUtils.GetDrawable(Resource.Drawable.ic_filter_outline_orange, Android.Graphics.Color.White));
            };

            updateIcon();

            filterButton.SetVisible(false);
        }

        /// <summary>
        /// Runs once. Example: a Height of 500 px with a 100 px button area gives 400. A hidden
        /// filter adds 80 dp more, which is 160 px at a density of 2, for 560, and the card moves
        /// to Y -560.
        /// </summary>
        void OnLayoutChange(object sender, LayoutChangeEventArgs e)
        {
            LayoutChange -= OnLayoutChange;

            contentHeight = Height - layoutButtons.Height;

            /** se filter for hidden */
            if (IsHiddenFilter)
                contentHeight += PixelConvert.DpToPx(80);

            SetY(-contentHeight);

            originalHeight = contentHeight;

            // Scrolls the content to its bottom so its end is the part nearest the visible edge.
            scrollView.ScrollTo(0, scrollView.Height);
        }

        public void Show()
        {
            this.MoveY(0f);

            completeButton.SetVisible(true);
            clearButton.SetVisible(true);

            filterButton.SetVisible(false);

            contentView.SetVisible(true);

            scrollView.SetOnTouchListener(null);

            backgroundView.SetVisible(true);

            OnFilterOpen?.Invoke();
        }

        public void Hide()
        {
            // The offset is taken again from the current contentView height, so content that grew
            // or shrank is fully hidden. A hidden filter also moves the button area plus 30 dp off
            // screen.
            if (contentView.Height != contentHeight)
                contentHeight = contentView.Height;

            /** se filter for hidden */
            if (!IsHiddenFilter)
            {
                filterButton.SetVisible(true);
                completeButton.SetVisible(false);
            }
            else
                contentHeight += layoutButtons.Height + PixelConvert.DpToPx(30);

            // Outside hidden mode, the clear button disappears when nothing differs from the
            // original values.
            if (adapter != null && adapter.IsOriginalValues() && !IsHiddenFilter)
                clearButton.SetVisible(false);

            this.MoveY(-contentHeight);

            scrollView.SetOnTouchListener(this);

            OnFilterClose?.Invoke();

            backgroundView.SetVisible(false);
        }

        public void ApplyAndHide()
        {
            // Applies the filter and switches to the solid icon only when values changed;
            // otherwise it just closes.
            if (adapter != null && adapter.HasChangedValues())
            {
                adapter?.ApplyFilter();

                filterIcon.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.ic_filter_orange, ColorUtils.PRIMARY));
            }

            Hide();
        }

        public void ShowOrHide()
        {
            if (IsShowing())
                Hide();
            else
                Show();
        }

        public bool IsShowing()
        {
            // Only a Y of exactly 0 counts as showing, and any other position counts as hidden.
            return GetY() == 0;
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            // Passes scroll view touches to the card's own touch handling and returns its result.
            return base.OnTouchEvent(e);
        }

        public void SetOriginalHeight(int height)
        {
            // Adds to originalHeight instead of replacing it, so repeated calls add up.
            originalHeight += height;
        }

        public void SetResetFilterVisible()
        {
            clearButton.SetVisible(true);
        }

        public T GetAdapter<T>()
        {
            // Casts the stored adapter to the type the caller asks for.
            return ((object)adapter).Cast<T>();
        }
    }
}
