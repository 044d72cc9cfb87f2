/*
 * Static helpers behind the dunning screens. Each API call (Request, Simulate, Get, Cancel) shows
 * a progress dialog around the await and returns the parsed model on success. On failure it shows
 * a snackbar for the request and returns null, so callers must null-check the result.
 * OpenRequestActivity starts the request wizard and tracks its opening, and OnDunningCreated ends
 * the wizard by opening the new dunning and closing the wizard screens. Cancel has two layers: a
 * confirmation dialog that calls the awaiting overload and reports the result through a callback,
 * which OnActionSelected uses for the CANCEL popup action.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Garmero.Core;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Components.TextViews;

namespace Garmero.Droid
{
    public class PaymentDunningHelper
    {
        /// <summary>
        /// Without a payment the wizard starts at payment selection. With a payment it skips
        /// straight to the selected-payment screen.
        /// </summary>
        public static void OpenRequestActivity(Activity activity, PaymentModel paymentModel = null)
        {
            if (paymentModel == null)
                PaymentDunningRequestPaymentSelectionActivity.Start(activity);
            else
                // PaymentDunningType has no DUNNING member: the credit bureau, the one type the request
                // steps handle (PaymentDunningService).
                PaymentDunningRequestSelectedPaymentViewActivity.Start(activity, new PaymentAvailableForDunningModel(paymentModel), PaymentDunningType.CREDIT_BUREAU);

            // Tracked in both cases, so paymentModel may be null here.
            Garmero.Core.Managers.Segment.Trackers.PaymentDunningTracker.OnWizardOpened(paymentModel);
        }

        public static async Task<PaymentDunningModel> Request(BaseCompatActivity baseActivity,
            PaymentDunningRequestModel paymentDunningRequest)
        {
            var progressDialog = GarmeroProgressDialog.Create(baseActivity);

            var request = await ApiPaymentDunningActions.Post(paymentDunningRequest);

            progressDialog.Dismiss();

            // GetResponse both reports success and outputs the parsed dunning; on failure the
            // caller gets null and the snackbar has already been shown.
            if (request.GetResponse<PaymentDunningModel>(out var model))
                return model;
            
            GarmeroSnackbar.Show(baseActivity, request);

            return null;
        }

        public static async Task<PaymentDunningSimulationModel> Simulate(Activity activity,
            PaymentDunningRequestModel requestModel)
        {
            var progressDialog = GarmeroProgressDialog.Create(activity, "Aguarde, estamos calculando os valores desta Recuperação...");
            
            // Only the payment id and type are taken from the request model for the simulation.
            var request = await ApiPaymentDunningActions.Simulate(requestModel.PaymentId, requestModel.Type);
            
            progressDialog.Dismiss();

            if (request.GetResponse<PaymentDunningSimulationModel>(out var model))
                return model;
            
            GarmeroSnackbar.Show(activity, request);
            
            return null;
        }

        /// <summary>
        /// Chooses which activity to launch from: an open PaymentViewActivity first, then an open
        /// NavigationActivity, and otherwise the current activity.
        /// </summary>
        public static void OnDunningCreated(PaymentDunningModel dunningModel)
        {
            BaseCompatActivity activity;

            if (BaseCompatActivity.TryGetOpenedActivity(out PaymentViewActivity paymentViewActivity))
                activity = paymentViewActivity;
            else if (BaseCompatActivity.TryGetOpenedActivity(out NavigationActivity navigationActivity))
                activity = navigationActivity;
            else
                activity = BaseCompatActivity.CurrentActivity;

            PaymentDunningViewActivity.Start(activity, dunningModel);

            // Runs once the new dunning view has been posted. The view is marked for update, then
            // every wizard step is closed, with the two selection screens closed through
            // CloseActivityWithUpdate instead of CloseActivity. The success snackbar is built on
            // the new view because the screens it could otherwise attach to are being closed.
            ActivityUtils.RunAfterPosted<PaymentDunningViewActivity>(instance =>
            {
                instance.SetNecessaryUpdate();
                BaseCompatActivity.CloseActivity<PaymentDunningRequestAgreementSecondStepActivity>();
                BaseCompatActivity.CloseActivity<PaymentDunningRequestAgreementFirstStepActivity>();
                BaseCompatActivity.CloseActivity<PaymentDunningRequestSummaryActivity>();
                BaseCompatActivity.CloseActivity<PaymentDunningRequestDocumentationActivity>();
                BaseCompatActivity.CloseActivity<PaymentDunningRequestCustomerInfoActivity>();
                BaseCompatActivity.CloseActivity<PaymentDunningRequestSelectedPaymentViewActivity>();
                BaseCompatActivity.CloseActivityWithUpdate<PaymentDunningRequestPaymentSelectionActivity>();
                BaseCompatActivity.CloseActivityWithUpdate<PaymentDunningRequestTypeSelectActivity>();
                GarmeroSnackbar.Build(instance).WithText(Resource.String.request_dunning_success_message).Show(true);
            });
        }
        
        public static async Task<PaymentDunningModel> Get(Activity activity, string id)
        {
            var progressDialog = GarmeroProgressDialog.Create(activity);

            var request = await ApiPaymentDunningActions.Get(id);

            // Unlike the other calls, the dialog is closed through DialogUtils.TryDismiss, and
            // success is read from ResponseRequest, with the model cast from ResponseGet.
            DialogUtils.TryDismiss(progressDialog);

            if (request.ResponseRequest)
                return request.ResponseGet.Cast<PaymentDunningModel>();

            GarmeroSnackbar.Show(activity, request);
            
            return null;
        }

        /// <summary>
        /// Only shows the confirmation dialog. Nothing is sent until the positive button is
        /// pressed, and onCancel runs only when the cancellation returns a model.
        /// </summary>
        public static void Cancel(BaseCompatActivity baseActivity, PaymentDunningModel paymentDunningModel,
            Action<PaymentDunningModel> onCancel)
        {
            var textView = new CustomTextView(baseActivity);
            TextViewUtils.SetStyle(textView, Resource.Style.TextStyle_Body2);
            textView.Text = PaymentDunningService.BuildCancellationMessage(paymentDunningModel);

            var dialog = MaterialDialogManager.Create(baseActivity, "Cancelar recuperação");
            dialog.SetContentView(textView);
            dialog.SetNegativeButton(Resource.String.btn_return);
            dialog.SetPositiveButton(Resource.String.cancel_dunning, async () =>
            {
                var cancelled = await Cancel(baseActivity, paymentDunningModel);
                if (cancelled.IsNotNull())
                    onCancel(cancelled);
            });
        }

        public static async Task<PaymentDunningModel> Cancel(BaseCompatActivity baseActivity,
            PaymentDunningModel paymentDunningModel)
        {
            var progressDialog = GarmeroProgressDialog.Create(baseActivity, "Cancelando recuperação...");

            var request = await ApiPaymentDunningActions.Cancel(paymentDunningModel.Id);

            progressDialog.Dismiss();

            if (request.GetResponse<PaymentDunningModel>(out var model))
            {
                // The returned dunning may be awaiting cancellation rather than already cancelled,
                // and the success message differs to match.
                var message = model.StatusEnum.IsAwaitingCancellation()
                    ? "Solicitação de cancelamento da recuperação realizada com sucesso"
                    : "Cancelamento da recuperação realizada com sucesso.";

                GarmeroSnackbar.Build(baseActivity).WithText(message).Show(true);

                return model;
            }
            
            GarmeroSnackbar.Show(baseActivity, request);
            
            return null;
        }

        /// <summary>
        /// Only the CANCEL action is handled; any other popup action is ignored. onUpdateNecessary
        /// receives the dunning returned by the cancellation.
        /// </summary>
        public static void OnActionSelected(BaseCompatActivity baseActivity, PopupObject<PaymentDunningModel> popupObject,
            Action<PaymentDunningModel> onUpdateNecessary)
        {
            var action = popupObject.EnumAction.Cast<PaymentDunningActionEnum>();

            if (action == PaymentDunningActionEnum.CANCEL)
                Cancel(baseActivity, popupObject.Model, onUpdateNecessary);
        }
    }
}
