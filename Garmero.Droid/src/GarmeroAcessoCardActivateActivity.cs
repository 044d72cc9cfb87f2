/*
 * Reads the card number and the printed expiry from two fields, checks them on the device, and
 * sends them to one of two server actions, chosen by whether the card's reissue was requested.
 * Start puts the card model in the intent and opens the screen for a result, and OnCreate reads it
 * back into mGarmeroCardModel, which Activate needs, so the screen has to be opened with that
 * model in its intent. On success the held card and the server's copy are combined and the screen
 * closes; on failure the response is shown and the fields stay filled for another try.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.SnackBar;

namespace Garmero.Droid
{
    /// <summary>
    /// Activates a legacy Acesso card (or its reissued copy) with the card number and expiry
    /// printed on it. The caller gets the activated card back with an Ok result.
    /// </summary>
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class GarmeroAcessoCardActivateActivity : BaseCompatActivity
    {
        /// <summary>
        /// Same code as the other card activation, so callers show the same message.
        /// </summary>
        public const int REQUEST_CODE = 874;

        protected override int LayoutResource => Resource.Layout.garmero_acesso_card_activate_activity;

        private GarmeroCardModel mGarmeroCardModel;
        private EditText mCardNumberEditText;
        private EditText mExpirationEditText;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ActivityUtils.OpenFromTheLeft(this);
            SetToolbarTitle("Ativar cartão");

            mGarmeroCardModel = IntentUtils.GetModel<GarmeroCardModel>(Intent);

            mCardNumberEditText = FindViewById<EditText>(Resource.Id.acesso_card_card_number_info_edittext);
            mExpirationEditText = FindViewById<EditText>(Resource.Id.acesso_card_due_date_edittext);

            FindViewById<GarmeroButton>(Resource.Id.activate_button).SetOnClickListener(Activate);
        }

        private void Activate()
        {
            Keyboard.Hide();

            // Everything but digits is stripped first, so "1234 5678" is sent as "12345678"; only
            // a field with no digits at all is rejected, and the length is not checked.
            var cardNumber = StringUtils.RemoveAllExceptNumbers(mCardNumberEditText.Text);
            if (string.IsNullOrEmpty(cardNumber))
            {
                EditTextUtils.SetErrorMessage(mCardNumberEditText, true, "Informe o número do cartão.");
                return;
            }

            // Expiry as printed on the card, month and year: MM/AA.
            var expirationDigits = StringUtils.RemoveAllExceptNumbers(mExpirationEditText.Text);
            // Exactly four digits must remain after stripping, so "07/27" passes as "0727", while
            // "7/27" (three digits) or "07/2027" (six) is rejected.
            if (expirationDigits.Length != 4)
            {
                EditTextUtils.SetErrorMessage(mExpirationEditText, true, "Informe a validade no formato MM/AA.");
                return;
            }

            var map = new Map();
            map.Add("number", cardNumber);
            // For "0727" this sends month "07" and year "27"; the month is not range-checked, so
            // "13" is sent as typed.
            map.Add("expirationMonth", expirationDigits.Substring(0, 2));
            map.Add("expirationYear", expirationDigits.Substring(2, 2));

            GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
            {
                // The dialog is dismissed right after the await, before either branch, so it
                // closes on success and on failure alike.
                var progressDialog = GarmeroProgressDialog.Create(this);
                // A card whose reissue was requested is activated through its own action.
                var response = mGarmeroCardModel.ReissueRequested
                    ? await ApiGarmeroCardActions.ActivateReissuedCard(mGarmeroCardModel.Id, map)
                    : await ApiGarmeroCardActions.ActivateAcesso(mGarmeroCardModel.Id, map);
                progressDialog.Dismiss();

                if (response.GetResponse(out GarmeroCardModel activatedCard))
                {
                    // The result is set before OnBackPressed so that the caller's OnActivityResult
                    // receives the combined card.
                    ActivityUtils.SetResultModelOk(this, GarmeroCardService.CopySynchronizedDataTo(mGarmeroCardModel, activatedCard));
                    OnBackPressed();
                    return;
                }

                // On failure the screen stays open, so the user can correct the fields and tap
                // again.
                GarmeroSnackbar.Show(this, response);
            });
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            // Sends the toolbar's home button through OnBackPressed, so it plays the same closing
            // animation.
            OnBackPressed();
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            // Plays the exit animation that matches OpenFromTheLeft in OnCreate.
            ActivityUtils.CloseActivityToRight(this);
        }

        public static void Start(Activity activity, GarmeroCardModel garmeroCardModel)
        {
            var intent = new Intent(activity, typeof(GarmeroAcessoCardActivateActivity));
            IntentUtils.PutModel(intent, garmeroCardModel);
            // The caller tells this result apart by REQUEST_CODE in its OnActivityResult.
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
