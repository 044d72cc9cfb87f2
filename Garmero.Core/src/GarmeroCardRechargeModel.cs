/*
 * Represents one card recharge with its value, dates, creator and critical-action state.
 * StatusEnum parses Status through EnumUtils.GetEnum, and RequestDateWithoutTime parses
 * RequestDate and drops the time of day, both on each read.
 */
namespace Garmero.Core
{
	public class GarmeroCardRechargeModel
	{
		#region [ PROPERTIES ]
		public string Status { get; set; }
		public decimal Value { get; set; }
		public string CreditDate { get; set; }
        public string RequestDate { get; set; }
        public string Creator { get; set; }
        public bool AwaitingCriticalActionAuthorization { get; set; }
		public Garmero.Core.Models.CriticalAction.Authorization.CriticalActionModel CriticalAction { get; set; }
		public GarmeroCardModel GarmeroCard { get; set; }
		public StatusEnum StatusEnum => EnumUtils.GetEnum<StatusEnum>(Status);
		public System.DateTime RequestDateWithoutTime => DateFormat.GetDateWithoutTimeFromString(RequestDate);
        #endregion
    }
}
