/*
 * Final onboarding step. It logs a Facebook app event when initialised and picks its closing
 * message from flags set by earlier steps. On proceed it opens the main navigation and marks
 * onboarding as completed.
 */
using System;
using System.Threading.Tasks;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Droid.Components.ImageViews;
using Xamarin.Facebook.AppEvents;
using static Garmero.Core.ObjectUtils;

namespace Garmero.Droid
{
    public class ExternalOnboardingEndStepView : BaseExternalOnboardingStepView
    {
        public ExternalOnboardingEndStepView(ExternalOnboardingHostActivity activity)
            : base(activity, Resource.Layout.external_onboarding_end_step_view)
        {
        }

        public override async Task<bool> Proceed()
        {
            Activity.StartActivity<NavigationActivity>();
            // Completion is recorded only here, when the user leaves the last step.
            UserSharedSettings.IsExternalOnboardingCompleted = true;

            return await Task.FromResult(true);
        }

        protected override void OnInitialize(View view)
        {
            base.OnInitialize(view);
            
            // A failure to log the event is reported and swallowed, so initialisation continues.
            try
            {
				AppEventsLogger
					.NewLogger(Activity)
					.LogEvent("CadastroVenda");
			}
            catch (Exception exception)
            {
	            MobileAlertManager.Alert(exception, $"{nameof(ExternalOnboardingEndStepView)}.{nameof(Proceed)}", "Erro ao tentar logar evento no Facebook");
			}
        }

        public override void FillFields()
        {
            CustomImageView imageView = FindViewById<CustomImageView>(Resource.Id.image_view);
            TextView titleText = FindViewById<TextView>(Resource.Id.title_text);
            TextView bodyText = FindViewById<TextView>(Resource.Id.body_text);

            // The activation flag is set when phone validation is skipped. The document flag is
            // the negation of the server answer on the bank account step.
            bool isRequestActivationScenario = Data.ShouldShowRequestActivationMessage == true;
            bool isRequestDocumentScenario = Data.ShouldShowRequestDocumentMessage == true;

            // Both pending tasks get a combined message. Each single case below uses its own text,
            // and the document-only case uses a different image.
            if (isRequestActivationScenario && isRequestDocumentScenario)
            {
                imageView.SetImageResource(Resource.Drawable.end_step_setup_congratulations);
                titleText.Text = "Falta pouco para concluir";
                bodyText.Text = "Ative sua conta, envie seus documentos\ne comece a cobrar seus clientes agora\ncom o Garmero.";

                return;
            }

            if (isRequestActivationScenario)
            {
                imageView.SetImageResource(Resource.Drawable.end_step_setup_congratulations);
                titleText.Text = "Falta pouco para concluir";
                bodyText.Text = "Ative sua conta e comece a cobrar seus\nclientes agora com o Garmero.";

                return;
            }

            // When neither flag is set, the layout's own default image and texts remain.
            if (isRequestDocumentScenario)
            {
                imageView.SetImageResource(Resource.Drawable.end_step_setup_no_tax_grettings);
                titleText.Text = "Falta pouco para concluir";
                bodyText.Text = "Envie seus documentos e comece a\ncobrar seus cliente agora com o Garmero.";

                return;
            }
        }
    }
}
