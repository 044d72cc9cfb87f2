/*
 * Shows a vertical list of dated entries, each a row made of a date header above a body view that
 * a click on the header expands or collapses. AddHistory measures the body and wraps it with a
 * header into a row. It records the date, the row and the body's full height in mHistoryData, then
 * shows the row or holds it back. Rows past the first five wait in a queue, and the see-more
 * option releases them five at a time. Clear resets rows, queue, id counter and the empty message
 * so adding can start over.
 */
using Android.Content;
using Android.Util;
using Android.Widget;
using Android.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.OS;
using Garmero.Core;
using Garmero.Droid.Utils.Views;
using Android.Content.Res;
using Humanizer;

namespace Garmero.Droid
{
    public class HistoryView : LinearLayout
    {
        /// <summary>
        /// Serves as both the number of rows shown at once and the number released per see-more
        /// click. With 12 entries, 5 show, 7 are queued, the first click adds 5, and the second
        /// adds the last 2 and hides the option.
        /// </summary>
        private const int MAX_HISTORIES_PER_VIEW = 5;
        /// <summary>
        /// -1 means no header has been measured yet; the first header to finish layout sets it and
        /// later ones leave it alone.
        /// </summary>
        private int mDefaultHeaderHeight = -1;
        /// <summary>
        /// Source of row ids; ExpandOrCollapse finds a row's stored height by matching this id, so
        /// it restarts at 0 only together with mHistoryData in Clear.
        /// </summary>
        private int mChildViewIdCount = 0;

        private TextView mEmptyHistoryMessageText;
        private LinearLayout mContentLayout;
        private LinearLayout mSeeMoreLayout;
        
        /// <summary>
        /// One entry per added row, in insertion order; height is the body's full height measured
        /// before any collapsing, used to expand it again.
        /// </summary>
        private List<(DateTime date, View view, int height)> mHistoryData;
        /// <summary>
        /// Rows already built but not yet attached to mContentLayout, in arrival order.
        /// </summary>
        private Queue<View> mNextViewsQueue;

        public HistoryView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Inflate(context, Resource.Layout.history_view, this);
            mHistoryData = new List<(DateTime, View, int)>();
            mNextViewsQueue = new Queue<View>();

            Orientation = Orientation.Vertical;
            mContentLayout = FindViewById<LinearLayout>(Resource.Id.content_layout);
            mSeeMoreLayout = FindViewById<LinearLayout>(Resource.Id.see_more_layout);
            mEmptyHistoryMessageText = FindViewById<TextView>(Resource.Id.empty_history_message_text);
            
            mSeeMoreLayout.Click += (sender, args) => OnSeeMoreOptionClicked();

            // attrs is null when the view is created in code, so the custom empty message is read
            // only when inflating from XML.
            if (attrs != null)
            {
                var typedArray = context.ObtainStyledAttributes(attrs, Resource.Styleable.HistoryView, 0, 0);
                SetEmptyHistoryMessageTextIfAvaiable(typedArray);
            }
        }

        private void SetEmptyHistoryMessageTextIfAvaiable(TypedArray typedArray)
        {
            var emptyHistoryMessageText = typedArray.GetString(Resource.Styleable.HistoryView_emptyHistoryMessageText, string.Empty);

            // An empty or absent attribute keeps the message text from the inflated layout.
            if (emptyHistoryMessageText.IsNullOrEmpty())
            {
                return;
            }

            mEmptyHistoryMessageText.Text = emptyHistoryMessageText;
        }

        public async Task AddHistory(string date, View bodyView)
        {
            await AddHistory(Core.DateFormat.GetDateFromString(date), bodyView);
        }

        public async Task AddHistory(DateTime date, View bodyView)
        {
            // The builder measures bodyView against mContentLayout; only the second tuple item,
            // the height, is kept so the row can later expand to it.
            var bodyViewHeight = (await BackgroundViewBuilder.Build(mContentLayout, bodyView)).Item2;

            // Only the first entry stays open; every later body is collapsed to zero height before
            // being attached, and its header click opens it.
            if (mHistoryData.Any()) LayoutParametersUtils.SetHeightInPx(bodyView, 0);
            
            var builded = Build(date, bodyView);
            mHistoryData.Add((date, builded, bodyViewHeight));
            
            // Runs after the Add, so the count includes this row: the fifth row is attached
            // directly and the sixth goes to the queue.
            OnNewViewReady(builded);

            ViewVisibilityUtils.SetVisible(mEmptyHistoryMessageText, false);
        }

