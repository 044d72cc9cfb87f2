/*
 * Starts a Pix transfer to a key (CPF, CNPJ, e-mail, mobile phone or EVP) together with an amount.
 * It also offers a button that opens the manual account-entry screen. The key can be looked up
 * early by tapping the field's right-hand icon, which caches the lookup and shows the receiver's
 * bank, name and masked CPF/CNPJ. Any later edit of the key or change of key type discards that
 * cache. Proceed validates the amount and the key format, reuses the cached lookup or runs the
 * lookup itself, and opens the summary screen. Outside transfer business hours, a dialog is shown
 * the first time and a banner on every later visit.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Api.Actions.Pix;
using Garmero.Core.Masks;
using Garmero.Core.Models.Pix;
using Garmero.Core.Models.Pix.AddressKey;
using Garmero.Core.Models.Pix.AddressKey.Enums;
using Garmero.Core.Models.Pix.Transfer.Request;
using Garmero.Core.Services;
using Garmero.Droid.Components.Banners;
using Garmero.Droid.Components.Spinners;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Managers;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.Pix.AddressKey.Adapters;
using System;

namespace Garmero.Droid.Views.Pix.Transfers.Activities
{
    [Activity()]
    public class PixTransferRequestActivity : BaseCompatActivity
    {
        /// <summary>
        /// Request code used when this screen is started for a result.
        /// </summary>
        public const int REQUEST_CODE = 874;

        protected override int LayoutResource => Resource.Layout.activity_pix_transfer_request;

        SpinnerField mSpinnerField;
        LinearLayout mReceiverDataLayout;

        /// <summary>
        /// Applies the input types for CPF, CNPJ and e-mail to the key field. For the mobile and
        /// EVP key types it is detached, and the field is configured directly.
        /// </summary>
        EditTextInputTypeManager mKeyInputTypeManager;
        EditText mKeyEditText;
        EditText mValueText;

        PixTransferRequestDTO mPixTransferRequestDTO;

        /// <summary>
        /// Key type currently chosen; OnTypeSelected sets it, and Proceed and KeyValueIsValid read
        /// it.
        /// </summary>
        PixAddressKeyType? mSelectedType;
        /// <summary>
        /// Cached result of the icon-triggered lookup. It is null whenever the key or its type has
        /// changed since that lookup.
        /// </summary>
        PixExternalAddressKeyDTO mSelectedAddressKeyDTO;
        PixExtraDataConfigDTO mPixExtraDataConfig;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ActivityUtils.OpenFromTheLeft(this);

            SetToolbarTitle(Resource.String.title_pix_transfer);

            mPixExtraDataConfig = IntentUtils.GetModel<PixExtraDataConfigDTO>(Intent);
            mPixTransferRequestDTO = new PixTransferRequestDTO();

            // Must be found before the OnTypeSelected call below, because OnSelectedKeyChanged
            // hides this layout.
            mReceiverDataLayout = FindViewById<LinearLayout>(Resource.Id.receiverDataLayout);

            mKeyEditText = FindViewById<EditText>(Resource.Id.keyEditText);
            // Tapping the right-hand drawable runs the lookup on the main thread, since it updates
            // views and shows a loading overlay.
            EditTextUtils.SetOnDrawableClickListener(mKeyEditText, Utils.Views.Enums.EditTextDrawablePosition.RIGHT, () => { GarmeroMainThread.InvokeOnMainThreadAsync(ValidateKeyAndSearch); });
            mKeyEditText.TextChanged += OnTextChanged;
            // Created before OnTypeSelected runs, because that method switches the manager's input
            // type.
            mKeyInputTypeManager = new EditTextInputTypeManager(mKeyEditText, true);

            var types = PixService.BuildTypesForAllowedForTransfer();
            // Sets up the key field for the enum's default value before the spinner adapter
            // reports any selection. This also gives mSelectedType a value right away.
            OnTypeSelected(default(PixAddressKeyType));

            var adapter = new PixAddressKeyTypeSpinnerAdapter(this, types);
            adapter.OnItemSelected += OnTypeSelected;

            mSpinnerField = FindViewById<SpinnerField>(Resource.Id.adressTypeSpinnerField);
            mSpinnerField.Spinner.Adapter = adapter;

            mValueText = FindViewById<EditText>(Resource.Id.valueEditText);
            mValueText.TextChanged += OnTextChanged;
            EditTextInputTypeManager.ApplyOn(mValueText, Managers.InputType.MONETARY, true);

            ViewUtils.SetOnClickListener(FindViewById<GarmeroButton>(Resource.Id.accountDetailsButton), () => PixManualTransferRequestActivity.Start(this, mPixExtraDataConfig));
            ViewUtils.SetOnClickListener(FindViewById<GarmeroButton>(Resource.Id.proceedButton), Proceed);

            var specialTimeBannerView = FindViewById<NotificationBannerView>(Resource.Id.specialTimeMessageBannerView);
            if (PixService.IsTransferBusinessHour())
            {
                ViewVisibilityUtils.SetVisible(specialTimeBannerView, false);
            }
            else
            {
                // The first time this runs outside business hours, the dialog below is shown and
                // the flag is saved. Every later visit outside those hours shows the banner
                // instead.
                if (UserSharedSettings.AlreadyDisplayedPixSpecialTimeMessage)
                {
                    specialTimeBannerView.SetImageResourceId(Resource.Drawable.ic_sand_clock);
                    specialTimeBannerView.SetBody(AndroidString.Get(Resource.String.pix_transactions_time_range_reminder,
                            UserSharedSettings.AccountConfig.PixConfig.MaximumBusinessHourToCreateTransaction,
                            UserSharedSettings.AccountConfig.PixConfig.MinimumBusinessHourToCreateTransaction,
                            ValueFormat.FormatWithCurrencySymbol(mPixExtraDataConfig.MaxDebitValue, false)
                        )
                    );

                    ViewVisibilityUtils.SetVisible(specialTimeBannerView, true);
                }
                else
                {
                    MaterialDialogManager.Create(this, Resource.String.text_dialog_body_template,
                         AndroidString.Get(Resource.String.pix_transactions_time_range_dialog_message,
                            UserSharedSettings.AccountConfig.PixConfig.MaximumBusinessHourToCreateTransaction,
                            UserSharedSettings.AccountConfig.PixConfig.MinimumBusinessHourToCreateTransaction,
                            ValueFormat.FormatWithCurrencySymbol(mPixExtraDataConfig.MaxDebitValue, false)
                        )
                    );

                    UserSharedSettings.AlreadyDisplayedPixSpecialTimeMessage = true;
                }
            }
        }

        /// <summary>
        /// Both the amount and the key are validated before returning, so both errors can show at
        /// once. If there is no cached lookup, the key is searched here under a loading overlay. A
        /// found key opens the summary, a 404 marks the key as not found, and any other failure
        /// goes to the shared Pix error display.
        /// </summary>
        async void Proceed()
        {
            // Reachable only if a null type was selected.
            if (!mSelectedType.HasValue)
            {
                mSpinnerField.SetError("Selecione um tipo de chave.");
                return;
            }

            bool hasError = false;

            // Parses the amount field directly instead of using the DTO's Value, which
            // OnTextChanged keeps in sync.
            var isValidTransactionValue = PixService.IsValidTransactionValue(mPixExtraDataConfig, (Core.DecimalUtils.ToDecimal(mValueText.Text)), out string valueValidationError);

            if (isValidTransactionValue is false)
            {
                EditTextUtils.SetErrorMessage(mValueText, true, valueValidationError);
                hasError = true;
            }

            if (!KeyValueIsValid())
                hasError = true;

            if (hasError)
                return;

            if (mSelectedAddressKeyDTO is null)
            {
                var crossLoading = FullScreenCrossLoading.Create(this, Resource.String.pix_searching_key);
                var response = await ApiAddressKeyActions.FindExternal(mKeyEditText.Text, mSelectedType.Value);
                crossLoading.Dismiss();

                if (response.GetResponse(out PixExternalAddressKeyDTO externalAddressKeyDTO))
                {
                    PixTransferSummaryActivity.Start(this, mPixTransferRequestDTO, externalAddressKeyDTO, mPixExtraDataConfig);
                }
                else
                {
                    if (response.ResponseStatusCode == System.Net.HttpStatusCode.NotFound)
                        EditTextUtils.SetErrorMessage(mKeyEditText, true, "Chave informada não encontrada.");
                    else
                        PixHelper.DisplayRequestError(this, response);
                }
            }
            else
            {
                // The key was already resolved by the icon lookup and has not changed since, so no
                // second request is made.
                PixTransferSummaryActivity.Start(this, mPixTransferRequestDTO, mSelectedAddressKeyDTO, mPixExtraDataConfig);
            }
        }

        /// <summary>
        /// Validates the key text against the selected type. CPF and CNPJ share the same validator.
        /// A missing type, or a type without a case here, counts as invalid. On failure it sets the
        /// format error on the key field.
        /// </summary>
        bool KeyValueIsValid()
        {
            var valid = false;
            if (mSelectedType.HasValue)
            {
                switch (mSelectedType.Value)
                {
                    case PixAddressKeyType.CPF:
                        valid = CpfCnpjValidator.Validate(mKeyEditText.Text);
                        break;
                    case PixAddressKeyType.CNPJ:
                        valid = CpfCnpjValidator.Validate(mKeyEditText.Text);
                        break;
                    case PixAddressKeyType.EMAIL:
                        valid = EmailValidator.Validate(mKeyEditText.Text);
                        break;
                    case PixAddressKeyType.MOBILE_PHONE:
                        valid = PixService.ValidateMobilePhone(mKeyEditText.Text);
                        break;
                    case PixAddressKeyType.EVP:
                        valid = PixService.ValidateEvpKey(mKeyEditText.Text);
                        break;
                }
            }

            if (valid)
                return true;

            EditTextUtils.SetErrorMessage(mKeyEditText, true, "Formato da chave inválido.");
            return false;
        }

        void OnTextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            // Any edit to the key invalidates a cached lookup and hides the receiver data, so an
            // outdated receiver is never used.
            if (mKeyEditText == sender)
            {
                OnSelectedKeyChanged();

                EditTextUtils.SetErrorMessage(mKeyEditText, false);

                if (mSelectedType == PixAddressKeyType.MOBILE_PHONE)
                {
                    // Unsubscribes while rewriting the text, because assigning Text fires
                    // TextChanged again and would re-enter this handler with the already masked
                    // text.
                    mKeyEditText.TextChanged -= OnTextChanged;
                    // The mask receives the before and after counts of the change, so it can tell
                    // typing from deleting.
                    mKeyEditText.Text = PixAddressKeyMask.MaskMobilePhone(mKeyEditText.Text, e.BeforeCount, e.AfterCount);
                    mKeyEditText.TextChanged += OnTextChanged;
                    // Assigning Text moves the cursor, so it is put back at the end for continued
                    // typing.
                    mKeyEditText.SetSelection(mKeyEditText.Text.Length);
                }
            }
            else if (sender == mValueText)
            {
                EditTextUtils.SetErrorMessage(mValueText, false);
                // Keeps the request's Value in step with the field; this is the request object
                // passed on to the summary.
                mPixTransferRequestDTO.Value = Core.DecimalUtils.ToDecimal(mValueText.Text);
            }
        }

        /// <summary>
        /// Handler behind the key icon. It stops at the format check, fetches the key and, on
        /// success, caches it so Proceed can skip the lookup. It then fills the receiver panel. The
        /// failure cases match those in Proceed.
        /// </summary>
        async System.Threading.Tasks.Task ValidateKeyAndSearch()
        {
            if (!KeyValueIsValid())
                return;

            var crossLoading = FullScreenCrossLoading.Create(this, "Buscando chave");
            var response = await ApiAddressKeyActions.FindExternal(mKeyEditText.Text, mSelectedType.Value);
            crossLoading.Dismiss();

            if (response.GetResponse(out PixExternalAddressKeyDTO externalAddressKeyDTO))
            {
                mSelectedAddressKeyDTO = externalAddressKeyDTO;
                ViewVisibilityUtils.SetVisible(mReceiverDataLayout, true);

                GarmeroDisplayText.Set(View, Resource.Id.bankTextView, externalAddressKeyDTO.IspbName);
                GarmeroDisplayText.Set(View, Resource.Id.holderNameTextView, externalAddressKeyDTO.Owner.Name);
                GarmeroDisplayText.Set(View, Resource.Id.cpfCnpjTextView, PixService.MaskExternalCpfCnpjKey(externalAddressKeyDTO.Owner.CpfCnpj));
            }
            else
            {
                if (response.ResponseStatusCode == System.Net.HttpStatusCode.NotFound)
                    EditTextUtils.SetErrorMessage(mKeyEditText, true, "Chave informada não encontrada.");
                else
                    PixHelper.DisplayRequestError(this, response);
            }
        }

        /// <summary>
        /// Switching type drops any cached lookup, clears the key text and re-enables the field
        /// before configuring it for the new type. The default case and a null type leave the field
        /// disabled.
        /// </summary>
        void OnTypeSelected(PixAddressKeyType? keyType)
        {
            OnSelectedKeyChanged();

            // Assigned before the text is cleared or set, so the OnTextChanged calls those changes
            // fire already see the new type. For example, the "+55 " prefix for a mobile key goes
            // through the phone mask.
            mSelectedType = keyType;

            TextViewUtils.Clear(mKeyEditText);
            mKeyEditText.Enabled = true;

            if (keyType.HasValue)
            {
                switch (keyType.Value)
                {
                    case PixAddressKeyType.CPF:
                        mKeyInputTypeManager.Set(Managers.InputType.CPF);
                        break;
                    case PixAddressKeyType.CNPJ:
                        mKeyInputTypeManager.Set(Managers.InputType.CNPJ);
                        break;
                    case PixAddressKeyType.EMAIL:
                        mKeyInputTypeManager.Set(Managers.InputType.EMAIL);
                        break;
                    case PixAddressKeyType.MOBILE_PHONE:
                        mKeyInputTypeManager.Detach();
                        mKeyEditText.SetSingleLine(true);
                        // Only digits, space and plus can be typed, enough for a formatted number
                        // such as "+55 11 91234-5678" without the dash. Any further formatting
                        // comes from the mask in OnTextChanged.
                        mKeyEditText.KeyListener = Android.Text.Method.DigitsKeyListener.GetInstance("0123456789 +");
                        mKeyEditText.Text = "+55 ";
                        break;
                    case PixAddressKeyType.EVP:
                        mKeyInputTypeManager.Detach();
                        mKeyEditText.SetSingleLine(true);
                        mKeyEditText.InputType = Android.Text.InputTypes.ClassText;
                        break;
                    default:
                        mKeyEditText.Enabled = false;
                        break;

                }
            }
            else
                mKeyEditText.Enabled = false;
        }

        /// <summary>
        /// Shared reset used whenever the key or its type changes.
        /// </summary>
        void OnSelectedKeyChanged()
        {
            mSelectedAddressKeyDTO = null;
            ViewVisibilityUtils.SetVisible(mReceiverDataLayout, false);
        }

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
        /// Stores the extra-data config in the intent for OnCreate and starts the screen for a
        /// result under REQUEST_CODE.
        /// </summary>
        public static void Start(Activity activity, PixExtraDataConfigDTO pixExtraDataConfig)
        {
            var intent = new Intent(activity, typeof(PixTransferRequestActivity));
            IntentUtils.PutModel(intent, pixExtraDataConfig);
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
