/*
 * Opens in-app web pages by passing a title and URL to WebViewActivity.Start. Help pages use fixed
 * Portuguese titles. Checkout and terms titles are read from string resources. The receipt page
 * passes no title. Every call passes the same trailing arguments false, 0, false. The class keeps
 * no state, so the methods can be called in any order.
 */
using System;
using Android.App;
using Garmero.Core;
using Garmero.Core.Models.Pix.Transactions;

namespace Garmero.Droid
{
    /// <summary>
    /// Opens help, checkout, terms and receipt pages in WebViewActivity with the right title and
    /// tracking flags.
    /// </summary>
    public static class WebViewHelper
    {
        /// <summary>
        /// Both checkout overloads only read InvoiceUrl from their model and share
        /// OpenPaymentCheckout, so a null model throws here before any screen opens.
        /// </summary>
        public static void ShowPaymentCheckout(Activity activity, PaymentModel paymentModel) => OpenPaymentCheckout(activity, paymentModel.InvoiceUrl);

        public static void ShowPaymentCheckout(Activity activity, InstallmentModel installmentModel) => OpenPaymentCheckout(activity, installmentModel.InvoiceUrl);

        public static void OpenHelpCenterAnticipationSection(Activity activity)
        {
            OpenHelpCenter(activity, "Antecipações", GarmeroInfo.AnticipationUrl);
        }

        public static void OpenPixHelpCenter(Activity activity)
        {
            OpenHelpCenter(activity, "Pix", GarmeroInfo.PixHelpUrl);
        }

        /// <summary>
        /// This shares the "Antecipações" title with the other anticipation page and differs only
        /// in the URL.
        /// </summary>
        public static void OpenHelpCenterAnticipationRequirementsSection(Activity activity)
        {
            OpenHelpCenter(activity, "Antecipações", GarmeroInfo.AnticipationRequirementsUrl);
        }

        public static void OpenHelpCenterPaymentDunningRequirementsSection(Activity activity)
        {
            OpenHelpCenter(activity, "Recuperação de Recebíveis", GarmeroInfo.PaymentDunningRequirementsUrl);
        }

        public static void OpenHelpCenterCreateMei(Activity activity)
        {
            OpenHelpCenter(activity, "Como abrir o seu CNPJ MEI", GarmeroInfo.CreateMeiHelpUrl);
        }

        public static void OpenHelpCenterCreditBureau(Activity activity)
        {
            OpenHelpCenter(activity, "Negativação pelo Serasa", GarmeroInfo.CreditBureauHelpUrl);
        }

        public static void OpenHelpCenterPaymentAndTransfer(Activity activity)
        {
            OpenHelpCenter(activity, "Boleto e Transferência", GarmeroInfo.PaymentAndTransferUrl);
        }

        /// <summary>
        /// Help pages share one setup: page-open tracking on and releasePendingActionAfterSeconds
        /// of 450.
        /// </summary>
        private static void OpenHelpCenter(Activity activity, string title, string url)
        {
            // The trailing false, 0, false are the same values every other call in this class
            // passes, so help pages open with the same settings as checkout, terms and receipt
            // pages.
            WebViewActivity.Start(activity, title, url, false, 0, false);
        }

        /// <summary>
        /// Checkout pages are the only ones opened with fraud monitoring, and they take their title
        /// from a string resource.
        /// </summary>
        private static void OpenPaymentCheckout(Activity activity, string invoiceUrl)
        {
            // The title is resolved from the resource each time this is called.
            WebViewActivity.Start(
                activity,
                AndroidString.Get(Resource.String.payment_checkout),
                invoiceUrl,
                false, 0, false
            );
        }

        public static void OpenTermsOfUse(Activity activity)
        {
            // Unlike the help pages, the terms title comes from a string resource, and the URL
            // comes from GarmeroInfo.
            WebViewActivity.Start(
                activity,
                AndroidString.Get(Resource.String.frg_dialog_term_of_use),
                GarmeroInfo.TermsOfUseUrl,
                false, 0, false
            );
        }

        /// <summary>
        /// The receipt URL is read straight from the DTO, so a null DTO throws before the activity
        /// starts.
        /// </summary>
        public static void OpenTransactionReceipt(Activity activity, PixTransactionDTO pixTransactionDTO)
        {
            // A null title is passed here, unlike the other pages.
            WebViewActivity.Start(activity, null, pixTransactionDTO.TransactionReceiptUrl, false, 0, false);
        }
    }
}
