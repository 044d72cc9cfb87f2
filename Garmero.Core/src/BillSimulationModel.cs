/*
 * Holds the simulated outcome of paying a bill: the bank slip's identification field, due date,
 * value, bank and company, plus the schedule date, the minimum schedule date with its day count
 * and reasons, discount, fee and optional third-party notification details. Both classes are plain
 * data, and BillSimulationBankSlipModel is reached through BankSlipInfo.
 */
using System;
using System.Collections.Generic;

namespace Garmero.Core
{
	public class BillSimulationModel
	{
		#region [ PROPERTIES ]
		public BillSimulationBankSlipModel BankSlipInfo { get; set; }
		public String ScheduleDate { get; set; }
		public Decimal Discount { get; set; }
		public Decimal Fee { get; set; }
		public String Description { get; set; }
		public String MinimumScheduleDate { get; set; }
		public Int32 MinimumDaysToSchedule { get; set; }
		public List<String> MinimumScheduleDateReasons { get; set; }
		public Boolean NotifyThirdPartyOnConfirmation { get; set; }
		public String ThirdPartyName { get; set; }
		public String ThirdPartyPhone { get; set; }
		public String ThirdPartyEmail { get; set; }
		public String ThirdPartyMessage { get; set; }
        #endregion
    }

	public class BillSimulationBankSlipModel
	{
		#region [ PROPERTIES ]
		public String IdentificationField { get; set; }
		public String DueDate { get; set; }
		public Decimal Value { get; set; }
		public String Bank { get; set; }
		public String CompanyName { get; set; }
        #endregion
    }
}
