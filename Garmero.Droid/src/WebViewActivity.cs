/*
 * Shows a web page inside the app in a WebView, configured from the intent extras that Start
 * writes, and opens the URL in the external browser instead when the WebView cannot be inflated or
 * set up. OnCreate builds the custom page client and chrome client and attaches the page-finished
 * handler, the download handler and the file chooser before showing the entry animation. Back
 * presses go to the page client first and otherwise reach CloseActivity, which uses an exit
 * animation that matches the entry chosen by the same transitionNew extra.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Webkit;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Droid.Managers.Medias;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class WebViewActivity : BaseCompatActivity
    {
        protected override int LayoutResource => Resource.Layout.webview_layout;

        private WebView webView;
        private CustomWebClient webClient;
        private CustomWebChromeClient webChrome;
        /// <summary>
        /// Set after the first page finishes, so the scrollY offset is applied once and later
        /// navigations or reloads do not jump back to it.
        /// </summary>
        private bool scrolled = false;

        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                // Exceptions from the base setup are sorted by message: WebView-related failures
                // leave the activity for the browser, and any other failure is only reported.
                base.OnCreate(bundle);
            }
            catch (Exception ex)
            {
                try
                {
                    // Matches the exact WebView inflation error text, which is tracked as a
                    // separate action before the browser fallback.
                    if (ex.Message.Contains("Error inflating class android.webkit.WebView"))
                    {
                        MobileAlertManager.TrackAction("WebViewActivity", "Falha ao inflar webview");
                        MobileAlertManager.Alert(ex, "WebViewActivity.OnCreate");
                        ExternalAppUtils.OpenUrlOnBrowser(this, Intent.GetStringExtra("url"));
                        CloseActivity();
                        return;
                    }
                    else if (!StringUtils.IsNullOrEmpty(ex.Message) && ex.Message.ToLower().Contains("webview"))
                    {
                        // Catches any other message mentioning webview in any letter case.
                        MobileAlertManager.Alert(ex, "WebViewActivity.OnCreate ex 1");
                        ExternalAppUtils.OpenUrlOnBrowser(this, Intent.GetStringExtra("url"));
                        CloseActivity();
                        return;
                    }
                }
                catch (Exception)
                {
                    // If the message checks themselves throw, the exception is still reported and
                    // the browser fallback still runs.
                    MobileAlertManager.Alert(ex, "WebViewActivity - 2", MobileAlertManager.ValidateParameters(ex, ex?.Message, this, Intent));
                    ExternalAppUtils.OpenUrlOnBrowser(this, Intent.GetStringExtra("url"));
                    CloseActivity();
                    return;
                }
                // Exceptions unrelated to the WebView are reported, and setup continues below.
                MobileAlertManager.Alert(ex, "WebViewActivity.OnCreate");
            }

            // Records the last setup step reached and is sent with the failure report, so a value
            // of 10.3 means LoadUrl threw. The page-finished handler also writes it after OnCreate
            // has returned.
            var controle = 1f;

            try
            {
                var url = Core.UriUtils.PrepareForMobileAccess(Intent.GetStringExtra("url"));
                var title = Intent.GetStringExtra("title");
                var scrollY = Intent.GetIntExtra("scrollY", 0);
                var AllowFileAccess = Intent.GetBooleanExtra("AllowFileAccess", false);

                controle = 2;

                // With no title extra, the toolbar instead shows the page's own title once the
                // page finishes loading.
                if (title.IsNotNull())
                    SetToolbarTitle(title);

                controle = 3;

                webClient = new CustomWebClient();
                webChrome = new CustomWebChromeClient();
                webChrome.SetOnShowFileChooserAction(OnShowFileChooser);

                controle = 4;

                // Runs on every finished page, so a page-derived title is refreshed on each
                // navigation while the scroll happens only the first time.
                webClient.OnPageFinishedAction += new Action<WebView, string>((arg1, arg2) =>
                {
                    controle = 5;
                    if (title.IsNull())
                    {
                        controle = 6;
                        SetToolbarTitle(webView.Title);
                    }

                    controle = 7;
                    if (!scrolled)
                    {
                        controle = 8;
                        webView.ScrollTo(0, scrollY);
                        scrolled = true;
                    }
                    controle = 9;
                });

                controle = 10;

                webView = FindViewById<WebView>(Resource.Id.webview);

                controle = 10.1f;
                webView.SetWebViewClient(webClient);

                controle = 10.2f;
                webView.SetWebChromeClient(webChrome);

                controle = 10.3f;
                webView.LoadUrl(url);

                controle = 10.4f;
                webView.Settings.JavaScriptEnabled = true;

                controle = 10.5f;
                webView.Settings.DomStorageEnabled = true;

                controle = 10.6f;
                webView.Settings.AllowFileAccess = AllowFileAccess;

                controle = 11;
                // Asks for write-storage permission, and the download starts only in the
                // permission callback. Errors thrown while making the request are reported and
                // shown as a toast.
                webView.Download += (sender, e) => {
                    try
                    {
                        PermissionActivity.Create(ActionPermission.DOWNLOAD_GENERIC_FILE, AppPermission.WRITE_EXTERNAL_STORAGE,
                            obj => {
                                AndroidDownloadUtils.Download(this, e.Url, ExtractFileNameForDownload(Android.Net.Uri.Parse(e.Url), e.ContentDisposition));
                            });
                    }
                    catch (Exception ex)
                    {
                        MobileAlertManager.Alert(ex, "WebViewActivity.Download Ex");
                        CustomToast.Create(ErrorMessageParser.GetMessage(ex.Message), ToastLength.Long);
                    }
                };

                controle = 12;

                // The entry animation chosen here is paired with the exit animation in
                // CloseActivity.
                if (Intent.GetBooleanExtra("transitionNew", false))
                    OverridePendingTransition(Resource.Animation.fadeScaleIn, Resource.Animation.fadeScaleIn);
                else
                    OverridePendingTransition(Resource.Animation.FadeIn, Resource.Animation.FadeIn);
            }
            catch (Exception ex)
            {
                // Any setup failure sends the intent, both clients, the step counter and the
                // WebView, then hands the URL to the external browser and closes.
                MobileAlertManager.Alert(ex, "WebViewActivity.OnCreate", MobileAlertManager.ValidateParameters(Intent, webClient, webChrome, controle, webView));
                ExternalAppUtils.OpenUrlOnBrowser(this, Intent.GetStringExtra("url"));
                Finish();
            }
        }

        /// <summary>
        /// A URL containing "/b/pdf/" gets a fixed name, so ".../b/pdf/123" becomes
        /// "Boleto_123.pdf". Otherwise the name is the text after the last '=' from "filename="
        /// onward, so "attachment; filename=report.pdf" gives "report.pdf", with any quotes kept. A
        /// header without "filename=" makes IndexOf return -1 and Substring throw, and a null
        /// header also throws, so the catch falls back to the URL's last path segment.
        /// </summary>
        private string ExtractFileNameForDownload(Android.Net.Uri uri, string contentDisposition)
        {
            try
            {
                if (uri.ToString().Contains("/b/pdf/"))
                    return $"Boleto_{uri.LastPathSegment}.{"pdf"}";

                return contentDisposition.Substring(contentDisposition.IndexOf("filename=", StringComparison.Ordinal)).
                    Split('=').Last();
            }
            catch (Exception)
            {
                return uri.LastPathSegment;
            }
        }

        public override void OnHomeButtonClick()
        {
            CloseActivity();
            base.OnHomeButtonClick();
        }

        /// <summary>
        /// When the page client returns true it has handled the press and the activity stays open.
        /// If setup failed before the client was created, the call throws and the catch simply
        /// finishes the activity.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                if (webClient.OnBackPressed())
                   return;
                CloseActivity();
            }
            catch (Exception ex)
            {
                MobileAlertManager.Alert(ex, "WebViewActivity.OnBackPressed");
                Finish();
            }
        }

        private void CloseActivity()
        {
            // OverridePendingTransition is called right after Finish so the chosen animation
            // applies to this close.
            Finish();
            if (Intent.GetBooleanExtra("transitionNew", false)) 
                OverridePendingTransition(Resource.Animation.fadeScaleIn, Resource.Animation.fadeScaleOut);
            else
                OverridePendingTransition(Resource.Animation.FadeInReverse, Resource.Animation.FadeInReverse);
        }

        /// <summary>
        /// The WebView's file-chooser request is completed with the picked file. Lollipop and later
        /// receive an array holding one Uri, older versions a single Uri, and null when nothing was
        /// picked.
        /// </summary>
        private void OnShowFileChooser(IValueCallback filePathCallback)
        {
            GarmeroMainThread.InvokeOnMainThread(async () =>
            {
                // The await runs outside the try, so only failures while building the Uri or
                // calling the callback show the error dialog.
                var file = await MediaPickerManager.PickFile(this, ActionPermission.UPLOAD_DOCUMENTS);

                string picturePath = file.Item1;

                try
                {
                    if (picturePath != null)
                    {
                        var imageUri = global::Android.Net.Uri.FromFile(new JavaFile(picturePath));

                        if (AndroidVersionUtils.IsAtLeast(BuildVersionCodes.Lollipop))
                        {
                            Android.Net.Uri[] values = { imageUri };
                            filePathCallback.OnReceiveValue(values);
                        }
                        else
                        {
                            filePathCallback.OnReceiveValue(imageUri);
                        }
                    }
                    else
                    {
                        filePathCallback.OnReceiveValue(null);
                    }
                }
                catch (Exception ex)
                {
                    MobileAlertManager.Alert(ex, "OnShowFileChooser.OnShowFileChooser");
                    MaterialDialogManager.Create(this, GetString(Resource.String.alert_title), "Não foi possível enviar o arquivo selecionado.");
                }
            });
        }

        /// <summary>
        /// The extra keys written here must match the ones OnCreate reads.
        /// </summary>
        public static void Start(Activity activity, string title, string url, bool transitionNew, int scrollY, bool AllowFileAccess)
        {
            var intent = new Intent(activity, typeof(WebViewActivity));
            intent.PutExtra("title", title);
            intent.PutExtra("url", url);
            intent.PutExtra("transitionNew", transitionNew);
            intent.PutExtra("scrollY", scrollY);
            intent.PutExtra("AllowFileAccess", AllowFileAccess);
            activity.StartActivity(intent);

        }
    }
}
