/*
 * Lists the account's document groups and reloads them when the view is created, when the host
 * signals an update, and when the document detail screen returns. Fetch lets only one request run
 * at a time. Its continuation runs on the main thread and is dropped if the fragment is no longer
 * attached. FillGroups then rebuilds the list from scratch.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.SnackBar;

namespace Garmero.Droid
{
    /// <summary>
    /// Documents tab: lists the account's document groups, one DocumentGroupView each. Tapping a
    /// document opens its detail screen; when that screen returns, the list is loaded again.
    /// </summary>
    public class DocumentFragment : BaseFragment
    {
        /// <summary>
        /// Request code DocumentGroupView uses to open the document detail screen.
        /// </summary>
        private const int DOCUMENT_DETAIL_REQUEST_CODE = 57;

        private LinearLayout mDocumentGroupsLayout;
        /// <summary>
        /// True while a request is running; Fetch calls made during that time are dropped, not
        /// queued.
        /// </summary>
        private bool mIsBusy;

        protected override int LayoutResource => Resource.Layout.document_fragment;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            mDocumentGroupsLayout = FindViewById<LinearLayout>(Resource.Id.document_groups);

            Fetch();
        }

        public override void OnUpdateNecessary()
        {
            base.OnUpdateNecessary();
            Fetch();
        }

        public override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Any result code from the detail screen triggers a reload, not only a success.
            if (requestCode == DOCUMENT_DETAIL_REQUEST_CODE)
            {
                Fetch();
            }
        }

        private void Fetch()
        {
            if (mIsBusy)
            {
                return;
            }

            mIsBusy = true;

            GarmeroMainThread.InvokeOnMainThread(async () =>
            {
                ApiGenericRequest apiGenericRequest = await ApiDocumentActions.Get();
                // Cleared before the IsAdded check, so a request that finishes after detaching
                // does not block later fetches.
                mIsBusy = false;

                if (!IsAdded)
                {
                    return;
                }

                // A failed request and a response of an unexpected type both end in the error
                // snackbar.
                if (apiGenericRequest.ResponseRequest && apiGenericRequest.GetResponse(out DocumentGroupsModel documentGroups))
                {
                    FillGroups(documentGroups);
                }
                else
                {
                    GarmeroSnackbar.Show(this, apiGenericRequest);
                }
            });
        }

        private void FillGroups(DocumentGroupsModel documentGroups)
        {
            // Old views are cleared before the null check, so a null group list leaves the layout
            // empty.
            mDocumentGroupsLayout.RemoveAllViews();

            if (documentGroups.CustomerDocumentGroups == null)
            {
                return;
            }

            foreach (var documentsGroup in documentGroups.CustomerDocumentGroups)
            {
                var groupView = new DocumentGroupView(Activity, documentsGroup);
                // Each group view gets the host activity, which it uses to open the detail screen
                // with DOCUMENT_DETAIL_REQUEST_CODE.
                groupView.SetActivity(Activity);
                mDocumentGroupsLayout.AddView(groupView);
            }
        }
    }
}
