/*
 * Shows the details of a pending change of the user's authorization device and lets the user redo
 * or cancel it. The static Start overloads load or receive the request model and the current
 * device model and pass both in the intent. OnCreate reads them back, fills the status, date and
 * device fields, and wires the update button. The options menu offers cancellation when the
 * request allows it. Cancel calls the API, informs the user through an activity underneath, and
 * closes this screen with a slide transition matching the one it opened with.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Garmero.Core;
using Garmero.Core.Models.CriticalAction.Authorization.Device.Enums;
using Garmero.Core.Models.CriticalAction.Authorization.Device.Models;
using Garmero.Droid.Components;
using Garmero.Droid.Components.Attachment;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.DeviceUpdateRequest.Adapters;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.DeviceUpdateRequest.Activities
{
    [Activity]
    public class DeviceUpdateRequestDetailActivity : BaseCompatActivity
    {
        /// <summary>
        /// Request code sent with StartActivityForResult when this screen is opened.
        /// </summary>
        public const int REQUEST_CODE = 844;

        /// <summary>
        /// Id linking the cancel menu item created in OnCreateOptionsMenu to its handling in
        /// OnOptionsItemSelected.
        /// </summary>
        private const int CANCEL_MENU_ITEM_ID = 587;
        /// <summary>
        /// Intent key for the current device model; the request model is stored under the default
        /// key of PutModel and GetModel.
        /// </summary>
        private const string CURRENT_DEVICE_MODEL_PARAM = "currentDeviceModel";

        private AuthorizationDeviceUpdateRequestModel mDeviceUpdateRequestModel;
        private AuthorizationDeviceModel mAuthorizationDeviceModel;
        private DeviceUpdateRequestDomainStatusAdapter mDomainStatusAdapter;
        private GarmeroDisplayText mStatusDisplayText;
        private GarmeroDisplayText mCurrentDeviceDisplayText;
        private GarmeroDisplayText mNewDeviceDisplayText;
        private GarmeroDisplayText mRequestDateDisplayText;

        protected override int LayoutResource => Resource.Layout.activity_device_update_request_detail;

        protected override void OnCreate(Bundle? savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ActivityUtils.OpenFromTheLeft(this);
            SetToolbarTitle(Resource.String.toolbar_device_title);

            // Both models must have been put in the intent by the Start overload that takes them,
            // and they are read before any view is filled.
            mDeviceUpdateRequestModel = IntentUtils.GetModel<AuthorizationDeviceUpdateRequestModel>(Intent);
            mAuthorizationDeviceModel = IntentUtils.GetModel<AuthorizationDeviceModel>(Intent, CURRENT_DEVICE_MODEL_PARAM);
            // The adapter gets a delegate, so it reads the current model's status each time it
            // translates or picks a color.
            mDomainStatusAdapter = new DeviceUpdateRequestDomainStatusAdapter(() => mDeviceUpdateRequestModel.StatusEnum);
            mStatusDisplayText = FindViewById<GarmeroDisplayText>(Resource.Id.display_text_status);
            mCurrentDeviceDisplayText = FindViewById<GarmeroDisplayText>(Resource.Id.display_text_current_device);
            mNewDeviceDisplayText = FindViewById<GarmeroDisplayText>(Resource.Id.display_text_new_device);
            mRequestDateDisplayText = FindViewById<GarmeroDisplayText>(Resource.Id.display_text_request_date);

            var attachmentView = FindViewById<AttachmentView>(Resource.Id.attachment_view_selfie);
            attachmentView.SetAdapter(new DeviceUpdateRequestSelfieAttachmentAdapter(mDeviceUpdateRequestModel.RejectReason));
            // The selfie attachment is read-only here, with the rejection reason given to its
            // adapter.
            attachmentView.CanAdd(false);
            var updateDeviceButton = FindViewById<GarmeroButton>(Resource.Id.button_device_update);
            // The update button appears only for a rejected request. Token app devices go to the
            // selfie tips flow and others to the host flow.
            updateDeviceButton.SetVisible(mDeviceUpdateRequestModel.StatusEnum == AuthorizationDeviceUpdateRequestStatus.REJECTED);
            ViewUtils.SetOnClickListener(updateDeviceButton, () =>
            {
                if (mDeviceUpdateRequestModel.AuthorizationDevice.IsTokenApp)
                    DeviceUpdateRequestSelfieTipsActivity.Start(this, mDeviceUpdateRequestModel.AuthorizationDevice);
                else
                    DeviceUpdateRequestHostActivity.Start(this, mDeviceUpdateRequestModel.AuthorizationDevice);
            });

            FillFields();
        }

        private void FillFields()
        {
            mStatusDisplayText.SetText(mDomainStatusAdapter.Translate(), false, false, mDomainStatusAdapter.GetColor());
            mRequestDateDisplayText.SetText(DateFormat.GetDateStringFormatted(mDeviceUpdateRequestModel.DateCreated));

            // There are three display cases. A change of device type shows type names with
            // matching hints. A swap of token app phones shows model names. Otherwise both masked
            // phone numbers are shown under the layout's own hints.
            if (mAuthorizationDeviceModel.Type != mDeviceUpdateRequestModel.AuthorizationDevice.Type)
            {
                mCurrentDeviceDisplayText.Hint = "Forma de autorização atual";
                mCurrentDeviceDisplayText.Text = mAuthorizationDeviceModel.TypeName;

                mNewDeviceDisplayText.Hint = "Nova forma de autorização";
                mNewDeviceDisplayText.Text = mDeviceUpdateRequestModel.AuthorizationDevice.TypeName;
            }
            else if (mAuthorizationDeviceModel.IsTokenApp)
            {
                mCurrentDeviceDisplayText.Hint = "Celular atual";
                mCurrentDeviceDisplayText.Text = mAuthorizationDeviceModel.DeviceModelName;

                mNewDeviceDisplayText.Hint = "Celular novo";
                mNewDeviceDisplayText.Text = mDeviceUpdateRequestModel.AuthorizationDevice.DeviceModelName;
            }
            else
            {
                mCurrentDeviceDisplayText.Text = PhoneMaskViewModel.Mask(mAuthorizationDeviceModel.PhoneNumber);
                mNewDeviceDisplayText.Text = PhoneMaskViewModel.Mask(mDeviceUpdateRequestModel.AuthorizationDevice.PhoneNumber);
            }
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // The cancel item is added only when the request model allows cancelling.
            if (mDeviceUpdateRequestModel.CanBeCancelled)
            {
                var cancelRequestMenuItem = menu.Add(0, CANCEL_MENU_ITEM_ID, 0, Resource.String.menu_cancel_device_update_request);
                cancelRequestMenuItem.SetIcon(DrawableUtils.GetDrawableCompat(Resource.Drawable.ic_clear_black_24dp));
                cancelRequestMenuItem.SetShowAsAction(ShowAsAction.IfRoom);
            }

            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == CANCEL_MENU_ITEM_ID)
            {
                // Cancel runs only from the dialog's positive button; the base handler is still
                // called for every item.
                MaterialDialogManager.Create(this, title: null, text: "Tem certeza que deseja cancelar a solicitação de alteração do dispositivo seguro?")
                    .SetPositiveButton(Resource.String.button_ok, Cancel)
                    .SetNegativeButton(Resource.String.button_cancel);
            }

            return base.OnOptionsItemSelected(item);
        }

        private void Cancel()
        {
            GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
            {
                // The loading overlay is dismissed right after the request, before either outcome
                // is handled.
                var crossLoading = FullScreenCrossLoading.Create(this, "Cancelando alteração do\ndispositivo seguro");
                var genericRequest = await ApiAuthorizationDeviceUpdateRequestActions.Cancel(mDeviceUpdateRequestModel.Id);

                crossLoading.Dismiss();
                if (genericRequest.ResponseRequest)
                {
                    // The success snackbar goes to an open FragmentViewActivity, or else a
                    // NavigationActivity, because this screen closes right after. With neither
                    // open, no message is shown.
                    BaseCompatActivity? activity = null;
                    if (TryGetOpenedActivity<FragmentViewActivity>(out var fragmentViewActivity))
                        activity = fragmentViewActivity;
                    else if (TryGetOpenedActivity<NavigationActivity>(out var navigationActivity))
                        activity = navigationActivity;

                    if (activity != null)
                        GarmeroSnackbar.Build(activity).WithText("Sua solicitação de alteração do dispositivo seguro foi cancelada com sucesso.").Show(true);

                    SetNecessaryUpdate();
                    // Closing through OnBackPressed also plays the slide-to-the-right transition.
                    OnBackPressed();
                }
                else
                {
                    // On failure the screen stays open and the snackbar is built from the failed
                    // request.
                    GarmeroSnackbar.Show(this, genericRequest);
                }
            });
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            // The toolbar home button closes the screen the same way as the back button.
            OnBackPressed();
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            // Runs after the base call and pairs with OpenFromTheLeft in OnCreate.
            ActivityUtils.CloseActivityToRight(this);
        }

        /// <summary>
        /// Loads the request from the API on the main thread before deciding whether to open the
        /// screen.
        /// </summary>
        public static void Start(Activity activity)
        {
            GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
            {
                var crossLoading = FullScreenCrossLoading.Create(activity, "Carregando informações");
                var genericRequest = await ApiAuthorizationDeviceUpdateRequestActions.Get();
                if (genericRequest.GetResponse(out AuthorizationDeviceUpdateRequestModel updateRequestModel))
                {
                    crossLoading.Dismiss();
                    // Only a rejected request opens this screen; any other status gets a snackbar
                    // and stops.
                    if (!updateRequestModel.StatusEnum.IsRejected())
                    {
                        GarmeroSnackbar.Build(activity).WithText("As ações necessárias para esta atualização de dispositivo já foram realizadas.").Show(true);
                        return;
                    }

                    // Fetches the authorization device with no overlay shown. On success, the
                    // current device passed on is UserSharedSettings.AuthorizationDevice, not this
                    // response.
                    var authorizationDeviceGenericRequest = await ApiAuthorizationDeviceActions.Get();
                    if (authorizationDeviceGenericRequest.ResponseRequest)
                        Start(activity, UserSharedSettings.AuthorizationDevice, updateRequestModel);
                    else
                        GarmeroSnackbar.Show(activity, authorizationDeviceGenericRequest);
                }
                else
                {
                    crossLoading.Dismiss();
                    GarmeroSnackbar.Show(activity, genericRequest);
                }
            });
        }

        public static void Start(Activity activity, AuthorizationDeviceModel activeDevice, AuthorizationDeviceUpdateRequestModel authorizationDeviceUpdateRequestModel)
        {
            var intent = new Intent(activity, typeof(DeviceUpdateRequestDetailActivity));
            // The request model goes under PutModel's default key and the active device under
            // CURRENT_DEVICE_MODEL_PARAM, matching the reads in OnCreate.
            intent.PutModel(authorizationDeviceUpdateRequestModel);
            intent.PutModel(CURRENT_DEVICE_MODEL_PARAM, activeDevice);
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
