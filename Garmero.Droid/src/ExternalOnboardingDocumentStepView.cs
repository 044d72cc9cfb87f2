/*
 * Configures the document-capture step for the identity document, where the number of photos
 * depends on Data.IdentificationDocumentType. A CNH takes one photo; an RG takes the front and
 * then the back. mIsRgBack records which side is being shot and selects both the title and the
 * camera mask, and FillFields resets it so returning to the step starts from the front.
 */
using System;
using Garmero.Core;

namespace Garmero.Droid
{
	public class ExternalOnboardingDocumentStepView : BaseExternalOnboardingDocumentIdentificationStepView
    {
        private bool mIsRgBack;
        protected override Core.DocumentType DocumentType => Core.DocumentType.IDENTIFICATION;

        #region Construtores
        public ExternalOnboardingDocumentStepView(ExternalOnboardingHostActivity activity)
            : base(activity)
        {
        }
        #endregion

        #region Funções
        /// <summary>
        /// Example for an RG: the front is confirmed while mIsRgBack is false, so the first check
        /// fails, and the second sets the flag and reshoots for the back. The back is confirmed, so
        /// the first check proceeds and the second is skipped. The order matters: with the checks
        /// swapped, the front would set the flag and then proceed at once.
        /// </summary>
        protected override void OnFileConfirmed(Action takeAgainAction)
        {
            if (Data.IdentificationDocumentType == IdentificationDocumentType.CNH || mIsRgBack)
                OnProceedRequested();
            if (Data.IdentificationDocumentType == IdentificationDocumentType.RG && !mIsRgBack)
            {
                mIsRgBack = true;
                takeAgainAction();
            }
        }
        
        public override void FillFields()
        {
            base.FillFields();
            mIsRgBack = false;
        }

        protected override string GetTitle(bool isPreviewMode)
        {
            if (isPreviewMode)
                return "A foto ficou boa?\nTodas as informações ficaram legíveis?";
            else if (Data.IdentificationDocumentType == IdentificationDocumentType.CNH)
                return "Centralize o seu documento aberto\ndentro da moldura.";
            else if (!mIsRgBack)
                return "Centralize a frente do seu documento \ndentro da moldura.";
            else  
                return "Centralize o verso do seu documento \ndentro da moldura.";
        }

        /// <summary>
        /// Any type other than RG, including a null type, gets the CNH mask.
        /// </summary>
        protected override int GetMask()
        {
            if (Data.IdentificationDocumentType == IdentificationDocumentType.RG)
            {
                if (mIsRgBack)
                    return Resource.Drawable.document_back_camera_mask;
                return Resource.Drawable.document_camera_mask;
            }
            else
                return Resource.Drawable.cnh_camera_mask;
        }
        #endregion
    }
}
