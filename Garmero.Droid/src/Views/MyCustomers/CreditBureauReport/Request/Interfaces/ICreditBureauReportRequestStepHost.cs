/*
 * Host shared by report request steps: it offers a settable selected customer plus a read-only
 * request DTO, wizard index, report and tracking origin. Steps read this shared state through the
 * host and call NextStep or RequestReport.
 */
using Garmero.Core;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Core.Models.CreditBureauReport;

namespace Garmero.Droid.Views.MyCustomers.CreditBureauReport.Request.Interfaces
{
    public interface ICreditBureauReportRequestStepHost
    {
        CustomerModel SelectedCustomer { get; set; }
        CreditBureauReportRequestDTO RequestDTO { get; }
        CreditBureauReportRequestWizardIndexDTO WizardIndex { get; }
        CreditBureauReportDTO CreditBureauReport { get; }
        CreditBureauReportTrackOrigin TrackOrigin { get; }
        void NextStep();
        void RequestReport();
    }
}
