/*
 * Configures the document-capture step for a selfie: a single confirmed photo requests to proceed,
 * and the title switches between a framing hint and a preview question.
 */
using System;
using Garmero.Core;

namespace Garmero.Droid
{
	public class ExternalOnboardingDocumentSelfieStepView : BaseExternalOnboardingDocumentIdentificationStepView
    {
        protected override Core.DocumentType DocumentType => Core.DocumentType.IDENTIFICATION_SELFIE;

        #region Custructors
        public ExternalOnboardingDocumentSelfieStepView(ExternalOnboardingHostActivity activity) : base(activity)
        {
        }
        #endregion

        #region Functions
        /// <summary>
        /// takeAgainAction is not called here, because one photo completes this step.
        /// </summary>
        protected override void OnFileConfirmed(Action takeAgainAction)
        {
            OnProceedRequested();
        }

        protected override string GetTitle(bool isPreviewMode)
        {
            if (!isPreviewMode)
                return "Centralize o seu rosto para ficar\ndentro da moldura";
            return "A foto ficou boa?";
        }
        #endregion
    }
}
