/*
 * Provides the Android screen that creates a new customer or edits an existing one. OnCreate reads
 * an optional CustomerModel from the intent, keeps a cloned snapshot of it, binds the views and
 * calls FillFields, which loads the model into the fields with text listeners detached and then
 * attaches them. From then on OnTextChanged, the city selector and the e-mail chip callbacks write
 * each edit back into mCustomerModel and call EnableSave, which sets the save item's visibility by
 * comparing the live model with the snapshot. Saving validates the fields, posts the model through
 * UpdateOrCreate and closes with the returned customer. Back navigation closes through
 * OnCloseActivity, which may first ask for confirmation.
 */
using Android.App;
using Android.Graphics;
using Android.Runtime;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Utils.Views;
using System;
using System.Collections.Generic;

namespace Garmero.Droid.Views.MyCustomers.Customer.Detail.Activities
{
    /// <summary>
    /// The model is both the source of the field values and the target of every edit. AdjustResize
    /// makes the window resize while the soft keyboard is open, so the fields stay reachable.
    /// </summary>
    [Android.App.Activity(Label = "", Icon = "@drawable/icon_garmero", Theme = "@style/MyTheme.NoWindowTranslucentStatus", ScreenOrientation = Android.Content.PM.ScreenOrientation.Unspecified, WindowSoftInputMode = Android.Views.SoftInput.AdjustResize)]
    public class CustomerDetailEditActivity : Garmero.Droid.BaseCompatActivity, OnChipClickListener, OnChipChangeListener, OnChipListChangeListener, OnChipLostFocusListener
    {
        protected override int LayoutResource => Resource.Layout.activity_customer_detail_edit;

        /// <summary>
        /// Working copy that every listener writes into; it is what ValidateFields checks and
        /// UpdateOrCreate posts.
        /// </summary>
        private CustomerModel mCustomerModel;
        /// <summary>
        /// Snapshot cloned in OnCreate before any listener is attached. EnableSave and
        /// OnCloseActivity compare it with mCustomerModel to detect edits.
        /// </summary>
        private CustomerModel mOldCustomerModel;

        /// <summary>
        /// Backing list handed to mEmailChipView. OnChipListChanged reads it to rebuild
        /// AdditionalEmails, skipping chips named ISNULL.
        /// </summary>
        private List<Chip> mEmailChipList;

        private TextView mInformationText;
        private TextView mAddressInformationTitle;

        private EditText mNameText;
        private EditText mEmailText;
        private EditText mCpfCnpjText;
        private EditText mPostalCodeText;
        private EditText mMobilePhoneText;
        private EditText mPhoneText;
        private EditText mAddressText;
        private EditText mAddressNumberText;
        private EditText mAddressComplementText;
        private EditText mAddressProvinceText;

        private ChipView mEmailChipView;
        private LinearLayout mAdditionalEmailLayout;
        private CitySearchView mCitySearchView;
        private Google.Android.Material.TextField.TextInputLayout mPhoneTextInput;
        private CardViewArrowButton mImportFromContactsButton;

        /// <summary>
        /// True when no model arrived in the intent. It picks the toolbar title, the enter and exit
        /// animations, whether the import button is shown and whether save is visible from the
        /// start.
        /// </summary>
        private bool mIsCreate;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // A caller that passed no model, as Start(Activity) does, gets create mode below.
            mCustomerModel = IntentUtils.GetModel<CustomerModel>(Intent);

            if (!ObjectUtils.IsNotNull(mCustomerModel))
            {
                mIsCreate = true;

                // New customers start editable, so OnCloseActivity can still ask before discarding
                // their input.
                mCustomerModel = new CustomerModel()
                {
                    CanEdit = true
                };
            }

            mOldCustomerModel = new CustomerModel();

            // Cloning after the create-mode default keeps CanEdit identical in both copies, so any
            // later difference between them comes from edits.
            ObjectUtils.Clone(mCustomerModel, mOldCustomerModel);

