/*
 * Downloads one URL through Android's DownloadManager into the public Downloads folder and reports
 * the saved file's URI to a callback. Download enqueues the request and registers this object as a
 * receiver for download-complete broadcasts. OnReceive matches the broadcast's id against the
 * enqueued one, reads the status from the DownloadManager row, posts the result to the main thread
 * and unregisters itself. A null URI tells the callback that enqueueing, registration or the
 * download itself did not succeed.
 */
using Android.App;
using Android.Content;
using Android.Database;
using Android.Net;
using Android.OS;
using Garmero.Core;
using Garmero.Core.Managers;
using System;
using Uri = Android.Net.Uri;

namespace Garmero.Droid
{
    public class AndroidDownloadManager : BroadcastReceiver
    {
        private Action<Uri> mOnCompleted;
        
        private readonly Context mContext;
        private readonly Uri mUri;
        private readonly string mFilename;
        /// <summary>
        /// Id returned by Enqueue; OnReceive ignores broadcasts that carry any other id.
        /// </summary>
        private long mCurrentDownloadId;

        public AndroidDownloadManager(Context context, string url, string filename)
        {
            mContext = context;
            // The URL goes through UriUtils.PrepareForMobileAccess before parsing, so the request
            // uses the prepared form rather than the raw string.
            mUri = Uri.Parse(Garmero.Core.UriUtils.PrepareForMobileAccess(url));
            mFilename = filename;
        }

        public void Download(Action<Uri> onCompleted = null)
        {
            mOnCompleted = onCompleted;
            DownloadManager.Request r = new DownloadManager.Request(mUri);
            r.SetAllowedNetworkTypes(DownloadNetwork.Mobile | DownloadNetwork.Wifi)
                .SetAllowedOverRoaming(false)
                .SetTitle(mFilename)
                .SetDescription(mFilename)
                .SetDestinationInExternalPublicDir(Android.OS.Environment.DirectoryDownloads, mFilename)
                .SetNotificationVisibility(DownloadVisibility.VisibleNotifyCompleted);

            // If Enqueue or RegisterReceiver throws, the catch reports null at once on the calling
            // thread, not through the main-thread post that OnReceive uses.
            try
            {
                mCurrentDownloadId = AndroidUtils.DownloadManager.Enqueue(r);
                mContext.RegisterReceiver(this, new IntentFilter(DownloadManager.ActionDownloadComplete));
            }
            catch (Exception)
            {
                mOnCompleted?.Invoke(null);
            }
        }

        public override void OnReceive(Context context, Intent intent)
        {
            // Confere se o download atual finalizou (para evitar invocar outros download nowServer aí, e também pq o registro do download tem que ser único mesmo), aí dá percorrer e redirecionar para a visualização do arquivo
            long downloadId = intent.GetLongExtra(DownloadManager.ExtraDownloadId, -1);
            // A missing extra reads as -1; any id other than mCurrentDownloadId returns early and
            // leaves the receiver registered for the matching broadcast.
            if (downloadId != mCurrentDownloadId)
            {
                return;
            }

            DownloadManager.Query query = new DownloadManager.Query();
            query.SetFilterById(downloadId);
            using (ICursor cursor = AndroidUtils.DownloadManager.InvokeQuery(query))
            {
                // A query with no row is reported as null, in the same way as a status other than
                // Successful.
                if (cursor != null && cursor.MoveToFirst())
                {
                    int status = cursor.GetInt(cursor.GetColumnIndex(DownloadManager.ColumnStatus));
                    if (status == (int)DownloadStatus.Successful)
                    {
                        // ColumnLocalUri holds a URI string, so it is parsed back into an Android
                        // Uri before reaching the callback.
                        var path = cursor.GetString(cursor.GetColumnIndex(DownloadManager.ColumnLocalUri));
                        GarmeroMainThread.InvokeOnMainThread(() =>
                        {
                            mOnCompleted?.Invoke(Uri.Parse(path));
                        });
                    }
                    else
                    {
                        GarmeroMainThread.InvokeOnMainThread(() => mOnCompleted?.Invoke(null));
                    }
                }
                else
                {
                    GarmeroMainThread.InvokeOnMainThread(() => mOnCompleted?.Invoke(null));
                }
            }

            try
            {
                // Unregistering here limits each Download to one callback; if it throws, the error
                // is only logged, with the context named by its Activity type when it is an
                // Activity.
                mContext.UnregisterReceiver(this);
            }
            catch (Exception ex)
            {
                var _context = mContext?.ToString();
                if (mContext is Activity activity)
                {
                    _context = activity.GetType().Name;
                }

                MobileAlertManager.Alert(ex, "AndroidDownloadManager.OnReceive",
                    MobileAlertManager.ValidateParameters(mContext, _context));
            }
        }
    }
}
