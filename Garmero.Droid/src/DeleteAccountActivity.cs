/*
 * Lets the user delete their account. The continue button stays disabled until all three
 * confirmation checkboxes are ticked, and tapping it opens a confirmation dialog whose positive
 * button runs DeleteAccount. DeleteAccount sends the typed reason to the disable-account API. On
 * success it authorizes the returned critical action through TokenAppService on a secure device.
 * Otherwise it hands off to DeleteAccountAuthorizationActivity, using the AuthorizationDeviceModel
 * that Start stored in the launching intent.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Models.CriticalAction.Authorization;
using Garmero.Core.Models.CriticalAction.Authorization.Device.Models;
using Garmero.Droid.Components.Dialogs;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Utils;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.Authorization.Activities;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class DeleteAccountActivity : BaseCompatActivity
    {
        /// <summary>
        /// Start launches this screen for a result with this code, so callers can match it in their
        /// result handling.
        /// </summary>
        public static int REQUEST_CODE = 446;

        CheckBox? mCheckOne;
        CheckBox? mCheckTwo;
        CheckBox? mCheckThree;

        GarmeroButton? mContinueButton;
        EditText? mExcludeReasonText;

        protected override int LayoutResource => Resource.Layout.deleteAccountActivity;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetToolbarTitle(Resource.String.excludeAccount);

            OverridePendingTransition(Resource.Animation.anim_enter_from_right, Resource.Animation.anim_exit_from_left);

            // Each checkbox gets OnCheckChanged as its handler, so every toggle re-evaluates
            // whether the continue button may be enabled.
            mCheckOne = FindViewById(Resource.Id.checkbox1, OnCheckChanged);
            mCheckTwo = FindViewById(Resource.Id.checkbox2, OnCheckChanged);
            mCheckThree = FindViewById(Resource.Id.checkbox3, OnCheckChanged);
            mContinueButton = FindViewById<GarmeroButton>(Resource.Id.continueButton);
            mExcludeReasonText = FindViewById<EditText>(Resource.Id.excludeReasonText);

            ViewUtils.SetEnabled(mContinueButton, false);

            mContinueButton.OnClick = () => {
                var materialDialog = MaterialDialogManager.Create(this, Resource.String.excludeAccount);
                materialDialog.SetNegativeButton(Resource.String.cancel);
                materialDialog.SetPositiveButton(Resource.String.excludeAccount, DeleteAccount);

                // The dialog body is inflated without a parent. Its authorization info text closes
                // the dialog and opens FragmentViewActivity on the configurations tab instead of
                // proceeding with deletion.
                var contentView = LayoutInflater.Inflate(Resource.Layout.deleteAccountAutorizationDialogFragment, null);
                contentView.FindViewById<Components.TextViews.CustomTextView>(Resource.Id.authorizationInfoText)
                    .SetOnClickListener(new SafeOnClickListener(() => {
                        DialogUtils.TryDismiss(materialDialog);
                        FragmentViewActivity.Start(this, SideBarTabId.CONFIGURATIONS, -1);
                }));

                materialDialog.SetContentView(contentView);
            };
        }

        void DeleteAccount()
        {
            // The async lambda runs on the UI thread, so the progress dialog, snackbar and dialogs
            // below are created there and each await resumes in that context.
            RunOnUiThread(async () =>
            {
                var progressDialog = GarmeroProgressDialog.Create(this);

                var request = await ApiAccountActions.DisableAccount(mExcludeReasonText.Text);
                // GetResponse reports success and hands back the CriticalActionModel the server
                // returned for the disable request.
                if(request.GetResponse(out CriticalActionModel? criticalActionModel))
                {
                    if (TokenAppService.IsSecureDevice())
                    {
                        // progressDialog.SetMessage is passed in so the authorization step can
                        // update the visible progress text. The farewell dialog appears only when
                        // authorization succeeds; a failed authorization just falls through.
                        var authorizationTokenValid = await TokenAppService.TryAuthorizeOperation(criticalActionModel, progressDialog.SetMessage);
                        if (authorizationTokenValid)
                        {
                            DeleteAccountFarewallDialogFragment.Start(this);
                        }
                    }
                    else
                    {
                        // The device model is read back from the extra that Start put into the
                        // intent, so this branch depends on the activity having been opened
                        // through Start.
                        DeleteAccountAuthorizationActivity.Start(this, Intent.GetModel<AuthorizationDeviceModel>(), criticalActionModel);
                    }

                    // Runs after any successful API response, whichever authorization branch was
                    // taken and whether or not authorization succeeded.
                    SetNecessaryUpdate();
                }
                else
                {
                    // On an API failure, an indefinite snackbar shows the server's error message
                    // with a try-again label.
                    GarmeroSnackbar.Build(this)
                        .WithLength(GarmeroSnackbarLength.INDEFINITE)
                        .WithActionText(Resource.String.tryAgain)
                        .WithText(request.ErrorMessage)
                        .Show(true);
                }

                // Reached on both the success and the failure path, so the progress dialog is
                // dismissed once the request has been handled.
                DialogUtils.TryDismiss(progressDialog);
            });
        }

        void OnCheckChanged(object? sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // Any unchecked box disables the button again. For example, ticking boxes one and two
            // leaves it disabled until box three is ticked.
            ViewUtils.SetEnabled(mContinueButton, mCheckOne.Checked && mCheckTwo.Checked && mCheckThree.Checked);
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            OnBackPressed();
        }

        /// <summary>
        /// Leaving animates out to the right, mirroring the enter-from-right transition set in
        /// OnCreate.
        /// </summary>
        public override void OnBackPressed() => this.CloseActivityToRight();

        public override void OnNecessaryUpdate()
        {
            base.OnNecessaryUpdate();
            SetNecessaryUpdate();
        }

        public static void Start(Activity activity, AuthorizationDeviceModel authorizationDeviceModel)
        {
            Intent? intent = new Intent(activity, typeof(DeleteAccountActivity));
            intent.PutModel(authorizationDeviceModel);
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
