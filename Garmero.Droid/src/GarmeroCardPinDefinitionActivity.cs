/*
 * Collects a new card PIN and its confirmation, for either first activation or a PIN change, and
 * sends it through the critical-action authorization flow. The mode depends on whether the Intent
 * holds an activation request under REQUEST_MODEL_PARAM. Start with a
 * GarmeroCardActivationRequestModel selects activation, and Start with a GarmeroCardModel selects
 * change. Both edit fields are validated as the user types and when focus changes, and the button
 * submits only when both checks pass. OnActivityResult forwards an Ok or device-blocked result to
 * the caller and closes.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components;
using Garmero.Droid.Components.EditTexts;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class GarmeroCardPinDefinitionActivity : BaseCompatActivity
    {
        /// <summary>
        /// Callers match on this in OnActivityResult; GarmeroCardDetailActivity shows its
        /// PIN-changed message for this code.
        /// </summary>
        public const int REQUEST_CODE = 324;
        /// <summary>
        /// Extra key for the activation request; the card model is stored with the keyless PutModel
        /// overload instead.
        /// </summary>
        private const string REQUEST_MODEL_PARAM = "requestModel";

        private TextView mPasswordInfoText;

        private EditText mPasswordEditText;
        private EditText mConfirmPasswordEditText;

        private GarmeroCardModel mGarmeroCardModel;
        private GarmeroCardActivationRequestModel mActivationRequestModel;

        protected override int LayoutResource => Resource.Layout.activity_garmero_card_pin_definition;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ActivityUtils.OpenFromTheLeft(this);
            // Screen capture is blocked while PINs are typed on this screen.
            ActivityUtils.BlockScreenshot(this);

            mGarmeroCardModel = IntentUtils.GetModel<GarmeroCardModel>(Intent);
            mActivationRequestModel = IntentUtils.GetModel<GarmeroCardActivationRequestModel>(Intent, REQUEST_MODEL_PARAM);

            if (ObjectUtils.IsNotNull(mActivationRequestModel))
            {
                SetToolbarTitle(Resource.String.garmero_card_pin_definition_title);
                TextViewUtils.SetTextViewText(View, Resource.Id.garmeroCardPinDefinitionTitleTextView, $"Agora crie sua senha que será utilizada em compras feitas em lojas físicas e virtuais.");
            }
            else
            {
                SetToolbarTitle(Resource.String.garmero_card_pin_change_title);
                // In the change flow mGarmeroCardModel must be present, because LastDigits is read
                // here and Id on submit.
                TextViewUtils.SetTextViewText(View, Resource.Id.garmeroCardPinDefinitionTitleTextView, $"Insira os dados solicitados abaixo para alterar a senha do seu cartão final {mGarmeroCardModel.LastDigits}.");
            }

            mPasswordInfoText = FindViewById<TextView>(Resource.Id.garmeroCardPinDefinitionPasswordInfoTextView);

            mPasswordEditText = FindViewById<EditText>(Resource.Id.garmeroCardPinDefinitionPasswordEditText);
            mPasswordEditText.TextChanged += OnTextChanged;
            // Gaining focus redraws the password hint in the neutral color and losing it redraws
            // the hint in the warning color; the validation result is not used here.
            mPasswordEditText.FocusChange += (sender, args) => ValidatePassword(args.HasFocus ? ColorUtils.BLACK_54 : ColorUtils.WARNING);

            mConfirmPasswordEditText = FindViewById<EditText>(Resource.Id.garmeroCardPinDefinitionConfirmPasswordEditText);
            mConfirmPasswordEditText.TextChanged += OnTextChanged;
            mConfirmPasswordEditText.FocusChange += (sender, args) =>
            {
                // Focusing the field clears the confirmation error, so it reappears only when
                // focus leaves or the text changes.
                if (args.HasFocus) EditTextUtils.SetErrorMessage(mConfirmPasswordEditText, false);
                else ValidateConfirmPassword();
            };

            GarmeroButton actionButton = FindViewById<GarmeroButton>(Resource.Id.garmeroCardPinDefinitionGarmeroButton);
            // The button text depends on whether the device is secure and, if so, on the mode; a
            // device that is not secure always gets the PIN-change text.
            if (TokenAppService.IsSecureDevice())
            {
                actionButton.SetText(mActivationRequestModel != null ? Resource.String.txt_defy_password_creation : Resource.String.garmero_card_create_password_button_text);
            }
            else
            {
                actionButton.SetText(Resource.String.garmero_card_pin_change_button_text);
            }

            actionButton.OnClick = async () =>
            {
                // With &&, the confirmation check is skipped when the password itself is invalid.
                if (ValidatePassword(ColorUtils.WARNING) && ValidateConfirmPassword())
                {
                    if (ObjectUtils.IsNotNull(mActivationRequestModel))
                    {
                        // Activation sends the PIN and its confirmation inside the request model
                        // read from the Intent.
                        mActivationRequestModel.Pin = mPasswordEditText.Text;
                        mActivationRequestModel.PinConfirmation = mConfirmPasswordEditText.Text;

                        await GarmeroCardUtils.ResolveCriticalAction(this, CriticalActionType.GARMERO_CARD_ACTIVATE, mActivationRequestModel);
                    }
                    else
                    {
                        // A PIN change sends only the PIN with the card Id, since the confirmation
                        // was already checked above.
                        await GarmeroCardUtils.ResolveCriticalAction(this, CriticalActionType.GARMERO_CARD_CHANGE_PIN, new GarmeroCardPinChangeRequestModel(mGarmeroCardModel.Id)
                        {
                            Pin = mPasswordEditText.Text
                        });
                    }
                }
            };
        }

        private void OnTextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            // The sender shows which field changed; any sender other than the password field
            // revalidates the confirmation.
            if (mPasswordEditText == sender) ValidatePassword(ColorUtils.BLACK_54);
            else ValidateConfirmPassword();
        }

        private bool ValidatePassword(Color passwordInfoTextColor)
        {
            // The hint text is always replaced with what PasswordIsValid returns, whether the
            // password is valid or not.
            bool isValid = GarmeroCardService.PasswordIsValid(mPasswordEditText.Text, out string infoText);
            mPasswordInfoText.SetTextColor(passwordInfoTextColor);
            mPasswordInfoText.Text = infoText;

            return isValid;
        }

        private bool ValidateConfirmPassword()
        {
            bool isValid = GarmeroCardService.ConfirmPasswordIsValid(mPasswordEditText.Text, mConfirmPasswordEditText.Text, out string errorMessage);
            // The error shows only when the confirmation is invalid, and a valid entry clears it.
            EditTextUtils.SetErrorMessage(mConfirmPasswordEditText, !isValid, errorMessage);
            return isValid;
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

        #region Activity Result

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            switch (requestCode)
            {
                case GarmeroCardCriticalActionAuthorizationActivity.REQUEST_CODE:
                    // Only Ok or a device-blocked cancel is forwarded; other cancels keep the user
                    // here to try again.
                    if (resultCode == Result.Ok || IntentUtils.GetBooleanExtra(data, GarmeroCardCriticalActionAuthorizationActivity.DEVICE_BLOCKED_PARAM))
                    {
                        SetResult(resultCode, data);
                        OnBackPressed();    
                    }
                    break;

                // Request code 874 is matched as a literal and handled the same way as the
                // authorization result.
                case 874:
                    if (resultCode == Result.Ok || IntentUtils.GetBooleanExtra(data, GarmeroCardCriticalActionAuthorizationActivity.DEVICE_BLOCKED_PARAM))
                    {
                        SetResult(resultCode, data);
                        OnBackPressed();
                    }
                    break;
            }
        }
        #endregion

        #region Start Functions

        public static void Start(Activity activity, GarmeroCardModel garmeroCardModel)
        {
            Intent intent = new Intent(activity, typeof(GarmeroCardPinDefinitionActivity));
            IntentUtils.PutModel(intent, garmeroCardModel);
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }

        public static void Start(Activity activity, GarmeroCardActivationRequestModel garmeroCardActivationRequestModel)
        {
            Intent intent = new Intent(activity, typeof(GarmeroCardPinDefinitionActivity));
            IntentUtils.PutModel(intent, REQUEST_MODEL_PARAM, garmeroCardActivationRequestModel);
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
        #endregion
    }
}
