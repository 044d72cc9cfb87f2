// Stands in for Mono.Android's Android.Webkit: a web view that keeps the URL or HTML it is asked
// to load and its history, and tells its clients a load started and finished. Nothing is fetched
// or rendered, so pages have no title and no download is ever offered.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;

namespace Android.Webkit
{
    public interface IValueCallback : IJavaObject
    {
        void OnReceiveValue(object value);
    }

    public interface IWebResourceRequest : IJavaObject
    {
        Android.Net.Uri Url { get; }
        bool IsForMainFrame { get; }
        string Method { get; }
    }

    public class DownloadEventArgs : EventArgs
    {
        public DownloadEventArgs(string url, string userAgent, string contentDisposition, string mimetype, long contentLength)
        {
            Url = url;
            UserAgent = userAgent;
            ContentDisposition = contentDisposition;
            Mimetype = mimetype;
            ContentLength = contentLength;
        }

        public string Url { get; }
        public string UserAgent { get; }
        public string ContentDisposition { get; }
        public string Mimetype { get; }
        public long ContentLength { get; }
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
        public bool DomStorageEnabled { get; set; }
        public bool AllowFileAccess { get; set; } = true;
        public bool BuiltInZoomControls { get; set; }
        public bool DisplayZoomControls { get; set; } = true;
        public bool LoadWithOverviewMode { get; set; }
        public bool UseWideViewPort { get; set; }
        public string UserAgentString { get; set; } = "Mozilla/5.0 (Linux; Android)";
    }

    public class WebHistoryItem : Java.Lang.Object
    {
        internal WebHistoryItem(string url)
        {
            Url = url;
        }

        public string Url { get; }
        public string Title => null;
    }

    public class WebBackForwardList : Java.Lang.Object
    {
        private readonly List<WebHistoryItem> mItems;

        internal WebBackForwardList(List<WebHistoryItem> items, int currentIndex)
        {
            mItems = items;
            CurrentIndex = currentIndex;
        }

        public int CurrentIndex { get; }
        public int Size => mItems.Count;
        public WebHistoryItem CurrentItem => CurrentIndex >= 0 && CurrentIndex < mItems.Count ? mItems[CurrentIndex] : null;

        public WebHistoryItem GetItemAtIndex(int index) => index >= 0 && index < mItems.Count ? mItems[index] : null;
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon)
        {
        }

        public virtual void OnPageFinished(WebView view, string url)
        {
        }

