/*
 * Error dialog with a single retry button, since only the second button is configured. Clicking it
 * dismisses the dialog and then runs the retry callback.
 */
using System;
using Android.Content;

namespace Garmero.Droid
{
    public class ExternalOnboardingErrorDialog : CrossImageDialog
    {
        private readonly Action mOnTryAgainRequest;

        protected override (int Width, int Height) ImageSize => (120, 108);

        protected override int ImageResId => Resource.Drawable.octagon_exclamation;

        protected override string Title => "Ops";

        protected override string Body => "Algo deu errado, tente novamente.";

        protected override (CrossButtonStyle, string)? SecondButtonConfig => (CrossButtonStyle.BLUE, "Tentar novamente");

        public ExternalOnboardingErrorDialog(Context context, Action onTryAgainRequest)
            : base(context)
        {
            mOnTryAgainRequest = onTryAgainRequest;
        }

        public override void OnSecondButtonClick()
        {
            Dismiss();
            mOnTryAgainRequest?.Invoke();
        }

        /// <summary>
        /// Only constructs the dialog; the caller must show it.
        /// </summary>
        public static CrossImageDialog Start(Context context, Action onTryAgainRequest)
        {
            return new ExternalOnboardingErrorDialog(context, onTryAgainRequest);
        }
    }
}
