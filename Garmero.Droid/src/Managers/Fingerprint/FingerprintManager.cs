/*
 * Runs a fingerprint check through FingerprintManagerCompat behind a full-screen dialog and
 * returns the outcome as the Task<bool> of Authenticate. The class is at once the authentication
 * callback, the dialog's key listener and the cancel listener of a single CancellationSignal
 * created in the constructor. A success sets the result to true and then dismisses. The back key,
 * the cancel button, an outside tap, a non-lockout error and a failed dialog build all cancel the
 * signal, and OnCancel then completes a still pending result with false. A lockout error shows a
 * warning and schedules a fresh authentication after 30 seconds.
 */
using System;
using AndroidX.Core.Hardware.Fingerprint;
using System.Threading.Tasks;
using AndroidX.Core.OS;
using AndroidX.AppCompat.App;
using Android.App;
using Android.Views;
using Garmero.Core;
using Android.Graphics.Drawables;
using Garmero.Droid.Components.ImageViews;
using Garmero.Core.Managers;
using Garmero.Droid.Utils.Fingerprint;
using Android.OS;
using Android.Content;
using Android.Runtime;
using Humanizer;
using Android.Text;
using Android.Text.Style;
using Android.Graphics;
using Android.Animation;
using AndroidX.Interpolator.View.Animation;
using Android.Widget;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils.Views;
using Java.Lang;

namespace Garmero.Droid.Managers.Fingerprint
{
    public partial class FingerprintManager : FingerprintManagerCompat.AuthenticationCallback, IDialogInterfaceOnKeyListener, CancellationSignal.IOnCancelListener
    {
        private readonly FingerprintManagerCompat mFingerprintManager;
        private readonly CancellationSignal mCancellationSignal;
        private readonly AppCompatActivity mAppCompatActivity;
        /// <summary>
        /// Created anew by each Authenticate call and completed by OnAuthenticationSucceeded or
        /// OnCancel.
        /// </summary>
        private SafeTaskCompletionSource<bool> mAuthResult;
        private Dialog mDialog;
        private View mContentView;
        private TextView mInfoText;
        private CustomImageView mFingerprintImageView;
        private CancellableTask mRequestFingerprintTask;

        /// <summary>
        /// Title and CancelTitle are read when BuildContentView runs, so they must be set before
        /// Authenticate.
        /// </summary>
        public string Title;
        public string CancelTitle { get; set; }

        public FingerprintManager(AppCompatActivity appCompatActivity, string title)
        {
            MobileAlertManager.TrackAction(nameof(FingerprintManager), "Contrutor");
            mAppCompatActivity = appCompatActivity;
            mFingerprintManager = FingerprintManagerCompat.From(appCompatActivity);
            mCancellationSignal = new CancellationSignal();
            // Because this instance is registered, any Cancel call, from DismissDialog or from
            // Authenticate, ends in OnCancel.
            mCancellationSignal.SetOnCancelListener(this);
            Title = title;
        }

