/*
 * Shows the one payment picked for dunning together with the fee rules for the request type. On
 * advance, it loads the customer's latest info to begin the customer info step. Start puts two
 * models in the intent, the selected payment under its own key and a new request model for the
 * dunning type, and OnCreate reads both back. OpenCustomerInfoActivity fills PaymentId and
 * CustomerInfo on the request model before passing it on.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Garmero.Core;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Components.TextViews;
using System.Threading.Tasks;

namespace Garmero.Droid
{
    [Android.App.Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class PaymentDunningRequestSelectedPaymentViewActivity : BaseCompatActivity
    {
        public const int REQUEST_CODE = 654;
        
        /// <summary>
        /// Key that keeps the selected payment apart from the request model, which is stored in the
        /// intent without a key.
        /// </summary>
        private const string SELECTED_PAYMENT_PARAM = "selectedPayment";

        private PaymentDunningRequestModel mPaymentDunningRequestModel;
        private PaymentAvailableForDunningModel mSelectedPayment;
        
        protected override int LayoutResource => Resource.Layout.fragment_payment_dunning_payment_selected_view;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            this.OpenFromTheLeft();
            this.SetToolbarTitle(Resource.String.payment_dunning_request_title);
            
            mPaymentDunningRequestModel = this.Intent.GetModel<PaymentDunningRequestModel>();
            mSelectedPayment = this.Intent.GetModel<PaymentAvailableForDunningModel>(SELECTED_PAYMENT_PARAM);
            
            // The rules text embeds the formatted fee for the request's dunning type.
            this.FindViewById<CustomTextView>(Resource.Id.text).Text = AndroidString.Get(
                Resource.String.payment_dunning_payment_selection_rules, 
                PaymentDunningService.GetDunningTypeFeeFormatted(mPaymentDunningRequestModel.Type)
            );
            
            // A one-row list that reuses the selection adapter, built with false where the
            // selection screen passes true. Click feedback is then turned off for view type 0.
            PaymentAvailableForDunningListAdapter adapter = new PaymentAvailableForDunningListAdapter(false);
            AndroidX.RecyclerView.Widget.RecyclerView recyclerView = this.FindViewById<AndroidX.RecyclerView.Widget.RecyclerView>(Resource.Id.recyclerView);
            recyclerView.SetAdapter(adapter);
            ListUtils.SetUpDefault(recyclerView, this);
            
            GarmeroButton advanceButton = this.FindViewById<GarmeroButton>(Resource.Id.advance_button);
            advanceButton.OnClick = () => GarmeroMainThread.InvokeOnMainThreadAsync(this.OpenCustomerInfoActivity);
            
            adapter.Add(mSelectedPayment);
            
            adapter.DisableClickEffectForViewType(0);
        }

        /// <summary>
        /// The progress dialog is dismissed before the response is checked, so it is already gone
        /// on both the success path and the snackbar path. The request model changes only when the
        /// customer info lookup succeeds.
        /// </summary>
        private async Task OpenCustomerInfoActivity()
        {
            GarmeroProgressDialog progressDialog = GarmeroProgressDialog.Create(this);
            
            var apiGenericRequest = await ApiPaymentDunningActions.GetLatestCustomerInfo(mSelectedPayment.CustomerId);

            progressDialog.Dismiss();
            
            if (apiGenericRequest.GetResponse(out PaymentDunningLatestCustomerInfo paymentDunningLatestCustomerInfo))
            {
                mPaymentDunningRequestModel.PaymentId = mSelectedPayment.PaymentId;
                mPaymentDunningRequestModel.CustomerInfo = new PaymentDunningRequestCustomerInfoModel(paymentDunningLatestCustomerInfo);
                
                PaymentDunningRequestCustomerInfoActivity.Start(this, mPaymentDunningRequestModel);                
            }
            else
            {
                GarmeroSnackbar.Show(this, apiGenericRequest);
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
        
        public static void Start(
            Activity activity, 
            PaymentAvailableForDunningModel paymentAvailableForDunning, 
            PaymentDunningType dunningType
        )
        {
            var intent = new Intent(activity, typeof(PaymentDunningRequestSelectedPaymentViewActivity));
            intent.PutModel(SELECTED_PAYMENT_PARAM, paymentAvailableForDunning);
            // A new request model is built on every start, so each visit to this screen begins a
            // fresh request.
            intent.PutModel(new PaymentDunningRequestModel(dunningType));
            
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
