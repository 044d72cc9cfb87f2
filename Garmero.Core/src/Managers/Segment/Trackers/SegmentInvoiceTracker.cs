/*
 * Sends invoice area events under a Mobile::Nota fiscal:: prefix added by the private Track.
 * Screen and tab events send a flag or nothing. Save, creation and subscription settings events
 * flatten a model into properties with CreateJsonProp and merge them into a Dict that already
 * holds a flag or id.
 */
using Segment.Model;
using System.Linq;

namespace Garmero.Core.Managers.Segment.Trackers
{
    public static class SegmentInvoiceTracker
    {
        public static void MainInvoiceScreenOpened(bool canUseFiscal, CustomerFiscalValidationModel mFiscalValidationModel)
        {
            var objFiscalTrackParams = new Dict { { "canUseFiscal", canUseFiscal } };
            // AddRangeObsolete merges the JSON-derived properties of the validation model into the
            // Dict that already holds canUseFiscal.
            objFiscalTrackParams.AddRangeObsolete(SegmentManager.CreateJsonProp(mFiscalValidationModel));
            Track("Abriu area", objFiscalTrackParams);
        }

        public static void TabInvoicesOpened()
        {
            Track("Abriu listagem de notas");
        }

        public static void TabFiscalInfoOpened(bool hasFiscalInfo)
        {
            Track("Abriu info fiscais", SegmentManager.CreateProp("hasFiscalInfo", hasFiscalInfo));
        }

        public static void TabFiscalConfigOpened()
        {
            Track("Abriu config fiscais");
        }

        public static void TabServicesOpened()
        {
            Track("Abriu listagem de servicos");
        }

        public static void FiscalInfoSaved(CustomerFiscalInfoModel customerFiscalInfoModel)
        {
            Track("Salvou info fiscais", SegmentManager.CreateJsonProp(customerFiscalInfoModel));
        }

        /// <summary>
        /// The wizard path reads the POST response as a payment, and the other path reads it as a
        /// customer invoice. Both are flattened under the same event, with fromWizard telling them
        /// apart.
        /// </summary>
        internal static void TrackInvoiceCreated(bool fromWizard, ApiGenericRequest objApiGenericRequest)
        {
            object genericResponse = null;
            if (fromWizard)
                genericResponse = objApiGenericRequest.ResponsePost.Cast<PaymentModel>();
            else
                genericResponse = objApiGenericRequest.ResponsePost.Cast<CustomerInvoiceModel>();
            var descProperties = new Dict { { "fromWizard", fromWizard } };
            descProperties.AddRangeObsolete(SegmentManager.CreateJsonProp(genericResponse));

            Track("Criou nota fiscal", descProperties);
        }

        /// <summary>
        /// The updated and created settings events build the same properties and differ only in
        /// event name.
        /// </summary>
        internal static void TrackSubscriptionInvoiceSettingsUpdated(string subscriptionId, SubscriptionFiscalConfigModel subscriptionFiscalConfigModel)
        {
            var objFiscalTrackParams = new Dict { { "subscriptionId", subscriptionId } };
            objFiscalTrackParams.AddRangeObsolete(SegmentManager.CreateJsonProp(subscriptionFiscalConfigModel));
            Track("Config de assinatura atualizado", objFiscalTrackParams);
        }

        internal static void TrackSubscriptionInvoiceSettingsCreated(string subscriptionId, SubscriptionFiscalConfigModel subscriptionFiscalConfigModel)
        {
            var objFiscalTrackParams = new Dict { { "subscriptionId", subscriptionId } };
            objFiscalTrackParams.AddRangeObsolete(SegmentManager.CreateJsonProp(subscriptionFiscalConfigModel));
            Track("Config de assinatura criado", objFiscalTrackParams);
        }

        private static void Track(string eventName, Dict properties = null)
        {
            SegmentManager.Track("Mobile::Nota fiscal::" + eventName, properties);
        }
    }
}
