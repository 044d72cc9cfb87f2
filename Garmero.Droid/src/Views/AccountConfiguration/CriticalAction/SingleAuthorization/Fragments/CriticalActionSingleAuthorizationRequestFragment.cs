/*
 * Asks the user to confirm sending an authorization code, showing the base class message and the
 * masked phone number of the shared authorization device. On proceed it shows a loading view and
 * fetches the action group for the current action's id. It then replaces the host's CriticalAction
 * with the matching entry and asks the host to move on. A failed request shows a snackbar and
 * leaves the step as it is.
 */
using System;
using Android.OS;
using Android.Views;
using Garmero.Core;
using Garmero.Core.Models.CriticalAction.Authorization;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.SingleAuthorization.Fragments
{
    public class CriticalActionSingleAuthorizationRequestFragment : CriticalActionSingleAuthorizationBaseStepFragment
    {
        protected override int LayoutResource => Resource.Layout.layout_critical_action_single_authorization_request;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // The phone number is masked before display.
            view.SetTextViewText(Resource.Id.criticalActionSingleAuthorizationRequestMessage, $"{BuildAuthorizationMessage()}{System.Environment.NewLine}O código será enviado para o número {PhoneMaskViewModel.Mask(SharedAuthorizationDevice.PhoneNumber)}");

            view.SetOnClickListener(Resource.Id.criticalActionSingleAuthorizationRequestProceedButton, SendCode);
            view.SetOnClickListener(Resource.Id.criticalActionSingleAuthorizationRequestCancelButton, () => OnBackPressed());
        }

        void SendCode()
        {
            // The lambda is async, so RunOnUiThread returns before the request ends; the code
            // after the await updates the views and the host.
            Activity.RunOnUiThread(async () =>
            {
                var loading = FullScreenCrossLoading.Create(Context, "Enviando código");

                // Refreshes the action group so the host gets the updated state of this action.
                var apiGenericRequest = await ApiCriticalActionActions.Group(StepHost.CriticalAction.Id);

                // The loading view is dismissed before the response is checked, so it closes on
                // success and on failure.
                loading.Dismiss();

                if (apiGenericRequest.GetResponse(out ObjectListModel<CriticalActionModel> response))
                {
                    // Find returns null if the refreshed list no longer contains the action, and
                    // that null is stored on the host.
                    StepHost.CriticalAction = response.Data.Find(action => action.Id == StepHost.CriticalAction.Id);

                    // Called only after CriticalAction is replaced, so the next step reads the
                    // refreshed model, which may be null.
                    StepHost.OnProceedRequested();
                }
                else
                {
                    // The host is not touched on failure, so the user can tap proceed again to
                    // retry.
                    GarmeroSnackbar.Show(this, apiGenericRequest);
                }
            });
        }
    }
}
