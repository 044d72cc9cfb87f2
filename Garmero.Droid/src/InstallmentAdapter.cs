/*
 * Binds a list of installments to list rows and gives each row an options popup. GetView builds
 * each row from the installment at that position, showing the customer name, the installment count
 * and value, a status-colored icon and an optional anticipate label. Tapping a row's three-dots
 * control builds the enabled menu options at that moment and opens a popup. Item clicks in that
 * popup come back to OnItemClick, which records the chosen action and hands it to
 * InstallmentHelper with the owning fragment. The last opened popup is kept so DismissPopup can
 * close it during back-button handling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidX.DrawerLayout.Widget;
using Garmero.Core;
using Garmero.Core.Model.Installment;
using Garmero.Droid.Utils.Views;
using static Android.Widget.AdapterView;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace Garmero.Droid
{
    public class InstallmentAdapter : BaseAdapter<InstallmentModel>, IOnItemClickListener<InstallmentPopupObject>
    {
        /// <summary>
        /// Same list object the caller passed in, so pages appended by FeedData also grow the
        /// caller's list.
        /// </summary>
        private readonly List<InstallmentModel> installments;
        private readonly Activity Activity;
        private readonly InstallmentFragment installmentFragment;
        /// <summary>
        /// Most recently opened popup; it stays set after dismissal and is replaced on each
        /// three-dots tap.
        /// </summary>
        private Popup<InstallmentPopupObject> popup;

        public InstallmentAdapter(InstallmentFragment installmentFragment, List<InstallmentModel> installments)
        {
            Activity = installmentFragment.Activity;
            this.installmentFragment = installmentFragment;
            this.installments = installments;
        }

        public override InstallmentModel this[int position] => installments[position];
        public override int Count => installments.Count;
        public override long GetItemId(int position) => 0;

        public void FeedData(IEnumerable<InstallmentModel> newData)
        {
            // The new page goes after the existing rows, and NotifyDataSetChanged makes the
            // ListView rebind with the larger count.
            installments.AddRange(newData);
            NotifyDataSetChanged();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A fresh row is inflated on every call and convertView is not reused, so the
            // listeners below are always attached to a new view.
            View view = Activity.LayoutInflater.Inflate(Resource.Layout.list_item_installment, null, false);

            DrawerLayout rootLayout = Activity.FindViewById<DrawerLayout>(Resource.Id.drawerLayout);

            TextView title = view.FindViewById<TextView>(Resource.Id.title);
            TextView subtitle = view.FindViewById<TextView>(Resource.Id.subtitle);
            TextView value = view.FindViewById<TextView>(Resource.Id.value);
            TextView anticipate = view.FindViewById<TextView>(Resource.Id.anticipate);
            ImageView imageView = view.FindViewById<ImageView>(Resource.Id.imageView);
            ThreeDots threeDots = view.FindViewById<ThreeDots>(Resource.Id.more_options);

            InstallmentModel installment = this[position];
            // The options control is made visible and wired only when the account is not disabled.
            if (!Account.IsDisabled())
            {
                ViewVisibilityUtils.SetVisible(threeDots);
                CustomOnClickListener popupListener = new CustomOnClickListener(() =>
                {
                    // Options are computed at tap time from the installment captured for this row,
                    // and only the Enabled ones are listed.
                    List<InstallmentPopupObject> menuOptions = InstallmentHelper.BuildOptions(installment).Where(arg => arg.Enabled).ToList();
                    popup = new Popup<InstallmentPopupObject>(Activity, threeDots, rootLayout);
                    popup.SetAdapter(new InstallmentPopupAdapter(Activity, menuOptions));
                    popup.SetOnItemClickListener(this);
                    popup.Show();
                });
                threeDots.SetOnClickListener(popupListener);
            }

            string colorKey = ColorString.SUCCESS;
            // The icon is tinted with the warning color when the customer account has overdue
            // payments, otherwise with the success color.
            if (installment.CustomerAccount.HasOverduePayments)
            {
                colorKey = ColorString.WARNING;
            }
            imageView.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.ic_installment, colorKey));

            title.Text = installment.CustomerAccount.Name;
            subtitle.Text = $"{installment.InstallmentCount} parcelas de {ValueFormat.FormatWithCurrencySymbol(installment.PaymentValue, false)}";

            if (SharedModules.HasFinancial() && installment.CanAnticipate)
            {
                anticipate.SetText(Resource.String.anticipate_installment);
                ViewVisibilityUtils.SetVisible(anticipate);
            }
            else
            {
                ViewVisibilityUtils.SetVisible(anticipate, false);
            }

            ViewVisibilityUtils.SetVisible(value, false);

            return view;
        }

        public bool DismissPopup()
        {
            if (popup == null)
            {
                return false;
            }
            return popup.Dismiss();
        }

        public void OnItemClick(View view, InstallmentPopupObject selectedItem)
        {
            // ItemName is converted to an InstallmentAction for tracking before the helper runs
            // the action; the popup is closed afterwards.
            Core.Managers.Segment.Trackers.InstallmentTracker.OnActionSelected(selectedItem.Installment, EnumUtils.GetEnum<InstallmentAction>(selectedItem.ItemName), false);
            InstallmentHelper.OnMenuOptionSelected(installmentFragment, selectedItem);
            DismissPopup();
        }
    }
}
