/*
 * Drives the payment wizard between its activities and the server. ResolveNextStep picks the next
 * screen from the current activity type: notifications when the model allows them, then invoice
 * when the shouldConfigureInvoice extra is set, then the summary. The summary is fetched from the
 * API while a progress dialog shows. CreatePayment posts the finished wizard. On failure it shows
 * an error dialog or toast; on success it opens the subscription, installment or payment screen,
 * may copy a share link to the clipboard, and then closes the wizard activities. Every step passes
 * the same extras bundle and PaymentWizardModel along.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers.Segment.Trackers;

namespace Garmero.Droid
{
    public class WizardUtils
    {
        public static void ResolveNextStep(Activity activity, Bundle extras, PaymentWizardModel paymentWizardModel)
        {
            // From the first step, the order is notifications, invoice, summary, and a step is
            // skipped when its condition is false. For example, with notifications not allowed and
            // shouldConfigureInvoice true, the invoice screen opens next.
            if (activity is WizardActivity)
            {
                if (paymentWizardModel.CanManipulateCustomerNotifications())
                {
                    WizardNotificationsActivity.Start(activity, extras, paymentWizardModel);
                    return;
                }

                if (extras.GetBoolean("shouldConfigureInvoice", false))
                {
                    WizardInvoiceActivity.Start(activity, extras, paymentWizardModel);
                    return;
                }

                OpenSummary(activity, extras, paymentWizardModel);

                return;
            }

            if (activity is WizardNotificationsActivity)
            {
                if (extras.GetBoolean("shouldConfigureInvoice", false))
                {
                    WizardInvoiceActivity.Start(activity, extras, paymentWizardModel);
                    return;
                }
                OpenSummary(activity, extras, paymentWizardModel);
                return;
            }

            // Invoice is the last optional step, so it leads straight to the summary. Any other
            // activity type matches no branch, and the call does nothing.
            if (activity is WizardInvoiceActivity)
            {
                OpenSummary(activity, extras, paymentWizardModel);
                return;
            }
        }

        /// <summary>
        /// Declared async void, so ResolveNextStep returns before the summary request finishes.
        /// </summary>
        private static async void OpenSummary(Activity activity, Bundle extras, PaymentWizardModel paymentWizardModel)
        {
            var progress = GarmeroProgressDialog.Create(activity);
            var wizardSummaryModel = await GetSummary(paymentWizardModel);
            // GetSummary has already shown a toast on failure, so a null result only dismisses the
            // dialog and does not navigate.
            if (ObjectUtils.IsNotNull(wizardSummaryModel))
            {
                WizardSummaryActivity.Start(activity, extras, wizardSummaryModel, paymentWizardModel);
            }

            DialogUtils.TryDismiss(progress);
        }

        public static void StartWizardActivity(Activity activity)
        {
            StartWizardActivity(activity, null, null);
        }

        public static void StartWizardActivity(Activity activity, string openedFrom)
        {
            StartWizardActivity(activity, null, openedFrom);
        }

        /// <summary>
        /// Both public overloads pass null extras, so a new Bundle is created here; openedFrom is
        /// added only when given.
        /// </summary>
        private static void StartWizardActivity(Activity activity, Bundle extras, string openedFrom)
        {
            try
            {
                if (extras == null)
                {
                    extras = new Bundle();
                }

                if (openedFrom != null)
                {
                    extras.PutString("openedFrom", openedFrom);
                }

                var intent = new Intent(activity, typeof(WizardActivity));
                intent.PutExtras(extras);
                activity.StartActivity(intent);
            }
            catch (Exception e)
            {
                // The error report also carries the activity, the origin and the navigation
                // activity and fragment passed to ValidateParameters.
                Core.Managers.MobileAlertManager.Alert(e, "WizardUtils.StartWizardActivity", Core.Managers.MobileAlertManager.ValidateParameters(activity, openedFrom, GarmeroAndroid.NavigationActivityInstance, GarmeroAndroid.NavigationActivityInstance?.CurrentFragment));
            }
        }

        public static async Task CreatePayment(BaseCompatActivity activity, PaymentWizardModel paymentWizardModel, Map interestMap)
        {
            // The submit event is tracked before the request, so it is recorded even when the
            // request fails.
            WizardTracker.SummarySubmit(paymentWizardModel);
            var progressDialog = GarmeroProgressDialog.Create(activity);
            var response = await ApiWizardActions.Post(paymentWizardModel, interestMap);

            if (response.ResponseRequest)
            {
                var paymentModel = ObjectUtils.Cast<PaymentModel>(response.ResponsePost);
                // The dialog stays up until the follow-up navigation, including any installment
                // fetch, has finished.
                await OnPaymentCreated(activity, paymentWizardModel, paymentModel);
                DialogUtils.TryDismiss(progressDialog);
            }
            else
            {
                WizardTracker.SubmitError(paymentWizardModel, response.ErrorMessage);
                // The server message is matched by substring, with "10%" tested before "100%"; any
                // other message is shown as is in a long toast.
                if (response.ErrorMessage.Contains("10%"))
                {
                    MaterialDialogManager.Create(activity, "Atenção", "O valor máximo de juros é de 10% ao mês. Por favor atualize o valor na aba Boleto Bancário em Informações");
                }
                else if (response.ErrorMessage.Contains("100%"))
                {
                    MaterialDialogManager.Create(activity, "Atenção", "O valor máximo de multa é 100%. Por favor atualize o valor na aba Boleto Bancário em Informações");
                }
                else
                {
                    CustomToast.Create(response.ErrorMessage, ToastLength.Long);
                }
                DialogUtils.TryDismiss(progressDialog);
            }
        }

        private static async Task OnPaymentCreated(BaseCompatActivity activity, PaymentWizardModel paymentWizardModel, PaymentModel paymentModel)
        {
            if (paymentModel.IsFirstPayment)
            {
                FirebaseCore.TrackFirstPayment();
            }

            // Screens are started from GarmeroAndroid.NavigationActivityOrDefault rather than from
            // the wizard activity passed in, which is closed afterwards.
            var activityVisible = GarmeroAndroid.NavigationActivityOrDefault;
            InstallmentModel installmentModel = null;

            Core.Managers.MobileAlertManager.TrackAction("WizardUtils", "OnPaymentCreated");

            // Subscription path: after the detail screen opens, the posted callback either flags
            // it for an update or switches the navigation activity to the subscription tab, and
            // then closes the wizard. It returns early, so the delayed close at the end does not
            // also run.
            if (paymentModel.Subscription != null)
            {
                SubscriptionDetailActivity.Start(activityVisible, paymentModel.Subscription);
                ActivityUtils.RunAfterPosted<SubscriptionDetailActivity>(subscriptionDetailActivity =>
                {
                    if (BaseFragment.CurrentFragment is SubscriptionFragment)
                    {
                        subscriptionDetailActivity.SetNecessaryUpdate();
                    }
                    else
                    {
                        GarmeroAndroid.NavigationActivityInstance?.ChangeFragment(SideBarTabId.SUBSCRIPTION);
                    }
                    FinalizeActivities();
                });

                // No installment model is passed here, and the subscription branch of the copy
                // does not use one.
                if (activity.Intent.GetBooleanExtra("copyLinkToClipBoard", false))
                {
                    CopyPaymentLinkToClipboard(activity, paymentModel, null, paymentWizardModel);
                }
                return;
            }

            if (ObjectUtils.IsNotNull(paymentModel.Installment))
            {
                var installmentDetail = new Intent(activityVisible, typeof(InstallmentDetailActivity));
                // When the installment list is the current fragment, the detail screen is told an
                // update is needed; otherwise the changeToParentFragment extra is set instead.
                if (BaseFragment.CurrentFragment is InstallmentFragment)
                {
                    installmentDetail.PutExtra(BaseCompatActivity.PARAM_UPDATE_NECESSARY, true);
                }
                else
                {
                    Core.Managers.MobileAlertManager.TrackAction("WizardUtils", "OnPaymentCreated - INSTALLMENT");
                    installmentDetail.PutExtra("changeToParentFragment", true);
                }

                // The installment is fetched so it can be passed along serialised as JSON. If the
                // fetch fails, the plain payment screen opens instead and installmentModel stays
                // null.
                var response = await ApiInstallmentActions.Get(paymentModel.Installment);

                if (response.ResponseRequest)
                {
                    installmentModel = (InstallmentModel)response.ResponseGet;
                    installmentDetail.PutExtra("installment", Newtonsoft.Json.JsonConvert.SerializeObject(installmentModel));
                    activityVisible.StartActivityForResult(installmentDetail, 0);
                } else
                {
                    PaymentViewActivity.Start(GarmeroAndroid.NavigationActivityOrDefault, paymentModel, true, true, true);
                }
            }
            else
            {
                PaymentViewActivity.Start(GarmeroAndroid.NavigationActivityOrDefault, paymentModel, true, true, true);
            }

            // The link is copied after the next screen has been started, for installment and
            // single payments alike.
            if (activity.Intent.GetBooleanExtra("copyLinkToClipBoard", false))
            {
                CopyPaymentLinkToClipboard(activity, paymentModel, installmentModel, paymentWizardModel);
            }

            // Closes the wizard screens 1500 ms after this point, once the new screen has been
            // started.
            ActionUtils.RunAfter(FinalizeActivities, 1500);
        }

        private static void CopyPaymentLinkToClipboard(Activity activity, PaymentModel paymentModel, InstallmentModel installmentModel, PaymentWizardModel paymentWizardModel)
        {
            try
            {
                var clipboard = AndroidUtils.GetSystemService<ClipboardManager>(Android.Content.Context.ClipboardService);

                // An installment link needs the fetched model's value and count; without that
                // model nothing is copied and no toast is shown.
                if (paymentModel.Installment != null && installmentModel == null)
                {
                    return;
                }

                string linkToCopyClipboard;
                if (installmentModel != null)
                {
                    // The installment text uses the wizard's formatted due date, while the other
                    // two texts insert the payment's own DueDate directly.
                    linkToCopyClipboard = string.Format(AndroidString.Get(Resource.String.label_share_installment_link), ValueFormat.FormatWithCurrencySymbol(installmentModel.Value), installmentModel.InstallmentCount, DateFormat.GetDateFormatted(paymentWizardModel.DueDate), paymentModel.InvoiceUrl);
                }
                else if (paymentModel.Subscription != null)
                {
                    linkToCopyClipboard = string.Format(AndroidString.Get(Resource.String.label_share_already_generated_subscription_link), ValueFormat.FormatWithCurrencySymbol(paymentModel.Value), paymentModel.DueDate, paymentModel.InvoiceUrl);
                }
                else
                {
                    linkToCopyClipboard = string.Format(AndroidString.Get(Resource.String.label_share_payment_link), ValueFormat.FormatWithCurrencySymbol(paymentModel.Value), paymentModel.DueDate, paymentModel.InvoiceUrl);
                }

                clipboard.Text = linkToCopyClipboard;
                CustomToast.Create("Link da cobrança foi copiada para área de transferência", ToastLength.Long);
            }
            catch (Exception e)
            {
                Core.Managers.MobileAlertManager.Alert(e, "WizardUtils - CopyPaymentLinkToClipboardIfNecessary", Core.Managers.MobileAlertManager.ValidateParameters(activity, installmentModel, paymentModel, paymentWizardModel));
            }
        }

        private static void FinalizeActivities()
        {
            // Runs once the created payment is on screen; the invoice and summary steps close
            // through the CloseActivityToRight variant.
            BaseCompatActivity.CloseActivity<WizardActivity>();
            BaseCompatActivity.CloseActivity<WizardNotificationsActivity>();
            BaseCompatActivity.CloseActivityToRight<WizardInvoiceActivity>();
            BaseCompatActivity.CloseActivityToRight<WizardSummaryActivity>();
        }

        public static async Task<WizardSummaryModel> GetSummary(PaymentWizardModel paymentWizardModel)
        {
            var response = await ApiWizardActions.GetSummary(paymentWizardModel);
            if (response.ResponseRequest)
            {
                return ObjectUtils.Cast<WizardSummaryModel>(response.ResponseGet);
            }
            // On failure the server message is shown as a toast and null is returned, which
            // OpenSummary treats as staying on the current screen.
            CustomToast.Create(response.ErrorMessage);
            return null;
        }
    }
}
