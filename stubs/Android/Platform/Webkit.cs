// Stands in for Mono.Android's Android.Webkit: a web view that keeps the URL it is asked to load
// and its history, and tells its client a load started and finished. Nothing is fetched or
// rendered, so pages have no title and no download is ever offered.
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
    }

    public class WebBackForwardList : Java.Lang.Object
    {
        internal WebBackForwardList(int currentIndex)
        {
            CurrentIndex = currentIndex;
        }

        public int CurrentIndex { get; }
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
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public abstract class FileChooserParams : Java.Lang.Object
        {
        }

        /// <summary>False: the view cancels the chooser itself.</summary>
        public virtual bool OnShowFileChooser(WebView webView, IValueCallback filePathCallback, FileChooserParams fileChooserParams) => false;
    }

    public class WebView : Android.Views.ViewGroup
    {
        private readonly List<string> mHistory = new List<string>();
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

        /// <summary>No page is shown, so no download is ever offered.</summary>
        public event EventHandler<DownloadEventArgs> Download;

        public WebSettings Settings { get; } = new WebSettings();
        public WebViewClient WebViewClient { get; private set; }
        public WebChromeClient WebChromeClient { get; private set; }

        /// <summary>The URL last loaded, or null.</summary>
        public string Url => mIndex >= 0 ? mHistory[mIndex] : null;

        /// <summary>No page is fetched, so no title is ever known.</summary>
        public string Title => null;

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
            mHistory.RemoveRange(mIndex + 1, mHistory.Count - mIndex - 1);
            mHistory.Add(url);
            mIndex = mHistory.Count - 1;
            Load(url);
        }

        public void GoBack()
        {
            if (mIndex <= 0)
                return;
            mIndex--;
            Load(Url);
        }

        public WebBackForwardList CopyBackForwardList() => new WebBackForwardList(mIndex);

        private void Load(string url)
        {
            // Both client callbacks run synchronously inside LoadUrl or GoBack, one right after
            // the other, whereas Android calls them later on the UI thread as the page actually
            // loads.
            WebViewClient?.OnPageStarted(this, url, null);
            WebViewClient?.OnPageFinished(this, url);
        }
    }

    public class MimeTypeMap : Java.Lang.Object
    {
        /// <summary>
        /// A fixed table of 19 extensions, far fewer than Android's built-in map, so any other type
        /// gives null here.
        /// </summary>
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

        /// <summary>The MIME type of an extension, or null (the content resolver's answer for a picked document).</summary>
        internal static string TypeOf(string extension) => Types.TryGetValue(extension ?? string.Empty, out var type) ? type : null;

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
            // Only the extension's characters are checked, and char.IsLetterOrDigit accepts any
            // Unicode letter; Android instead requires the whole file name to be ASCII letters,
            // digits or _ . - ( ) %, so "my file.png" gives png here but an empty string there.
            foreach (var c in extension)
            {
                if (!char.IsLetterOrDigit(c) && c != '_' && c != '-' && c != '%')
                    return string.Empty;
            }
            // Android returns the extension as written, so "A.JPG" gives "JPG" there but "jpg"
            // here.
            return extension.ToLowerInvariant();
        }
    }
}
