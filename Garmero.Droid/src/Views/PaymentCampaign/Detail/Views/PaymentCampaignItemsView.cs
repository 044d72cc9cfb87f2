/*
 * A campaign detail view that lists the items sold through a payment campaign as rows inside a
 * card, one page at a time. SetCampaign stores the campaign and starts the first load.
 * SetScrollView hooks the enclosing ScrollView so OnScrollChanged can load the next page when few
 * rows remain below the visible area. Pages come from ApiCampaignActions.GetItems at offset
 * mOffSet, with mFilterMap holding the contact search. mIsBusy and mHasMore block overlapping or
 * needless loads, and mFetchGeneration drops answers from loads replaced by a reset. Tapping a row
 * opens the installment, subscription or payment screen, depending on what the item is.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Models.PaymentCampaign;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid.Views.PaymentCampaign.Detail.Views
{
    public class PaymentCampaignItemsView : FrameLayout, ViewTreeObserver.IOnScrollChangedListener, IOnItemClickListener<CampaignItemDTO>
    {
        private readonly Context mContext;
        private readonly LinearLayout mRootLayout;
        private readonly ProgressBar mProgressBar;
        private readonly Card mCardView;
        private PaymentCampaignDTO mPaymentCampaign;
        private ScrollView mScrollView;
        /// <summary>
        /// Counts items received from the server, not child views. The root layout also holds
        /// divider views, so its child count would be larger.
        /// </summary>
        private int mOffSet;
        private bool mIsBusy;
        private Action mOnSearchViewFocus;
        private readonly Map mFilterMap = new Map();

        private bool mHasMore = true;
        /// <summary>
        /// Raised by each ResetAndFetch. Fetch compares its captured copy after the await to drop
        /// stale pages.
        /// </summary>
        private int mFetchGeneration;

        public PaymentCampaignItemsView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Inflate(context,Resource.Layout.paymentCampaignCampaignItemsView, this);
            mContext = context;

            mRootLayout = FindViewById<LinearLayout>(Resource.Id.payment_campaign_campaign_items_root_layout);
            mProgressBar = FindViewById<ProgressBar>(Resource.Id.payment_campaign_items_progress_bar);
            ViewUtils.SetLoadingColor(mProgressBar, ColorUtils.BLACK_54);

            mCardView = FindViewById<Card>(Resource.Id.items_card_view);
            mCardView.RemoveBottomPadding();
            mCardView.EnableSearchView(Resource.String.search_by_contacts, text =>
            {
                // Stores the contact search term and reloads from offset zero.
                mFilterMap.Add("customerAccountName", text);
                ResetAndFetch();
            });
            mCardView.OnSearchViewStateChanged(() =>
            {
                // Forwards the search view's state change to whatever action OnSearchViewFocus
                // last stored. Nothing happens if none was set.
                mOnSearchViewFocus?.Invoke();
            }, null);
        }

        public void OnSearchViewFocus(Action action)
        {
            mOnSearchViewFocus = action;
        }

        /// <summary>
        /// Clears the paging state and every existing row before fetching, so the next page starts
        /// at offset 0 on an empty layout.
        /// </summary>
        public void ResetAndFetch()
        {
            mFetchGeneration++;
            mIsBusy = false;
            mHasMore = true;
            mOffSet = 0;
            mRootLayout.RemoveAllViews();
            Fetch();
        }

        /// <summary>
        /// Async void, so callers cannot await it. Repeat calls from scrolling return at once while
        /// a page is loading or after the last page.
        /// </summary>
        private async void Fetch()
        {
            if (mIsBusy || !mHasMore)
            {
                return;
            }

            var generation = mFetchGeneration;
            mCardView.SetNotFoundVisible(false);
            mIsBusy = true;
            ViewVisibilityUtils.SetVisible(mProgressBar, true);
            var request = await ApiCampaignActions.GetItems(mPaymentCampaign, mOffSet, Global.pageSize, mFilterMap);
            // A stale page returns without clearing mIsBusy or hiding the progress bar, since the
            // newer load started by ResetAndFetch owns that state.
            if (generation != mFetchGeneration)
            {
                return;
            }
            // On failure the offset and mHasMore are unchanged, and no error is shown beyond the
            // not-found state.
            if (request.ResponseRequest)
            {
                var listModel = (ObjectListModel<CampaignItemDTO>)request.ResponseList;
                mOffSet += listModel.Data.Count;
                mHasMore = listModel.HasMore;
                
                BuildLayout(listModel.Data);
            }
            
            // For example, a failed or empty first page leaves mOffSet at 0, so the not-found
            // message appears. After any rows have loaded it stays hidden.
            mCardView.SetNotFoundVisible(mOffSet <= 0);
            ViewVisibilityUtils.SetVisible(mProgressBar, false);
            mIsBusy = false;
        }

        internal void SetScrollView(ScrollView scrollView)
        {
            mScrollView = scrollView;
            mScrollView.ViewTreeObserver.AddOnScrollChangedListener(this);
        }

        private void BuildLayout(IReadOnlyCollection<CampaignItemDTO> data)
        {
            foreach (var item in data)
            {
                // Each item gets its own inflated row with no view recycling, so rows keep
                // building up until the next reset.
                var convertView = LayoutInflater.From(mContext).Inflate(Resource.Layout.paymentCampaignCampaignItemsView_item, null);

                TextViewUtils.SetTextViewText(convertView, Resource.Id.customer_name_value, item.CustomerName);
                TextViewUtils.SetBillingType(convertView, Resource.Id.payment_method_text, item.BillingTypeEnum);
                // An item with an expiration day shows that day. Otherwise it shows its formatted
                // due date.
                if(item.ExpirationDay != null)
                    TextViewUtils.SetTextViewText(convertView, Resource.Id.due_date_text, AndroidString.Get(Resource.String.expire_only_day, item.ExpirationDay));
                else
                    TextViewUtils.SetTextViewText(convertView, Resource.Id.due_date_text, DateFormat.GetDateStringFormatted(item.DueDate));
                TextViewUtils.SetTextViewText(convertView, Resource.Id.created_date_text, AndroidString.Get(Resource.String.created_at, DateFormat.GetDateStringFormatted(item.SaleDate)));
                // The value shows the payment's value, or else the installment count and
                // installment value. A subscription then overwrites the text with its value and
                // cycle, whichever came first.
                if (item.Payment != null)
                    TextViewUtils.SetTextViewText(convertView, Resource.Id.total_value_text, ValueFormat.FormatWithCurrencySymbol(item.Payment.Value));
                else if (item.Installment != null)
                    TextViewUtils.SetTextViewText(convertView, Resource.Id.total_value_text, $"{item.Installment.InstallmentCount}x de {ValueFormat.FormatWithCurrencySymbol(item.Installment.PaymentValue)}");
                if (item.Subscription != null)
                    TextViewUtils.SetTextViewText(convertView, Resource.Id.total_value_text, ValueFormat.FormatWithCurrencySymbol(item.Subscription.Value) + " / " + Locales.Translate(item.Subscription.CycleEnum));

                var icon = convertView.FindViewById<ImageView>(Resource.Id.payment_status_icon);
                // The dot uses the warning colour when the installment's customer model or the
                // subscription reports overdue payments. Otherwise it uses the success colour.
                if (HasOverduePayments(item))
                {
                    icon.SetImageDrawable(DrawableUtils.GetDrawableCompat(Resource.Drawable.dot_small, ColorUtils.WARNING));
                }
                else
                {
                    icon.SetImageDrawable(DrawableUtils.GetDrawableCompat(Resource.Drawable.dot_small, ColorUtils.SUCCESS));
                }

                convertView.SetOnClickListener(new CustomOnItemClickListener<CampaignItemDTO>(this, item));
                
                mRootLayout.AddView(convertView);
                // mHasMore is already updated for this page, so a divider follows every row except
                // the very last one. For example, a final page of 3 gets 2 dividers, while a page
                // with more to come gets 3, separating it from the next page.
                if (item != data.Last() || mHasMore)
                {
                    ViewUtils.AddLineDivisor(mRootLayout, ColorUtils.BLACK_12);
                }
            }
        }

        private bool HasOverduePayments(CampaignItemDTO campaignItem)
        {
            if (campaignItem.Installment != null)
            {
                if (campaignItem.Installment.GetCustomerModel().HasOverduePayments)
                {
                    return true;
                }
            }

            if (campaignItem.Subscription != null)
            {
                if (campaignItem.Subscription.HasOverduePayments)
                {
                    return true;
                }
            }
            return false;
        }

        internal void SetCampaign(PaymentCampaignDTO paymentCampaign)
        {
            mPaymentCampaign = paymentCampaign;
            ResetAndFetch();
        }

        public void OnScrollChanged()
        {
            // Loads more once at most 5 children remain past the visible area. Every scroll event
            // checks this again, and the guards in Fetch absorb the repeats.
            var remainingChildren = ListUtils.GetRemainingChildren(mScrollView, mRootLayout);
            int reachedFetchRemaining = 5;
            if (remainingChildren <= reachedFetchRemaining)
            {
                Fetch();
            }
        }

        public void OnItemClick(View view, CampaignItemDTO item)
        {
            // Routes by item type: installment, then subscription, otherwise the plain payment.
            // Each screen starts from the current activity rather than this view's context.
            if (item.IsInstallment)
            {
                InstallmentDetailActivity.Start(GarmeroAndroid.CurrentActivity, item.Installment, 0);
                
            }
            else if (item.IsSubscription)
            {
                SubscriptionDetailActivity.Start(GarmeroAndroid.CurrentActivity, item.Subscription);
            }
            else
            {
                PaymentViewActivity.Start(GarmeroAndroid.CurrentActivity, item.Payment, true);
            }
        }
    }
}
