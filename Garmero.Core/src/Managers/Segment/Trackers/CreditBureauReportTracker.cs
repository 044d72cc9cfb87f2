/*
 * Sends credit bureau report modal events through one private Track under a single event name.
 * Each event holds a section name, an action and the origin that opened the modal.
 */
using Segment.Model;

namespace Garmero.Core.Managers.Segment.Trackers
{
    public class CreditBureauReportTracker 
    {
        public static void OnReportInformationOpen()
        {
            // The first three steps pass a fixed origin, while the later steps take the origin
            // from the caller.
            Track("report information step", "open", CreditBureauReportTrackOrigin.CUSTOMER_ACCOUNT_DETAIL);
        }

        public static void OnSelectCustomerTypeStepOpen()
        {
            Track("select customer type step", "open", CreditBureauReportTrackOrigin.INDEX);
        }

        public static void OnDefineCustomerStepOpen()
        {
            Track("define customer step", "open", CreditBureauReportTrackOrigin.INDEX);
        }
        
        public static void OnAgreementOverviewStepOpen(CreditBureauReportTrackOrigin origin)
        {
            Track("agreement overview step", "open", origin);
        }
        
        public static void OnAgreementStepOpen(CreditBureauReportTrackOrigin origin)
        {
            Track("agreement step", "open", origin);
        }

        public static void OnSuccessStep(CreditBureauReportTrackOrigin origin)
        {
            Track("feedback step", "show success", origin);
        }

        public static void OnErrorStep(CreditBureauReportTrackOrigin origin)
        {
            Track("feedback step", "show error", origin);
        }

        /// <summary>
        /// The origin is sent as its enum name under openOrigin. The success and error steps share
        /// the feedback step section and differ only in their action.
        /// </summary>
        private static void Track(string section, string action, CreditBureauReportTrackOrigin origin)
        {
            Dict properties = new Dict
            {
                { "section", section },
                { "action", action },
                { "openOrigin", origin.ToString() }
            };

            SegmentManager.Track("mobile_credit_bureau_report_modal", properties);
        }

    }
}
