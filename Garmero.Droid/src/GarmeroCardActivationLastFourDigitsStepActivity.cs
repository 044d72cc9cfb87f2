/*
 * Activation step that asks for the card's last four digits and passes them with the card id to
 * the PIN definition step. Completing the block input or pressing Done both continue. When that
 * step returns OK or reports a blocked device, its result is forwarded and this screen closes, so
 * the outcome reaches whoever started activation.
 */
using Garmero.Core;
using Garmero.Droid.Components.EditTexts;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views.InputMethods;
using Android.Widget;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class GarmeroCardActivationLastFourDigitsStepActivity : BaseCompatActivity
    {
        public const int REQUEST_CODE = 874;

        private BlockEditText mLastFourDigitsEditText;

        private GarmeroCardModel mGarmeroCardModel;

        protected override int LayoutResource => Resource.Layout.activity_garmero_card_activation_last_four_digits_step;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ActivityUtils.OpenFromTheLeft(this);
            SetToolbarTitle(Resource.String.card_activation);

            // Keeps the keyboard open after the screen is posted, because the digits field takes
            // focus right away.
            ShouldHideKeyboardAfterPosted = false;

            mGarmeroCardModel = IntentUtils.GetModel<GarmeroCardModel>(Intent);

            mLastFourDigitsEditText = FindViewById<BlockEditText>(Resource.Id.last_four_digits_edit_text);
            mLastFourDigitsEditText.OnTextCompleted += OnDigitsInformed;
            mLastFourDigitsEditText.EditorAction += (sender, args) =>
            {
                if (args.ActionId == ImeAction.Done)
                    OnDigitsInformed(mLastFourDigitsEditText.Text);
            };
        }

        private void OnDigitsInformed(string digits)
        {
            GarmeroCardPinDefinitionActivity.Start(this, new GarmeroCardActivationRequestModel(mGarmeroCardModel.Id){LastDigits = digits});
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Once the screen is posted, focus follows a 200 ms delay; before that, focus is
            // deferred to the AfterPosted event.
            if (Posted)
                ActionUtils.RunAfter(mLastFourDigitsEditText.Focus, 200);
            else
                AfterPosted += mLastFourDigitsEditText.Focus;
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Only results from the PIN definition step are handled here; all others are ignored.
            if (requestCode != GarmeroCardPinDefinitionActivity.REQUEST_CODE)
                return;

            // The PIN step's result code and data are passed on unchanged, so the caller sees the
            // same outcome; other results leave this screen open for another try.
            if (resultCode == Result.Ok || data.GetBooleanExtra("deviceBlocked"))
            {
                SetResult(resultCode, data);

                OnBackPressed();    
            }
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

        public static void Start(Activity activity, GarmeroCardModel garmeroCard)
        {
            Intent intent = new Intent(activity, typeof(GarmeroCardActivationLastFourDigitsStepActivity));
            intent.PutModel(garmeroCard);
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
