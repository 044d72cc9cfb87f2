/*
 * Lists the denial reasons for Elo debit and Elo prepaid debit card requests as error entries.
 */
using Garmero.Core.Models.Error;
using System.Collections.Generic;

namespace Garmero.Core.Models.GarmeroCard
{
    public class GarmeroCardRequestValidationDTO
    {
        public List<GarmeroErrorDTO> EloDebitDeniedReasons { get; set; }
        public List<GarmeroErrorDTO> EloDebitPrepaidDeniedReasons { get; set; }
    }
}
