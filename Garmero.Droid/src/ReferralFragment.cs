/*
 * Shows the referral screen: a promotional header, invite buttons, and a paged card of invited
 * friends with their progress and a resend action. Loading goes through RetriveInvitedFriends,
 * which appends each page to mData and renders only the new rows. Scrolling near the end asks for
 * the next page, while pull-to-refresh, OnUpdateNecessary and the first layout start over through
 * ResetAndRetriveData. mInLoading and mHasMore stop pages from being requested twice or past the
 * end, and mLoadGeneration lets a reset make an in-flight page obsolete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils.Views;
using AndroidXSwipeRefreshLayout = AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout;

namespace Garmero.Droid
{
    public class ReferralFragment : BaseFragment, IOnItemClickListener<ReferralModel>, AndroidXSwipeRefreshLayout.IOnRefreshListener, ViewTreeObserver.IOnScrollChangedListener
    {
        GarmeroLoadingLayout mLoadingLayout;
        Button mBtnInviteTop;
        Button mBtnInviteBottom;
        AndroidXSwipeRefreshLayout mSwipeRefreshLayout;
        LinearLayout mInvitedCardContent;
        ScrollView mScrollView;
        Card mInvitedFriendsCard;
        /// <summary>
        /// Every referral loaded since the last reset, across pages; its count is sent with each
        /// request and reset to zero by ResetAndRetriveData.
        /// </summary>
        List<ReferralModel> mData = new List<ReferralModel>();
        ImageView mLoadingImage;
        /// <summary>
        /// Set to false once a response reports no further pages; only a reset sets it back to
        /// true.
        /// </summary>
        bool mHasMore = true;
        /// <summary>
        /// True from the start of a request until a second after it finishes, so scroll events in
        /// that window start no new request.
        /// </summary>
        bool mInLoading;
        /// <summary>
        /// Raised by every reset; a request compares it with the value it captured to know whether
        /// its page still belongs to the current list.
        /// </summary>
        int mLoadGeneration;
        protected override int LayoutResource => Resource.Layout.Referral;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            SetToolbarTitle(Resource.String.Referral);
            mData = new List<ReferralModel>();

            mLoadingLayout = view.FindViewById<GarmeroLoadingLayout>(Resource.Id.LoadingLayout);
            // Try again continues from the rows already loaded rather than resetting.
            mLoadingLayout.OnTryAgainAction = () => RetriveInvitedFriends();

            mSwipeRefreshLayout = view.FindViewById<AndroidXSwipeRefreshLayout>(Resource.Id.SwipeRefreshLayout);
            mSwipeRefreshLayout.SetOnRefreshListener(this);
            mSwipeRefreshLayout.SetColorSchemeColors(ColorUtils.PRIMARY);

            mLoadingImage = view.FindViewById<ImageView>(Resource.Id.LoadingImage);
            mLoadingImage.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.super_garmero, ColorUtils.PRIMARY));

            mScrollView = view.FindViewById<ScrollView>(Resource.Id.ScrollView);
            // Each scroll of this view calls OnScrollChanged, which decides whether to fetch
            // another page.
            mScrollView.ViewTreeObserver.AddOnScrollChangedListener(this);

            mInvitedFriendsCard = view.FindViewById<Card>(Resource.Id.InvitedCard);
            mInvitedCardContent = view.FindViewById<LinearLayout>(Resource.Id.InvitedCardContent);

            view.FindViewById(Resource.Id.TextInfo).Click += (object sender, EventArgs args) => {
                FragmentViewActivity.Start(Activity, SideBarTabId.REFERRAL);
            };

            mBtnInviteTop = view.FindViewById<Button>(Resource.Id.BtnInviteTop);
            mBtnInviteBottom = view.FindViewById<Button>(Resource.Id.BtnInviteBottom);
            // Both buttons open the same invite screen; SetInvitedFriends shows the top one when
            // there are rows and the bottom one when the list is empty.
            SetButton(mBtnInviteTop);
            SetButton(mBtnInviteBottom);

            SetHeader();

            // The first load is queued on the view's thread rather than run inline, so it starts
            // after OnCreateView has returned the view.
            view.Post(() => ResetAndRetriveData());

            return view;
        }

        void SetButton(Button button)
        {
            button.Text = GetString(Resource.String.InviteFriends);

            button.Click += (object sender, EventArgs args) =>
            {
                ActivityUtils.StartActivityForResult(typeof(InviteFriendsActivity));
            };
        }

        void SetHeader()
        {
            var tvInvitedPromotionalHeader = view.FindViewById<CustomTextView>(Resource.Id.TextInvitedPromotionalHeader);
            var tvInvitedMessage = view.FindViewById<CustomTextView>(Resource.Id.TextInvitedMessage);

            // Without a bank slip fee, both promotional texts are hidden.
            if (SharedBankSlipFee.HasBankSlipFee)
            {
                string promotionalInviterMessage = string.Empty;

                // Zero or more remaining days gives the full message with the default fee, the
                // discount and the days left; a negative count falls back to the short message
                // that states only the discount.
                if (SharedBankSlipFee.RemainingDays >= 0)
                {
                    promotionalInviterMessage = GetString(Resource.String.PromotionalHeaderReferral);
                    promotionalInviterMessage = string.Format(promotionalInviterMessage, ValueFormat.FormatWithCurrencySymbol(SharedBankSlipFee.DefaultValue, false),
                        ValueFormat.FormatWithCurrencySymbol(SharedBankSlipFee.DiscountValue, false), SharedBankSlipFee.RemainingDays);
                }
                else
                {
                    promotionalInviterMessage = string.Format(GetString(Resource.String.PromotionalHeaderReferralShortened), ValueFormat.FormatWithCurrencySymbol(SharedBankSlipFee.DiscountValue, false));
                }

                tvInvitedPromotionalHeader.Text = promotionalInviterMessage;
                tvInvitedMessage.Text = AndroidString.Get(Resource.String.InvitedMessage, ValueFormat.FormatWithCurrencySymbol(SharedBankSlipFee.DiscountValueInvited, false), 
                    ValueFormat.FormatWithCurrencySymbol(SharedBankSlipFee.DiscountValue, false));
            }
            else
            {
                tvInvitedPromotionalHeader.SetVisible(false);
                tvInvitedMessage.SetVisible(false);
            }            
        }

        async void RetriveInvitedFriends()
        {
            // This is also reached from refresh, try again and scrolling, so even when it declines
            // it stops the spinner and the loading layout, leaving no indicator running.
            if (!mHasMore || mInLoading)
            {
                mSwipeRefreshLayout.Refreshing = false;
                mLoadingLayout.FinishIfLoadingNotCompleted();

                return;
            }

            mLoadingImage.SetVisibleAndRotateAnimate(true);
            mInLoading = true;
            // Captured before the await so a reset during the request can be detected. A stale
            // page returns at once, leaving the flag, the spinner and the loading image to the
            // reset's own request.
            int generation = mLoadGeneration;

            // The request gets the page size and mData.Count, the number of rows already held,
            // which a reset sets back to zero.
            ApiGenericRequest request = await ApiReferralActions.GetAlreadyInvitedList(Global.pageSize, mData.Count);

            // A reset while this request was in flight makes its page obsolete.
            if (generation != mLoadGeneration)
                return;

            // GetRequestResponse decides success; on failure a toast shows the server message
            // unless the loading layout reports a network problem.
            if (mLoadingLayout.GetRequestResponse(request))
            {
                ObjectListModel<ReferralModel> objListModel = (ObjectListModel<ReferralModel>)request.ResponseList;

                mHasMore = objListModel.HasMore;
                // mData grows before rendering, so SetInvitedFriends sees a non-empty list and
                // treats the page as additions.
                mData.AddRange(objListModel.Data);

                (Activity as Android.App.Activity).RunOnUiThread(() => SetInvitedFriends(objListModel.Data));
            }
            else if (!mLoadingLayout.HasNetworkProblem)
            {
                CustomToast.Create(request.ErrorMessage);
            }

            // Runs on every outcome with no new rows: it adds nothing but updates which card and
            // buttons are visible, so an empty or failed first load still shows the empty state.
            SetInvitedFriends(new List<ReferralModel> { });

            // The flag is cleared and the loading image hidden only after a 1000 ms delay.
            ActionUtils.RunAfter(() =>
            {
                mInLoading = false;
                mLoadingImage.SetVisibleAndRotateAnimate(false);
            }, 1000);

            mSwipeRefreshLayout.Refreshing = false;
            mLoadingLayout.FinishIfLoadingNotCompleted();
        }

        /// <summary>
        /// data holds only the new page, while mData decides between showing the list and showing
        /// the empty state.
        /// </summary>
        void SetInvitedFriends(List<ReferralModel> data)
        {
            var inviterAccountIcon = DrawableUtils.GetDrawable(Resource.Drawable.ic_account, ColorUtils.BLACK_87);
            var inviteePhoneIcon = DrawableUtils.GetDrawable(Resource.Drawable.ic_invitee_phone, ColorUtils.BLACK_87);

            if (mData.Any())
            {                
                mBtnInviteBottom.SetParentVisible(false);
                mInvitedFriendsCard.SetVisible(true);
                mBtnInviteTop.SetVisible(true);                

                // When earlier rows are already shown, a divider separates them from this page;
                // within the page, a divider follows each row except the page's last entry.
                if (mInvitedCardContent.HasChild() && data.Any())
                {
                    mInvitedCardContent.AddLineDivisor(ColorUtils.BLACK_12);
                }

                foreach (ReferralModel referral in data)
                {
                    // Removed referrals get no row.
                    if (referral.Status.GetEnum<ReferralStatus>() != ReferralStatus.REMOVED)
                    {
                        View v = LayoutInflater.From(Activity).Inflate(Resource.Layout.Referral_List_Item, null);

                        ImageView inviteIcon = v.FindViewById<ImageView>(Resource.Id.IconImageView);
                        // Referrals with a customer account show the account icon; the others show
                        // the phone icon.
                        if(referral.CustomerAccount != null)
                            inviteIcon.SetImageDrawable(inviterAccountIcon.Mutate());
                        else
                            inviteIcon.SetImageDrawable(inviteePhoneIcon.Mutate());

                        TextView tvTextViewInviteeName = v.FindViewById<TextView>(Resource.Id.InviteeName);
                        // Without a name, both the name and the icon are hidden.
                        if (referral.Name != null)
                            tvTextViewInviteeName.Text = referral.Name;
                        else
                        {
                            tvTextViewInviteeName.SetVisible(false);
                            inviteIcon.SetVisible(false);
                        }                        

                        TextView tvInviteePhone = v.FindViewById<TextView>(Resource.Id.InviteePhone);

                        if (string.IsNullOrEmpty(referral.Phone))
                        {
                            tvInviteePhone.SetVisible(false);
                        }
                        else
                        {
                            // The phone is stripped to digits before the mask is applied.
                            tvInviteePhone.Text = PhoneMaskViewModel.Mask(referral.Phone.RemoveAllExceptNumbers());
                        }

                        TextView tvInviteeEmail = v.FindViewById<TextView>(Resource.Id.InviteeEmail);

                        if (string.IsNullOrEmpty(referral.Email))
                        {
                            tvInviteeEmail.SetVisible(false);
                        }
                        else
                        {
                            tvInviteeEmail.Text = referral.Email;
                        }

                        TextView tvTextViewInviteeCampaign = v.FindViewById<TextView>(Resource.Id.InviteCampaign);
                        tvTextViewInviteeCampaign.Text = referral.CampaignName;

                        // Only referrals that allow resending get the resend button shown and
                        // wired, through the listener, to OnItemClick with that referral.
                        if (referral.CanResendInvite)
                        {
                            View btnResendInvite = v.FindViewById<CustomTextView>(Resource.Id.ResendInvite);
                            btnResendInvite.SetVisible(true);
                            btnResendInvite.SetOnClickListener(new CustomOnItemClickListener<ReferralModel>(this, referral));
                        }

                        var stepView = v.FindViewById<StepView>(Resource.Id.StepView);
                        var status = GetCurrentStep(referral.Status.GetEnum<ReferralStatus>());

                        stepView.SetSelected(status.Item1, status.Item2, status.Item3);

                        mInvitedCardContent.AddView(v);

                        if (referral != data.Last())
                        {
                            mInvitedCardContent.AddLineDivisor(ColorUtils.BLACK_12);
                        }
                    }
                }
            }
            else
            {
                // The empty state is shown only when no row has been added since the last reset.
                if (!mInvitedCardContent.HasChild())
                {
                    mInvitedFriendsCard.SetVisible(false);

                    mBtnInviteBottom.SetParentVisible(true);
                    mBtnInviteTop.SetVisible(false);
                }
            }
        }

        public async void OnItemClick(View view, ReferralModel referral)
        {
            // On failure, ResendInvite has already shown the server's error message, and this
            // branch adds the generic error toast after it.
            if(await ResendInvite(int.Parse(referral.Id)))
            {
                CustomToast.Create(GetString(Resource.String.ReferralResendSuccess));
            } else
            {
                CustomToast.Create(GetString(Resource.String.ReferralResendError));
            }
        }

        async Task<bool> ResendInvite(int refferalId)
        {
            // The progress dialog is dismissed 200 ms after the request ends, on success and
            // failure alike.
            GarmeroProgressDialog garmeroProgress = GarmeroProgressDialog.Create(this);

            ApiGenericRequest request = await ApiReferralActions.InviteAgain(refferalId);

            if (!request.ResponseRequest)
                CustomToast.Create(request.ErrorMessage);

            DialogUtils.DelayedDismiss(garmeroProgress, 200);

            return request.ResponseRequest;
        }

        (int, string, Android.Graphics.Color) GetCurrentStep(ReferralStatus status)
        {
            // The label comes from a key built from the lowercased status name, so VALIDATED looks
            // up referral_status_validated; the step index is the status's integer value, and only
            // VALIDATED uses the secondary color.
            var currentEvent = Locales.Translate($"referral_status_{status.ToString().ToLower()}");
            var color = ColorUtils.PRIMARY;

            if (status == ReferralStatus.VALIDATED)
            {
                color = ColorUtils.SECONDARY;
            }            

            return (ObjectUtils.Cast<int>(status), currentEvent, color);
        }

        public void OnRefresh()
        {
            ResetAndRetriveData();
        }

        void ResetAndRetriveData()
        {
            // Clearing the views and the list and raising the generation together cause any
            // in-flight page to be discarded, and clearing mInLoading lets the new first-page
            // request start at once.
            mInvitedCardContent.RemoveAllViews();
            mHasMore = true;
            mInLoading = false;
            mLoadGeneration++;
            mData = new List<ReferralModel>();
            RetriveInvitedFriends();
        }

        public void OnScrollChanged()
        {
            // Called on every scroll; the guard in RetriveInvitedFriends drops calls while a page
            // is loading or when none remain, so repeated triggers near the end do not multiply
            // requests.
            if (mScrollView.GetRemainingChildren(mInvitedCardContent) <= 4)
            {
                RetriveInvitedFriends();
            }
        }

        public override void OnUpdateNecessary()
        {
            // Reloads from the first page before the base handles the update.
            ResetAndRetriveData();
            base.OnUpdateNecessary();
        }
    }
}
