/*
 * Shows or hides a banner inviting the user to enable the token app on this device. The decision
 * comes from TokenAppService.CanShowTokenAppActivationRequest for the given device model and
 * in-analysis flag. When shown, the button starts DeviceUpdateRequestHostActivity from the hosting
 * BaseCompatActivity with the same device model.
 */
using Android.Content;
using Android.Util;
using Garmero.Core;
using Garmero.Core.Models.CriticalAction.Authorization.Device.Models;
using Garmero.Droid.Components.Banners;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.DeviceUpdateRequest.Activities;

namespace Garmero.Droid.Views.Home.Views
{
	public class TokenAppBannerView : NotificationBannerView
	{
		public TokenAppBannerView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public void Set(AuthorizationDeviceModel authorizationDeviceModel, bool hasAuthorizationDeviceUpdateRequestInAnalysis)
		{
			// Hiding explicitly lets a later Set call remove a banner that an earlier call had
			// shown.
			if (TokenAppService.CanShowTokenAppActivationRequest(authorizationDeviceModel, hasAuthorizationDeviceUpdateRequestInAnalysis) == false)
			{
				ViewVisibilityUtils.SetVisible(this, false);
				return;
			}

			ViewVisibilityUtils.SetVisible(this, true);
			SetImageResourceId(Resource.Drawable.ic_tokenapp);
			SetBody("Habilite o Token App neste dispositivo e ganhe segurança e praticidade no processo de autorização");
			// The callback captures the model passed to this call and resolves the activity only
			// when clicked.
			SetupButton(Resource.String.enable_tokenapp, () => DeviceUpdateRequestHostActivity.Start(ViewUtils.GetActivity<BaseCompatActivity>(this), authorizationDeviceModel));
		}
	}
}
