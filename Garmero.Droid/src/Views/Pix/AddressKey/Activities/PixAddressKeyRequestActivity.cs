/*
 * Lets the user pick a key type, type the key where one is needed, and send a request to register
 * it. Start first asks the API whether a key may be requested; if not, it shows the denial reason
 * in a dialog and does not open the screen. Inside the screen, the radio group sets the type on a
 * single request DTO and reshapes the key field. The text handler keeps the DTO's Key in step with
 * the field. The button validates, then Proceed looks the key up externally and goes to the claim
 * screen, the ownership validation screen, or a direct request through PixHelper.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Api.Actions.Pix;
using Garmero.Core.Masks;
using Garmero.Core.Models.Pix.AddressKey;
using Garmero.Core.Models.Pix.AddressKey.Enums;
using Garmero.Core.Models.Pix.AddressKey.Request;
using Garmero.Core.Services;
using Garmero.Droid.Components;
using Garmero.Droid.Managers;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views;

namespace Garmero.Droid.Views.Pix.AddressKey.Activities
{
    [Activity]
    public class PixAddressKeyRequestActivity : BaseCompatActivity
    {
        public const int REQUEST_CODE = 0x12EC;

        protected override int LayoutResource => Resource.Layout.activity_pix_address_key_request;

        private EditText mKeyEditText;
        
        /// <summary>
        /// The one request object that every handler edits and that is passed on to the next
        /// screens. Its Type starts at the enum default, which ValidateAndProceed reads as "no type
        /// chosen".
        /// </summary>
        private PixAddressKeyRequestDTO mPixAddressKeyRequestDTO;

        /// <summary>
        /// Sets the field's input type for email. For mobile phone it is detached and the input
        /// type is set directly.
        /// </summary>
        private EditTextInputTypeManager mKeyEditTextInputManager;

        /// <summary>
        /// No type is chosen at first, so the key field stays hidden until a type is picked; the
        /// button validates the choice and sends the request.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ActivityUtils.OpenFromTheLeft(this);
            SetToolbarTitle(Resource.String.pix_title);

            mPixAddressKeyRequestDTO = new PixAddressKeyRequestDTO();

            mKeyEditText = FindViewById<EditText>(Resource.Id.key_edit_text);
            mKeyEditTextInputManager = new EditTextInputTypeManager(mKeyEditText);
            mKeyEditText.TextChanged += KeyEditTextOnTextChanged;
            // The field's parent stays hidden until a type is picked, and EVP hides it again.
            ViewVisibilityUtils.SetParentVisible(mKeyEditText, false);

            FindViewById<RadioGroup>(Resource.Id.key_types_radio_group).CheckedChange += KeysTypeRadioGroupOnCheckedChange;
            FindViewById<GarmeroButton>(Resource.Id.create_key_button).SetOnClickListener(ValidateAndProceed);
        }

        private void Proceed()
        {
            GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
            {
                // Every branch below dismisses this loading. The first two dismiss it before
                // moving to another screen; the direct request dismisses it only after the awaited
                // call ends.
                FullScreenCrossLoading loading = FullScreenCrossLoading.Create(this, "Processando solicitação");

                var response = await PixService.FindExternalAddressKey(mPixAddressKeyRequestDTO);
                if (response.GetResponse<PixExternalAddressKeyDTO>(out PixExternalAddressKeyDTO pixExternalAddressKeyDTO))
                {
                    // Any value of BelongsToCustomer, true or false, leads to the claim request
                    // screen. Only null falls through to the later checks.
                    if (pixExternalAddressKeyDTO.BelongsToCustomer.HasValue)
                    {
                        loading.Dismiss();
                        PixAddressKeyExternalClaimRequestActivity.Start(this, mPixAddressKeyRequestDTO, pixExternalAddressKeyDTO);
                    }
                    else if (PixService.IsNecessaryValidateKey(mPixAddressKeyRequestDTO.Type))
                    {
                        loading.Dismiss();
                        PixAddressKeyOwnershipValidationActivity.Start(this, mPixAddressKeyRequestDTO, pixExternalAddressKeyDTO);
                    }
                    else
                    {
                        // Otherwise the request is sent directly. The await keeps the loading
                        // visible until it returns.
                        await PixHelper.Request(this, mPixAddressKeyRequestDTO);
                        
                        loading.Dismiss();
                    }
                }
                else
                {
                    loading.Dismiss();
                    // A failed lookup shows the response error and stays on this screen.
                    PixHelper.DisplayRequestError(this, response);
                }
            });
        }

        private void KeyEditTextOnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Any edit clears the error that ValidateAndProceed may have set.
            EditTextUtils.SetErrorMessage(mKeyEditText, false);

            if (mPixAddressKeyRequestDTO.Type == PixAddressKeyType.MOBILE_PHONE)
            {
                // Setting Text raises TextChanged again, so the handler is detached while the mask
                // rewrites the text. It is reattached after the caret is moved to the end.
                mKeyEditText.TextChanged -= KeyEditTextOnTextChanged;
                mKeyEditText.Text = PixAddressKeyMask.MaskMobilePhone(mKeyEditText.Text, e.BeforeCount, e.AfterCount);
                mKeyEditText.SetSelection(mKeyEditText.Text.Length);
                mKeyEditText.TextChanged += KeyEditTextOnTextChanged;
            }

            // The key is copied after masking, so for mobile phone the DTO holds the masked text.
            mPixAddressKeyRequestDTO.Key = mKeyEditText.Text;
        }

        private void KeysTypeRadioGroupOnCheckedChange(object sender, RadioGroup.CheckedChangeEventArgs e)
        {
            int checkedId = e.CheckedId;

            switch (checkedId)
            {
                case Resource.Id.radio_button_cpf_cnpj_type:

                    // This button picks CPF for individual customers and CNPJ otherwise.
                    // OnTypeSelected then sets the same type again.
                    OnTypeSelected(mPixAddressKeyRequestDTO.Type = SharedCustomerInfo.IsIndividual() ? PixAddressKeyType.CPF : PixAddressKeyType.CNPJ);
                    break;

                case Resource.Id.radio_button_mobile_phone_type:

                    OnTypeSelected(PixAddressKeyType.MOBILE_PHONE);
                    break;

                case Resource.Id.radio_button_email_type:

                    OnTypeSelected(PixAddressKeyType.EMAIL);
                    break;

                case Resource.Id.radio_button_address_key:
                    
                    OnTypeSelected(PixAddressKeyType.EVP);
                    break;
            }
        }

        private void OnTypeSelected(PixAddressKeyType type)
        {
            // Every type change first clears the field and the DTO's key.
            TextViewUtils.Clear(mKeyEditText);
            mPixAddressKeyRequestDTO.Key = string.Empty;
            mPixAddressKeyRequestDTO.Type = type;
            
            switch (type)
            {
                case PixAddressKeyType.CPF:
                case PixAddressKeyType.CNPJ:

                    EditTextUtils.SetHint(mKeyEditText, "Digite um CPF/CNPJ");
                    // For CPF/CNPJ the field is filled with the customer's own masked document and
                    // disabled. Setting Text runs the text handler, which copies the value into
                    // the DTO's Key.
                    mKeyEditText.Text = CpfCnpjMaskViewModel.Mask(SharedCustomerInfo.CpfCnpj);
                    mKeyEditText.Enabled = false;
                    ViewVisibilityUtils.SetParentVisible(mKeyEditText, true);
                    break;

                case PixAddressKeyType.MOBILE_PHONE:

                    // Mobile phone uses a numeric input type set directly, with the input manager
                    // detached and the length capped at 18 characters for the masked number.
                    mKeyEditTextInputManager.Detach();
                    TextViewUtils.Clear(mKeyEditText);
                    EditTextUtils.SetMaxLength(mKeyEditText, 18);
                    mKeyEditText.InputType = InputTypes.ClassNumber;
                    EditTextUtils.SetHint(mKeyEditText, "Digite um número de celular");
                    mKeyEditText.Enabled = true;
                    ViewVisibilityUtils.SetParentVisible(mKeyEditText, true);
                    break;

                case PixAddressKeyType.EMAIL:

                    mKeyEditTextInputManager.Set(InputType.EMAIL);
                    EditTextUtils.SetHint(mKeyEditText, "Digite um email");
                    TextViewUtils.Clear(mKeyEditText);
                    mKeyEditText.Enabled = true;
                    ViewVisibilityUtils.SetParentVisible(mKeyEditText, true);
                    break;

                // EVP needs no typed key, so the field is hidden and the key stays empty.
                case PixAddressKeyType.EVP:
                    
                    mPixAddressKeyRequestDTO.Type = PixAddressKeyType.EVP;
                    ViewVisibilityUtils.SetParentVisible(mKeyEditText, false);
                    break;

                default:
                    // The radio handler passes only handled types, so this branch does not run
                    // from the UI.
                    throw new System.ArgumentOutOfRangeException(nameof(type), type, null);
            }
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

        public static void Start(Activity activity)
        {
            // Runs on the caller's activity; this screen does not exist until the check passes.
            GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
            {
                FullScreenCrossLoading crossLoading = FullScreenCrossLoading.Create(activity, Resource.String.loading);

                var response = await ApiAddressKeyActions.CanRequestKey();

                crossLoading.Dismiss();

                if (response.GetResponse(out PixRequestKeyValidationDTO pixRequestKeyValidationDTO))
                {
                    if (!pixRequestKeyValidationDTO.CanRequest)
                    {
                        // The denial reason is shown as the dialog message with no title, and the
                        // screen is not opened.
                        MaterialDialogManager
                            .Create(activity, null, pixRequestKeyValidationDTO.DenialReason)
                            .SetPositiveButton(Resource.String.i_got_it_exclamation);
                        
                        return;
                    }

                    Intent intent = new Intent(activity, typeof(PixAddressKeyRequestActivity));
                    activity.StartActivityForResult(intent, REQUEST_CODE);
                }
                else
                {
                    // A failed check is shown as a snackbar on the caller.
                    Garmero.Droid.Components.SnackBar.GarmeroSnackbar.Show(activity, response);
                }
            });
        }

        private void ValidateAndProceed()
        {
            // The default type means no radio button was picked, so sending is blocked.
            if (mPixAddressKeyRequestDTO.Type == default(PixAddressKeyType))
            {
                Garmero.Droid.Components.SnackBar.GarmeroSnackbar
                    .Build(this)
                    .WithText("Selecione um tipo de chave para ser cadastrada.")
                    .WithActionText(Resource.String.ok)
                    .Show(true);
                return;
            }

            // Only email and mobile phone get a format check here. CPF/CNPJ is filled in by the
            // app, and EVP has no key.
            if (mPixAddressKeyRequestDTO.Type == PixAddressKeyType.EMAIL && EditTextValidator.IsInvalid(mKeyEditText, this, EmailValidator.Validate, true, null))
            {
                mKeyEditText.RequestFocus();
                EditTextUtils.SetErrorMessage(mKeyEditText, true, "Formato da chave inválido.");
                return;
            }

            // The mobile number is checked in its masked form, as stored in the field.
            if (mPixAddressKeyRequestDTO.Type == PixAddressKeyType.MOBILE_PHONE && !PixService.ValidateMobilePhone(mKeyEditText.Text))
            {
                mKeyEditText.RequestFocus();
                EditTextUtils.SetErrorMessage(mKeyEditText, true, "Formato da chave inválido.");
                return;
            }

            Proceed();
        }
    }
}
