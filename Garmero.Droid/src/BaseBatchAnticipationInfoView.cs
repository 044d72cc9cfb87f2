/*
 * A LinearLayout that inflates a batch anticipation summary, keeps its child views in fields, and
 * fills them from a BatchAnticipationInfoModel. Every constructor runs Initialize, so the fields
 * and the two click handlers that do not depend on the model exist before SetModel is called.
 * SetModel can run again, and each call rewrites the texts, the visibility and the request
 * button's handler. The request button raises OnBatchAnticipationRequested or opens a help dialog,
 * depending on whether the model has a limit to anticipate. Protected setters let subclasses
 * adjust icon size, margins and padding.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Utils.Views.LayoutParams;
using Garmero.Droid.Views.LayoutParams;

namespace Garmero.Droid
{
    public class BaseBatchAnticipationInfoView : LinearLayout
    {
        /// <summary>
        /// Raised only from the request button, and only when the model from the latest SetModel
        /// has a limit to anticipate; if no handler is attached, the click is still reported to
        /// AnticipationTracker.
        /// </summary>
        public Action OnBatchAnticipationRequested;

        /// <summary>
        /// Set once in Initialize from the inflated layout; FindViewById gives null for an id the
        /// layout lacks, so each of these ids must exist there.
        /// </summary>
        LinearLayout mRootLayout;
        ImageView mAnticipationImage;
        TextView mTotalValueAvailableText;
        TextView mCreditCardValueText;
        TextView mBoletoValueText;
        CustomTextView mNoLimitToAnticipateText;
        TextView mBatchAnticipationTutorialText;
        CustomTextView mBoletoLimitIncrementInfoText;
        ImageView mBoletoHelpImage;
        LinearLayout mCreditCardValueLayout;
        LinearLayout mBoletoValueLayout;
        GarmeroButton mRequestAnticipationButton;

        /// <summary>
        /// All three constructors call Initialize after the base constructor, so the view is ready
        /// however Android or code creates it.
        /// </summary>
        protected BaseBatchAnticipationInfoView(Context context): base(context)
        {
            Initialize();
        }

        protected BaseBatchAnticipationInfoView(Context context, IAttributeSet attrs): base(context, attrs)
        {
            Initialize();
        }

        protected BaseBatchAnticipationInfoView(Context context, IAttributeSet attrs, int defStyle): base(context, attrs, defStyle)
        {
            Initialize();
        }

        private void Initialize()
        {
            // Passing this as the root attaches the inflated children to this view, which is what
            // lets the FindViewById calls below find them.
            Inflate(Context, Resource.Layout.custom_batch_anticipation_info, this);

            mRootLayout = FindViewById<LinearLayout>(Resource.Id.mRootLayout);
            mAnticipationImage = FindViewById<ImageView>(Resource.Id.mAnticipationImage);
            mTotalValueAvailableText = FindViewById<TextView>(Resource.Id.mTotalValueAvailableText);
            mCreditCardValueText = FindViewById<TextView>(Resource.Id.mCreditCardValueText);
            mBoletoValueText = FindViewById<TextView>(Resource.Id.mBoletoValueText);
            mBatchAnticipationTutorialText = FindViewById<TextView>(Resource.Id.mBatchAnticipationTutorialText);
            mNoLimitToAnticipateText = FindViewById<CustomTextView>(Resource.Id.mNoLimitToAnticipateText);
            mBoletoLimitIncrementInfoText = FindViewById<CustomTextView>(Resource.Id.mBoletoLimitIncrementInfoText);
            // Attached once here because it uses nothing from the model; SetModel only changes
            // whether this text is visible.
            mBoletoLimitIncrementInfoText.SetOnClickListener(new SafeOnClickListener(() =>
            {
                FragmentViewActivity.Start(GarmeroAndroid.CurrentActivity, SideBarTabId.INFORMATIONS, -1);
            }));
            mBoletoHelpImage = FindViewById<ImageView>(Resource.Id.mBoletoHelpImage);
            // A new dialog and a new styled text view are created on every tap; tapping that text
            // opens the help center's requirements section.
            mBoletoHelpImage.SetOnClickListener(() =>
            {
                var dialog = MaterialDialogManager.Create(Context, "Valor em Boletos");

                var textView = new CustomTextView(Context, null);

                textView.SetStyle(Resource.Style.NewBeige_H3);
                textView.Text = "Você já possui cobranças geradas, mas elas não atendem aos requisitos de antecipação. Para verificar os requisitos e saber como antecipar suas cobranças, acesse a ~underline!~color-LINK!Central de Ajuda!color~!underline~.";
                textView.SetOnClickListener(() =>
                {
                    WebViewHelper.OpenHelpCenterAnticipationRequirementsSection(GarmeroAndroid.CurrentActivity);
                });

                dialog.SetContentView(textView);
            });
            mCreditCardValueLayout = FindViewById<LinearLayout>(Resource.Id.mCreditCardValueLayout);
            mBoletoValueLayout = FindViewById<LinearLayout>(Resource.Id.mBoletoValueLayout);
            mRequestAnticipationButton = FindViewById<GarmeroButton>(Resource.Id.mRequestAnticipationButton);
        }

        /// <summary>
        /// Fills the cached views from the model; the model is also captured by the request
        /// button's handler, so it stays in use after this method returns.
        /// </summary>
        public void SetModel(BatchAnticipationInfoModel batchAnticipationInfoModel)
        {
            // Total and credit card values are written on every call, while the boleto value is
            // written only when CanAnticipateBoleto is true.
            mTotalValueAvailableText.Text = ValueFormat.FormatWithCurrencySymbol(batchAnticipationInfoModel.TotalBalanceAvailable, false);
            mCreditCardValueText.Text = ValueFormat.FormatWithCurrencySymbol(batchAnticipationInfoModel.CreditCardBalanceAvailable, false);

            // The two branches are exclusive: with a limit, the no-limit text is hidden and the
            // tutorial shows only if the user has not anticipated before; without a limit, the
            // tutorial is hidden and the no-limit text is shown.
            if (BatchAnticipationHelper.HasLimitToAnticipate(batchAnticipationInfoModel))
            {
                mNoLimitToAnticipateText.SetVisible(false);

                if (batchAnticipationInfoModel.HasAlreadyAnticipated)
                {
                    mBatchAnticipationTutorialText.SetVisible(false);
                }
                else
                {
                    mBatchAnticipationTutorialText.SetVisible(true);
                }
            }
            else
            {
                mBatchAnticipationTutorialText.SetVisible(false);

                mNoLimitToAnticipateText.SetVisible(true);

                // The pending-settlement message takes precedence over the requirements message,
                // and only the requirements message gets a click handler to the help center.
                if (batchAnticipationInfoModel.HasPartnerSettlementAwaitingCreditForTooLong)
                {
                    mNoLimitToAnticipateText.Text = "Existem cobranças antecipadas pendentes de pagamento. Você poderá solicitar novas antecipações assim que o saldo for quitado.";
                }
                else
                {
                    mNoLimitToAnticipateText.Text = "Suas cobranças não atendem aos requisitos de antecipação. Para verificar e saber como antecipar suas cobranças, acesse a ~underline!~color-LINK!Central de Ajuda!color~!underline~.";
                    mNoLimitToAnticipateText.SetOnClickListener(() =>
                    {
                        WebViewHelper.OpenHelpCenterAnticipationSection(GarmeroAndroid.CurrentActivity);
                    });
                }
            }

            if (batchAnticipationInfoModel.CanAnticipateBoleto)
            {
                mBoletoValueLayout.SetVisible(true);

                // The shown boleto value comes from GetAvaiableBoletoValue, but the help icon is
                // tied to the raw BoletoBalanceAvailable; a balance of 0 shows the icon.
                mBoletoValueText.Text = ValueFormat.FormatWithCurrencySymbol(BatchAnticipationHelper.GetAvaiableBoletoValue(batchAnticipationInfoModel), false);

                mBoletoLimitIncrementInfoText.SetVisible(BatchAnticipationHelper.ShouldShowLimitIncrementMessage(batchAnticipationInfoModel));
                mBoletoHelpImage.SetVisible(DecimalUtils.IsZero(batchAnticipationInfoModel.BoletoBalanceAvailable));
            }
            else
            {
                mBoletoValueLayout.SetVisible(false);
            }

            // Reported on each SetModel call: true with no reason when a limit exists, otherwise
            // false with WITHOUT_LIMIT_TO_ANTICIPATE.
            if (BatchAnticipationHelper.HasLimitToAnticipate(batchAnticipationInfoModel))
            {
                AnticipationTracker.OnRequestAnticipationButtonVisibilityChanged(true, null);
            }
            else
            {
                AnticipationTracker.OnRequestAnticipationButtonVisibilityChanged(false, AnticipationButtonDisabledReason.WITHOUT_LIMIT_TO_ANTICIPATE);
            }

            // Assigning OnClick replaces the previous handler, so the button follows the most
            // recent model; the limit is checked again at click time against that model.
            mRequestAnticipationButton.OnClick = () =>
            {
                if (BatchAnticipationHelper.HasLimitToAnticipate(batchAnticipationInfoModel))
                {
                    OnBatchAnticipationRequested?.Invoke();

                    AnticipationTracker.OnRequestAnticipationButtonClicked();
                }
                else
                {
                    // Without a limit the event is not raised; an untitled dialog explains the
                    // requirements instead, and its text links to the help center's requirements
                    // section.
                    var dialog = MaterialDialogManager.Create(Context);

                    var textView = new CustomTextView(Context, null);

                    textView.SetStyle(Resource.Style.NewBeige_H3);
                    textView.Text = "Suas cobranças não atendem aos requisitos de antecipação. Para verificar e saber como antecipar suas cobranças, acesse a ~underline!~color-LINK!Central de Ajuda!color~!underline~.";
                    textView.SetOnClickListener(() =>
                    {
                        WebViewHelper.OpenHelpCenterAnticipationRequirementsSection(GarmeroAndroid.CurrentActivity);
                    });

                    dialog.SetContentView(textView);
                }
            };
        }

        /// <summary>
        /// Arguments are in dp and are converted to pixels before they are applied to the icon.
        /// </summary>
        protected void SetIconSize(int width, int height)
        {
            mAnticipationImage.SetWidthInPx(PixelConvert.DpToPx(width));
            mAnticipationImage.SetHeightInPx(PixelConvert.DpToPx(height));
        }

        protected void SetMarginTop(int marginTop)
        {
            // Posted to the root layout's queue, so the dp margin is applied later on the UI
            // thread rather than during this call.
            mRootLayout.Post(() =>
            {
                mRootLayout.SetMarginTopInDp(marginTop);
            });
        }

        protected void SetRightAndLeftPadding(int padding)
        {
            // Also posted; the same dp value is used for left and right padding.
            mRootLayout.Post(() =>
            {
                mRootLayout.SetPaddingLeftInDp(padding);
                mRootLayout.SetPaddingRightInDp(padding);
            });
        }

        /// <summary>
        /// Applied right away, unlike the posted root changes; the same dp margin goes on both
        /// sides of both value rows.
        /// </summary>
        protected void SetValuesLayoutMargins(int margin)
        {
            mBoletoValueLayout.SetMarginRightInDp(margin);
            mBoletoValueLayout.SetMarginLeftInDp(margin);

            mCreditCardValueLayout.SetMarginRightInDp(margin);
            mCreditCardValueLayout.SetMarginLeftInDp(margin);
        }
    }
}
