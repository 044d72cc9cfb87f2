/*
 * Drives the authorization-device tab: it loads the account's active and pending authorization
 * devices, any device-update request and the critical-action settings, then renders the matching
 * controls. FetchAllAsync runs three API fetches in a fixed order, storing results in the fields
 * mActiveDevice, mPendingDevice, mAuthorizationDeviceUpdateRequestModel and
 * mCriticalActionConfigModel, and stops at the first failure. If all succeed, the Fill methods
 * turn those fields into view state. The SMS-device flow sends a new number, validates the codes
 * and either authorizes a change, activates a pending number or cancels the change. Each of these
 * updates the device fields and redraws through FillSmsTokenAuthorizationDevice. Showing
 * mChangePhoneLayout suppresses later redraws of the device info and the update banner.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Core.Models.CriticalAction.Authorization.Device.Enums;
using Garmero.Core.Models.CriticalAction.Authorization.Device.Models;
using Garmero.Core.Models.CriticalAction.Configurations;
using Garmero.Core.Services;
using Garmero.Droid.Components;
using Garmero.Droid.Components.Banners;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.Authorization.Views;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.DeviceUpdateRequest.Activities;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.DeviceUpdateRequest.Helpers;
using AndroidX.SwipeRefreshLayout.Widget;
using Google.Android.Material.Button;
using Google.Android.Material.TextField;
using Humanizer;
using Object = Java.Lang.Object;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.Configuration.Fragments
{
    public class TokenConfigurationFragment : BaseTabFragment
    {
        protected override int LayoutResource => Resource.Layout.account_configuration_critical_action_token_configuration_tab;

        /// <summary>
        /// Its visibility acts as a gate: FillAuthorizationDevice and FillAuthorizationDeviceUpdate
        /// return early while it is shown. Nothing in this class hides it again once
        /// SetChangePhoneLayoutVisible has shown it.
        /// </summary>
        private LinearLayout mChangePhoneLayout;
        private LinearLayout mCurrentPhoneLayout;
        private LinearLayout mTokenSmsDeviceLayout;

        private TextInputEditText mCurrentPhoneText;
        private TextInputEditText mCurrentPhoneCodeText;

        private LinearLayout mNewPhoneLayout;
        private TextInputEditText mNewPhoneText;
        private TextInputEditText mNewPhoneCodeText;

        private GarmeroButton mChangeDeviceButton;
        private GarmeroButton mSubmitButton;
        private GarmeroButton mCancelChangeRequestDeviceButton;
        private GarmeroButton mUnlockTokenAppButton;

        private TextView mAuthorizationDeviceErrorText;
        private TextView mTokenAppLockedInstructionText;

        private GarmeroDisplayText mCurrentPhoneDisplayText;
        private TextView mDeviceInfoText;
        private HeaderLineDivisorView mDeviceInfoHeaderView;

        private CriticalActionConfigSwitch mBankAccountCriticalActionConfigSwitch;
        private CriticalActionConfigSwitch mCommercialInfoCriticalActionConfigSwitch;
        private CriticalActionConfigSwitch mTransferCriticalActionConfigSwitch;
        private CriticalActionConfigSwitch mBillCriticalActionConfigSwitch;
        private CriticalActionConfigSwitch mGarmeroCardRechargeCriticalActionConfigSwitch;

        private GarmeroLoadingLayout mLoadingLayout;
        private SwipeRefreshLayout mSwipeRefreshLayout;

        private CriticalActionConfigModel mCriticalActionConfigModel;

        private NotificationBannerView mDeviceUpdateNotificationBannerView;

        /// <summary>
        /// Set from the device fetch and replaced after activation or authorization responses; null
        /// means the account has no device in that state, and every Fill method branches on these
        /// two.
        /// </summary>
        private AuthorizationDeviceModel mActiveDevice;
        private AuthorizationDeviceModel mPendingDevice;
        /// <summary>
        /// Stays null when the update-request endpoint answers 404, which
        /// FillAuthorizationDeviceUpdate reads as "no request, no banner".
        /// </summary>
        private AuthorizationDeviceUpdateRequestModel mAuthorizationDeviceUpdateRequestModel;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            mBankAccountCriticalActionConfigSwitch = FindViewById<CriticalActionConfigSwitch>(Resource.Id.bankAccountCriticalActionConfigSwitch);
            mCommercialInfoCriticalActionConfigSwitch = FindViewById<CriticalActionConfigSwitch>(Resource.Id.commercialInfoCriticalActionConfigSwitch);
            mTransferCriticalActionConfigSwitch = FindViewById<CriticalActionConfigSwitch>(Resource.Id.transferCriticalActionConfigSwitch);
            mBillCriticalActionConfigSwitch = FindViewById<CriticalActionConfigSwitch>(Resource.Id.billCriticalActionConfigSwitch);
            mGarmeroCardRechargeCriticalActionConfigSwitch = FindViewById<CriticalActionConfigSwitch>(Resource.Id.garmeroCardRechargeCriticalActionConfigSwitch);

            mDeviceInfoText = FindViewById<TextView>(Resource.Id.deviceInfoText);
            mCurrentPhoneDisplayText = FindViewById<GarmeroDisplayText>(Resource.Id.currentPhoneDisplayText);

            mChangePhoneLayout = FindViewById<LinearLayout>(Resource.Id.changePhoneLayout);
            mTokenSmsDeviceLayout = FindViewById<LinearLayout>(Resource.Id.tokenSmsDeviceLayout);
            mDeviceInfoHeaderView = FindViewById<HeaderLineDivisorView>(Resource.Id.deviceInfoHeaderView);

            mCurrentPhoneLayout = FindViewById<LinearLayout>(Resource.Id.currentPhoneLayout);
            mCurrentPhoneText = FindViewById<TextInputEditText>(Resource.Id.currentPhoneText);
            mCurrentPhoneCodeText = FindViewById<TextInputEditText>(Resource.Id.currentPhoneCodeText);

            mNewPhoneLayout = FindViewById<LinearLayout>(Resource.Id.newPhoneLayout);
            mNewPhoneText = FindViewById<TextInputEditText>(Resource.Id.newPhoneText);
            mNewPhoneCodeText = FindViewById<TextInputEditText>(Resource.Id.newPhoneCodeText);

            mDeviceUpdateNotificationBannerView = FindViewById<NotificationBannerView>(Resource.Id.deviceUpdateNotificationBannerView);

            // Both phone inputs share one masking handler; the sender tells it which field to
            // reformat.
            mNewPhoneText.TextChanged += OnPhoneTextChanged;
            mCurrentPhoneText.TextChanged += OnPhoneTextChanged;

            mSubmitButton = FindViewById<GarmeroButton>(Resource.Id.submitButton);
            // The change, cancel and unlock buttons get fixed click actions here. The submit
            // button's action is set later in FillSmsTokenAuthorizationDevice, because it depends
            // on which devices exist.
            mChangeDeviceButton = ViewFinderUtils.FindViewById<GarmeroButton>(View, Resource.Id.changeDeviceButton, new SafeOnClickListener(ShowChangeRequestDialog));
            mCancelChangeRequestDeviceButton = ViewFinderUtils.FindViewById<GarmeroButton>(View, Resource.Id.cancelChangeRequestDeviceButton, new SafeOnClickListener(CancelChangeRequest));
            mUnlockTokenAppButton = ViewFinderUtils.FindViewById<GarmeroButton>(View, Resource.Id.unlockTokenAppButton, new SafeOnClickListener(() => DeviceUpdateRequestHelper.UnlockTokenApp(Activity)));

            mAuthorizationDeviceErrorText = FindViewById<TextView>(Resource.Id.authorizationDeviceErrorText);
            mTokenAppLockedInstructionText = FindViewById<TextView>(Resource.Id.tokenAppLockedInstructionText);

            mLoadingLayout = FindViewById<GarmeroLoadingLayout>(Resource.Id.loadingLayout);
            // The loading layout's retry action reruns the whole fetch chain rather than only the
            // step that failed.
            mLoadingLayout.OnTryAgainAction = FetchAll;

            mSwipeRefreshLayout = FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
            mSwipeRefreshLayout.SetColorSchemeColors(ColorUtils.PRIMARY);
            // The pull-to-refresh handler awaits the full chain before clearing the spinner and
            // dismissing the overlay. Both happen even when the chain stops early, because
            // FetchAllAsync returns normally on failure.
            mSwipeRefreshLayout.Refresh += async (sender, args) =>
            {
                MobileAlertManager.TrackAction(nameof(TokenConfigurationFragment), "SwipeRefreshLayout");
                var progress = FullScreenCrossLoading.Create(Context, "Atualizando informações");
                await FetchAllAsync();
                mSwipeRefreshLayout.Refreshing = false;
                progress.Dismiss();
            };
        }

        public override void OnCreateMenu(IMenu item)
        {
            base.OnCreateMenu(item);

            // The first load starts here, once the menu is built, rather than in OnViewCreated.
            mLoadingLayout.StartIfLoadingCompleted();
            FetchAll();
        }

        private void FetchAll()
        {
            // Callers do not wait for this: the async lambda is posted to the UI thread and its
            // task is not awaited, so the view updates later.
            Activity.RunOnUiThread(async () => await FetchAllAsync());
        }

        private async Task FetchAllAsync()
        {
            MobileAlertManager.TrackAction($"{nameof(TokenConfigurationFragment)}", $"{nameof(FetchAllAsync)}");

            // Order matters: the device fetch runs first, then the update request, then the
            // config. A false result ends the chain before any Fill method runs, so the screen
            // keeps its previous contents. IsAdded is checked after each await because the
            // fragment can be detached while a request is in flight, and the Fill methods touch
            // its views.
            if (!await FetchAuthorizationDevice()) return;
            if (!IsAdded) return;

            if (!await FetchDeviceUpdateRequest()) return;
            if (!IsAdded) return;

            if (!await FetchConfig()) return;
            if (!IsAdded) return;

            MobileAlertManager.TrackAction($"{nameof(TokenConfigurationFragment)}", $"Carregou tudo. Possui active: {mActiveDevice != null}; Possui pending: {mPendingDevice != null}");

            // This must run before the next two calls. It can show mChangePhoneLayout, and
            // FillAuthorizationDevice and FillAuthorizationDeviceUpdate then return without
            // changing the view.
            if (!TokenAppService.HasTokenAppEnabled())
                FillSmsTokenAuthorizationDevice();

            FillAuthorizationDevice();
            FillAuthorizationDeviceUpdate();
            FillConfig();
        }

        private async Task<bool> FetchConfig()
        {
            // Unlike the two device fetches, this goes through GetRequestResponse rather than the
            // WithoutFinishLoading variant; it is the last step of the chain.
            var response = await ApiCriticalActionConfigActions.Get();

            if (mLoadingLayout.GetRequestResponse(response))
            {
                mCriticalActionConfigModel = response.ResponseGet.Cast<CriticalActionConfigModel>();
            }
            else
            {
                // A snackbar is shown only when the failure is not a network problem and the
                // fragment is still attached; false stops FetchAllAsync either way.
                if (!mLoadingLayout.HasNetworkProblem && IsAdded)
                    GarmeroSnackbar.Show(this, response);
                return false;
            }

            return true;
        }

        private async Task<bool> FetchAuthorizationDevice()
        {
            var response = await ApiAuthorizationDeviceActions.Get();

            // On success the active and pending devices are taken from the same response, so both
            // fields are replaced together, null included.
            if (mLoadingLayout.GetRequestResponseWithoutFinishLoading(response, out AuthorizationDeviceModels authorizationDeviceModels))
            {
                mActiveDevice = authorizationDeviceModels.ActiveDevice;
                mPendingDevice = authorizationDeviceModels.PendingDevice;
                return true;
            }

            if (!mLoadingLayout.HasNetworkProblem)
            {
                if (IsAdded)
                    GarmeroSnackbar.Show(this, response);
            }

            return false;
        }

        private async Task<bool> FetchDeviceUpdateRequest()
        {
            var response = await ApiAuthorizationDeviceUpdateRequestActions.Get();

            // A 404 is checked before the normal response handling and counts as success with no
            // request. The chain then continues to the config fetch instead of stopping.
            if (response.GarmeroRequest.ResponseStatusCode == System.Net.HttpStatusCode.NotFound)
            {
                mAuthorizationDeviceUpdateRequestModel = null;
                return true;
            }

            if (mLoadingLayout.GetRequestResponseWithoutFinishLoading(response, out AuthorizationDeviceUpdateRequestModel authorizationDeviceUpdateRequestModel))
            {
                mAuthorizationDeviceUpdateRequestModel = authorizationDeviceUpdateRequestModel;
                return true;
            }

            if (!mLoadingLayout.HasNetworkProblem)
            {
                if (IsAdded)
                    GarmeroSnackbar.Show(this, response);
            }

            return false;
        }

        private void FillConfig()
        {
            // Each switch receives this fragment, a fixed key string and the matching model value.
            // The model is non-null here because FetchAllAsync calls this only after FetchConfig
            // returned true.
            mBankAccountCriticalActionConfigSwitch.Set(this, "bankAccountUpdate", mCriticalActionConfigModel.BankAccountUpdate);
            mCommercialInfoCriticalActionConfigSwitch.Set(this, "commercialInfoUpdate", mCriticalActionConfigModel.CommercialInfoUpdate);
            mTransferCriticalActionConfigSwitch.Set(this, "transfer", mCriticalActionConfigModel.Transfer);
            mBillCriticalActionConfigSwitch.Set(this, "bill", mCriticalActionConfigModel.Bill);
            mGarmeroCardRechargeCriticalActionConfigSwitch.Set(this, "garmeroCardRecharge", mCriticalActionConfigModel.GarmeroCardRecharge);
        }

        private void FillSmsTokenAuthorizationDevice()
        {
            // Resetting first clears codes, re-enables the new-phone field and re-shows the submit
            // button, so no state left from a previous render leaks into the branch chosen below.
            ResetAuthorizationDeviceLayout();

            var tokenSmsDeviceWarningLayout = FindViewById<LinearLayout>(Resource.Id.tokenSmsDeviceWarningLayout);

            // Three cases follow in order: an active device (locked or not), only a pending
            // device, or no device at all. Each of the first two returns, so exactly one runs.
            if (mActiveDevice is not null)
            {
                MobileAlertManager.TrackAction($"{nameof(TokenConfigurationFragment)}.{nameof(FillAuthorizationDevice)}", "Possui ActiveDevice");
                tokenSmsDeviceWarningLayout.SetVisible(false);
                mCurrentPhoneLayout.SetVisible(true);

                mCurrentPhoneText.Text = PhoneMaskViewModel.Mask(mActiveDevice.PhoneNumber);

                // A locked active device only gets an explanation; hiding submit leaves no way to
                // request or change a number from here.
                if (mActiveDevice.Locked)
                {
                    MobileAlertManager.TrackAction($"{nameof(TokenConfigurationFragment)}.{nameof(FillAuthorizationDevice)}", "Possui ActiveDevice bloqueado");

                    mDeviceInfoText.SetText(Resource.String.token_configuration_tab_sms_device_locked_informations);
                    mSubmitButton.SetVisible(false);
                }
                else
                {
                    MobileAlertManager.TrackAction($"{nameof(TokenConfigurationFragment)}.{nameof(FillAuthorizationDevice)}", "Possui ActiveDevice não bloqueado");
                    mDeviceInfoText.SetText(Resource.String.token_configuration_tab_token_sms_device_explanation);

                    mSubmitButton.SetText(Resource.String.request);
                    mNewPhoneLayout.SetVisible(true);

                    // A pending device next to an unlocked active one means a change is under way.
                    // Both code fields are shown, submit sends both codes, and the cancel button
                    // becomes available.
                    if (mPendingDevice is not null)
                    {
                        MobileAlertManager.TrackAction($"{nameof(TokenConfigurationFragment)}.{nameof(FillAuthorizationDevice)}", "Possui ActiveDevice não bloqueado e com pendingDevice");

                        mNewPhoneText.Text = PhoneMaskViewModel.Mask(mPendingDevice.PhoneNumber);
                        mNewPhoneText.SetEnabled(false);

                        mNewPhoneCodeText.SetParentVisible(true);
                        mCurrentPhoneCodeText.SetParentVisible(true);
                        mCancelChangeRequestDeviceButton.SetVisible(true);

                        mSubmitButton.SetOnClickListener(SubmitAuthorizationCodes);
                        mSubmitButton.SetText(Resource.String.change);
                        
                        // Showing the change layout here also makes the later
                        // FillAuthorizationDevice and FillAuthorizationDeviceUpdate calls in
                        // FetchAllAsync skip their work.
                        SetChangePhoneLayoutVisible();
                    }
                    else
                    {
                        MobileAlertManager.TrackAction($"{nameof(TokenConfigurationFragment)}.{nameof(FillAuthorizationDevice)}", "Possui ActiveDevice não bloqueado e sem pendingDevice");
                        mSubmitButton.SetOnClickListener(RequestNewPhone);
                        mSubmitButton.SetText(Resource.String.request);
                    }
                }
                return;
            }

            // Only a pending device and no active one: the number only needs activating, so just
            // the new-number code field is shown and submit calls ActivateDevice.
            if (mPendingDevice is not null)
            {
                MobileAlertManager.TrackAction($"{nameof(TokenConfigurationFragment)}.{nameof(FillAuthorizationDevice)}", $"Possui {nameof(mPendingDevice)}");
                tokenSmsDeviceWarningLayout.SetVisible(false);
                mDeviceInfoText.SetText(Resource.String.token_configuration_tab_sms_device_pending_informations);

                mNewPhoneText.Text = PhoneMaskViewModel.Mask(mPendingDevice.PhoneNumber);
                mNewPhoneText.SetEnabled(false);
                mNewPhoneLayout.SetVisible(true);
                mNewPhoneCodeText.SetParentVisible(true);

                mSubmitButton.SetText(Resource.String.activate_number);
                mSubmitButton.SetOnClickListener(ActivateDevice);

                SetChangePhoneLayoutVisible();
                return;
            }

            MobileAlertManager.TrackAction($"{nameof(TokenConfigurationFragment)}.{nameof(FillAuthorizationDevice)}", $"Não possui devices");
            // With no device at all, the SMS section is hidden, and the warning's button starts
            // ActivationActivity instead.
            mTokenSmsDeviceLayout.SetVisible(false);
            tokenSmsDeviceWarningLayout.SetVisible(true);
            FindViewById<GarmeroButton>(Resource.Id.configureTokenAppButton).SetOnClickListener(() => ActivationActivity.Start(Activity));
        }

        private void FillAuthorizationDevice()
        {
            // Nothing is drawn without an active device, or while the change-phone layout is
            // shown, so that layout's contents stay as FillSmsTokenAuthorizationDevice left them.
            if (mActiveDevice is null) return;
            if (mChangePhoneLayout.IsVisible()) return;

            // The error text and unlock button start hidden and are re-shown only by the branches
            // below that need them.
            View.SetVisible(Resource.Id.authorizationDeviceErrorText, false);
            mUnlockTokenAppButton.SetVisible(false);

            if (mActiveDevice.IsTokenApp)
            {
                mDeviceInfoHeaderView.HeaderText = AndroidString.Get(Resource.String.token_configuration_tab_device_info_header_token_app);
                mCurrentPhoneDisplayText.Hint = AndroidString.Get(Resource.String.token_configuration_tab_device_name);

                var deviceModelName = mActiveDevice.DeviceModelName;
                // The locked-app instruction follows the device's Locked flag on every device, but
                // the unlock button appears only in the secure-device branch.
                mTokenAppLockedInstructionText.SetVisible(mActiveDevice.Locked);
                
                if (TokenAppService.IsSecureDevice())
                {
                    // When the server has no model name and this phone is a secure device, the
                    // name shown is this phone's own model from Xamarin.Essentials.
                    if (deviceModelName.IsNullOrEmpty())
                        deviceModelName = Xamarin.Essentials.DeviceInfo.Model;

                    mTokenAppLockedInstructionText.SetText(Resource.String.token_configuration_tab_token_app_locked_info);
                    mDeviceInfoText.SetText(Resource.String.token_configuration_tab_token_app_device_explanation);
                    mUnlockTokenAppButton.SetVisible(mActiveDevice.Locked);
                }
                else
                {
                    mDeviceInfoText.SetText(Resource.String.token_configuration_tab_token_app_device_explanation_auth_code);
                }

                mCurrentPhoneDisplayText.Text = deviceModelName;
            }
            else
            {
                mCurrentPhoneDisplayText.Hint = AndroidString.Get(Resource.String.token_configuration_tab_sms_device_phone_number_alias);
                mCurrentPhoneDisplayText.Text = PhoneMaskViewModel.Mask(mActiveDevice.PhoneNumber);

                // When the SMS token can be used as an authorization device, only the
                // change-button label changes; otherwise the info text depends on Locked.
                if (TokenSmsService.CanUseTokenSmsAsAuthorizationDevice())
                {
                    mChangeDeviceButton.Text = AndroidString.Get(Resource.String.token_configuration_tab_change_token_request_sms_button);
                }
                else
                {
                    if (mActiveDevice.Locked)
                        mDeviceInfoText.SetText(Resource.String.token_configuration_tab_sms_device_locked_informations);
                    else
                        mDeviceInfoText.SetText(Resource.String.token_configuration_tab_sms_device_explanation_api);

                    // The error text is shown only when there is no pending device; with one
                    // pending, it stays hidden.
                    if (mPendingDevice is null)
                        View.SetVisible(Resource.Id.authorizationDeviceErrorText, true);
                }
            }
        }

        private void FillAuthorizationDeviceUpdate()
        {
            if (mChangePhoneLayout.IsVisible()) return;

            mDeviceUpdateNotificationBannerView.SetVisible(false);

            // The change button shows only with an active device, either no pending device or a
            // token-app device, and a phone that is not a secure device. Example: an active SMS
            // device with a pending number hides it.
            if (mActiveDevice is not null && (mPendingDevice is null || mActiveDevice.IsTokenApp) && !TokenAppService.IsSecureDevice())
                mChangeDeviceButton.SetVisible(true);
            else
                mChangeDeviceButton.SetVisible(false);

            // The banner needs an active device and a request that is neither cancelled nor
            // approved; any other status falls through and shows it.
            if (mActiveDevice is null) return;
            if (mAuthorizationDeviceUpdateRequestModel is null) return;
            if (mAuthorizationDeviceUpdateRequestModel.StatusEnum.IsCancelled()) return;
            if (mAuthorizationDeviceUpdateRequestModel.StatusEnum.IsApproved()) return;

            mDeviceUpdateNotificationBannerView.SetVisible(true);
            mDeviceUpdateNotificationBannerView.SetupButton("ver detalhes da solicitação", () => DeviceUpdateRequestDetailActivity.Start(Activity, mActiveDevice, mAuthorizationDeviceUpdateRequestModel));

            // Hides the error text FillAuthorizationDevice may have shown, since the banner now
            // explains the state.
            View.SetVisible(Resource.Id.authorizationDeviceErrorText, false);

            // Only AWAITING_APPROVAL gets the in-analysis body, with an icon chosen by the
            // requested device's type. Every other status shown here gets the attention message
            // and alert icon.
            switch (mAuthorizationDeviceUpdateRequestModel.StatusEnum)
            {
                case AuthorizationDeviceUpdateRequestStatus.AWAITING_APPROVAL:
                    if (mAuthorizationDeviceUpdateRequestModel.AuthorizationDevice.IsTokenApp)
                    {
                        mDeviceUpdateNotificationBannerView.SetImageResourceId(Resource.Drawable.ic_white_token_app_24dp);
                    }
                    else
                    {
                        mDeviceUpdateNotificationBannerView.SetImageResourceId(Resource.Drawable.ic_white_phone_24dp);
                    }

                    mDeviceUpdateNotificationBannerView.SetBody("Sua solicitação de alteração do dispositivo seguro está em análise.");
                    break;

                    default:
                        mDeviceUpdateNotificationBannerView.SetImageResourceId(Resource.Drawable.ic_yellow_alert_circle_24dp);
                        mDeviceUpdateNotificationBannerView.SetBody("Sua solicitação de alteração do dispositivo seguro precisa de atenção.");
                        break;
            }

            // Overrides the visibility set above: while a request is open, no new change can be
            // started.
            mChangeDeviceButton.SetVisible(false);
        }

        private void ResetAuthorizationDeviceLayout()
        {
            // The current phone field is always disabled because it only displays the masked
            // active number. The new phone field is re-enabled, since the pending branches disable
            // it.
            mCurrentPhoneText.SetEnabled(false);
            mCurrentPhoneLayout.SetVisible(false);
            mCurrentPhoneCodeText.SetParentVisible(false);
            mCurrentPhoneCodeText.Clear();

            mNewPhoneLayout.SetVisible(false);
            mNewPhoneText.SetEnabled(true);
            mNewPhoneText.Clear();
            mNewPhoneCodeText.SetParentVisible(false);
            mNewPhoneCodeText.Clear();

            mCancelChangeRequestDeviceButton.SetVisible(false);
            mAuthorizationDeviceErrorText.SetVisible(false);
            mSubmitButton.SetVisible(true);
        }

        private void RequestNewPhone()
        {
            // Validation runs inside the posted lambda, so a failed check just ends it before the
            // overlay is created.
            Activity.RunOnUiThread(async () =>
            {
                if (!ValidateNewPhone()) return;

                MobileAlertManager.TrackAction($"{nameof(TokenConfigurationFragment)}", $"{nameof(RequestNewPhone)}");

                var progressDialog = FullScreenCrossLoading.Create(Activity, "Enviando código de\nautorização");

                // The masked input is reduced to digits before it is sent.
                var response = await ApiAuthorizationDeviceActions.UpdateCurrentSmsDevice(mNewPhoneText.Text.RemoveAllExceptNumbers());

                if (response.GetResponse(out AuthorizationDeviceModels authorizationDeviceModels))
                {
                    MobileAlertManager.TrackAction($"{nameof(TokenConfigurationFragment)}", $"{nameof(RequestNewPhone)}  - Sucesso");
                    // Only the pending device is replaced and the active one is kept. The redraw
                    // then lands in the branch with both code fields and submit wired to
                    // SubmitAuthorizationCodes.
                    mPendingDevice = authorizationDeviceModels.PendingDevice;
                    FillSmsTokenAuthorizationDevice();
                    GarmeroSnackbar.Build(this)
                           .WithText(authorizationDeviceModels.Message)
                           .Show(true);
                }
                else
                {
                    MobileAlertManager.TrackAction($"{nameof(TokenConfigurationFragment)}", $"{nameof(RequestNewPhone)}  - Error");
                    GarmeroSnackbar.Show(this, response);
                }

                progressDialog.Dismiss();
            });
        }

        private void SubmitAuthorizationCodes()
        {
            // Both codes must pass, and the current-number code is checked first. If it fails, the
            // new-number code is not checked, so only the current-number field gets focus and an
            // error.
            if (!ValidateOldCode() || !ValidateNewCode()) return;

            MobileAlertManager.TrackAction($"{nameof(TokenConfigurationFragment)}", $"{nameof(SubmitAuthorizationCodes)}");

            Activity.RunOnUiThread(async () =>
            {
                var progressDialog = FullScreenCrossLoading.Create(Activity, "Alterando celular\nprincipal");

                // The current number's code is sent first and the new number's code second; the
                // response goes through the shared OnActivationRequestResponse.
                var response = await ApiAuthorizationDeviceActions.AuthorizeDeviceUpdate(mCurrentPhoneCodeText.Text, mNewPhoneCodeText.Text);

                if (response.GetResponse(out AuthorizationDeviceModels authorizationDeviceModels))
                {
                    MobileAlertManager.TrackAction($"{nameof(TokenConfigurationFragment)}", $"{nameof(SubmitAuthorizationCodes)} - Sucesso");
                    OnActivationRequestResponse(authorizationDeviceModels);
                }
                else
                {
                    MobileAlertManager.TrackAction($"{nameof(TokenConfigurationFragment)}", $"{nameof(SubmitAuthorizationCodes)} - Error");
                    GarmeroSnackbar.Show(this, response);
                }

                progressDialog.Dismiss();
            });
        }

        private void ActivateDevice()
        {
            // Only the new-number code is checked, because this path runs when there is a pending
            // device but no active one.
            if (!ValidateNewCode()) return;

            MobileAlertManager.TrackAction($"{nameof(TokenConfigurationFragment)}", $"{nameof(ActivateDevice)}");

            Activity.RunOnUiThread(async () =>
            {
                var progressDialog = FullScreenCrossLoading.Create(Activity, "Ativando celular");

                var response = await ApiAuthorizationDeviceActions.ActivateDevice(mNewPhoneCodeText.Text);

                if (response.GetResponse(out AuthorizationDeviceModels authorizationDeviceModels))
                {
                    MobileAlertManager.TrackAction($"{nameof(TokenConfigurationFragment)}", $"{nameof(ActivateDevice)} - Sucesso");
                    OnActivationRequestResponse(authorizationDeviceModels);
                }
                else
                {
                    MobileAlertManager.TrackAction($"{nameof(TokenConfigurationFragment)}", $"{nameof(ActivateDevice)} - Error");
                    GarmeroSnackbar.Show(this, response);
                }

                progressDialog.Dismiss();
            });
        }

        private void CancelChangeRequest()
        {
            MobileAlertManager.TrackAction($"{nameof(TokenConfigurationFragment)}", $"{nameof(CancelChangeRequest)}");

            Activity.RunOnUiThread(async () =>
            {
                var progressDialog = FullScreenCrossLoading.Create(Activity, "Cancelando troca do\ncelular principal");

                // After a successful cancel, the pending device is cleared locally rather than
                // read from the response, and the redraw returns to the state with only the active
                // device.
                var response = await ApiAuthorizationDeviceActions.CancelCurrentSmsDeviceUpdate();

                if (response.GetResponse(out AuthorizationDeviceModels authorizationDeviceModels))
                {
                    MobileAlertManager.TrackAction($"{nameof(TokenConfigurationFragment)}", $"{nameof(CancelChangeRequest)} - Sucesso");

                    mPendingDevice = null;
                    FillSmsTokenAuthorizationDevice();

                    GarmeroSnackbar.Build(this)
                         .WithText(authorizationDeviceModels.Message)
                         .Show(true);
                }
                else
                {
                    MobileAlertManager.TrackAction($"{nameof(TokenConfigurationFragment)}", $"{nameof(CancelChangeRequest)} - Error");
                    GarmeroSnackbar.Show(this, response);
                }

                progressDialog.TryDismiss();
            });
        }

        private bool ValidateNewPhone()
        {
            // Two checks in order: an empty field, then MobilePhoneValidator on the text as typed,
            // mask included. The first failure focuses the field and writes into the shared error
            // text.
            if (mNewPhoneText.Text.IsNullOrEmpty())
            {
                mNewPhoneText.RequestFocus();
                mNewPhoneText.SetErrorMessage(true);
                ShowErrorMessage(AndroidString.Get(Resource.String.authorization_device_update_new_phone_required_error_message));
                return false;
            }

            if (!MobilePhoneValidator.Validate(mNewPhoneText.Text))
            {
                mNewPhoneText.RequestFocus();
                mNewPhoneText.SetErrorMessage(true);
                ShowErrorMessage(AndroidString.Get(Resource.String.authorization_device_update_new_phone_error_message_invalid, mNewPhoneText.Text));
                return false;
            }

            return true;
        }

        private bool ValidateNewCode()
        {
            if (mNewPhoneCodeText.Text.IsNullOrEmpty())
            {
                mNewPhoneCodeText.RequestFocus();
                mNewPhoneCodeText.SetErrorMessage(true, Resource.String.authorization_device_update_new_phone_token_required_error_message);
                return false;
            }

            // Codes must have at least 6 characters: "12345" is rejected and "123456" passes;
            // longer codes are not rejected here. Errors go on the field itself, not the shared
            // error text.
            if (mNewPhoneCodeText.Text.Length < 6)
            {
                mNewPhoneCodeText.RequestFocus();
                mNewPhoneCodeText.SetErrorMessage(true, Resource.String.authorization_device_update_new_phone_token_length_error_message);
                return false;
            }

            return true;
        }

        private bool ValidateOldCode()
        {
            // Same rules and same error strings as ValidateNewCode, applied to the current
            // number's code field.
            if (mCurrentPhoneCodeText.Text.IsNullOrEmpty())
            {
                mCurrentPhoneCodeText.RequestFocus();
                mCurrentPhoneCodeText.SetErrorMessage(true, Resource.String.authorization_device_update_new_phone_token_required_error_message);
                return false;
            }

            if (mCurrentPhoneCodeText.Text.Length < 6)
            {
                mCurrentPhoneCodeText.RequestFocus();
                mCurrentPhoneCodeText.SetErrorMessage(true, Resource.String.authorization_device_update_new_phone_token_length_error_message);
                return false;
            }

            return true;
        }

        private void ShowErrorMessage(string errorMessage)
        {
            // One shared error text serves both phone validation and failed code attempts, and
            // ResetAuthorizationDeviceLayout hides it again.
            mAuthorizationDeviceErrorText.Text = errorMessage;
            mAuthorizationDeviceErrorText.SetVisible(true);
        }

        private void OnActivationRequestResponse(AuthorizationDeviceModels authorizationDeviceModels)
        {
            MobileAlertManager.TrackAction($"{nameof(TokenConfigurationFragment)}", $"{nameof(OnActivationRequestResponse)}");

            // A rejected code that has not used up the attempts marks both code fields and shows
            // the remaining attempt count. It returns without touching device state, so the user
            // can retry with the same layout.
            if (!authorizationDeviceModels.Authorized && !authorizationDeviceModels.MaxAttemptsExceeded)
            {
                MobileAlertManager.TrackAction($"{nameof(TokenConfigurationFragment)}", $"{nameof(OnActivationRequestResponse)} - Invalid attempted");
                mNewPhoneCodeText.SetErrorMessage(true);
                mCurrentPhoneCodeText.SetErrorMessage(true);
                ShowErrorMessage(AndroidString.Get(Resource.String.authorization_device_update_error_invalid_attempted, authorizationDeviceModels.RemainingAuthorizationAttempts));
                return;
            }

            // An authorized result gets the server message. Exceeding the attempts gets a snackbar
            // that stays until dismissed, plus a full reload. Both outcomes then continue below.
            if (authorizationDeviceModels.Authorized)
            {
                MobileAlertManager.TrackAction($"{nameof(TokenConfigurationFragment)}", $"{nameof(OnActivationRequestResponse)} - Autorizou");
                GarmeroSnackbar.Build(this)
                       .WithText(authorizationDeviceModels.Message)
                       .Show(true);
            }
            else if (authorizationDeviceModels.MaxAttemptsExceeded)
            {
                MobileAlertManager.TrackAction($"{nameof(TokenConfigurationFragment)}", $"{nameof(OnActivationRequestResponse)} - MaxAttemptsExceeded");
                GarmeroSnackbar.Build(this)
                       .WithText(Resource.String.token_configuration_tab_sms_device_locked_informations)
                       .WithLength(GarmeroSnackbarLength.INDEFINITE)
                       .WithActionText(Resource.String.update)
                       .Show(true);

                FetchAll();
            }

            // The devices from the response replace both fields before the redraw. The owning
            // activity is then flagged for an update so other screens refresh.
            mActiveDevice = authorizationDeviceModels.ActiveDevice;
            mPendingDevice = authorizationDeviceModels.PendingDevice;
            FillSmsTokenAuthorizationDevice();

            BaseActivity.SetNecessaryUpdate();
        }

        private void OnPhoneTextChanged(object sender, TextChangedEventArgs e)
        {
            ((TextInputEditText)sender).ApplyPhoneMask(OnPhoneTextChanged, e);
        }

        private void ShowChangeRequestDialog()
        {
            try
            {
                // A token-app device, or an SMS device that cannot act as the SMS token, goes to
                // the device-update request screen. A locked one does so only when a selfie
                // request is allowed; otherwise a dialog explains that full account approval is
                // needed.
                if (mActiveDevice.IsTokenApp || !TokenSmsService.CanUseTokenSmsAsAuthorizationDevice())
                {
                    if (DeviceUpdateRequestService.CanRequestWithSelfie() || !mActiveDevice.Locked)
                    {
                        DeviceUpdateRequestHostActivity.Start(BaseActivity, mActiveDevice);
                    }
                    else
                    {
                        MaterialDialogManager.Create(Context, "Habilitar este celular", "Para habilitar este celular como dispositivo seguro, é necessário ter a conta totalmente aprovada.");
                    }
                }
                else
                {
                    // For a usable SMS device the user is asked whether they hold the current
                    // number. Yes opens the inline code flow, and no sends them to the request
                    // screen.
                    MaterialDialog dialog = MaterialDialogManager.Create(Activity);
                    dialog.SetMessage($"Você está com o número {PhoneMaskViewModel.Mask(mActiveDevice.PhoneNumber)} em mãos?");

                    dialog.SetPositiveButton(Resource.String.yes, SetChangePhoneLayoutVisible);
                    dialog.SetNegativeButton(Resource.String.no_, () =>
                    {
                        dialog.TryDismiss();
                        DeviceUpdateRequestHostActivity.Start(BaseActivity, mActiveDevice);
                    });
                }
            }
            catch (Exception exception)
            {
                // Any exception here is reported with mActiveDevice and Activity. If the fragment
                // is still attached, the screen then reloads from the server.
                MobileAlertManager.Alert(exception, $"{nameof(TokenConfigurationFragment)}.{nameof(ShowChangeRequestDialog)}", MobileAlertManager.ValidateParameters(mActiveDevice, Activity));

                if (Activity != null && IsAdded)
                {
                    mLoadingLayout.StartLoading();
                    FetchAll();
                }
            }
        }

        private void SetChangePhoneLayoutVisible()
        {
            MobileAlertManager.TrackAction($"{nameof(TokenConfigurationFragment)}", $"{nameof(SetChangePhoneLayoutVisible)}");
            // Hides the read-only number and change button in favour of the change layout, which
            // also stops later device and banner redraws.
            mCurrentPhoneDisplayText.SetVisible(false);
            mChangeDeviceButton.SetVisible(false);

            mChangePhoneLayout.SetVisible(true);
        }

        public override void OnUpdateNecessary(Intent data)
        {
            // Restarts the loading state and the full fetch, then passes the update flag on to the
            // activity.
            MobileAlertManager.TrackAction($"{nameof(TokenConfigurationFragment)}.{nameof(OnUpdateNecessary)}", MobileAlertManager.ValidateParameters(mLoadingLayout, BaseActivity, data, Activity));
            mLoadingLayout.StartLoading();
            FetchAll();
            BaseActivity.SetNecessaryUpdate();

            // The extra "tokenAppWasEnabled" adds a snackbar on the activity after a token app was
            // turned on elsewhere.
            if (data.GetBooleanExtra("tokenAppWasEnabled"))
                GarmeroSnackbar.Build(Activity)
                    .WithText(Resource.String.token_configuration_tab_sms_device_warning)
                    .Show(true);
        }
    }
}
