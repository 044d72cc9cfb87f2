/*
 * Confirmation dialog for leaving onboarding. The CrossImageDialog base draws the image, title,
 * body and two buttons from these overridden properties. The first button only dismisses and keeps
 * the user in the flow. The second dismisses and then runs the exit callback.
 */
using System;
using Android.Content;
using Garmero.Core;
using Garmero.Core.Managers;

namespace Garmero.Droid
{
    public class ExternalOnboardingCloseDialog : CrossImageDialog
    {
        private Action mOnCloseRegisterRequest;

        protected override (int Width, int Height) ImageSize => (120, 108);

        protected override int ImageResId => Resource.Drawable.octagon_exclamation;

        protected override string Title => "Você tem certeza que\ndeseja sair?";

        protected override string Body => "Seu progresso não será perdido, você poderá continuar seu cadastro quando quiser.";

        protected override (CrossButtonStyle, string)? FirstButtonConfig => (CrossButtonStyle.TRANSPARENT_WITH_BLUE_BORDER, "Continuar cadastro");

        protected override (CrossButtonStyle, string)? SecondButtonConfig => (CrossButtonStyle.BLUE, "Sair do cadastro");

        public ExternalOnboardingCloseDialog(Context context, Action onCloseRegisterRequest)
            : base(context)
        {
            // Cancelling with back does not run mOnCloseRegisterRequest, because only
            // OnSecondButtonClick invokes it.
            SetCanceledOnBack(true);

            mOnCloseRegisterRequest = onCloseRegisterRequest;
        }

        public override void OnFirstButtonClick()
        {
            // Both clicks are logged with the class and method name as the action key.
            MobileAlertManager.TrackAction($"{nameof(ExternalOnboardingCloseDialog)}.{nameof(OnFirstButtonClick)}", string.Empty);
            Dismiss();
        }

        public override void OnSecondButtonClick()
        {
            MobileAlertManager.TrackAction($"{nameof(ExternalOnboardingCloseDialog)}.{nameof(OnSecondButtonClick)}", string.Empty);
            Dismiss();
            mOnCloseRegisterRequest?.Invoke();
        }

        /// <summary>
        /// Only constructs the dialog; nothing here shows it, so the caller must do so.
        /// </summary>
        public static CrossImageDialog Start(Context context, Action onCloseRegisterRequest)
        {
            return new ExternalOnboardingCloseDialog(context, onCloseRegisterRequest);
        }
    }
}
