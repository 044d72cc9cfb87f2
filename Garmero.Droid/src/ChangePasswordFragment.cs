/*
 * Lets the user change the account password and turn fingerprint sign-in on or off. OnCreateView
 * wires up the three password fields, the submit button and the fingerprint switch. Editing a
 * field clears its error, and focusing the repeat field checks the new password early. Submitting
 * runs ValidateFields, which stops at the first field that fails, then awaits
 * ApiUserActions.ChangePassword behind a progress dialog. The switch writes
 * UserSharedSettings.AuthenticationWithFingerprintEnabled, and SetFingerprintSwitchChecked changes
 * the switch from code without running its handler.
 */
using System;
using System.Linq;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Android.Views;
using Garmero.Core;
using Garmero.Droid.Utils;
using Garmero.Core.Services;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Managers.Fingerprint;
using Garmero.Droid.Utils.Fingerprint;
using Garmero.Droid.Utils.Views;
using Android.Text.Method;
using AndroidX.CoordinatorLayout.Widget;
using Garmero.Core.Managers.Segment.Trackers;
using Button = Android.Widget.Button;

namespace Garmero.Droid
{
	public class ChangePasswordFragment : BaseFragment
    {
        AppCompatEditText mCurrentPasswordText;
        AppCompatEditText mNewPasswordText;
        AppCompatEditText mRepeatNewPasswordText;
        /// <summary>
        /// Its state mirrors UserSharedSettings.AuthenticationWithFingerprintEnabled, and it is
        /// made visible only when reauthentication applies and fingerprint can be used.
        /// </summary>
        SwitchCompat mFingerprintSwitch;
        protected override int LayoutResource { get { return Resource.Layout.changePasswordLayout; } }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            SetToolbarTitle(Resource.String.change_password);

            mCurrentPasswordText = view.FindViewById<AppCompatEditText>(Resource.Id.currentPasswordText);
            mNewPasswordText = view.FindViewById<AppCompatEditText>(Resource.Id.newPasswordText);
            mRepeatNewPasswordText = view.FindViewById<AppCompatEditText>(Resource.Id.repeatNewPasswordText);

            ViewFinderUtils.FindViewById<Button>(view, Resource.Id.changePasswordButton, new SafeOnClickListener(() => {
                ChangePassword();
            }));

            // Each edit clears that field's own error, so a message left by validation goes away
            // as soon as the user starts correcting it.
            mCurrentPasswordText.TextChanged += TextChanged;
            mNewPasswordText.TextChanged += TextChanged;
            mRepeatNewPasswordText.TextChanged += TextChanged;
            // Moving into the repeat field checks the new password, so a too-short or digitless
            // password is flagged before submitting.
            mRepeatNewPasswordText.FocusChange += OnFocusChanged;

            mFingerprintSwitch = view.FindViewById<SwitchCompat>(Resource.Id.fingerprintSwitch);
            mFingerprintSwitch.CheckedChange += OnFingerprintSwitchCheckChanged;
            
            // Both conditions must hold to show the switch's parent; otherwise its visibility is
            // left as the layout defines it.
            if (AccountSecurityService.ShouldRequestReauthentication() && FingerprintUtils.CanUseFingerprint())
            {
                ViewVisibilityUtils.SetParentVisible(mFingerprintSwitch, true);
                // Going through the helper keeps the initial value from running the handler, which
                // would otherwise track an activation and show a snackbar each time the screen
                // opens.
                SetFingerprintSwitchChecked(UserSharedSettings.AuthenticationWithFingerprintEnabled);
			}

            return view;
        }

        /// <summary>
        /// Enabling is accepted at once, but disabling needs a successful fingerprint prompt. It is
        /// async void because it is an event handler.
        /// </summary>
        private async void OnFingerprintSwitchCheckChanged(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (e.IsChecked)
            {
                UserSharedSettings.AuthenticationWithFingerprintEnabled = true;
                FingerprintTracker.FingerprintActivatedFromPasswordScreen();

                GarmeroSnackbar.Build(this).WithText("Acesso com digital habilitado com sucesso").Show(true);
            }
            else
            {
                // By the time this runs the switch already shows unchecked, while the stored
                // setting is still true.
                FingerprintManager m_FingerprintManager = new FingerprintManager(BaseActivity, "Confirme sua digital");
                var success = await m_FingerprintManager.Authenticate();
                
                if (success)
                {
                    FingerprintTracker.FingerprintDeactivatedFromPasswordScreen();

                    UserSharedSettings.AuthenticationWithFingerprintEnabled = false;

                    GarmeroSnackbar.Build(this).WithText("Acesso com digital desabilitado com sucesso").Show(true);
                }
                else
                {
                    // When Authenticate returns false, the switch is put back to checked without
                    // re-entering this handler, and the setting stays true.
                    SetFingerprintSwitchChecked(true);
                }
            }
        }

