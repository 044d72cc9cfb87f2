/*
 * Shows one address key, masked, and asks the user to confirm its deletion. The key model reaches
 * the screen through the Intent written by Start, and its Id is the value sent for deletion. The
 * delete button passes the action to the synchronous authorization helper with the
 * PIX_DELETE_ADDRESS_KEY type, and on completion it opens the asynchronous feedback screen with
 * the ADDRESS_KEY_DELETED type.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Models;
using Garmero.Core.Models.CriticalAction.Authorization;
using Garmero.Core.Models.Pix.AddressKey;
using Garmero.Core.Models.Pix.AddressKey.Enums;
using Garmero.Core.Models.Pix.AddressKey.Request;
using Garmero.Core.Services;
using Garmero.Droid.Components;
using Garmero.Droid.Utils;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.Authorization.Helpers;
using Garmero.Droid.Views.Pix.Common;
using Garmero.Droid.Views.Pix.Common.Authorization.Activities;

namespace Garmero.Droid.Views.Pix.AddressKey.Activities
{
    [Activity]
    public class PixAddressKeyDeleteRequestActivity : BaseCompatActivity
    {
        public const int REQUEST_CODE = 0x034C;

        protected override int LayoutResource => Resource.Layout.activity_pix_address_key_delete_request;

        /// <summary>
        /// Deleting is a critical action: the authorization screen (or the token app) sends it,
        /// and the feedback screen then closes this one.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ActivityUtils.OpenFromTheLeft(this);
            SetToolbarTitle(Resource.String.pix_title);

            // Read from the Intent with the same call shape Start uses to write it. This one
            // object supplies both the masked text and the Id used for deletion.
            var addressKey = IntentUtils.GetModel<PixAddressKeyDTO>(Intent);
            FindViewById<TextView>(Resource.Id.address_key_text).Text = PixService.MaskAddressKey(addressKey);

            // The completion callback ignores its argument. The feedback screen is opened with
            // null for its last two arguments.
            FindViewById<GarmeroButton>(Resource.Id.delete_button).SetOnClickListener(() =>
                SynchronousAuthorizationHelper.ResolveAction<PixSynchronousAuthorizationActivity, SynchronousCriticalAction>(this, CriticalActionType.PIX_DELETE_ADDRESS_KEY, new SynchronousCriticalAction(addressKey.Id), _ =>
                    PixAsynchronousFeedbackActivity.Start(this, Core.Models.Pix.PixAsynchronousFeedbackType.ADDRESS_KEY_DELETED, null, null)));
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();

            OnBackPressed();
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            // The exit to the right mirrors the entry from the left in OnCreate.
            ActivityUtils.CloseActivityToRight(this);
        }

        public static void Start(Activity activity, PixAddressKeyDTO pixAddressKeyDTO)
        {
            var intent = new Intent(activity, typeof(PixAddressKeyDeleteRequestActivity));
            // The DTO travels inside the Intent, so it must be a model that IntentUtils can store.
            // The result comes back under REQUEST_CODE.
            IntentUtils.PutModel(intent, pixAddressKeyDTO);

            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
