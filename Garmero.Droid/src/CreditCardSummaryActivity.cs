/*
 * Shows the amount, customer, masked card and optional other holder, then pays when Continue is
 * tapped. OnCreate deserializes the card plus either an installment or a single payment, chosen by
 * which extra is present. Continue, when online, calls Execute on a CreditCardTransactionManager
 * that was built with Pay as its callback. Pay calls the installment or the payment endpoint. On
 * success it refreshes open screens and closes the card, holder and summary screens together. Back
 * and home set a restoreInfos result, and OnDestroy releases the manager.
 */
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Utils.Views;
using Newtonsoft.Json;

namespace Garmero.Droid
{
    /// <summary>
    /// Last step of paying a customer's charge (or whole installment plan) by card: shows what will
    /// be charged and to which card, then pays through the card transaction manager, which first
    /// makes sure location is available. It uses the charge-now summary layout.
    /// </summary>
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus", Icon = "@drawable/icon_garmero", Label = "", ScreenOrientation = ScreenOrientation.Unspecified, WindowSoftInputMode = SoftInput.AdjustResize)]
    public class CreditCardSummaryActivity : BaseCompatActivity
    {
        private CreditCardModel mCreditCard;
        private PaymentModel mPayment;
        /// <summary>
        /// Exactly one of mInstallment and mPayment is set, depending on whether an "installment"
        /// extra is present.
        /// </summary>
        private InstallmentModel mInstallment;
        private CreditCardTransactionManager mCreditCardTransactionManager;

        protected override int LayoutResource => Resource.Layout.activity_charge_now_summary;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ActivityUtils.BlockScreenshot(this);
            SetToolbarTitle(Resource.String.credit_card_payment);

            // Pay is not called directly; the manager runs it once Execute's own checks let it
            // proceed.
            mCreditCardTransactionManager = new CreditCardTransactionManager(this, LocationRequestOriginEnum.CREDIT_CARD_PAYMENT, Pay);

            mCreditCard = JsonConvert.DeserializeObject<CreditCardModel>(Intent.GetStringExtra("creditCard"));
            if (Intent.HasExtra("installment"))
                mInstallment = JsonConvert.DeserializeObject<InstallmentModel>(Intent.GetStringExtra("installment"));
            else
                mPayment = JsonConvert.DeserializeObject<PaymentModel>(Intent.GetStringExtra("payment"));

            // An empty customer is the fallback, so the bindings below never see a null customer.
            CustomerModel customer = (mInstallment != null ? mInstallment.GetCustomerModel() : mPayment?.Customer) ?? new CustomerModel();

            var valueInfo = FindViewById<TextView>(Resource.Id.valueInfo);
            valueInfo.Text = mInstallment != null
                ? $"{mInstallment.Value.FormatWithCurrencySymbol()} (parcelado em {mInstallment.InstallmentCount}x)"
                : mPayment.Value.FormatWithCurrencySymbol();

            FindViewById<TextView>(Resource.Id.customerName).Text = customer.Name;
            // These rows disappear when the value is null or empty, instead of showing blank
            // lines.
            SetTextOrHideParent(Resource.Id.customerEmail, customer.Email);
            SetTextOrHideParent(Resource.Id.customerMobilePhone, customer.MobilePhone);
            SetTextOrHideParent(Resource.Id.customerCpfCnpj, CpfCnpjMaskViewModel.Mask(customer.CpfCnpj));

            FindViewById<TextView>(Resource.Id.creditCardNumber).Text = MaskCardNumber(mCreditCard.Number);
            FindViewById<TextView>(Resource.Id.creditCardHolderName).Text = mCreditCard.HolderName;

            // The holder block shows only when someone other than the customer holds the card.
            var holderInfoLayout = FindViewById<LinearLayout>(Resource.Id.holderInfoLayout);
            // A null HolderInfo or a null holder CPF/CNPJ counts as no other holder. Equal values
            // also hide the block.
            bool otherHolder = mCreditCard.HolderInfo?.CpfCnpj != null && mCreditCard.HolderInfo.CpfCnpj != customer.CpfCnpj;
            holderInfoLayout.SetVisible(otherHolder);
            if (otherHolder)
            {
                FindViewById<TextView>(Resource.Id.holderName).Text = mCreditCard.HolderInfo.Name;
                FindViewById<TextView>(Resource.Id.holderCpfCnpj).Text = CpfCnpjMaskViewModel.Mask(mCreditCard.HolderInfo.CpfCnpj);
            }

