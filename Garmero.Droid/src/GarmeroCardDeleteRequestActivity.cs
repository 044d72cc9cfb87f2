/*
 * Asks the user to confirm deleting a card and passes the request to the critical-action
 * authorization flow. Start puts only the card Id in the Intent, and the button builds a
 * SynchronousCriticalAction from that Id. It then passes that action to
 * GarmeroCardUtils.ResolveCriticalAction with GARMERO_CARD_DELETE. When the authorization screen
 * reports back, this screen forwards the same result code and data to its own caller and closes.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Garmero.Core;
using Garmero.Core.Models.CriticalAction.Authorization;
using Garmero.Droid.Components.TextViews;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class GarmeroCardDeleteRequestActivity : BaseCompatActivity
    {
        /// <summary>
        /// GarmeroCardDetailActivity closes itself when this code returns Ok.
        /// </summary>
        public const int REQUEST_CODE = 655;

        protected override int LayoutResource => Resource.Layout.activity_garmero_card_delete;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ActivityUtils.OpenFromTheLeft(this);
            SetToolbarTitle(Resource.String.garmero_card_delete);

            FindViewById<GarmeroButton>(Resource.Id.garmeroCardDeleteActionButton).OnClick = async () =>
            {
                await GarmeroCardUtils.ResolveCriticalAction(this, CriticalActionType.GARMERO_CARD_DELETE, new SynchronousCriticalAction(IntentUtils.GetModelId(Intent)));
            };
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == GarmeroCardCriticalActionAuthorizationActivity.REQUEST_CODE)
            {
                // Ok, or a cancel carrying the device-blocked flag, is passed on unchanged so the
                // detail screen sees it; any other cancel keeps the user on this screen.
                if (resultCode == Result.Ok || IntentUtils.GetBooleanExtra(data, GarmeroCardCriticalActionAuthorizationActivity.DEVICE_BLOCKED_PARAM))
                {
                    SetResult(resultCode, data);
                    OnBackPressed();
                }
            }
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

        #region Start Functions

        public static void Start(Activity activity, GarmeroCardModel garmeroCardModel)
        {
            Intent intent = new Intent(activity, typeof(GarmeroCardDeleteRequestActivity));
            // Only the Id is passed, so no full card model is read back from this Intent.
            IntentUtils.PutModelId(intent, garmeroCardModel.Id);
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
        #endregion
    }
}
