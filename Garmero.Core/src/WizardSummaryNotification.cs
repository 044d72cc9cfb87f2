namespace Garmero.Core
{
    /// <summary>
    /// A notification of the wizard summary, with what it costs.
    /// </summary>
    public class WizardSummaryNotification
    {
        public string Description { get; set; }
        public string Fee { get; set; }
    }
}
