/*
 * Shows a paged list of recharges inside a card, either for one card id or, when the id is null,
 * for all cards, with the holder name on each row. The constructor reads maxItems and autoLoad
 * from XML attributes. After the first layout it picks a scroll view to watch: its own inner one
 * when maxItems is set, otherwise the nearest ancestor. Scrolling near the bottom calls
 * RetrieveList, which requests the next page starting at the current row count.
 * ResetAndRetrieveList clears everything and bumps a generation counter so that replies to older
 * requests are dropped, while inLoading and hasMore block overlapping fetches and fetches past the
 * end.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.LayoutParams;
using static Android.Views.View;
namespace Garmero.Droid
{
    internal class GarmeroCardRechargeHistory : Card, ViewTreeObserver.IOnScrollChangedListener
    {
        #region Variables
        /// <summary>
        /// Set from the last page's HasMore; once it is false, RetrieveList returns at once until a
        /// reset sets it back to true.
        /// </summary>
        private bool hasMore = true;
        private LinearLayout rechargeList;
        private List<GarmeroCardRechargeModel> rechargeModeList;
        private GarmeroSkeletonView skeletonView;
        private ImageView loadingImage;
        private TextView notFoundRechargeText;
        public ScrollView ScrollView;
        /// <summary>
        /// True while any recharge loaded since the last reset awaits critical-action authorization
        /// and isn't cancelled.
        /// </summary>
        public bool AwaitingCriticalActionAuthorization => rechargeModeList.Any( obj => obj.AwaitingCriticalActionAuthorization && obj.StatusEnum != StatusEnum.CANCELLED );
        private string GarmeroCardId;
        private bool inLoading;
        /// <summary>
        /// Incremented on every reset. RetrieveList captures it before its awaited call and, if it
        /// has changed, drops the reply and skips its later inLoading release.
        /// </summary>
        private int loadGeneration;
        /// <summary>
        /// Read from the maxItems attribute; the default -1 means no cap, and the list then grows
        /// inside an ancestor scroll view.
        /// </summary>
        private int maxItems;
        private bool autoLoad;
        /// <summary>
        /// True when ScrollView is an ancestor, so the remaining scroll distance is measured to
        /// this card's bottom instead of the inner scroll content's.
        /// </summary>
        private bool parentScrollView;
        private IOnTouchListener onTouchListener;
        #endregion

        #region Constructors
        public GarmeroCardRechargeHistory(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // The layout is inflated without a parent and added as a content item at the end, so
            // every lookup goes through view and not through this.
            var view = Inflate(context, Resource.Layout.Card_GarmeroCard_RechargeHistory, null);
            this.rechargeList = view.FindViewById<LinearLayout>(Resource.Id.cardGarmeroCardRecharges_rechargeList);
            this.skeletonView = view.FindViewById<GarmeroSkeletonView>(Resource.Id.cardGarmeroCardRecharges_skeletonView);
            this.notFoundRechargeText = view.FindViewById<TextView>(Resource.Id.cardGarmeroCardRecharges_notFoundRechargeText);

            this.SetTitle(Resource.String.cardGarmeroCardRecharges_title);
            this.loadingImage = view.FindViewById<ImageView>(Resource.Id.assistance_loadingImageView);
            this.loadingImage.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.garmero_icon, ColorUtils.PRIMARY));

            TypedArray typedArray = context.ObtainStyledAttributes(attrs, Resource.Styleable.GarmeroCardRechargeHistory);
            this.maxItems = typedArray.GetInteger(Resource.Styleable.GarmeroCardRechargeHistory_maxItems, -1);
            this.autoLoad = typedArray.GetBoolean(Resource.Styleable.GarmeroCardRechargeHistory_autoLoad, false);
            this.rechargeModeList = new List<GarmeroCardRechargeModel>();

            // This runs after layout, once the card sits in its hierarchy, so the ancestor scroll
            // view can be looked up.
            ViewUtils.RunAfterLayoutChanged(view, async () =>
            {
                if (this.maxItems != -1)
                {
                    this.ScrollView = view.FindViewById<ScrollView>(Resource.Id.assistance_scrollView);
                }
                else
                {
                    this.ScrollView = ViewUtils.GetScrollView(this);
                    this.parentScrollView = true;
                }

                // This card is the scroll listener, so every scroll ends up in OnScrollChanged.
                this.ScrollView.ViewTreeObserver.AddOnScrollChangedListener(this);

                if (this.autoLoad)
                    await ResetAndRetrieveList();
            });

            // Retry from the skeleton starts over from an empty list instead of resuming paging.
            this.skeletonView.OnTryAgainAction = async () =>
            {
                await ResetAndRetrieveList();
            };

            AddContentItem(view);
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Setting the id always restarts from the first page; a null id switches the rows to the
        /// all-cards layout.
        /// </summary>
        public async System.Threading.Tasks.Task SetGarmeroCardId(string garmeroCardId)
        {
            this.GarmeroCardId = garmeroCardId;
            await ResetAndRetrieveList();
        }
        public async System.Threading.Tasks.Task ResetAndRetrieveList()
        {
            this.rechargeModeList = new List<GarmeroCardRechargeModel>();
            this.rechargeList.RemoveAllViews();
            this.hasMore = true;
            this.inLoading = false;
            // Clearing inLoading lets the new first page start even while an old request is still
            // pending; the generation bump is what stops that old reply from adding rows.
            this.loadGeneration++;

            await RetrieveList();

            // Only a capped list that loaded more rows than its cap gets a fixed height: with
            // maxItems 3 and 10 rows, the content height is set to what ViewUtils reports for 4
            // children, and the stored touch listener goes to the scroll view. In every other case
            // the touch listener is removed.
            if (this.maxItems != -1 && this.rechargeList.ChildCount > this.maxItems)
            {
                ViewUtils.RunAfterLayoutChanged(rechargeList, () =>
                {
                    ContentView.SetHeightInPx(ViewUtils.GetHeightByChildren(rechargeList, this.maxItems + 1));
                });
                ScrollView?.SetOnTouchListener(this.onTouchListener);
            }
            else
            {
                ScrollView?.SetOnTouchListener(null);
            }
        }
        public async System.Threading.Tasks.Task RetrieveList()
        {
            // Blocks fetching past the last page or starting a second request while one is
            // pending.
            if (!hasMore || this.inLoading)
                return;

            this.inLoading = true;

            // The rotating icon appears only after the skeleton's first load has completed; before
            // that, the skeleton stands in for the first page.
            if (skeletonView.LoadCompleted)
            {
                loadingImage.SetVisibleAndRotateAnimate(true);
            }

            int generation = this.loadGeneration;
            // The offset is the number of rows already shown, so each call asks for the
            // Global.pageSize items that follow them.
            var garmeroCardRechargeListRequest = await ApiGarmeroCardRechargeActions.List(GarmeroCardId, this.rechargeList.ChildCount, Global.pageSize);
            // A reset happened during the await, so this reply belongs to an old list and is
            // dropped without touching rows, flags or the icon.
            if (generation != this.loadGeneration)
                return;

            // GetRequestResponse decides success. On failure a toast shows the error unless the
            // skeleton reports a network problem.
            if (skeletonView.GetRequestResponse(garmeroCardRechargeListRequest))
            {
                var garmeroCardRechargeList = (ObjectListModel<GarmeroCardRechargeModel>)garmeroCardRechargeListRequest.ResponseList;
                this.rechargeModeList.AddRange(garmeroCardRechargeList.Data);

                foreach (var item in garmeroCardRechargeList.Data)
                {
                    // A null card id means the all-cards list, which uses the layout that includes
                    // the holder name.
                    if (GarmeroCardId != null)
                    {
                        AddRechageItem(item);
                    }
                    else
                    {
                        AddRechageAllItem(item);
                    }
                }

                hasMore = garmeroCardRechargeList.HasMore;

                // The empty-state text follows the total row count, so it shows only when the
                // first page after a reset comes back empty.
                if (this.rechargeList.ChildCount == 0)
                {
                    this.notFoundRechargeText.SetVisible(true);
                }
                else
                {
                    this.notFoundRechargeText.SetVisible(false);
                }

                skeletonView.FinishLoading();
            }
            else if (!skeletonView.HasNetworkProblem)
            {
                CustomToast.Create(garmeroCardRechargeListRequest.ErrorMessage);
            }

            // inLoading is released one second after the reply instead of at once, which spaces
            // out scroll-triggered page loads; the generation check stops a timer from an older
            // load from unlocking a newer one.
            ActionUtils.RunAfter(() =>
            {
                if (generation == this.loadGeneration)
                    this.inLoading = false;
                loadingImage.SetVisibleAndRotateAnimate(false);
            }, 1000);
        }
        public void AddRechageItem(GarmeroCardRechargeModel garmeroCardRechargeModel)
        {
            View recargeView = Inflate(Context, Resource.Layout.Item_GarmeroCard_Recharge, null);
            ImageView statusImageView = recargeView.FindViewById<ImageView>(Resource.Id.garmeroCardRecharge_statusImageView);
            TextView valueText = recargeView.FindViewById<TextView>(Resource.Id.garmeroCardRecharge_valueText);
            TextView pendingText = recargeView.FindViewById<TextView>(Resource.Id.garmeroCardRecharge_pendingText);
            TextView creatorText = recargeView.FindViewById<TextView>(Resource.Id.garmeroCardRecharge_creatorText);
            View line = recargeView.FindViewById<View>(Resource.Id.garmeroCardRecharge_line);

            // The pending text shows a fixed waiting label when the recharge awaits authorization;
            // otherwise it shows the expected credit day as dd/MM for any status other than
            // credited or cancelled, and stays empty for those two.
            var subStatus = "";
            if (garmeroCardRechargeModel.AwaitingCriticalActionAuthorization)
            {
                subStatus = "- Aguardando Token SMS";
            }
            else if (garmeroCardRechargeModel.StatusEnum != StatusEnum.CREDITED
                      && garmeroCardRechargeModel.StatusEnum != StatusEnum.CANCELLED)
            {
                subStatus = "- prevista para " + DateFormat.GetDateStringFormatted(garmeroCardRechargeModel.CreditDate, "dd/MM");
            }

            // The circle's colour is looked up from data by the status prefixed with
            // "garmeroCardRecharge.".
            statusImageView.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.Icon_Circle, ColorUtils.GetColorFromData("garmeroCardRecharge." + garmeroCardRechargeModel.Status)));
            valueText.Text = ValueFormat.FormatWithCurrencySymbol(garmeroCardRechargeModel.Value, false);
            pendingText.Text = subStatus;
            creatorText.Text = garmeroCardRechargeModel.Creator + " (" + DateFormat.GetDateStringFormatted(garmeroCardRechargeModel.RequestDate, "dd/MM") + ")";

            rechargeList.AddView(recargeView);
            // The timeline line is sized only after layout, when the row and circle positions are
            // known.
            ViewUtils.RunAfterLayoutChanged(recargeView, () =>
            {
                // This is the distance from the top of the row to the bottom of the circle,
                // including the offset of the circle's parent.
                int circleHeightWithoutMargin = statusImageView.Top + ViewUtils.GetParentView(statusImageView).Top + statusImageView.Height;
                // The first row's line runs from below its circle to the bottom of the row and
                // stays hidden until a second row exists. Each later row's line covers only the
                // stretch above its circle, so it meets the line coming down from the row before.
                if (recargeView.GetIndex() == 0)
                {
                    line.SetLayoutParamsInPx(PixelConvert.DpToPx(1), recargeView.Height - circleHeightWithoutMargin);
                    line.SetMarginTopInPx(circleHeightWithoutMargin);
                    recargeView.SetMarginTopInDp(4);
                    line.SetInvisible(true);
                }
                else
                {
                    line.SetLayoutParamsInPx(PixelConvert.DpToPx(1), circleHeightWithoutMargin);
                }

                // Adding a row makes the previous row's line visible; when that previous row isn't
                // the first, its line is stretched to the row's full height because it now joins
                // circles above and below.
                if (recargeView.GetIndex() > 0)
                {
                    FrameLayout prevChild = (FrameLayout)rechargeList.GetChildAt(recargeView.GetIndex() - 1);
                    View prevChildLine = prevChild.FindViewById<View>(Resource.Id.garmeroCardRecharge_line);
                    prevChildLine.SetVisible(true);

                    if (recargeView.GetIndex() > 1)
                    {
                        prevChildLine.SetHeightInPx(prevChild.Height);
                    }
                }
                // Centres the line under the circle; for example, a circle at left 16 px that is
                // 24 px wide puts the line at 28 px.
                line.SetMarginLeftInPx(statusImageView.Left + statusImageView.Width / 2);
            });
        }
        /// <summary>
        /// Uses the same text rules as AddRechageItem plus the holder name, but draws no timeline;
        /// instead each new row sets the padding of the row before it.
        /// </summary>
        public void AddRechageAllItem(GarmeroCardRechargeModel garmeroCardRechargeModel)
        {
            View recargeView = Inflate(Context, Resource.Layout.Item_GarmeroCard_Recharge_LayoutAll, null);

            ImageView statusImageView = recargeView.FindViewById<ImageView>(Resource.Id.garmeroCardRecharge_statusImageView);
            TextView holderNameText = recargeView.FindViewById<TextView>(Resource.Id.garmeroCardRecharge_holderNameText);

            TextView valueText = recargeView.FindViewById<TextView>(Resource.Id.garmeroCardRecharge_valueText);
            TextView pendingText = recargeView.FindViewById<TextView>(Resource.Id.garmeroCardRecharge_pendingText);
            TextView creatorText = recargeView.FindViewById<TextView>(Resource.Id.garmeroCardRecharge_creatorText);

            var subStatus = "";
            if (garmeroCardRechargeModel.AwaitingCriticalActionAuthorization)
            {
                subStatus = "- Aguardando Token SMS";
            }
            else if (garmeroCardRechargeModel.StatusEnum != StatusEnum.CREDITED
                      && garmeroCardRechargeModel.StatusEnum != StatusEnum.CANCELLED)
            {
                subStatus = "- prevista para " + DateFormat.GetDateStringFormatted(garmeroCardRechargeModel.CreditDate, "dd/MM");
            }

            holderNameText.Text = garmeroCardRechargeModel.GarmeroCard.GetName();
            statusImageView.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.Icon_Circle, ColorUtils.GetColorFromData("garmeroCardRecharge." + garmeroCardRechargeModel.Status)));
            valueText.Text = ValueFormat.FormatWithCurrencySymbol(garmeroCardRechargeModel.Value, false);
            pendingText.Text = subStatus;
            creatorText.Text = garmeroCardRechargeModel.Creator + " (" + DateFormat.GetDateStringFormatted(garmeroCardRechargeModel.RequestDate, "dd/MM") + ")";

            rechargeList.AddView(recargeView);
            // The second row gives the first row 16 dp top and 8 dp bottom padding, and from the
            // third row on the previous row gets 8 dp on both. The newest row keeps its layout
            // padding until another row is added.
            int prevSpendPosition = recargeView.GetIndex() - 1;
            if (prevSpendPosition == 0)
            {
                rechargeList.GetChildAt(prevSpendPosition).SetPadding(0, PixelConvert.DpToPx(16), 0, PixelConvert.DpToPx(8));
            }
            else if (prevSpendPosition > 0)
            {
                rechargeList.GetChildAt(prevSpendPosition).SetPaddingRelative(0, PixelConvert.DpToPx(8), 0, PixelConvert.DpToPx(8));
            }
        }
        /// <summary>
        /// Overridden so the listener isn't attached to this card; it is stored and later set on
        /// ScrollView by ResetAndRetrieveList.
        /// </summary>
        public override void SetOnTouchListener(IOnTouchListener l)
        {
            this.onTouchListener = l;
        }
        #endregion

        #region Public methods
        public async void OnScrollChanged()
        {
            if (!rechargeList.HasChild())
                return;

            // Pixels of content still below the visible area: the bottom of the watched view (this
            // card inside a parent scroll view, otherwise the inner scroll view's last child)
            // minus the scroll view's height plus its scroll offset.
            int scrollBottomPosition = (parentScrollView ? this : ScrollView.GetChildAt(ScrollView.ChildCount - 1)).Bottom - (ScrollView.Height + ScrollView.ScrollY);
            // The row height comes from the first row, with 1 as a floor so the division below
            // never divides by zero before that row is laid out.
            var childHeight = ViewUtils.GetFirstChild(this.rechargeList).Height > 0 ? ViewUtils.GetFirstChild(this.rechargeList).Height : 1;

            // Loads more when four or fewer rows' worth of content remain: 250 px left with 80 px
            // rows gives 250 / 80 + 1 = 4, so the next page is fetched.
            if (scrollBottomPosition / childHeight + 1 <= 4)
            {
                await RetrieveList();
            }
        }
        #endregion
    }
}
