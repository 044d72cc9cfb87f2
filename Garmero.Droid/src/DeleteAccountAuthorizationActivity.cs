/*
 * Second step of account deletion, which confirms the critical action with a code. The critical
 * action and authorization device models arrive in the intent written by Start. Without a token
 * app, the continue button first asks the server to send a code to the masked phone number, then
 * switches to validating it. With a token app, the code field shows at once and every click
 * validates. A successful validation closes this screen and the deletion screen. OnNecessaryUpdate
 * refreshes the device, and closes both screens when the fetch fails or the device is locked.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Models.CriticalAction.Authorization;
using Garmero.Core.Models.CriticalAction.Authorization.Device.Models;
using Garmero.Droid.Components.InputText;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Utils.Views;
using Google.Android.Material.TextField;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class DeleteAccountAuthorizationActivity : BaseCompatActivity
    {
        /// <summary>
        /// Passed to StartActivityForResult by Start.
        /// </summary>
        public static int REQUEST_CODE = 637;
        
        /// <summary>
        /// Set after a successful code request; from then on the button validates instead of
        /// requesting.
        /// </summary>
        private bool mCodeRequested;
        
        private TextInputEditText mCodeText;
        
        private CriticalActionModel mCriticalActionModel;
        
        private AuthorizationDeviceModel mAuthorizationDeviceModel;
        
        private GarmeroButton mContinueButton;

        private TextView mRemoveAccountInfoText;

        private TextView mNumberText;

        protected override int LayoutResource => Resource.Layout.activity_delete_account_authorization;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetToolbarTitle(Resource.String.delete_account_form_authorization_method);
            // The fade-in animation is used for both the entering and the exiting activity.
            OverridePendingTransition(Resource.Animation.abc_fade_in, Resource.Animation.abc_fade_in);
            // These keys must match the ones written in Start.
            mCriticalActionModel = IntentUtils.GetModel<CriticalActionModel>(Intent, "criticalActionModel");
            mAuthorizationDeviceModel = IntentUtils.GetModel<AuthorizationDeviceModel>(Intent, "authorizationDeviceModel");
            mCodeText = FindViewById<TextInputEditText>(Resource.Id.activity_delete_account_authorization_activity_code);
            mRemoveAccountInfoText = FindViewById<TextView>(Resource.Id.activity_delete_account_authorization_delete_account_info);
            mNumberText = FindViewById<TextView>(Resource.Id.activity_delete_account_authorization_number);
            mRemoveAccountInfoText.Text = AndroidString.Get(Resource.String.delete_account_form_authorization_info, AuthorizationDeviceService.DeviceTypeName);
            mContinueButton = FindViewById<GarmeroButton>(Resource.Id.activity_delete_account_authorization_continue_button);
            mContinueButton.OnClick = async () =>
            {
                // With a token app enabled, the request step is skipped entirely.
                if (mCodeRequested || TokenAppService.HasTokenAppEnabled())
                {
                    await ValidateCode();
                }
                else
                {
                    await RequestCode();
                }
            };


            View contactSupportButton = FindViewById<LinearLayout>(Resource.Id.activity_delete_account_authorization_contact_support_container);
            // The token app path returns early, so the phone number text is never filled in and
            // the support button gets no click handler.
            if (TokenAppService.HasTokenAppEnabled())
            {
                ViewVisibilityUtils.SetVisible(contactSupportButton, false);
                ViewVisibilityUtils.SetVisible(mNumberText, false);
                ViewVisibilityUtils.SetParentVisible(mCodeText, true);
                mContinueButton.SetText(Resource.String.delete_account_form_authorization_validate_method);
                return;
            }

            UpdateAuthorizationDeviceNumber();

            ViewUtils.SetOnClickListener(contactSupportButton, () =>
            {
                FragmentViewActivity.Start(this, SideBarTabId.HELP_CENTER, -1);
            });
        }

        private void UpdateAuthorizationDeviceNumber()
        {
            // The phone number is shown masked by PhoneMaskViewModel.
            mNumberText.Text = AndroidString.Get(Resource.String.delete_account_form_authorization_phone, PhoneMaskViewModel.Mask(mAuthorizationDeviceModel.PhoneNumber));
        }

        private async Task ValidateCode()
        {
            CriticalActionAuthorizationResponseModel criticalActionAuthorizationResponse = new();
            // Uses the current model's key, which RequestCode may have replaced with the group
            // result.
            criticalActionAuthorizationResponse.AuthorizationKey = mCriticalActionModel.AuthorizationKey;
            criticalActionAuthorizationResponse.Code = mCodeText.RealText();
            
            // Field validation runs before any progress dialog or network call, and a failure just
            // returns.
            bool allowSend = new GarmeroTextInput(this).Validate(true, mCodeText);
            if (!allowSend)
            {
                return;
            }
            
            GarmeroProgressDialog progressDialog = GarmeroProgressDialog.Create(this);

            ApiGenericRequest deleteAccountResponse = await ApiConsumerActions.CriticalActionsValidate(criticalActionAuthorizationResponse);

            // Dismissed before the result is shown.
            DialogUtils.TryDismiss(progressDialog);

            if (deleteAccountResponse.ResponseRequest)
            {
                // On success, the deletion screen closes through CloseActivityWithUpdate, then
                // this screen closes.
                CloseActivityWithUpdate<DeleteAccountActivity>();
                ActivityUtils.CloseActivityToRight(this);

                return;
            }

            // On failure mCodeRequested is unchanged, so the user can correct the code and
            // validate again.
            GarmeroSnackbar.Build(this)
                .WithLength(GarmeroSnackbarLength.INDEFINITE)
                .WithActionText(Resource.String.action_ok)
                .WithText(deleteAccountResponse.ErrorMessage)
                .Show();
        }
        
        private async Task RequestCode()
        {
            GarmeroProgressDialog progressDialog = GarmeroProgressDialog.Create(this);

            ApiGenericRequest criticalActionGroup = await ApiCriticalActionActions.Group(mCriticalActionModel.Id);

            if (criticalActionGroup.GetResponse(out ObjectListModel<CriticalActionModel> criticalActions))
            {
                // The group response replaces the model, so the later validation sends its
                // AuthorizationKey. First throws if the list is empty.
                mCriticalActionModel = criticalActions.Data.First();
                mCodeRequested = true;
                
                // Shows the code field's parent layout.
                ViewVisibilityUtils.SetParentVisible(mCodeText, true);
                mContinueButton.SetText(Resource.String.delete_account_form_authorization_validate_method);
                
                GarmeroSnackbar.Build(this)
                    .WithText(Resource.String.delete_account_form_authorization_request_success)
                    .Show();
            }
            else
            {
                GarmeroSnackbar.Build(this)
                    .WithLength(GarmeroSnackbarLength.INDEFINITE)
                    .WithActionText(Resource.String.action_ok)
                    .WithText(criticalActionGroup.ErrorMessage)
                    .Show();
            }
            
            // Dismissed after the snackbar in both branches.
            DialogUtils.TryDismiss(progressDialog);
        }
        
        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            OnBackPressed();
        }

        /// <summary>
        /// Back never falls through to the default behavior; it closes with the right-side
        /// animation.
        /// </summary>
        public override void OnBackPressed() 
        {
            ActivityUtils.CloseActivityToRight(this);
        }

        /// <summary>
        /// async void, so the caller cannot await it. The device model and phone text are refreshed
        /// only when the fetch succeeds.
        /// </summary>
        public override async void OnNecessaryUpdate()
        {
            GarmeroProgressDialog progressDialog = GarmeroProgressDialog.Create(this);

            var authorizationDeviceLocked = false;
            ApiGenericRequest authorizationDeviceGetRequest = await ApiAuthorizationDeviceActions.Get();

            if (authorizationDeviceGetRequest.GetResponse(out AuthorizationDeviceModels authorizationDeviceModels))
            {
                authorizationDeviceLocked = authorizationDeviceModels.ActiveDevice.Locked;
                mAuthorizationDeviceModel = authorizationDeviceModels.ActiveDevice;
                UpdateAuthorizationDeviceNumber();
            }
            
            DialogUtils.TryDismiss(progressDialog);


            // Leaves the flow when the fetch failed or the active device is locked.
            if (authorizationDeviceGetRequest.ResponseRequest == false || authorizationDeviceLocked == true)
            {
                CloseActivityWithUpdate<DeleteAccountActivity>();
                ActivityUtils.CloseActivityToRight(this);
            }
        }
        
        /// <summary>
        /// Entry point; the result comes back to the calling activity under REQUEST_CODE.
        /// </summary>
        public static void Start(BaseCompatActivity activity, AuthorizationDeviceModel authorizationDeviceModel, CriticalActionModel criticalActionModel)
        {
            Intent intent = new Intent(activity, typeof(DeleteAccountAuthorizationActivity));
            IntentUtils.PutModel(intent, "criticalActionModel", criticalActionModel);
            IntentUtils.PutModel(intent, "authorizationDeviceModel", authorizationDeviceModel);
            
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
