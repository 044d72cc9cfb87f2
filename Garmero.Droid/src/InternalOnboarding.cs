/*
 * Fills one inflated card with the title, text, image and button action of the onboarding step
 * that the dashboard data selects. A caller checks CanShow, passes the host activity through
 * SetActivity, then calls SetDashboardModel, which stores the register status and runs one step
 * method in priority order. Each step method writes to the shared views, sets the button text,
 * replaces the button's OnClick and reports to the tracker. The
 * UserSharedSettings.CanShowInternalOnboarding flag carries state across loads: pending steps set
 * it, and the general analysis step clears it after showing the approval once.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.CoordinatorLayout.Widget;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Droid.Components.ImageViews;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Views.LayoutParams;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    /// <summary>
    /// Dashboard card that shows the first pending onboarding step, or the general analysis result
    /// once no step is pending.
    /// </summary>
    public class InternalOnboarding : FrameLayout
    {
        /// <summary>
        /// These views are assigned once from the inflated layout, and each load overwrites their
        /// content and visibility in place instead of recreating them.
        /// </summary>
        private readonly TextView mTitleText;
        private readonly TextView mInfoText;
        private readonly TextView mInfo2Text;
        private readonly GarmeroButton mContinueButton;
        private readonly CustomTextView mHelpText;
        private readonly CustomImageView mImageView;
        /// <summary>
        /// Set by SetDashboardModel before any step method runs, and read by the step methods that
        /// branch on a register status.
        /// </summary>
        private RegisterStatusModel mRegisterStatusModel;
        /// <summary>
        /// Null until SetActivity is called. Click handlers read this field only when tapped, so it
        /// may be set after SetDashboardModel but must be set before the user taps.
        /// </summary>
        private Activity mActivity;

        public InternalOnboarding(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // Inflating with this as the root attaches the layout's children to this FrameLayout,
            // which is why the FindViewById calls below can find them.
            Inflate(context, Resource.Layout.layout_internal_onboarding, this);

            mTitleText = FindViewById<TextView>(Resource.Id.textTitle);
            mInfoText = FindViewById<TextView>(Resource.Id.textInfo);
            mInfo2Text = FindViewById<TextView>(Resource.Id.textInfo2);
            mContinueButton = FindViewById<GarmeroButton>(Resource.Id.buttonContinue);
            mImageView = FindViewById<CustomImageView>(Resource.Id.imageErro);
            mHelpText = FindViewById<CustomTextView>(Resource.Id.helpText);

            // Opens the common questions tab through mActivity. This text becomes visible only in
            // the rejected or needs-verification branches.
            mHelpText.SetOnClickListener(() =>
            {
                FragmentViewActivity.Start(mActivity, SideBarTabId.COMMON_QUESTIONS);
            });
        }

        public void SetActivity(Activity activity)
        {
            mActivity = activity;
        }

        /// <summary>
        /// Shown while registration is incomplete. Once it is complete, it is shown only if the
        /// dashboard asks for the activation request message.
        /// </summary>
        public bool CanShow(DashboardModel dashboardModel)
        {
            // A null status returns false before RegisterIsComplete is called on it.
            if (dashboardModel.RegisterStatus is null) return false;

            if (!dashboardModel.RegisterStatus.RegisterIsComplete()) return true;

            return dashboardModel.ShowActivationRequestMessage;
        }

        /// <summary>
        /// The branches run in priority order and only the first matching step is shown. Every
        /// pending step sets CanShowInternalOnboarding, so that approval later shows the
        /// celebration card one time.
        /// </summary>
        public void SetDashboardModel(DashboardModel dashboardModel)
        {
            mRegisterStatusModel = dashboardModel.RegisterStatus;
            // The general analysis step hides the button, so each load shows it again first; if
            // the general analysis step is chosen, it hides the button afresh.
            mContinueButton.SetVisible();

            // Activation is checked before any register status, so it wins even when other steps
            // are also pending.
            if (UserSharedSettings.CanRequestActivation)
            {
                SetActivationStep();
                UserSharedSettings.CanShowInternalOnboarding = true;
            }
            else if (mRegisterStatusModel.CommercialInfoStatusEnum.IsPendingOrRejected())
            {
                SetCommercialInfoStep();
                UserSharedSettings.CanShowInternalOnboarding = true;
            }
            else if (mRegisterStatusModel.BankAccountInfoStatusEnum.IsPendingOrRejected() && !mRegisterStatusModel.HasSentAnyDocumentation)
            {
                SetBankAccountInfoStep();
                UserSharedSettings.CanShowInternalOnboarding = true;
            }
            else if (mRegisterStatusModel.DocumentStatusEnum.IsPendingOrRejected())
            {
                SetDocumentationStep();
                UserSharedSettings.CanShowInternalOnboarding = true;
            }
            else if (dashboardModel.HasCreatedPayments is false)
            {
                SetPaymentCreateStep();
                UserSharedSettings.CanShowInternalOnboarding = true;
            }
            else
            {
                // This branch does not touch the flag itself, because SetGeneralAnalysisStep
                // decides whether to set it or clear it.
                SetGeneralAnalysisStep();
            }
        }

        private void SetGeneralAnalysisStep()
        {
            // Once all steps are done there is no action to take, so the button stays hidden in
            // the approved, rejected and pending analysis cards alike.
            mContinueButton.SetGone();

            if (mRegisterStatusModel.GeneralStatusEnum.IsApproved())
            {
                // Approval is announced only once. After the flag has been cleared, the card hides
                // itself on later loads.
                if (!UserSharedSettings.CanShowInternalOnboarding)
                {
                    this.SetGone();
                    return;
                }

                // Tracked before the flag is cleared, so the approval event is reported only on
                // the load that shows the celebration.
                InternalOnboardingTracker.GeneralAnalysis(mRegisterStatusModel.GeneralApproval);
                UserSharedSettings.CanShowInternalOnboarding = false;

                ImageViewUtils.SetImageDrawable(mImageView, Resource.Drawable.ic_celebration);
                mInfoText.Text = "Sua conta foi aprovada com sucesso. Está tudo pronto para receber de seus clientes.";
                mInfoText.SetMarginBottomInDp(8);

                // When IsJuridica() is true the title includes FirstName; otherwise it is the
                // plain greeting.
                if (SharedCustomerInfo.IsJuridica())
                {
                    mTitleText.Text = $"Parabéns, {SharedCustomerInfo.FirstName}";
                }
                else
                {
                    mTitleText.Text = "Parabéns";
                }
            }
            else
            {
                // While the analysis is pending or rejected, the flag is kept set so that approval
                // will still show the celebration card.
                UserSharedSettings.CanShowInternalOnboarding = true;
                // Unlike the approved branch, this one tracks the analysis on every load for as
                // long as the status is not approved.
                InternalOnboardingTracker.GeneralAnalysis(mRegisterStatusModel.GeneralApproval);

                // Any status that is not rejected here, such as pending, gets the hourglass card
                // and the extra reassurance line in mInfo2Text.
                if (mRegisterStatusModel.GeneralStatusEnum.IsRejected())
                {
                    ImageViewUtils.SetImageDrawable(mImageView, Resource.Drawable.ic_careful_analysis);
                    mTitleText.Text = "Cadastro precisa de atenção";
                    mInfoText.Text = "Todas as informações foram analisadas e percebemos que existem pendências em seu cadastro. Não se preocupe, entraremos em contato para verificar.";

                    mHelpText.SetVisible();
                }
                else
                {
                    ImageViewUtils.SetImageDrawable(mImageView, Resource.Drawable.ic_hourglass);
                    mTitleText.Text = "Cadastro em análise";
                    mInfoText.Text = $"Agora que você enviou todas as informações necessárias, faremos uma análise geral e em até {Global.GeneralAnalysisTime} horas te daremos uma resposta.";

                    mInfo2Text.Text = "Fique tranquilo, você pode continuar utilizando o Garmero normalmente.";
                    mInfo2Text.SetVisible();
                }
            }
        }

        /// <summary>
        /// This step never reads mRegisterStatusModel, because it is chosen from
        /// UserSharedSettings.CanRequestActivation alone.
        /// </summary>
        private void SetActivationStep()
        {
            InternalOnboardingTracker.Activation();

            mImageView.SetImageResource(Resource.Drawable.ic_hand_small);
            mTitleText.Text = "Ative sua conta";
            mInfoText.Text = "O primeiro passo para começar a utilizar o Garmero é ativar a sua conta inserindo um número de celular válido. Enviaremos um código de ativação por meio de SMS para o número informado.";

            mContinueButton.Text = "Ativar";

            // Setting OnClick replaces any handler from an earlier step, so reloading the
            // dashboard does not stack actions.
            mContinueButton.OnClick = () =>
            {
                // Each step passes its own label to StepClick, so the tracker can tell which
                // card's button was tapped.
                InternalOnboardingTracker.StepClick("ativacao");
                // Started for a result with ActivationActivity.REQUEST_CODE, so the activity given
                // to SetActivity must handle that result.
                mActivity.StartActivityForResult(typeof(ActivationActivity), ActivationActivity.REQUEST_CODE);
            };
        }

        private void SetCommercialInfoStep()
        {
            InternalOnboardingTracker.CommercialInfo();

            // The handler is assigned before the status branch because the pending and rejected
            // cards both open the same INFORMATIONS tab.
            mContinueButton.OnClick = () =>
            {
                InternalOnboardingTracker.StepClick("comercial");
                FragmentViewActivity.Start(mActivity, SideBarTabId.INFORMATIONS);
            };

            // The caller enters this step only on a pending or rejected status, so the else branch
            // is the rejected case and also shows the help link.
            if (mRegisterStatusModel.CommercialInfoStatusEnum.IsPending())
            {
                mImageView.SetImageResource(Resource.Drawable.ic_documents_480);
                mTitleText.Text = "Informe seus dados comerciais";
                mInfoText.Text = "Para preencher suas informações comerciais, toque no botão informar logo abaixo.";

                mContinueButton.Text = "Informar";
            }
            else
            {
                mImageView.SetImageResource(Resource.Drawable.ic_documents_warning);
                mTitleText.Text = "Verifique seus dados comerciais";
                mInfoText.Text = "Toque no botão verificar logo abaixo e veja quais os itens que precisam de atenção na tela de dados comerciais.";

                mContinueButton.Text = "Verificar";

                mHelpText.SetVisible();
            }
        }

        private void SetBankAccountInfoStep()
        {
            InternalOnboardingTracker.BankAccountInfo();

            mContinueButton.OnClick = () =>
            {
                InternalOnboardingTracker.StepClick("bank");
                // The extra argument 1 is passed to the MyAccount screen, while the commercial
                // step opens the same tab without it.
                FragmentViewActivity.Start(mActivity, SideBarTabId.INFORMATIONS, 1);
            };

            // As in the commercial step, the else branch covers the rejected status and shows the
            // help link.
            if (mRegisterStatusModel.BankAccountInfoStatusEnum.IsPending())
            {
                mImageView.SetImageResource(Resource.Drawable.ic_documents_bank_380);
                mTitleText.Text = "Informe seus dados bancários";
                mInfoText.Text = "Para preencher seus dados bancários, toque no botão informar logo abaixo. ";

                mContinueButton.Text = "Informar";
            }
            else
            {
                mImageView.SetImageResource(Resource.Drawable.ic_documents_warning);
                mTitleText.Text = "Verifique seus dados bancários";
                mInfoText.Text = "Toque no botão verificar logo abaixo e veja quais os itens que precisam de atenção na tela de dados bancários.";

                mContinueButton.Text = "Verificar";

                mHelpText.SetVisible();
            }
        }

        private void SetDocumentationStep()
        {
            // The tracker receives the whole register status model, while the other step trackers
            // take no argument or only GeneralApproval.
            InternalOnboardingTracker.Documentation(mRegisterStatusModel);

            mContinueButton.OnClick = () =>
            {
                InternalOnboardingTracker.StepClick("documentacao");
                FragmentViewActivity.Start(mActivity, SideBarTabId.DOCUMENT);
            };

            if (mRegisterStatusModel.DocumentStatusEnum.IsPending())
            {
                mImageView.SetImageResource(Resource.Drawable.ic_documents_480);
                mTitleText.Text = "Envie seus documentos";
                mInfoText.Text = "Para enviar seus documentos, toque no botão enviar logo abaixo.";

                mContinueButton.Text = "Informar";
            }
            else
            {
                mImageView.SetImageResource(Resource.Drawable.ic_documents_warning);
                mTitleText.Text = "Verifique seus documentos";
                mInfoText.Text = "Toque no botão verificar logo abaixo e veja quais os itens que precisam de atenção na tela de envio de documentos.";

                mContinueButton.Text = "Verificar";

                mHelpText.SetVisible();
            }
        }

        private void SetPaymentCreateStep()
        {
            InternalOnboardingTracker.Payment();

            mContinueButton.OnClick = () =>
            {
                InternalOnboardingTracker.StepClick("cobranca");
                // The wizard is started from mActivity, which must already be set by the time of
                // the click.
                WizardUtils.StartWizardActivity(mActivity);
            };

            mImageView.SetImageResource(Resource.Drawable.ic_payout);
            mTitleText.Text = "Quer tal criar a sua primeira cobrança?";
            mInfoText.Text = "Descubra como é fácil receber de seus clientes usando o Garmero.";

            mContinueButton.Text = "Criar cobrança";

            // Only this step hides the help text explicitly, so a help link shown by an earlier
            // rejected step on the same view does not stay on the payment card.
            mHelpText.SetGone();
        }
    }
}
