/*
 * Shows a yes/no dialog asking the user to authorize account-manager access for the request with
 * the given id. Choosing yes shows a progress dialog, calls the authorize API and reports the
 * outcome in a snackbar. Choosing no only closes the dialog.
 */
using Android.App;
using Android.Content;
using Garmero.Core;
using Garmero.Core.Actions.UserImpersonationRequest;
using Garmero.Droid.Components.SnackBar;

namespace Garmero.Droid.Utils.UserImpersonationRequest
{
    public class UserImpersonationRequestDialog
    {

        public static void Show(Activity activity, long id)
        {
            MaterialDialog materialDialog = MaterialDialogManager.Create("Autorizar acesso", "Deseja autorizar acesso ao seu gerente de contas?");
            materialDialog.SetNegativeButton(Resource.String.no);
            materialDialog.SetPositiveButton(Resource.String.yes, async () =>
            {
                GarmeroProgressDialog progressDialog = GarmeroProgressDialog.Create(activity, "Autorizando solicitação...");

                ApiGenericRequest response = await ApiUserImpersonationRequestActions.Authorize(id);
                
                // Dismissed before the result is checked, so the progress dialog closes on both
                // success and failure.
                progressDialog.Dismiss();
                
                if (response.ResponseRequest)
                {
                    GarmeroSnackbar.Build(activity)
                                 .WithText("Acesso autorizado com sucesso")
                                 .Show();
                }
                else
                {
                    // On failure the response itself is passed to the snackbar, so the server's
                    // error is what the user sees.
                    GarmeroSnackbar.Show(activity, response);
                }
            });

        }

    }
}
