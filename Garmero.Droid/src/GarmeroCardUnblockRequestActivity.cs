/*
 * Confirms a card unblock request. The send button resolves the unblock critical action for the
 * card id read from the intent. The outcome comes back through OnActivityResult from the
 * authorization screen. An OK result, or a result flagged with deviceBlocked, is passed on as this
 * screen's result before the screen closes; any other result keeps the user here.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Garmero.Core;
using Garmero.Core.Models.CriticalAction.Authorization;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class GarmeroCardUnblockRequestActivity : BaseCompatActivity
    {
        protected override int LayoutResource => Resource.Layout.activity_garmero_card_unblock_request;

        public const int REQUEST_CODE = 325;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ActivityUtils.OpenFromTheLeft(this);
            SetToolbarTitle(Resource.String.activity_garmero_card_unblock_request_toolbar_title);

            FindViewById<GarmeroButton>(Resource.Id.activityGarmeroCardUnblockRequestSendRequestButton).OnClick = async () =>
            {
                // The card id comes from the model-id slot filled by Start, wrapped as a
                // synchronous critical action for the resolver.
                await GarmeroCardUtils.ResolveCriticalAction(this, CriticalActionType.GARMERO_CARD_UNBLOCK, new SynchronousCriticalAction(IntentUtils.GetModelId(Intent)));
            };
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Only results from the authorization screen are handled; all others are ignored.
            if (requestCode != GarmeroCardCriticalActionAuthorizationActivity.REQUEST_CODE)
                return;

            // A non-OK result is still passed on when the deviceBlocked flag is set, so the caller
            // learns of it together with the original data.
            if (resultCode == Result.Ok || IntentUtils.GetBooleanExtra(data, "deviceBlocked"))
            {
                SetResult(resultCode, data);
                OnBackPressed();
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

        public static void Start(Activity activity, GarmeroCardModel garmeroCardModel)
        {
            var intent = new Intent(activity, typeof(GarmeroCardUnblockRequestActivity));
            // Only the card's id is stored, not the whole model; OnCreate reads it back with
            // GetModelId.
            IntentUtils.PutModelId(intent, garmeroCardModel.Id);
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
