/*
 * Shows a summary of a dunning request before it is sent. Dates and values come from the
 * simulation model and customer data from the request model, and both are read from the intent
 * that Start sets up. The simulation's Terms decide the next step. Without terms, the primary
 * button reads "send" and requests the dunning directly. With terms, it reads "advance" and opens
 * the first agreement step, passing the terms along.
 */
using System;
using Android.App;
using Android.Content;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class PaymentDunningRequestSummaryActivity : BaseCompatActivity
    {
        public const int REQUEST_CODE = 644;
        /// <summary>
        /// The simulation model is stored under this key, while the request model is stored without
        /// one.
        /// </summary>
        private const string SIMULATION_MODEL_PARAM = "simulationModel";
        /// <summary>
        /// Shared by OnCreate, FillFields and the button handlers.
        /// </summary>
        private Garmero.Core.PaymentDunningRequestModel mRequestModel;

        #region lifecycle

        protected override int LayoutResource => Resource.Layout.activity_payment_dunning_request_summary;

        protected override void OnCreate(global::Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ActivityUtils.OpenFromTheLeft(this);
            SetToolbarTitle(Resource.String.collection_of_overdue_payment);

            // Must be set before FillFields runs, because FillFields reads the customer data from
            // this field.
            mRequestModel = IntentUtils.GetModel<Garmero.Core.PaymentDunningRequestModel>(this.Intent);
            Garmero.Core.PaymentDunningSimulationModel simulationModel = IntentUtils.GetModel<Garmero.Core.PaymentDunningSimulationModel>(this.Intent, SIMULATION_MODEL_PARAM);

            FillFields(simulationModel);

            GarmeroButton primaryButton = FindViewById<GarmeroButton>(Resource.Id.primaryButton);

            // Null and empty terms both mean there is nothing to agree to, so the agreement steps
            // are skipped.
            if (string.IsNullOrEmpty(simulationModel.Terms))
            {
                primaryButton.SetText(Resource.String.send);
                primaryButton.OnClick = async () =>
                {
                    var dunning = await PaymentDunningHelper.Request(this, mRequestModel);

                    // With no dunning returned, nothing more happens and the user stays on this
                    // screen.
                    if (dunning == null)
                    {
                        return;
                    }

                    PaymentDunningHelper.OnDunningCreated(dunning);
                };
            }
            else
            {
                primaryButton.SetText(Resource.String.advance);
                primaryButton.OnClick = () =>
                {
                    // The terms travel along so the agreement screens can show them.
                    PaymentDunningRequestAgreementFirstStepActivity.Start(this, mRequestModel, simulationModel.Terms);
                };
            }
        }

        private void FillFields(Garmero.Core.PaymentDunningSimulationModel simulationModel)
        {
            Garmero.Droid.Components.TextViews.GarmeroDisplayText.Set(this.View, Resource.Id.startDate, simulationModel.StartDateFormatted);
            Garmero.Droid.Components.TextViews.GarmeroDisplayText.Set(this.View, Resource.Id.paymentValue, Garmero.Core.ValueFormat.FormatWithCurrencySymbol(simulationModel.Value));
            Garmero.Droid.Components.TextViews.GarmeroDisplayText feeValue = FindViewById<Garmero.Droid.Components.TextViews.GarmeroDisplayText>(Resource.Id.feeValue);
            // The hint for this field is set in code.
            feeValue.Hint = "Custo \"Negativação Serasa\"";
            feeValue.Text = Garmero.Core.ValueFormat.FormatWithCurrencySymbol(simulationModel.FeeValue);
            Garmero.Droid.Components.TextViews.GarmeroDisplayText.Set(this.View, Resource.Id.netValue, Garmero.Core.ValueFormat.FormatWithCurrencySymbol(simulationModel.NetValue));

            Garmero.Droid.Components.TextViews.GarmeroDisplayText.Set(this.View, Resource.Id.customerName, mRequestModel.CustomerInfo.Name);
            // Masked customer values go through SetOrShowEmptyFieldMessage, which deals with
            // fields that have no value.
            Garmero.Droid.Components.TextViews.GarmeroDisplayText.SetOrShowEmptyFieldMessage(this.View, Resource.Id.customerCpfCnpj, Garmero.Core.CpfCnpjMaskViewModel.Mask(mRequestModel.CustomerInfo.CpfCnpj));
            Garmero.Droid.Components.TextViews.GarmeroDisplayText.SetOrShowEmptyFieldMessage(this.View, Resource.Id.customerPhone, Garmero.Core.PhoneMaskViewModel.Mask(mRequestModel.CustomerInfo.PrimaryPhone));
            Garmero.Droid.Components.TextViews.GarmeroDisplayText.SetOrShowEmptyFieldMessage(this.View, Resource.Id.customerPostalCode, Garmero.Core.PostalCodeMaskViewModel.Mask(mRequestModel.CustomerInfo.PostalCode));
            string customerAddress = mRequestModel.CustomerInfo.Address;

            // The number is appended only when both parts are present. For example, address "Rua
            // A" and number "10" give "Rua A, 10", while an empty address stays empty even when a
            // number exists.
            if (!string.IsNullOrEmpty(customerAddress) && !string.IsNullOrEmpty(mRequestModel.CustomerInfo.AddressNumber))
            {
                customerAddress += $", {mRequestModel.CustomerInfo.AddressNumber}";
            }

            Garmero.Droid.Components.TextViews.GarmeroDisplayText.SetOrShowEmptyFieldMessage(this.View, Resource.Id.customerAddress, customerAddress);
            Garmero.Droid.Components.TextViews.GarmeroDisplayText.SetOrShowEmptyFieldMessage(this.View, Resource.Id.customerAddressAdditionalInfo, mRequestModel.CustomerInfo.Complement);
            // A missing city passes null through the null-conditional instead of throwing.
            Garmero.Droid.Components.TextViews.GarmeroDisplayText.SetOrShowEmptyFieldMessage(this.View, Resource.Id.customerCityDistrito, mRequestModel.CustomerInfo.City?.NameWithDistrictAndStateCode);
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            // Sends the toolbar home button through the same back path.
            OnBackPressed();
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            // Closing transition that pairs with the OpenFromTheLeft opening in OnCreate.
            ActivityUtils.CloseActivityToRight(this);
        }

        #endregion

        #region Start

        /// <summary>
        /// Stores both models in the intent; OnCreate reads each one back with the matching key.
        /// </summary>
        public static void Start(Activity activity, Garmero.Core.PaymentDunningRequestModel dunningRequestModel, Garmero.Core.PaymentDunningSimulationModel simulationModel)
        {
            Intent intent = new Intent(activity, typeof(PaymentDunningRequestSummaryActivity));
            IntentUtils.PutModel(intent, dunningRequestModel);
            IntentUtils.PutModel(intent, SIMULATION_MODEL_PARAM, simulationModel);

            activity.StartActivityForResult(intent, REQUEST_CODE);
        }

        #endregion

    }
}
