/*
 * Lets the user ask for a password reset email. The address is checked locally first, then
 * ApiUserActions.ForgotPassword is called while a progress dialog shows. On success a toast
 * appears and the screen closes; on failure the server's error message is shown on the field.
 * Typing clears any error shown.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using AndroidX.AppCompat.App;
using AndroidX.CoordinatorLayout.Widget;
using AndroidX.Core.Content;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{

    [Activity(
        Label = "",
        Theme = "@style/MyTheme.NoWindowTranslucentStatus",
        Icon = "@drawable/icon_garmero",
        WindowSoftInputMode = SoftInput.AdjustResize | SoftInput.StateHidden,
        ScreenOrientation = ScreenOrientation.Unspecified)]
    public class ForgotPasswordActivity : BaseCompatActivity
    {
        protected override int LayoutResource => Resource.Layout.activity_forgot_password;

        EditText emailText;
        Button sendButton;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            OverridePendingTransition(Resource.Animation.Nothing, Resource.Animation.Nothing);

            emailText = FindViewById<EditText>(Resource.Id.emailText);
            // Every edit clears the field's error state, so a stale message does not stay while
            // the user corrects the address.
            emailText.TextChanged += EmailTextTextChanged;
            emailText.RequestFocus();

            sendButton = FindViewById<Button>(Resource.Id.sendButton);
            sendButton.Click += SendButtonClick;
        }

        public void EmailTextTextChanged(object sender, TextChangedEventArgs e)
        {
            EditTextUtils.SetErrorMessage(emailText, false);
        }

        /// <summary>
        /// An async void event handler. An invalid address returns before the progress dialog is
        /// created, so there is nothing to dismiss on that path.
        /// </summary>
        public async void SendButtonClick(object sender, EventArgs e)
        {
            if (!EmailValidator.Validate(emailText.Text))
            {
                EditTextUtils.SetErrorMessage(emailText, true, "Email inválido");
                return;
            }

            GarmeroProgressDialog progressDialog = GarmeroProgressDialog.Create(this);

            var generic = await ApiUserActions.ForgotPassword(emailText.Text);
            if (generic.ResponseRequest)
            {
                CustomToast.Create(GetString(Resource.String.text_send_email_success), ToastLength.Long);
                this.Finish();
                this.OverridePendingTransition(Resource.Animation.cancel_activity_close, Resource.Animation.cancel_activity_close);

            }
            else
            {
                // On failure the screen stays open and the field shows the ErrorMessage from the
                // response.
                EditTextUtils.SetErrorMessage(emailText, true, generic.ErrorMessage);
            }
            
            // The dialog is dismissed in both branches, after Finish on the success path.
            DialogUtils.TryDismiss(progressDialog);
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            // Applied after base.OnBackPressed so the closing animation matches the one used after
            // a successful send.
            OverridePendingTransition(Resource.Animation.cancel_activity_close, Resource.Animation.cancel_activity_close);
        }

        /// <summary>
        /// Static helper so any activity can open this screen without building the Intent itself.
        /// </summary>
        public static void Start(Activity activity)
        {
            Intent acitivity = new Intent(activity, typeof(ForgotPasswordActivity));
            activity.StartActivity(acitivity);
        }
    }
}
