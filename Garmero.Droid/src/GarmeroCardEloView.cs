/*
 * Renders the front of one card. Init inflates the layout and caches its child views, and
 * SetGarmeroCard fills in the number, the holder name, an optional fourth line and the
 * status-driven visibility. OnSynchronizeFinished swaps the balance spinner for either the
 * formatted balance or a placeholder amount, and the view stays unclickable until a synchronized
 * model arrives. OnPostFinished, which the base class posts once the width is known, gives the
 * balance block a minimum width of 22% of the card width.
 */
using Android.Content;
using Android.Views;
using Garmero.Core;
using Garmero.Droid.Components.TextViews;
using Android.Widget;
using static Android.Views.View;
using Garmero.Droid.Utils.Views;
using System;
using AndroidX.VectorDrawable.Graphics.Drawable;
using static Android.OS.Build;
using Android.OS;

namespace Garmero.Droid
{
    public class GarmeroCardEloView : BaseGarmeroCardView
    {
        #region variables
        private const double BALANCE_CONTENT_LAYOUT_MIN_WIDTH_PROPORTION = 0.22;

        private LinearLayout mBalanceLayout;
        private LinearLayout mBalanceContentLayout;
        private TextView mBalanceText;
        private ProgressBar mBalanceProgressBar;
        private TextView mCardNumberText;
        private TextView mHolderNameText;
        private TextView mCompanyText;
        private View mDisabledView;
        #endregion

        #region constructors
        public GarmeroCardEloView(Context context) : base(context)
        {
            Init(context);
        }
        #endregion

        #region private methods
        private void Init(Context context)
        {
            Inflate(context, Resource.Layout.Card_GarmeroCard_Elo, this);
            Clickable = false;

            int backgroudnDrawable;
            // Lollipop and later get the radial-gradient drawable and older versions get the
            // layer-list mask; both are loaded through VectorDrawableCompat with the context's
            // theme.
            if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                backgroudnDrawable = Resource.Drawable.Garmero_Card_CircleRadialGradient;
            }
            else
            {
                backgroudnDrawable = Resource.Drawable.Mask_Circle_Layer_List;
            }
            FindViewById<FrameLayout>(Resource.Id.loyaltyCardEloCardItemLayout).Background = VectorDrawableCompat.Create(Resources, backgroudnDrawable, context.Theme);

            mDisabledView = FindViewById<View>(Resource.Id.garmeroCardView_disabledView);
            // The disabled overlay gets the same 10 dp corner radius that the base class gives the
            // card.
            ViewUtils.SetRadius(mDisabledView, DEFAULT_RADIO_IN_DP);

            mBalanceLayout = FindViewById<LinearLayout>(Resource.Id.garmeroCardBalanceLayout);
            mBalanceContentLayout = FindViewById<LinearLayout>(Resource.Id.garmeroCardBalanceContentLayout);
            mBalanceText = FindViewById<TextView>(Resource.Id.garmeroCardBalanceText);
            // The balance text starts hidden, so the progress bar stands in until
            // OnSynchronizeFinished swaps the two.
            mBalanceText.SetVisible(false);
            mBalanceProgressBar = FindViewById<ProgressBar>(Resource.Id.garmeroCardBalanceProgressBar);
            ViewUtils.SetLoadingColor(mBalanceProgressBar, ColorUtils.PRIMARY_DARK);

            mCardNumberText = FindViewById<TextView>(Resource.Id.loyaltyCardEloCardNumberText);
            mHolderNameText = FindViewById<TextView>(Resource.Id.loyaltyCardEloCardHolderNameText);
            mCompanyText = FindViewById<TextView>(Resource.Id.loyaltyCardEloCardCompanyText);
        }
        private void UpdateAccordingStatus(GarmeroCardStatus status)
        {
            // Blocked and expired cards hide the balance and show the disabled overlay; every
            // other status shows the balance and hides the overlay.
            switch (status)
            {
                case GarmeroCardStatus.BLOCKED:
                    mBalanceLayout.SetVisible(false);
                    mDisabledView.SetInvisible(false);
                    break;
                case GarmeroCardStatus.EXPIRED:
                    mBalanceLayout.SetVisible(false);
                    mDisabledView.SetInvisible(false);
                    break;
                default:
                    mBalanceLayout.SetVisible(true);
                    mDisabledView.SetInvisible(true);
                    break;
            }
        }
        #endregion

        #region public methods
        public override void SetGarmeroCard(GarmeroCardModel garmeroCardModel)
        {
            mCardNumberText.Text = garmeroCardModel.Number;
            // A null embossing name leaves the text null instead of failing on ToUpper.
            mHolderNameText.Text = garmeroCardModel.Holder.EmbossingName?.ToUpper();

            if (string.IsNullOrEmpty(garmeroCardModel.FourthLine))
            {
                mCompanyText.SetVisible(false);
            }
            else
            {
                mCompanyText.Text = garmeroCardModel.FourthLine;
            }

            UpdateAccordingStatus(garmeroCardModel.StatusEnum);

            // This overrides the balance visibility set by UpdateAccordingStatus: the balance
            // shows only for Elo prepaid types with an active status, so an active card of another
            // type still hides it.
            mBalanceLayout.SetVisible(GarmeroCardTypeMethods.IsEloPrepaid(garmeroCardModel.TypeEnum) && GarmeroCardStatusMethods.IsActive(garmeroCardModel.StatusEnum));
        }

        public override void OnSynchronizeFinished(GarmeroCardModel garmeroCardModel)
        {
            mBalanceProgressBar.SetVisible(false);
            mBalanceText.SetVisible(true);
            // An unsynchronized model leaves the view unclickable and shows the placeholder
            // amount; a synchronized one first refreshes the whole card face through
            // SetGarmeroCard.
            if (garmeroCardModel.Synchronized)
            {
                SetGarmeroCard(garmeroCardModel);
                Clickable = true;
                mBalanceText.Text = ValueFormat.FormatWithCurrencySymbol(garmeroCardModel.Balance, false);
            }
            else
            {
                mBalanceText.Text = "R$ --,--";
            }
        }

        public override void OnPostFinished()
        {
            base.OnPostFinished();
            // For example, a 1000 px wide card gives the balance block a minimum width of 220 px.
            mBalanceContentLayout.SetMinimumWidth(Convert.ToInt32(Width * BALANCE_CONTENT_LAYOUT_MIN_WIDTH_PROPORTION));
        }
        #endregion
    }
}
