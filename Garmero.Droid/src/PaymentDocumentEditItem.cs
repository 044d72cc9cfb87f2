/*
 * Shows one payment document being edited before it is saved. The row has an editable name, an
 * extension label kept just after the typed text, a type spinner, and two radio icons for whether
 * the document is available only after payment. Every edit is written straight into the
 * PaymentDocumentModel passed to the constructor. SetDuplicated and the public MyDuplicates list
 * mark rows that clash. Typing in the name or pressing close clears the mark on each listed
 * duplicate and raises OnRemoveDuplicates. RemoveDocumentDialog deletes the document on the server
 * and detaches the row if that succeeds.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using Garmero.Core;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Color = Android.Graphics.Color;
using Garmero.Droid.Views.LayoutParams;

namespace Garmero.Droid
{
    public class PaymentDocumentEditItem : LinearLayout, View.IOnKeyListener
    {
        private EditText documentText;
        private TextView typeText;
        private TextView titleText;
        private Spinner spinner;
        private View lineView;
        private RadioIcon radioIconAllow;
        private RadioIcon radioIconAllowAfterPayment;

        private FrameLayout closeButton;
        private FrameLayout mainFrameLayout;

        private SpinnerAdapter spinnerAdapter;
        private ImageView closeImage;
        
        public List<PaymentDocumentEditItem> MyDuplicates { get; set; }
        public PaymentDocumentModel PaymentDocument;
        public Action OnCloseButton { get; set; }
        public Action OnRemoveDuplicates { get; set; }
        public Action OnFileRemoved { get; set; }
        public bool IsDuplicated { get; set; }

        public PaymentDocumentEditItem(Context context, PaymentDocumentModel paymentDocument) : base(context)
        {
            // Inflate attaches the layout to this view and returns its root, which is kept only to
            // post the layout-dependent work below.
            var inflate = Inflate(context, Resource.Layout.layout_payment_document_edit_item, this);

            PaymentDocument = paymentDocument;
            documentText = FindViewById<EditText>(Resource.Id.downloadDocumentEditItemDocument);
            typeText = FindViewById<TextView>(Resource.Id.downloadDocumentEditItemType);
            lineView = FindViewById<View>(Resource.Id.downloadDocumentEditItemLine);
            titleText = FindViewById<TextView>(Resource.Id.downloadDocumentEditItemTitle);
            spinner = FindViewById<Spinner>(Resource.Id.downloadDocumentEditItemSpinner);
            closeButton = FindViewById<FrameLayout>(Resource.Id.downloadDocumentEditItemCloseButton);
            mainFrameLayout = FindViewById<FrameLayout>(Resource.Id.mainFrameLayout);
            closeImage = FindViewById<ImageView>(Resource.Id.payment_document_item_close_image);
            
            radioIconAllow = FindViewById<RadioIcon>(
                Resource.Id.payment_document_item_available_to_send_after_receive_allow);
            
            radioIconAllowAfterPayment = FindViewById<RadioIcon>(
                Resource.Id.payment_document_item_available_to_send_after_receive_restrict);
            
            documentText.Text = paymentDocument.NameWithoutExtension;
            documentText.FocusChange += FocusChanged;
            documentText.TextChanged += TextChanged;
            documentText.SetOnKeyListener(this);
            
            typeText.Text = paymentDocument.Extension;
            
            radioIconAllow.OnCheckChanged = OnCheckChanged;
            radioIconAllowAfterPayment.OnCheckChanged = OnCheckChanged;

            mainFrameLayout.SetStroke(1, ColorString.WHITE);
            
            // Post defers this until after a layout pass, when the text widths and heights are
            // measured. The text's right margin is set to the label width, converted from px to
            // dp, so the name does not run under the extension. The label is placed again 200 ms
            // later so that it reflects the layout after the margin change.
            inflate.Post(() =>
            {
                SetMimeTypeTextPosition();

                documentText.SetMarginRightInDp((int)typeText.GetTextWidth().PxToDp());
                
                ActionUtils.RunAfter(SetMimeTypeTextPosition, 200);
            });
            
            var list = EnumUtils.GetListEnumString<PaymentDocumentType>();
            
            // The adapter gets the enum names of PaymentDocumentType together with the prefix
            // "payment_documents_". Positions in the adapter line up with the list built above.
            spinnerAdapter = new SpinnerAdapter(context, spinner, Resource.Layout.layout_spinner_text_view, Resource.Id.spinnerTextView,
                list, true, "payment_documents_");
            
            spinner.Adapter = spinnerAdapter;
            // Each spinner selection writes the matching adapter item into the model's Type, so
            // the model always holds the current choice.
            spinner.ItemSelected += (sender, e) =>
            {
                paymentDocument.Type = spinnerAdapter[e.Position];
            };

            // An existing type is preselected. Otherwise the first enum entry is selected and also
            // written to the model, so Type is not left empty after construction.
            if (!string.IsNullOrEmpty(paymentDocument.Type))
            {
                spinner.SetSelection(spinnerAdapter.GetPosition(paymentDocument.Type));
            }
            else
            {
                spinner.SetSelection(0);
                paymentDocument.Type = list.First();
            }

            // The model's flag decides which of the two radio icons starts checked.
            if (paymentDocument.AvailableAfterPayment)
                radioIconAllowAfterPayment.SetChecked(true);
            else
                radioIconAllow.SetChecked(true);
            
            // The close callback runs first, then any duplicate marks this row holds are cleared.
            closeButton.Click += (sender, e) =>
            {
                OnCloseButton?.Invoke();
                RemoveDuplicates();
            };

            // Documents that already exist on the server show a trash-can icon instead of the
            // layout's default close image.
            if (!paymentDocument.IsNew)
            {
                closeImage.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.ic_trash_can_24dp, ColorUtils.BLACK_54));
            }
            
        }

        /// <summary>
        /// Only the radio icon that becomes checked updates the model. The uncheck event of the
        /// other icon is ignored, so one switch writes the flag exactly once.
        /// </summary>
        private void OnCheckChanged(RadioIcon radioIcon, bool _checked)
        {
            if (_checked)
            {
                if (radioIcon == radioIconAllow)
                    PaymentDocument.AvailableAfterPayment = false;
                
                if (radioIcon == radioIconAllowAfterPayment)
                    PaymentDocument.AvailableAfterPayment = true;
            }
        }

        /// <summary>
        /// Runs on every text change. It copies the name into the model, moves the extension label
        /// to follow the new text end, and clears duplicate marks because the name may no longer
        /// clash.
        /// </summary>
        private void TextChanged(object sender, TextChangedEventArgs e)
        {
            PaymentDocument.NameWithoutExtension = documentText.Text;
            SetMimeTypeTextPosition();
            RemoveDuplicates();
        }

        private void FocusChanged(object sender, FocusChangeEventArgs e)
        {
            // While the row is marked as a duplicate, focus changes leave the warning colours in
            // place. Only unmarked rows switch between the primary (focused) and grey (unfocused)
            // styles.
            if (!IsDuplicated)
            {
                if (e.HasFocus)
                {
                    lineView.SetBackgroundColor(ColorUtils.PRIMARY);
                    titleText.SetTextColor(ColorUtils.PRIMARY);
                    
                }
                else
                {
                    lineView.SetBackgroundColor(ColorUtils.BLACK_54);
                    titleText.SetTextColor(ColorUtils.BLACK_54);
                }
            }

            SetMimeTypeTextPosition();
        }

        /// <summary>
        /// Places the extension label after the end of the text's last line. The top margin is the
        /// text height minus one line's height. For example, Height 120 with 3 lines gives 120 - 40
        /// = 80, the top of the third line. The LineCount check avoids dividing by zero before the
        /// text is laid out.
        /// </summary>
        private void SetMimeTypeTextPosition()
        {
            var lineWidth = documentText.GetLineWidth(documentText.LineCount);

            var topMargin = 0;
            
            if (documentText.LineCount > 0)
                topMargin = documentText.Height - documentText.Height / documentText.LineCount;
            
            typeText.SetMarginsInPx(lineWidth, topMargin, 0, 0);
        }

        public bool OnKey(View v, Keycode keyCode, KeyEvent e)
        {
            // Enter is consumed so no newline can be typed into the name. All other keys return
            // false and reach the EditText normally.
            if (e.KeyCode == Keycode.Enter)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks the model's Name rather than NameWithoutExtension. When it is empty, a hint toast
        /// is shown and focus returns to the field so the user can type a name.
        /// </summary>
        public bool ValidateName()
        {
            if (string.IsNullOrEmpty(PaymentDocument.Name))
            {
                CustomToast.Create(Resource.String.payment_document_item_name_hint);
                documentText.RequestFocus();
                return false;
            }
            return true;
        }

        public void SetDuplicated(bool duplicated)
        {
            IsDuplicated = duplicated;
            
            // A marked row gets the warning colour on its line, its title and its frame stroke.
            // Unmarking restores the primary colours and the white stroke whatever the current
            // focus is.
            if (duplicated)
            {
                lineView.SetBackgroundColor(ColorUtils.WARNING);
                titleText.SetTextColor(ColorUtils.WARNING);
                mainFrameLayout.SetStroke(1, ColorString.WARNING);
            }
            else
            {
                lineView.SetBackgroundColor(ColorUtils.PRIMARY);
                titleText.SetTextColor(ColorUtils.PRIMARY);
                mainFrameLayout.SetStroke(1, ColorString.WHITE);
            }
        }

        public void RemoveDuplicates()
        {
            // Does nothing unless this row is marked and holds a duplicate list. Each listed row
            // loses its mark and its own list, then OnRemoveDuplicates is raised once.
            if (IsDuplicated && MyDuplicates != null)
            {
                foreach (var duplicate in MyDuplicates)
                {
                    duplicate.SetDuplicated(false);
                    duplicate.MyDuplicates = null;
                }

                OnRemoveDuplicates?.Invoke();
            }
        }

        public void RequestTextFocus()
        {
            documentText.RequestFocus();
            // Moves the caret to the end of the existing name after focusing.
            documentText.SetSelection(documentText.Text.Length);
        }

        public void RemoveDocumentDialog()
        {
            var dialog = MaterialDialogManager.Create(Context, Resource.String.remove_document, Resource.String.remove_document_text);
            // On confirm, the server delete runs by Id behind a progress dialog. On success the
            // row detaches itself, shows a toast and raises OnFileRemoved. On failure the server's
            // error message is shown. The progress dialog is dismissed on both paths.
            dialog.SetPositiveButton(Resource.String.remove, async (object sender, EventArgs e) =>
            {
                var progressDialog = GarmeroProgressDialog.Create(Context, Resource.String.loading_remove_payment_document);
                var apiGenericRequest = await ApiPaymentDocumentActions.Remove(PaymentDocument.Id);
                if (apiGenericRequest.ResponseRequest)
                {
                    ViewUtils.DetachFromParent(this);
                    CustomToast.Create(Resource.String.removed_document, ToastLength.Long);
                
                    OnFileRemoved?.Invoke();
                }
                else
                {
                    CustomToast.Create(apiGenericRequest.ErrorMessage, ToastLength.Long);
                }
                progressDialog.TryDismiss();
            });
            dialog.SetNegativeButton(Resource.String.cancel);
            dialog.SetNegativeButtonTextColor(ColorUtils.BLACK_87);
        }
    }
}
