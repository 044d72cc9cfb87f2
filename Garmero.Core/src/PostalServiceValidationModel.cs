/*
 * Result of validating a postal send: a success flag, a list of failure reasons, the estimated
 * delivery date, the fee, and the next due date.
 */
using System.Collections.Generic;

namespace Garmero.Core
{
    public class PostalServiceValidationModel
    {
        public bool Success { get; set; }
        public List<ErrorModel> failReasons { get; set; }
        public string EstimatedDeliveryDate { get; set; }
        public decimal Fee { get; set; }
        public string NextDueDate { get; set; }
    }
}
