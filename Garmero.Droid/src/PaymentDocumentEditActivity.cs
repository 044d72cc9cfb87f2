/*
 * Lets the user review and name payment documents before upload. The list is filled either from
 * local file paths passed as the "urls" extra or from existing models passed as
 * "paymentDocuments". Each document becomes a PaymentDocumentEditItem row in documentsLayout, and
 * those rows are the working state: paymentDocumentItems reads them back on every access. Save
 * checks that there is at least one row, that each name is valid and that no full names repeat,
 * then sends the models as JSON to PaymentDocumentUploadActivity. That screen's result may rebuild
 * the rows and focus one of them. The toolbar check item picks more files, and Finish returns an
 * updateDocuments flag together with the starting intent's extras.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Managers.Medias;
using Garmero.Droid.Utils.Views;
using Newtonsoft.Json;

namespace Garmero.Droid
{
    [Activity(Label = "", Icon = "@drawable/icon_garmero", Theme = "@style/MyTheme.NoWindowTranslucentStatus", ScreenOrientation = ScreenOrientation.Unspecified)]
    public class PaymentDocumentEditActivity : BaseCompatActivity
    {
        /// <summary>
        /// Set only when the activity starts from file paths; OnActivityResult uses its own local
        /// list of the same name.
        /// </summary>
        private List<string> urls;
        /// <summary>
        /// Limit in megabytes, compared with ByteConverter.ToMB(file.Size).
        /// </summary>
        readonly int MAX_FILE_SIZE = 20;
        /// <summary>
        /// Holds the files behind new rows built from paths; closing a new row removes its entry.
        /// </summary>
        private List<JavaFile> files = new List<JavaFile>();
        private LinearLayout documentsLayout;
        private Button saveButton;
        private TextView duplicatedText;
        private Intent returnIntent;
        private ScrollView scrollView;
        private string paymentId;
        /// <summary>
        /// Becomes true only when an existing document's removal callback fires, and CloseActivity
        /// writes it into the result.
        /// </summary>
        private bool isNecessaryUpdate;

        private List<PaymentDocumentModel> paymentDocumentList;
        protected override int LayoutResource => Resource.Layout.payment_document_layout;

        /// <summary>
        /// Rebuilt on every access from the layout's current children, so it always reflects added
        /// and removed rows. It is empty before OnCreate finds the layout.
        /// </summary>
        private List<PaymentDocumentEditItem> paymentDocumentItems => documentsLayout == null ? new List<PaymentDocumentEditItem>() : documentsLayout.ToList<PaymentDocumentEditItem>();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            OverridePendingTransition(Resource.Animation.slide_left_in, Resource.Animation.slide_left_in);
            scrollView = FindViewById<ScrollView>(Resource.Id.container);
            documentsLayout = FindViewById<LinearLayout>(Resource.Id.documentsLayout);
            saveButton = FindViewById<Button>(Resource.Id.saveButton);
            duplicatedText = FindViewById<TextView>(Resource.Id.duplicatedText);
            var urlsJson = Intent.GetStringExtra("urls");
            var paymentDocumentsJson = Intent.GetStringExtra("paymentDocuments");
            paymentId = Intent.GetStringExtra("paymentId");

            SetToolbarTitle(Resource.String.toolbar_add_document);

            // File paths win when both extras are present; with neither, the screen starts with no
            // rows.
            if (urlsJson != null)
            {
                urls = JsonConvert.DeserializeObject<List<string>>(urlsJson);

                BuildDocumentsFromUrl(urls);
            }
            else if (paymentDocumentsJson != null)
            {
                paymentDocumentList = JsonConvert.DeserializeObject<List<PaymentDocumentModel>>(paymentDocumentsJson);

                BuildDocumentsFromModel(paymentDocumentList);

                // Only the model path relabels the button to save, and PickFiles later switches it
                // to next.
                saveButton.SetText(Resource.String.save);
            }

            returnIntent = new Intent();
            // Defaults to true, so a Finish reached without CloseActivity still reports that
            // documents need updating.
            returnIntent.PutExtra("updateDocuments", true);

            saveButton.Click += OnClick;
        }

        private void OnClick(object sender, EventArgs e)
        {
            // Disabled and then re-enabled after 1000 ms, whether or not validation passed, which
            // blocks double launches of the upload screen.
            saveButton.Clickable = false;
            if (ValidateDocuments())
            {
                var paymentDocuments = paymentDocumentItems.Select(arg => arg.PaymentDocument).ToList();

                Intent intent = new Intent(this, typeof(PaymentDocumentUploadActivity));
                intent.PutExtra("paymentDocuments", JsonConvert.SerializeObject(paymentDocuments));
                // Request code 0; OnActivityResult ignores both the request code and the result
                // code.
                StartActivityForResult(intent, 0);
            }
            ViewUtils.EnableClickableAfter(saveButton, 1000);
        }

        public void BuildDocumentsFromModel(List<PaymentDocumentModel> paymentDocumentList)
        {
            foreach (var paymentDocumentModel in paymentDocumentList)
            {
                BuildDocumentItem(paymentDocumentModel);
            }
        }

        public void BuildDocumentsFromUrl(List<string> urls)
        {
            var exceededFiles = new List<JavaFile>();

            foreach (var url in urls)
            {
                var file = new JavaFile(url);

                // A file whose size ToMB reports above 20, say 25, gets no row and is only counted
                // for the warning below.
                if (ByteConverter.ToMB(file.Size) > MAX_FILE_SIZE)
                {
                    exceededFiles.Add(file);
                }
                else
                {
                    PaymentDocumentModel paymentDocumentModel = new PaymentDocumentModel
                    {
                        Name = file.Name,
                        Directory = url,
                        PaymentId = paymentId,
                        IsNew = true
                    };

                    files.Add(file);

                    BuildDocumentItem(paymentDocumentModel, file);
                }
            }

            // The size warning is shown one second later, after the rows have been added.
            ActionUtils.RunAfter(() =>
            {
                // For example, three paths with one oversized file use the first message with the
                // values 1 and 20, while a single oversized path uses the second message with only
                // the limit.
                if (exceededFiles.Count == 1)
                {
                    if (urls.Count > 1)
                    {
                        CustomSnackBar.Create(GetRootLayout(), AndroidString.Format(Resource.String.message_max_file_exceed_1, exceededFiles.Count, MAX_FILE_SIZE), true);
                    }
                    else
                    {
                        CustomSnackBar.Create(GetRootLayout(), AndroidString.Format(Resource.String.message_max_file_exceed_2, MAX_FILE_SIZE), true);
                    }
                }
                else if (exceededFiles.Count > 1)
                {
                    CustomSnackBar.Create(GetRootLayout(), AndroidString.Format(Resource.String.message_max_file_exceed_1, exceededFiles.Count, MAX_FILE_SIZE), true);
                }


            }, 1000);
            
            // Passing false marks duplicate rows but keeps the duplicate banner hidden until the
            // user saves.
            ValidateDuplicates(false);
        }

        public void BuildDocumentItem(PaymentDocumentModel paymentDocumentModel, JavaFile file = null)
        {
            PaymentDocumentEditItem paymentDocumentEditItem = new PaymentDocumentEditItem(this, paymentDocumentModel);

            // Fired by a row once its duplicate state is cleared; it hides the shared banner.
            paymentDocumentEditItem.OnRemoveDuplicates = () => ViewVisibilityUtils.SetVisible(duplicatedText, false);

            paymentDocumentEditItem.OnCloseButton = () =>
            {
                // New rows are simply dropped from the layout. Existing rows go through the item's
                // removal dialog, and only a confirmed removal sets isNecessaryUpdate.
                if (paymentDocumentModel.IsNew)
                {
                    documentsLayout.RemoveView(paymentDocumentEditItem);

                    // file is null for rows built from models, so nothing is removed from the list
                    // in that case.
                    files.Remove(file);
                }
                else
                {
                    paymentDocumentEditItem.OnFileRemoved = () => isNecessaryUpdate = true;

                    paymentDocumentEditItem.RemoveDocumentDialog();
                }
            };

            documentsLayout.AddView(paymentDocumentEditItem);
        }

        public override void OnCreateMenu(IMenu item)
        {
            SaveItem.SetIcon(DrawableUtils.GetDrawable(Resource.Drawable.ic_baseline_check_white, ColorUtils.WHITE));

            SaveItem.SetVisible(true);

            base.OnCreateMenu(item);
        }

        public override bool OnMenuItemSelected(IMenuItem item)
        {
            // The check icon opens the file picker instead of saving; saving is done through
            // saveButton.
            if (item == SaveItem)
            {
                GarmeroMainThread.InvokeOnMainThreadAsync(PickFiles);
            }

            return base.OnMenuItemSelected(item);
        }

        private async Task PickFiles()
        {
            var response = await MediaPickerManager.PickFiles(this, ActionPermission.UPLOAD_DOCUMENTS);

            var updatedUrls = response.Item1;

            // A null first item means the picker returned nothing, so the rows and button text
            // stay unchanged.
            if (updatedUrls != null)
            {
                BuildDocumentsFromUrl(updatedUrls);

                saveButton.SetText(Resource.String.button_next);

                ActionUtils.RunAfter(() =>
                {
                    // Delayed 200 ms so the new rows are laid out before the view scrolls to the
                    // bottom.
                    scrollView.FullScroll(FocusSearchDirection.Down);
                }, 200);
            }
        }

        public bool ValidateDocuments()
        {
            if (paymentDocumentItems.Count == 0)
            {
                CustomToast.Create(Resource.String.message_invalid_empty_document, ToastLength.Long);
                return false;
            }

            // Stops at the first row whose name fails validation; that row handles its own
            // feedback.
            foreach (var item in paymentDocumentItems)
            {
                if (!item.ValidateName())
                {
                    return false;
                }
            }

            // This call passes true, so a duplicate now also shows the banner.
            if (!ValidateDuplicates(true)) return false;

            ViewVisibilityUtils.SetVisible(duplicatedText, false);

            return true;
        }

        public bool ValidateDuplicates(bool withDuplicatedText)
        {
            // Rows are grouped by FullName, so two rows with the same full name count as
            // duplicates even if their paths differ.
            var resultGroupBy = paymentDocumentItems.GroupBy(u => u.PaymentDocument.FullName)
                                .Select(grp => grp.ToList())
                                .ToList();

            foreach (var documentsGroup in resultGroupBy)
            {
                // Only the first duplicate group found is flagged before returning false; other
                // groups are checked on a later call.
                if (documentsGroup.Count > 1)
                {
                    documentsGroup.ForEach(documentEdit =>
                    {
                        documentEdit.SetDuplicated(true);
                        // Each flagged row gets the whole group, including itself, as its
                        // duplicate list.
                        documentEdit.MyDuplicates = documentsGroup;
                    });

                    ViewVisibilityUtils.SetVisible(duplicatedText, withDuplicatedText);

                    return false;
                }
            }

            return true;
        }

        public override void OnBackPressed()
        {
            // CloseActivity writes the real update flag before the base back handling runs.
            this.CloseActivity();

            base.OnBackPressed();
        }

        public override void OnHomeButtonClick()
        {
            // Same close path as the back button, so both exits report isNecessaryUpdate in the
            // same way.
            this.CloseActivity();

            base.OnHomeButtonClick();
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            if (data != null)
            {
                var result = data.GetStringExtra("updatedDocuments");

                if (result != null)
                {
                    var updatedDocuments = JsonConvert.DeserializeObject<List<PaymentDocumentModel>>(result);

                    var urls = updatedDocuments.Where(arg => arg.IsNew).Select(documentItem => documentItem.Directory).ToList();

                    var paymentDocumentModel = updatedDocuments.Where(arg => !arg.IsNew).ToList();

                    // The rows are rebuilt only when the document count changed. A rebuild adds
                    // existing models first and then new documents through the path flow, which
                    // checks sizes and may warn again.
                    if (updatedDocuments.Count != paymentDocumentItems.Count)
                    {
                        documentsLayout.RemoveAllViews();

                        if (paymentDocumentModel.Count > 0)
                        {
                            BuildDocumentsFromModel(paymentDocumentModel);
                        }

                        if (urls.Count > 0)
                        {
                            BuildDocumentsFromUrl(urls);
                        }
                    }

                    var selectedUrl = data.GetStringExtra("selectedUrl");

                    if (!string.IsNullOrEmpty(selectedUrl))
                    {
                        try
                        {
                            // Single throws on zero or several matches, and the empty catch then
                            // skips focusing any row.
                            paymentDocumentItems.Single(arg => arg.PaymentDocument.Directory == selectedUrl).RequestTextFocus();
                        }
                        catch { }
                    }
                }
            }

            base.OnActivityResult(requestCode, resultCode, data);
        }

        public void CloseActivity()
        {
            returnIntent.PutExtra("updateDocuments", isNecessaryUpdate);

            ActivityUtils.CloseActivityToRight(this);
        }

        public override void Finish()
        {
            // Copies every extra from the starting intent into the result, and the result is
            // always reported as Ok.
            returnIntent.PutExtras(Intent.Extras);
            SetResult(Result.Ok, returnIntent);
            base.Finish();
        }
    }
}
