/*
 * Runs email, Google and Facebook sign-in or sign-up for an activity and turns a successful server
 * response into a saved session. Each entry point first checks the network and shows a toast when
 * it is down. The email paths await UserActions, while Google and Facebook hand their results back
 * through callbacks. Successful responses meet in OnSuccessful, which may detour through MFA
 * validation, then stores the user with SaveUserData, records tracking events and reports through
 * OnFinish. If the response has no modules, nothing is saved and the user is sent back to a fresh
 * login screen.
 */
using Android.App;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Core.Managers.Segment;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Views.Authentication.Login.Activities;
using Garmero.Droid.Views.Authentication.Login.Facebook;
using Garmero.Droid.Views.Authentication.Login.Google;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace Garmero.Droid.Views.Authentication.Utils
{
    public class LoginRegisterUtils
    {
        private readonly BaseCompatActivity mActivity;
        private readonly Action<bool, LoginRegisterMethodEnum> OnFinish;

        /// <summary>
        /// Casts to BaseCompatActivity, so the activity must derive from it or an
        /// InvalidCastException is thrown; no completion callback is attached.
        /// </summary>
        public LoginRegisterUtils(Activity activity) : this((BaseCompatActivity)activity, null)
        {
        }

        /// <summary>
        /// Read only by Register, where it decides whether UserActions shows a progress dialog
        /// during the request.
        /// </summary>
        public bool ShowProgressDialog { get; set; } = true;

        public LoginRegisterUtils(BaseCompatActivity activity, Action<bool, LoginRegisterMethodEnum> onFinish)
        {
            mActivity = activity;
            // Wrapping the caller's callback lets every path call OnFinish without a null check,
            // even when built through the single-argument constructor.
            OnFinish = (success, method) => onFinish?.Invoke(success, method);
        }

        /// <summary>
        /// Returns true whenever the server returned a model, but OnSuccessful can still report
        /// failure to OnFinish afterwards, for example when modules are missing.
        /// </summary>
        public async Task<bool> Register(string email, string password)
        {
            if (!ConnectionUtils.IsNetworkAvailable())
            {
                CustomToast.Create(Resource.String.error_network_connection);
                // The offline path does not call OnFinish; only the toast tells the user.
                return false;
            }

            var userActions = new UserActions(mActivity);
            var loginRegisterModel = await userActions.Register(email, password, ShowProgressDialog);

            if (loginRegisterModel.IsNotNull())
            {
                // false marks this success as a registration for tracking.
                OnSuccessful(loginRegisterModel, LoginRegisterMethodEnum.EMAIL, false);
                return true;
            }
            else
            {
                OnFinish(false, LoginRegisterMethodEnum.EMAIL);
                return false;
            }
        }

        /// <summary>
        /// async void, so callers cannot await it and learn the outcome only through OnFinish.
        /// </summary>
        public async void Login(string email, string password)
        {
            if (!ConnectionUtils.IsNetworkAvailable())
            {
                CustomToast.Create(Resource.String.error_network_connection);
                return;
            }

            var userActions = new UserActions(mActivity);
            var loginRegisterModel = await userActions.Login(email, password);

            if (loginRegisterModel.IsNotNull())
            {
                OnSuccessful(loginRegisterModel, LoginRegisterMethodEnum.EMAIL, true);
            }
            else
            {
                OnFinish(false, LoginRegisterMethodEnum.EMAIL);
            }
        }

        public void GoogleRequest()
        {
            if (!ConnectionUtils.IsNetworkAvailable())
            {
                CustomToast.Create(Resource.String.error_network_connection);
                return;
            }

            var googleActions = new GoogleActions(mActivity)
            {
                OnLoginRegisterSuccessAction = (loginRegisterModel) =>
                {
                    // A first Google sign-in is treated as a registration (isLogin false), and any
                    // later one as a login.
                    OnSuccessful(loginRegisterModel, LoginRegisterMethodEnum.GOOGLE, !loginRegisterModel.GoogleFirstLogin);
                },

                OnLoginRegisterFailAction = () =>
                {
                    OnFinish(false, LoginRegisterMethodEnum.GOOGLE);
                }
            };
            googleActions.Request();
        }

        public void FacebookRequest()
        {
            if (!ConnectionUtils.IsNetworkAvailable())
            {
                CustomToast.Create(Resource.String.error_network_connection);
                return;
            }

            var facebookActions = new FacebookActions(mActivity)
            {
                OnLoginRegisterSuccessAction = (loginRegisterModel) =>
                {
                    // Same rule as Google: the first Facebook sign-in is tracked as a
                    // registration.
                    OnSuccessful(loginRegisterModel, LoginRegisterMethodEnum.FACEBOOK, !loginRegisterModel.FacebookFirstLogin);
                }
            };
            facebookActions.Request();
        }

        /// <summary>
        /// Order matters: MFA is resolved before anything is saved, an empty ApiKey stops the flow,
        /// tracking runs before the save result is checked, and only then does OnFinish receive the
        /// outcome.
        /// </summary>
        private void OnSuccessful(LoginRegisterModel loginRegisterModel, LoginRegisterMethodEnum registerMethodEnum, bool isLogin)
        {
            if (loginRegisterModel.MfaInfo.IsNotNull())
            {
                // For an unsupported MFA type the flow stops with a snackbar, and OnFinish is not
                // invoked.
                if (!MfaService.IsMfaTypeSupported(loginRegisterModel.MfaInfo.MfaType))
                {
                    GarmeroSnackbar.Build(mActivity)
                    .WithText("No momento o aplicativo não suporta o tipo de MFA vinculado a essa conta.")
                    .Show(true);
                    return;
                }

                // The validation screen hands back a fresh model, and re-entering with the same
                // method and isLogin treats it like the original response, including another MFA
                // check.
                MfaCodeValidationActivity.Start(mActivity, loginRegisterModel.MfaInfo, mfaLoginRegisterModel =>
                {
                    OnSuccessful(mfaLoginRegisterModel, registerMethodEnum, isLogin);
                });
                return;
            }

            if (loginRegisterModel.ApiKey.IsNullOrEmpty())
            {
                GarmeroSnackbar.Build(mActivity).WithText("Ocorreu um erro não esperado").Show(true);
                // The whole model is serialized into the alert so the failing response can be
                // inspected.
                MobileAlertManager.Alert(nameof(LoginRegisterUtils) + "." + nameof(SaveUserData), "ApiKey nula -> " + JsonConvert.SerializeObject(loginRegisterModel));
                return;
            }

            var userDataSaved = SaveUserData(loginRegisterModel);

            if (isLogin)
            {
                MobileAlertManager.TrackAction(nameof(LoginRegisterUtils), "Logou");
                AppTracker.Login(registerMethodEnum, loginRegisterModel.UserEmail);
            }
            else
            {
                MobileAlertManager.TrackAction(nameof(LoginRegisterUtils), "Registrou");
                FirebaseCore.TrackAccountCreated();
                AppTracker.Register(registerMethodEnum, loginRegisterModel.UserEmail);
            }

            // Here login or registration has already been tracked, yet the user is asked to log in
            // again and OnFinish reports failure.
            if (!userDataSaved)
            {
                ShowModuleConflictDialog();
                OnFinish(false, registerMethodEnum);
            }
            else
            {
                SegmentManager.OnLoginOrRegister(registerMethodEnum);
                OnFinish(true, registerMethodEnum);
            }
        }

        /// <summary>
        /// Writes nothing when FormattedModules is null or empty; otherwise it stores the current
        /// user, modules, A/B tests and last login date, and switches fingerprint authentication
        /// off for the new session.
        /// </summary>
        private bool SaveUserData(LoginRegisterModel loginRegisterModel)
        {
            if (loginRegisterModel.FormattedModules.IsNullOrEmpty())
            {
                MobileAlertManager.Alert(nameof(LoginRegisterUtils) + "." + nameof(SaveUserData) + "()", "Modules null or empty");
                return false;
            }

            AppSharedSettings.CurrentUser = CurrentUserModel.Create(loginRegisterModel);
            UserSharedSettings.AuthenticationWithFingerprintEnabled = false;

            MobileAlertManager.TrackAction(nameof(LoginRegisterUtils) + "." + nameof(SaveUserData), $"Salvou CurrentUser -> {AppSharedSettings.CurrentUser.IsNotNull()}");

            UserSharedSettings.Modules = loginRegisterModel.FormattedModules;
            UserSharedSettings.AbTests = loginRegisterModel.AbTests;

            UserSharedSettings.LastLoginDate = DateFormat.GetDateWithTime();
            return true;
        }

        private void ShowModuleConflictDialog()
        {
            // Pressing OK clears stored user data, opens LoginActivity, finishes the current
            // activity and plays a fade transition.
            MaterialDialogManager.Create(mActivity, "", "Por favor faça login novamente")
            .SetPositiveButton(Resource.String.ok, (sender, e) =>
            {
                MobileAlertManager.TrackAction(nameof(LoginRegisterUtils) + "." + nameof(ShowModuleConflictDialog), "Conflito de modulos");

                GarmeroAndroid.ClearUserData();

                var intent = new Android.Content.Intent(mActivity, typeof(LoginActivity));
                mActivity.StartActivity(intent);
                mActivity.Finish();
                mActivity.OverridePendingTransition(Resource.Animation.abc_fade_in, Resource.Animation.abc_fade_out);
            });
        }
    }
}
