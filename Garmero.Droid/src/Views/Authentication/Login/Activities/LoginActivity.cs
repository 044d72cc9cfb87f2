/*
 * Runs the login screen: it checks the email and password fields, starts email, Google or Facebook
 * login through LoginRegisterUtils, and reacts to the result in one callback built in OnCreate.
 * Field errors are shown by a blur animation plus a warning stroke on the field background. Focus
 * and text-change handlers reset that stroke to white. After a successful login the screen either
 * returns Result.Ok to its caller or moves initialization on to the REGISTER_PASSWORD step. Intent
 * extras change behavior: "fromExternalOnboarding" hides the new-account button and changes back
 * handling, and SHOULD_CLOSE_AFTER_LOGIN_PARAM decides what happens after success.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers;
using System;
using Garmero.Droid.Utils;
using AndroidX.AppCompat.Widget;
using Garmero.Core.Managers.Segment;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.Authentication.Utils;
using Segment.Model;

namespace Garmero.Droid.Views.Authentication.Login.Activities
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus", ScreenOrientation = ScreenOrientation.Unspecified, WindowSoftInputMode = SoftInput.AdjustResize)]
    public class LoginActivity : BaseCompatActivity
    {
        protected override int LayoutResource => Resource.Layout.LoginActivityLayout;

        private EditText emailText;
        private EditText passwordText;
        private Animation animationBlurry;
        private TextView forgotPasswordText;
        private FrameLayout passwordLayout;
        private Button btnLogin;
        private Button btnGerarSegundaVia;
        private Button btnNewAccount;
        private LinearLayout btnGoogle;
        private LinearLayout btnFacebook;
        private ImageView showPasswordImage;
        private LoginRegisterUtils loginRegisterUtils;
        private AppCompatCheckBox autoLoginCheckBox;

        /// <summary>
        /// Extra key set to true on the bundle that OpenRegisterScreen passes to
        /// ExternalOnboardingHostActivity.
        /// </summary>
        public const string FROM_LOGIN_ACTIVITY_PARAM = "fromLoginActivityParam";
        
        /// <summary>
        /// Boolean extra read in the login callback: when true, a successful login sets Result.Ok
        /// and closes this screen instead of starting the next initialization step.
        /// </summary>
        public const string SHOULD_CLOSE_AFTER_LOGIN_PARAM = "shouldCloseAfterLogin";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            animationBlurry = Android.Views.Animations.AnimationUtils.LoadAnimation(this, Resource.Animation.blurry);

            emailText = FindViewById<EditText>(Resource.Id.emailText);
            // Both fields share OnChangeFocus and OnTextChanged, so focusing or typing clears a
            // warning stroke left by a failed check.
            emailText.FocusChange += OnChangeFocus;
            emailText.TextChanged += OnTextChanged;

            passwordLayout = FindViewById<FrameLayout>(Resource.Id.passwordLayout);
            passwordText = FindViewById<EditText>(Resource.Id.passwordText);
            passwordText.FocusChange += OnChangeFocus;
            passwordText.TextChanged += OnTextChanged;

            forgotPasswordText = FindViewById<TextView>(Resource.Id.forgotPasswordText);
            forgotPasswordText.Click += (s, e) => ForgotPasswordActivity.Start(this);

            btnLogin = FindViewById<Button>(Resource.Id.btnLogin);
            btnLogin.Click += OnLoginClick;
            btnGoogle = FindViewById<LinearLayout>(Resource.Id.btnGoogle);
            // The Google and Facebook handlers read loginRegisterUtils only when clicked, so it is
            // enough that the field is assigned further down in OnCreate.
            btnGoogle.Click += (sender, args) =>
            {
                loginRegisterUtils.GoogleRequest();
            };

            btnFacebook = FindViewById<LinearLayout>(Resource.Id.btnFacebook);
            btnFacebook.Click += (sender, args) =>
            {
                loginRegisterUtils.FacebookRequest();
            };

            btnNewAccount = FindViewById<Button>(Resource.Id.btnNewAccount);
            btnNewAccount.SetOnClickListener(OpenRegisterScreen);

            btnGerarSegundaVia = FindViewById<Button>(Resource.Id.btnGerarSegundaVia);
            btnGerarSegundaVia.Click += SegundaViaClick;

            showPasswordImage = FindViewById<ImageView>(Resource.Id.showPasswordImage);
            showPasswordImage.Click += ShowPasswordImageClick;
            showPasswordImage.ContentDescription = GetString(Resource.String.showPassword);

            autoLoginCheckBox = FindViewById<AppCompatCheckBox>(Resource.Id.autoLoginCheckBox);
            // The checkbox starts from AppSharedSettings.AutoLoginEnabled, and every toggle is
            // written straight back to that setting, so no separate save step is needed.
            autoLoginCheckBox.Checked = AppSharedSettings.AutoLoginEnabled;
            autoLoginCheckBox.CheckedChange += (sender, e) =>
            {
                AppSharedSettings.AutoLoginEnabled = e.IsChecked;
            };
            
            OverridePendingTransition(Resource.Animation.hold, Resource.Animation.hold);

            // When opened from external onboarding, the new-account button is hidden;
            // OnBackPressed checks the same extra.
            if (IntentUtils.GetBooleanExtra(Intent, "fromExternalOnboarding"))
            {
                ViewVisibilityUtils.SetVisible(btnNewAccount, false);
            }

            // Single result handler for all login methods. It receives whether the attempt
            // succeeded and which method was used.
            loginRegisterUtils = new LoginRegisterUtils(this, (success, method) =>
            {
                // Only a failed email login marks the fields. A failed Google or Facebook attempt
                // changes nothing on this screen.
                if (method == LoginRegisterMethodEnum.EMAIL && !success)
                {
                    emailText.StartAnimation(animationBlurry);
                    DrawableUtils.SetStroke(emailText.Background, 2, ColorString.WARNING);

                    passwordLayout.StartAnimation(animationBlurry);
                    DrawableUtils.SetStroke(passwordText.Background, 2, ColorString.WARNING);
                }
                
                if (success)
                {
                    Keyboard.Hide(View);

                    // A caller that set SHOULD_CLOSE_AFTER_LOGIN_PARAM gets Result.Ok and this
                    // screen closes. The return skips the initialization step below.
                    if (IntentUtils.GetBooleanExtra(Intent, SHOULD_CLOSE_AFTER_LOGIN_PARAM))
                    {
                        SetResult(Result.Ok);
                        ActivityUtils.CloseActivityToDown(this);

                        return;
                    }
                    
                    InitializationManager.StartNextStep(this, InitializationStep.REGISTER_PASSWORD);
                }
            });

            // Neutral starting state: the same white stroke that the focus and text handlers
            // restore after a warning.
            DrawableUtils.SetStroke(emailText.Background, 2, ColorString.WHITE);
            DrawableUtils.SetStroke(passwordText.Background, 2, ColorString.WHITE);
            showPasswordImage.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.eyepasswordclosed, ColorString.BLACK_54));
        }

        /// <summary>
        /// When a NavigationActivity is posted, this screen closes itself through
        /// ActivityUtils.CloseActivity with a delay argument of 1000. Any other activity only
        /// reaches the base handler.
        /// </summary>
        public override void OnNewActivityPosted(BaseCompatActivity activity)
        {
            if (activity is NavigationActivity)
            {
                ActivityUtils.CloseActivity(this, 1000);
            }

            base.OnNewActivityPosted(activity);
        }

        /// <summary>
        /// The click is tracked even when validation fails; Login is reached only when
        /// AllFieldsComplete returns true.
        /// </summary>
        public void OnLoginClick(object sender, EventArgs e)
        {
            MobileAlertManager.TrackAction("LoginActivity.OnLoginClick");

            if (AllFieldsComplete())
            {
                // The button is made unclickable before calling Login, and
                // EnableClickableAfter(200) restores it. Until then a quick second tap cannot
                // start another Login call.
                btnLogin.Clickable = false;

                loginRegisterUtils.Login(emailText.Text, passwordText.Text);
                
                btnLogin.EnableClickableAfter(200);
            }
        }
        
        public void ShowPasswordImageClick(object sender, EventArgs e)
        {
            try
            {
                // The toggle keys on the exact value ClassText | TextVariationPassword.
                // TextVariationNormal is zero, so the else branch sets that same value again, and
                // repeated taps alternate between the two branches and their eye icons and
                // descriptions.
                if (passwordText.InputType == (InputTypes.ClassText | InputTypes.TextVariationPassword))
                {
                    passwordText.InputType = InputTypes.TextVariationPassword;
                    showPasswordImage.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.eyepasswordopen, ColorString.BLACK_54));
                    showPasswordImage.ContentDescription = GetString(Resource.String.hidePassword);
                }
                else
                {
                    passwordText.InputType = InputTypes.ClassText | InputTypes.TextVariationPassword | InputTypes.TextVariationNormal;
                    showPasswordImage.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.eyepasswordclosed, ColorString.BLACK_54));
                    showPasswordImage.ContentDescription = GetString(Resource.String.showPassword);
                }

                // Moves the cursor to the end of the text after the input type changes.
                passwordText.SetSelection(passwordText.Text.Length);
            }
            catch (Exception exception)
            {
                // Any exception from the toggle is reported through MobileAlertManager.Alert
                // instead of escaping the click handler.
                MobileAlertManager.Alert(exception, "LoginActivity.ShowPasswordImageClick");
            }
        }

        /// <summary>
        /// Checks the email first, then the password, and returns at the first failure, so only one
        /// field is flagged per attempt. For example, if both fields are empty, only the email
        /// field is animated and stroked.
        /// </summary>
        public bool AllFieldsComplete()
        {
            var email = emailText.Text;
            var password = passwordText.Text;

            if (string.IsNullOrEmpty(email) || !EmailValidator.Validate(email))
            {
                emailText.StartAnimation(animationBlurry);
                DrawableUtils.SetStroke(emailText.Background, 2, ColorString.WARNING);
                return false;
            }

            if (string.IsNullOrEmpty(password))
            {
                passwordLayout.StartAnimation(animationBlurry);
                DrawableUtils.SetStroke(passwordText.Background, 2, ColorString.WARNING);
                return false;
            }

            return true;
        }

        public void SegundaViaClick(object sender, EventArgs e)
        {
            // Tracking happens before the network check, so taps made without a connection are
            // counted too.
            SegmentManager.Track(AnalyticsEvents.SegundaViaClick, (Dict)null);
            if (ConnectionUtils.IsNetworkAvailable())
            {
                // The page opens inside WebViewActivity, with its title, GarmeroInfo.SegundaViaUrl
                // and a transition flag passed as extras.
                var intent = new Intent(this, typeof(WebViewActivity));
                intent.PutExtra("title", GetString(Resource.String.emitirBoletoTitulo));
                intent.PutExtra("url", GarmeroInfo.SegundaViaUrl);
                intent.PutExtra("transitionNew", true);
                StartActivity(intent);
            }
            else
            {
                CustomToast.Create(GetString(Resource.String.semConexaoInternet), Android.Widget.ToastLength.Long);
            }
        }

        public void OpenRegisterScreen()
        {
            MobileAlertManager.TrackAction("LoginActivity.OpenRegisterScreen");

            // Clears the introduction flag and resets the shared onboarding data before the host
            // starts, so registration started here begins from reset data.
            AppSharedSettings.CanShowExternalOnboardingIntruduction = false;
            SharedExternalOnboarding.ResetExternalOnboardingData();

            var bundle = BundleUtils.Create(FROM_LOGIN_ACTIVITY_PARAM, true);
            ExternalOnboardingHostActivity.Start(this, bundle);
        }

        public void OnChangeFocus(object sender, View.FocusChangeEventArgs args)
        {
            // Both fields are reset to white whenever either one gains or loses focus, so a
            // warning from the last failed attempt disappears.
            DrawableUtils.SetStroke(emailText.Background, 2, ColorString.WHITE);
            DrawableUtils.SetStroke(passwordText.Background, 2, ColorString.WHITE);

            DrawableUtils.SetStroke(((TextView)sender).Background, 2, ColorString.WHITE);
        }

        public void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Only the field being edited is reset, so the other field keeps its warning stroke.
            DrawableUtils.SetStroke(((EditText)sender).Background, 2, ColorString.WHITE);
        }

        public override void OnBackPressed()
        {
            // When this screen came from external onboarding, back closes it with the downward
            // transition.
            if (IntentUtils.GetBooleanExtra(Intent, "fromExternalOnboarding"))
            {
                ActivityUtils.CloseActivityToDown(this);
                return;
            }
            
            // base.OnBackPressed is never called here, so the activity is not finished by the
            // default handler; MinimizeApp runs instead.
            MinimizeApp();
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Set on every resume, not only on first creation.
            AppSharedSettings.CanShowExternalOnboarding = false;
        }

        /// <summary>
        /// A non-null bundle is copied into the intent extras. This is one way to pass
        /// SHOULD_CLOSE_AFTER_LOGIN_PARAM or "fromExternalOnboarding" to this screen.
        /// </summary>
        public static void Start(Activity activity, Bundle bundle = null)
        {
            var intent = new Intent(activity, typeof(LoginActivity));

            if (ObjectUtils.IsNotNull(bundle))
            {
                intent.PutExtras(bundle);
            }

            activity.StartActivity(intent);
        }
    }
}
