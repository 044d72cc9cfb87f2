/*
 * Runs the code authorization step for card actions (activate, change PIN, block, delete, unblock)
 * and reports the outcome to its caller. Start stores the action type and a request model in the
 * Intent. OnCreate picks the body prefix and toolbar title for that type, and the base class gets
 * the typed request back through GetSynchronousCriticalAction. A validated code yields Ok,
 * carrying the response when it is a GarmeroCardModel, while a blocked device yields Canceled with
 * DEVICE_BLOCKED_PARAM set to true.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Garmero.Core;
using Garmero.Core.Models.CriticalAction.Authorization;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.Authorization.Activities;

namespace Garmero.Droid
{
    [Activity]
    public class GarmeroCardCriticalActionAuthorizationActivity : BaseSynchronousAuthorizationActivity
    {
        public const int REQUEST_CODE = 359;
        /// <summary>
        /// Callers read this flag in the returned data to tell a blocked device apart from a plain
        /// cancel.
        /// </summary>
        public const string DEVICE_BLOCKED_PARAM = "deviceBlocked";

        private string mBodyPrefixText;
        protected override string BodyPrefix => mBodyPrefixText;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            (string bodyPrefixText, string toolbarTitle) = GarmeroCardService.BuildCriticalActionRequestText(CriticalActionType);
            mBodyPrefixText = bodyPrefixText;

            SetToolbarTitle(toolbarTitle);
        }

        protected override SynchronousCriticalAction GetSynchronousCriticalAction()
        {
            // The model type read here must match what Start stored for the same action type:
            // activation and PIN change use their own request models, and the rest use a plain
            // SynchronousCriticalAction.
            if (CriticalActionType == CriticalActionType.GARMERO_CARD_ACTIVATE) return IntentUtils.GetModel<GarmeroCardActivationRequestModel>(Intent);
            if (CriticalActionType == CriticalActionType.GARMERO_CARD_CHANGE_PIN) return IntentUtils.GetModel<GarmeroCardPinChangeRequestModel>(Intent);
            if (CriticalActionType == CriticalActionType.GARMERO_CARD_BLOCK) return IntentUtils.GetModel<SynchronousCriticalAction>(Intent);
            if (CriticalActionType == CriticalActionType.GARMERO_CARD_DELETE) return IntentUtils.GetModel<SynchronousCriticalAction>(Intent);
            // The unblock screen stores a SynchronousCriticalAction too (the service requests and
            // validates GARMERO_CARD_UNBLOCK); without this line the code request would fail on a null model.
            if (CriticalActionType == CriticalActionType.GARMERO_CARD_UNBLOCK) return IntentUtils.GetModel<SynchronousCriticalAction>(Intent);

            // Any other action type hands null to the base class.
            return null;
        }

        protected override void OnCodeValidated(ApiGenericRequest apiGenericRequest)
        {
            if (apiGenericRequest.ResponsePost is GarmeroCardModel garmeroCardModel) ActivityUtils.SetResultModelOk(this, garmeroCardModel);
            else ActivityUtils.SetResultOk(this);

            OnBackPressed();
        }

        protected override void OnDeviceBlocked()
        {
            ActivityUtils.SetResult(this, Result.Canceled, BundleUtils.Create(DEVICE_BLOCKED_PARAM, true));
            OnBackPressed();
        }

        #region Start Functions

        public static void Start(Activity activity, CriticalActionType criticalActionType, object requestModel)
        {
            Intent intent = new Intent(activity, typeof(GarmeroCardCriticalActionAuthorizationActivity));
            IntentUtils.PutEnum(intent, ACTION_TYPE_PARAM, criticalActionType);
            IntentUtils.PutModel(intent, requestModel);
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
        #endregion
    }
}
