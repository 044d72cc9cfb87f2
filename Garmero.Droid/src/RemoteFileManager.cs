/*
 * Runs one transfer for a fixed url and local path. Upload posts the file through
 * ApiGenericRequest, and Download streams the response into the file in 81920-byte chunks. Both
 * first report STARTED and progress 0, then end in a SUCCESS or ERROR state. Each state passes
 * through ChangeState, which stores it in EventArgs so a caller can read the outcome after
 * awaiting. Callbacks are posted to the main thread, so they run after the worker code has moved
 * on, not inline.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Garmero.Core;
using Xamarin.Essentials;

namespace Garmero.Droid
{
    /// <summary>
    /// Moves one file between the device and the server: Upload sends the local file to the url,
    /// Download saves the url's content to the local path. Progress (0 to 100) and the states go
    /// to the callbacks on the main thread; EventArgs keeps the last state.
    /// </summary>
    public class RemoteFileManager
    {
        /// <summary>
        /// Five minutes in milliseconds (5 × 60 × 1000 = 300000), used as the timeout of both the
        /// upload request and the download client.
        /// </summary>
        private const int TIME_OUT = 5 * 60 * 1000;
        private const int BUFFER_SIZE = 81920;

        private readonly string mUrl;
        private readonly string mFilePath;
        private readonly long mSize;

        /// <summary>
        /// Assign the callbacks before calling Upload or Download, since STARTED and 0 are posted
        /// as soon as a transfer begins.
        /// </summary>
        public Action<RemoteFileStatusChangedEventArgs> OnStateChanged;
        public Action<float> OnProgressChanged;

        /// <summary>
        /// Set on the calling thread at each state change, so it can be ahead of what the
        /// main-thread callback has shown so far.
        /// </summary>
        public RemoteFileStatusChangedEventArgs EventArgs { get; private set; }

        /// <summary>
        /// The size is only a hint for the progress of a download whose answer has no length; -1
        /// means unknown.
        /// </summary>
        public RemoteFileManager(string url, string filePath, long size = -1)
        {
            mUrl = url;
            mFilePath = filePath;
            mSize = size;
        }

        /// <summary>
        /// Sends the file as the "file" part, with the parameters as plain fields, and hands the
        /// answer, read as T, to the SUCCESS state.
        /// </summary>
        public async Task Upload<T>(Dictionary<string, object> parameters = null)
        {
            ChangeState(new RemoteFileStatusChangedEventArgs(RemoteFileStatusEnum.STARTED));
            ChangeProgress(0);

            // The file goes under the key "file". A parameter also named "file" replaces it,
            // because the loop writes through the indexer rather than Add.
            var values = new Dictionary<string, RequestTypeAndValue>
            {
                { "file", new RequestTypeAndValue(ValueTypeEnum.FILE, mFilePath) }
            };

            if (parameters != null)
            {
                foreach (var parameter in parameters)
                {
                    // Every parameter is sent as text. A null value becomes a null string and is
                    // not skipped.
                    values[parameter.Key] = new RequestTypeAndValue(ValueTypeEnum.PARAMETER, parameter.Value?.ToString());
                }
            }

            try
            {
                var request = new ApiGenericRequest(mUrl) { TimeOut = TIME_OUT };
                await request.Post<T>(values);

                // On failure the request's own error code and message are used, and BuildError
                // supplies its default text when the message is empty.
                if (request.ResponseRequest)
                {
                    ChangeProgress(100);
                    ChangeState(new RemoteFileStatusChangedEventArgs(RemoteFileStatusEnum.SUCCESS, request.ResponsePost));
                    return;
                }

                ChangeState(BuildError(request.ErrorCode, request.ErrorMessage));
            }
            catch (Exception exception)
            {
                ChangeState(BuildError(null, ErrorMessageParser.GetMessage(exception.Message)));
            }
        }

        public async Task Download()
        {
            ChangeState(new RemoteFileStatusChangedEventArgs(RemoteFileStatusEnum.STARTED));
            ChangeProgress(0);

            // An empty url stops here before any request is made or file is touched.
            if (string.IsNullOrEmpty(mUrl))
            {
                ChangeState(BuildError(null, "Arquivo não encontrado."));
                return;
            }

            try
            {
                using var client = await ApiHttpClientRequest.Request(false, TIME_OUT);
                // ResponseHeadersRead returns as soon as the headers arrive, so the body is
                // streamed instead of buffered whole in memory.
                using var response = await client.GetAsync(mUrl, HttpCompletionOption.ResponseHeadersRead);

                if (!response.IsSuccessStatusCode)
                {
                    ChangeState(BuildError(((int)response.StatusCode).ToString(), ErrorMessageParser.GetMessage(response.StatusCode)));
                    return;
                }

                // Content-Length wins and the constructor's size is the fallback. With -1 or 0,
                // the loop reports no progress until the final 100.
                var totalSize = response.Content.Headers.ContentLength ?? mSize;

                var directory = Path.GetDirectoryName(mFilePath);
                // GetDirectoryName gives empty or null for a bare file name, and then no folder
                // needs creating.
                if (!string.IsNullOrEmpty(directory)) Directory.CreateDirectory(directory);

                using (var input = await response.Content.ReadAsStreamAsync())
                using (var output = File.Create(mFilePath))
                {
                    var buffer = new byte[BUFFER_SIZE];
                    long written = 0;
                    int read;
                    while ((read = await input.ReadAsync(buffer, 0, buffer.Length)) > 0)
                    {
                        await output.WriteAsync(buffer, 0, read);
                        written += read;

                        // Example: a totalSize of 200000 with 81920 bytes written gives 40.96. Min
                        // caps the value at 100 when more bytes arrive than announced or the size
                        // hint was too small.
                        if (totalSize > 0) ChangeProgress(Math.Min(100f, written * 100f / totalSize));
                    }
                }

                ChangeProgress(100);
                ChangeState(new RemoteFileStatusChangedEventArgs(RemoteFileStatusEnum.SUCCESS, mFilePath));
            }
            catch (Exception exception)
            {
                // A partial file is not left behind as if it were complete.
                Core.FileUtils.Delete(mFilePath);
                // The exception text goes through ErrorMessageParser, and an empty result falls
                // back to BuildError's default message.
                ChangeState(BuildError(null, ErrorMessageParser.GetMessage(exception.Message)));
            }
        }

        /// <summary>
        /// Code is null for exceptions, the HTTP status number as text for failed downloads (for
        /// example "404"), and the request's ErrorCode for failed uploads.
        /// </summary>
        private static RemoteFileStatusChangedEventArgs BuildError(string code, string message)
        {
            return new RemoteFileStatusChangedEventArgs(RemoteFileStatusEnum.ERROR, null, new ErrorModel
            {
                Code = code,
                Message = string.IsNullOrEmpty(message) ? "Não foi possível transferir o arquivo." : message
            });
        }

        private void ChangeState(RemoteFileStatusChangedEventArgs eventArgs)
        {
            EventArgs = eventArgs;

            var onStateChanged = OnStateChanged;
            // The lambda captures this call's argument, so each callback gets its own state even
            // if EventArgs has changed by the time it runs.
            if (onStateChanged != null) MainThread.BeginInvokeOnMainThread(() => onStateChanged(eventArgs));
        }

        private void ChangeProgress(float progress)
        {
            var onProgressChanged = OnProgressChanged;
            if (onProgressChanged != null) MainThread.BeginInvokeOnMainThread(() => onProgressChanged(progress));
        }
    }
}
