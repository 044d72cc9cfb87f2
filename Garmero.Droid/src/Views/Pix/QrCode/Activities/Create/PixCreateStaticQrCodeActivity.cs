/*
 * Loads the user's active Pix keys into a spinner and lets the user pick one, with an optional
 * value and a description. Confirm then validates the form, builds a create request and saves it;
 * success opens the QR code view and failure shows the server's error in a snackbar. Validate,
 * BuildRequest and QrCodeType are virtual, so a subclass can add fields and checks, while Proceed
 * keeps the order: hide the keyboard, validate, build, save. Choosing a key also caps the
 * description length, and the skeleton covers the form while keys load, rerunning the fetch on its
 * try-again action.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Api.Actions.Pix;
using Garmero.Core.Models.Pix.AddressKey;
using Garmero.Core.Models.Pix.AddressKey.Enums;
using Garmero.Core.Models.Pix.QrCode.Create;
using Garmero.Core.Models.Pix.QrCode.Create.Request;
using Garmero.Core.Models.Pix.QrCode.Enums;
using Garmero.Core.Services;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Components.Spinners;
using Garmero.Droid.Managers;

namespace Garmero.Droid.Views.Pix.QrCode.Activities.Create
{
    /// <summary>
    /// Creates a static QR code for one of the user's active keys, with an optional value and a
    /// description, and then shows it.
    /// </summary>
    [Activity]
    public class PixCreateStaticQrCodeActivity : BaseCompatActivity
    {
        /// <summary>
        /// This differs from the dynamic form's constant, so a caller can tell which of the two
        /// forms returned.
        /// </summary>
        public const int REQUEST_CODE = 0x1B3C;

        protected override int LayoutResource => Resource.Layout.create_static_qr_code_activity;

        protected virtual PixQrCodeType QrCodeType => PixQrCodeType.STATIC;

        /// <summary>
        /// These fields are protected because the dynamic subclass reads mValueEditText and extends
        /// the request built from the others.
        /// </summary>
        protected GarmeroSkeletonView mSkeletonView;
        protected SpinnerField mKeySpinnerField;
        protected EditText mValueEditText;
        protected EditText mDescriptionEditText;
        /// <summary>
        /// This stays null until a key is chosen; Validate refuses the form while it is null, and
        /// BuildRequest reads its Id only after that check.
        /// </summary>
        protected PixAddressKeyDTO mSelectedKey;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ActivityUtils.OpenFromTheLeft(this);
            SetToolbarTitle(Resource.String.criar_qr_code);

            mKeySpinnerField = FindViewById<SpinnerField>(Resource.Id.key_types_spinner_field);
            mValueEditText = FindViewById<EditText>(Resource.Id.value_edit_text);
            EditTextInputTypeManager.ApplyOn(mValueEditText, InputType.MONETARY, true);
            mDescriptionEditText = FindViewById<EditText>(Resource.Id.description_edit_text);

            FindViewById<GarmeroButton>(Resource.Id.confirm_button).SetOnClickListener(Proceed);

            mSkeletonView = FindViewById<GarmeroSkeletonView>(Resource.Id.skeleton_view);
            // The retry action is set before the first fetch, so a failed first load can be
            // retried with the same call.
            mSkeletonView.OnTryAgainAction = FetchAddressKeys;
            FetchAddressKeys();
        }

        private void FetchAddressKeys()
        {
            GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
            {
                mSkeletonView.StartLoading();

                // A QR code can only point to a key that is already active.
                var response = await ApiAddressKeyActions.List(0, 100, PixAddressKeyStatus.ACTIVE);
                // On a failed response the method stops here: the spinner gets no adapter from
                // this call and FinishLoading is not called.
                if (!mSkeletonView.GetRequestResponse(response))
                {
                    return;
                }

                // A null list becomes empty, so the adapter and the count check below work without
                // keys.
                var keys = ((ObjectListModel<PixAddressKeyDTO>)response.ResponseList).Data ?? new List<PixAddressKeyDTO>();

                var adapter = new DefaultGarmeroSpinnerAdapter<PixAddressKeyDTO>(this);
                adapter.SetPrompt("Selecione a chave");
                adapter.SetPropertyToBind(nameof(PixAddressKeyDTO.Key));
                adapter.SetData(keys);
                adapter.OnItemSelected = OnKeySelected;
                mKeySpinnerField.Spinner.Adapter = adapter;

                mSkeletonView.FinishLoading();

                // With no active key the form stays open but cannot pass Validate, so a dialog is
                // built telling the user to register a key.
                if (keys.Count == 0)
                {
                    MaterialDialogManager.Create(this, "Nenhuma chave ativa", "Cadastre uma chave Pix para criar um QR Code.")
                        .SetPositiveButton(Resource.String.ok);
                }
            });
        }

        private void OnKeySelected(PixAddressKeyDTO key)
        {
            mSelectedKey = key;
            // This clears the error Validate sets when no key was chosen.
            mKeySpinnerField.ClearError();

            // The key and the description share one length budget in a static code.
            EditTextUtils.SetMaxLength(mDescriptionEditText, PixService.CalculateQrCodeDescriptionMaxLength(key?.Key));
        }

        protected virtual bool Validate()
        {
            if (mSelectedKey == null)
            {
                mKeySpinnerField.SetError("Selecione uma chave.");
                return false;
            }

            return true;
        }

        protected virtual PixCreateQrCodeRequestDTO BuildRequest()
        {
            // The value is optional here and goes as whatever DecimalUtils makes of the text; the
            // description is sent as typed.
            return new PixCreateQrCodeRequestDTO(QrCodeType)
            {
                AddressKeyId = mSelectedKey.Id,
                Value = DecimalUtils.ToDecimal(mValueEditText.Text),
                Description = mDescriptionEditText.Text
            };
        }

        private void Proceed()
        {
            // The keyboard is hidden first, so field errors and the loading screen are not covered
            // by it.
            Keyboard.Hide();

            // Building only after validation lets BuildRequest, and any override of it, rely on a
            // chosen key and on checked fields.
            if (!Validate()) return;

            // The request is built before the async work starts, so it reflects the fields as they
            // were when confirm was tapped.
            var request = BuildRequest();

            GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
            {
                var loading = FullScreenCrossLoading.Create(this, "Criando QR Code");
                var response = await ApiQrCodeActions.Save(request);
                // The loading screen is dismissed before the response is examined, so it closes on
                // both success and failure.
                loading.Dismiss();

                if (response.GetResponse(out PixQrCodeDTO pixQrCodeDTO))
                {
                    // On success the QR code view is opened on top, and this form stays in the
                    // back stack.
                    PixQrCodeVisualizationActivity.Start(this, pixQrCodeDTO);
                    return;
                }

                GarmeroSnackbar.Show(this, response);
            });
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
            var intent = new Intent(activity, typeof(PixCreateStaticQrCodeActivity));
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