        public override void OnAuthenticationError(int errMsgId, ICharSequence errString)
        {
            base.OnAuthenticationError(errMsgId, errString);
            MobileAlertManager.TrackAction(nameof(FingerprintManager), $"{nameof(OnAuthenticationError)}: {errString.ToString()}");

            // GetHashCode of an int-based enum returns its numeric value, so this matches the
            // lockout error code.
            if (errMsgId == Android.Hardware.Fingerprints.FingerprintState.ErrorLockout.GetHashCode())
            {
                mInfoText.Text = "Digital não reconhecida. Aguarde 30 segundos para entrar com a digital novamente.";
                mInfoText.SetTextColor(ColorUtils.WARNING);
                mFingerprintImageView.SetImageResource(Resource.Drawable.ic_fingerprint_locked);
                mFingerprintImageView.SetTintColor(ColorUtils.WARNING);
                // Cancelling the previous task keeps a repeated lockout from scheduling two
                // retries.
                mRequestFingerprintTask?.Cancel();
                mRequestFingerprintTask = CancellableTask.Create(() =>
                {
                    // The retry runs only if nothing has dismissed the dialog in the meantime and
                    // fingerprint use is still possible. Authenticate and the view updates run on
                    // the UI thread with a new CryptoObject.
                    if (!mCancellationSignal.IsCanceled && FingerprintUtils.CanUseFingerprint())
                    {
                        mAppCompatActivity.RunOnUiThread(() =>
                        {
                            mFingerprintManager.Authenticate(new CryptoObjectHelper().BuildCryptoObject(), 0, mCancellationSignal, this, null);
                            mInfoText.SetTextColor(ColorUtils.BLACK_54);
                            mInfoText.Text = "Toque no sensor de impressão digital.";
                            mFingerprintImageView.SetImageResource(Resource.Drawable.ic_fingerprint);
                            mFingerprintImageView.SetTintColor(ColorUtils.BLACK_54);
                        });
                    }
                }, TimeSpan.FromSeconds(30));
            }
            else
            {
                // Any other error closes the dialog, and through OnCancel the pending result
                // becomes false.
                DismissDialog();
            }
        }

        public override void OnAuthenticationHelp(int helpMsgId, ICharSequence helpString)
        {
            base.OnAuthenticationHelp(helpMsgId, helpString);
            MobileAlertManager.TrackAction(nameof(FingerprintManager), $"{nameof(OnAuthenticationHelp)}: {helpString.ToString()}");
            var stringValue = helpString.ToString();
            // Blank help strings are ignored, leaving the current message in place.
            if (!stringValue.IsNullOrWhiteSpace())
            {
                mInfoText.Text = stringValue;
                mInfoText.SetTextColor(ColorUtils.BLACK_54);
                mFingerprintImageView.SetTintColor(ColorUtils.BLACK_54);
            }
        }

        /// <summary>
        /// A finger that did not match only updates the message. The sensor session stays open for
        /// another try.
        /// </summary>
        public override void OnAuthenticationFailed()
        {
            base.OnAuthenticationFailed();
            MobileAlertManager.TrackAction(nameof(FingerprintManager), $"{nameof(OnAuthenticationFailed)}");
            mInfoText.Text = "Digital não reconhecida, tente novamente.";
            mInfoText.SetTextColor(ColorUtils.WARNING);
            mFingerprintImageView.SetTintColor(ColorUtils.WARNING);
        }

        public override void OnAuthenticationSucceeded(FingerprintManagerCompat.AuthenticationResult result)
        {
            base.OnAuthenticationSucceeded(result);
            MobileAlertManager.TrackAction(nameof(FingerprintManager), $"{nameof(OnAuthenticationSucceeded)}");
            // This must come before DismissDialog, because the cancel it triggers reaches OnCancel
            // and the order decides which value wins.
            mAuthResult.SetResult(true);
            DismissDialog();
        }

