/*
 * Base class for the steps of the payment campaign request wizard. On attach it keeps the hosting
 * activity as a step host, and it offers empty Refresh, Init and OnRestored hooks for subclasses
 * to override.
 */
using Android.Content;
using Garmero.Core;
using Garmero.Droid.Views.PaymentCampaign.Request.Interfaces;

namespace Garmero.Droid.Views.PaymentCampaign.Request.Fragments
{
	public abstract class PaymentCampaignRequestBaseStepFragment: BaseFragment
	{
		protected IPaymentCampaignRequestStepHost StepHost;

		public override void OnAttach(Context context)
		{
			base.OnAttach(context);
			// The `as` cast leaves StepHost null if the activity does not implement the host
			// interface.
			StepHost = Activity as IPaymentCampaignRequestStepHost;
		}

		public virtual void Refresh()
		{
		}

		public virtual void Init()
		{
		}

		public virtual void OnRestored()
		{
		}
	}
}
