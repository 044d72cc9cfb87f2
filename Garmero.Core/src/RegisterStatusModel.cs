
/*
 * Tracks the approval state of a registration's steps, each held as a status string. Each string
 * first passes through the local ParseStatus and is then turned into StatusEnum by
 * EnumUtils.ParseStatus. RegisterIsComplete returns true only when commercial info, bank account
 * info and documents are all APPROVED, and it does not look at GeneralApproval or the two boolean
 * flags.
 */
namespace Garmero.Core
{
    public class RegisterStatusModel
    {
        public string CommercialInfoStatus { get; set; }
        public string BankAccountInfoStatus { get; set; }
        public string DocumentStatus { get; set; }
        public string GeneralApproval { get; set; }
        public bool HasSentAnyDocumentation { get; set; }
        public bool HadGeneralApproval { get; set; }

        public StatusEnum CommercialInfoStatusEnum => EnumUtils.ParseStatus(ParseStatus(CommercialInfoStatus));
        public StatusEnum BankAccountInfoStatusEnum => EnumUtils.ParseStatus(ParseStatus(BankAccountInfoStatus));
        public StatusEnum DocumentStatusEnum => EnumUtils.ParseStatus(ParseStatus(DocumentStatus));
        public StatusEnum GeneralStatusEnum => EnumUtils.ParseStatus(ParseStatus(GeneralApproval));

        /// <summary>
        /// The checks return false at the first step that is not APPROVED, so a pending or rejected
        /// status in any one of the three steps is enough to fail.
        /// </summary>
        public bool RegisterIsComplete()
        {
            if (CommercialInfoStatusEnum != StatusEnum.APPROVED)
                return false;

            if (!BankAccountInfoStatusIsApproved())
                return false;

            if (DocumentStatusEnum != StatusEnum.APPROVED)
                return false;

            return true;
        }

        private bool BankAccountInfoStatusIsApproved()
        {
            return BankAccountInfoStatusEnum == StatusEnum.APPROVED;
        }

        /// <summary>
        /// Replaces a string equal to the name of StatusEnum.DENIED with the name of REJECTED
        /// before EnumUtils parses it, so a denied step reads as REJECTED. Any other string,
        /// including null, is passed through unchanged.
        /// </summary>
        private string ParseStatus(string status)
        {
            if (status == StatusEnum.DENIED.ToString())
                return StatusEnum.REJECTED.ToString();

            return status;
        }
    }
}
