/*
 * Creates or edits one customer invoice service, a model passed in the intent, and saves it
 * through CustomerInvoiceServiceHelper. OnCreate reads the model and a flag, binds the views, and
 * then calls FillFields. FillFields shows the values and records a baseline model. The text and
 * switch handlers write each edit straight into the working model and call EnableSave. EnableSave
 * shows Save while creating, or when the working model differs from the baseline. A successful
 * save replaces the model, refills the form to reset the baseline, and leaves create mode.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.Widget;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views;

using Android.Text;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class CustomerInvoiceServiceDetailActivity : BaseCompatActivity
    {
        /// <summary>
        /// Start passes this code to StartActivityForResult, so the calling activity can recognise
        /// results from this screen.
        /// </summary>
        public const int REQUEST_CODE = 874;

        /// <summary>
        /// mInvoiceServiceModel is the working model that every handler edits, and
        /// mOldInvoiceServiceModel is the baseline that FillFields fills so EnableSave can detect
        /// changes.
        /// </summary>
        private CustomerInvoiceServiceModel mInvoiceServiceModel;
        private CustomerInvoiceServiceModel mOldInvoiceServiceModel;

        /// <summary>
        /// When true, the municipal service is chosen through InvoiceServicePickerActivity and must
        /// have an external id. When false, the code is typed by hand. FillFields and
        /// ValidateFields both branch on this flag.
        /// </summary>
        private bool mIsMunicipalServiceCodeEnabled;

        private CardViewArrowButton mPickServiceCardButton;
        private TextView mPickedServiceText;
        private EditText mMunicipalServiceCodeText;
        private EditText mIssText;
        private EditText mServiceDescriptionText;
        private ImageView mIssHelpImage;
        private SwitchCompat mDefaultServiceSwitch;

        /// <summary>
        /// True while the model has no Id. In this mode Save stays visible without any change, and
        /// back closes downward. It is cleared after the first successful save.
        /// </summary>
        private bool mIsCreate;

        protected override int LayoutResource => Resource.Layout.CustomerInvoiceServiceDetailActivity;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            mInvoiceServiceModel = IntentUtils.GetModel<CustomerInvoiceServiceModel>(Intent);
            mIsMunicipalServiceCodeEnabled = Intent.GetBooleanExtra("isMunicipalServiceCodeEnabled", false);

            // A null or empty Id means the record has not been stored yet, so the screen works in
            // create mode.
            mIsCreate = StringUtils.IsNullOrEmpty(mInvoiceServiceModel.Id);

            if (mIsCreate)
            {
                OverridePendingTransition(Resource.Animation.right_left_creation_animaton, Resource.Animation.right_left_creation_animaton);
                SetToolbarTitle(Resource.String.customer_invoice_service_add_service);
            }
            else
            {
                OverridePendingTransition(Resource.Animation.static_animation, Resource.Animation.static_animation);
                SetToolbarTitle(Resource.String.customer_invoice_service_title);
            }

            mPickServiceCardButton = FindViewById<CardViewArrowButton>(Resource.Id.customer_invoice_service_detail_service_button);
            mPickedServiceText = FindViewById<TextView>(Resource.Id.customer_invoice_service_detail_service_text);
            mMunicipalServiceCodeText = FindViewById<EditText>(Resource.Id.customer_invoice_service_detail_spn_text);
            mIssText = FindViewById<EditText>(Resource.Id.customer_invoice_service_detail_iss_text);
            mServiceDescriptionText = FindViewById<EditText>(Resource.Id.customer_invoice_service_detail_description_text);
            mIssHelpImage = FindViewById<ImageView>(Resource.Id.customer_invoice_service_detail_iss_help_image);
            mDefaultServiceSwitch = FindViewById<SwitchCompat>(Resource.Id.customer_invoice_service_default_switch);

            // All three edit texts share one handler, which decides by sender which model property
            // to update.
            mMunicipalServiceCodeText.TextChanged += TextChanged;
            mIssText.TextChanged += TextChanged;
            mServiceDescriptionText.TextChanged += TextChanged;

            mDefaultServiceSwitch.CheckedChange += CheckedChange;

            mIssHelpImage.Click += delegate
            {
                // The help text embeds the current IssTax, formatted with two decimal places, as
                // it is when the image is tapped.
                MaterialDialogManager.Create(this, Resource.String.customer_invoice_iss_title, AndroidString.Get(Resource.String.customer_invoice_iss_description, mInvoiceServiceModel.IssTax.FormatPercentage(decimalPlaces: 2))).SetPositiveButton(Resource.String.OK);
            };

            // The picked service comes back in OnActivityResult under
            // InvoiceServicePickerActivity.REQUEST_CODE.
            mPickServiceCardButton.OnClick(() => InvoiceServicePickerActivity.Start(this, false));

            FillFields();
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Cancelled or failed results leave the form as it is.
            if (resultCode != Result.Ok) return;

            if (requestCode == InvoiceServicePickerActivity.REQUEST_CODE)
            {
                var picked = IntentUtils.GetModel<GenericInvoiceServiceModel>(data);

                // Assigning mIssText.Text raises TextChanged, which parses the text back into
                // IssTax. The description and external id have no edit field of their own, so they
                // are written to the model directly.
                mIssText.Text = picked.IssTax.FormatPercentage(decimalPlaces: 2);
                mInvoiceServiceModel.MunicipalServiceDescription = picked.MunicipalServiceDescription;
                mPickedServiceText.Text = picked.MunicipalServiceDescription;
                mInvoiceServiceModel.MunicipalServiceExternalId = picked.MunicipalServiceExternalId;
                mPickServiceCardButton.SetText(Resource.String.customer_invoice_service_search_service);
            }
        }

        private void CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // Only the default-service switch is attached, but the sender check keeps the handler
            // correct if more switches share it.
            if (sender == mDefaultServiceSwitch)
            {
                mInvoiceServiceModel.IsDefaultService = e.IsChecked;
            }

            EnableSave();
        }

        private void TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (sender == mMunicipalServiceCodeText)
            {
                // Every keystroke copies the full field text into the model, so the model always
                // matches the visible form.
                mInvoiceServiceModel.MunicipalServiceCode = mMunicipalServiceCodeText.Text;
            }
            else if (sender == mIssText)
            {
                // The handler itself is passed to ApplyPercentageMask, and the masked text is then
                // parsed with ToDecimal into IssTax.
                mIssText.ApplyPercentageMask(TextChanged);
                mInvoiceServiceModel.IssTax = mIssText.Text.ToDecimal();
            }
            else if (sender == mServiceDescriptionText)
            {
                mInvoiceServiceModel.ServiceName = mServiceDescriptionText.Text;
            }
            EnableSave();
        }

        private void FillFields()
        {
            // FillFields runs both on open and after each save, so the baseline always reflects
            // the last loaded or saved state.
            mOldInvoiceServiceModel = new CustomerInvoiceServiceModel();
            ObjectUtils.Clone(mInvoiceServiceModel, mOldInvoiceServiceModel);

            if (mIsMunicipalServiceCodeEnabled)
            {
                ViewVisibilityUtils.SetVisible(mIssHelpImage, true);
                // Only one of the two inputs is shown: the typed code field or the picker card.
                // Which one depends on the flag read in OnCreate.
                ViewVisibilityUtils.SetParentVisible(mMunicipalServiceCodeText, false);
                ViewVisibilityUtils.SetParentVisible(mPickServiceCardButton, true);

                // Without a description, the card shows the "no service searched" text with the
                // select label. Otherwise it shows the stored description with the search label.
                if (string.IsNullOrEmpty(mInvoiceServiceModel.MunicipalServiceDescription))
                {
                    mPickedServiceText.Text = AndroidString.Get(Resource.String.customer_invoice_service_no_service_searched);
                    mPickServiceCardButton.SetText(Resource.String.customer_invoice_service_select_service);
                }
                else
                {
                    mPickedServiceText.Text = mInvoiceServiceModel.MunicipalServiceDescription;
                    mPickServiceCardButton.SetText(Resource.String.customer_invoice_service_search_service);
                }
            }
            else
            {
                ViewVisibilityUtils.SetParentVisible(mPickServiceCardButton, false);
                ViewVisibilityUtils.SetVisible(mIssHelpImage, false);
                ViewVisibilityUtils.SetParentVisible(mMunicipalServiceCodeText, true);
                mMunicipalServiceCodeText.Text = mInvoiceServiceModel.MunicipalServiceCode;
            }

            // These assignments raise TextChanged and CheckedChange, which write the same values
            // back into the model and call EnableSave.
            mIssText.Text = mInvoiceServiceModel.IssTax.FormatPercentage(decimalPlaces: 2);
            mServiceDescriptionText.Text = mInvoiceServiceModel.ServiceName;
            mDefaultServiceSwitch.Checked = mInvoiceServiceModel.IsDefaultService;
            // DeleteItem may still be null if the menu has not been created; OnCreateMenu applies
            // the same visibility once it exists.
            DeleteItem?.SetVisible(mInvoiceServiceModel.CanDelete);
        }

        private void EnableSave()
        {
            // For example, when editing a service named "A" and changing it to "B", HasChanges
            // differs from the baseline and Save appears. In create mode Save shows regardless.
            SaveItem?.SetVisible(mIsCreate || ObjectUtils.HasChanges(mInvoiceServiceModel, mOldInvoiceServiceModel));
        }

        public override void OnCreateMenu(IMenu item)
        {
            DeleteItem?.SetVisible(mInvoiceServiceModel.CanDelete);
            // On first menu creation Save is shown only for a new service. In edit mode it appears
            // only after an edit through EnableSave.
            SaveItem?.SetVisible(mIsCreate);
            base.OnCreateMenu(item);
        }

        public override bool OnMenuItemSelected(IMenuItem item)
        {
            // If validation fails, control falls through to the delete check and then to the base
            // class, which receives the Save item.
            if (item == SaveItem && ValidateFields())
            {
                Save();
                return true;
            }
            if (item == DeleteItem)
            {
                // After a delete, the caller is told to reload through SetNecessaryUpdate, and the
                // screen closes.
                CustomerInvoiceServiceHelper.Delete(mInvoiceServiceModel, this, delegate
                {
                    SetNecessaryUpdate();
                    OnBackPressed();
                });
                return true;
            }
            return base.OnMenuItemSelected(item);
        }

        private void Save()
        {
            // Order matters inside the callback. The model is replaced and refilled first, so the
            // baseline matches the saved data. mIsCreate is read to pick the message before it is
            // cleared. Save is hidden last, because the refill ran EnableSave while mIsCreate
            // could still be true.
            CustomerInvoiceServiceHelper.Update(mInvoiceServiceModel, this, delegate (CustomerInvoiceServiceModel updatedService)
            {
                SetNecessaryUpdate();
                mInvoiceServiceModel = updatedService;
                FillFields();

                var snackbar = Components.SnackBar.GarmeroSnackbar.Build(this);

                if (mIsCreate)
                {
                    mIsCreate = false;
                    snackbar.WithText(Resource.String.customer_invoice_service_add_success).WithActionText(Resource.String.ok);
                }
                else
                {
                    snackbar.WithText(Resource.String.customer_invoice_service_save_success).WithActionText(Resource.String.ok);
                }
                SaveItem?.SetVisible(false);
                snackbar.Show();
            });
        }

        /// <summary>
        /// Checks run in form order and stop at the first invalid field, returning false so Save
        /// does nothing.
        /// </summary>
        private bool ValidateFields()
        {
            if (mIsMunicipalServiceCodeEnabled)
            {
                if (StringUtils.IsNullOrEmpty(mInvoiceServiceModel.MunicipalServiceExternalId))
                {
                    ViewUtils.ForceFocusOnScrollView(mPickServiceCardButton);
                    Components.SnackBar.GarmeroSnackbar.Build(this).WithText("É necessário selecionar o código de serviço municipal!").WithActionText(Resource.String.OK).Show();
                    return false;
                }
            }
            else if (EditTextUtils.IsInvalid(mMunicipalServiceCodeText, this, (text) => !StringUtils.IsNullOrEmpty(text)))
            {
                return false;
            }

            // The limit is checked on the parsed model value IssTax, not the raw text, and the
            // error message shows Global.MaxIssTax as a percentage.
            if (EditTextUtils.IsInvalid(mIssText, this, (text) => mInvoiceServiceModel.IssTax <= Global.MaxIssTax, true, "O valor máximo da alíquota de ISS é " + Global.MaxIssTax.FormatPercentage(2)))
            {
                return false;
            }

            if (EditTextUtils.IsInvalid(mServiceDescriptionText, this, (text) => !StringUtils.IsNullOrEmpty(text)))
            {
                return false;
            }
            return true;
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            OnBackPressed();
        }

        /// <summary>
        /// The exit animation is set before base.OnBackPressed finishes the activity: downward for
        /// a new service, to the right otherwise.
        /// </summary>
        public override void OnBackPressed()
        {
            if (mIsCreate)
            {
                ActivityUtils.CloseActivityToDown(this);
            }
            else
            {
                ActivityUtils.CloseActivityToRight(this);
            }
            base.OnBackPressed();
        }

        public static void Start(Activity activity, CustomerInvoiceServiceModel customerInvoiceServiceModel, bool isMunicipalServiceCodeEnabled)
        {
            var intent = new Intent(activity, typeof(CustomerInvoiceServiceDetailActivity));
            intent.PutExtra("isMunicipalServiceCodeEnabled", isMunicipalServiceCodeEnabled);
            // A null model is replaced by an empty one, so the screen opens in create mode.
            IntentUtils.PutModel(intent, customerInvoiceServiceModel ?? new CustomerInvoiceServiceModel());
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
