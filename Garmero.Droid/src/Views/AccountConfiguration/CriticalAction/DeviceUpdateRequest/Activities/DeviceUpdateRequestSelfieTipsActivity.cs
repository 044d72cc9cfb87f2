/*
 * Shows selfie tips before the camera step. The screen slides up from the bottom. Continue passes
 * the device model to DeviceUpdateRequestHelper.TakeSelfie. Close asks through the helper's cancel
 * dialog, and on confirmation ends this screen together with the host activity.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Garmero.Core.Models.CriticalAction.Authorization.Device.Enums;
using Garmero.Core.Models.CriticalAction.Authorization.Device.Models;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.DeviceUpdateRequest.Helpers;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.DeviceUpdateRequest.Activities
{
    [Activity]
    public class DeviceUpdateRequestSelfieTipsActivity : BaseCompatActivity
    {
        #region Constants

        /// <summary>
        /// Request code passed to StartActivityForResult by Start.
        /// </summary>
        private const int REQUEST_CODE = 911;

        #endregion

        #region Properties

        protected override int LayoutResource => Resource.Layout.device_update_request_selfie_tips_activity;

        #endregion

        #region Methods

        #region View

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ActivityUtils.OpenFromTheBottom(this);

            // When the intent carries no model, a new one with type SELFIE_SMS is built, so
            // TakeSelfie always receives a model.
            var authorizationDeviceModel = IntentUtils.GetModel<AuthorizationDeviceModel>(Intent) ?? new AuthorizationDeviceModel
            {
                Type = AuthorizationDeviceType.SELFIE_SMS.ToString()
            };

            ViewFinderUtils.SetOnClickListener(View, Resource.Id.device_update_request_btn_continue, () => DeviceUpdateRequestHelper.TakeSelfie(this, authorizationDeviceModel));
            ViewFinderUtils.SetOnClickListener(View, Resource.Id.device_update_request_close_image_view, () => DeviceUpdateRequestHelper.ShowCancelDialog(this, Cancel));
        }

        private void Cancel()
        {
            // Cancelling asks the base class to close DeviceUpdateRequestHostActivity before this
            // activity closes downward.
            CloseActivity<DeviceUpdateRequestHostActivity>();

            ActivityUtils.CloseActivityToDown(this);
        }

        public override void OnBackPressed()
        {
            // Base back handling runs first, then the downward animation that matches the bottom
            // entry from OnCreate.
            base.OnBackPressed();

            ActivityUtils.CloseActivityToDown(this);
        }

        #endregion

        #region Navigation

        public static void Start(BaseCompatActivity activity, AuthorizationDeviceModel newAuthorizationDeviceModel)
        {
            var intent = new Intent(activity, typeof(DeviceUpdateRequestSelfieTipsActivity));

            intent.PutModel(newAuthorizationDeviceModel);

            activity.StartActivityForResult(intent, REQUEST_CODE);
        }

        #endregion

        #endregion

    }
}