        public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request) => false;

        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public abstract class FileChooserParams : Java.Lang.Object
        {
            public abstract string[] GetAcceptTypes();

            public abstract bool IsCaptureEnabled { get; }
        }

        /// <summary>False: the view cancels the chooser itself.</summary>
        public virtual bool OnShowFileChooser(WebView webView, IValueCallback filePathCallback, FileChooserParams fileChooserParams) => false;

        public virtual void OnProgressChanged(WebView view, int newProgress)
        {
        }

        public virtual void OnReceivedTitle(WebView view, string title)
        {
        }
    }

    public class WebView : Android.Views.ViewGroup
    {
        private readonly List<WebHistoryItem> mHistory = new List<WebHistoryItem>();
        private int mIndex = -1;

        public WebView(Context context) : base(context)
        {
        }

        public WebView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected WebView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public event EventHandler<DownloadEventArgs> Download;

        public WebSettings Settings { get; } = new WebSettings();
        public WebViewClient WebViewClient { get; private set; }
        public WebChromeClient WebChromeClient { get; private set; }

        /// <summary>The URL last loaded (data: for HTML), or null.</summary>
        public string Url => mIndex >= 0 ? mHistory[mIndex].Url : null;

        /// <summary>The HTML given to LoadData/LoadDataWithBaseURL, if that was the last load.</summary>
        public string Data { get; private set; }

        /// <summary>No page is fetched, so no title is ever known.</summary>
        public string Title => null;

        public int Progress { get; private set; }

        public void SetWebViewClient(WebViewClient client)
        {
            WebViewClient = client;
        }

        public void SetWebChromeClient(WebChromeClient client)
        {
            WebChromeClient = client;
        }

        public void LoadUrl(string url)
        {
            Data = null;
            Navigate(url);
        }

        public void LoadData(string data, string mimeType, string encoding)
        {
            LoadDataWithBaseURL(null, data, mimeType, encoding, null);
        }

        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            Navigate(historyUrl ?? "about:blank");
            Data = data;
        }

        public void Reload()
        {
            if (Url != null)
                Load(Url);
        }

        public void StopLoading()
        {
        }

        public bool CanGoBack() => mIndex > 0;

        public bool CanGoForward() => mIndex >= 0 && mIndex < mHistory.Count - 1;

        public void GoBack()
        {
            if (!CanGoBack())
                return;
            mIndex--;
            Data = null;
            Load(Url);
        }

        public void GoForward()
        {
            if (!CanGoForward())
                return;
            mIndex++;
            Data = null;
            Load(Url);
        }

        public WebBackForwardList CopyBackForwardList() => new WebBackForwardList(new List<WebHistoryItem>(mHistory), mIndex);

        public void ClearHistory()
        {
            var current = Url;
            mHistory.Clear();
            mIndex = -1;
            if (current != null)
            {
                mHistory.Add(new WebHistoryItem(current));
                mIndex = 0;
            }
        }

        public void Destroy()
        {
            WebViewClient = null;
            WebChromeClient = null;
        }

        private void Navigate(string url)
        {
            if (mIndex < mHistory.Count - 1)
                mHistory.RemoveRange(mIndex + 1, mHistory.Count - mIndex - 1);
            mHistory.Add(new WebHistoryItem(url));
            mIndex = mHistory.Count - 1;
            Load(url);
        }

        private void Load(string url)
        {
            Progress = 0;
            WebViewClient?.OnPageStarted(this, url, null);
            Progress = 100;
            WebChromeClient?.OnProgressChanged(this, 100);
            WebViewClient?.OnPageFinished(this, url);
        }

        /// <summary>Offers a download to the app the way a page link would (for the host to act).</summary>
        public void OfferDownload(DownloadEventArgs e)
        {
            Download?.Invoke(this, e);
        }
    }

    public class MimeTypeMap : Java.Lang.Object
    {
        private static readonly Dictionary<string, string> Types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["jpg"] = "image/jpeg",
            ["jpeg"] = "image/jpeg",
            ["png"] = "image/png",
            ["gif"] = "image/gif",
            ["webp"] = "image/webp",
            ["pdf"] = "application/pdf",
            ["txt"] = "text/plain",
            ["html"] = "text/html",
            ["csv"] = "text/csv",
            ["xml"] = "text/xml",
            ["json"] = "application/json",
            ["zip"] = "application/zip",
            ["doc"] = "application/msword",
            ["docx"] = "application/vnd.openxmlformats-officedocument.wordprocessingml.document",
            ["xls"] = "application/vnd.ms-excel",
            ["xlsx"] = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet",
            ["mp4"] = "video/mp4",
            ["3gp"] = "video/3gpp",
            ["mp3"] = "audio/mpeg"
        };

        private MimeTypeMap() { }

        public static MimeTypeMap Singleton { get; } = new MimeTypeMap();

        public string GetMimeTypeFromExtension(string extension) => extension != null && Types.TryGetValue(extension, out var type) ? type : null;

        public string GetExtensionFromMimeType(string mimeType)
        {
            if (mimeType == null)
                return null;
            foreach (var pair in Types)
            {
                if (string.Equals(pair.Value, mimeType, StringComparison.OrdinalIgnoreCase))
                    return pair.Key;
            }
            return null;
        }

        public bool HasExtension(string extension) => extension != null && Types.ContainsKey(extension);

        /// <summary>The extension of the URL's last path part (before any query or fragment), lower-cased; empty when none.</summary>
        public static string GetFileExtensionFromUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
                return string.Empty;
            var end = url.IndexOfAny(new[] { '#', '?' });
            if (end >= 0)
                url = url.Substring(0, end);
            var name = url.Substring(url.LastIndexOf('/') + 1);
            var dot = name.LastIndexOf('.');
            if (dot < 0 || dot == name.Length - 1)
                return string.Empty;
            var extension = name.Substring(dot + 1);
            foreach (var c in extension)
            {
                if (!char.IsLetterOrDigit(c) && c != '_' && c != '-' && c != '%')
                    return string.Empty;
            }
            return extension.ToLowerInvariant();
        }
    }
}