        public bool OnKey(IDialogInterface dialog, [GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            MobileAlertManager.TrackAction(nameof(FingerprintManager), $"{nameof(OnKey)} Action:{e?.Action} Keycode: {keyCode}");
            if (keyCode == Keycode.Back)
            {
                DismissDialog();
            }
            // Returning true consumes every key, so the dialog's default key handling never runs.
            // Back arrives here on both key down and key up, and the IsCanceled check plus
            // TryDismiss make the second call a no-op.
            return true;
        }

        public async Task<bool> Authenticate()
        {
            MobileAlertManager.TrackAction(nameof(FingerprintManager), $"{nameof(Authenticate)}");
            // Without usable fingerprint support the method returns false at once and shows no
            // dialog.
            if (!FingerprintUtils.CanUseFingerprint())
            {
                return false;
            }
            MobileAlertManager.TrackAction(nameof(FingerprintManager), $"{nameof(Authenticate)} {nameof(FingerprintUtils.CanUseFingerprint)}");
            mAuthResult = new SafeTaskCompletionSource<bool>();
            // The sensor starts listening here, before BuilDialog builds the views that the
            // callbacks update.
            mFingerprintManager.Authenticate(new CryptoObjectHelper().BuildCryptoObject(), 0, mCancellationSignal, this, null);
            mDialog = BuilDialog();
            // If the dialog could not be built, cancelling the signal makes OnCancel set false, so
            // the await below still completes.
            if (mDialog == null)
            {
                mCancellationSignal.Cancel();
                MobileAlertManager.TrackAction(nameof(FingerprintManager), $"{nameof(Authenticate)} Dialog nulo");
            }
            return await mAuthResult.Task;
        }

        private Dialog BuilDialog()
        {
            try
            {
                MobileAlertManager.TrackAction(nameof(FingerprintManager), $"{nameof(BuilDialog)} Buildando Dialog");
                // The window is stretched to match its parent and given a transparent background,
                // so the inflated layout alone decides what covers the screen.
                var dialog = new Dialog(mAppCompatActivity, Resource.Style.FullScreenDialogStyle);
                dialog.SetContentView(BuildContentView());
                dialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
                dialog.SetOnKeyListener(this);
                dialog.Show();
                return dialog;
            }
            catch (Java.Lang.Exception e)
            {
                // Only Java exceptions are caught here. Authenticate handles the null return.
                MobileAlertManager.TrackAction(nameof(FingerprintManager), $"{nameof(BuilDialog)} Erro ao Buildar dialog\n{e.Message}\n{e.StackTrace}");
                return null;
            }
        }

        private View BuildContentView()
        {
            MobileAlertManager.TrackAction(nameof(FingerprintManager), $"{nameof(BuildContentView)}");
            // Inflated without a parent, since the dialog's SetContentView attaches it.
            mContentView = LayoutInflater.FromContext(mAppCompatActivity).Inflate(Resource.Layout.cell_fingerprint_alert, null);
            mContentView.SetTextViewText(Resource.Id.authenticate_title_text, Title);
            // The listener passed with this lookup dismisses the dialog when the outer container
            // is tapped.
            mContentView.FindViewById<FrameLayout>(Resource.Id.dialog_container_view, new SafeOnClickListener(
                () =>
                {
                    MobileAlertManager.TrackAction(nameof(FingerprintManager), "Clicou fora do Layout");
                    DismissDialog();
                }
                ));
            mInfoText = mContentView.FindViewById<TextView>(Resource.Id.info_text);
            mFingerprintImageView = mContentView.FindViewById<CustomImageView>(Resource.Id.authenticate_image_view);

            var cancelButton = mContentView.FindViewById<GarmeroButton>(Resource.Id.fingerprint_cancel_button, new SafeOnClickListener(
                () =>
                {
                    MobileAlertManager.TrackAction(nameof(FingerprintManager), "Clicou no cancel");
                    DismissDialog();
                }
                ));
            // An empty or missing CancelTitle keeps the button text from the layout.
            if (!CancelTitle.IsNullOrWhiteSpace())
            {
                cancelButton.Text = CancelTitle;
            }

            var promptLayout = mContentView.FindViewById<FrameLayout>(Resource.Id.fingerprint_prompt_layout);

            // Post waits until layout, so Height is known. A 600 px prompt, for example, starts at
            // Y 600 and slides up to Y 0.
            promptLayout.Post(() =>
            {
                promptLayout.SetY(promptLayout.Height);
                promptLayout.SetVisible(true);
                ViewAnimator.Create(promptLayout)
                    .AnimateY(0);
            });
            return mContentView;
        }

        /// <summary>
        /// Cancelling stops the sensor; OnCancel then completes a still pending Authenticate with
        /// false, while a success already set stays.
        /// </summary>
        private void DismissDialog()
        {
            if (!mCancellationSignal.IsCanceled)
                mCancellationSignal.Cancel();

            mDialog?.TryDismiss();
        }

        public void OnCancel()
        {
            MobileAlertManager.TrackAction(nameof(FingerprintManager), $"{nameof(OnCancel)}");
            mAuthResult.TrySetResult(false);
        }
    }
}
