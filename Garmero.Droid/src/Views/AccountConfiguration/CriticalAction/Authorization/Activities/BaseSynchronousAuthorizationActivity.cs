/*
 * Runs a confirm-code screen that authorizes a critical action, either with a code from a token
 * app or with a code sent by SMS. On creation it reads the action type from the intent and
 * refreshes the authorization device. On success it shows either the code-entry state (token app
 * enabled) or an SMS request state; on failure it shows a network problem with a retry. In SMS
 * mode, requesting a code stores the returned group model, and the resend link and validation
 * later read its id. Subclasses supply the action payload, the prompt prefix and the callbacks for
 * a validated code or a blocked device.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Garmero.Droid.Components.ImageViews;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.Configuration.Dialogs;
using static Garmero.Core.Services.SynchronousCriticalActionService;
using Garmero.Core;
using Garmero.Core.Models.CriticalAction.Authorization;
using Garmero.Core.Services;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.Authorization.Activities
{
    [Activity]
    public abstract class BaseSynchronousAuthorizationActivity : BaseCompatActivity
    {
        /// <summary>
        /// Request code passed to StartActivityForResult by Start, so the launching activity can
        /// match this screen's result in its OnActivityResult.
        /// </summary>
        public const int REQUEST_CODE = 131;
        public const string ACTION_TYPE_PARAM = "action_type";

        GarmeroLoadingLayout mLoadingLayout;
        GarmeroButton mGarmeroButton;
        CustomTextView mLinkText;
        EditText mCodeEditText;
        CustomImageView mImageView;
        /// <summary>
        /// Group returned by RequestCode in SMS mode. Each successful device fetch resets it to
        /// null, and the SMS resend and SMS validation read its Id. The token-app validation path
        /// does not read it, so null is acceptable there.
        /// </summary>
        CriticalActionGroupModel mCriticalActionGroupModel;

        protected CriticalActionType CriticalActionType;

        protected override int LayoutResource => Resource.Layout.activity_confirm_code;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ActivityUtils.OpenFromTheLeft(this);

            // The action type travels in the intent under ACTION_TYPE_PARAM, written by Start, and
            // is sent with every request and validation below.
            CriticalActionType = IntentUtils.GetEnum<CriticalActionType>(Intent, ACTION_TYPE_PARAM);

            mCodeEditText = FindViewById<EditText>(Resource.Id.code_edit_text);
            mLinkText = FindViewById<CustomTextView>(Resource.Id.resend_code_label);
            mGarmeroButton = FindViewById<GarmeroButton>(Resource.Id.confirm_code_button);
            mImageView = FindViewById<CustomImageView>(Resource.Id.code_image_view);
            mLoadingLayout = FindViewById<GarmeroLoadingLayout>(Resource.Id.garmero_loadingLayout);
            // The retry button of the loading layout re-runs the same fetch, so a failed device
            // update can be retried without reopening the screen.
            mLoadingLayout.OnTryAgainAction = FetchActiveDevice;
            FetchActiveDevice();
        }

        /// <summary>
        /// Refreshes the authorization device and then picks the screen state. The continuation
        /// runs off the UI thread, so all view work is marshalled back with RunOnUiThread.
        /// </summary>
        void FetchActiveDevice()
        {
            mLoadingLayout.StartLoading();
            AuthorizationDeviceService.UpdateAuthorizationDevice()
                .ContinueWith(completedTask =>
                {
                    RunOnUiThread(() =>
                    {
                        // A true result means the device was updated; false falls through to the
                        // network problem view, whose retry calls this method again.
                        if (completedTask.Result)
                        {
                            mLoadingLayout.FinishLoading();
                            mCriticalActionGroupModel = null;
                            TextViewUtils.SetTextViewText(View, Resource.Id.title_view_text,
                                $"Autorização {SharedAuthorizationDevice.AuthorizationTypeName}");

                            // A token app means no code has to be requested first, so the screen
                            // goes straight to code entry; otherwise the user must first ask for
                            // an SMS code.
                            if (TokenAppService.HasTokenAppEnabled())
                            {
                                SetAwaitingAuthorizationContext();
                                return;
                            }

                            SetRequestSmsCodeContext();
                            return;
                        }

                        mLoadingLayout.NetworkProblem();
                    });
                });
        }

        /// <summary>
        /// Turns the screen into code entry: shows and focuses the code field, then wires the link
        /// and the confirm button for either token-app or SMS mode.
        /// </summary>
        void SetAwaitingAuthorizationContext()
        {
            mCodeEditText.SetParentVisible(true);
            mCodeEditText.RequestFocus();
            Keyboard.Show(mCodeEditText);

            TextView instructionalText = FindViewById<TextView>(Resource.Id.instruction_view_text);
            if (TokenAppService.HasTokenAppEnabled())
            {
                mLinkText.SetVisible(false);
                mImageView.SetImageResource(Resource.Drawable.ic_token_app);
                instructionalText.Text = "Informe abaixo o código.";
            }
            else
            {
                instructionalText.Text =
                    $"Informe abaixo o código enviado para o número {PhoneMaskViewModel.Mask(UserSharedSettings.AuthorizationDevice?.PhoneNumber)}.";
                mLinkText.Text = "~link!Reenviar código!link~";
                mLinkText.SetOnClickListener(() =>
                {
                    // Guards against repeated taps: the link is made unclickable here and
                    // re-enabled by EnableClickableAfter(300), which is scheduled as soon as the
                    // resend is dispatched rather than when it finishes.
                    if (!mLinkText.Clickable) return;
                    mLinkText.Clickable = false;
                    Keyboard.Hide();
                    GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
                    {
                        FullScreenCrossLoading crossLoading =
                            FullScreenCrossLoading.Create(this, "Enviando código");
                        ApiGenericRequest result =
                            await ApiCriticalActionActions.ResendAuthorizationTokenSms(mCriticalActionGroupModel.Id);
                        crossLoading.Dismiss();
                        if (result.ResponseRequest)
                        {
                            GarmeroSnackbar.Build(this)
                                .WithText("Código reenviado com sucesso.")
                                .Show();
                            return;
                        }

                        GarmeroSnackbar.Show(this, result);
                    });
                    mLinkText.EnableClickableAfter(300);
                });
            }

            mGarmeroButton.SetText(ButtonText);
            mGarmeroButton.OnClick = () =>
            {
                Keyboard.Hide();

                // Validation failure stops here, before any loading overlay or network call.
                if (EditTextValidator.IsInvalid(mCodeEditText, this, true)) return;
                GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
                {
                    FullScreenCrossLoading crossLoading = FullScreenCrossLoading.Create(this, "Validando código");
                    await ValidateCode(mCriticalActionGroupModel, mCodeEditText.Text,
                        TokenAppService.HasTokenAppEnabled());
                    crossLoading.Dismiss();
                });
            };
        }

        /// <summary>
        /// Initial SMS state: explains that a code will be sent to the masked phone number and
        /// offers a link to change that number.
        /// </summary>
        void SetRequestSmsCodeContext()
        {
            FindViewById<TextView>(Resource.Id.instruction_view_text).Text =
                $"{BodyPrefix}, é necessário autorizar por meio do seu Token SMS. O código será enviado para o número {PhoneMaskViewModel.Mask(UserSharedSettings.AuthorizationDevice?.PhoneNumber)}.";

            mLinkText.Text = "~link!Alterar número.!link~";
            mLinkText.SetOnClickListener(() =>
            {
                // Opens the informations tab; when that activity returns Ok, OnActivityResult
                // refetches the device so a changed phone number is picked up.
                FragmentViewActivity.Start(this, SideBarTabId.INFORMATIONS);
            });

            mGarmeroButton.SetText(Resource.String.sms_authorization_fragment_request_code_button_label);
            mGarmeroButton.OnClick = () =>
            {
                GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
                {
                    FullScreenCrossLoading crossLoading = FullScreenCrossLoading.Create(this, "Enviando código");
                    mCriticalActionGroupModel = await RequestCode();
                    crossLoading.Dismiss();
                    // Only a successful request moves to code entry, which also replaces this
                    // button's OnClick with the validation handler; on failure RequestCode has
                    // already shown a snackbar and the button keeps requesting codes.
                    if (mCriticalActionGroupModel!=null)
                        SetAwaitingAuthorizationContext();
                });
            };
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

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == FragmentViewActivity.REQUEST_CODE
                && resultCode == Result.Ok)
            {
                FetchActiveDevice();
            }
        }

        /// <summary>
        /// Asks the service to send a code for this action and returns the created group, or shows
        /// the error in a snackbar and returns null. Result is read only after the await, when the
        /// task has already completed.
        /// </summary>
        async Task<CriticalActionGroupModel> RequestCode()
        {
            var sendCodeTask = SynchronousCriticalActionService.RequestCode(CriticalActionType, GetSynchronousCriticalAction());
            await Task.Run(async () => { await sendCodeTask; });
            if (sendCodeTask.Result.GetResponse(out CriticalActionGroupModel criticalActionModel))
            {
                return criticalActionModel;
            }

            GarmeroSnackbar.Show(this, sendCodeTask.Result);
            return null;
        }

        /// <summary>
        /// Validates the typed code. With a token app the code is checked by RequestCodeAndValidate
        /// without any group id; with SMS it is checked against the group's Id. Success goes to
        /// OnCodeValidated, an error message containing the text " 0 " opens the blocked-token
        /// dialog whose action is OnDeviceBlocked, and any other failure is shown in a snackbar.
        /// </summary>
        async Task ValidateCode(CriticalActionGroupModel actionGroupModel, string token, bool isTokenApp)
        {
            var sendCodeTask = isTokenApp
                ? RequestCodeAndValidate(CriticalActionType,
                    GetSynchronousCriticalAction(), token)
                : SynchronousCriticalActionService.ValidateCode(CriticalActionType, GetSynchronousCriticalAction(),
                    actionGroupModel.Id, token);

            await Task.Run(async () => { await sendCodeTask; });

            if (sendCodeTask.Result.ResponseRequest)
            {
                OnCodeValidated(sendCodeTask.Result);
                return;
            }

            if (sendCodeTask.Result.ErrorMessage.Contains(" 0 "))
            {
                TokenBlockedInformationDialog.Show(this, OnDeviceBlocked);
                return;
            }

            GarmeroSnackbar.Show(this, sendCodeTask.Result);
        }

        /// <summary>
        /// Launches the concrete subclass T for result, putting the action type and the action
        /// model into the intent that OnCreate and subclasses read back.
        /// </summary>
        public static void Start<T, TY>(Activity activity, CriticalActionType actionType, TY synchronousCriticalAction)
            where T : BaseSynchronousAuthorizationActivity
            where TY : SynchronousCriticalAction, new()
        {
            var intent = new Intent(activity, typeof(T));
            intent.PutEnum(ACTION_TYPE_PARAM, actionType);
            intent.PutModel(synchronousCriticalAction);
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }

        /// <summary>
        /// Leading words of the SMS request instruction, inserted before the fixed sentence in
        /// SetRequestSmsCodeContext.
        /// </summary>
        protected abstract string BodyPrefix { get; }
        /// <summary>
        /// Label of the confirm button in code-entry state; the SMS request state always uses its
        /// own fixed label.
        /// </summary>
        protected virtual int ButtonText { get; } = Resource.String.token_app_authorization_fragment_button;

        /// <summary>
        /// Called on each request and validation, so it must return the action payload that matches
        /// CriticalActionType.
        /// </summary>
        protected abstract SynchronousCriticalAction GetSynchronousCriticalAction();

        protected abstract void OnCodeValidated(ApiGenericRequest apiGenericRequest);

        protected abstract void OnDeviceBlocked();
    }
}
