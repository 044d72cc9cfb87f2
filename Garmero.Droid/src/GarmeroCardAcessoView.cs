/*
 * Draws a card face showing number, holder, company line, expiry, balance and a status overlay.
 * SetGarmeroCard fills the text fields and chooses the overlay from the status.
 * OnSynchronizeFinished swaps the progress bar for the balance and enables clicks only after a
 * successful synchronization. OnPostFinished runs once the view is measured and scales the logo,
 * brand and circle images from its width and height.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
    {
    public class GarmeroCardAcessoView : BaseGarmeroCardView
        {
        /// <summary>
        /// Multipliers applied to the view's own size. For a 1000x600 view, the brand image gets
        /// ceil(214) by ceil(155.4), which is 214x156px.
        /// </summary>
        static readonly double CIRCLE_WIDTH_PROPORTION = 0.657, CIRCLE_HEIGHT_PROPORTION = 1.032;
        static readonly double LOGO_WIDTH_PROPORTION = 0.345, LOGO_HEIGHT_PROPORTION = 0.166;
        static readonly double BRAND_WIDTH_PROPORTION = 0.214, BRAND_HEIGHT_PROPORTION = 0.259;
        /// <summary>
        /// These two multiply the view's area, not one side. For a 600x380 view (area 228000), the
        /// blocked icon becomes ceil(91.2) = 92px and the question icon ceil(31.92) = 32px.
        /// </summary>
        static readonly double BLOCKED_TRIANGLE_PROPORTION = 0.0004;
        static readonly double BLOCKED_QUESTION_ICON_PROPORTION = 0.00014;
        static readonly double BALANCE_CONTENT_LAYOUT_MIN_WIDTH_PROPORTION = 0.22;

        FrameLayout
            mBlockedCardView;
        LinearLayout
            mBalanceLayout,
            mBalanceContentLayout;
        TextView
            mBalanceText;
        ProgressBar
            mBalanceProgressBar;

        TextView
            mCardNumberText,
            mExpirationDateText,
            mHolderNameText,
            mCompanyText;
        ImageView
            mGarmeroLogoImage,
            mCircleImage,
            mBrandImage,
            mQuestionImage;
        View
            mDisabledView;

        /// <summary>
        /// Called when the blocked-card icon is tapped. That icon is shown only for suspended
        /// cards.
        /// </summary>
        public Action OnBlockedInfoClicked;

        public GarmeroCardAcessoView(Context context, IAttributeSet attrs) : base(context, attrs)
            {
            Init(context);
            }

        public GarmeroCardAcessoView(Context context) : base(context)
            {
            Init(context);
            }

        void Init(Context context)
            {
            Inflate(context, Resource.Layout.GarmeroCardAcesso, this);
            // The card stays non-clickable until OnSynchronizeFinished gets a synchronized model.
            Clickable = false;
            mDisabledView = FindViewById<View>(Resource.Id.disabled_view);
            mDisabledView.SetRadius(10);
            mBalanceLayout = FindViewById<LinearLayout>(Resource.Id.garmero_card_balance_layout);
            mBalanceContentLayout = FindViewById<LinearLayout>(Resource.Id.garmero_card_balance_content_layout);
            mBalanceText = FindViewById<TextView>(Resource.Id.garmero_card_balance_text);
            mBalanceText.SetVisible(false);
            mBalanceProgressBar = FindViewById<ProgressBar>(Resource.Id.garmero_card_balance_progress_bar);
            mBalanceProgressBar.SetLoadingColor(ColorUtils.PRIMARY_DARK);
            mGarmeroLogoImage = FindViewById<ImageView>(Resource.Id.garmero_card_information_logo_image_view);
            mCircleImage = FindViewById<ImageView>(Resource.Id.circle);
            mBrandImage = FindViewById<ImageView>(Resource.Id.garmeroCardFlagImageView);
            mQuestionImage = FindViewById<ImageView>(Resource.Id.question_icon);
            mCardNumberText = FindViewById<TextView>(Resource.Id.garmero_card_number_text);
            mExpirationDateText = FindViewById<TextView>(Resource.Id.garmero_card_expiration_date_text);
            mHolderNameText = FindViewById<TextView>(Resource.Id.garmero_card_holder_name_text);
            mCompanyText = FindViewById<TextView>(Resource.Id.garmero_card_company_name_text);
            mBlockedCardView = FindViewById<FrameLayout>(Resource.Id.garmero_card_acesso_blocked_icon);
            mBlockedCardView.SetOnClickListener(() =>
            {
                OnBlockedInfoClicked();
            });
            mCircleImage.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.halfcircle, Color.ParseColor("#C5F4FF")));
            }

        public override void SetGarmeroCard(GarmeroCardModel garmeroCardModel)
            {
            mCardNumberText.Text = garmeroCardModel.Number;
            // A null embossing name leaves the holder text null instead of throwing.
            mHolderNameText.Text = garmeroCardModel.Holder.EmbossingName?.ToUpper();
            if(string.IsNullOrEmpty(garmeroCardModel.FourthLine))
                {
                mCompanyText.SetVisible(false);
                }
            else
                {
                mCompanyText.Text = garmeroCardModel.FourthLine;
                mCompanyText.SetVisible(true);
                }
            mExpirationDateText.Text = garmeroCardModel.DueDate;
            UpdateAccordingStatus(garmeroCardModel.StatusEnum);
            }

        public override void OnSynchronizeFinished(GarmeroCardModel garmeroCardModel)
            {
            mBalanceProgressBar.SetVisible(false);
            mBalanceText.SetVisible(true);
            // On failure, placeholder text replaces the balance and Clickable is left unchanged.
            if(garmeroCardModel.Synchronized)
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

        void UpdateAccordingStatus(GarmeroCardStatus status)
            {
            switch(status)
                {
                // Cancelled cards show the disabled overlay and hide both the balance and the
                // blocked icon. Suspended cards also show the blocked icon, which opens
                // OnBlockedInfoClicked.
                case GarmeroCardStatus.CANCELLED:
                    mDisabledView.SetVisible(true);
                    mBalanceLayout.SetVisible(false);
                    mBlockedCardView.SetVisible(false);
                    break;
                case GarmeroCardStatus.SUSPENDED:
                    mDisabledView.SetVisible(true);
                    mBlockedCardView.SetVisible(true);
                    mBalanceLayout.SetVisible(false);
                    break;
                default:
                    mDisabledView.SetInvisible(true);
                    mBlockedCardView.SetVisible(false);
                    mBalanceLayout.SetVisible(true);
                    break;
                }
            }

        public override void OnPostFinished()
            {
            base.OnPostFinished();
            // At 320px wide or less the three images are hidden, but the sizing below still runs
            // for them.
            if(Width <= 320)
                {
                mBrandImage.SetVisible(false);
                mGarmeroLogoImage.SetVisible(false);
                mCircleImage.SetVisible(false);
                }
            mBrandImage.SetLayoutParamsInPx((int)Math.Ceiling(Width * BRAND_WIDTH_PROPORTION), (int)Math.Ceiling(Height * BRAND_HEIGHT_PROPORTION));
            mGarmeroLogoImage.SetLayoutParamsInPx((int)Math.Ceiling(Width * LOGO_WIDTH_PROPORTION), (int)Math.Ceiling(Height * LOGO_HEIGHT_PROPORTION));
            mCircleImage.SetLayoutParamsInPx((int)Math.Ceiling(Width * CIRCLE_WIDTH_PROPORTION), (int)Math.Ceiling(Height * CIRCLE_HEIGHT_PROPORTION));
            // Area-based sizing of the blocked and question icons applies only below Lollipop.
            // Newer versions keep the layout's own sizes.
            if(AndroidVersionUtils.IsLowerThan(BuildVersionCodes.Lollipop))
                {
                int totalArea = Width * Height;
                int blockedCardWidth = (int)Math.Ceiling(totalArea * BLOCKED_TRIANGLE_PROPORTION);
                mBlockedCardView.SetLayoutParamsInPx(blockedCardWidth, blockedCardWidth);
                int iconWidth = (int)Math.Ceiling(totalArea * BLOCKED_QUESTION_ICON_PROPORTION);
                mQuestionImage.SetLayoutParamsInPx(iconWidth, iconWidth);
                }
            // Convert.ToInt32 rounds to the nearest integer, so a 1000px view gives a minimum
            // width of 220px.
            mBalanceContentLayout.SetMinimumWidth(Convert.ToInt32(Width * BALANCE_CONTENT_LAYOUT_MIN_WIDTH_PROPORTION));
            // Posted so the logo's Top and Left are already laid out. The parent is shifted so the
            // logo sits 16dp from the parent's origin in each direction.
            mGarmeroLogoImage.GetParentView().Post(() =>
            {
                mGarmeroLogoImage.GetParentView().SetY(-mGarmeroLogoImage.Top + PixelConvert.DpToPx(16));
                mGarmeroLogoImage.GetParentView().SetX(-mGarmeroLogoImage.Left + PixelConvert.DpToPx(16));
            });
            }
        }
    }
