using System;
using System.Threading.Tasks;
using Android.App;
using Android.Widget;
using Garmero.Core;

namespace Garmero.Droid
{
    /// <summary>
    /// Charge actions shared by the list, the detail and the edit screens: due-date warning, postal
    /// service, delete, restore and refund. Each one shows a progress dialog while the request runs
    /// and tells the user the outcome with a toast.
    /// </summary>
    public class PaymentHelper
    {
        private readonly BaseCompatActivity mActivity;

        public PaymentHelper(BaseCompatActivity activity)
        {
            mActivity = activity;
        }

        public async Task SendDueDateWarning(PaymentModel paymentModel)
        {
            var progressDialog = GarmeroProgressDialog.Create(mActivity);
            var response = await ApiPaymentActions.SendDueDateWarning(paymentModel.Id);
            DialogUtils.TryDismiss(progressDialog);

            if (response.ResponseRequest)
                CustomToast.Create("Notificação reenviada ao cliente.", ToastLength.Long);
            else
                CustomToast.Create(response.ErrorMessage, ToastLength.Long);
        }

        /// <summary>
        /// resend asks the server to mail again a slip that was already sent. Returns whether the
        /// request succeeded; the open charge is refreshed on success.
        /// </summary>
        public async Task<bool> SendByPostalService(PaymentModel paymentModel, bool resend)
        {
            var progressDialog = GarmeroProgressDialog.Create(mActivity);
            var response = await ApiPostalServiceActions.Send(paymentModel.Id, resend);
            DialogUtils.TryDismiss(progressDialog);

            if (!response.ResponseRequest)
            {
                CustomToast.Create(response.ErrorMessage, ToastLength.Long);
                return false;
            }

            CustomToast.Create(resend ? "Reenvio pelos Correios solicitado." : "Envio pelos Correios solicitado.", ToastLength.Long);
            PaymentViewActivity.RefleshPaymentIfOpened();
            return true;
        }

        public async Task<bool> CancelSendByPostalService(PaymentModel paymentModel)
        {
            var progressDialog = GarmeroProgressDialog.Create(mActivity);
            var response = await ApiPostalServiceActions.Cancel(paymentModel.Id);
            DialogUtils.TryDismiss(progressDialog);

            if (!response.ResponseRequest)
            {
                CustomToast.Create(response.ErrorMessage, ToastLength.Long);
                return false;
            }

            CustomToast.Create("Envio pelos Correios cancelado.", ToastLength.Long);
            PaymentViewActivity.RefleshPaymentIfOpened();
            return true;
        }

        /// <summary>
        /// Position 0 is the current state (no postal action); position 1, when present, is the
        /// one postal action the charge allows: send, cancel or resend, in that order.
        /// </summary>
        public static string[] BuildPostalServiceOptionsSpinner(PaymentModel paymentModel)
        {
            string current = string.IsNullOrEmpty(paymentModel.PostalServiceStatus) ? "Sem envio pelos Correios" : "Envio pelos Correios";

            if (paymentModel.CanBeSentByPostalService)
                return new[] { current, "Enviar pelos Correios" };

            if (paymentModel.CanCancelSendByPostalService)
                return new[] { current, "Cancelar envio pelos Correios" };

            if (paymentModel.CanBeResentByPostalService)
                return new[] { current, "Reenviar pelos Correios" };

            return new[] { current };
        }

        /// <summary>
        /// Asks for confirmation, then deletes the charge. onDeleted runs only after a successful
        /// delete.
        /// </summary>
        public static void DeletePayment(BaseCompatActivity activity, PaymentModel paymentModel, Action onDeleted)
        {
            var dialog = MaterialDialogManager.Create(activity, "Remover cobrança", "Deseja realmente remover esta cobrança?");

            dialog.SetPositiveButton("Remover", async (sender, e) =>
            {
                var progressDialog = GarmeroProgressDialog.Create(activity);
                var response = await ApiPaymentActions.Delete(paymentModel.Id, false);
                DialogUtils.TryDismiss(progressDialog);

                if (response.ResponseRequest)
                {
                    CustomToast.Create("Cobrança removida.");
                    onDeleted?.Invoke();
                    await UpdateSubscriptionActivityIfOpened();
                }
                else
                {
                    CustomToast.Create(response.ErrorMessage, ToastLength.Long);
                }
            });

            dialog.SetNegativeButton(Resource.String.cancel);
        }

        /// <summary>
        /// Asks for confirmation, then restores the deleted charge keeping its due date. onRestored
        /// gets the charge the server returns.
        /// </summary>
        public static void RestorePayment(Activity activity, PaymentModel paymentModel, Action<object> onRestored)
        {
            var dialog = MaterialDialogManager.Create(activity, "Restaurar cobrança", "Deseja restaurar esta cobrança?");

            dialog.SetPositiveButton("Restaurar", async (sender, e) =>
            {
                var progressDialog = GarmeroProgressDialog.Create(activity);
                var response = await ApiPaymentActions.Restore(paymentModel.Id, null, false);
                DialogUtils.TryDismiss(progressDialog);

                if (response.ResponseRequest)
                {
                    onRestored?.Invoke(ObjectUtils.Cast<PaymentModel>(response.ResponsePost));
                    CustomToast.Create("Cobrança restaurada.");
                    PaymentViewActivity.RefleshPaymentIfOpened();
                    await UpdateSubscriptionActivityIfOpened();
                }
                else
                {
                    CustomToast.Create(response.ErrorMessage, ToastLength.Long);
                }
            });

            dialog.SetNegativeButton(Resource.String.cancel);
        }

        /// <summary>
        /// The caller has already confirmed. Returns whether the refund succeeded.
        /// </summary>
        public static async Task<bool> RefundPayment(Activity activity, PaymentModel paymentModel)
        {
            var progressDialog = GarmeroProgressDialog.Create(activity);
            var response = await ApiPaymentActions.Refund(paymentModel);
            DialogUtils.TryDismiss(progressDialog);

            return OnRefundResponse(response);
        }

        public static async Task<bool> RefundInstallment(Activity activity, InstallmentModel installmentModel)
        {
            var progressDialog = GarmeroProgressDialog.Create(activity);
            var response = await ApiInstallmentActions.Refund(installmentModel);
            DialogUtils.TryDismiss(progressDialog);

            return OnRefundResponse(response);
        }

        private static bool OnRefundResponse(ApiGenericRequest response)
        {
            if (!response.ResponseRequest)
            {
                CustomToast.Create(response.ErrorMessage, ToastLength.Long);
                return false;
            }

            CustomToast.Create("Estorno solicitado.", ToastLength.Long);
            PaymentViewActivity.RefleshPaymentIfOpened();
            return true;
        }

        /// <summary>
        /// Reloads the subscription screen when it is open, so its charges reflect an action taken
        /// elsewhere. Does nothing otherwise.
        /// </summary>
        public static async Task UpdateSubscriptionActivityIfOpened()
        {
            if (BaseCompatActivity.IsActivityOpened<SubscriptionDetailActivity>(out var subscriptionDetailActivity))
            {
                await subscriptionDetailActivity.UpdateSubscription();
                subscriptionDetailActivity.SetNecessaryUpdate();
            }
        }
    }
}
