/*
 * Holds card statement entries and two ways to list them newest first. GetExtractGroups buckets
 * entries by calendar day in the order GroupBy first meets each day, then reverses the bucket
 * order without sorting. GetExtractOrderedByDate sorts ascending by full timestamp, then reverses,
 * so equal timestamps come out in reverse input order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Garmero.Core
{
	public class GarmeroCardAcessoExtractModel
	{
		public string Date { get; set; }
		public decimal Value { get; set; }
        public decimal Balance { get; set; }
        public string Description { get; set; }

		public static List<List<GarmeroCardAcessoExtractModel>> GetExtractGroups(List<GarmeroCardAcessoExtractModel> garmeroCardExtractModels)
        {
            var list = garmeroCardExtractModels.GroupBy(u => DateFormat.GetDateWithoutTimeFromString(u.Date)).Select(grp => grp.ToList()).ToList();
            list.Reverse();

            return list;
        }

        public static List<GarmeroCardAcessoExtractModel> GetExtractOrderedByDate(List<GarmeroCardAcessoExtractModel> garmeroCardExtractModels)
        {
            var list = garmeroCardExtractModels.OrderBy(arg => DateFormat.GetDateFromString(arg.Date)).ToList();

            list.Reverse();

            return list;
        }
    }
}
