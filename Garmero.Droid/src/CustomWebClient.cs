/*
 * Adds to WebView page handling: a progress dialog shown from each page start until it finishes, a
 * caller hook when a page finishes, back navigation through page history, and URL rewriting
 * through UriUtils.PrepareForMobileAccess.
 */
using System;
using Android.Graphics;
using Android.Webkit;
using Garmero.Core;
using Garmero.Droid.Utils;
namespace Garmero.Droid
{
    public class CustomWebClient : WebViewClient
    {
        public Action<WebView, string> OnPageFinishedAction { get; set; }

        private GarmeroProgressDialog progressDialog;
        private WebView webView;

        public override void OnPageStarted(WebView view, string url, Bitmap favicon)
        {
            // The view is remembered for OnBackPressed. Before any page has started, this field is
            // null; the resulting exception is caught there and false is returned.
            this.webView = view;

            // A dialog still open from an earlier load is dismissed first, so only the newest one
            // is tracked and later dismissed.
            if (progressDialog != null && progressDialog.IsShowing)
            {
                DialogUtils.TryDismiss(progressDialog);
            }

            try
            {
                progressDialog = GarmeroProgressDialog.Create(view.Context);
                progressDialog.SetCancelable(true);
            }
            catch { }

            base.OnPageStarted(view, url, favicon);
        }

        public override void OnPageFinished(WebView view, string url)
        {
            // The caller's hook runs before the dialog is dismissed.
            OnPageFinishedAction?.Invoke(view, url);
            try
            {
                DialogUtils.TryDismiss(progressDialog);
            }
            catch { }
            base.OnPageFinished(view, url);
        }

        /// <summary>
        /// Returns true only when it stepped back in history, telling the caller the back press was
        /// used up; at the first entry it returns false.
        /// </summary>
        public bool OnBackPressed()
        {
            try
            {
                var webViewBackForwardList = webView.CopyBackForwardList();
                if (webViewBackForwardList.CurrentIndex > 0)
                {
                    webView.GoBack();
                    return true;
                }
                else
                    return false;
            }
            catch { return false; }
        }

        public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
        {
            var formattedUrl = Core.UriUtils.PrepareForMobileAccess(request.Url.ToString());

            // An unchanged URL returns false so WebView loads it itself. Otherwise the rewritten
            // URL is loaded and the original navigation is cancelled by returning true.
            if (formattedUrl == request.Url.ToString()) return false;

            view.LoadUrl(formattedUrl);

            return true;
        }
    }
}
