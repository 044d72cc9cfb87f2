/*
 * Radio choice between CNH and RG, stored in Data.IdentificationDocumentType. FillFields restores
 * a saved choice and IsAbleToProceed needs a selection. Proceed returns whatever
 * RequestCameraPermission yields, so moving past this step depends on the camera permission
 * request.
 */
using System.Threading.Tasks;
using Android.Views;
using Garmero.Core;

namespace Garmero.Droid
{
    public class ExternalOnboardingDocumentTypeStepView : BaseExternalOnboardingStepView
    {
        private CrossRadioButton mCnhRadio;
        private CrossRadioButton mRgRadio;
        private CrossRadioGroup mCrossRadioGroup;
        #region Construtores
        public ExternalOnboardingDocumentTypeStepView(ExternalOnboardingHostActivity activity) 
            : base(activity, Resource.Layout.ExternalOnboardingDocumentTypeStep)
        {
        }
        #endregion

        #region Funções Públicas
        protected override void OnInitialize(View view)
        {
            mCrossRadioGroup = this.FindViewById<CrossRadioGroup>(Resource.Id.cross_radio_group);
            mCnhRadio = this.FindViewById<CrossRadioButton>(Resource.Id.cnhRadio);
            mRgRadio = this.FindViewById<CrossRadioButton>(Resource.Id.rgRadio);
            // Any button other than mCnhRadio maps to RG.
            mCrossRadioGroup.OnRadioSelected = (CrossRadioButton radioButton) =>
            {
                if (radioButton == mCnhRadio)
                    Data.IdentificationDocumentType = IdentificationDocumentType.CNH;
                else
                    Data.IdentificationDocumentType = IdentificationDocumentType.RG;
                OnDataChanged();
            };
        }

        public override void FillFields()
        {
            base.FillFields();
            // A null type leaves both radios unset. Any non-null value other than RG restores the
            // CNH radio.
            if (Data.IdentificationDocumentType != null)
            {
                if (Data.IdentificationDocumentType== IdentificationDocumentType.RG) 
                    mRgRadio.SetSelected(true);
                else
                    mCnhRadio.SetSelected(true);
            }
        }

        public async override Task<bool> Proceed()
        {
            return await RequestCameraPermission();
        }

        public override bool IsAbleToProceed() => !mCrossRadioGroup.IsSelectionEmpty;
        #endregion
    }
}
