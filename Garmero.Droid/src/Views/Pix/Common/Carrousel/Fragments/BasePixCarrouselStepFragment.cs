using Android.OS;
using Android.Views;
using Garmero.Droid.Views.Pix.Common.Carrousel.Views;

namespace Garmero.Droid.Views.Pix.Common.Carrousel.Fragments
{
    /// <summary>
    /// One page of a Pix carousel. The subclass names the image, the title and the body, either as
    /// a string id or as a built text; the layout's root is a BasePixCarrouselStepView.
    /// </summary>
    public abstract class BasePixCarrouselStepFragment : BaseFragment
    {
        protected override int LayoutResource => Resource.Layout.pix_base_carrousel_step_fragment;

        protected abstract int ImageResId { get; }
        protected abstract int TitleResId { get; }
        protected virtual int BodyResId => 0;

        /// <summary>
        /// When not null it is shown in place of BodyResId.
        /// </summary>
        protected virtual string BodyText => null;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var stepView = view as BasePixCarrouselStepView ?? FindViewById<BasePixCarrouselStepView>(Resource.Id.content);

            // The image must be set before the view is attached, since the step view applies it
            // only on attach.
            stepView.SetImage(ImageResId);
            stepView.SetTitle(TitleResId);

            var bodyText = BodyText;
            if (bodyText != null)
            {
                stepView.SetBody(bodyText);
            }
            else if (BodyResId != 0)
            {
                stepView.SetBody(BodyResId);
            }
        }
    }
}
