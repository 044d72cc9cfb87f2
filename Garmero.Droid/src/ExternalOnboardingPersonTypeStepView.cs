/*
 * Two tappable cards choose between a CPF (física) and a CNPJ (jurídica) account and set
 * Data.PersonType. Selecting a card fades in its background and tints its texts and icon with the
 * primary colour, and the other card goes back to white. Proceed rebuilds Data when the chosen
 * type differs from the one in SharedExternalOnboarding.Data, keeping only Email, PersonType and
 * BusinessActivities.
 */
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    public class ExternalOnboardingPersonTypeStepView : BaseExternalOnboardingStepView
    {
        private FrameLayout mFisicaView, mJuridicaView;

        /// <summary>
        /// The highlighted card, or null when nothing is chosen; IsAbleToProceed relies on this.
        /// </summary>
        private FrameLayout mSelectedView;

        #region Construtores
        public ExternalOnboardingPersonTypeStepView(ExternalOnboardingHostActivity activity) 
            : base(activity, Resource.Layout.ExternalOnboardingPersonTypeStep)
        {
        }
        #endregion

        #region Funções Públicas
        protected override void OnInitialize(View view)
        {
            mFisicaView = FindViewById<FrameLayout>(Resource.Id.fisicaView);
            mJuridicaView = FindViewById<FrameLayout>(Resource.Id.juridicaView);

            ViewUtils.SetOnClickListener(mFisicaView, () =>
            {
                SetViewSelected(mFisicaView, selected: true);
            });
            ViewUtils.SetOnClickListener(mJuridicaView, () =>
            {
                SetViewSelected(mJuridicaView, selected: true);
            });

            // Each background layer is sized to its card's height inside Post, because Height
            // stays 0 until the card has been laid out.
            SetBackgroundLayoutHeight(mFisicaView);
            SetBackgroundLayoutHeight(mJuridicaView);

            FillView(mFisicaView, "Com o meu CPF", "Para pessoas físicas", Resource.Drawable.drw_icon_external_onboarding_fisica);
            FillView(mJuridicaView, "Com o meu CNPJ", "Para MEIs e empresas de todos os portes", Resource.Drawable.drw_icon_external_onboarding_juridica);
        }

        private void FillView(View view, string title, string description, int imageId)
        {
            TextView titleText = view.FindViewById<TextView>(Resource.Id.titleText);
            TextView descriptionText = view.FindViewById<TextView>(Resource.Id.descriptionText);
            ImageView image = view.FindViewById<ImageView>(Resource.Id.image);
            titleText.Text = title;
            descriptionText.Text = description;
            ImageViewUtils.SetImageDrawable(image, imageId);
        }

        public override void FillFields()
        {
            // A null PersonType leaves both cards unselected.
            if (Data.PersonType != null)
            {
                if (Data.PersonType.Value == PersonTypeEnum.FISICA)
                    SetViewSelected(mFisicaView, true);
                else
                    SetViewSelected(mJuridicaView, true);
            }
            Keyboard.Hide(null);
        }

        public async override System.Threading.Tasks.Task<bool> Proceed()
        {
            // When SharedExternalOnboarding.Data is null, the ?. yields null, which differs from
            // any chosen type, so Data is rebuilt. Switching type therefore drops earlier answers
            // such as the CPF or birth date. Choosing the same type again keeps them.
            if (SharedExternalOnboarding.Data?.PersonType != Data.PersonType)
                Data = new ExternalOnboardingDataModel() { Email = Data.Email, PersonType = Data.PersonType, BusinessActivities = Data.BusinessActivities };
            return true;
        }

        /// <summary>
        /// Reselecting the highlighted card returns early, which avoids recolouring and an extra
        /// OnDataChanged. Example: with física selected, tapping jurídica first runs this with
        /// (física, false), which fades its background to 0 and whitens it. It then fades jurídica
        /// to 1, tints it primary and sets JURIDICA. The deselect call cannot recurse, because the
        /// guard needs selected.
        /// </summary>
        private void SetViewSelected(FrameLayout view, bool selected)
        {
            if (mSelectedView == view && selected)
                return;

            if (mSelectedView != null && selected)
                SetViewSelected(mSelectedView, false);

            TextView titleText = view.FindViewById<TextView>(Resource.Id.titleText);
            TextView descriptionText = view.FindViewById<TextView>(Resource.Id.descriptionText);
            ImageView image = view.FindViewById<ImageView>(Resource.Id.image);
            ViewAnimator.Create(view.FindViewById<FrameLayout>(Resource.Id.backgroundView)).AnimateAlpha(selected? 1 : 0);
            if(selected)
            {
                mSelectedView = view;
                if (view == mFisicaView)
                    Data.PersonType = PersonTypeEnum.FISICA;
                else
                    Data.PersonType = PersonTypeEnum.JURIDICA;
                OnDataChanged();
                // The icon is recoloured from its current drawable, so each toggle applies a new
                // tint to the same image.
                titleText.SetTextColor(ColorUtils.PRIMARY);
                descriptionText.SetTextColor(ColorUtils.PRIMARY);
                image.SetImageDrawable(DrawableUtils.SetColor(image.Drawable, ColorUtils.PRIMARY));
            }
            else
            {
                titleText.SetTextColor(ColorUtils.WHITE);
                descriptionText.SetTextColor(ColorUtils.WHITE);
                image.SetImageDrawable(DrawableUtils.SetColor(image.Drawable, ColorUtils.WHITE));
            }
        }

        public override bool IsAbleToProceed()
        {
            return mSelectedView != null;
        }

        private void SetBackgroundLayoutHeight(View view)
        {
            var backgroundLayout = view.FindViewById<FrameLayout>(Resource.Id.backgroundView);
            view.Post(() => 
            {
                LayoutParametersUtils.SetHeightInPx(backgroundLayout, view.Height);
            });
        }
        #endregion
    }
}
