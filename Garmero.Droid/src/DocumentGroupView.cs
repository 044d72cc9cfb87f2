/*
 * Builds one card per document of a group, adds them in order to the items layout, and opens the
 * detail activity for a tapped document. SetActivity must be called before any card is tapped,
 * because OpenDocumentDetailActivity starts the activity from that stored reference.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Views.LayoutParams;

namespace Garmero.Droid
{
    public class DocumentGroupView : FrameLayout
    {
        private Activity mActivity;

        public DocumentGroupView(Context context, DocumentsGroupModel documentsGroup) : base(context)
        {
            Inflate(context, Resource.Layout.document_group_view, this);
            this.SetTextViewText(Resource.Id.LabelDocumentTitle, documentsGroup.Title);

            var documentsLayout = FindViewById<LinearLayout>(Resource.Id.LayoutDocumentGroupItems);

            var documents = documentsGroup.CustomerDocuments;
            foreach (var document in documents)
            {
                // The group id and type are written onto each document model, so they travel in
                // the bundle built when the document is opened.
                document.GroupId = documentsGroup.Id;
                document.GroupType = documentsGroup.Type;

                var documentView = new DocumentGroupItemView(context, document);
                documentView.OnClick = () => OpenDocumentDetailActivity(document);
                documentsLayout.AddView(documentView);

                // Every card gets a 1 dp top margin, and only the last card also gets a 16 dp
                // bottom margin; both are deferred through RunAfterLayoutChanged.
                if (documents.IndexOf(document) == documents.Count - 1)
                {
                    documentView.RunAfterLayoutChanged(
                        () => ViewMarginUtils.SetMarginsInPx(documentView.GetCardView(), 0, PixelConvert.DpToPx(1), 0, PixelConvert.DpToPx(16)));
                    continue;
                }

                documentView.RunAfterLayoutChanged(
                    () => ViewMarginUtils.SetMarginsInPx(documentView.GetCardView(), 0, PixelConvert.DpToPx(1), 0, 0));
            }
        }

        public void SetActivity(Activity activity)
        {
            mActivity = activity;
        }

        private void OpenDocumentDetailActivity(DocumentModel documentModel)
        {
            // For a disabled account the tap is ignored and no detail screen opens.
            if (Account.IsDisabled()) return;
            var bundle = BundleUtils.CreateModel(documentModel);
            var intent = new Intent(mActivity, typeof(DocumentGroupDetailActivity));
            intent.PutExtras(bundle);
            // The request code identifies this result in the activity's OnActivityResult.
            mActivity.StartActivityForResult(intent, DocumentGroupDetailActivity.REQUEST_CODE);
        }
    }
}