        private void OnNewViewReady(View buildedRow)
        {
            if (mHistoryData.Count <= MAX_HISTORIES_PER_VIEW) {
                mContentLayout.AddView(buildedRow);
                return;
            }

            mNextViewsQueue.Enqueue(buildedRow);
            ViewVisibilityUtils.SetVisible(mSeeMoreLayout, true);
        }

        private void OnSeeMoreOptionClicked()
        {
            for (var i = 0; i < MAX_HISTORIES_PER_VIEW; ++i) {
                if (!mNextViewsQueue.TryDequeue(out var nextView)) break;

                mContentLayout.AddView(nextView);
            }

            // The option stays visible while rows remain queued.
            if (!mNextViewsQueue.Any())
            {
                ViewVisibilityUtils.SetVisible(mSeeMoreLayout, false);
            }
        }

        private View Build(DateTime date, View bodyView)
        {
            var rootLayout = new LinearLayout(Context) {
                LayoutParameters = new LinearLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent),
                Orientation = Orientation.Vertical
            };

            var headerView = BuildHeaderLayout(date);

            // The pre-increment gives ids 1, 2, 3 and so on, unique among the rows in
            // mHistoryData.
            rootLayout.Id = ++mChildViewIdCount;

            rootLayout.AddView(headerView);
            rootLayout.AddView(bodyView);

            headerView.Click += (sender, args) => ExpandOrCollapse(rootLayout, bodyView);

            return rootLayout;
        }

        public void Clear()
        {
            mContentLayout.RemoveAllViews();
            mNextViewsQueue.Clear();

            ViewVisibilityUtils.SetVisible(mSeeMoreLayout, false);
            mHistoryData.Clear();
            mChildViewIdCount = 0;

            ViewVisibilityUtils.SetVisible(mEmptyHistoryMessageText, true);
        }

        private void ExpandOrCollapse(View rootLayout, View bodyView)
        {
            var arrowImage = rootLayout.FindViewById<ImageView>(Resource.Id.arrow_image);

            // A zero height means collapsed, so the body expands to the height stored for this row
            // and the arrow turns to 0. Otherwise the body shrinks to 0 and the arrow turns to
            // 180.
            if (bodyView.Height == 0)
            {
                AnimationUtils.SetHeight(
                    bodyView,
                    mHistoryData.Find(x => x.view.Id == rootLayout.Id).height,
                    100
                );

                AnimationUtils.Rotate(arrowImage, 0, 200);
            }
            else
            {
                AnimationUtils.SetHeight(bodyView, 0, 100);
                AnimationUtils.Rotate(arrowImage, 180, 200);
            }
        }

        private View BuildHeaderLayout(DateTime dateTime)
        {
            var headerView = LayoutInflater.From(Context).Inflate(Resource.Layout.history_view_content, null);

            // Today and yesterday show string resources; any other date shows its formatted text.
            if (dateTime.IsToday())
            {
                TextViewUtils.SetTextViewText(headerView, Resource.Id.date_text, Resource.String.today);
            }
            else if (dateTime.IsYesterday())
            {
                TextViewUtils.SetTextViewText(headerView, Resource.Id.date_text, Resource.String.yesterday);
            }
            else
            {
                TextViewUtils.SetTextViewText(headerView, Resource.Id.date_text, dateTime.GetDateFormatted());
            }

            // Elevation exists only from Lollipop on, so older versions keep a flat header.
            if (AndroidVersionUtils.IsAtLeast(BuildVersionCodes.Lollipop))
            {
                headerView.Elevation = 4;
            }
            
            // Height is still 0 right after inflation; the posted action runs after layout, once
            // the measured height is known.
            headerView.Post(() => {
                if (mDefaultHeaderHeight == -1)
                {
                    mDefaultHeaderHeight = headerView.Height;
                }
            });

            return headerView;
        }
    }
}
