/*
 * Null-tolerant ways to dismiss the app's dialog types, either at once or after a delay. It also
 * hides the framework title and its divider on dialogs before Lollipop.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Garmero.Droid.Utils.Views;
using System.Runtime.CompilerServices;
using Garmero.Core;
using Android.App;
using Garmero.Core.Managers;
using Garmero.Droid.Utils.Views.Enums;
using AndroidX.AppCompat.App;
using Dialog = Android.App.Dialog;

namespace Garmero.Droid
{
	public static class DialogUtils
	{
		public static void TryDismiss(this MaterialDialog dialog)
		{
			// Null is ignored and any exception from Dismiss is swallowed; the next two overloads
			// behave the same way.
			if (dialog != null)
				try { dialog.Dismiss(); } catch { }
		}

		public static void TryDismiss(this Dialog dialog)
		{
			if (dialog != null)
				try { dialog.Dismiss(); } catch { }
		}

		public static void TryDismiss(this IDialogInterface dialog)
		{
			if (dialog != null)
				try { dialog.Dismiss(); } catch { }
		}

		public static void TryDismiss(this GarmeroProgressDialog garmeroDialog)
		{
			// Only null is guarded here; unlike the other overloads, an exception from Dismiss is
			// not caught.
			if(garmeroDialog == null)
				return;
			
			garmeroDialog.Dismiss();
		}
		
		public static void DelayedDismiss(this GarmeroProgressDialog garmeroLoading, int delayMillis)
		{
			if(delayMillis == -1)
				delayMillis = -1;
			
			// The dismissal is scheduled through ActionUtils.RunAfter and goes through TryDismiss,
			// so a null dialog is ignored when the delay ends.
			ActionUtils.RunAfter(() => garmeroLoading.TryDismiss(), delayMillis);
		}

		public static void DelayedDismiss(this GarmeroProgressDialog garmeroLoading)
		{
			garmeroLoading.DelayedDismiss(-1);
		}

		public static void RemoveDivisorIfNecessary(this Dialog dialog)
		{
			if(!AndroidVersionUtils.IsLowerThan(BuildVersionCodes.Lollipop))
				return;
			
			GarmeroMainThread.InvokeOnMainThread(() =>
			{
				try
				{
					// The ids are resolved by name from the framework's "android" package. The
					// null checks below skip whichever view the window does not contain.
					int titleDividerId = dialog.Context.Resources.GetIdentifier("titleDivider", "id", "android");
					View titleDivider = dialog.Window.FindViewById(titleDividerId);

					int titleId = dialog.Context.Resources.GetIdentifier("title", "id", "android");
					View title = dialog.Window.FindViewById(titleId);

					if(ObjectUtils.IsNotNull(title))
						title.SetVisible(false);
					
					if(ObjectUtils.IsNotNull(titleDivider))
						titleDivider.SetVisible(false);
				}
				catch (Exception e)
				{
					MobileAlertManager.Alert(e, "DialogUtils.RemoveDivisorIfNecessary()");
				}
			});
		}
	}
}
