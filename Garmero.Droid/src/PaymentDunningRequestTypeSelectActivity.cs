/*
 * Lets the user choose the dunning type for a payment before continuing. One
 * PaymentDunningRequestTypeView is built for each type in the account's dunning configuration,
 * carrying the reason that type is disabled for this payment, if there is one. Checking a view
 * records its type and unchecks all the others, so at most one type is checked. The first enabled
 * view is checked at start, and if no view is enabled the advance button is disabled. Advance
 * reports the choice to the tracker and opens the next screen with the payment and the chosen
 * type.
 */
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Utils.Views.LayoutParams;
using Garmero.Droid.Views.LayoutParams;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class PaymentDunningRequestTypeSelectActivity : BaseCompatActivity
    {
        /// <summary>
        /// Passed to StartActivityForResult so the caller can tell which screen a result came from.
        /// </summary>
        public const int REQUEST_CODE = 984;

        #region Fields

        /// <summary>
        /// Written by the OnChecked handler; holds the enum default until a view is checked.
        /// </summary>
        private PaymentDunningType mSelectedDunningType;
        /// <summary>
        /// Read from the intent; its DisabledDunningTypes list the types that cannot be used for
        /// this payment.
        /// </summary>
        private Garmero.Core.PaymentAvailableForDunningModel mPreSelectedPaymentModel;
        private GarmeroButton mAdvanceButton;

        #endregion

        #region lifecycle

        protected override int LayoutResource => Resource.Layout.activity_payment_dunning_request_type_select;

        protected override void OnCreate(global::Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ActivityUtils.OpenFromTheLeft(this);
            SetToolbarTitle(Resource.String.collection_of_overdue_payment);

            mPreSelectedPaymentModel = IntentUtils.GetModel<Garmero.Core.PaymentAvailableForDunningModel>(Intent);
            mAdvanceButton = FindViewById<GarmeroButton>(Resource.Id.advanceButton);
            mAdvanceButton.OnClick = Advance;

            FillOptions();
        }

        private void FillOptions()
        {
            var optionsLayout = FindViewById<LinearLayout>(Resource.Id.optionsLayout);
            // Types are taken in the order of the account's TypeFeeList.
            var dunningTypeList = Garmero.Core.UserSharedSettings.AccountConfig.PaymentDunningConfig.TypeFeeList.Select(x => x.TypeEnum);

            using (var enumerator = dunningTypeList.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var type = enumerator.Current;
                    // Null when the payment has no disabled entry for this type.
                    var disabledMessage = mPreSelectedPaymentModel.DisabledDunningTypes.FirstOrDefault(x => x.TypeEnum == type)?.Reason;
                    var requestTypeView = new PaymentDunningRequestTypeView(this, type, disabledMessage);
                    requestTypeView.OnChecked += (typeView) =>
                    {
                        // Reads the type from the view created in this iteration, which the
                        // handler captures.
                        mSelectedDunningType = requestTypeView.PaymentDunningType;

                        // Every other child is unchecked, so at most one option stays checked.
                        foreach (var view in optionsLayout.GetChildren().Where(view => view != typeView))
                        {
                            view.Cast<PaymentDunningRequestTypeView>().Checked = false;
                        }
                    };

                    // Posted, so the margin is set after the view has been added to the layout
                    // below.
                    requestTypeView.Post(() => { requestTypeView.SetMarginTopInDp(16); });

                    optionsLayout.AddView(requestTypeView);
                }
            }

            // Picks the first option whose view is not disabled.
            View optionToCheck = optionsLayout.GetChildren().FirstOrDefault(x => !x.Cast<PaymentDunningRequestTypeView>().IsDisabled);

            if (optionToCheck == null)
            {
                // With no usable type there is nothing to advance with, so the method stops here.
                mAdvanceButton.SetDisabledWithAlpha();
                return;
            }

            optionToCheck.Cast<PaymentDunningRequestTypeView>().Checked = true;
        }

        private void Advance()
        {
            // The choice goes to the tracker before the next screen opens.
            PaymentDunningTracker.OnTypeSubmit(mPreSelectedPaymentModel, mSelectedDunningType);
            PaymentDunningRequestSelectedPaymentViewActivity.Start(this, mPreSelectedPaymentModel, mSelectedDunningType);
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            // Sends the toolbar home button through the same back path.
            OnBackPressed();
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            // Closing transition that pairs with the OpenFromTheLeft opening in OnCreate.
            ActivityUtils.CloseActivityToRight(this);
        }

        #endregion

        #region Start

        /// <summary>
        /// Stores the payment in the intent, and OnCreate reads it back.
        /// </summary>
        public static void Start(Activity activity, Garmero.Core.PaymentAvailableForDunningModel paymentAvailableForDunning)
        {
            Intent intent = new Intent(activity, typeof(PaymentDunningRequestTypeSelectActivity));
            IntentUtils.PutModel(intent, paymentAvailableForDunning);

            activity.StartActivityForResult(intent, REQUEST_CODE);
        }

        #endregion
    }
}
