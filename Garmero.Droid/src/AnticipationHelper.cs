/*
 * Wraps each anticipation API call in the same sequence: create a progress dialog, await the
 * ApiAnticipationActions call, dismiss the dialog, then either cast the response payload to a
 * model or show the error in a snackbar and return null. Callers therefore read null as "failed,
 * and already reported to the user" for every method here except Get, which reports only when
 * asked. Request and Agree also notify AnticipationTracker of the outcome. The
 * ResolveAnticipationActivity overloads fetch an anticipation by id and send it to the contract
 * screen or the detail screen.
 */
using Android.App;
using Garmero.Core;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Droid.Components;
using Garmero.Droid.Components.SnackBar;
using System.Threading.Tasks;

namespace Garmero.Droid
{
    public static class AnticipationHelper
    {
        /// <summary>
        /// Declared async void, so callers cannot await it or observe its failures; it only fetches
        /// with error display enabled and then hands off to the model overload.
        /// </summary>
        public static async void ResolveAnticipationActivity(Activity activity, string anticipationId)
        {
            AnticipationModel anticipation = await Get(activity, anticipationId, showErrorMessage: true);
            // Get has already shown the snackbar when it returns null, so no screen is opened in
            // that case.
            if (ObjectUtils.IsNotNull(anticipation))
                ResolveAnticipationActivity(activity, anticipation);
        }

        public static void ResolveAnticipationActivity(Activity activity, AnticipationModel anticipationModel)
        {
            // An anticipation whose terms still need signing goes to the contract overview, with
            // the flag set to true; any other anticipation opens the detail view.
            if (anticipationModel.ShouldSignTerms())
            {
                AnticipationContractOverviewActivity.Start(activity, anticipationModel, true);
            }
            else
            {
                AnticipationViewActivity.Start(activity, anticipationModel);
            }
        }

        public static async Task OpenRequestActivity(Activity activity, PaymentModel paymentModel, InstallmentModel installmentModel)
        {
            // The payment takes priority: if both are given, the installment is ignored; if the
            // payment is null, the installment is sent even when it is also null.
            object toSimulate = paymentModel.IsNotNull() ? paymentModel : installmentModel;
            // Simulate returns null after reporting the failure, so the request screen opens only
            // for a successful simulation.
            AnticipationSimulationModel simulation = await Simulate(activity, toSimulate);
            if (simulation != null)
                AnticipationRequestActivity.Start(activity, simulation);
        }

        public static async Task<AnticipationSimulationModel> Simulate(Activity activity, object objToSimulate)
        {
            var garmeroProgress = GarmeroProgressDialog.Create(activity);
            ApiGenericRequest response = await ApiAnticipationActions.Simulate(objToSimulate);
            // Here the dialog is closed directly, as soon as the call returns; the other methods
            // go through DelayedDismiss instead.
            garmeroProgress.Dismiss();

            // Simulate, Request, CancelScheduled, Agree and Disagree read their result from
            // ResponsePost; only Get reads ResponseGet.
            if (response.ResponseRequest)
                return response.ResponsePost.Cast<AnticipationSimulationModel>();

            GarmeroSnackbar.Show(activity, response);
            return null;
        }

        public static async Task<AnticipationModel> Request(Activity activity, AnticipationRequestModel requestModel, AnticipationSimulationModel simulatedAnticipation)
        {
            GarmeroProgressDialog progressDialog = GarmeroProgressDialog.Create(activity);
            ApiGenericRequest response = await ApiAnticipationActions.Request(requestModel);
            DialogUtils.DelayedDismiss(progressDialog);

            if (response.ResponseRequest)
            {
                AnticipationModel requestedAnticipation = response.ResponsePost.Cast<AnticipationModel>();
                // The tracker receives the model the server returned; on failure it receives the
                // simulated model instead, because no requested model exists then.
                AnticipationTracker.OnRequestSuccessful(requestedAnticipation, false);
                return requestedAnticipation;
            }
            else
            {
                AnticipationTracker.OnRequestFailed(simulatedAnticipation, response.ErrorMessage, false);
                GarmeroSnackbar.Show(activity, response);
                return null;
            }
        }

        public static async Task<AnticipationModel> CancelScheduled(Activity activity, string anticipationId)
        {
            GarmeroProgressDialog progressDialog = GarmeroProgressDialog.Create(activity);
            ApiGenericRequest response = await ApiAnticipationActions.CancelScheduled(anticipationId);
            DialogUtils.DelayedDismiss(progressDialog);

            if (response.ResponseRequest)
            {
                // A confirmation snackbar is shown before the updated anticipation is returned to
                // the caller.
                var successMessage = GarmeroSnackbar.Build(activity)
                    .WithText(Resource.String.anticipation_scheduled_cancelled);
                successMessage.Show();
                return response.ResponsePost.Cast<AnticipationModel>();
            }
            else
            {
                GarmeroSnackbar.Show(activity, response);
                return null;
            }
        }

        /// <summary>
        /// showErrorMessage defaults to false, so failures are silent unless the caller opts in;
        /// ResolveAnticipationActivity opts in.
        /// </summary>
        public static async Task<AnticipationModel> Get(Activity activity, string anticipationId, bool showErrorMessage = false)
        {
            GarmeroProgressDialog progressDialog = GarmeroProgressDialog.Create(activity);
            ApiGenericRequest response = await ApiAnticipationActions.Get(anticipationId);
            DialogUtils.DelayedDismiss(progressDialog);

            if (response.ResponseRequest)
                return response.ResponseGet.Cast<AnticipationModel>();

            if (showErrorMessage)
                GarmeroSnackbar.Show(activity, response);

            return null;
        }

        public static async Task<AnticipationModel> Agree(Activity activity, string anticipationId, bool authorizeGarmeroExternalOptIn)
        {
            GarmeroProgressDialog progressDialog = GarmeroProgressDialog.Create(activity);
            ApiGenericRequest response = await ApiAnticipationActions.Agree(anticipationId, authorizeGarmeroExternalOptIn);
            DialogUtils.DelayedDismiss(progressDialog);

            if (response.ResponseRequest)
            {
                AnticipationModel anticipationModel = response.ResponsePost.Cast<AnticipationModel>();
                // The contract-signed event is tracked only on success; a failed Agree is only
                // shown in the snackbar.
                AnticipationTracker.OnContractSigned(anticipationModel);
                return anticipationModel;
            }
            else
            {
                GarmeroSnackbar.Show(activity, response);
                return null;
            }
        }

        public static async Task<AnticipationModel> Disagree(Activity activity, string anticipationId)
        {
            GarmeroProgressDialog progressDialog = GarmeroProgressDialog.Create(activity);
            ApiGenericRequest response = await ApiAnticipationActions.Disagree(anticipationId);
            DialogUtils.DelayedDismiss(progressDialog);

            if (response.ResponseRequest)
            {
                // Unlike Agree, a successful Disagree triggers no tracker call.
                return response.ResponsePost.Cast<AnticipationModel>();
            }
            else
            {
                GarmeroSnackbar.Show(activity, response);
                return null;
            }
        }
    }
}
