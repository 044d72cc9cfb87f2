/*
 * Shows a read-only summary of a pending charge and submits it. OnCreate reads the card, payment
 * and customer models from JSON intent extras, fills the labels and wires the Continue button to a
 * CreditCardTransactionManager that was given Pay as its callback. Pay posts the charge, then
 * sends the user to the new subscription, installment or payment screen, or shows a timeout dialog
 * or error toast. FinalizePayNow closes this screen and the earlier charge screens. On back or
 * home, the activity first sets an Ok result carrying "restoreInfos" and then closes.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Droid.Utils.Views;
using Newtonsoft.Json;
using System;
using System.Text.RegularExpressions;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus", Icon = "@drawable/icon_garmero", Label = "", ScreenOrientation = ScreenOrientation.Unspecified, WindowSoftInputMode = SoftInput.AdjustResize)]
    public class ChargeNowSummaryActivity : BaseCompatActivity
    {
        /// <summary>
        /// These three models are set once in OnCreate from intent extras. Pay and
        /// ShowCreditCardIcon read them afterwards, so both depend on OnCreate having run.
        /// </summary>
        private CreditCardModel creditCard;
        private PaymentModel payment;
        private CustomerModel customer;

        protected override int LayoutResource => Resource.Layout.activity_charge_now_summary;

        Button btnContinue;
        TextView valueInfo, customerName, customerCpfCnpj, customerEmail, customerMobilePhone, creditCardNumber, creditCardHolderName, holderName, holderCpfCnpj;
        LinearLayout holderInfoLayout;
        ImageView creditCardFlag;
        CreditCardTransactionManager mCreditCardTransactionManager;
        /// <summary>
        /// Counts failed payments that were not timeouts. Pay closes the activity once the count
        /// passes 1, which means on the second such failure.
        /// </summary>
        int attempts = 0;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ActivityUtils.BlockScreenshot(this);

            OverridePendingTransition(Resource.Animation.anim_slide_in_from_right, Resource.Animation.anim_slide_in_from_right);

            SetToolbarTitle(Resource.String.charge_now_title);
            SetHomeActionContentDescription(Resource.String.talkback_charge_now_before_back);

            // Pay is passed in as the manager's callback. The Continue button starts the manager,
            // and OnDestroy releases it.
            mCreditCardTransactionManager = new CreditCardTransactionManager(
                this,
                LocationRequestOriginEnum.CHARGE_NOW,
                Pay
            );

            btnContinue = FindViewById<Button>(Resource.Id.btnContinue);
            valueInfo = FindViewById<TextView>(Resource.Id.valueInfo);
            customerName = FindViewById<TextView>(Resource.Id.customerName);
            customerCpfCnpj = FindViewById<TextView>(Resource.Id.customerCpfCnpj);
            customerEmail = FindViewById<TextView>(Resource.Id.customerEmail);
            customerMobilePhone = FindViewById<TextView>(Resource.Id.customerMobilePhone);
            creditCardNumber = FindViewById<TextView>(Resource.Id.creditCardNumber);
            creditCardHolderName = FindViewById<TextView>(Resource.Id.creditCardHolderName);
            holderInfoLayout = FindViewById<LinearLayout>(Resource.Id.holderInfoLayout);
            holderName = FindViewById<TextView>(Resource.Id.holderName);
            holderCpfCnpj = FindViewById<TextView>(Resource.Id.holderCpfCnpj);
            creditCardFlag = FindViewById<ImageView>(Resource.Id.creditCardFlag);

            // The "creditCard", "payment" and "customer" extras must all be present as JSON. Every
            // later step in OnCreate and Pay reads these models.
            creditCard = JsonConvert.DeserializeObject<CreditCardModel>(this.Intent.GetStringExtra("creditCard"));
            payment = JsonConvert.DeserializeObject<PaymentModel>(this.Intent.GetStringExtra("payment"));
            customer = JsonConvert.DeserializeObject<CustomerModel>(this.Intent.GetStringExtra("customer"));

            valueInfo.Text = payment.Value.FormatWithCurrencySymbol();

            // ChargeType is compared with the enum names as strings. A type that matches none of
            // the three branches gets no suffix after the formatted value.
            if (payment.ChargeType == ChargeTypeEnum.DETACHED.ToString())
            {
                valueInfo.Text += " (à vista)";
            }
            else if (payment.ChargeType == ChargeTypeEnum.INSTALLMENT.ToString())
            {
                // With InstallmentCount 3, this appends " (parcelado em 3x de ", then the
                // formatted InstallmentValue, then ")".
                valueInfo.Text += " (parcelado em " + payment.InstallmentCount + "x de " + payment.InstallmentValue.FormatWithCurrencySymbol() + ")";
            }
            else if (payment.ChargeType == ChargeTypeEnum.RECURRENT.ToString())
            {
                valueInfo.Text += " (" + payment.Cycle.Translate() + ") ";
            }

            customerName.Text = customer.Name;
            customerEmail.Text = customer.Email;
            customerMobilePhone.Text = customer.MobilePhone;
            customerCpfCnpj.Text = CpfCnpjMaskViewModel.Mask(customer.CpfCnpj);

            // The parent row of each empty or null field is hidden, so a missing email, phone or
            // document leaves no blank labelled row.
            customerEmail.SetParentVisible(!string.IsNullOrEmpty(customer.Email));
            customerMobilePhone.SetParentVisible(!string.IsNullOrEmpty(customer.MobilePhone));

            customerCpfCnpj.SetParentVisible(!string.IsNullOrEmpty(customer.CpfCnpj));

            // The number is split on spaces. Every group except the last has its digits replaced
            // by "*". For example, "1234 5678 9012 3456" becomes "**** **** **** 3456". A number
            // with no spaces is a single group and is shown as is.
            string[] creditCardNumberArray = creditCard.Number.Split(' ');
            string htmlCreditCardNumber = "";

            for (int i = 0; i < creditCardNumberArray.Length; i++)
            {
                if (i < (creditCardNumberArray.Length - 1))
                {
                    htmlCreditCardNumber += Regex.Replace(creditCardNumberArray[i], "[0-9]", "*") + " ";
                }
                else
                {
                    htmlCreditCardNumber += creditCardNumberArray[i];
                }
            }

            creditCardNumber.Text = htmlCreditCardNumber;
            creditCardHolderName.Text = creditCard.HolderName;

            // The separate holder block appears only when the card holder has a document that
            // differs from the customer's. A null or matching document hides it.
            if (creditCard.HolderInfo.CpfCnpj == customer.CpfCnpj || creditCard.HolderInfo.CpfCnpj == null)
            {
                holderInfoLayout.SetVisible(false);
            }
            else
            {
                holderInfoLayout.SetVisible(true);
                holderName.Text = creditCard.HolderInfo.Name;
                holderCpfCnpj.Text = CpfCnpjMaskViewModel.Mask(creditCard.HolderInfo.CpfCnpj);
            }

            ShowCreditCardIcon();

            // With no network, only a toast is shown and the manager is not started.
            btnContinue.Click += (sender, e) => {
                if (ConnectionUtils.IsNetworkAvailable())
                {
                    mCreditCardTransactionManager.Execute();
                    return;
                }

                CustomToast.Create(GetString(Resource.String.internet_connection_unavailable));
            };
        }

        /// <summary>
        /// Finish comes before OverridePendingTransition so that the slide-out animation applies to
        /// this closing activity.
        /// </summary>
        public void CloseActivity()
        {
            Finish();
            OverridePendingTransition(Resource.Animation.anim_slide_out_to_right, Resource.Animation.anim_slide_out_to_right);
        }

        public override void OnHomeButtonClick()
        {
            // The result has to be set before the activity finishes, otherwise the caller would
            // not receive "restoreInfos".
            SetRestoreInfos();
            CloseActivity();
            base.OnHomeButtonClick();
        }

        public override void OnBackPressed()
        {
            // The result is set before base.OnBackPressed, which finishes the activity.
            SetRestoreInfos();

            base.OnBackPressed();

            CloseActivity();
        }

        private void ShowCreditCardIcon()
        {
            // The brand comes from the card number. The icon is shown only when the brand is known
            // and a design value named "payment." plus the brand name exists. Otherwise the view
            // is set to Gone and takes no space.
            CreditCardBrandEnum cardBrand = CreditCardModel.ExtractBrand(creditCard.Number);

            if (cardBrand != CreditCardBrandEnum.NONE && DesignValues.ExistsValue("payment." + cardBrand.ToString()))
            {
                creditCardFlag.SetImageDrawable(DrawableUtils.GetDrawableFromData("payment." + cardBrand.ToString()));
                creditCardFlag.Visibility = Android.Views.ViewStates.Visible;
            }
            else
            {
                creditCardFlag.Visibility = Android.Views.ViewStates.Gone;
            }
        }

        /// <summary>
        /// Runs as the transaction manager's callback. On success it tracks the payment, then
        /// routes by the kind of object the API returned. Each route finishes the charge screens:
        /// the subscription route does so inside its posted callback, and the others after a 1500
        /// ms delay. A 504 or 408 status opens a dialog instead. Any other failure shows the API
        /// error and increments attempts.
        /// </summary>
        private async System.Threading.Tasks.Task Pay()
        {
            ApiGenericRequest apiRequest = await ApiPaymentActions.Post(payment, creditCard);

            if (apiRequest.ResponseRequest)
            {
                AppTracker.ChargeNowMakePayment(payment, true);

                CustomToast.Create(GetString(Resource.String.creation_completed_success));

                bool firstPayment = false;
                SubscriptionModel subscription = null;
                PaymentModel paymentCreated = null;

                // The runtime type of ResponsePost decides the route. A SubscriptionModel means a
                // recurrent charge was created, and anything else is cast to PaymentModel.
                if (apiRequest.ResponsePost is SubscriptionModel)
                {
                    subscription = (SubscriptionModel)apiRequest.ResponsePost;
                    firstPayment = subscription.IsFirstPayment;
                }
                else
                {
                    paymentCreated = (PaymentModel)apiRequest.ResponsePost;
                    firstPayment = paymentCreated.IsFirstPayment;
                }

                if (firstPayment)
                {
                    FirebaseCore.TrackFirstPayment();
                }

                MobileAlertManager.TrackAction("ChargeNowSummaryActivity", "Pay");

                if (subscription != null)
                {
                    MobileAlertManager.TrackAction("ChargeNowSummaryActivity", "Pay - SUBSCRIPTION");

                    SubscriptionDetailActivity.Start(GarmeroAndroid.NavigationActivityOrDefault, subscription);

                    // The callback receives the detail activity once it is running. If the
                    // subscription list is the current fragment, the detail is flagged for update;
                    // otherwise navigation switches to the subscription tab. FinalizePayNow runs
                    // inside this callback, which is why the return below skips the delayed
                    // finalize.
                    ActivityUtils.RunAfterPosted((SubscriptionDetailActivity subscriptionDetailActivity) =>
                    {
                        if (BaseFragment.CurrentFragment is SubscriptionFragment)
                        {
                            subscriptionDetailActivity.SetNecessaryUpdate();
                        }
                        else
                        {
                            GarmeroAndroid.NavigationActivityInstance?.ChangeFragment(SideBarTabId.SUBSCRIPTION, -1);
                        }

                        FinalizePayNow();
                    });

                    return;
                }
                else if (paymentCreated != null)
                {
                    // A payment with an Installment is shown through the installment detail, which
                    // must be fetched first. If that fetch fails, only its error toast appears,
                    // and the flow still finalizes after the delay.
                    if (paymentCreated.Installment != null)
                    {
                        MobileAlertManager.TrackAction("ChargeNowSummaryActivity", "Pay - INSTALLMENT");

                        GarmeroAndroid.NavigationActivityInstance?.ChangeFragment(SideBarTabId.INSTALLMENT, -1);

                        Intent installmentDetail = new Intent(this.NavigationActivity, typeof(InstallmentDetailActivity));

                        ApiGenericRequest getInstallmentApiRequest = await ApiInstallmentActions.Get(paymentCreated.Installment);

                        if (getInstallmentApiRequest.ResponseRequest)
                        {
                            installmentDetail.PutExtra("installment", JsonConvert.SerializeObject(getInstallmentApiRequest.ResponseGet));
                            StartActivityFromHomeForResult(installmentDetail, 0);
                        }
                        else
                        {
                            CustomToast.Create(getInstallmentApiRequest.ErrorMessage);
                        }
                    }
                    else
                    {
                        MobileAlertManager.TrackAction("ChargeNowSummaryActivity", "Pay - PAYMENT_ALL");

                        GarmeroAndroid.NavigationActivityInstance?.ChangeFragment(SideBarTabId.PAYMENT_ALL, -1);

                        PaymentViewActivity.Start(this.NavigationActivity, paymentCreated, true);
                    }
                }

                // The 1500 ms delay lets the newly started detail screen open before the charge
                // screens are closed.
                ActionUtils.RunAfter(() =>
                {
                    FinalizePayNow();
                }, 1500);
            }
            else
            {
                // HTTP 504 (gateway timeout) and 408 (request timeout) leave the outcome unknown,
                // so no retry count is kept. The dialog sends the user to the payment list
                // filtered by this customer, then finalizes the charge flow.
                if ((int)apiRequest.ResponseStatusCode == 504 || (int)apiRequest.ResponseStatusCode == 408)
                {
                    MaterialDialogManager.Create(this, GetString(Resource.String.attention), "Houveram problemas com sua conexão de internet. Antes de tentar novamente, acesse o cliente e verique se a transação foi autorizada.")
                        .SetPositiveButton(GetString(Resource.String.i_know), (sender, e) =>
                        {
                            GarmeroAndroid.NavigationActivityInstance?.ChangeFragment<PaymentFragment>(SideBarTabId.PAYMENT_ALL, (PaymentFragment fragment) =>
                            {
                                fragment.SetSearch(payment.Customer);
                            });

                            FinalizePayNow();
                        });

                    return;
                }

                // This is reached only for failures that are not timeouts. Incrementing attempts
                // here feeds the close check below.
                AppTracker.ChargeNowMakePayment(payment, false);

                CustomToast.Create(apiRequest.ErrorMessage);

                attempts++;
            }

            // On success this check also runs with attempts unchanged. The activity closes only
            // after a second failure, because attempts is then 2.
            if (attempts > 1)
            {
                CloseActivity();
            }

        }

        /// <summary>
        /// Closes the whole charge flow: the two earlier charge screens and then this one, with a
        /// slide to the right.
        /// </summary>
        public void FinalizePayNow()
        {
            CloseActivity<ChargeNowActivity>();
            CloseActivity<ChargeNowHolderActivity>();
            CloseActivityToRight<ChargeNowSummaryActivity>();
        }

        /// <summary>
        /// Tells the calling screen to restore its entered values when the user backs out without
        /// paying.
        /// </summary>
        public void SetRestoreInfos()
        {
            Intent data = new Intent();
            data.PutExtra("restoreInfos", true);
            SetResult(Result.Ok, data);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // The null-conditional operator covers the case where OnCreate did not get as far as
            // creating the manager.
            mCreditCardTransactionManager?.OnDestroy();
        }
    }
}
