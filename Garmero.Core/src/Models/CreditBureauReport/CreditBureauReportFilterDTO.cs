/*
 * Keeps the credit bureau report filter state and turns it into request parameters.
 * OnFilterApplied copies period and dates from a Map using the key constants, OnFilterCleaned
 * resets them, and BuildRequest fills in dates for preset periods and returns a dictionary keyed
 * for the API.
 */
using Garmero.Core.Models.CreditBureauReport.Enums;
using System;
using System.Collections.Generic;

namespace Garmero.Core.Models.CreditBureauReport
{ 
    public class CreditBureauReportFilterDTO
    {
        public const string PERIOD_KEY = "period";
        public const string PERIOD_START_DATE_KEY = "periodStartDate";
        public const string PERIOD_END_DATE_KEY = "periodEndDate";
        public const string CUSTOMER_NAME_OR_CPF_CPNJ = "customerNameOrCpfCnpj";

        public CreditBureauReportFilterPeriod? Period { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string CustomerNameOrCpfCpnj { get; set; }

        public void OnFilterApplied(Map filter)
        {
            Period = filter.GetValue<CreditBureauReportFilterPeriod>(PERIOD_KEY);
            StartDate = filter.GetValue<DateTime?>(PERIOD_START_DATE_KEY);
            EndDate = filter.GetValue<DateTime?>(PERIOD_END_DATE_KEY);
        }

        /// <summary>
        /// Leaves CustomerNameOrCpfCpnj as it is, so the search text survives clearing the filter.
        /// </summary>
        public void OnFilterCleaned()
        {
            Period = null;
            StartDate = null;
            EndDate = null;
        }

        /// <summary>
        /// Writes StartDate and EndDate back to the object for preset periods, so calling it
        /// changes the state it reads.
        /// </summary>
        public Dictionary<string, object> BuildRequest()
        {
            var filter = new Dictionary<string, object>();

            if (!string.IsNullOrEmpty(CustomerNameOrCpfCpnj))
            {
                filter.Add(CUSTOMER_NAME_OR_CPF_CPNJ, CustomerNameOrCpfCpnj);
            }

            // ALL and CUSTOM keep the stored dates; THIS_YEAR and THIS_MOUTH set the start; any
            // other period keeps StartDate but still gets a new EndDate.
            if (Period.HasValue && Period != CreditBureauReportFilterPeriod.ALL && Period != CreditBureauReportFilterPeriod.CUSTOM)
            {
                switch (Period)
                {
                    case CreditBureauReportFilterPeriod.THIS_YEAR:
                        StartDate = DateFormat.SetToFirstDayOfYear(DateFormat.GetDateTime());
                        break;
                    case CreditBureauReportFilterPeriod.THIS_MOUTH:
                        StartDate = DateFormat.SetToFirstDayOfMonth(DateFormat.GetDateTime());
                        break;
                }

                EndDate = DateFormat.GetDateTime();
            }

            // Dates are sent only as a pair; if just one of them is set, neither is added.
            if (StartDate.HasValue && EndDate.HasValue)
            {
                filter.Add("startDate", DateFormat.GetDateStringFormattedToAPI(StartDate.Value));
                filter.Add("endDate", DateFormat.GetDateStringFormattedToAPI(EndDate.Value));
            }

            return filter;
        }
    }
}
