/*
 * Controls the card promotion box: whether it can display, its recurrence in milliseconds, and the
 * holder name and fourth line text.
 */
namespace Garmero.Core.Models.GarmeroCard
{
    public class GarmeroCardPromotionBoxInfo
    {
        public bool CanDisplay { get; set; }
        public long RecurrenceInMilliseconds { get; set; }
        public string HolderName { get; set; }
        public string FourthLine { get; set; }
    }
}
