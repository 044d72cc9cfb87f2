/*
 * Runs a fixed list of fetch-and-save requests in order and reports overall success or failure on
 * the main thread. Each request keeps its own success flag, so calling ExecuteAsync again reruns
 * only the requests that have not yet succeeded. OnRetrieveSuccessful fires only when every
 * request has succeeded; otherwise OnRetrieveFailed fires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Garmero.Core.Managers
{
    public class InitialDataRetrieverManager
    {
        public Action OnRetrieveFailed;
        public Action OnRetrieveSuccessful;
        private readonly List<RetrieveDataModel> mRequests;

        public InitialDataRetrieverManager()
        {
            mRequests = new List<RetrieveDataModel>
            {
                new RetrieveDataModel(AccountService.FetchAndSaveAccountConfig),
                new RetrieveDataModel(AccountService.FetchAndSaveAccountInfo),
                new RetrieveDataModel(UserService.FetchAndSaveModules),
                new RetrieveDataModel(BankService.FetchAndSaveBanks)
            };
        }

        public async Task ExecuteAsync()
        {
            // Requests are awaited one at a time in list order, and those that already succeeded
            // are skipped.
            foreach (var request in mRequests.Where(request => !request.Success))
            {
                await request.Execute();
            }

            if (mRequests.All(request => request.Success))
                GarmeroMainThread.InvokeOnMainThread(OnRetrieveSuccessful);
            else
                GarmeroMainThread.InvokeOnMainThread(OnRetrieveFailed);
        }

        public void Execute()
        {
            // Runs in the background; results are reported only through the two callbacks.
            Task.Run(ExecuteAsync);
        }
    }

    /// <summary>
    /// Wraps one request delegate and records whether its last run returned true.
    /// </summary>
    class RetrieveDataModel
    {
        public bool Success
        {
            get;
            private set;
        }

        private Func<Task<bool>> Request
        {
            get;
        }

        public RetrieveDataModel(Func<Task<bool>> request)
        {
            Request = request;
        }

        public async Task Execute()
        {
            // If the request throws, the exception propagates and Success keeps its previous
            // value.
            Success = await Request.Invoke();
        }
    }
}
