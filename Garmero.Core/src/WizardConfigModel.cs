namespace Garmero.Core
{
    /// <summary>
    /// Limits the server sets for the payment wizard.
    /// </summary>
    public class WizardConfigModel
    {
        public bool CanAnticipateBoleto { get; set; }

        /// <summary>
        /// API date text.
        /// </summary>
        public string MinimumDueDateToBeRegistered { get; set; }
    }
}
