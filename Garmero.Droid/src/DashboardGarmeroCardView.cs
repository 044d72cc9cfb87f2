/*
 * Shows one card on the dashboard as a white, shadowed frame and keeps it current with the server.
 * The constructor inflates the item layout and fills the text views from the model it received,
 * then starts a sync. A successful sync redraws the card from the returned model and makes it open
 * the detail screen on tap. A failed sync leaves the card showing a sync-failed message and not
 * clickable. Once the name view has been laid out, the status label is widened to the space beside
 * the name, and IsPosted turns true after that pass.
 */
using Android.App;
using Android.Content;
using Android.Widget;
using System;
using Android.Util;
using Android.Views;
using Garmero.Core;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    public class DashboardGarmeroCardView : FrameLayout
    {
        private readonly TextView mNameText;
        private readonly TextView mHolderNameText;
        private readonly TextView mBalanceText;
        private readonly TextView mStatusText;
        private readonly View mLineView;
        private readonly FrameLayout mStatusView;
        private readonly FrameLayout mLoadingView;
        private readonly Activity mActivity;
        private readonly GarmeroCardExtraDataModel mExtraDataModel;

        /// <summary>
        /// Replaced on each successful sync; the click handler reads this field at tap time, so a
        /// tap opens the latest synced model rather than the one passed to the constructor.
        /// </summary>
        private GarmeroCardModel mGarmeroCardModel;
        /// <summary>
        /// Set only by the layout callback in SetGarmeroCardModel and never reset in this class, so
        /// after the first pass it stays true even while a later pass is pending.
        /// </summary>
        public bool IsPosted;

        public DashboardGarmeroCardView(Activity activity, GarmeroCardModel garmeroCardModel, GarmeroCardExtraDataModel extraDataModel) : base(activity)
        {
            mActivity = activity;
            mExtraDataModel = extraDataModel;
            Inflate(Context, Resource.Layout.fragmentDashboardGarmeroCardListItem, this);

            mNameText = FindViewById<TextView>(Resource.Id.textViewGarmeroCardName);
            mHolderNameText = FindViewById<TextView>(Resource.Id.textViewHolderName);
            mBalanceText = FindViewById<TextView>(Resource.Id.textViewGarmeroCardBalance);
            mStatusText = FindViewById<TextView>(Resource.Id.textViewGarmeroCardStatus);
            mLineView = FindViewById<View>(Resource.Id.viewLine);
            mStatusView = FindViewById<FrameLayout>(Resource.Id.viewGarmeroCardStatus);
            mLoadingView = FindViewById<FrameLayout>(Resource.Id.viewGarmeroLoading);

            SetBackgroundResource(Resource.Drawable.square_16_white_background_with_shadow);

            // Must come before Sync, because Sync reads the Id from mGarmeroCardModel; the card
            // first shows the constructor's data while the loading view covers it.
            SetGarmeroCardModel(garmeroCardModel);
            Sync();
        }

        private void SetGarmeroCardModel(GarmeroCardModel garmeroCardModel)
        {
            this.mGarmeroCardModel = garmeroCardModel;

            mNameText.Text = garmeroCardModel.GetName();
            mHolderNameText.Text = garmeroCardModel.Holder.Name;
            mStatusText.Text = string.Empty;

            // A card waiting for acquirer activation has no balance to show, so the balance slot
            // shows the sync string in a faded style; any other status shows the formatted balance
            // in bold.
            if (garmeroCardModel.StatusEnum != GarmeroCardStatus.WAITING_ACTIVATION_IN_ACQUIRER)
            {
                mBalanceText.Text = ValueFormat.FormatWithCurrencySymbol(garmeroCardModel.Balance);
                TextViewUtils.SetStyle(mBalanceText, Resource.Style.Garmero_TextAppearance_Subhead_Bold_Black87);

                if (garmeroCardModel.StatusEnum.IsInTransit())
                {
                    // The status string is looked up with a key built from the raw Status value,
                    // so every in-transit status needs a matching garmero_card_ translation.
                    mStatusText.Text = " - " + Locales.Translate($"garmero_card_{garmeroCardModel.Status}");
                }
            }
            else
            {
                mBalanceText.SetText(Resource.String.garmero_card_sync);
                TextViewUtils.SetStyle(mBalanceText, Resource.Style.Garmero_TextAppearance_Subhead_Semibold_Black26);
            }
            
            // Runs after the name view is measured. The status holder gets the row width that the
            // name leaves free, but only when that space is wider than the status text. For
            // example, a 300 px row with a 180 px name leaves 120 px, and that width is applied
            // only if the status text is under 120 px wide.
            ViewUtils.BuildInBackground(mNameText, (parent) =>
            {
                var availableStatusViewWidth = mStatusView.GetParentView().Width - mNameText.Width;

                if (availableStatusViewWidth > mStatusText.Width)
                {
                    mStatusView.SetWidthInPx(availableStatusViewWidth);
                }

                parent.AddViewFromBackground(mNameText);

                IsPosted = true;
            });
        }

        private void Sync()
        {
            ViewUtils.RunOnUiThread(async () =>
            {
                mLoadingView.SetVisible(true);

                var apiResponse = await ApiGarmeroCardActions.Synchronize(mGarmeroCardModel.Id);
                // On success the card is redrawn and made clickable. On failure the balance shows
                // the failure string in a light color and taps are disabled. The loading view is
                // hidden after either branch.
                if (apiResponse.GetResponse<GarmeroCardModel>(out var garmeroCardModel))
                {
                    this.Clickable = true;
                    SetGarmeroCardModel(garmeroCardModel);

                    // A new listener is installed on every successful sync; it reads
                    // mGarmeroCardModel when tapped, not when set.
                    this.SetOnClickListener(() =>
                    {
                        GarmeroCardAcessoDetailActivity.Start(mActivity, mGarmeroCardModel, mExtraDataModel, false);
                    });
                }
                else
                {
                    mBalanceText.SetText(Resource.String.garmero_card_sync_failed);
                    mBalanceText.SetTextColor(ColorUtils.BLACK_12);
                    this.Clickable = false;
                }
                
                mLoadingView.SetVisible(false);
            });
        }

        /// <summary>
        /// Hides the divider; nothing in this class shows it again.
        /// </summary>
        public void HideLineView()
        {
            mLineView.SetVisible(false);
        }
    }
}