        /// <summary>
        /// The handler is removed while Checked is set and then re-added. Setting Checked to true
        /// would otherwise run the enable path, and setting it to false would open a fingerprint
        /// prompt.
        /// </summary>
        private void SetFingerprintSwitchChecked(bool @checked)
        {
            mFingerprintSwitch.CheckedChange -= OnFingerprintSwitchCheckChanged;
            mFingerprintSwitch.Checked = @checked;
            mFingerprintSwitch.CheckedChange += OnFingerprintSwitchCheckChanged;
        }

        private void ChangePassword()
        {
            if (!ValidateFields())
            {
                return;
            }

            // The dialog is created before the awaited request and dismissed after whichever
            // outcome branch runs.
            Activity.RunOnUiThread(async () =>{
                
                GarmeroProgressDialog progressDialog = GarmeroProgressDialog.Create(this, Resource.String.loading_axis);

                ApiGenericRequest objApiGenericRequest = await ApiUserActions.ChangePassword(mCurrentPasswordText.Text, mNewPasswordText.Text, mRepeatNewPasswordText.Text);

                // There are three outcomes: success, a wrong current password reported on its
                // field, and any other failure shown as a long toast with the server's message.
                if (objApiGenericRequest.ResponseRequest)
                {
                    // The saved Firebase token is cleared, and a token refresh is awaited before
                    // the success message from the response is shown.
                    UserSharedSettings.LastFirebaseTokenSaved = null;
                    await FirebaseCore.RefreshFirebaseTokenIfNecessary();
                    CustomToast.Create(((ChangePasswordModel)objApiGenericRequest.ResponsePost).Message);
                }
                else if (objApiGenericRequest.ErrorCode == "password.incorrect.current")
                {
                    // This specific server error code is reported inline on the current-password
                    // field instead of as a toast.
                    mCurrentPasswordText.RequestFocus();
                    mCurrentPasswordText.SetErrorMessage(true, Resource.String.field_change_password_wrong_password);
                }
                else
                {
                    CustomToast.Create(objApiGenericRequest.ErrorMessage, ToastLength.Long);
                }
                
                DialogUtils.TryDismiss(progressDialog);
                
            });
            
        }

        /// <summary>
        /// The fields are checked in screen order and the method returns at the first failure. Only
        /// one field gets an error and focus per attempt, and later fields are not checked.
        /// </summary>
        private bool ValidateFields()
        {
            if (!ValidateCurrentPassword())
            {
                mCurrentPasswordText.RequestFocus();
                return false;
            }
            if (!ValidateNewPassword())
            {
                mNewPasswordText.RequestFocus();
                return false;
            }
            if (!ValidateRePassword())
            {
                mRepeatNewPasswordText.RequestFocus();
                return false;
            }
            return true;
        }

        void OnFocusChanged(object sender, View.FocusChangeEventArgs e)
        {
            if ((sender == mRepeatNewPasswordText) && e.HasFocus)
            {
                // The result is ignored; only the error shown on the new-password field matters
                // here.
                ValidateNewPassword();
            }
        }

        void TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (sender == mCurrentPasswordText)
            {
                mCurrentPasswordText.SetErrorMessage(false);
            }
            if (sender == mNewPasswordText)
            {
                mNewPasswordText.SetErrorMessage(false);
            }
            if (sender == mRepeatNewPasswordText)
            {
                mRepeatNewPasswordText.SetErrorMessage(false);
            }
        }

        private bool ValidateCurrentPassword()
        {
            if (string.IsNullOrEmpty(mCurrentPasswordText.Text))
            {
                mCurrentPasswordText.SetErrorMessage(true, Resource.String.invalid_password_message);
                return false;
            }

            return true;
        }

        private bool ValidateRePassword()
        {
            // This is an exact string comparison. ValidateFields reaches it only after the new
            // password has passed its own checks, so an empty repeat field fails here.
            if (mNewPasswordText.Text != mRepeatNewPasswordText.Text)
            {
                mRepeatNewPasswordText.SetErrorMessage(true, Resource.String.register_error_password_not_equal);
                return false;
            }

            return true;
        }

        private bool ValidateNewPassword()
        {
            if (string.IsNullOrEmpty(mNewPasswordText.Text))
            {
                mNewPasswordText.SetErrorMessage(true, Resource.String.invalid_new_password_message);
                return false;
            }

            // The password must have at least one char.IsNumber character and be 8 to 128
            // characters long, inclusive. For example, "abcdefg1" passes, while "abcdefgh" (no
            // digit) and "abc1" (4 characters) both fail with the same min-length message.
            // char.IsNumber also accepts non-ASCII numeric characters.
            if (mNewPasswordText.Text.Any(char.IsNumber) && mNewPasswordText.Text.Length >= 8 && mNewPasswordText.Text.Length <= 128)
            {
                return true;
            }
            else
            {
                mNewPasswordText.SetErrorMessage(true, Resource.String.error_password_minlength);
                return false;
            }
        }
    }
}
