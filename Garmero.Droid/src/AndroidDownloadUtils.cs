/*
 * Starts file downloads for credit bureau reports and bank slips. Each entry point builds a PDF
 * file name and passes it with the URL to Download. Download shows a "started" snackbar and hands
 * the work to an AndroidDownloadManager. On the manager's callback it shows either a completion
 * snackbar with an open action or a failure message. Snackbars prefer the current foreground
 * activity and fall back to the one passed in.
 */
using AndroidX.AppCompat.App;
using Garmero.Core.Models.CreditBureauReport;
using Garmero.Droid.Components.SnackBar;
using Android.App;
using System;
using Android.Content;
using Android.Net;
using Garmero.Core;

namespace Garmero.Droid
{
    public static class AndroidDownloadUtils
    {
        public static void DownloadCreditBureauReport(BaseCompatActivity compatActivity, CreditBureauReportDTO report)
        {
            // The download runs inside the permission callback, once the storage-write request has
            // been answered. The file name joins the document number and creation date, so CpfCnpj
            // 123 gives consulta_123_<DateCreated>.pdf.
            PermissionActivity.Create(ActionPermission.DOWNLOAD_CREDIT_BUREAU_REPORT, AppPermission.WRITE_EXTERNAL_STORAGE, (bool granted) =>
            {
                Download(compatActivity, report.DownloadUrl, $"consulta_{report.CpfCnpj}_{report.DateCreated}.pdf");
            });
        }

        public static void DownloadBankSlip(BaseCompatActivity compatActivity, PaymentModel paymentModel)
        {
            DownloadBankSlip(compatActivity, paymentModel.BoletoUrl, paymentModel.InvoiceNumber);
        }

        public static void DownloadBankSlip(BaseCompatActivity compatActivity, string bankSlipUrl, string invoiceNumber)
        {
            Download(compatActivity, bankSlipUrl, $"Boleto_{invoiceNumber}.pdf");
        }

        public static void Download(BaseCompatActivity compatActivity, string url, string fileName)
        {
            // The foreground activity may have changed since the caller's activity started the
            // request, so the message goes to whichever one is in front.
            var activity = BaseCompatActivity.CurrentActivity ?? compatActivity;

            GarmeroSnackbar.Build(activity)
                .WithLength(GarmeroSnackbarLength.SHORT)
                .WithText("Download iniciado")
                .Show();

            AndroidDownloadManager androidDownloadManager = new AndroidDownloadManager(compatActivity, url, fileName);

            // A null URI from the manager marks a failed save. A non-null one points at the stored
            // file and is what the Open action launches.
            androidDownloadManager.Download((Android.Net.Uri uri) =>
            {
                if (uri != null)
                {
                    GarmeroSnackbar.Build(BaseCompatActivity.CurrentActivity ?? compatActivity)
                        .WithText("Download concluído")
                        .WithAction(Resource.String.open, () =>
                        {
                            ExternalAppUtils.OpenUri(compatActivity, uri);
                        })
                        .Show();
                }
                else
                {
                    GarmeroSnackbar.Build(BaseCompatActivity.CurrentActivity ?? compatActivity)
                        .WithText("Não foi possível salvar o arquivo no dispositivo")
                        .Show();
                }
            });
        }

    }
}
