/*
 * Asks whether the user can still reach the current authorization device and routes them by the
 * answer. OnViewCreated sets the texts, title and image from the host's
 * CurrentAuthorizationDevice, so the host must hold it before the view is created. A Token App
 * device is named by its model, and an SMS device by its masked phone number. Tapping "have
 * access" asks the server for a new Token App authorization, stores it on the host and advances.
 * Tapping "no access" either explains that a fully approved account is needed or sends the user
 * toward the selfie step.
 */
using System;
using Android.Views;
using Android.OS;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Models.CriticalAction.Authorization.Device.Models;
using Garmero.Core.Services;
using Garmero.Droid.Components.ImageViews;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.DeviceUpdateRequest.Fragments
{
    public class DeviceUpdateRequestAskForSecureDeviceFragment : DeviceUpdateRequestBaseStepFragment
    {
        private CustomImageView mImageView;

        private GarmeroButton mHaventAccessButton;

        private GarmeroButton mHaveAccessButton;

        private TextView mCurrentDeviceText;

        private TextView mChangeDeviceInfoText;

        private TextView mTitleText;

        protected override int LayoutResource => Resource.Layout.fragment_device_update_request_5_how_to_change_secure_device;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            mImageView = FindViewById<CustomImageView>(Resource.Id.imageView);
            mHaventAccessButton = FindViewById<GarmeroButton>(Resource.Id.buttonNoAccess);
            mHaveAccessButton = FindViewById<GarmeroButton>(Resource.Id.buttonYesAccess);
            mCurrentDeviceText = FindViewById<TextView>(Resource.Id.currentDeviceText);
            mChangeDeviceInfoText = FindViewById<TextView>(Resource.Id.changeDeviceInfoText);
            mTitleText = FindViewById<TextView>(Resource.Id.titleText);

            ViewUtils.SetOnClickListener(mHaveAccessButton, RequestCode);
            ViewUtils.SetOnClickListener(mHaventAccessButton, NextStepForUserWithoutDeviceAccess);

            // Token App device: the scan image and title replace the layout defaults, and the
            // question names the device model.
            if (StepHost.CurrentAuthorizationDevice.IsTokenApp)
            {
                // The model name goes on its own line after the question. When the model name is
                // null the text is empty, so only the question shows.
                var deviceModelName = StepHost.CurrentAuthorizationDevice.DeviceModelName != null
                    ? $"\n{StepHost.CurrentAuthorizationDevice.DeviceModelName}"
                    : string.Empty;

                mCurrentDeviceText.Text = $"Você ainda tem acesso ao dispositivo seguro{deviceModelName}?";
                mChangeDeviceInfoText.Text = "A forma mais rápida de habilitar o Token App neste celular é utilizando o código disponível no seu dispositivo seguro atual.";
                mHaveAccessButton.Text = "tenho acesso";
                mHaventAccessButton.Text = "não tenho acesso";
                mTitleText.Text = AndroidString.Get(Resource.String.scan_qr_code_title);
                mImageView.SetImageResource(Resource.Drawable.scan_qr_code);
            }
            else
            {
                // SMS device: the question shows the current number masked. The title, image and
                // info text keep the layout defaults unless SMS token cannot be used as the
                // device; in that case the Token App scan texts are set.
                mCurrentDeviceText.Text = $"Você está com o número {PhoneMaskViewModel.Mask(StepHost.CurrentAuthorizationDevice.PhoneNumber)} em mãos?";

                if (!TokenSmsService.CanUseTokenSmsAsAuthorizationDevice())
                {
                    mTitleText.Text = AndroidString.Get(Resource.String.scan_qr_code_title);
                    mImageView.SetImageResource(Resource.Drawable.scan_qr_code);
                    mChangeDeviceInfoText.Text = "A forma mais rápida de habilitar o Token App neste celular é autorizando pelo código que será enviado por SMS para o seu número.";
                }
            }
        }

        /// <summary>
        /// Async void so it can serve as a click handler. The overlay is created before the request
        /// and dismissed after either branch. On success the returned authorization becomes the
        /// host's NewAuthorizationDevice before the flow advances, and later steps such as the
        /// selfie start read it from there.
        /// </summary>
        private async void RequestCode()
        {
            var progressDialog = FullScreenCrossLoading.Create(Activity, "Processando solicitação");

            var request = await ApiTokenAppActions.Request();

            if (request.GetResponse(out AuthorizationDeviceModel authorization))
            {
                StepHost.NewAuthorizationDevice = authorization;
                StepHost.OnProceedRequested();
            }
            else
            {
                GarmeroSnackbar.Show(this, request);
            }

            progressDialog.Dismiss();
        }

        /// <summary>
        /// Three outcomes. Without permission to request by selfie, a dialog appears and the user
        /// stays on this step. A Token App device, or any device when SMS token is unavailable,
        /// jumps straight to the selfie step. Otherwise the next step in the list follows.
        /// </summary>
        private void NextStepForUserWithoutDeviceAccess()
        {
            if (!DeviceUpdateRequestService.CanRequestWithSelfie())
            {
                string message;

                // The two messages differ only in naming the current phone or the current number.
                if (StepHost.CurrentAuthorizationDevice.IsTokenApp)
                {
                    message = "Para habilitar este celular como dispositivo seguro sem ter acesso ao celular atual, é necessário ter a conta totalmente aprovada.";
                }
                else
                {
                    message = "Para habilitar este celular como dispositivo seguro sem ter acesso número atual, é necessário ter a conta totalmente aprovada.";
                }

                MaterialDialogManager.Create(Context, "Habilitar este celular", message);
            }
            else if (StepHost.CurrentAuthorizationDevice.IsTokenApp || !TokenSmsService.CanUseTokenSmsAsAuthorizationDevice())
            {
                StepHost.OnProceedRequested<DeviceUpdateRequestHowToSelfieFragment>();
            }
            else
            {
                StepHost.OnProceedRequested();
            }
        }
    }
}