            if (mIsCreate)
            {
                // Create mode slides in from the bottom and later closes with CloseActivityToDown.
                // Edit mode slides in from the right and closes with CloseActivityToRight.
                OverridePendingTransition(Resource.Animation.enter_bottom_to_up, Resource.Animation.enter_bottom_to_up);
                SetToolbarTitle(Resource.String.activity_customer_detail_edit_create);
            }
            else
            {
                OverridePendingTransition(Resource.Animation.enter_from_right, Resource.Animation.enter_from_right);
                SetToolbarTitle(Resource.String.activity_customer_detail_edit_edit);
            }

            mInformationText = View.FindViewById<TextView>(Resource.Id.activity_customer_detail_edit_text_information);
            mAddressInformationTitle = View.FindViewById<TextView>(Resource.Id.activity_customer_detail_edit_text_address_information_title);

            mNameText = View.FindViewById<EditText>(Resource.Id.activity_customer_detail_edit_edittext_name);
            mEmailText = View.FindViewById<EditText>(Resource.Id.activity_customer_detail_edit_edittext_email);
            mCpfCnpjText = View.FindViewById<EditText>(Resource.Id.activity_customer_detail_edit_edittext_cpf_cnpj);
            mPostalCodeText = View.FindViewById<EditText>(Resource.Id.activity_customer_detail_edit_edittext_postal_code);
            mMobilePhoneText = View.FindViewById<EditText>(Resource.Id.activity_customer_detail_edit_edittext_mobile_phone);
            mPhoneText = View.FindViewById<EditText>(Resource.Id.activity_customer_detail_edit_edittext_phone);
            mAddressText = View.FindViewById<EditText>(Resource.Id.activity_customer_detail_edit_edittext_address);
            mAddressNumberText = View.FindViewById<EditText>(Resource.Id.activity_customer_detail_edit_edittext_address_number);
            mAddressComplementText = View.FindViewById<EditText>(Resource.Id.activity_customer_detail_edit_edittext_address_complement);
            mAddressProvinceText = View.FindViewById<EditText>(Resource.Id.activity_customer_detail_edit_edittext_address_province);
            mEmailChipView = View.FindViewById<ChipView>(Resource.Id.activity_customer_detail_edit_emailchipview);
            mAdditionalEmailLayout = View.FindViewById<LinearLayout>(Resource.Id.activity_customer_detail_edit_additional_email_layout);
            mCitySearchView = View.FindViewById<CitySearchView>(Resource.Id.activity_customer_detail_edit_city_search_view);

            mInformationText.SetVisible(false);
            mAddressInformationTitle.SetVisible(false);

            mImportFromContactsButton = View.FindViewById<CardViewArrowButton>(Resource.Id.activity_customer_detail_edit_button_import_from_contacts);
            mImportFromContactsButton.SetIcon(DrawableUtils.GetDrawable(Resource.Drawable.ic_contacts_new, ColorUtils.BLACK_54));
            // Contact import is offered only when creating. Its result comes back through
            // OnActivityResult.
            mImportFromContactsButton.SetVisible(mIsCreate);
            mImportFromContactsButton.OnClick(() =>
            {
                AndroidContactImportActivity.Start(this, null, null);
            });

            mPhoneTextInput = View.FindViewById<Google.Android.Material.TextField.TextInputLayout>(Resource.Id.activity_customer_detail_edit_textinputlayout_phone);
            mPhoneTextInput.SetVisible(true);
            mAdditionalEmailLayout.SetVisible(true);

            // The list must exist before FillFields adds the stored additional e-mails to it.
            mEmailChipList = new List<Chip>();
            EditTextUtils.AddObligatoryMessageToHint(mNameText);
            // Runs last, after every view reference is assigned, because it reads and subscribes
            // to all of them.
            FillFields();

        }

