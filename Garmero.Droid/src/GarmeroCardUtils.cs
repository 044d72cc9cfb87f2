using System.Threading.Tasks;
using Garmero.Core;
using Garmero.Core.Models.CriticalAction.Authorization;
using Garmero.Core.Services;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.Configuration.Dialogs;

namespace Garmero.Droid
{
    /// <summary>
    /// Card actions for one card: block, rename, synchronize and the menu actions of the detail
    /// screen. The held model is replaced by what the server returns after each action.
    /// </summary>
    public class GarmeroCardUtils
    {
        private readonly BaseCompatActivity mActivity;

        public GarmeroCardModel GarmeroCardModel { get; private set; }

        public GarmeroCardUtils(BaseCompatActivity activity, GarmeroCardModel garmeroCardModel)
        {
            mActivity = activity;
            GarmeroCardModel = garmeroCardModel;
        }

        /// <summary>
        /// Actions that go through the authorization device are stopped with the token dialog
        /// while the device is not active and unlocked.
        /// </summary>
        public void OnActionSelected(GarmeroCardAction action, bool isAuthorizationDeviceActiveAndUnlocked)
        {
            var requiresAuthorizationDevice = action == GarmeroCardAction.ACTIVATE
                || action == GarmeroCardAction.CHANGE_PIN
                || action == GarmeroCardAction.UNBLOCK
                || action == GarmeroCardAction.REMOVE;

            if (requiresAuthorizationDevice && !isAuthorizationDeviceActiveAndUnlocked)
            {
                TokenBlockedInformationDialog.Show(mActivity);
                return;
            }

            switch (action)
            {
                case GarmeroCardAction.CHANGE_PIN:
                    GarmeroCardPinDefinitionActivity.Start(mActivity, GarmeroCardModel);
                    break;

                case GarmeroCardAction.UNBLOCK:
                    GarmeroCardUnblockRequestActivity.Start(mActivity, GarmeroCardModel);
                    break;

                case GarmeroCardAction.ACTIVATE:
                    GarmeroCardActivationLastFourDigitsStepActivity.Start(mActivity, GarmeroCardModel);
                    break;

                case GarmeroCardAction.INSERT_BALANCE:
                    GarmeroCardRechargeRequestActivity.Start(mActivity, GarmeroCardModel);
                    break;

                case GarmeroCardAction.FORGOT_PASSWORD:
                    GarmeroCardAcessoUtils.ForgotPasswordDialog(GarmeroCardModel, cardModel => GarmeroCardModel = cardModel, null);
                    break;

                case GarmeroCardAction.BLOCK:
                    GarmeroCardBlockRequestActivity.Start(mActivity, GarmeroCardModel);
                    break;

                case GarmeroCardAction.REMOVE:
                    GarmeroCardDeleteRequestActivity.Start(mActivity, GarmeroCardModel);
                    break;
            }
        }

        public async Task<bool> Block()
        {
            var loading = FullScreenCrossLoading.Create(mActivity, "Bloqueando cartão");
            var response = await ApiGarmeroCardActions.Block(GarmeroCardModel.Id);
            loading.Dismiss();

            return ApplyResponse(response, true);
        }

        public async Task<bool> SaveCardName(string name)
        {
            var loading = FullScreenCrossLoading.Create(mActivity, "Salvando");
            var response = await ApiGarmeroCardActions.UpdateName(GarmeroCardModel.Id, name);
            loading.Dismiss();

            return ApplyResponse(response, true);
        }

        /// <summary>
        /// Runs silently: a failed sync keeps the current model and shows nothing.
        /// </summary>
        public async Task<bool> Synchronize()
        {
            var response = await ApiGarmeroCardActions.Synchronize(GarmeroCardModel.Id);

            return ApplyResponse(response, false);
        }

        private bool ApplyResponse(ApiGenericRequest response, bool showError)
        {
            if (response.GetResponse(out GarmeroCardModel garmeroCardModel))
            {
                GarmeroCardModel = GarmeroCardService.CopySynchronizedDataTo(GarmeroCardModel, garmeroCardModel);
                return true;
            }

            if (showError) GarmeroSnackbar.Show(mActivity, response);

            return false;
        }

        /// <summary>
        /// Returns the card as the server has it now, or null after showing the error.
        /// </summary>
        public static async Task<GarmeroCardModel> Get(BaseCompatActivity activity, string garmeroCardId)
        {
            var response = await ApiGarmeroCardActions.Get(garmeroCardId);
            if (response.GetResponse(out GarmeroCardModel garmeroCardModel))
            {
                return garmeroCardModel;
            }

            GarmeroSnackbar.Show(activity, response);
            return null;
        }

        /// <summary>
        /// On a secure device the token is taken and validated here, and the screen closes with
        /// the result the authorization screen would give; otherwise that screen is opened and its
        /// result comes back to the caller's OnActivityResult.
        /// </summary>
        public static async Task ResolveCriticalAction(BaseCompatActivity activity, CriticalActionType criticalActionType, SynchronousCriticalAction requestModel)
        {
            if (!TokenAppService.IsSecureDevice())
            {
                GarmeroCardCriticalActionAuthorizationActivity.Start(activity, criticalActionType, requestModel);
                return;
            }

            var loading = FullScreenCrossLoading.Create(activity, AndroidString.Get(Resource.String.waiting_token_app_interaction, SharedAuthorizationDevice.AuthorizationTypeName));
            var authorizationToken = await TokenAppService.GetAuthorizationToken();
            var response = await SynchronousCriticalActionService.RequestCodeAndValidate(criticalActionType, requestModel, authorizationToken);
            loading.Dismiss();

            if (response == null)
            {
                return;
            }

            if (response.ResponseRequest)
            {
                if (response.ResponsePost is GarmeroCardModel garmeroCardModel) ActivityUtils.SetResultModelOk(activity, garmeroCardModel);
                else ActivityUtils.SetResultOk(activity);

                activity.OnBackPressed();
                return;
            }

            GarmeroSnackbar.Show(activity, response);
        }
    }
}
