/*
 * Shows a decoded Pix QR code and builds the payment request that the user confirms. OnCreate
 * reads the decoded DTO and the raw payload from the intent. It seeds a PixPayQrCodeRequestDTO
 * with that payload and the decoded FinalValue, then fills the static layout when StaticInfo is
 * set and the dynamic layout otherwise. Edits to the value field, and for dynamic codes to the
 * requested-information field, are copied into the request as the user types. On confirm,
 * CanProceed checks the request before it goes to SynchronousAuthorizationHelper.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Preferences;
using Android.Text;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Models.Pix;
using Garmero.Core.Models.Pix.QrCode;
using Garmero.Core.Models.Pix.QrCode.Pay.Request;
using Garmero.Core.Services;
using Garmero.Droid.Components.EditTexts.MaterialTextInput;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Managers;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.Authorization.Helpers;
using Garmero.Droid.Views.LayoutParams;
using Garmero.Droid.Views.Pix.Common;
using Garmero.Droid.Views.Pix.Common.Authorization.Activities;
using Garmero.Droid.Views.Pix.QrCode.Activities.Pay;
using Google.Android.Material.Snackbar;
using Humanizer;
using Garmero.Droid.Components;

namespace Garmero.Droid.Views.Pix.QrCode.Activities.Pay
{
    [Activity]
    public class PixSummaryActivity : BaseCompatActivity
    {
        /// <summary>
        /// Passed to StartActivityForResult in Start, so the caller can identify this screen's
        /// result by the value 447.
        /// </summary>
        public const int REQUEST_CODE = 447;

        /// <summary>
        /// Extra key written by Start with the raw payload and read back in OnCreate to seed the
        /// request.
        /// </summary>
        const string PAYLOAD_PARAM = "payloadParam";

        protected override int LayoutResource => Resource.Layout.activity_pix_qr_code_summary;

        /// <summary>
        /// Points at the static or the dynamic value field, depending on which branch OnCreate
        /// takes; the shared setup after the branch works on whichever one was chosen.
        /// </summary>
        private EditText mValueEditText;
        /// <summary>
        /// Assigned only on the dynamic branch, so it stays null for static codes. CanProceed
        /// reaches it only when DynamicInfo carries requested information.
        /// </summary>
        private CustomTextInputEditText mRequestedInformationEditText;
        private PixDecodedQrCodeDTO mPixDecodedQrCodeDTO;
        /// <summary>
        /// The request that the text listeners mutate and the confirm button hands to
        /// authorization; mPixDecodedQrCodeDTO above is only read.
        /// </summary>
        private PixPayQrCodeRequestDTO mPixPayQrCodeRequestDTO;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ActivityUtils.OpenFromTheLeft(this);

            SetToolbarTitle(Resource.String.activity_pix_qr_code_summary_label_title);

            // Start puts this model with PutModel. OnCreate dereferences it throughout, so the
            // screen must be opened with that extra present.
            mPixDecodedQrCodeDTO = IntentUtils.GetModel<PixDecodedQrCodeDTO>(Intent);

            // The nested QrCode initializer assigns Payload on the object the QrCode property
            // already returns rather than creating a new one. Value is seeded with FinalValue, so
            // the request carries an amount even if the value field is never edited.
            mPixPayQrCodeRequestDTO = new PixPayQrCodeRequestDTO()
            {
                QrCode =
                {
                    Payload = Intent.GetStringExtra(PAYLOAD_PARAM)
                },
                Value = mPixDecodedQrCodeDTO.FinalValue
            };

            FindViewById<GarmeroDisplayText>(Resource.Id.textview_activity_pix_qr_code_summary_receiver_ispb_name).SetText(mPixDecodedQrCodeDTO.Receiver.IspbName);
            FindViewById<GarmeroDisplayText>(Resource.Id.textview_activity_pix_qr_code_summary_receiver_name).SetText(mPixDecodedQrCodeDTO.Receiver.Name);
            FindViewById<GarmeroDisplayText>(Resource.Id.textview_activity_pix_qr_code_summary_receiver_cpf_cnpj).SetText(PixService.MaskExternalCpfCnpjKey(mPixDecodedQrCodeDTO.Receiver.CpfCnpj));

            FindViewById<GarmeroDisplayText>(Resource.Id.textview_activity_pix_qr_code_summary_key).SetText(mPixDecodedQrCodeDTO.PixKey);

            var payerNameLayout = FindViewById<HeaderLineDivisorView>(Resource.Id.headerlinedivisorview_activity_pix_qr_code_summary_payer_name);
            var valueLayout = FindViewById<HeaderLineDivisorView>(Resource.Id.headerlinedivisorview_activity_pix_qr_code_summary_value);
            var conciliationIdentifierLayout = FindViewById<HeaderLineDivisorView>(Resource.Id.headerlinedivisorview_activity_pix_qr_code_summary_conciliation_identifier);

            //Static Info
            if (mPixDecodedQrCodeDTO.StaticInfo != null)
            {
                // Static codes hide the conciliation-identifier and payer-name sections, although
                // the conciliation text is still filled. The description falls back to "Não
                // informado" when it is null or empty.
                conciliationIdentifierLayout.SetVisible(false);
                payerNameLayout.SetVisible(false);

                FindViewById<GarmeroDisplayText>(Resource.Id.textview_activity_pix_qr_code_summary_value_conciliation_identifier).Text = mPixDecodedQrCodeDTO.ConciliationIdentifier;
                FindViewById<GarmeroDisplayText>(Resource.Id.textview_activity_pix_qr_code_summary_value_description).Text = string.IsNullOrEmpty(mPixDecodedQrCodeDTO.StaticInfo.Description) ? "Não informado" : mPixDecodedQrCodeDTO.StaticInfo.Description;

                mValueEditText = FindViewById<EditText>(Resource.Id.edittext_activity_pix_qr_code_summary_static_info_value);
            }
            else
            {
                //Dynamic Info
                valueLayout.SetVisible(false);

                // Payer name and CPF/CNPJ each fall back to "Não informado" when empty, and a
                // present CPF/CNPJ is masked. With no payer at all, the whole payer section is
                // hidden.
                if (mPixDecodedQrCodeDTO.DynamicInfo.Payer != null)
                {
                    FindViewById<GarmeroDisplayText>(Resource.Id.textview_activity_pix_qr_code_summary_dynamic_info_payer_name).Text = string.IsNullOrEmpty(mPixDecodedQrCodeDTO.DynamicInfo.Payer.Name) ? "Não informado" : mPixDecodedQrCodeDTO.DynamicInfo.Payer.Name;
                    FindViewById<GarmeroDisplayText>(Resource.Id.textview_activity_pix_qr_code_summary_dynamic_info_payer_cpf_cnpj).Text = string.IsNullOrEmpty(mPixDecodedQrCodeDTO.DynamicInfo.Payer.CpfCnpj) ? "Não informado" : PixService.MaskExternalCpfCnpjKey(mPixDecodedQrCodeDTO.DynamicInfo.Payer.CpfCnpj);
                }
                else
                {
                    payerNameLayout.SetVisible(false);
                }

                FindViewById<GarmeroDisplayText>(Resource.Id.textview_activity_pix_qr_code_summary_dynamic_info_value_conciliation_identifier).Text = mPixDecodedQrCodeDTO.ConciliationIdentifier;
                // Shows the code's original amount. The editable value field is prefilled
                // separately, from FinalValue.
                FindViewById<GarmeroDisplayText>(Resource.Id.textview_activity_pix_qr_code_summary_dynamic_info_value_original_value).Text = ValueFormat.FormatWithCurrencySymbol(mPixDecodedQrCodeDTO.DynamicInfo.OriginalValue);

                var additionalInfoLayout = FindViewById<LinearLayout>(Resource.Id.linearlayout_activity_pix_qr_code_summary_value_additional_info);
                // Each key/value pair becomes a new display text appended to the container, with
                // the key as hint, the value as text and a 16 dp top margin. A null or empty list
                // hides the container.
                if (mPixDecodedQrCodeDTO.DynamicInfo.AdditionalInfo != null && mPixDecodedQrCodeDTO.DynamicInfo.AdditionalInfo.Any())
                {
                    additionalInfoLayout.SetVisible(true);

                    mPixDecodedQrCodeDTO.DynamicInfo.AdditionalInfo.ForEach(additionalInfo =>
                    {
                        var additionalInfoTextView = new GarmeroDisplayText(this);

                        additionalInfoTextView.SetLayoutParams(LayoutParamsType.MATCH_PARENT, LayoutParamsType.WRAP_CONTENT);
                        additionalInfoTextView.SetMarginTopInDp(16);

                        additionalInfoTextView.Hint = additionalInfo.Key;
                        additionalInfoTextView.Text = additionalInfo.Value;

                        additionalInfoLayout.AddView(additionalInfoTextView);
                    });
                }
                else
                {
                    additionalInfoLayout.SetVisible(false);
                }

                var dueDateTextView = FindViewById<GarmeroDisplayText>(Resource.Id.textview_activity_pix_qr_code_summary_dynamic_info_value_due_date);
                var fineTextView = FindViewById<GarmeroDisplayText>(Resource.Id.textview_activity_pix_qr_code_summary_dynamic_info_value_fine);
                var interestTextView = FindViewById<GarmeroDisplayText>(Resource.Id.textview_activity_pix_qr_code_summary_dynamic_info_value_interest);
                var discountTextView = FindViewById<GarmeroDisplayText>(Resource.Id.textview_activity_pix_qr_code_summary_dynamic_info_value_discount);

                // Without a due date, the due date, fine, interest and discount rows are all
                // hidden, even when their amounts are set. With a due date, each amount row shows
                // only when its amount is above zero. For example, Fine 2 and Interest 0 show the
                // fine row with the formatted 2 followed by "ao mês" and hide the interest row.
                if (string.IsNullOrEmpty(mPixDecodedQrCodeDTO.DynamicInfo.DueDate))
                {
                    dueDateTextView.SetVisible(false);
                    fineTextView.SetVisible(false);
                    interestTextView.SetVisible(false);
                    discountTextView.SetVisible(false);
                }
                else
                {
                    var dueDateFormatted = DateFormat.GetDateStringFormatted(mPixDecodedQrCodeDTO.DynamicInfo.DueDate);
                    dueDateTextView.Text = dueDateFormatted;

                    if (mPixDecodedQrCodeDTO.DynamicInfo.Fine > 0)
                    {
                        fineTextView.Text = $"{ValueFormat.FormatWithCurrencySymbol(mPixDecodedQrCodeDTO.DynamicInfo.Fine)} ao mês";
                    }
                    else
                    {
                        fineTextView.SetVisible(false);
                    }

                    if (mPixDecodedQrCodeDTO.DynamicInfo.Interest > 0)
                    {
                        // The interest text reuses the formatted due date, so it reads as the
                        // amount followed by "após" and that date.
                        interestTextView.Text = $"{ValueFormat.FormatWithCurrencySymbol(mPixDecodedQrCodeDTO.DynamicInfo.Interest)} após {dueDateFormatted}";
                    }
                    else
                    {
                        interestTextView.SetVisible(false);
                    }

                    if (mPixDecodedQrCodeDTO.DynamicInfo.Discount > 0)
                    {
                        discountTextView.Text = $"{ValueFormat.FormatWithCurrencySymbol(mPixDecodedQrCodeDTO.DynamicInfo.Discount)}";
                    }
                    else
                    {
                        discountTextView.SetVisible(false);
                    }
                }

                var expirationDateTextView = FindViewById<GarmeroDisplayText>(Resource.Id.textview_activity_pix_qr_code_summary_dynamic_info_value_expiration_date);

                // Expiration is handled independently of the due date and uses date-time
                // formatting rather than date-only formatting.
                if (string.IsNullOrEmpty(mPixDecodedQrCodeDTO.DynamicInfo.ExpirationDate))
                {
                    expirationDateTextView.SetVisible(false);
                }
                else
                {
                    expirationDateTextView.Text = DateFormat.GetDateTimeFormatted(mPixDecodedQrCodeDTO.DynamicInfo.ExpirationDate);
                }

                mValueEditText = FindViewById<EditText>(Resource.Id.edittext_activity_pix_qr_code_summary_dynamic_info_value);
                mRequestedInformationEditText = FindViewById<CustomTextInputEditText>(Resource.Id.edittext_activity_pix_qr_code_summary_value_requested_information);

                // A blank RequestedInformationForPayment hides the field. Otherwise that text
                // becomes the field's hint, and each edit clears the field's error and copies the
                // text into the request's Description, which CanProceed then requires to be
                // non-blank.
                if (string.IsNullOrWhiteSpace(mPixDecodedQrCodeDTO.DynamicInfo.RequestedInformationForPayment))
                {
                    mRequestedInformationEditText.SetVisible(false);
                }
                else
                {
                    mRequestedInformationEditText.InputLayout.Hint = mPixDecodedQrCodeDTO.DynamicInfo.RequestedInformationForPayment;
                    mRequestedInformationEditText.TextChanged += (sender, args) =>
                    {
                        EditTextUtils.SetErrorMessage(mRequestedInformationEditText, false);

                        mPixPayQrCodeRequestDTO.Description = mRequestedInformationEditText.Text;
                    };
                }


            }

            // Text is set before the TextChanged handler is attached, so the prefill does not
            // trigger the handler and the request keeps the seeded FinalValue. The field is
            // editable only when CanUpdateValue is true. Later edits clear the error and store the
            // ToDecimal result as the request Value.
            mValueEditText.Text = ValueFormat.FormatWithCurrencySymbol(mPixDecodedQrCodeDTO.FinalValue);
            mValueEditText.Enabled = mPixDecodedQrCodeDTO.CanUpdateValue;
            mValueEditText.TextChanged += (sender, args) =>
            {
                EditTextUtils.SetErrorMessage(mValueEditText, false);

                mPixPayQrCodeRequestDTO.Value = mValueEditText.Text.ToDecimal();
            };

            EditTextInputTypeManager.ApplyOn(mValueEditText, InputType.MONETARY, true);

            var confirmButton = FindViewById<GarmeroButton>(Resource.Id.buttonmaterial_activity_pix_qr_code_summary_confirm);
            // The label depends on TokenAppService.IsSecureDevice(), choosing the biometric prompt
            // text or the authenticator-app text.
            confirmButton.SetText(TokenAppService.IsSecureDevice() ? Resource.String.biometric_dialog_authentication_cta : Resource.String.mfa_authenticator_app_action_complete_authentication);

            confirmButton.SetOnClickListener(new System.Action(() =>
            {
                if (CanProceed() == false) return;

                // Hands the request to authorization under PIX_SAVE_QR_CODE_DEBIT. The callback
                // ignores its argument and opens the feedback screen with QR_CODE_PAYED and null.
                SynchronousAuthorizationHelper.ResolveAction<PixSynchronousAuthorizationActivity, PixPayQrCodeRequestDTO>(this, CriticalActionType.PIX_SAVE_QR_CODE_DEBIT, mPixPayQrCodeRequestDTO, (_) => PixAsynchronousFeedbackActivity.Start(this, PixAsynchronousFeedbackType.QR_CODE_PAYED, null));
            }));
        }

        /// <summary>
        /// Checks run in order, and the first failure sets an error on its field and returns false.
        /// The amount check applies only when CanUpdateValue is true, so a locked amount is sent as
        /// seeded; an editable amount that parses to 0 or less is rejected. The
        /// requested-information check uses ?. on DynamicInfo, so static codes skip it and never
        /// touch mRequestedInformationEditText, which is null for them.
        /// </summary>
        private bool CanProceed()
        {
            if (mPixDecodedQrCodeDTO.CanUpdateValue && mPixPayQrCodeRequestDTO.Value <= 0)
            {
                EditTextUtils.SetErrorMessage(mValueEditText, true, "Informe o valor a ser pago");
                return false;
            }

            if (string.IsNullOrWhiteSpace(mPixDecodedQrCodeDTO.DynamicInfo?.RequestedInformationForPayment) == false && string.IsNullOrWhiteSpace(mPixPayQrCodeRequestDTO.Description))
            {
                EditTextUtils.SetErrorMessage(mRequestedInformationEditText, true, "Informe a informação solicitada");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Routes the home button through OnBackPressed, so both exits run the same close
        /// animation.
        /// </summary>
        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            OnBackPressed();
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();

            ActivityUtils.CloseActivityToRight(this);
        }

        /// <summary>
        /// Packs the decoded DTO and the raw payload in the form OnCreate expects, then starts the
        /// screen for a result under REQUEST_CODE.
        /// </summary>
        public static void Start(Activity activity, string payload, PixDecodedQrCodeDTO pixDecodedQrCodeDTO)
        {
            var intent = new Intent(activity, typeof(PixSummaryActivity));
            intent.PutModel(pixDecodedQrCodeDTO);
            intent.PutExtra(PAYLOAD_PARAM, payload);

            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
