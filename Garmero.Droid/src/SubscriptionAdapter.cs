using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    /// <summary>
    /// Backs the subscription list with a list that grows page by page. Each row shows the
    /// customer, the value with its cycle and the next due date.
    /// </summary>
    public class SubscriptionAdapter : BaseAdapter<SubscriptionModel>
    {
        private readonly Activity mActivity;
        /// <summary>
        /// Shared with the caller (which reads rows from it on click): FeedData appends to it.
        /// </summary>
        public readonly List<SubscriptionModel> list;

        public SubscriptionAdapter(Activity activity, List<SubscriptionModel> subscriptions)
        {
            mActivity = activity;
            list = subscriptions ?? new List<SubscriptionModel>();
        }

        public override SubscriptionModel this[int position] => list[position];
        public override int Count => list.Count;
        public override long GetItemId(int position) => position;

        public void FeedData(IEnumerable<SubscriptionModel> newData)
        {
            if (newData == null) return;

            list.AddRange(newData);
            NotifyDataSetChanged();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = mActivity.LayoutInflater.Inflate(Resource.Layout.list_item_subscription, null, false);
            SubscriptionModel subscription = this[position];

            view.FindViewById<TextView>(Resource.Id.title).Text = subscription.Customer?.Name ?? subscription.Description;
            view.FindViewById<TextView>(Resource.Id.subtitle).Text = $"{ValueFormat.FormatWithCurrencySymbol(subscription.Value)} / {Locales.Translate(subscription.CycleEnum)}";

            var nextDueDateText = view.FindViewById<TextView>(Resource.Id.value);
            nextDueDateText.Text = string.IsNullOrEmpty(subscription.NextDueDate) ? string.Empty : "Próximo vencimento: " + DateFormat.GetDateStringFormatted(subscription.NextDueDate);
            ViewVisibilityUtils.SetVisible(nextDueDateText, !string.IsNullOrEmpty(subscription.NextDueDate));

            return view;
        }
    }
}
