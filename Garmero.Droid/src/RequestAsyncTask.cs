/*
 * Runs an API request on an Android AsyncTask while a progress dialog is shown, and exposes the
 * outcome as an awaitable bool. Create stores the dialog factory and the request factory, the With
 * methods attach callbacks fluently, and Execute starts the task. OnPreExecute opens the dialog on
 * the UI thread and DoInBackground blocks on the request. OnPostExecute then dismisses the dialog,
 * completes the awaited result, and calls the success or fail callback.
 */
using System;
using System.Threading.Tasks;
using Android.OS;
using Garmero.Core;
using Garmero.Core.Managers;

namespace Garmero.Droid
{
    public class RequestAsyncTask : AsyncTask
    {
        private RequestAsyncTask(Func<BaseProgressDialog> progressDialogFunc, Func<Task<ApiGenericRequest>> task)
        {
            mProgressDialogFunc = progressDialogFunc;
            mTask = task;
        }

        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            try
            {
                // Blocks the background thread on the request's Task. On an exception, an alert is
                // raised and mApiGenericRequest stays null, which OnPostExecute reports as a
                // failure.
                mApiGenericRequest = mTask().Result;
            }
            catch (Exception ex)
            {
                MobileAlertManager.Alert(ex, $"{nameof(RequestAsyncTask)}.{nameof(DoInBackground)}()");
            }

            // OnPostExecute ignores this value; the outcome travels through mApiGenericRequest.
            return true;
        }

        protected override void OnPostExecute(Java.Lang.Object result)
        {
            if (mDialogDismissDelay != null)
            {
                mProgressDialog.DismissDelayed(mDialogDismissDelay.Value);
            }
            else
            {
                mProgressDialog.Dismiss();
            }

            // A null request means the call threw or returned null: the fail action receives a
            // null message and Execute resolves to false.
            if (mApiGenericRequest == null)
            {
                mOnFailAction?.Invoke(null);
                mOnTaskResult(false);
                return;
            }

            // The awaited result is set before the success or fail callback below runs.
            mOnTaskResult(mApiGenericRequest.ResponseRequest);

            if (mApiGenericRequest.ResponseRequest)
            {
                mOnSuccessAction?.Invoke(mApiGenericRequest.GetResponse());
            }
            else
            {
                mOnFailAction?.Invoke(mApiGenericRequest.ErrorMessage);
            }
        }

        protected override void OnPreExecute()
        {
            mProgressDialog = mProgressDialogFunc();
        }

        /// <summary>
        /// The stored callback converts the raw response with TryCast&lt;T&gt; only when it runs,
        /// after a successful request.
        /// </summary>
        public RequestAsyncTask WithOnSuccessAction<T>(Action<T> onSuccessAction)
        {
            mOnSuccessAction = (response) => 
            {
                onSuccessAction?.Invoke(response.TryCast<T>());
            };

            return this;
        }

        public RequestAsyncTask WithOnFailAction(Action<string> onFailAction)
        {
            mOnFailAction = onFailAction;
            return this;
        }

        /// <summary>
        /// Makes OnPostExecute call DismissDelayed with this value instead of Dismiss.
        /// </summary>
        public RequestAsyncTask WithDialogDismissDelay(int delay)
        {
            mDialogDismissDelay = delay;
            return this;
        }

        /// <summary>
        /// mOnTaskResult is assigned before base.Execute so OnPostExecute has a completion target.
        /// An AsyncTask can be executed only once, so each instance serves a single request. The
        /// two-element array is ignored by DoInBackground.
        /// </summary>
        public async Task<bool> Execute()
        {
            var taskCompletionSource = new SafeTaskCompletionSource<bool>();

            mOnTaskResult = (success) =>
            {
                taskCompletionSource.SetResult(success);
            };

            base.Execute(new Java.Lang.Object[2]);

            return await taskCompletionSource.Task;
        }

        public static RequestAsyncTask Create(Func<BaseProgressDialog> progressDialogFunc, Func<Task<ApiGenericRequest>> task)
        {
            return new RequestAsyncTask(progressDialogFunc, task);
        }

        private readonly Func<Task<ApiGenericRequest>> mTask;
        private readonly Func<BaseProgressDialog> mProgressDialogFunc;
        private BaseProgressDialog mProgressDialog;

        private ApiGenericRequest mApiGenericRequest;
        private Action<bool> mOnTaskResult;
        private Action<object> mOnSuccessAction;
        private Action<string> mOnFailAction;
        private int? mDialogDismissDelay;
    }
}
