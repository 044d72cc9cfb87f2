/*
 * An exported activity that another app starts with an access_token extra; the extra must equal a
 * fixed string or the activity finishes at once. A logged-in user is asked straight away to allow
 * login. Otherwise LoginActivity is started for a result, and the question is asked only after it
 * returns Ok. Approving requests a user auth token from the API; the token, or the error code and
 * message, goes back in the result intent. A completion source carries that intent from whichever
 * dialog path ran to the dismiss listener, which sets the result and finishes.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using AndroidX.AppCompat.App;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Droid.Views.Authentication.Login.Activities;
using Android.Content.PM;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace Garmero.Droid.Views.Community.Activities
{    
    [Activity(
        Name = "garmero.garmero.CommunityLoginActivity",
        Theme = "@style/Theme.AppCompat.Translucent",
        Exported = true
    )]
    public class CommunityLoginActivity : AppCompatActivity
    {

        /// <summary>
        /// OnActivityResult never compares the request code, so any result reaching this activity
        /// is treated as the login result.
        /// </summary>
        private const int REQUEST_CODE = 97;
        private const string ACCESS_TOKEN_PARAM = "access_token"; 

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            MobileAlertManager.TrackAction(nameof(CommunityLoginActivity), "Abriu a tela");

            // A missing intent or missing extra compares as null, so it fails this check the same
            // way a wrong token does.
            if (Intent?.GetStringExtra(ACCESS_TOKEN_PARAM) != "<COMMUNITY_ACCESS_TOKEN>")
            {
                Finish();
                MobileAlertManager.Alert(nameof(CommunityLoginActivity), "Token Inválido");
                return;
            }

            if (SharedCurrentUser.Logged)
            {
                MobileAlertManager.TrackAction(nameof(CommunityLoginActivity), "Usuário logado");
                RequestLoginAuthorization();
            }
            else
            {
                MobileAlertManager.TrackAction(nameof(CommunityLoginActivity), "Usuário não logado");
                Intent intent = new Intent(this, typeof(LoginActivity));
                // This asks LoginActivity to close once login succeeds, so control comes back here
                // through OnActivityResult.
                intent.PutExtra("shouldCloseAfterLogin", true);
                StartActivityForResult(intent, REQUEST_CODE);
            }
        }

        void RequestLoginAuthorization()
        {
            MobileAlertManager.TrackAction(nameof(CommunityLoginActivity), "Solicitando autorização");
            // Each dialog path (positive, negative, cancel) puts its intent here, and the dismiss
            // listener waits on it. The result is therefore set only once a path has produced an
            // intent.
            SafeTaskCompletionSource<Intent> taskCompletionSource = new SafeTaskCompletionSource<Intent>();
            MaterialDialog materailDialog = MaterialDialogManager.Create(this, "Permitir login com Garmero");
            materailDialog.SetPositiveButton(Resource.String.yes, async () =>
            {
                MobileAlertManager.TrackAction(nameof(CommunityLoginActivity), "Autorização permitida, fazendo requisição para o Garmero");
                GarmeroProgressDialog progressDialog = GarmeroProgressDialog.Create(this);
                ApiGenericRequest request = await ApiCommunityActions.GenerateUserAuthToken();
                Intent intent = new Intent();
                // The "success" extra is always added with the raw request flag. The token is
                // added only when the response parses as JSON.
                intent.PutExtra("success", request.ResponseRequest);
                if (request.GetResponse(out JObject responseJson))
                {
                    intent.PutExtra(ACCESS_TOKEN_PARAM, responseJson.GetAttribute<string>("authToken"));
                    MobileAlertManager.TrackAction(nameof(CommunityLoginActivity), "Requisição bem sucedida");
                }
                else
                {
                    MobileAlertManager.TrackAction(nameof(CommunityLoginActivity), $"Requisição falhou {request.ErrorCode} / {request.ErrorMessage}");
                    intent.PutExtra("error_code", request.ErrorCode);
                    intent.PutExtra("error_message", request.ErrorMessage);
                }
                progressDialog.Dismiss();
                // Completing the task here releases the dismiss listener. If the dialog was
                // dismissed before the API call returned, the result waits for this line.
                taskCompletionSource.SetResult(intent);
            });
            materailDialog.SetNegativeButton(Resource.String.no, () =>
            {
                MobileAlertManager.TrackAction(nameof(CommunityLoginActivity), "Usuário cancelou");
                // Refusal returns Ok with an empty intent rather than Canceled, so the caller
                // tells approval apart by whether the extras are present.
                taskCompletionSource.SetResult(new Intent());
                materailDialog.Dismiss();
            });
            materailDialog.SetOnCancelListener(delegate
            {
                taskCompletionSource.SetResult(new Intent());
            });
            // The await makes SetResult and Finish happen after whichever button or cancel path
            // completes the task. There is a 200 ms pause before the activity finishes.
            materailDialog.SetOnDismissListener(async delegate
            {
                Intent intent = await taskCompletionSource.Task;
                SetResult(Result.Ok, intent);
                await Task.Delay(200);
                MobileAlertManager.Alert(nameof(CommunityLoginActivity), "Finalizando autorização");
                Finish();
            });
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            // Only a successful login leads back to the authorization dialog. Any other outcome
            // returns Canceled without asking.
            if (resultCode == Result.Ok)
            {
                RequestLoginAuthorization();
            }
            else
            {
                SetResult(Result.Canceled);
                Finish();
            }
            base.OnActivityResult(requestCode, resultCode, data);
        }
    }
}