            var creditCardFlag = FindViewById<ImageView>(Resource.Id.creditCardFlag);
            CreditCardBrandEnum cardBrand = CreditCardModel.ExtractBrand(mCreditCard.Number);
            // The brand image is shown only when a brand is detected and a design value named
            // "payment." plus the brand exists.
            if (cardBrand != CreditCardBrandEnum.NONE && DesignValues.ExistsValue("payment." + cardBrand))
            {
                creditCardFlag.SetImageDrawable(DrawableUtils.GetDrawableFromData("payment." + cardBrand));
                creditCardFlag.SetVisible(true);
            }
            else
            {
                creditCardFlag.SetVisible(false);
            }

            FindViewById<Button>(Resource.Id.btnContinue).Click += (sender, e) =>
            {
                // Without a network connection, a toast is shown and the manager is not started.
                if (ConnectionUtils.IsNetworkAvailable())
                {
                    mCreditCardTransactionManager.Execute();
                    return;
                }

                CustomToast.Create(GetString(Resource.String.internet_connection_unavailable));
            };
        }

        private void SetTextOrHideParent(int resId, string text)
        {
            var textView = FindViewById<TextView>(resId);
            textView.Text = text;
            // The whole parent row is hidden, so a layout that puts the label in the parent hides
            // the label too.
            textView.SetParentVisible(!string.IsNullOrEmpty(text));
        }

        /// <summary>
        /// Every group but the last has its digits replaced, e.g. "**** **** **** 1234".
        /// </summary>
        private static string MaskCardNumber(string number)
        {
            // Null becomes an empty string. A number with no spaces is a single group and so stays
            // unmasked. For example "4111 1111 1111 1111" becomes "**** **** **** 1111".
            string[] groups = (number ?? string.Empty).Split(' ');

            for (int i = 0; i < groups.Length - 1; i++)
            {
                // Only digits are replaced; any other character in a group is kept.
                groups[i] = Regex.Replace(groups[i], "[0-9]", "*");
            }

            return string.Join(" ", groups);
        }

        /// <summary>
        /// Run by the transaction manager. On success the open charge, installment list and
        /// subscription are refreshed and the card flow closes; on failure the server message is
        /// shown and the user stays here.
        /// </summary>
        private async Task Pay()
        {
            // With an installment, the plan is paid through the installment endpoint by its id;
            // otherwise the single payment is charged by its id.
            ApiGenericRequest response = mInstallment != null
                ? await ApiInstallmentActions.PayWithCreditCard(mInstallment.Id, mCreditCard)
                : await ApiCreditCardActions.Post(mPayment.Id, mCreditCard);

            // On failure this screen stays open, so the user can retry with the same data.
            if (!response.ResponseRequest)
            {
                CustomToast.Create(response.ErrorMessage, ToastLength.Long);
                return;
            }

            CustomToast.Create("Pagamento realizado com sucesso.", ToastLength.Long);

            // Open screens that show this charge, the subscription and the installment detail are
            // told to reload.
            PaymentViewActivity.RefleshPaymentIfOpened();
            await PaymentHelper.UpdateSubscriptionActivityIfOpened();

            if (IsActivityOpened<InstallmentDetailActivity>(out var installmentDetailActivity))
            {
                installmentDetailActivity.SetNecessaryUpdate();
            }

            // The whole card flow closes: the card entry and holder screens, then this one with
            // the right-hand animation.
            CloseActivity<CreditCardActivity>();
            CloseActivity<CreditCardHolderActivity>();
            CloseActivityToRight<CreditCardSummaryActivity>();
        }

        public override void OnHomeButtonClick()
        {
            SetRestoreInfos();
            this.CloseActivityToRight();
            base.OnHomeButtonClick();
        }

        public override void OnBackPressed()
        {
            SetRestoreInfos();
            base.OnBackPressed();
            this.CloseActivityToRight();
        }

        private void SetRestoreInfos()
        {
            var data = new Intent();
            data.PutExtra("restoreInfos", true);
            SetResult(Result.Ok, data);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // The manager is released after the base call, and only if OnCreate got far enough to
            // create it.
            mCreditCardTransactionManager?.OnDestroy();
        }
    }
}
