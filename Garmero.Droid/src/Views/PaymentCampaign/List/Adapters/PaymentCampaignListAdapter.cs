/*
 * Renders each payment campaign row in a recycler list with its name, price text, generated and
 * paid counts, status icon, and either an action menu or a restore icon. A tap on a live row's
 * three-dots builds a Popup at that moment, and the popup's options depend on whether the campaign
 * is Active. When an option is picked, the popup closes and the choice goes to
 * PaymentCampaignHelper, which also receives restore requests for deleted rows. Only the most
 * recently opened popup is kept, and DismissPopup acts on that one.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidX.DrawerLayout.Widget;
using AndroidX.RecyclerView.Widget;
using Garmero.Core;
using Garmero.Core.Models.PaymentCampaign;
using Garmero.Core.Models.PaymentCampaign.Enums;
using Garmero.Core.Services;
using Garmero.Droid.Components.Pagination.RecyclerViews;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.PaymentCampaign.Adapters;
using Garmero.Droid.Views.PaymentCampaign.Detail;
using System.Collections.Generic;
using System.Linq;

namespace Garmero.Droid.Views.PaymentCampaign.List.Adapters
{
    public class PaymentCampaignListAdapter
        : GarmeroRecyclerViewAdapter<PaymentCampaignDTO>, IOnItemClickListener<PopupObject<PaymentCampaignDTO>>
    {
        /// <summary>
        /// The host activity supplies the context for the popups and the drawer layout they attach
        /// to.
        /// </summary>
        private readonly Activity mActivity;
        private readonly PaymentCampaignHelper mPaymentCampaignHelper;
        private readonly PaymentCampaignStatusAdapter mStatusAdapter;

        /// <summary>
        /// Null until the first three-dots tap, then replaced by each new popup opened from any
        /// row.
        /// </summary>
        private Popup<PopupObject<PaymentCampaignDTO>> mPopup;

        public PaymentCampaignListAdapter(
            Activity activity,
            PaymentCampaignHelper paymentCampaignHelper)
        {
            mActivity = activity;
            mPaymentCampaignHelper = paymentCampaignHelper;
            mStatusAdapter = new PaymentCampaignStatusAdapter();
        }

        /// <summary>
        /// Always yields three options: a toggle first (disable when active, enable otherwise),
        /// then edit, then delete.
        /// </summary>
        private PopupAdapter<PaymentCampaignDTO> BuildPopupAdapter(PaymentCampaignDTO paymentCampaign)
        {
            var options = new List<PopupObject<PaymentCampaignDTO>>();

            if (paymentCampaign.Active)
                options.Add(new PopupObject<PaymentCampaignDTO>(paymentCampaign, PaymentCampaignAction.DISABLE.Translate(), PaymentCampaignAction.DISABLE));
            else options.Add(new PopupObject<PaymentCampaignDTO>(paymentCampaign, PaymentCampaignAction.ENABLE.Translate(), PaymentCampaignAction.ENABLE));

            options.Add(new PopupObject<PaymentCampaignDTO>(paymentCampaign, PaymentCampaignAction.EDIT.Translate(), PaymentCampaignAction.EDIT));
            options.Add(new PopupObject<PaymentCampaignDTO>(paymentCampaign, PaymentCampaignAction.DELETE.Translate(), PaymentCampaignAction.DELETE));

            return new PopupAdapter<PaymentCampaignDTO>(mActivity, options);
        }

        /// <summary>
        /// The popup is closed before the chosen action reaches the helper.
        /// </summary>
        public void OnItemClick(View view, PopupObject<PaymentCampaignDTO> item)
        {
            DismissPopup();

            mPaymentCampaignHelper.OnActionOptionSelected(item);
        }

        /// <summary>
        /// Returns false when no popup has been opened yet; otherwise it returns whatever
        /// Popup.Dismiss reports.
        /// </summary>
        public bool DismissPopup()
        {
            return mPopup != null && mPopup.Dismiss();
        }

        /// <summary>
        /// The price text is chosen in this order: a null Value shows the variable-value string, a
        /// recurrent charge allowing more than one installment shows the total plus an installment
        /// note, and anything else shows the plain formatted value.
        /// </summary>
        public override void Bind(View view, PaymentCampaignDTO paymentCampaign)
        {
            view.SetTextViewText(Resource.Id.name, paymentCampaign.Name);

            var valueTextView = view.FindViewById<TextView>(Resource.Id.value);
            if (paymentCampaign.Value == null)
            {
                valueTextView.Text = AndroidString.Get(Resource.String.paymentCampaign_variableValue);
            }
            else if (paymentCampaign.ChargeTypeEnum == ChargeTypeEnum.RECURRENT && paymentCampaign.MaxInstallmentCount > 1)
            {
                // Picks the built option whose Installment equals MaxInstallmentCount;
                // SingleOrDefault throws if more than one option matches.
                var installment = PaymentCampaignService.BuildInstallmentOptions(paymentCampaign)
                    .SingleOrDefault(x => x.Installment == paymentCampaign.MaxInstallmentCount);

                var installmentCount = installment.Installment;
                var installmentValue = installment.InstallmentValue;

                // For example, Value 120 with MaxInstallmentCount 3 and InstallmentValue 40 gives
                // the formatted 120, then "(em até 3x de", then the formatted 40; a null
                // InstallmentValue leaves out the "de …" part.
                if (installmentValue == null)
                {
                    valueTextView.Text = $"{paymentCampaign.Value.Value.FormatWithCurrencySymbol()} (em até {installmentCount}x)";
                }
                else
                {
                    valueTextView.Text = $"{paymentCampaign.Value.Value.FormatWithCurrencySymbol()} (em até {installmentCount}x de {installmentValue.Value.FormatWithCurrencySymbol()})";
                }
            }
            else
            {
                valueTextView.Text = paymentCampaign.Value.Value.FormatWithCurrencySymbol();
            }

            view.SetTextViewText(Resource.Id.generated_count, $"{paymentCampaign.GeneratedCount} Gerados");
            view.SetTextViewText(Resource.Id.received_count, $"{paymentCampaign.ReceivedCount} Pagos");

            view.FindViewById<ImageView>(Resource.Id.status).SetImageDrawable(mStatusAdapter.GetDrawableWithColor(paymentCampaign.StatusEnum));

            var deletedIcon = view.FindViewById<ImageView>(Resource.Id.deleted_icon);
            var threeDots = view.FindViewById<ThreeDots>(Resource.Id.three_dot);

            // Both branches set the visibility of the menu and of the deleted icon, so a recycled
            // row never keeps the state of the campaign it showed before. The early return keeps
            // the deleted-row setup from running.
            if (!paymentCampaign.Deleted)
            {
                var rootLayout = mActivity.FindViewById<DrawerLayout>(Resource.Id.drawer_layout);

                // The popup is anchored on this row's three-dots inside the drawer layout. This
                // adapter is its item listener, so a selection arrives in OnItemClick.
                var clickListener = new CustomOnClickListener(() => {
                    mPopup = new Popup<PopupObject<PaymentCampaignDTO>>(mActivity, threeDots, rootLayout);

                    mPopup.SetAdapter(BuildPopupAdapter(paymentCampaign));
                    mPopup.SetOnItemClickListener(this);

                    mPopup.Show();
                });

                threeDots.SetOnClickListener(clickListener);

                threeDots.SetVisible(true);
                deletedIcon.SetVisible(false);

                return;
            }

            threeDots.SetVisible(false);
            deletedIcon.SetVisible(true);
            // A deleted row gets no menu; a tap on its icon sends RESTORE straight to the helper.
            deletedIcon.SetOnClickListener(new System.Action(() =>
            {
                mPaymentCampaignHelper.OnActionOptionSelected(paymentCampaign, PaymentCampaignAction.RESTORE);
            }));
        }

        public override int GetLayoutResource(int viewType)
        {
            // Every view type uses the same row layout.
            return Resource.Layout.item_payment_campaign_list;
        }
    }
}
