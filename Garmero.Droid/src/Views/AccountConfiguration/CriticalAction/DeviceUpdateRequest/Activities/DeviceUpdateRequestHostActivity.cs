/*
 * Runs the device update request flow as a series of steps for one authorization device. OnCreate
 * reads the current device from the launching intent and picks one of two presentations from the
 * device type and token SMS availability. It then builds the adapter that moves between the steps.
 * Steps report progress through the IDeviceUpdateRequestStepHost methods, which pass straight to
 * the adapter, so they can only be used after OnCreate has run.
 */
using Android.App;
using Garmero.Core.Extensions;
using Garmero.Core.Managers;
using Garmero.Core.Models.CriticalAction.Authorization.Device.Models;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.DeviceUpdateRequest.Adapters;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.DeviceUpdateRequest.Interfaces;
using System;
using Garmero.Core;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.DeviceUpdateRequest.Activities
{
    [Activity]
    public class DeviceUpdateRequestHostActivity : BaseCompatActivity, IDeviceUpdateRequestStepHost
    {
        #region Constants

        /// <summary>
        /// Passed to StartActivityForResult so the caller's result handling can tell this
        /// activity's result apart from others.
        /// </summary>
        private const int REQUEST_CODE = 971;

        #endregion

        #region Fields

        private Android.Widget.ImageView mCloseImageView;

        private DeviceUpdateRequestHostAdapter mAdapter;

        #endregion

        #region Properties

        public AuthorizationDeviceModel CurrentAuthorizationDevice { get; set; }

        public AuthorizationDeviceModel NewAuthorizationDevice { get; set; }

        protected override int LayoutResource => Resource.Layout.device_update_request_host_activity;

        #endregion

        #region Methods

        #region View

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The intent must carry a model, which Start puts there, because IsTokenApp is read
            // from it on the next line.
            CurrentAuthorizationDevice = IntentUtils.GetModel<AuthorizationDeviceModel>(Intent);

            // A device that is not a token app, with token SMS allowed, gets a slide-in from the
            // left, a toolbar title and a hidden close icon. Every other case slides up from the
            // bottom, hides the toolbar and wires the close icon to close downward.
            if (!CurrentAuthorizationDevice.IsTokenApp && TokenSmsService.CanUseTokenSmsAsAuthorizationDevice())
            {
                ActivityUtils.OpenFromTheLeft(this);

                SetToolbarTitle(Resource.String.device_update_request_toolbar_title);

                ViewVisibilityUtils.SetVisible(View, Resource.Id.device_update_request_close_image_view, false);
            }
            else
            {
                ActivityUtils.OpenFromTheBottom(this);

                GarmeroToolbar.SetVisible(false);

                ViewFinderUtils.FindViewById<Android.Widget.ImageView>(View, Resource.Id.device_update_request_close_image_view, new SafeOnClickListener(() => ActivityUtils.CloseActivityToDown(this)));
            }

            // The adapter is created last and depends on IsTokenApp; OnProceedRequested called
            // before this point would find mAdapter null.
            mAdapter = new DeviceUpdateRequestHostAdapter(this, CurrentAuthorizationDevice.IsTokenApp);
        }

        #endregion

        #region Navigation

        public static void Start(BaseCompatActivity activity, AuthorizationDeviceModel authorizationDeviceModel)
        {
            var intent = new Android.Content.Intent(activity, typeof(DeviceUpdateRequestHostActivity));

            intent.PutModel(authorizationDeviceModel);

            activity.StartActivityForResult(intent, REQUEST_CODE);
        }

        public void OnProceedRequested()
        {
            mAdapter.SetNextFragment();
        }

        /// <summary>
        /// Generic variant that lets the step name the step type T to move to, instead of simply
        /// the next one.
        /// </summary>
        public void OnProceedRequested<T>()
        {
            mAdapter.SetNextFragment<T>();
        }

        #endregion

        #endregion

    }
}