        private void FillFields()
        {
            // Detaching first keeps the assignments below from running OnTextChanged. Otherwise
            // loading would re-mask text, call EnableSave and could start a postal-code lookup.
            RemoveTextChangedListener();
            mNameText.Text = mCustomerModel.Name;
            mEmailText.Text = mCustomerModel.Email;
            // Stored values are unmasked here. The one-argument Mask overloads format them for
            // display, while OnTextChanged uses the overloads that take the edit's before and
            // after counts.
            mCpfCnpjText.Text = CpfCnpjMaskViewModel.Mask(mCustomerModel.CpfCnpj);
            mPostalCodeText.Text = PostalCodeMaskViewModel.Mask(mCustomerModel.PostalCode);
            mMobilePhoneText.Text = PhoneMaskViewModel.Mask(mCustomerModel.MobilePhone);
            mPhoneText.Text = PhoneMaskViewModel.Mask(mCustomerModel.Phone);
            mAddressText.Text = mCustomerModel.Address;
            mAddressNumberText.Text = mCustomerModel.AddressNumber;
            mAddressComplementText.Text = mCustomerModel.Complement;
            mAddressProvinceText.Text = mCustomerModel.Province;
            mCitySearchView.SetSelectedCity(mCustomerModel.City);

            // CustomerService decides per field whether e-mail and the two phones may be edited
            // for this customer.
            mEmailText.Enabled = CustomerService.CanEditEmail(mCustomerModel);
            mMobilePhoneText.Enabled = CustomerService.CanEditMobilePhone(mCustomerModel);
            mPhoneText.Enabled = CustomerService.CanEditPhone(mCustomerModel);

            // The city view is not one of the listened EditTexts, so its selection is copied into
            // the model here. City holds the city id as text, and State comes from the chosen
            // city.
            mCitySearchView.OnCitySelected += delegate (CityModel city)
            {
                mCustomerModel.City = city.Id.ToString();
                mCustomerModel.State = city.State;
                EnableSave();
            };

            // Pressing the Go action on the number field moves focus to the province field.
            mAddressNumberText.EditorAction += (sender, e) =>
            {
                if (e.ActionId == Android.Views.InputMethods.ImeAction.Go)
                {
                    mAddressProvinceText.RequestFocus();
                }
            };

            // AdditionalEmails is stored comma-separated; for example, a,b becomes two chips. A
            // null or empty value adds none.
            if (!string.IsNullOrEmpty(mCustomerModel.AdditionalEmails))
            {
                string[] emailList = mCustomerModel.AdditionalEmails.Split(',');

                foreach (string email in emailList)
                {
                    mEmailChipList.Add(new Chip(email, ""));
                }
            }

            // The chip view gets this list, and this activity handles its clicks, edits, list
            // changes and lost focus.
            mEmailChipView.SetChipList(mEmailChipList);
            mEmailChipView.SetOnChipClickListener(this);
            mEmailChipView.SetOnChipChangeListener(this);
            mEmailChipView.SetOnChipListChangeListener(this);
            mEmailChipView.SetOnChipLostFocusListener(this);

            // Reattached only after every field is filled, so loading never counts as an edit.
            AddTextChangedListener();
        }

