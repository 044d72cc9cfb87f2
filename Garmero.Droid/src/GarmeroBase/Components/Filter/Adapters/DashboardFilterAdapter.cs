using System;
using Garmero.Core;
using Garmero.Droid;

namespace GarmeroBase.Components.Filter.Adapters
{
    /// <summary>
    /// Dashboard filter: a single period item (since the beginning, this month or this year). The
    /// chosen period goes to the dashboard request as startDate/finishDate; "since the beginning"
    /// sends no dates.
    /// </summary>
    public class DashboardFilterAdapter : FilterAdapter
    {
        public const string START_DATE_PARAM = "startDate";
        public const string FINISH_DATE_PARAM = "finishDate";

        public DashboardFilterAdapter(GarmeroFilter garmeroFilter) : base(garmeroFilter)
        {
            var periodFilter = FilterItem.Create(Context, Resource.String.period, this);

            FilterOption.Create("Desde o início", null, periodFilter);
            CreatePeriodOption("Este mês", PeriodEnum.THIS_MONTH, periodFilter);
            CreatePeriodOption("Este ano", PeriodEnum.THIS_YEAR, periodFilter);

            OnCreate(periodFilter);
        }

        private static void CreatePeriodOption(string name, PeriodEnum period, FilterItem item)
        {
            var (startDate, endDate) = DateFormat.GetDateTimesForPeriod(period);

            // The dates are set before the option joins the item, so the copy the item keeps for
            // a reset has them too.
            var option = new FilterOption(name, null, item, false);
            option.SetValue(START_DATE_PARAM, startDate);
            option.SetValue(FINISH_DATE_PARAM, endDate);

            item.AddOption(option);
        }

        public override void OnOptionSelected(FilterOption option)
        {
            option.Select();

            FilterOptionsActivity.CloseActivity();
            base.OnOptionSelected(option);
        }

        /// <summary>
        /// The period currently selected; both ends are null for "since the beginning".
        /// </summary>
        public (DateTime? startTime, DateTime? endTime) ExtractFilterPeriod()
        {
            return (GetValue<DateTime?>(START_DATE_PARAM), GetValue<DateTime?>(FINISH_DATE_PARAM));
        }
    }
}
