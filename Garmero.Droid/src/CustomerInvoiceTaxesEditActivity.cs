/*
 * Edits an invoice's tax settings: a retain-ISS checkbox plus the values handled by
 * InvoiceTaxesInputView. The incoming Taxes object is kept as the baseline, and a clone is edited.
 * Both the checkbox and the input view's callback update the clone and show the save item only
 * while it differs from the baseline. Save hands the clone back through SetNecessaryUpdate without
 * further checks.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Services;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class CustomerInvoiceTaxesEditActivity : BaseCompatActivity
    {
        public static int REQUEST_CODE = 444;

        CustomerInvoiceTaxesModel mOriginalTaxesModel;
        CustomerInvoiceTaxesModel mCurrentTaxesModel;

        InvoiceTaxesInputView mInvoiceTaxesInputView;

        protected override int LayoutResource => Resource.Layout.activity_customer_invoice_taxes_edit;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ActivityUtils.OpenFromTheLeft(this);
            SetToolbarTitle(Resource.String.customer_invoice_taxes_edit_title);

            var customerInvoice = Intent.GetModel<CustomerInvoiceModel>();

            mOriginalTaxesModel = customerInvoice.Taxes;
            // A clone, so edits leave the intent's Taxes object untouched as the comparison
            // baseline.
            mCurrentTaxesModel = ReflectionUtils.Clone(mOriginalTaxesModel);

            var retainIssCheckBox = FindViewById<CheckBox>(Resource.Id.activity_customer_invoice_taxes_retain_iss_checkbox);
            retainIssCheckBox.Checked = mOriginalTaxesModel.RetainIss;
            retainIssCheckBox.CheckedChange += (sender, args) =>
            {
                mCurrentTaxesModel.RetainIss = retainIssCheckBox.Checked;
                SaveItem?.SetVisible(mCurrentTaxesModel.HasChanges(mOriginalTaxesModel));
            };
            mInvoiceTaxesInputView = FindViewById<InvoiceTaxesInputView>(Resource.Id.activity_customer_invoice_taxes_layout);
            // The input view supplies a whole new model that replaces the current one, so
            // RetainIss is copied from the checkbox again; otherwise the checkbox choice would be
            // lost.
            mInvoiceTaxesInputView.OnValueChange = (CustomerInvoiceTaxesModel updatedTaxesModel) =>
            {
                mCurrentTaxesModel = updatedTaxesModel;
                mCurrentTaxesModel.RetainIss = retainIssCheckBox.Checked;
                SaveItem?.SetVisible(mCurrentTaxesModel.HasChanges(mOriginalTaxesModel));
            };

            // Called after OnValueChange is assigned, so any callback raised while loading reaches
            // the handler. The invoice value is passed alongside the taxes.
            mInvoiceTaxesInputView.SetInvoiceTaxes(mCurrentTaxesModel, customerInvoice.Value);
        }

        public override bool OnMenuItemSelected(IMenuItem item)
        {
            if (item == SaveItem)
            {
                SetNecessaryUpdate(mCurrentTaxesModel.CreateModel());

                Keyboard.Hide(null);
                ActivityUtils.CloseActivityToRight(this);

                return true;
            }

            return base.OnMenuItemSelected(item);
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();

            OnBackPressed();
        }

        public override void OnBackPressed()
        {
            Keyboard.Hide(null);
            // The save item's visibility serves as the unsaved-changes flag, because both handlers
            // show it only while the clone differs from the baseline.
            if (SaveItem.IsVisible)
            {
               var dialog = MaterialDialogManager.Create(this, Resource.String.dialog_unsaved_title, Resource.String.dialog_unsaved_message);
                dialog.SetPositiveButton(Resource.String.button_quit, () =>
                {
                    ActivityUtils.CloseActivityToRight(this);
                });
                dialog.SetNegativeButton(Resource.String.button_keep_editing);

                return;
            }

            ActivityUtils.CloseActivityToRight(this);
        }

        public static void Start(Activity activity, CustomerInvoiceModel customerInvoiceModel)
        {
            Intent intent = new Intent(activity, typeof(CustomerInvoiceTaxesEditActivity));
            intent.PutModel(customerInvoiceModel);

            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
