/*
 * Lets the user view, create, edit or remove one bank account, working on a BankAccountInfoModel
 * that arrives as JSON in the launching intent. RetrieveFields copies the model into the views and
 * clones it into a snapshot. Text, spinner and radio handlers then write edits back into the
 * working model, and EnableSave compares model and snapshot to choose whether Save or Remove shows
 * in the menu. Save and Delete call the bank account API and hand any critical action to an
 * authorization manager. They then either reload the model from the server or close, flagging the
 * caller to update.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Core.Models.AccountConfiguration.Information.BankAccount;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.AccountConfiguration.Information.BankAccount.Managers;
using Newtonsoft.Json;

namespace Garmero.Droid.Views.AccountConfiguration.Information.BankAccount.Activities
{
    [Activity(Label = "", Icon = "@drawable/icon_garmero", ScreenOrientation = Android.Content.PM.ScreenOrientation.Unspecified, Theme = "@style/MyTheme.NoWindowTranslucentStatus", WindowSoftInputMode = SoftInput.AdjustResize | SoftInput.StateHidden)]
    public class InformationBankDetailActivity : BaseCompatActivity
    {
        /// <summary>
        /// Request code used by Start when launching this activity for a result.
        /// </summary>
        public const int REQUEST_CODE = 514;

        /// <summary>
        /// Optional main account passed by the caller; it is only used to decide whether the
        /// transfer-days warning appears when the account type changes.
        /// </summary>
        BankAccountInfoModel mMainBankAccountInfo;
        /// <summary>
        /// Working model that every handler edits and that Save posts.
        /// </summary>
        BankAccountInfoModel mBankAccountInfo;
        /// <summary>
        /// Snapshot cloned in RetrieveFields and compared against the working model to detect
        /// unsaved changes. It is also the source for restoring the phone when the holder option is
        /// chosen.
        /// </summary>
        BankAccountInfoModel mBankAccountInfoOld;

        EditText agencyText;
        EditText agencyDigitText;
        EditText accountText;
        EditText accountDigitText;

        EditText accountNameText;

        RadioButton radioButtonHolder;
        RadioButton radioButtonThird;

        GarmeroSpinner mBankSpinner;

        Spinner accountTypeSpinner;
        SpinnerAdapter accountTypeAdapter;

        EditText holderCpfCnpjText;
        EditText holderMobilePhoneText;
        EditText holderNameText;
        EditText holderEmailText;

        LinearLayout holderLayout;
        LinearLayout sentToLayout;

        /// <summary>
        /// Fields that share the focus-underline handler and the TextChanged handler, which
        /// RetrieveFields detaches and reattaches as a group.
        /// </summary>
        List<EditText> editTexts;

        CardInformationView mCardInformationView;
        Garmero.Droid.Components.TextViews.GarmeroDisplayText mStatusDisplayText;

        bool mShouldOpenDocumentationAfterSave;
        bool mOpenedFromNavigationActivity;

        protected override int LayoutResource => Resource.Layout.activity_information_bank_detail;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetSaveItemTitle(Resource.String.Salvar_caps);
            SetDeleteItemTitle(Resource.String.Remover_caps);
            SetHomeActionContentDescription(Resource.String.close_page);
            OverridePendingTransition(Resource.Animation.fade_in, Resource.Animation.fade_in);

            agencyText = FindViewById<EditText>(Resource.Id.agencyText);
            agencyDigitText = FindViewById<EditText>(Resource.Id.agencyDigitText);
            accountText = FindViewById<EditText>(Resource.Id.accountText);
            accountDigitText = FindViewById<EditText>(Resource.Id.accountDigitText);

            accountTypeSpinner = FindViewById<Spinner>(Resource.Id.accountTypeSpinner);
            mBankSpinner = FindViewById<GarmeroSpinner>(Resource.Id.bankSpinner);

            radioButtonHolder = FindViewById<RadioButton>(Resource.Id.radioButtonHolder);
            radioButtonThird = FindViewById<RadioButton>(Resource.Id.radioButtonThird);

            holderNameText = FindViewById<EditText>(Resource.Id.holderNameText);
            holderCpfCnpjText = FindViewById<EditText>(Resource.Id.holderCpfCnpjText);
            holderMobilePhoneText = FindViewById<EditText>(Resource.Id.holderMobilePhoneText);
            accountNameText = FindViewById<EditText>(Resource.Id.accountNameText);

            holderLayout = FindViewById<LinearLayout>(Resource.Id.holderLayout);
            holderEmailText = FindViewById<EditText>(Resource.Id.holderEmailText);
            sentToLayout = FindViewById<LinearLayout>(Resource.Id.sentToLayout);

            mStatusDisplayText = FindViewById<Garmero.Droid.Components.TextViews.GarmeroDisplayText>(Resource.Id.statusText);

            editTexts = new List<EditText>()
            {
                accountNameText,
                holderNameText,
                holderCpfCnpjText,
                holderMobilePhoneText,
                holderEmailText,
                agencyText,
                agencyDigitText,
                accountText,
                accountDigitText,
            };

            mCardInformationView = FindViewById<CardInformationView>(Resource.Id.cardInformationView);

            radioButtonHolder.Click += OnClick;
            radioButtonThird.Click += OnClick;

            // The holder option is labelled with the customer's name only when commercial info
            // exists and the name is non-empty; otherwise the layout's text stays.
            if (ObjectUtils.IsNotNull(UserSharedSettings.CommercialInfo) && !string.IsNullOrEmpty(SharedCustomerInfo.Name))
            {
                radioButtonHolder.Text = SharedCustomerInfo.Name;
            }

            foreach (var editText in editTexts)
            {
                editText.FocusChange += OnFocusChange;
            }


            List<String> bankAccountTypesName = EnumUtils.GetListEnumString<BankAccountType>();
            accountTypeAdapter = new SpinnerAdapter(this, accountTypeSpinner, Resource.Layout.spinner_title, Resource.Id.titleText, bankAccountTypesName);
            accountTypeSpinner.Adapter = accountTypeAdapter;


            // Selecting a bank goes through the adapter's own event rather than the spinner's
            // ItemSelected, so it reaches OnBankSelected.
            var bankSpinnerAdapter = new BankSpinnerAdapter(this, BankService.GetBanks());
            bankSpinnerAdapter.OnItemSelected += OnBankSelected;
            mBankSpinner.SetAdapter(bankSpinnerAdapter);

            // The bankAccountInfo extra is read unconditionally. Start always writes it, while
            // mainBankAccountInfo is written only when the caller has one.
            mBankAccountInfo = JsonConvert.DeserializeObject<BankAccountInfoModel>(Intent.GetStringExtra("bankAccountInfo"));

            if (Intent.HasExtra("mainBankAccountInfo"))
            {
                mMainBankAccountInfo = JsonConvert.DeserializeObject<BankAccountInfoModel>(Intent.GetStringExtra("mainBankAccountInfo"));
            }

            // Both flags default to false when absent. They are read by Save to decide whether to
            // jump to the documentation screen after a successful save.
            mShouldOpenDocumentationAfterSave = Intent.GetBooleanExtra("shouldOpenDocumentationAfterSave", false);
            mOpenedFromNavigationActivity = Intent.GetBooleanExtra("openedFromNavigationActivity", false);
            // Fills the views and takes the first snapshot; handlers are attached inside it, after
            // the fields are populated.
            RetrieveFields();
        }

        /// <summary>
        /// A null bank clears the model's bank. When the snapshot has no bank yet, the first
        /// selection is copied into it too, so the spinner's initial pick does not count as an
        /// unsaved change.
        /// </summary>
        void OnBankSelected(BankModel obj)
        {
            mBankAccountInfo.Bank = obj?.Id;
            mBankAccountInfoOld.Bank = mBankAccountInfoOld.Bank != null
                ? mBankAccountInfoOld.Bank
                : mBankAccountInfo.Bank;
            EnableSave();
        }

        /// <summary>
        /// One handler serves all edit texts; it dispatches on the sender and copies the field's
        /// text into the matching model property before re-evaluating the menu.
        /// </summary>
        void TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender == holderNameText)
            {
                mBankAccountInfo.Name = holderNameText.Text;
            }

            if (sender == accountNameText)
            {
                mBankAccountInfo.AccountName = accountNameText.Text;
            }

            if (sender == holderMobilePhoneText)
            {
                // The model keeps only digits while the view shows the mask. The handler is
                // detached while the masked text is written back, so the write does not re-enter
                // this method. The caret is then moved to the end.
                mBankAccountInfo.ResponsiblePhone = StringUtils.RemoveAllExceptNumbers(holderMobilePhoneText.Text);
                holderMobilePhoneText.TextChanged -= TextChanged;
                holderMobilePhoneText.Text = PhoneMaskViewModel.Mask(holderMobilePhoneText.Text, e.BeforeCount, e.AfterCount);
                holderMobilePhoneText.TextChanged += TextChanged;
                holderMobilePhoneText.SetSelection(holderMobilePhoneText.Text.Length);
            }

            if (sender == holderCpfCnpjText)
            {
                // Digits are always stored. The visible CPF/CNPJ mask is applied only once the
                // typed text passes validation, so partial input is left unformatted.
                mBankAccountInfo.CpfCnpj = StringUtils.RemoveAllExceptNumbers(holderCpfCnpjText.Text);

                if (CpfCnpjValidator.Validate(holderCpfCnpjText.Text))
                {
                    holderCpfCnpjText.TextChanged -= TextChanged;
                    holderCpfCnpjText.Text = CpfCnpjMaskViewModel.Mask(holderCpfCnpjText.Text);
                    holderCpfCnpjText.SetSelection(holderCpfCnpjText.Text.Length);
                    holderCpfCnpjText.TextChanged += TextChanged;
                }
            }

            if (sender == holderEmailText)
            {
                mBankAccountInfo.ResponsibleEmail = holderEmailText.Text;
            }

            if (sender == agencyText)
            {
                mBankAccountInfo.Agency = agencyText.Text;
            }

            if (sender == agencyDigitText)
            {
                mBankAccountInfo.AgencyDigit = agencyDigitText.Text;
            }

            if (sender == accountText)
            {
                mBankAccountInfo.Account = accountText.Text;
            }

            if (sender == accountDigitText)
            {
                mBankAccountInfo.AccountDigit = accountDigitText.Text;
            }

            EnableSave();
        }

        void OnClick(object sender, EventArgs e)
        {
            if (sender == radioButtonThird)
            {
                SetThirdPartyAccount(true);
            }

            if (sender == radioButtonHolder)
            {
                SetThirdPartyAccount(false);
            }
        }

        /// <summary>
        /// Only the account-type spinner is handled here; bank selection has its own callback.
        /// </summary>
        void OnItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (sender == accountTypeSpinner)
            {
                var selectedBankAccountType = EnumUtils.ToEnum<BankAccountType>(accountTypeAdapter[e.Position]);
                // Checked before the type is assigned below, so the model still holds the previous
                // type when the warning decision is made.
                var shouldShowTransferDaysWarningDialog = mBankAccountInfo.ShouldShowTransferDaysWarningDialog(selectedBankAccountType, mMainBankAccountInfo);
                if (shouldShowTransferDaysWarningDialog)
                {
                    MaterialDialogManager.Create(this, GetString(Resource.String.attention), GetString(Resource.String.info_changing_bank_account_to_checking_account_2));
                }

                mBankAccountInfo.BankAccountType = accountTypeAdapter[e.Position];
            }

            EnableSave();
        }

        /// <summary>
        /// Highlights the underline of the focused field in the primary colour and returns it to
        /// the default colour on blur.
        /// </summary>
        void OnFocusChange(object sender, View.FocusChangeEventArgs e)
        {
            var editText = (EditText)sender;
            if (e.HasFocus)
            {
                EditTextUtils.SetUnderlineColor(editText, ColorString.PRIMARY);
            }
            else
            {
                EditTextUtils.SetUnderlineColor(editText, ColorString.BLACK_54);
            }
        }

        public override void OnCreateMenu(IMenu item)
        {
            // Remove is offered up front only for a saved account that is not the main one.
            if (!mBankAccountInfo.MainAccount && mBankAccountInfo.BankAccountInfoId != null)
            {
                DeleteItem.SetVisible(true);
            }

            base.OnCreateMenu(item);
        }

        /// <summary>
        /// Save and Delete run asynchronously on the UI thread; the menu event returns true at once
        /// without waiting for them.
        /// </summary>
        public override bool OnMenuItemSelected(IMenuItem item)
        {
            if(item == SaveItem)
            {
                RunOnUiThread(async () =>
                {
                    await Save();
                });
                return true;
            }
            if (item == DeleteItem)
            {
                RunOnUiThread(async () =>
                {
                    await Delete();
                });
                return true;
            }
            return base.OnMenuItemSelected(item);
        }

        /// <summary>
        /// Refuses with a toast when the model says the account cannot be deleted. Otherwise it
        /// asks for confirmation, and the API call runs only when the positive button is pressed.
        /// </summary>
        async Task Delete()
        {
            if (!mBankAccountInfo.CanBeDeleted)
            {
                CustomToast.Create(Resource.String.cannot_delete_compensated_account);
                return;
            }

            var dialog = MaterialDialogManager.Create(this, Resource.String.Remover_caps, Resource.String.this_action_cannot_be_canceled);
            dialog.SetPositiveButton(Resource.String.do_delete, async (sender, e) =>
            {
                var progressDialog = FullScreenCrossLoading.Create(this, "Removendo conta bancária");

                var response = await ApiBankAccountActions.Delete(mBankAccountInfo.BankAccountInfoId);
                // When the delete request succeeds, the response's critical action must still be
                // authorized. Either way the caller is flagged to update; an allowed removal
                // closes the screen, and a pending one reloads the account to show its new state.
                if (response.GetResponse(out DeleteModel deleteBankAccountResponse))
                {
                    var criticalActionCompanyContraHolderManager = new BankAccountCriticalActionSingleAuthorizationManager(this, deleteBankAccountResponse, (message) => progressDialog.SetMessage(message));
                    var allowed = await criticalActionCompanyContraHolderManager.Authorize(deleteBankAccountResponse.CriticalAction);

                    SetNecessaryUpdate();

                    if(allowed)
                    {
                        CloseActivityLocal();
                    }
                    else
                    {
                        await FetchBankAccountInfo();
                    }
                }
                else
                {
                    Garmero.Droid.Components.SnackBar.GarmeroSnackbar.Show(this, response);
                }

                // The loading overlay is dismissed on both the success and error paths.
                DialogUtils.TryDismiss(progressDialog);
            });
            dialog.SetNegativeButton(Resource.String.Cancelar);
        }

        /// <summary>
        /// Returns true only after a successful post. Returns false when there is no network,
        /// validation fails, nothing changed, or the API returns an error.
        /// </summary>
        async Task<bool> Save()
        {
            if (!ConnectionUtils.IsNetworkAvailable() || !ValidateFields())
                return false;
            
            // The save goes ahead only when ObjectUtils.Compare returns true for the working model
            // and the snapshot; otherwise the no-data toast is shown.
            if (ObjectUtils.Compare(mBankAccountInfo, mBankAccountInfoOld))
            {
                // Whether the account is new is captured before the model is replaced. It picks
                // the loading text and the critical action type INSERT or UPDATE.
                var isNewBankAccount = mBankAccountInfo.BankAccountInfoId == null;
                var progressDialog = FullScreenCrossLoading.Create(this, isNewBankAccount ? "Salvando conta bancária" : "Salvando alteração");

                var response = await ApiBankAccountActions.Post(mBankAccountInfo);
                if (response.GetResponse(out BankAccountInfoModel bankAccountInfoResponse))
                {

                    string bankAccountInfoId = null;

                    
                    // The main-account id is read from the pre-save model, because the server
                    // response replaces mBankAccountInfo just below.
                    if (mBankAccountInfo.MainAccount)
                    {
                        bankAccountInfoId = mBankAccountInfo.BankAccountInfoId;
                    }
                    else if (mBankAccountInfo.MainBankAccountInfoId != null)
                    {
                        bankAccountInfoId = mBankAccountInfo.MainBankAccountInfoId;
                    }

                    mBankAccountInfo = bankAccountInfoResponse;
                    var criticalActionType = isNewBankAccount ? CriticalActionType.BANK_ACCOUNT_INSERT : CriticalActionType.BANK_ACCOUNT_UPDATE;

                    var criticalActionCompanyContraHolderManager = new BankAccountCriticalActionSingleAuthorizationManager(this, mBankAccountInfo, criticalActionType, (message) => progressDialog.SetMessage(message));
                    // When authorization is granted the account is reloaded from the server.
                    // Otherwise a non-active result keeps its link to the previous main account
                    // and is marked as not main.
                    var hasAuthorizationApplication = await criticalActionCompanyContraHolderManager.Authorize(mBankAccountInfo.CriticalAction);

                    if (hasAuthorizationApplication)
                    {
                        await FetchBankAccountInfo();
                    }
                    else
                    {
                        if (bankAccountInfoId != null && mBankAccountInfo.Status != StatusEnum.ACTIVE.ToString())
                        {
                            mBankAccountInfo.MainBankAccountInfoId = bankAccountInfoId;
                            mBankAccountInfo.MainAccount = false;
                        }
                    }

                    // Re-renders the form and takes a new snapshot, so the saved values no longer
                    // count as unsaved changes.
                    RetrieveFields();

                    if (mShouldOpenDocumentationAfterSave)
                    {
                        Bundle resultBundle = null;

                        if (AbTestService.CanChooseIdentificationSelfieAbTest())
                        {
                            await AbTestService.ChooseVariant("[Android] Adiciona opcao de enviar selfie na documentacao");
                        }

                        // From the navigation screen, the documentation tab is opened 200 ms later
                        // on the existing navigation instance. Otherwise the
                        // shouldOpenDocumentation flag is returned to the caller in the result
                        // bundle.
                        if (mOpenedFromNavigationActivity)
                        {
                            ActionUtils.RunAfter(() =>
                            {
                                if (ObjectUtils.IsNotNull(GarmeroAndroid.NavigationActivityInstance))
                                {
                                    GarmeroAndroid.NavigationActivityInstance.ChangeFragment(SideBarTabId.DOCUMENT, -1);
                                }
                            }, 200);
                        } 
                        else
                        {
                            resultBundle = BundleUtils.Create("shouldOpenDocumentation", true);
                        }

                        SetNecessaryUpdate(resultBundle);
                        // With the documentation flow the screen closes right after flagging the
                        // update; otherwise it stays open on the refreshed data.
                        CloseActivityLocal();
                    }
                    else
                    {
                        SetNecessaryUpdate();
                    }

                    progressDialog.Dismiss();
                    // A null argument records a successful save; the failure path below passes the
                    // response's error message.
                    OnboardingTracker.BankAccountSave(null);
                    return true;
                }

                progressDialog.Dismiss();
                OnboardingTracker.BankAccountSave(response.ErrorMessage);
                Garmero.Droid.Components.SnackBar.GarmeroSnackbar.Show(this, response);

            }
            else
            {
                CustomToast.Create(GetString(Resource.String.no_data_to_save), ToastLength.Long);
            }

            return false;
        }

        /// <summary>
        /// Handlers are detached before the views are filled, so programmatic text and spinner
        /// changes neither write back into the model nor toggle the menu. They are reattached at
        /// the end.
        /// </summary>
        void RetrieveFields()
        {
            // The type is defaulted before the snapshot is cloned, so this default is not seen as
            // an edit.
            if (mBankAccountInfo.BankAccountType == null)
            {
                mBankAccountInfo.BankAccountTypeEnum = BankAccountType.CONTA_POUPANCA;
            }

            mBankAccountInfoOld = (BankAccountInfoModel)ReflectionUtils.Clone(mBankAccountInfo);

            if (mBankAccountInfo.BankAccountInfoId != null)
            {
                SetToolbarTitle(Resource.String.bank_account_details);
            }
            else
            {
                SetToolbarTitle(Resource.String.register_new_bank_account);
            }

            foreach (var editText in editTexts)
            {
                editText.TextChanged -= TextChanged;
            }

            accountTypeSpinner.ItemSelected -= OnItemSelected;
            accountNameText.Text = mBankAccountInfo.AccountName;
            holderNameText.Text = mBankAccountInfo.Name;
            holderEmailText.Text = mBankAccountInfo.ResponsibleEmail;
            holderMobilePhoneText.Text = PhoneMaskViewModel.Mask(mBankAccountInfo.ResponsiblePhone);
            holderCpfCnpjText.Text = CpfCnpjMaskViewModel.Mask(mBankAccountInfo.CpfCnpj);
            agencyText.Text = mBankAccountInfo.Agency;
            agencyDigitText.Text = mBankAccountInfo.AgencyDigit;
            accountText.Text = mBankAccountInfo.Account;
            accountDigitText.Text = mBankAccountInfo.AccountDigit;


            // MEI customers cannot choose the holder option; the choice row is hidden and the
            // account is forced to third-party.
            if (SharedCustomerInfo.IsMei())
            {
                sentToLayout.SetVisible(false);
                SetThirdPartyAccount(true);
            }
            else
            {
                SetThirdPartyAccount(mBankAccountInfo.ThirdPartyAccount);
            }
            
            SetToolbarElevation(6);

            StatusEnum status = EnumUtils.GetEnum<StatusEnum>(mBankAccountInfo.Status);
            
            // A status line appears only for saved accounts whose status is not ACTIVE, with the
            // attention colour by default.
            if(status != StatusEnum.ACTIVE && mBankAccountInfo.BankAccountInfoId != null)
            {
                mStatusDisplayText.SetVisible(true);
                mStatusDisplayText.Text = Locales.Translate($"bank_account_status_{status}");
                mStatusDisplayText.SetTextColor(ColorUtils.ATTENTION);

                // A denied account switches to the warning colour and opens a dialog. It uses the
                // server's denial reason when present, or a generic documentation message
                // otherwise.
                if(status == StatusEnum.DENIED)
                {
                    mStatusDisplayText.SetTextColor(ColorUtils.WARNING);
                    string message;

                    if(mBankAccountInfo.DenialReason != null && !string.IsNullOrEmpty(mBankAccountInfo.DenialReason))
                    {
                        message = string.Format(GetString(Resource.String.bank_account_denied_reason), mBankAccountInfo.DenialReason);
                    }
                    else
                    {
                        message = GetString(Resource.String.bank_account_denied_with_associated_documentation);
                    }  

                    MaterialDialogManager.Create(this, Resource.String.bank_account_status_title_denied, message).SetPositiveButton(Resource.String.Fechar);
                }
                else if(mBankAccountInfo.IsAwaitingAuthorization)
                {
                    // An account awaiting authorization replaces the translated status text with
                    // the name of the authorization device type.
                    mStatusDisplayText.Text = "Aguardando autorização via " + AuthorizationDeviceService.DeviceTypeName;
                }

            } 
            else
            {
                mStatusDisplayText.SetVisible(false);
            }
            

            if (mBankAccountInfo.Bank != null)
            {
                mBankSpinner.SetSelected(BankService.GetBankById(mBankAccountInfo.Bank), true);
            }

            if (mBankAccountInfo.BankAccountType != null)
            {
                // The stored type is translated before lookup because the adapter is searched by
                // display name.
                accountTypeSpinner.SetSelection(accountTypeAdapter.GetViewPositionByName(Locales.Translate(mBankAccountInfo.BankAccountType)));
            }
            else
            {
                mBankAccountInfo.BankAccountType = BankAccountType.CONTA_POUPANCA.ToString();
                accountTypeSpinner.SetSelection(accountTypeAdapter.GetPosition(mBankAccountInfo.BankAccountType));
            }


            foreach (var text in editTexts)
            {
                text.TextChanged += TextChanged;
            }

            accountTypeSpinner.ItemSelected += OnItemSelected;

            // A last failed transfer reason shows the information card with that reason in its
            // title; otherwise the card is hidden.
            if (ObjectUtils.IsNotNull(mBankAccountInfo.LastFailedTransferReason))
            {
                mCardInformationView.SetVisible(true);
                mCardInformationView.SetTitle(AndroidString.Get(Resource.String.error_transfers_to_bank_account, mBankAccountInfo.LastFailedTransferReason));
            }
            else
            {
                mCardInformationView.SetVisible(false);
            }
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, so only one error is surfaced per
        /// attempt.
        /// </summary>
        bool ValidateFields()
        {
            // A bank is required for holder accounts, and for third-party accounts only when a
            // responsible phone is set.
            if (mBankAccountInfo.ThirdPartyAccount && mBankAccountInfo.ResponsiblePhone != null && mBankAccountInfo.Bank == null ||
                !mBankAccountInfo.ThirdPartyAccount && mBankAccountInfo.Bank == null)
            {
                CustomToast.Create("Por favor selecione seu banco.");
                return false;
            }

            if (mBankAccountInfo.ThirdPartyAccount)
            {
                if (!EditTextUtils.ValidateField(holderNameText))
                {
                    return false;
                }
                    

                // For third-party accounts the holder name is required, and CPF/CNPJ and phone are
                // validated on the digit-only values stored in the model.
                if (!EditTextUtils.ValidateField(holderCpfCnpjText, () => CpfCnpjValidator.Validate(mBankAccountInfo.CpfCnpj)))
                {
                    return false;
                }

                if (!EditTextUtils.ValidateField(holderMobilePhoneText, () => MobilePhoneValidator.Validate(mBankAccountInfo.ResponsiblePhone), false))
                {
                    return false;
                }

                if (!EditTextUtils.ValidateField(holderEmailText, () => EmailValidator.Validate(holderEmailText.Text), false))
                {
                    return false;
                }
            }
            else
            {
                // For holder accounts an invalid CPF/CNPJ does not block the save; the field is
                // simply cleared.
                if (!CpfCnpjValidator.Validate(holderCpfCnpjText.Text))
                {
                    TextViewUtils.Clear(holderCpfCnpjText);
                }
            }

            // Agency, account number and account digit are required in every case; the agency
            // digit is not checked.
            if (!EditTextUtils.ValidateField(agencyText))
            {
                return false;
            }

            if (!EditTextUtils.ValidateField(accountText))
            {
                return false;
            }

            if (!EditTextUtils.ValidateField(accountDigitText))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Keeps the model flag, the radio buttons and the holder section visibility in step.
        /// </summary>
        void SetThirdPartyAccount(bool isThirdPartyAccount)
        {
            mBankAccountInfo.ThirdPartyAccount = isThirdPartyAccount;
            if (isThirdPartyAccount)
            {
                radioButtonThird.Checked = true;
                holderLayout.SetVisible(true);

                if (!string.IsNullOrEmpty(holderMobilePhoneText.Text))
                {
                    // Switching to third-party keeps whatever phone is typed, stored as digits
                    // only.
                    mBankAccountInfo.ResponsiblePhone = StringUtils.RemoveAllExceptNumbers(holderMobilePhoneText.Text);
                }
            }
            else
            {
                radioButtonHolder.Checked = true;
                holderLayout.SetVisible(false);
                // Switching to holder restores the phone from the snapshot, discarding a phone
                // typed for a third party.
                mBankAccountInfo.ResponsiblePhone = mBankAccountInfoOld.ResponsiblePhone;
            }

            EnableSave();
        }

        /// <summary>
        /// Back and home both go through here. With unsaved editable changes, the user may save,
        /// which closes only if Save returns true, or leave without saving.
        /// </summary>
        void AlertCaseExitWithoutSave()
        {
            if (CanEdit())
            {
                var dialogUnsavedChanges = MaterialDialogManager.Create(this, GetString(Resource.String.there_are_unsaved_changes), GetString(Resource.String.save_and_exit));
                dialogUnsavedChanges.SetPositiveButton(GetString(Resource.String.Salvar_caps), async (sender, e) =>
                {
                    bool result = await Save();
                    if(result)
                    {
                        CloseActivityLocal();
                    }
                });
                dialogUnsavedChanges.SetNegativeButton(GetString(Resource.String.Sair), (sender, e) =>
                {
                    CloseActivityLocal();
                });
            }
            else
            {
                CloseActivityLocal();
            }
        }

        void CloseActivityLocal()
        {
            Keyboard.Hide(View);
            ActivityUtils.CloseActivityToRight(this);
        }

        public override void OnBackPressed()
        {
            AlertCaseExitWithoutSave();
        }

        public override void OnHomeButtonClick()
        {
            AlertCaseExitWithoutSave();
        }

        /// <summary>
        /// SaveItem is null until the menu exists, so calls made during OnCreate are ignored.
        /// </summary>
        void EnableSave()
        {
            if (SaveItem == null)
            {
                return;
            }

            // A disabled account hides both actions regardless of any edits.
            if (Account.IsDisabled())
            {
                DeleteItem.SetVisible(false);
                SaveItem.SetVisible(false);
                return;
            }

            // Save is shown for editable changes or for a new account, and Delete is hidden then.
            // Otherwise Delete appears only for a saved account the model allows to be deleted.
            if (CanEdit() || mBankAccountInfo.BankAccountInfoId == null)
            {
                SaveItem.SetVisible(true);
                DeleteItem.SetVisible(false);
            }
            else
            {
                if (mBankAccountInfo.CanBeDeleted && mBankAccountInfo.BankAccountInfoId != null)
                {
                    DeleteItem.SetVisible(true);
                }
                else
                {
                    DeleteItem.SetVisible(false);
                }

                SaveItem.SetVisible(false);
            }
        }

        public override void OnNecessaryUpdate()
        {
            // Mantém a flag de atualização ativada caso a acitivty seja fechada via home action
            SetNecessaryUpdate();

            // Reloads the account behind a loading overlay that is dismissed once the fetch
            // finishes.
            RunOnUiThread(async () =>
            {
                var progressDialog = FullScreenCrossLoading.Create(this, "Atualizando conta bancária");

                await FetchBankAccountInfo();

                progressDialog.Dismiss();
            });
        }

        /// <summary>
        /// Replaces the working model with the server copy and re-renders the form, which also
        /// resets the snapshot. If the fetch fails, the activity closes.
        /// </summary>
        async Task FetchBankAccountInfo()
        {

            var response = await ApiBankAccountActions.Get(mBankAccountInfo.BankAccountInfoId);

            if (response.GetResponse(out BankAccountInfoModel bankAccountInfoResponse))
            {
                mBankAccountInfo = bankAccountInfoResponse;
                RetrieveFields();
                EnableSave();
            }
            else
            {
                CloseActivityLocal();
            }
        }

        /// <summary>
        /// True when the model differs from the snapshot per ObjectUtils.Compare, and the account
        /// is new, is main, or is linked to a main account.
        /// </summary>
        bool CanEdit()
        {
            return ObjectUtils.Compare(mBankAccountInfoOld, mBankAccountInfo) &&
                    (mBankAccountInfo.MainBankAccountInfoId != null || mBankAccountInfo.MainAccount || mBankAccountInfo.BankAccountInfoId == null);
        }

        /// <summary>
        /// Serializes the models into intent extras and starts the activity for a result. A
        /// caller-supplied bundle carries extra keys along, such as the flags read in OnCreate.
        /// </summary>
        public static void Start(Activity activity, BankAccountInfoModel bankAccountInfo, BankAccountInfoModel mainBankAccountInfo, Bundle bundle = null)
        {
            if (ObjectUtils.IsNull(bundle))
            {
                bundle = new Bundle();
            }

            bundle.PutString("bankAccountInfo", JsonConvert.SerializeObject(bankAccountInfo));

            if (ObjectUtils.IsNotNull(mainBankAccountInfo))
            {
                bundle.PutString("mainBankAccountInfo", JsonConvert.SerializeObject(mainBankAccountInfo));
            }

            var intent = new Intent(activity, typeof(InformationBankDetailActivity));
            intent.PutExtras(bundle);
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
