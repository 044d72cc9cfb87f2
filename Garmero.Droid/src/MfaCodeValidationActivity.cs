/*
 * Asks for the second-factor code of a log-in that is waiting for one. Start saves the caller's
 * callback in a static field and passes the MFA info through the intent, and OnCreate reads that
 * info back to word the instructions. Validate sends the trimmed code to
 * ApiUserActions.AuthorizeMfa. On success it closes the screen and gives the returned log-in to
 * the callback; a back or home press clears the callback so it is never run.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.SnackBar;

namespace Garmero.Droid
{
    /// <summary>
    /// Second factor of the log-in: the user types the code sent by SMS (or shown by the
    /// authenticator app), and the validated log-in goes back to the caller's callback.
    /// </summary>
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class MfaCodeValidationActivity : BaseCompatActivity
    {
        /// <summary>
        /// Request code that Start passes to StartActivityForResult.
        /// </summary>
        public const int REQUEST_CODE = 0x0AF4;

        /// <summary>
        /// A callback cannot travel in the intent, so the one given to Start waits here.
        /// </summary>
        private static Action<LoginRegisterModel> sOnValidated;

        protected override int LayoutResource => Resource.Layout.mfa_code_validation_activity;

        private MfaInfoModel mMfaInfoModel;
        private EditText mCodeEditText;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ActivityUtils.OpenFromTheLeft(this);
            SetToolbarTitle("Verificação em duas etapas");

            // Read from the intent that Start filled.
            mMfaInfoModel = IntentUtils.GetModel<MfaInfoModel>(Intent);

            // Only the SMS type shows the masked phone number; every other type points the user to
            // the authenticator app.
            FindViewById<TextView>(Resource.Id.instruction_view_text).Text = mMfaInfoModel.MfaType == MfaType.SMS
                ? $"Informe o código enviado para o número {PhoneMaskViewModel.Mask(mMfaInfoModel.MobilePhone)}."
                : "Informe o código do seu aplicativo autenticador.";

            mCodeEditText = FindViewById<EditText>(Resource.Id.code_edit_text);

            var confirmButton = FindViewById<GarmeroButton>(Resource.Id.confirm_code_button);
            confirmButton.SetText(Resource.String.mfa_authenticator_app_action_complete_authentication);
            confirmButton.SetOnClickListener(Validate);
        }

        private void Validate()
        {
            Keyboard.Hide();

            // Surrounding blanks are dropped, so a code made only of spaces counts as empty and no
            // request is sent.
            var code = mCodeEditText.Text?.Trim();
            if (string.IsNullOrEmpty(code))
            {
                EditTextUtils.SetErrorMessage(mCodeEditText, true, "Informe o código.");
                return;
            }

            GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
            {
                // The loading overlay stays until the server answers, so the code cannot be sent
                // twice while the request runs.
                var loading = FullScreenCrossLoading.Create(this, "Validando código");
                var response = await ApiUserActions.AuthorizeMfa(mMfaInfoModel.Id, code);
                loading.Dismiss();

                if (response.GetResponse(out LoginRegisterModel loginRegisterModel))
                {
                    // The callback is taken and the static field cleared before anything runs, so
                    // it fires at most once and the static field stops pointing at the caller.
                    var onValidated = sOnValidated;
                    sOnValidated = null;

                    // The screen closes first, so the callback runs with the caller back on top.
                    ActivityUtils.CloseActivityToRight(this);
                    onValidated?.Invoke(loginRegisterModel);
                    return;
                }

                // On failure the screen stays open with the typed code, and the user can try
                // again.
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
            // Dropping the callback means an abandoned validation never reports a log-in.
            sOnValidated = null;
            ActivityUtils.CloseActivityToRight(this);
        }

        public static void Start(BaseCompatActivity activity, MfaInfoModel mfaInfoModel, Action<LoginRegisterModel> onValidated)
        {
            // Only one callback waits at a time; starting this screen again replaces one left from
            // an earlier start.
            sOnValidated = onValidated;

            var intent = new Intent(activity, typeof(MfaCodeValidationActivity));
            IntentUtils.PutModel(intent, mfaInfoModel);
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
