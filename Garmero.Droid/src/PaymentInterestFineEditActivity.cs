/*
 * Edits only the interest, fine and discount of a payment passed through the intent, leaving
 * change tracking and validation to an InterestFineDiscountEditView. The view's change callback
 * toggles the save item. Saving validates, confirms in a dialog, then posts the payment together
 * with the view's map, and on success closes with the server's model as the result.
 */
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Views;
using Garmero.Core;

namespace Garmero.Droid
{
    [Android.App.Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class PaymentInterestFineEditActivity : BaseCompatActivity
    {
        /// <summary>
        /// Holds the edited interest, fine and discount and reports whether they differ from the
        /// values it was given.
        /// </summary>
        private InterestFineDiscountEditView mInterestFineView;
        /// <summary>
        /// Unchanged payment as received; only its value and billing type feed validation, and it
        /// is posted alongside the view's map.
        /// </summary>
        PaymentModel mPaymentModel;

        protected override int LayoutResource => Resource.Layout.activity_payment_interest_fine_edit_droid;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetToolbarTitle(Resource.String.statement_edit_interest_fine_and_discount_title);
            OverridePendingTransition(Resource.Animation.fixed_animation, Resource.Animation.fixed_animation);

            mInterestFineView = FindViewById<InterestFineDiscountEditView>(Resource.Id.paymentInterestFineEditInterestFineView);
            mPaymentModel = IntentUtils.GetModel<PaymentModel>(Intent);
            mInterestFineView.SetInterestModel(mPaymentModel.Interest);
            mInterestFineView.SetFineModel(mPaymentModel.Fine);
            mInterestFineView.SetDiscountModel(mPaymentModel.Discount);
            // Every value change in the view re-evaluates save visibility.
            mInterestFineView.OnValueChanged = () => EnableSave();
        }

        private void EnableSave()
        {
            SaveItem?.SetVisible(mInterestFineView.HasChanges);
        }

        public void AlertCaseExitWithoutSave()
        {
            Keyboard.Hide(null);

            if (mInterestFineView.HasChanges)
            {
                MaterialDialog dialog = MaterialDialogManager.Create(this, GetString(Resource.String.attention), GetString(Resource.String.no_save_changes));
                dialog.SetPositiveButton(GetString(Resource.String.leave), delegate { CloseActivity(null); });
                dialog.SetNegativeButton(GetString(Resource.String.no));
                return;
            }

            CloseActivity(null);
        }

        public override bool OnMenuItemSelected(IMenuItem item)
        {
            if (item == SaveItem)
            {
                // Validation uses the payment's value and billing type, and runs only when the
                // view reports changes.
                if (mInterestFineView.HasChanges && !mInterestFineView.ValidateFields(mPaymentModel.Value, mPaymentModel.BillingTypeEnum))
                    return true;

                Keyboard.Hide(null);

                if (mInterestFineView.HasChanges)
                {
                    MaterialDialog dialog = MaterialDialogManager.Create(this, GetString(Resource.String.save_interest_fine_and_discount_title), GetString(Resource.String.save_interest_fine_and_discount_message));
                    dialog.SetPositiveButton(GetString(Resource.String.save), async delegate { await Save(); });
                    dialog.SetNegativeButton(GetString(Resource.String.no));
                }

                return true;
            }


            return base.OnMenuItemSelected(item);
        }

        private async Task Save()
        {
            GarmeroProgressDialog garmeroProgress = GarmeroProgressDialog.Create(this);
            // The edits travel as the view's map rather than being written into mPaymentModel.
            ApiGenericRequest request = await ApiPaymentActions.Post(mPaymentModel,  mInterestFineView.GetMap());
            if (request.ResponseRequest)
            {
                // On success the server's model becomes the result; the toast is scheduled through
                // RunAfter, and the progress dialog is dismissed in both outcomes.
                CloseActivity((PaymentModel)request.ResponsePost);
                ActionUtils.RunAfter(() => CustomToast.Create(Resource.String.statement_updated), 1000);
            }
            else
            {
                CustomToast.Create(request.ErrorMessage);
            }
            DialogUtils.TryDismiss(garmeroProgress);
        }

        public void CloseActivity(PaymentModel paymentModel)
        {
            Keyboard.Hide(null);

            // A null model closes without setting an update bundle.
            if (paymentModel.IsNotNull())
                SetNecessaryUpdate(BundleUtils.CreateModel(paymentModel));

            ActivityUtils.CloseActivityToRight(this);
        }

        public override void OnHomeButtonClick()
        {
            OnBackPressed();
        }

        public override void OnBackPressed()
        {
            AlertCaseExitWithoutSave();
        }

        public static void Start(Android.App.Activity activity, PaymentModel paymentModel)
        {
            Intent intent = new Intent(activity, typeof(PaymentInterestFineEditActivity));
            IntentUtils.PutModel(intent, paymentModel);
            activity.StartActivityForResult(intent, PaymentViewActivity.REQUEST_CODE);
        }
    }
}
