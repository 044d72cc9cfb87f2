/*
 * Represents a bill payment with its values, dates, status, fail reasons and critical-action
 * authorization data. Status stays a raw string, and StatusEnum parses it through
 * EnumUtils.ParseStatus each time it is read.
 */
using Garmero.Core.Models.CriticalAction.Authorization;
using Garmero.Core.Models.CriticalAction.Authorization.Device.Models;
using System;
using System.Collections.Generic;

namespace Garmero.Core
{
	public class BillModel
	{
		#region [ PROPERTIES ]
		public String Id { get; set; }
		public String IdentificationField { get; set; }
		public String Status { get; set; }
		public String DueDate { get; set; }
		public String BankId { get; set; }
		public Decimal Value { get; set; }
		public Decimal OriginalValue { get; set; }
		public Decimal Discount { get; set; }
		public String ScheduleDate { get; set; }
		public Decimal OriginalFee { get; set; }
		public String Description { get; set; }
		public String CompanyName { get; set; }
		public Boolean AwaitingCriticalActionAuthorization { get; set; }
		public String TransactionReceiptUrl { get; set; }
		public CriticalActionModel CriticalAction { get; set; }
		public AuthorizationDeviceModel AuthorizationDevice { get; set; }
		public Boolean CanBeCancelled { get; set; }
		public List<String> FailReasons { get; set; }
		public String PaymentDate { get; set; }

		public StatusEnum StatusEnum => EnumUtils.ParseStatus( Status );
		#endregion

		#region [ METHODS ]
		/// <summary>
		/// Joins the reasons with newlines, so ["a", "b"] gives "a\nb"; a list ObjectUtils.IsNull
		/// reports as missing yields an empty string, and so does an empty list.
		/// </summary>
		public String GetFailReason() {
			if ( ObjectUtils.IsNull( FailReasons ) ) return String.Empty;
			return String.Join( "\n", FailReasons );
		}
        #endregion
    }
}
