/*
 * Picks a single onboarding step for a home banner from a register status model. It checks, in
 * fixed priority, account activation, commercial info, bank account info, documents, and then
 * general analysis. The first matching step sets the icon, text and button and returns. Each of
 * the first four steps also sets UserSharedSettings.CanShowInternalOnboarding to true. That
 * persisted flag, together with the stored GeneralApprovalStatusWhenInternalOnboardingWasClosed
 * value, decides in the general-analysis step whether the approved message, the in-analysis
 * message or no banner appears. The model from the latest Set call is kept so the step methods and
 * button callbacks read it.
 */
using Android.App;
using Android.Content;
using Android.Util;
using Garmero.Core;
using Garmero.Droid.Components.Banners;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid.Views.Home.Views
{
	public class InternalOnboardingBannerView : NotificationBannerView
	{
		private const int BankAccountInfoTabPosition = 1;

		/// <summary>
		/// Resolved from the view on every access, so each button callback looks up the activity at
		/// the moment it is clicked.
		/// </summary>
		private Activity Activity => ViewUtils.GetActivity<Activity>(this);
		private RegisterStatusModel mRegisterStatusModel;

		public InternalOnboardingBannerView(Context context) : base(context) { }
		public InternalOnboardingBannerView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public void Set(RegisterStatusModel registerStatusModel, bool shouldRequestAccountActivation)
		{
			mRegisterStatusModel = registerStatusModel;

			// A null model hides the banner before any step method runs, since they all
			// dereference mRegisterStatusModel.
			if (mRegisterStatusModel == null)
			{
				ViewVisibilityUtils.SetVisible(this, false);
				return;
			}

			// Shown up front; SetGeneralAnalysisStep may hide it again.
			ViewVisibilityUtils.SetVisible(this, true);

			if (shouldRequestAccountActivation)
			{
				SetActivationStep();
				UserSharedSettings.CanShowInternalOnboarding = true;
				return;
			}

			if (PaymentStatusMethods.IsPendingOrRejected(mRegisterStatusModel.CommercialInfoStatusEnum))
			{
				SetCommercialInfoStep();
				UserSharedSettings.CanShowInternalOnboarding = true;
				return;
			}

			// The bank step applies only while no documentation has been sent. If any has been
			// sent, a pending or rejected bank status falls through to the document check instead.
			if (PaymentStatusMethods.IsPendingOrRejected(mRegisterStatusModel.BankAccountInfoStatusEnum) && !mRegisterStatusModel.HasSentAnyDocumentation)
			{
				SetBankAccountInfoStep();
				UserSharedSettings.CanShowInternalOnboarding = true;
				return;
			}

			if (PaymentStatusMethods.IsPendingOrRejected(mRegisterStatusModel.DocumentStatusEnum))
			{
				SetDocumentationStep();
				UserSharedSettings.CanShowInternalOnboarding = true;
				return;
			}

			SetGeneralAnalysisStep();
		}

		private void SetActivationStep()
		{
			SetImageResourceId(Resource.Drawable.ic_sms);
			SetBody("Ative sua conta para começar a cobrar seus clientes.");
			SetupButton(Resource.String.activate_account, () => ActivationActivity.Start(Activity));
		}

		private void SetCommercialInfoStep()
		{
			// Callers enter only when IsPendingOrRejected is true. The else branch therefore
			// handles a status that passed that check but not IsPending, showing an attention
			// message and a details button. The same split applies in the bank and document steps.
			if (PaymentStatusMethods.IsPending(mRegisterStatusModel.CommercialInfoStatusEnum))
			{
				SetImageResourceId(Resource.Drawable.ic_commercial_info);
				SetBody("Informe seus dados comerciais para continuar seu cadastro.");
				SetupButton(Resource.String.send, () => FragmentViewActivity.Start(Activity, SideBarTabId.INFORMATIONS));
			}
			else
			{
				SetImageResourceId(Resource.Drawable.ic_pending);
				SetBody("Seus dados comerciais precisam de atenção.");
				SetupButton(Resource.String.view_details, () => FragmentViewActivity.Start(Activity, SideBarTabId.INFORMATIONS));
			}
		}

		private void SetBankAccountInfoStep()
		{
			if (PaymentStatusMethods.IsPending(mRegisterStatusModel.BankAccountInfoStatusEnum))
			{
				SetImageResourceId(Resource.Drawable.ic_bank);
				SetBody("Informe sua conta bancária para movimentar o seu saldo.");
				SetupButton(Resource.String.send, () => FragmentViewActivity.Start(Activity, SideBarTabId.INFORMATIONS, BankAccountInfoTabPosition));
			}
			else
			{
				SetImageResourceId(Resource.Drawable.ic_pending);
				SetBody("Seus dados bancários precisam de atenção.");
				SetupButton(Resource.String.view_details, () => FragmentViewActivity.Start(Activity, SideBarTabId.INFORMATIONS, BankAccountInfoTabPosition));
			}
		}

		private void SetDocumentationStep()
		{
			if (PaymentStatusMethods.IsPending(mRegisterStatusModel.DocumentStatusEnum))
			{
				SetImageResourceId(Resource.Drawable.ic_attachment);
				SetBody("Para finalizar o cadastro da sua conta, envie seus documentos.");
				SetupButton(Resource.String.send_documents, () => FragmentViewActivity.Start(Activity, SideBarTabId.DOCUMENT));
			}
			else
			{
				SetImageResourceId(Resource.Drawable.ic_pending);
				SetBody("Seus documentos precisam de atenção.");
				SetupButton(Resource.String.view_details, () => FragmentViewActivity.Start(Activity, SideBarTabId.DOCUMENT));
			}
		}

		private void SetGeneralAnalysisStep()
		{
			// Equality means the user already closed the analysis message for this GeneralApproval
			// value, so the banner stays hidden whatever the status. For example, closing it while
			// in analysis stores value X. A later Set with X hides the banner, and a different
			// value shows it again.
			if (UserSharedSettings.GeneralApprovalStatusWhenInternalOnboardingWasClosed == mRegisterStatusModel.GeneralApproval)
			{
				ViewVisibilityUtils.SetVisible(this, false);
			}
			else if (PaymentStatusMethods.IsApproved(mRegisterStatusModel.GeneralStatusEnum))
			{
				// The approved message appears only while the flag is true, as set by an earlier
				// step or the analysis branch. Closing it clears the flag, so the approval is
				// announced until dismissed once.
				if (UserSharedSettings.CanShowInternalOnboarding)
				{
					SetImageResourceId(Resource.Drawable.ic_approved);
					SetBody("Sua conta foi aprovada com sucesso. Está tudo pronto para receber de seus clientes.");
					SetupButton(Resource.String.close, () =>
					{
						ViewVisibilityUtils.SetVisible(this, false);
						UserSharedSettings.CanShowInternalOnboarding = false;
					});
				}
				else
				{
					ViewVisibilityUtils.SetVisible(this, false);
				}
			}
			else
			{
				// Set here so that a later approval will be announced by the branch above.
				UserSharedSettings.CanShowInternalOnboarding = true;
				SetImageResourceId(Resource.Drawable.ic_approval);
				SetBody($"Sua conta está em análise. Em até {Global.GeneralAnalysisTime} horas lhe daremos a resposta.");
				SetupButton(Resource.String.close, () =>
				{
					ViewVisibilityUtils.SetVisible(this, false);
					// The lambda reads mRegisterStatusModel at click time, so it stores the value
					// from the latest Set call, not necessarily the one that built this button.
					UserSharedSettings.GeneralApprovalStatusWhenInternalOnboardingWasClosed = mRegisterStatusModel.GeneralApproval;
				});
			}
		}
	}
}
