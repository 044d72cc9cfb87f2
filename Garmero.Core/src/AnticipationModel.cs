/*
 * Models a requested anticipation for display: dates are kept as strings, amounts as decimals, and
 * the status string is mapped to StatusEnum on each read. Customer name, net value and billing
 * type come from BaseAnticipationOriginModel, which simulations share.
 */
using System.Collections.Generic;

namespace Garmero.Core
{
    public class AnticipationModel : BaseAnticipationOriginModel
    {
        public string Id { get; set; }
        public string Status { get; set; }
        public string AnticipationDate { get; set; }
        public string DueDate { get; set; }
        public string RequestDate { get; set; }
        public decimal Fee { get; set; }
        public int AnticipationDays { get; set; }
        public decimal NetValue { get; set; }
        public decimal TotalValue { get; set; }
        public decimal Value { get; set; }
        public string Terms { get; set; }
        public List<AnticipationDocumentModel> Documents { get; set; }
        public string DenialObservation { get; set; }
        public bool CustomerNotificationsWillBeEnabledAfterCredit { get; set; }
        public bool CannotRequestGarmeroExternalOptInAuthorization { get; set; }
        
        public StatusEnum StatusEnum => EnumUtils.GetEnum<StatusEnum>(Status);

        /// <summary>
        /// True only when the status maps to AWAITING_CONTRACT_AGREEMENT and terms text is present;
        /// an awaiting anticipation with null Terms returns false.
        /// </summary>
        public bool ShouldSignTerms()
        {
            return StatusEnum == StatusEnum.AWAITING_CONTRACT_AGREEMENT && Terms != null;
        }
    }
}
