using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using DialogFragment = AndroidX.Fragment.App.DialogFragment;

namespace Garmero.Droid
{
    /// <summary>
    /// Base of the app's dialog fragments: the content comes from ContentResource, back goes to
    /// OnBackPressed (which closes the dialog by default), and when the dialog closes the host
    /// activity gets OnDialogResult: Ok with the extras given to SetUpdateNecessary, otherwise
    /// Canceled. The window animation style can be passed in the arguments under ANIM_STYLE_PARAM.
    /// </summary>
    public abstract class BaseDialogFragment : DialogFragment
    {
        public const string ANIM_STYLE_PARAM = "_ANIM_STYLE";

        private Result mResult = Result.Canceled;
        private Bundle mResultExtras;

        protected abstract string TAG { get; }

        protected abstract int ContentResource { get; }

        /// <summary>
        /// True to cover the whole screen.
        /// </summary>
        protected virtual bool FullScreenDialog => false;

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            return new BackPressDialog(this, FullScreenDialog ? Resource.Style.DialogFragmentTheme : 0);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(ContentResource, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var animationStyle = Arguments?.GetInt(ANIM_STYLE_PARAM, 0) ?? 0;

            if (animationStyle != 0)
            {
                Dialog?.Window?.SetWindowAnimations(animationStyle);
            }

            if (FullScreenDialog)
            {
                Dialog?.Window?.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            }
        }

        /// <summary>
        /// Makes the dialog end with Ok and these extras.
        /// </summary>
        protected void SetUpdateNecessary(Bundle extras)
        {
            mResult = Result.Ok;
            mResultExtras = extras;
        }

        public virtual void OnBackPressed()
        {
            Dismiss();
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            base.OnDismiss(dialog);

            (Activity as IDialogCallback)?.OnDialogResult(mResult, mResultExtras);
        }

        private class BackPressDialog : Dialog
        {
            private readonly BaseDialogFragment mFragment;

            public BackPressDialog(BaseDialogFragment fragment, int themeResId) : base(fragment.Activity, themeResId)
            {
                mFragment = fragment;
            }

            public override void OnBackPressed()
            {
                mFragment.OnBackPressed();
            }
        }
    }
}
