/*
 * Binds rows of payment dunnings and gives each row a three-dots menu of the actions allowed for
 * it. Allowed actions come from PaymentDunningService.BuildAllowedActions, and when there are none
 * the menu button is hidden. A tap builds a popup anchored to the button inside the activity's
 * root layout and keeps it in mCurrentOpenedPopup. A picked item is forwarded to
 * OnPopupItemClicked and the popup is then closed. DismissPopup returns false when no popup has
 * been opened and otherwise returns the result of Dismiss.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.Pagination.RecyclerViews;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    public class PaymentDunningListAdapter : GarmeroRecyclerViewAdapter<Garmero.Core.PaymentDunningModel>
    {
        public System.Action<PopupObject<Garmero.Core.PaymentDunningModel>> OnPopupItemClicked;

        /// <summary>
        /// Created without a status getter; Bind passes each row's status to it.
        /// </summary>
        private readonly PaymentDunningDomainStatusAdapter mDomainStatusAdapter;
        private readonly Activity mActivity;
        /// <summary>
        /// Only the most recently opened popup is kept, and opening another one replaces the
        /// reference.
        /// </summary>
        private Popup<PopupObject<Garmero.Core.PaymentDunningModel>> mCurrentOpenedPopup;

        public PaymentDunningListAdapter(Activity activity)
        {
            mDomainStatusAdapter = new PaymentDunningDomainStatusAdapter();
            mActivity = activity;
        }

        public override void Bind(View view, Garmero.Core.PaymentDunningModel obj)
        {
            view.SetImageViewDrawable(Resource.Id.statusImageView, mDomainStatusAdapter.GetDrawableWithColor(obj.StatusEnum));
            view.SetTextViewText(Resource.Id.paymentCustomerNameText, obj.Payment.Customer.Name);
            view.SetTextViewText(Resource.Id.paymentValueText, Garmero.Core.ValueFormat.FormatWithCurrencySymbol(obj.NetValue));
            view.SetTextViewText(Resource.Id.paymentTypeText, obj.TypeEnum.Translate());
            view.SetTextViewText(Resource.Id.stateText, obj.StatusEnum.Translate());
            view.SetTextViewText(Resource.Id.descriptionText, obj.Description);
            var threeDots = view.FindViewById<ThreeDots>(Resource.Id.threeDotsView);

            // This adapter is built only to count actions; the click handler builds a fresh one,
            // so the menu lists the actions allowed at the moment it opens.
            if (BuildPopupAdapter(obj).Count > 0)
            {
                threeDots.SetVisible(true);

                threeDots.SetOnClickListener(new CustomOnClickListener(() =>
                {
                    // The popup needs a ViewGroup root, taken as the first child of the activity's
                    // content view; if that child is not a ViewGroup, the tap does nothing.
                    var rootView = mActivity.FindViewById<ViewGroup>(Android.Resource.Id.Content).GetFirstChild() as ViewGroup;

                    if (rootView != null)
                    {
                        mCurrentOpenedPopup = new Popup<PopupObject<Garmero.Core.PaymentDunningModel>>(mActivity, threeDots, rootView);
                        mCurrentOpenedPopup.SetAdapter(BuildPopupAdapter(obj));
                        mCurrentOpenedPopup.OnItemClicked += (item) =>
                        {
                            // The chosen item is reported before the popup is dismissed.
                            OnPopupItemClicked.Invoke(item);
                            DismissPopup();
                        };

                        mCurrentOpenedPopup.Show();
                    }
                }));
                // Returns early, so the hide below only runs when the row has no actions.
                return;
            }

            threeDots.SetVisible(false);
        }

        public override int GetLayoutResource(int viewType)
        {
            return Resource.Layout.custom_list_item_payment_dunning;
        }

        private PopupAdapter<PaymentDunningModel> BuildPopupAdapter(PaymentDunningModel paymentDunning)
        {
            System.Collections.Generic.List<PopupObject<PaymentDunningModel>> popupObjects = new System.Collections.Generic.List<PopupObject<PaymentDunningModel>>();

            PaymentDunningService.BuildAllowedActions(paymentDunning).ForEach((action) =>
            {
                // Each action becomes an entry that holds the dunning, a name made from the prefix
                // "payment_dunning_action_" plus the action, and the action itself.
                PopupObject<PaymentDunningModel> popupObject = new PopupObject<PaymentDunningModel>(paymentDunning, $"payment_dunning_action_{action}", action);
                popupObjects.Add(popupObject);
            });

            return new PopupAdapter<PaymentDunningModel>(mActivity, popupObjects);
        }

        public bool DismissPopup()
        {
            // No popup has been opened yet, so there is nothing to dismiss.
            if (mCurrentOpenedPopup == null)
            {
                return false;
            }

            return mCurrentOpenedPopup.Dismiss();
        }
    }
}
