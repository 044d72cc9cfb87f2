/*
 * Carries the id and raw status of an anticipation, with a helper that reports whether the status
 * maps to AWAITING_CONTRACT_AGREEMENT.
 */
using Newtonsoft.Json;

namespace Garmero.Core
{
    public class AnticipationInfoModel
    {
        public string Id { get; set; }
        public string Status { get; set; }
        
        public StatusEnum StatusEnum => EnumUtils.GetEnum<StatusEnum>(Status);

        public bool IsAwaitingContractAgreement()
        {
            return StatusEnum == StatusEnum.AWAITING_CONTRACT_AGREEMENT;
        }
    }
}
