/*
 * Drives a home-screen banner about critical actions awaiting authorization. CanShow decides
 * whether the banner applies. It returns false for a null model, for a model with no authorization
 * device, or when Core.TokenAppService.IsSecureDevice() is true. Otherwise it returns true if at
 * least one action is pending or the device is locked. Set fills the banner and reads
 * AuthorizationDevice without a null check, so it relies on CanShow having returned true first.
 * Set only ever makes the view visible; hiding it is left to the caller.
 */
using System;
using Android.Content;
using Android.Util;
using Garmero.Core.Models.CriticalAction.Authorization;
using Garmero.Droid.Components.Banners;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.Authorization.Activities;

namespace Garmero.Droid.Views.Home.Views
{
	public class CriticalActionsBannerView : NotificationBannerView
	{
		/// <summary>
		/// Passed to StartActivityForResult so the hosting activity's result callback can tell the
		/// return from CriticalActionActivity apart from other results.
		/// </summary>
		private const int AuthorizeCriticalActionRequestCode = 634;

		public CriticalActionsBannerView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public void Set(CriticalActionInfoModel criticalActionInfoModel)
		{
			ViewVisibilityUtils.SetVisible(this, true);

			if (criticalActionInfoModel.AuthorizationDevice.IsTokenApp)
			{
				SetImageResourceId(Resource.Drawable.ic_tokenapp);
			}
			else
			{
				SetImageResourceId(Resource.Drawable.ic_sms);
			}

			// A locked device takes precedence over the pending count. The banner offers contact
			// through the help center, and the early return keeps the authorize button from
			// replacing that action.
			if (criticalActionInfoModel.AuthorizationDevice.Locked)
			{
				SetBody($"Seu {criticalActionInfoModel.AuthorizationDevice.TypeName} está bloqueado. Entre em contato para desbloquear.");
				SetupButton("Entrar em contato", () => FragmentViewActivity.Start(ViewUtils.GetActivity<Android.App.Activity>(this), Core.SideBarTabId.HELP_CENTER));
				return;
			}

			// Chooses singular or plural wording. A count of 0 would take the plural branch, but
			// after CanShow a zero count only passes when the device is locked, which already
			// returned above.
			if (criticalActionInfoModel.PendingOrAwaitingAuthorizationActionsCount == 1)
			{
				SetBody($"Você possui {criticalActionInfoModel.PendingOrAwaitingAuthorizationActionsCount} evento crítico aguardando autorização via {criticalActionInfoModel.AuthorizationDevice.TypeName}");
			}
			else
			{
				SetBody($"Você possui {criticalActionInfoModel.PendingOrAwaitingAuthorizationActionsCount} eventos críticos aguardando autorização via {criticalActionInfoModel.AuthorizationDevice.TypeName}");
			}

			SetupButton(Resource.String.authorize, () => ViewUtils.GetActivity<Android.App.Activity>(this).StartActivityForResult(typeof(CriticalActionActivity), AuthorizeCriticalActionRequestCode));
		}

		public bool CanShow(CriticalActionInfoModel criticalActionInfoModel)
		{
			if (criticalActionInfoModel?.AuthorizationDevice == null)
			{
				return false;
			}

			if (Core.TokenAppService.IsSecureDevice())
			{
				return false;
			}

			return (criticalActionInfoModel.PendingOrAwaitingAuthorizationActionsCount > 0) || criticalActionInfoModel.AuthorizationDevice.Locked;
		}
	}
}