        /// <summary>
        /// Checks fields in a fixed order and stops at the first failure, so at most one field is
        /// reported per call. Name uses ValidateField's default rule. The other fields run a
        /// validator on the model value, not on the displayed text.
        /// </summary>
        public bool ValidateFields()
        {
            if (!EditTextUtils.ValidateField(mNameText))
            {
                return false;
            }

            if (!EditTextUtils.ValidateField(mCpfCnpjText, () => CpfCnpjValidator.Validate(mCustomerModel.CpfCnpj)))
            {
                return false;
            }

            if (!EditTextUtils.ValidateField(mEmailText, () => EmailValidator.Validate(mCustomerModel.Email)))
            {
                return false;
            }

            if (!EditTextUtils.ValidateField(mMobilePhoneText, () => MobilePhoneValidator.Validate(mCustomerModel.MobilePhone)))
            {
                return false;
            }

            if (!EditTextUtils.ValidateField(mPostalCodeText, () => PostalCodeValidator.Validate(mCustomerModel.PostalCode)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Single TextChanged handler for all ten EditTexts. It identifies the field by comparing
        /// sender and copies the text into the matching model property. It is async so that a
        /// postal-code lookup can be awaited inside the event.
        /// </summary>
        public async void OnTextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (sender == mNameText)
            {
                mCustomerModel.Name = mNameText.Text;
            }

            if (sender == mEmailText)
            {
                mCustomerModel.Email = mEmailText.Text;
            }

            if (sender == mAddressText)
            {
                mCustomerModel.Address = mAddressText.Text;
            }

            if (sender == mAddressNumberText)
            {
                mCustomerModel.AddressNumber = mAddressNumberText.Text;
            }

            if (sender == mAddressProvinceText)
            {
                mCustomerModel.Province = mAddressProvinceText.Text;
            }

            if (sender == mAddressComplementText)
            {
                mCustomerModel.Complement = mAddressComplementText.Text;
            }

            // Setting Text inside a TextChanged handler raises the event again. The handler is
            // therefore detached around the re-masking and reattached before the caret is moved to
            // the end.
            if (sender == mPostalCodeText)
            {
                mPostalCodeText.TextChanged -= OnTextChanged;
                mPostalCodeText.Text = PostalCodeMaskViewModel.Mask(e.Text.ToString(), e.BeforeCount, e.AfterCount);
                mPostalCodeText.TextChanged += OnTextChanged;
                mPostalCodeText.SetSelection(mPostalCodeText.Text.Length);
                mCustomerModel.PostalCode = mPostalCodeText.Text;

                // Every change that leaves exactly 9 characters starts a lookup. That includes the
                // assignment made by FillFromContact.
                if (mPostalCodeText.Text.Length == 9)
                {
                    GarmeroProgressDialog progressDialog = GarmeroProgressDialog.Create(this);
                    await SearchAddress(mPostalCodeText.Text);
                    // The progress dialog is dismissed through DelayedDismiss with a delay
                    // argument of 1500 once the lookup returns.
                    DialogUtils.DelayedDismiss(progressDialog, 1500);
                }
            }

            // Phones follow the same detach, re-mask, reattach and move-caret sequence. The model
            // keeps the masked text.
            if (sender == mMobilePhoneText)
            {
                mMobilePhoneText.TextChanged -= OnTextChanged;
                mMobilePhoneText.Text = PhoneMaskViewModel.Mask(mMobilePhoneText.Text, e.BeforeCount, e.AfterCount);
                mMobilePhoneText.TextChanged += OnTextChanged;
                mMobilePhoneText.SetSelection(mMobilePhoneText.Text.Length);
                mCustomerModel.MobilePhone = mMobilePhoneText.Text;
            }

            if (sender == mPhoneText)
            {
                mPhoneText.TextChanged -= OnTextChanged;
                mPhoneText.Text = PhoneMaskViewModel.Mask(mPhoneText.Text, e.BeforeCount, e.AfterCount);
                mPhoneText.TextChanged += OnTextChanged;
                mPhoneText.SetSelection(mPhoneText.Text.Length);
                mCustomerModel.Phone = mPhoneText.Text;
            }

            // The model keeps only the digits of the typed text. The display is re-masked as a CPF
            // if those digits pass CpfValidator, and then as a CNPJ if they pass CnpjValidator.
            // Digits that pass neither leave the typed text as it is, and the caret still moves to
            // the end.
            if (sender == mCpfCnpjText)
            {
                mCpfCnpjText.TextChanged -= OnTextChanged;

                mCustomerModel.CpfCnpj = StringUtils.RemoveAllExceptNumbers(mCpfCnpjText.Text);

                if (CpfValidator.Validate(mCustomerModel.CpfCnpj))
                {
                    mCpfCnpjText.Text = CpfCnpjMaskViewModel.MaskCpf(mCustomerModel.CpfCnpj, e.BeforeCount, e.AfterCount);
                }

                if (CnpjValidator.Validate(mCustomerModel.CpfCnpj))
                {
                    mCpfCnpjText.Text = CpfCnpjMaskViewModel.MaskCnpj(mCustomerModel.CpfCnpj, e.BeforeCount, e.AfterCount);
                }

                mCpfCnpjText.SetSelection(mCpfCnpjText.Text.Length);
                mCpfCnpjText.TextChanged += OnTextChanged;
            }

            // Every change, masked or not, ends by refreshing the save item's visibility.
            EnableSave();
        }

        /// <summary>
        /// Looks up an address for a postal code and fills only the parts the response actually
        /// has, so an empty value never wipes what the user typed. Address and province are set on
        /// their EditTexts, which runs OnTextChanged and updates the model. City and state go
        /// straight into the model, since the city view is not listened that way.
        /// </summary>
        public async System.Threading.Tasks.Task SearchAddress(string postalCode)
        {
            var apiRequest = await ApiAddressActions.Get(postalCode);

            PostalCodeSearchResponseModel response = (PostalCodeSearchResponseModel)apiRequest.ResponseGet;

            // Nothing changes when the request fails or when the response does not report success.
            if (apiRequest.ResponseRequest)
            {
                PostalCodeModel responseData = response.PostalCode;

                if (response.Success)
                {
                    if (!string.IsNullOrEmpty(responseData.Address))
                    {
                        mAddressText.Text = response.PostalCode.Address;
                    }

                    if (!string.IsNullOrEmpty(responseData.Province))
                    {
                        mAddressProvinceText.Text = response.PostalCode.Province;
                    }

                    // City and state are copied together, and only when a city id is present.
                    if (!string.IsNullOrEmpty(responseData.CityId))
                    {
                        mCustomerModel.State = response.PostalCode.State;
                        mCustomerModel.City = response.PostalCode.CityId;
                        mCitySearchView.SetSelectedCity(mCustomerModel.City);
                    }
                }
            }
        }

        /// <summary>
        /// Called when the chip input loses focus. Spaces are stripped, and a valid e-mail not yet
        /// in the view is written into the last chip, which is then followed by a fresh ISNULL chip
        /// for the next entry. A duplicate is ignored silently, an invalid address shows a toast,
        /// and empty text does nothing.
        /// </summary>
        public void OnChipLostFocusListener(Android.Widget.EditText editText)
        {
            string email = editText.Text.Replace(" ", "");

            if (!string.IsNullOrEmpty(email))
            {
                if (EmailValidator.Validate(email))
                {
                    if (!mEmailChipView.Exists(email))
                    {
                        mEmailChipView.GetLastChip().SetEmail(email);
                        mEmailChipView.GetLastChip().SetName("NoName");
                        mEmailChipView.Add(new Chip("ISNULL", "ISNULL"));
                    }
                }
                else
                {
                    CustomToast.Create($"O email {email}  é inválido.", Android.Widget.ToastLength.Long);
                }
            }
        }

        /// <summary>
        /// Rebuilds AdditionalEmails from the chip list, leaving out ISNULL chips. With chips a, b
        /// and an ISNULL chip the value becomes a,b. With no filled chips it becomes an empty
        /// string.
        /// </summary>
        public void OnChipListChanged()
        {
            var emailList = new List<string>();

            foreach (Chip chip in mEmailChipList)
            {
                if (chip.GetName() != "ISNULL")
                {
                    emailList.Add(chip.GetEmail());
                }
            }

            mCustomerModel.AdditionalEmails = string.Join(",", emailList);

            EnableSave();
        }

        /// <summary>
        /// Uses the same acceptance rule as OnChipLostFocusListener but reports the outcome. It
        /// returns true after the e-mail is written into the last chip and a new ISNULL chip is
        /// appended. It returns false, with a toast, for a duplicate or for empty or invalid text.
        /// </summary>
        public bool OnChipChanged(Chip chip)
        {
            string email = chip.GetEditText().Replace(" ", "");

            if (!string.IsNullOrEmpty(email) && EmailValidator.Validate(email))
            {
                if (!mEmailChipView.Exists(email))
                {
                    mEmailChipView.GetLastChip().SetEmail(email);
                    mEmailChipView.GetLastChip().SetName("NoName");
                    mEmailChipView.Add(new Chip("ISNULL", "ISNULL"));
                }
                else
                {
                    CustomToast.Create(AndroidString.Get(Resource.String.email_chip_view_info), Android.Widget.ToastLength.Long);
                    return false;
                }
            }
            else
            {
                CustomToast.Create(AndroidString.Get(Resource.String.email_chip_view_error, AndroidString.Get(Resource.String.email_inserted)), Android.Widget.ToastLength.Long);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Clicking a filled chip moves its e-mail back into the input chip. If the input chip is
        /// empty, the clicked chip is removed and its e-mail placed in the input. Otherwise the
        /// pending input text, minus its first character, must be a valid e-mail. If it is, that
        /// text is committed into the last chip, a new ISNULL chip carrying the clicked e-mail is
        /// added, and the clicked chip is removed; if not, a toast is shown. Clicks on ISNULL chips
        /// are ignored.
        /// </summary>
        public void OnChipClick(Chip chip)
        {
            if (chip.GetName() != "ISNULL")
            {
                string email = chip.GetEmail();
                string emailWithWords = chip.GetEditText();

                Chip lastChip = mEmailChipView.GetLastChip();
                string lastChipIText = lastChip.GetEditText();

                if (mEmailChipView.ChipEmailIsEmpty(lastChipIText))
                {
                    mEmailChipView.Remove(chip);
                    lastChip.SetEditText(email);
                }
                else
                {
                    lastChipIText = lastChipIText.Remove(0, 1);

                    if (EmailValidator.Validate(lastChipIText))
                    {
                        lastChip.SetEmail(lastChipIText);
                        lastChip.SetName("NoName");

                        Chip newChip = new Chip("ISNULL", "ISNULL");
                        newChip.SetEditText(chip.GetEmail());
                        mEmailChipView.Add(newChip);

                        mEmailChipView.Remove(chip);
                    }
                    else
                    {
                        CustomToast.Create($"O email {lastChipIText}  é inválido.", Android.Widget.ToastLength.Long);
                    }
                }

                // Refresh runs after either branch, including the invalid-input case.
                mEmailChipView.Refresh();
            }
        }

        /// <summary>
        /// Posts the working model for both create and update and returns the server's
        /// CustomerModel, or null after showing the error message. On success the save item is
        /// hidden before the caller closes the screen. The progress dialog is dismissed on both
        /// paths.
        /// </summary>
        public async System.Threading.Tasks.Task<CustomerModel> UpdateOrCreate()
        {
            GarmeroProgressDialog progressDialog = GarmeroProgressDialog.Create(this);

            var apiRequest = await ApiCustomerActions.Post(mCustomerModel);
            CustomerModel customerModel = null;

            if (apiRequest.ResponseRequest)
            {
                customerModel = (CustomerModel)apiRequest.ResponsePost;

                SaveItem.SetVisible(false);
            }
            else
            {
                CustomToast.Create(apiRequest.ErrorMessage);
            }

            DialogUtils.TryDismiss(progressDialog);

            return customerModel;
        }

        /// <summary>
        /// Runs on back and home navigation. When ObjectUtils.Compare of the snapshot and the
        /// working copy is true and the customer is editable, a confirmation dialog is built whose
        /// confirm button closes without a result. Otherwise the activity closes at once.
        /// </summary>
        public void OnCloseActivity()
        {
            if (ObjectUtils.Compare(mOldCustomerModel, mCustomerModel) && mCustomerModel.CanEdit)
            {
                var dialog = MaterialDialogManager.Create(this, Resource.String.dialog_close_without_save_message, Resource.String.dialog_close_without_save_title);
                dialog.SetPositiveButton(Resource.String.dialog_close_without_save_button_confirm, () =>
                {
                    CloseActivity();
                });
                dialog.SetNegativeButton(AndroidString.Get(Resource.String.dialog_button_negative_close));
            }
            else
            {
                CloseActivity();
            }
        }

        /// <summary>
        /// Closes without a saved customer, so no toast is shown and no update is sent back.
        /// </summary>
        private void CloseActivity()
        {
            CloseActivity(null);
        }

        /// <summary>
        /// When a customer is given, the toast is scheduled through RunAfter with a delay of 100.
        /// In create mode a saved customer marks the caller for update and opens
        /// CustomerDetailViewActivity before this screen closes downward. In edit mode the saved
        /// model goes back in a bundle through SetNecessaryUpdate, and the screen closes to the
        /// right.
        /// </summary>
        private void CloseActivity(CustomerModel customerModel)
        {
            if (ObjectUtils.IsNotNull(customerModel))
            {
                ActionUtils.RunAfter(() =>
                {
                    if (mIsCreate)
                    {
                        CustomToast.Create("Cliente criado com sucesso!");
                    }
                    else
                    {
                        CustomToast.Create(Resource.String.customer_detail_edit_edited);
                    }
                }, 100);
            }

            if (mIsCreate)
            {
                if (customerModel != null)
                {
                    SetNecessaryUpdate();
                    CustomerDetailViewActivity.Start(this, customerModel, false);
                }

                ActivityUtils.CloseActivityToDown(this);
            }
            else
            {
                if (customerModel != null)
                {
                    SetNecessaryUpdate(BundleUtils.CreateModel(customerModel));
                }

                ActivityUtils.CloseActivityToRight(this);
            }
        }

        /// <summary>
        /// Does nothing while either menu item is null. In create mode save is shown after any
        /// change. In edit mode its visibility follows ObjectUtils.Compare of the working copy and
        /// the snapshot.
        /// </summary>
        public void EnableSave()
        {
            if (SaveItem != null && DeleteItem != null)
            {
                if (mIsCreate)
                {
                    SaveItem.SetVisible(true);
                }
                else
                {
                    SaveItem.SetVisible(ObjectUtils.Compare(mCustomerModel, mOldCustomerModel));
                }
            }
        }

        /// <summary>
        /// Create mode shows save from the start; edit mode hides it until EnableSave decides
        /// otherwise.
        /// </summary>
        public override void OnCreateMenu(Android.Views.IMenu item)
        {
            base.OnCreateMenu(item);

            SaveItem?.SetVisible(mIsCreate ? true : false);
        }

        /// <summary>
        /// Saving first writes a cleaned name into the name field. That assignment runs
        /// OnTextChanged, which copies it back into the model before ValidateFields reads it. The
        /// post runs on the UI thread and closes only when a customer comes back, so a failed save
        /// leaves the form open. The save item is reported as handled even when validation fails.
        /// </summary>
        public override bool OnMenuItemSelected(Android.Views.IMenuItem item)
        {
            if (item == SaveItem)
            {
                mNameText.Text = StringUtils.RemoveEmojiAndSymbolFromString(mCustomerModel.Name);

                if (ValidateFields())
                {
                    ViewUtils.RunOnUiThread(async () =>
                    {
                        CustomerModel result = await UpdateOrCreate();

                        if (ObjectUtils.IsNotNull(result))
                        {
                            CloseActivity(result);
                        }
                    });
                }

                return true;
            }
            
            return base.OnMenuItemSelected(item);
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            OnBackPressed();
        }

        /// <summary>
        /// The city search view gets the first chance at back. If it reports the event as handled,
        /// the activity stays open and the keyboard is left as is.
        /// </summary>
        public override void OnBackPressed()
        {
            if (mCitySearchView.OnBackPressedEvent())
            {
                return;
            }

            Keyboard.Hide();
            OnCloseActivity();
        }

        /// <summary>
        /// Subscribes OnTextChanged to all ten EditTexts. It must stay paired with
        /// RemoveTextChangedListener, because subscribing twice would run the handler twice per
        /// edit.
        /// </summary>
        private void AddTextChangedListener()
        {
            mNameText.TextChanged += OnTextChanged;
            mEmailText.TextChanged += OnTextChanged;
            mCpfCnpjText.TextChanged += OnTextChanged;
            mPostalCodeText.TextChanged += OnTextChanged;
            mMobilePhoneText.TextChanged += OnTextChanged;
            mPhoneText.TextChanged += OnTextChanged;
            mAddressText.TextChanged += OnTextChanged;
            mAddressNumberText.TextChanged += OnTextChanged;
            mAddressComplementText.TextChanged += OnTextChanged;
            mAddressProvinceText.TextChanged += OnTextChanged;
        }

        private void RemoveTextChangedListener()
        {
            mNameText.TextChanged -= OnTextChanged;
            mEmailText.TextChanged -= OnTextChanged;
            mCpfCnpjText.TextChanged -= OnTextChanged;
            mPostalCodeText.TextChanged -= OnTextChanged;
            mMobilePhoneText.TextChanged -= OnTextChanged;
            mPhoneText.TextChanged -= OnTextChanged;
            mAddressText.TextChanged -= OnTextChanged;
            mAddressNumberText.TextChanged -= OnTextChanged;
            mAddressComplementText.TextChanged -= OnTextChanged;
            mAddressProvinceText.TextChanged -= OnTextChanged;
        }

        /// <summary>
        /// Replaces the form with a contact picked in the import screen. Fields are cleared, and
        /// city and state reset, so nothing from earlier input remains. Because listeners are
        /// attached, each assignment runs OnTextChanged: phones get masked, and a postal code that
        /// masks to 9 characters starts an address lookup.
        /// </summary>
        private void FillFromContact(ContactModel contactModel)
        {
            mNameText.Text = string.Empty;
            mMobilePhoneText.Text = string.Empty;
            mPhoneText.Text = string.Empty;
            mEmailText.Text = string.Empty;
            mAddressText.Text = string.Empty;
            mAddressProvinceText.Text = string.Empty;
            mPostalCodeText.Text = string.Empty;
            mCitySearchView.GetGarmeroEditText().Text = string.Empty;
            mCustomerModel.State = null;
            mCustomerModel.City = null;

            // The name stays empty when the contact has no full name or when NameIsSameThenNumber
            // is true.
            mNameText.Text = StringUtils.IsNullOrEmpty(contactModel.FullName) || contactModel.NameIsSameThenNumber ? string.Empty : contactModel.FullName;

            if (ObjectUtils.IsNotNull(contactModel.ValidMobilePhone))
            {
                mMobilePhoneText.Text = contactModel.ValidMobilePhone;
            }

            string phone = contactModel.Phone;

            if (!string.IsNullOrEmpty(phone))
            {
                mPhoneText.Text = phone;
            }

            mEmailText.Text = contactModel.ValidEmail;
            // Only the first address with a postal code is used. Without one, the postal field
            // stays empty.
            var validAddress = contactModel.Addresses.Find(x => !string.IsNullOrEmpty(x.PostalCode));
            string postalCode = validAddress?.PostalCode;

            if (!string.IsNullOrEmpty(postalCode))
            {
                mPostalCodeText.Text = postalCode;
            }
        }

        /// <summary>
        /// Base handling runs for every result. Only a successful result for the contact import
        /// request code fills the form.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Android.Content.Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == AndroidContactImportActivity.REQUEST_CODE && resultCode == Result.Ok)
            {
                FillFromContact(IntentUtils.GetModel<ContactModel>(data));
            }
        }

        /// <summary>
        /// An intent without a model opens the screen in create mode. The request code is
        /// CustomerDetailViewActivity's, so the caller receives the result under that code.
        /// </summary>
        internal static void Start(Android.App.Activity activity, CustomerModel mCustomerModel)
        {
            var intent = new Android.Content.Intent(activity, typeof(CustomerDetailEditActivity));

            if (ObjectUtils.IsNotNull(mCustomerModel))
            {
                IntentUtils.PutModel(intent, mCustomerModel);
            }

            activity.StartActivityForResult(intent, CustomerDetailViewActivity.REQUEST_CODE);
        }

        /// <summary>
        /// Overload that always opens the screen in create mode.
        /// </summary>
        internal static void Start(Activity activity)
        {
            Start(activity, null);
        }
    }
}
