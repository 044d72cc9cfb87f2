/*
 * Binds payment rows in a recycler list, filling in the customer name, formatted value, due date,
 * an anticipation hint and a status icon for each PaymentModel. When a caller assigns
 * OnPopupItemClicked, each row shows a three-dots button. That button opens a popup of the
 * payment's allowed actions, built by BuildPopupAdapter. Picking an item forwards it to the
 * callback and closes the popup. The adapter keeps the last opened popup so DismissPopup can close
 * it from outside the row.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.Pagination.RecyclerViews;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    public class PaymentListAdapter : GarmeroRecyclerViewAdapter<PaymentModel>
    {
        private readonly Activity mActivity;
        
        /// <summary>
        /// Optional callback. When it is null, Bind hides the three-dots button on every row and no
        /// popup can be opened.
        /// </summary>
        public Action<PopupObject<PaymentModel>> OnPopupItemClicked;
        /// <summary>
        /// Holds only the most recently opened popup. Each click replaces it, so DismissPopup acts
        /// on that one alone.
        /// </summary>
        private Popup<PopupObject<PaymentModel>> mCurrentOpenedPopup;

        public PaymentListAdapter(Activity activity)
        {
            mActivity = activity;
        }

        public override void Bind(View view, PaymentModel obj)
        {
            var paymentIconStatus = view.FindViewById<ImageView>(Resource.Id.paymentStatusImageView);
            var customerNameTextView = view.FindViewById<TextView>(Resource.Id.customerNameTextView);
            var paymentValueTextView = view.FindViewById<TextView>(Resource.Id.paymentValueTextView);
            var paymentDueDateTextView = view.FindViewById<TextView>(Resource.Id.paymentDueDateTextView);
            var anticipateView = view.FindViewById<TextView>(Resource.Id.anticipateView);
            var threeDots = view.FindViewById<ThreeDots>(Resource.Id.threeDots);
            
            customerNameTextView.Text = obj.Customer.Name;
            paymentValueTextView.Text = "Cobrança de " + ValueFormat.FormatWithCurrencySymbol(obj.Value, false);
            paymentDueDateTextView.Text = "Vencimento em " + DateFormat.GetDateStringFormatted(obj.DueDate);

            if (OnPopupItemClicked.IsNotNull())
            {
                threeDots.SetVisible();
                threeDots.SetOnClickListener(new CustomOnClickListener(delegate
                {
                    // The popup is attached to the first child of the activity's content frame. If
                    // that child is not a ViewGroup, the click does nothing.
                    if (mActivity.FindViewById<ViewGroup>(Android.Resource.Id.Content).GetFirstChild() is ViewGroup contentView)
                    {
                        mCurrentOpenedPopup = new Popup<PopupObject<PaymentModel>>(mActivity, threeDots, contentView);
                        mCurrentOpenedPopup.SetAdapter(BuildPopupAdapter(obj));
                        // A new handler is added for each popup. It sends the chosen item to
                        // OnPopupItemClicked first and then dismisses the popup.
                        mCurrentOpenedPopup.OnItemClicked += delegate(PopupObject<PaymentModel> item)
                        {
                            OnPopupItemClicked(item);
                            DismissPopup();
                        };
                        mCurrentOpenedPopup.Show();
                    }
                }));
            }
            else
            {
                threeDots.SetGone();
            }

            // The anticipation hint shows only when the financial module is available and this
            // payment allows anticipation.
            if (SharedModules.HasFinancial() && obj.CanAnticipate)
            {
                anticipateView.SetVisible();
                anticipateView.SetText(Resource.String.payment_anticipation_ask_for_anticipation);
            }
            else
            {
                anticipateView.SetGone();
            }

            // Deleted payments get the generic status card tinted with the warning colour. Other
            // payments get a drawable looked up by the key "<object>.<Status>" built from the
            // model.
            var drawable = obj.Deleted ? DrawableUtils.GetDrawable(Resource.Drawable.status_card, ColorUtils.WARNING) : DrawableUtils.GetDrawableFromDataWithColor(obj.@object + "." + obj.Status);
            
            paymentIconStatus.SetImageDrawable(drawable);
        }

        public override int GetLayoutResource(int viewType)
        {
            return Resource.Layout.item_payment;
        }

        private PopupAdapter<PaymentModel> BuildPopupAdapter(PaymentModel paymentModel)
        {
            var popupObjects = new List<PopupObject<PaymentModel>>();
            var actions = PaymentActionsMethods.BuildAllowedActions(paymentModel);

            // When the allowed actions lack DETAILS, a DETAILS entry is put first, enabled only if
            // the payment can be anticipated. The allowed actions then follow in their list order,
            // each labelled with its enum name.
            if (actions.Contains(PaymentActionEnum.DETAILS) == false)
            {
                var popupObj = new PopupObject<PaymentModel>(paymentModel,
                    PaymentActionEnum.DETAILS.ToString(), PaymentActionEnum.DETAILS) {Enabled = paymentModel.CanAnticipate};

                popupObjects.Add(popupObj);
            }
            
            actions.ForEach(action =>
            {
                var popupObj = new PopupObject<PaymentModel>(paymentModel,
                    action.ToString(), action);
                popupObjects.Add(popupObj);
            });

            return new PopupAdapter<PaymentModel>(mActivity, popupObjects);
        }
        
        /// <summary>
        /// Returns false when no popup has been opened yet; otherwise returns what the popup's
        /// Dismiss reports.
        /// </summary>
        public bool DismissPopup()
        {
            if (mCurrentOpenedPopup == null)
            {
                return false;
            }

            return mCurrentOpenedPopup.Dismiss();
        }
    }
}
