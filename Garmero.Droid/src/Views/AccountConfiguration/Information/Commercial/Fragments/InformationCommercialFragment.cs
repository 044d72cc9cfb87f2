/*
 * Loads the account's commercial info from the API into mCommercialInfo, keeps a clone of it in
 * mOriginalCommercialInfo, and renders the model into the form through the Fill* methods. Every
 * edit flows back into mCommercialInfo through OnTextChanged and the radio, spinner and
 * search-view callbacks. Each of those ends in EnableSave, which shows the save menu item when the
 * model differs from the clone. A complete CPF, CNPJ, birth date or postal code starts a remote
 * lookup that merges its result into the model and refills the form. Saving validates the fields,
 * may ask the user to confirm a document warning, posts the model, runs an authorization step, and
 * then either refetches or adopts the server's copy as the new baseline. Fetch must have filled
 * both models before any edit or menu callback reads them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Droid.Components.EditTexts.MaterialTextInput;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Components.Spinners;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.AccountConfiguration.Information.Commercial.Managers;
using Garmero.Droid.Views.AccountConfiguration.Information.Commercial.Views;
using Garmero.Core.Models.AccountConfiguration.Information.Commercial;
using Garmero.Core.Models.AccountConfiguration.Information.Commercial.Enums;
using Garmero.Core.Services;
using Newtonsoft.Json.Linq;
using AndroidX.Fragment.App;

namespace Garmero.Droid.Views.AccountConfiguration.Information.Commercial.Fragments
{
    /// <summary>
    /// Tab fragment that edits the commercial data of the account; mCommercialInfo is the single
    /// source of truth that both the views and the save request read.
    /// </summary>
    public class InformationCommercialFragment : BaseTabFragment
    {
        /// <summary>
        /// Error codes from the revenue lookup that are handled like an HTTP 500. Either one means
        /// the lookup is unavailable, so the fragment stops further lookups of that kind and asks
        /// for manual entry instead of showing the generic request error.
        /// </summary>
        private static readonly string[] RevenueRegisterServiceErrors = new[]
        {
            "revenueServiceRegister.errors.internalServerError",
            "revenueServiceRegister.errors.uncaughtException"
        };

        private GarmeroLoadingLayout mLoadingLayout;
        private GarmeroDisplayText mStatusDisplayText;
        private RadioGroup mPersonTypeRadioGroup;
        private RadioButton mFisicaRadio;
        private RadioButton mJuridicaRadio;
        private RadioGroup mBusinessActivityTypeRadioGroup;
        private RadioButton mServicesRadio;
        private RadioButton mProductsRadio;
        private CustomTextInputEditText mCpfText;
        private CustomTextInputEditText mCnpjText;
        private CustomTextInputEditText mBirthDateText;
        private CustomTextInputEditText mNameText;
        private CustomTextInputEditText mEmailText;
        private CustomTextInputEditText mCompanyNameText;
        private CustomTextInputEditText mPhoneText;
        private CustomTextInputEditText mMobilePhoneText;
        private CustomTextInputEditText mPostalCodeText;
        private CustomTextInputEditText mAddressText;
        private CustomTextInputEditText mAddressNumberText;
        private CustomTextInputEditText mAddressComplementText;
        private CustomTextInputEditText mAddressProvinceText;
        private CitySearchView mCitySearchView;
        private CustomTextInputEditText mBusinessActivityDescriptionText;
        private BusinessActivitySearchView mBusinessActivitySearchView;
        private SpinnerField mCompanyTypeSpinnerField;
        private SpinnerField mCompanyNameSpinnerField;

        private DefaultGarmeroSpinnerAdapter<string> mCompanyTypeSpinnerAdapter;
        private DefaultGarmeroSpinnerAdapter<string> mCompanyNameSpinnerAdapter;

        /// <summary>
        /// Working copy edited by the form; it is replaced wholesale by FetchCustomerInfo's out
        /// parameter and, after a failed authorization, by the saved response.
        /// </summary>
        private CommercialInfoDTO mCommercialInfo;
        /// <summary>
        /// Baseline snapshot made with ReflectionUtils.Clone right after a load or an unauthorized
        /// save. HasChanges compares against it, and an empty CpfCnpj on it marks the first save.
        /// </summary>
        private CommercialInfoDTO mOriginalCommercialInfo;

        /// <summary>
        /// Once one of these flags is set to false by a 500 or a listed error code, the matching
        /// lookup returns immediately for the rest of this fragment instance; nothing in this class
        /// sets them back to true.
        /// </summary>
        private bool mCanFetchCnpjRevenueService = true;
        private bool mCanFetchCpfRevenueService = true;

        /// <summary>
        /// Created in OnCreateMenu, so it can still be null when early edits call EnableSave, which
        /// is why that call uses the null-conditional operator.
        /// </summary>
        private IMenuItem mSaveItem;
        protected override int LayoutResource => Resource.Layout.Information_Commercial_Fragment;

        /// <summary>
        /// Binds every view, wires all handlers and only then calls Fetch, so the handlers already
        /// exist when FillFields writes text. Because the text-changed handlers also fire during
        /// filling, OnTextChanged compares each value with the model before writing or starting a
        /// lookup.
        /// </summary>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            mLoadingLayout = FindViewById<GarmeroLoadingLayout>(Resource.Id.information_commercial_fragment_loading_layout);
            mStatusDisplayText = FindViewById<GarmeroDisplayText>(Resource.Id.information_commercial_fragment_status);
            mPersonTypeRadioGroup = FindViewById<RadioGroup>(Resource.Id.information_commercial_fragment_radioGrup_personType);
            mFisicaRadio = FindViewById<RadioButton>(Resource.Id.information_commercial_fragment_radio_personType_fisica);
            mJuridicaRadio = FindViewById<RadioButton>(Resource.Id.information_commercial_fragment_radio_personType_juridica);
            mBusinessActivityTypeRadioGroup = FindViewById<RadioGroup>(Resource.Id.information_commercial_fragment_radio_businessActivityType);
            mServicesRadio = FindViewById<RadioButton>(Resource.Id.information_commercial_fragment_radio_businessActivityType_services);
            mProductsRadio = FindViewById<RadioButton>(Resource.Id.information_commercial_fragment_radio_businessActivityType_products);
            mCpfText = FindViewById<CustomTextInputEditText>(Resource.Id.information_commercial_fragment_text_cpf);
            mCnpjText = FindViewById<CustomTextInputEditText>(Resource.Id.information_commercial_fragment_text_cnpj);
            mBirthDateText = FindViewById<CustomTextInputEditText>(Resource.Id.information_commercial_fragment_text_birthDate);
            mNameText = FindViewById<CustomTextInputEditText>(Resource.Id.information_commercial_fragment_text_name);
            mEmailText = FindViewById<CustomTextInputEditText>(Resource.Id.information_commercial_fragment_text_email);
            mCompanyNameText = FindViewById<CustomTextInputEditText>(Resource.Id.information_commercial_fragment_text_companyName);
            mCompanyTypeSpinnerField = FindViewById<SpinnerField>(Resource.Id.information_commercial_fragment_text_companyType);
            mCompanyNameSpinnerField = FindViewById<SpinnerField>(Resource.Id.information_commercial_fragment_text_companyNameSpinnerField);
            mPhoneText = FindViewById<CustomTextInputEditText>(Resource.Id.information_commercial_fragment_text_phone);
            mMobilePhoneText = FindViewById<CustomTextInputEditText>(Resource.Id.information_commercial_fragment_text_mobilePhone);
            mPostalCodeText = FindViewById<CustomTextInputEditText>(Resource.Id.information_commercial_fragment_text_postalCode);
            mAddressText = FindViewById<CustomTextInputEditText>(Resource.Id.information_commercial_fragment_text_address);
            mAddressNumberText = FindViewById<CustomTextInputEditText>(Resource.Id.information_commercial_fragment_text_addressNumber);
            mAddressComplementText = FindViewById<CustomTextInputEditText>(Resource.Id.information_commercial_fragment_text_addressComplement);
            mAddressProvinceText = FindViewById<CustomTextInputEditText>(Resource.Id.information_commercial_fragment_text_addressProvince);
            mCitySearchView = FindViewById<CitySearchView>(Resource.Id.information_commercial_fragment_customCitySearchView);
            mBusinessActivityDescriptionText = FindViewById<CustomTextInputEditText>(Resource.Id.information_commercial_fragment_text_businessActivityDescription);
            mBusinessActivitySearchView = FindViewById<BusinessActivitySearchView>(Resource.Id.information_commercial_fragment_business_activity_search_view);
            mBusinessActivitySearchView.ParentView = mLoadingLayout;
            // Runs for both a selection and a clear (null model). The description field is shown
            // only for an IsOther activity. A null selection also wipes the stored description, so
            // a leftover custom description is not saved with no activity.
            mBusinessActivitySearchView.OnItemSelected += businessActivityModel =>
            {
                mBusinessActivitySearchView.Text = businessActivityModel?.Name ?? string.Empty;
                ViewVisibilityUtils.SetParentVisible(mBusinessActivityDescriptionText, businessActivityModel?.IsOther ?? false);
                mCommercialInfo.BusinessActivity = businessActivityModel;
                if (businessActivityModel == null)
                {
                    mCommercialInfo.BusinessActivityDescription = string.Empty;
                    mBusinessActivityDescriptionText.Text = string.Empty;
                }

                EnableSave();
            };

            // Only switches which list the search view offers; the model's BusinessActivity
            // changes solely through OnItemSelected above. Any checked id other than the services
            // radio is treated as PRODUCT.
            mBusinessActivityTypeRadioGroup.CheckedChange += (sender, args) =>
            {
                try
                {
                    if (args.CheckedId == mServicesRadio.Id)
                    {
                        mBusinessActivitySearchView.SetBusinessActivityType(BusinessActivityType.SERVICE);
                    }
                    else
                    {
                        mBusinessActivitySearchView.SetBusinessActivityType(BusinessActivityType.PRODUCT);
                    }
                }
                catch (Exception e)
                {
                    MobileAlertManager.Alert(e, "mBusinessActivityTypeRadioGroup.CheckedChange");
                }
            };

            // Writes the person type and calls FillPersonType to swap the visible field set and
            // refill it from the model. Any checked id other than the FISICA radio becomes
            // JURIDICA. Failures are reported with the args, radio, model and IsAdded for
            // diagnosis.
            mPersonTypeRadioGroup.CheckedChange += (sender, args) =>
            {
                try
                {
                    if (args.CheckedId == mFisicaRadio.Id)
                    {
                        mCommercialInfo.PersonTypeEnum = PersonTypeEnum.FISICA;
                    }
                    else
                    {
                        mCommercialInfo.PersonTypeEnum = PersonTypeEnum.JURIDICA;
                    }

                    FillPersonType();
                    EnableSave();
                }
                catch (Exception e)
                {
                    MobileAlertManager.Alert(e, "mPersonTypeRadioGroup.CheckedChange", MobileAlertManager.ValidateParameters(args, mFisicaRadio, mCommercialInfo, IsAdded));
                }
            };

            // Only the city Id is stored; the search view keeps the name shown.
            mCitySearchView.OnCitySelected = city =>
            {
                mCommercialInfo.City = city.Id;
                EnableSave();
            };

            // Every text field shares one handler that dispatches on the sender, so adding a field
            // means registering it here and adding a branch in OnTextChanged.
            mCpfText.TextChanged += OnTextChanged;
            mCnpjText.TextChanged += OnTextChanged;
            mNameText.TextChanged += OnTextChanged;
            mEmailText.TextChanged += OnTextChanged;
            mCompanyNameText.TextChanged += OnTextChanged;
            mBirthDateText.TextChanged += OnTextChanged;
            mPhoneText.TextChanged += OnTextChanged;
            mMobilePhoneText.TextChanged += OnTextChanged;
            mPostalCodeText.TextChanged += OnTextChanged;
            mAddressText.TextChanged += OnTextChanged;
            mAddressNumberText.TextChanged += OnTextChanged;
            mAddressProvinceText.TextChanged += OnTextChanged;
            mAddressComplementText.TextChanged += OnTextChanged;
            mBusinessActivityDescriptionText.TextChanged += OnTextChanged;

            Fetch();
        }

        /// <summary>
        /// Called from OnViewCreated, OnUpdateNecessary and after a successful save authorization.
        /// The work is posted to the UI thread because the load ends by writing views.
        /// </summary>
        private void Fetch()
        {
            Activity.RunOnUiThread(async () =>
            {
                mLoadingLayout.StartIfLoadingCompleted();
                await FetchCustomerInfo();
            });
        }

        /// <summary>
        /// GetRequestResponse both reports success and assigns mCommercialInfo through its out
        /// parameter. The clone is taken before FillFields, so any value the fill-triggered
        /// handlers write into the model is compared against the server state.
        /// </summary>
        private async Task FetchCustomerInfo()
        {
            var request = await ApiAccountActions.GetCommercialInfo();

            if (mLoadingLayout.GetRequestResponse(request, out mCommercialInfo))
            {
                mOriginalCommercialInfo = ReflectionUtils.Clone(mCommercialInfo);
                FillFields();
                return;
            }

            // When the loading layout reports a network problem the snackbar is skipped; every
            // other failure shows the request error.
            if (!mLoadingLayout.HasNetworkProblem)
            {
                GarmeroSnackbar.Show(this, request);
            }
        }

        /// <summary>
        /// Receives the masked CNPJ text straight from the field. A successful lookup is merged by
        /// CommercialInfoService and triggers a full refill, which is what brings in the company
        /// name and type options.
        /// </summary>
        private async Task FetchCnpjRevenueService(string cnpj)
        {
            if (!mCanFetchCnpjRevenueService)
            {
                return;
            }

            // The overlay is created before the request and dismissed once at the end, after
            // whichever branch ran.
            var progressDialog = FullScreenCrossLoading.Create(Context, Resource.String.action_search_revenueService);

            var request = await ApiRevenueService.Get(cnpj);

            if (request.GetResponse(out RevenueRegisterServiceDTO revenueRegisterService))
            {
                CommercialInfoService.SetRevenueRegisterService(mCommercialInfo, revenueRegisterService);
                FillFields();
            }
            else if (request.ResponseStatusCode == System.Net.HttpStatusCode.InternalServerError ||
                     RevenueRegisterServiceErrors.Contains(request.ErrorCode))
            {
                // Unavailable lookup: further CNPJ lookups are disabled. The empty name list makes
                // FillCompanyName fall back to the free-text field, null options make
                // FillCompanyType offer every CompanyType value, and a null revenue type keeps the
                // type spinner enabled.
                mCanFetchCnpjRevenueService = false;
                mCommercialInfo.CompanyNames = new List<string>();
                mCommercialInfo.CompanyTypeOptions = null;
                mCommercialInfo.CompanyTypeRevenueService = null;

                FillFields();

                GarmeroSnackbar.Build(Activity)
                    .WithText("Não encontramos as informações. Por favor, inseri-las manualmente abaixo.")
                    .Show(true);
            }
            else
            {
                GarmeroSnackbar.Show(Activity, request);
            }

            progressDialog.Dismiss();
        }

        /// <summary>
        /// Takes both inputs from the fields instead of parameters, because the CPF and birth date
        /// handlers can each start it and it must use whichever values are current. The birth date
        /// is checked remotely before any CPF lookup.
        /// </summary>
        private async Task FetchCpfRevenueService()
        {
            if (!mCanFetchCpfRevenueService)
            {
                return;
            }

            var progressDialog = FullScreenCrossLoading.Create(Context, Resource.String.action_search_revenueService);

            var isBirthDateValidated = await ApiExternalOnboardingActions.ValidateBirthDate(mBirthDateText.Text);

            // False and null both stop the flow: the age message is shown, the overlay is
            // dismissed and no CPF lookup is made.
            if (isBirthDateValidated == false || isBirthDateValidated == null)
            {
                GarmeroSnackbar.Build(Activity)
                .WithText("Para continuar você precisa ser maior de idade ou ser emancipado.")
                .Show(true);

                progressDialog.Dismiss();
                return;
            };


            var request = await ApiRevenueService.Get(mCpfText.Text, mBirthDateText.Text);
            if (request.GetResponse(out RevenueRegisterServiceDTO revenueRegisterService))
            {
                // A result with a Name locks the name field and copies the data in, refilling only
                // the FISICA fields. A result without one leaves the name editable for manual
                // entry.
                if (revenueRegisterService.Name != null)
                {
                    mNameText.Enabled = false;
                    CommercialInfoService.SetRevenueRegisterService(mCommercialInfo, revenueRegisterService);
                    FillFisica();
                }
                else
                {
                    mNameText.Enabled = true;
                }
            }
            else if (request.ResponseStatusCode == System.Net.HttpStatusCode.InternalServerError ||
                     RevenueRegisterServiceErrors.Contains(request.ErrorCode))
            {
                // Unavailable lookup: the name field is unlocked, later CPF lookups are disabled
                // for this instance, and the user is asked to type the data.
                mNameText.Enabled = true;
                mCanFetchCpfRevenueService = false;
                GarmeroSnackbar.Build(Activity)
                    .WithText("Não encontramos as informações. Por favor, inseri-las manualmente abaixo.")
                    .Show(true);
            }
            else
            {
                GarmeroSnackbar.Show(Activity, request);
            }
            progressDialog.Dismiss();
        }

        /// <summary>
        /// Only non-blank fields of a successful match overwrite the model, so a partial match
        /// keeps whatever the user already typed for the rest. A response with Success false
        /// changes nothing. FillAddressInfo then rewrites every address view from the model.
        /// </summary>
        private async Task FetchAddress(string postalCode)
        {
            var request = await ApiAddressActions.Get(postalCode);
            if (request.GetResponse(out PostalCodeSearchResponseModel postalCodeSearchResponseModel))
            {
                PostalCodeModel postalCodeModel = postalCodeSearchResponseModel.PostalCode;
                if (postalCodeSearchResponseModel.Success)
                {
                    if (!string.IsNullOrWhiteSpace(postalCodeModel.Address))
                    {
                        mCommercialInfo.Address = postalCodeSearchResponseModel.PostalCode.Address;
                    }

                    if (!string.IsNullOrWhiteSpace(postalCodeModel.Province))
                    {
                        mCommercialInfo.Province = postalCodeSearchResponseModel.PostalCode.Province;
                    }

                    if (!string.IsNullOrWhiteSpace(postalCodeModel.CityId))
                    {
                        mCommercialInfo.City = postalCodeSearchResponseModel.PostalCode.CityId;
                    }

                    if (!string.IsNullOrEmpty(postalCodeModel.PostalCode))
                    {
                        mCommercialInfo.PostalCode = postalCodeModel.PostalCode;
                    }

                    FillAddressInfo();
                }
            }
        }

        /// <summary>
        /// Refills the whole form from the model; used after a load, after a CNPJ lookup, after an
        /// unauthorized save and when the menu is recreated.
        /// </summary>
        private void FillFields()
        {
            FillPersonType();
            FillContactInfo();
            FillAddressInfo();
            FillStatus();
        }

        /// <summary>
        /// The company name spinner made visible here for JURIDICA is provisional: FillCompanyName,
        /// reached through FillJuridica, decides between the spinner and the free-text field. For
        /// FISICA both stay hidden.
        /// </summary>
        private void FillPersonType()
        {
            ViewVisibilityUtils.SetParentVisible(mNameText, mCommercialInfo.IsFisica());
            ViewVisibilityUtils.SetParentVisible(mCpfText, mCommercialInfo.IsFisica());
            ViewVisibilityUtils.SetParentVisible(mBirthDateText, mCommercialInfo.IsFisica());

            ViewVisibilityUtils.SetVisible(mCompanyTypeSpinnerField, mCommercialInfo.IsJuridica());
            ViewVisibilityUtils.SetVisible(mCompanyNameSpinnerField, mCommercialInfo.IsJuridica());
            ViewVisibilityUtils.SetParentVisible(mCompanyNameText, mCommercialInfo.IsJuridica());
            ViewVisibilityUtils.SetParentVisible(mCnpjText, mCommercialInfo.IsJuridica());

            mFisicaRadio.Checked = mCommercialInfo.IsFisica();
            mJuridicaRadio.Checked = mCommercialInfo.IsJuridica();

            if (mCommercialInfo.IsFisica())
            {
                FillFisica();
            }
            else
            {
                FillJuridica();
            }

            FillBusinessActivity();
        }

        /// <summary>
        /// The CPF is written only when the stored CpfCnpj passes CpfValidator, so a stored CNPJ or
        /// a partial number never appears in the CPF field; otherwise the field keeps its current
        /// text. Because the masked text has the same digits as the model, the CPF handler sees no
        /// change and starts no lookup.
        /// </summary>
        private void FillFisica()
        {
            if (CpfValidator.Validate(mCommercialInfo.CpfCnpj))
            {
                mCpfText.Text = CpfCnpjMaskViewModel.Mask(mCommercialInfo.CpfCnpj);
            }

            mNameText.Text = mCommercialInfo.Name;

            if (!mCommercialInfo.BirthDate.IsNullOrWhiteSpace())
            {
                // The stored birth date is converted to the display format; a blank date leaves
                // the field untouched.
                mBirthDateText.Text = DateFormat.GetDateStringFormatted(mCommercialInfo.BirthDate);
            }
        }

        /// <summary>
        /// Mirrors FillFisica: the CNPJ is written only when the stored number passes
        /// CnpjValidator. Type and name are then rebuilt from any options the lookup provided.
        /// </summary>
        private void FillJuridica()
        {
            if (CnpjValidator.Validate(mCommercialInfo.CpfCnpj))
            {
                mCnpjText.Text = CpfCnpjMaskViewModel.Mask(mCommercialInfo.CpfCnpj);
            }

            mCompanyNameText.Text = mCommercialInfo.Company;

            FillCompanyType();
            FillCompanyName();
        }

        private void FillContactInfo()
        {
            mEmailText.Text = mCommercialInfo.Email;
            // Phones are masked for display; OnTextChanged strips them back to digits when
            // storing.
            mPhoneText.Text = PhoneMaskViewModel.Mask(mCommercialInfo.Phone);
            mMobilePhoneText.Text = PhoneMaskViewModel.Mask(mCommercialInfo.MobilePhone);
        }

        private void FillAddressInfo()
        {
            mPostalCodeText.Text = PostalCodeMaskViewModel.Mask(mCommercialInfo.PostalCode);
            mAddressText.Text = mCommercialInfo.Address;
            mAddressNumberText.Text = mCommercialInfo.AddressNumber;
            mAddressComplementText.Text = mCommercialInfo.Complement;
            mAddressProvinceText.Text = mCommercialInfo.Province;
            // The city is applied by Id, the same value that OnCitySelected and FetchAddress
            // store.
            mCitySearchView.SetSelectedCity(mCommercialInfo.City);
        }

        private void FillBusinessActivity()
        {
            // The visibility condition is the same one ValidateFields uses to decide whether a
            // business activity is required.
            ViewVisibilityUtils.SetParentVisible(mBusinessActivitySearchView, mCommercialInfo.IsBusinessActivityRequired || mCommercialInfo.IsFisica());
            mBusinessActivitySearchView.SetBusinessActivity(mCommercialInfo.BusinessActivity);

            // The radio is set from the activity's type. When the checked state actually changes,
            // CheckedChange switches the search list to match. With no activity, services is the
            // default.
            if (mCommercialInfo.BusinessActivity != null)
            {
                if (mCommercialInfo.BusinessActivity.TypeEnum == BusinessActivityType.SERVICE)
                {
                    mServicesRadio.Checked = true;
                    TextViewUtils.SetParentHint(mBusinessActivityDescriptionText, "Descreva seu serviço");
                }
                else
                {
                    mProductsRadio.Checked = true;
                    TextViewUtils.SetParentHint(mBusinessActivityDescriptionText, "Descreva seu produto");
                }

                // The stored description is shown only for an IsOther activity, and the field is
                // hidden otherwise.
                if (mCommercialInfo.BusinessActivity.IsOther)
                {
                    mBusinessActivityDescriptionText.Text = mCommercialInfo.BusinessActivityDescription;
                }

                ViewVisibilityUtils.SetParentVisible(mBusinessActivityDescriptionText, mCommercialInfo.BusinessActivity.IsOther);
            }
            else
            {
                mServicesRadio.Checked = true;
            }
        }

        /// <summary>
        /// The options come from the revenue lookup when present, otherwise from every CompanyType
        /// name. A new adapter is built on each fill with translation enabled, and picking an item
        /// writes CompanyType into the model and re-checks the save item.
        /// </summary>
        private void FillCompanyType()
        {
            List<string> companyTypeOptions;
            if (mCommercialInfo.CompanyTypeOptions != null)
            {
                companyTypeOptions = mCommercialInfo.CompanyTypeOptions;
            }
            else
            {
                companyTypeOptions = EnumUtils.GetListEnumString<CompanyType>();
            }

            mCompanyTypeSpinnerAdapter = new DefaultGarmeroSpinnerAdapter<string>(this);
            mCompanyTypeSpinnerAdapter.SetPrompt("Selecione o tipo de empresa");
            mCompanyTypeSpinnerAdapter.ShouldTranslate(true);
            mCompanyTypeSpinnerAdapter.SetData(companyTypeOptions);
            mCompanyTypeSpinnerAdapter.OnItemSelected = companyType =>
            {
                mCommercialInfo.CompanyType = companyType;
                EnableSave();
            };

            mCompanyTypeSpinnerField.Spinner.Adapter = mCompanyTypeSpinnerAdapter;

            // A stored type that is missing from the current options leaves the spinner on its
            // prompt and editable. The spinner is locked only when the stored type equals the type
            // the revenue lookup returned.
            if (!string.IsNullOrWhiteSpace(mCommercialInfo.CompanyType)
                && companyTypeOptions.Contains(mCommercialInfo.CompanyType))
            {
                mCompanyTypeSpinnerField.Spinner.SetSelected(mCommercialInfo.CompanyType);

                if (mCommercialInfo.CompanyType == mCommercialInfo.CompanyTypeRevenueService)
                {
                    mCompanyTypeSpinnerField.Spinner.Enabled = false;
                }
                else
                {
                    mCompanyTypeSpinnerField.Spinner.Enabled = true;
                }
            }
            else
            {
                mCompanyTypeSpinnerField.Spinner.Enabled = true;
            }
        }

        /// <summary>
        /// The spinner is used only when CompanyNames contains the current Company, compared
        /// case-insensitively; a null list or no match shows the free-text field. Example: names
        /// ["LOJA A"] and Company "loja a" give the spinner.
        /// </summary>
        private void FillCompanyName()
        {
            var companyNames = mCommercialInfo.CompanyNames;
            if (!(companyNames?.Any(arg => arg.ToLower() == mCommercialInfo.Company.ToLower()) ?? false))
            {
                ViewVisibilityUtils.SetParentVisible(mCompanyNameText, true);
                ViewVisibilityUtils.SetVisible(mCompanyNameSpinnerField, false);
                return;
            }

            mCompanyNameSpinnerAdapter = new DefaultGarmeroSpinnerAdapter<string>(this);
            mCompanyNameSpinnerAdapter.SetPrompt("Selecione o nome da empresa");
            mCompanyNameSpinnerAdapter.SetData(mCommercialInfo.CompanyNames);
            // A pick writes the free-text field, and its TextChanged branch then copies the name
            // into Company, so the model stays fed by one path.
            mCompanyNameSpinnerAdapter.OnItemSelected = companyName =>
            {
                mCompanyNameText.Text = companyName;
                EnableSave();
            };

            mCompanyNameSpinnerField.Spinner.Adapter = mCompanyNameSpinnerAdapter;
            mCompanyNameSpinnerField.Spinner.SetSelected(mCommercialInfo.Company);

            ViewVisibilityUtils.SetVisible(mCompanyNameSpinnerField, true);
            ViewVisibilityUtils.SetParentVisible(mCompanyNameText, false);
        }

        /// <summary>
        /// Sets the status label. DENIED and ANALYZING show the denial reason (or a generic text
        /// when there is none) in the warning color. PENDING warns only when the loaded data
        /// already had a CpfCnpj. AWAITING_ACTION_AUTHORIZATION names the device type. Any other
        /// status hides the label.
        /// </summary>
        private void FillStatus()
        {
            ViewVisibilityUtils.SetVisible(mStatusDisplayText, true);
            if (mCommercialInfo.CommercialInfoStatus == CommercialInfoStatus.DENIED ||
                mCommercialInfo.CommercialInfoStatus == CommercialInfoStatus.ANALYZING)
            {
                string text;
                if (mCommercialInfo.DenialReason != null)
                {
                    text = AndroidString.Get(Resource.String.customer_denial_reason_with_message, mCommercialInfo.DenialReason);
                }
                else
                {
                    text = AndroidString.Get(Resource.String.customer_denial_reason_no_message);
                }

                mStatusDisplayText.Text = text;
                mStatusDisplayText.SetTextColor(ColorUtils.WARNING);
            }
            else if (mCommercialInfo.CommercialInfoStatus == CommercialInfoStatus.PENDING && !mOriginalCommercialInfo.CpfCnpj.IsNullOrWhiteSpace())
            {
                mStatusDisplayText.Text = AndroidString.Get(Resource.String.onboarding_complete_one_or_more_information);
                mStatusDisplayText.SetTextColor(ColorUtils.ATTENTION);
            }
            else if (mCommercialInfo.CommercialInfoStatus == CommercialInfoStatus.AWAITING_ACTION_AUTHORIZATION)
            {
                mStatusDisplayText.Text = $"Aguardando autorização via {AuthorizationDeviceService.DeviceTypeName}";
                mStatusDisplayText.SetTextColor(ColorUtils.ATTENTION);
            }
            else
            {
                ViewVisibilityUtils.SetVisible(mStatusDisplayText, false);
            }
        }

        /// <summary>
        /// Validation stops at the first failing field and is tracked. The overlay is created with
        /// an empty message because DisplayConfirmationDialogIfNecessary sets its own text and
        /// ExecuteSave reuses it.
        /// </summary>
        private async Task Save()
        {
            if (!ValidateFields())
            {
                MobileAlertManager.TrackAction(nameof(InformationCommercialFragment) + "."
                                                                                    + nameof(Save), "Fields não validos");
                return;
            }

            var fullScreenCrossLoading = FullScreenCrossLoading.Create(Activity, string.Empty);

            var shouldContinueSave = await DisplayConfirmationDialogIfNecessary(fullScreenCrossLoading);
            if (shouldContinueSave)
            {
                await ExecuteSave(fullScreenCrossLoading);
            }
        }

        /// <summary>
        /// The overlay is reused when it is still showing. When a confirmation dialog was shown,
        /// the overlay was already dismissed, so a new one is created.
        /// </summary>
        private async Task ExecuteSave(FullScreenCrossLoading fullScreenCrossLoading)
        {
            if (fullScreenCrossLoading.IsShowing)
            {
                fullScreenCrossLoading.SetMessage("Salvando informações");
            }
            else
            {
                fullScreenCrossLoading = FullScreenCrossLoading.Create(Activity, "Salvando informações");
            }

            // Computed from the baseline before a successful save can replace it; a blank original
            // CpfCnpj means this is the first save.
            var isFirstSave = mOriginalCommercialInfo.CpfCnpj.IsNullOrWhiteSpace();
            MobileAlertManager.TrackAction(nameof(InformationCommercialFragment) + "." + nameof(Save), "Salvou. FirstSave: " + isFirstSave);

            var request = await ApiAccountActions.SaveCommercialInfo(mCommercialInfo);

            if (request.GetResponse(out CommercialInfoDTO customerInfo))
            {
                // For JURIDICA, a changed city triggers a reload of the account configuration
                // before authorization.
                if (mCommercialInfo.IsJuridica() && mOriginalCommercialInfo.City != mCommercialInfo.City)
                {
                    await AccountService.FetchAndSaveAccountConfig();
                }

                // The manager receives the returned status and the overlay's SetMessage, so it can
                // report progress on the same overlay.
                var commercialCriticalActionSingleAuthorizationManager =
                    new CommercialCriticalActionSingleAuthorizationManager(BaseActivity, customerInfo.CommercialInfoStatus,
                        fullScreenCrossLoading.SetMessage);

                var successAuthorization = await commercialCriticalActionSingleAuthorizationManager.Authorize(customerInfo.CriticalAction);
                {
                    // On success the data is reloaded from the server. Otherwise the server's copy
                    // becomes both the working model and the baseline, so HasChanges starts from
                    // what was saved.
                    if (successAuthorization)
                    {
                        Fetch();
                    }
                    else
                    {
                        mCommercialInfo = customerInfo;
                        mOriginalCommercialInfo = ReflectionUtils.Clone(customerInfo);
                        FillFields();
                    }
                }

                // The save item is hidden after any accepted save. On the first save the host
                // moves on to tab 1.
                BaseActivity.SetNecessaryUpdate();
                mSaveItem.SetVisible(false);

                if (isFirstSave)
                {
                    HostFragment.SetTab(1);
                }

                OnboardingTracker.CommercialInfoSave();
                DialogUtils.TryDismiss(fullScreenCrossLoading);
                return;
            }

            // On a failed save the overlay is closed, the error message is tracked, and the
            // request error is shown; the edits stay in the model.
            DialogUtils.TryDismiss(fullScreenCrossLoading);
            OnboardingTracker.CommercialInfoSave(request.ErrorMessage);
            GarmeroSnackbar.Show(Activity, request);
        }

        /// <summary>
        /// Returns true when the save should go on. It asks for the number of documents already
        /// sent, and when the resend-all warning does not apply it checks the new-documents
        /// warning.
        /// </summary>
        private async Task<bool> DisplayConfirmationDialogIfNecessary(FullScreenCrossLoading crossLoading)
        {
            crossLoading.SetMessage("Validando alterações");
            var numberOfDocumentsSent = await ApiDocumentActions.GetNumberOfDocumentsSent();

            if (numberOfDocumentsSent.GetResponse(out JObject response))
            {
                // A missing count becomes -1 and is reported, yet -1 is still passed to both
                // warning checks.
                var documentsSent = response.GetValue("documentsSent")?.Value<int>() ?? -1;
                if (documentsSent == -1)
                {
                    MobileAlertManager.Alert(nameof(InformationCommercialFragment) + "." + nameof(DisplayConfirmationDialogIfNecessary), "Cast failed - " + response.TrySerializeObject());
                }

                MaterialDialog dialog = null;
                if (AccountUpdateService.ShouldWarnAboutResendAllDocuments(mOriginalCommercialInfo, mCommercialInfo, documentsSent))
                {
                    dialog = MaterialDialogManager.Create(Activity, Resource.String.account_update_dialog_send_all_documents);
                }
                else if (AccountUpdateService.ShouldWarnAboutSentNewDocuments(mOriginalCommercialInfo, mCommercialInfo, documentsSent))
                {
                    dialog = MaterialDialogManager.Create(Activity, Resource.String.account_update_dialog_send_new_documents);
                }

                // With no warning to show, the overlay stays up and the save proceeds.
                if (dialog == null)
                {
                    return true;
                }

                crossLoading.Dismiss();

                // The awaited result comes from the dialog. Positive gives true; negative gives
                // false and dismisses; any dismissal gives false.
                var taskCompletionSource = new SafeTaskCompletionSource<bool>();

                // The message variant depends on whether PixService allows Pix to be shown.
                var garmeroMessage = PixService.CanDisplayPix() ? Resource.String.account_update_dialog_send_new_documents_with_pix_email : Resource.String.account_update_dialog_send_new_documents_without_pix_email;
                dialog.SetGarmeroMessage(garmeroMessage);
                dialog.SetPositiveButton(Resource.String.understood, () => taskCompletionSource.SetResult(true));
                dialog.SetNegativeButton(Resource.String.cancel, () =>
                {
                    taskCompletionSource.SetResult(false);
                    dialog.Dismiss();
                });
                dialog.SetOnDismissListener(() => taskCompletionSource.SetResult(false));
                return await taskCompletionSource.Task;
            }

            // If the count request fails, the save is cancelled and the request error is shown.
            crossLoading.Dismiss();
            GarmeroSnackbar.Show(this, numberOfDocumentsSent);
            return false;
        }

        /// <summary>
        /// Checks in a fixed order and returns false at the first failure;
        /// EditTextUtils.ValidateField marks the offending field. The CPF, CNPJ, birth date, email,
        /// mobile phone and postal code checks read the model, not the field text. Phone and
        /// complement are not checked.
        /// </summary>
        private bool ValidateFields()
        {
            //PhysicalPerson
            if (mCommercialInfo.PersonTypeEnum == PersonTypeEnum.FISICA)
            {
                if (!EditTextUtils.ValidateField(mCpfText, () => CpfValidator.Validate(mCommercialInfo.CpfCnpj)))
                {
                    return false;
                }

                // The stored birth date is formatted back before validation. A raw invalid string
                // kept by the birth date handler therefore fails here.
                if (!EditTextUtils.ValidateField(mBirthDateText, () => DateValidator.Validate(DateFormat.GetDateStringFormatted(mCommercialInfo.BirthDate))))
                {
                    return false;
                }

                if (!EditTextUtils.ValidateField(mNameText))
                {
                    return false;
                }
            }

            //LegalPerson
            if (mCommercialInfo.PersonTypeEnum == PersonTypeEnum.JURIDICA)
            {
                if (!EditTextUtils.ValidateField(mCnpjText, () => CnpjValidator.Validate(mCommercialInfo.CpfCnpj)))
                {
                    return false;
                }

                if (string.IsNullOrWhiteSpace(mCommercialInfo.CompanyType))
                {
                    mCompanyTypeSpinnerField.SetError("É necessário selecionar o tipo de empresa");
                    return false;
                }

                // A visible name spinner requires a selected Company. Otherwise the free-text
                // company field must pass its own check.
                if (ViewVisibilityUtils.IsVisible(mCompanyNameSpinnerField))
                {
                    if (string.IsNullOrWhiteSpace(mCommercialInfo.Company))
                    {
                        mCompanyNameSpinnerField.SetError("É necessário selecionar o nome da empresa");
                        return false;
                    }
                }
                else if (!EditTextUtils.ValidateField(mCompanyNameText))
                {
                    return false;
                }
            }

            //Business Activity Validation
            if (mCommercialInfo.IsBusinessActivityRequired || mCommercialInfo.IsFisica())
            {
                if (!mBusinessActivitySearchView.ValidateField())
                {
                    return false;
                }

                // An IsOther activity also needs its description filled.
                if (mCommercialInfo.BusinessActivity.IsOther &&
                    !EditTextUtils.ValidateField(mBusinessActivityDescriptionText))
                {
                    return false;
                }
            }

            // A province without a selected city blocks the save with a snackbar instead of a
            // field error.
            if (!string.IsNullOrWhiteSpace(mCommercialInfo.Province) && mCommercialInfo.City == null)
            {
                GarmeroSnackbar.Build(Activity)
                    .WithText(Resource.String.account_update_dialog_province_without_city)
                    .Show(true);
                return false;
            }

            //Contact Information Validation
            if (!EditTextUtils.ValidateField(mEmailText,
                () => EmailValidator.Validate(mCommercialInfo.Email)))
            {
                return false;
            }

            if (!EditTextUtils.ValidateField(mMobilePhoneText,
                () => MobilePhoneValidator.Validate(mCommercialInfo.MobilePhone)))
            {
                return false;
            }

            //Address Information Validation
            if (!EditTextUtils.ValidateField(mPostalCodeText, () => PostalCodeValidator.Validate(mCommercialInfo.PostalCode)))
            {
                return false;
            }

            if (!EditTextUtils.ValidateField(mAddressText))
            {
                return false;
            }

            if (!EditTextUtils.ValidateField(mAddressNumberText))
            {
                return false;
            }

            if (!EditTextUtils.ValidateField(mAddressProvinceText))
            {
                return false;
            }
            return true;
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (sender == mCpfText)
                {
                    MobileAlertManager.TrackAction(nameof(InformationCommercialFragment) + "." + nameof(OnTextChanged), "CPF");
                    // The mask is applied before Text is read, so the length checks below compare
                    // against masked forms. Example: a full CPF such as "999.999.999-99" is 14
                    // characters.
                    EditTextUtils.ApplyCpfMask(mCpfText, OnTextChanged, e);

                    // The comparison uses digits only, so a refill that writes the same number
                    // starts no lookup. A full, valid CPF starts the lookup only when the birth
                    // date is already valid; a full, invalid one marks the field. The digits are
                    // stored in the model even when incomplete.
                    if (StringUtils.RemoveAllExceptNumbers(mCpfText.Text) != mCommercialInfo.CpfCnpj)
                    {
                        if (mCpfText.Text.Length == "999.999.999-99".Length)
                        {
                            if (CpfValidator.Validate(mCpfText.Text))
                            {
                                Activity.RunOnUiThread(async () =>
                                {
                                    if (DateValidator.Validate(mBirthDateText.Text))
                                    {
                                        await FetchCpfRevenueService();
                                    }
                                });
                            }
                            else
                            {
                                EditTextUtils.ValidateField(mCpfText, () => { return CpfValidator.Validate(mCpfText.Text); });
                            }
                        }

                        mCommercialInfo.CpfCnpj = StringUtils.RemoveAllExceptNumbers(mCpfText.Text);
                    }
                }

                if (sender == mCnpjText)
                {
                    MobileAlertManager.TrackAction(nameof(InformationCommercialFragment) + "." + nameof(OnTextChanged), "CNPJ");
                    // The CNPJ branch works like the CPF branch, except that a full masked CNPJ is
                    // 18 characters ("99.999.999/9999-99") and its lookup needs no birth date.
                    EditTextUtils.ApplyCnpjMask(mCnpjText, OnTextChanged, e);

                    if (StringUtils.RemoveAllExceptNumbers(mCnpjText.Text) != mCommercialInfo.CpfCnpj)
                    {
                        if (mCnpjText.Text.Length == "99.999.999/9999-99".Length)
                        {
                            if (CnpjValidator.Validate(mCnpjText.Text))
                            {
                                Activity.RunOnUiThread(async () =>
                                {
                                    await FetchCnpjRevenueService(mCnpjText.Text);
                                });
                            }
                            else
                            {
                                EditTextUtils.ValidateField(mCnpjText, () => { return CnpjValidator.Validate(mCnpjText.Text); });
                            }
                        }

                        mCommercialInfo.CpfCnpj = StringUtils.RemoveAllExceptNumbers(mCnpjText.Text);
                    }
                }

                if (sender == mPostalCodeText)
                {
                    MobileAlertManager.TrackAction(nameof(InformationCommercialFragment) + "." + nameof(OnTextChanged), "PostalCode");
                    EditTextUtils.ApplyPostalCodeMask(mPostalCodeText, OnTextChanged, e);

                    // Both sides are reduced to digits because the model may hold a formatted
                    // postal code. A full masked code is 9 characters ("99999-999"), and it starts
                    // the address lookup under an overlay.
                    if (StringUtils.RemoveAllExceptNumbers(mPostalCodeText.Text) != StringUtils.RemoveAllExceptNumbers(mCommercialInfo.PostalCode))
                    {
                        if (mPostalCodeText.Text.Length == "99999-999".Length)
                        {
                            Activity.RunOnUiThread(async () =>
                            {
                                var progressDialog = FullScreenCrossLoading.Create(Context, Resource.String.action_search_revenueService);
                                await FetchAddress(mPostalCodeText.Text);
                                DialogUtils.TryDismiss(progressDialog);
                            });
                        }

                        mCommercialInfo.PostalCode = StringUtils.RemoveAllExceptNumbers(mPostalCodeText.Text);
                    }
                }

                if (sender == mBirthDateText)
                {
                    MobileAlertManager.TrackAction(nameof(InformationCommercialFragment) + "." + nameof(OnTextChanged), "BirthDate");
                    EditTextUtils.ApplyBirthDateMask(mBirthDateText, OnTextChanged, e);

                    // Compared with the model date in display format, so a refill does not start a
                    // lookup. At the full 10 characters, a valid date starts the CPF lookup if the
                    // CPF is valid, and an invalid date shows a snackbar.
                    if (mBirthDateText.Text != DateFormat.GetDateStringFormatted(mCommercialInfo.BirthDate))
                    {
                        if (mBirthDateText.Text.Length == "99/99/9999".Length)
                        {

                            if (DateValidator.Validate(mBirthDateText.Text))
                            {
                                Activity.RunOnUiThread(async () =>
                                {
                                    if (CpfValidator.Validate(mCpfText.Text))
                                    {
                                        await FetchCpfRevenueService();
                                    }
                                });
                            }
                            else
                            {
                                GarmeroSnackbar.Build(Activity).WithText(
                                    "Data de nascimento informada é inválida").Show(true);
                            }
                        }

                        // A valid date is stored in API format; an invalid one is stored as typed,
                        // which ValidateFields later rejects.
                        if (DateValidator.Validate(mBirthDateText.Text))
                        {
                            mCommercialInfo.BirthDate = DateFormat.GetDateFromString(mBirthDateText.Text).ToApiRequest();
                        }
                        else
                        {
                            mCommercialInfo.BirthDate = mBirthDateText.Text;
                        }
                    }
                }

                if (sender == mPhoneText)
                {
                    MobileAlertManager.TrackAction(nameof(InformationCommercialFragment) + "." + nameof(OnTextChanged), nameof(mPhoneText));
                    EditTextUtils.ApplyPhoneMask(mPhoneText, OnTextChanged, e);
                    // Both phone fields store digits only, with no length check here; only the
                    // mobile phone is validated on save.
                    mCommercialInfo.Phone = StringUtils.RemoveAllExceptNumbers(mPhoneText.Text);
                }

                if (sender == mMobilePhoneText)
                {
                    MobileAlertManager.TrackAction(nameof(InformationCommercialFragment) + "." + nameof(OnTextChanged), nameof(mMobilePhoneText));
                    EditTextUtils.ApplyPhoneMask(mMobilePhoneText, OnTextChanged, e);
                    mCommercialInfo.MobilePhone = StringUtils.RemoveAllExceptNumbers(mMobilePhoneText.Text);
                }

                if (sender == mCompanyNameText)
                {
                    MobileAlertManager.TrackAction(nameof(InformationCommercialFragment) + "." + nameof(OnTextChanged), nameof(mCompanyNameText));
                    mCommercialInfo.Company = mCompanyNameText.Text;
                }

                // The typed name goes to the model like the other fields (it was never copied).
                if (sender == mNameText)
                {
                    // No tracking call is made for the name field, unlike the neighboring
                    // branches.
                    mCommercialInfo.Name = mNameText.Text;
                }

                if (sender == mEmailText)
                {
                    MobileAlertManager.TrackAction(nameof(InformationCommercialFragment) + "." + nameof(OnTextChanged), nameof(mEmailText));
                    mCommercialInfo.Email = mEmailText.Text;
                }

                if (sender == mAddressText)
                {
                    MobileAlertManager.TrackAction(nameof(InformationCommercialFragment) + "." + nameof(OnTextChanged), nameof(mAddressText));
                    mCommercialInfo.Address = mAddressText.Text;
                }

                if (sender == mAddressNumberText)
                {
                    MobileAlertManager.TrackAction(nameof(InformationCommercialFragment) + "." + nameof(OnTextChanged), nameof(mAddressNumberText));
                    mCommercialInfo.AddressNumber = mAddressNumberText.Text;
                }

                if (sender == mAddressProvinceText)
                {
                    MobileAlertManager.TrackAction(nameof(InformationCommercialFragment) + "." + nameof(OnTextChanged), nameof(mAddressProvinceText));
                    mCommercialInfo.Province = mAddressProvinceText.Text;
                }

                if (sender == mAddressComplementText)
                {
                    MobileAlertManager.TrackAction(nameof(InformationCommercialFragment) + "." + nameof(OnTextChanged), nameof(mAddressComplementText));
                    mCommercialInfo.Complement = mAddressComplementText.Text;
                }

                if (sender == mBusinessActivityDescriptionText)
                {
                    MobileAlertManager.TrackAction(nameof(InformationCommercialFragment) + "." + nameof(OnTextChanged), nameof(mBusinessActivityDescriptionText));
                    mCommercialInfo.BusinessActivityDescription = mBusinessActivityDescriptionText.Text;
                }

                // Runs after every change, including those caused by refills, so the save item
                // always reflects HasChanges.
                EnableSave();
            }
            catch (Exception err)
            {
                MobileAlertManager.Alert(err, nameof(InformationCommercialFragment) + "." + nameof(OnTextChanged), MobileAlertManager.ValidateParameters(IsAdded, Activity, mCommercialInfo));
            }
        }

        /// <summary>
        /// When the menu is recreated after the data has loaded, the form is refilled. The save
        /// item always starts hidden until an edit calls EnableSave, and each creation tracks a
        /// screen-open event.
        /// </summary>
        public override void OnCreateMenu(IMenu item)
        {
            if (mCommercialInfo != null)
            {
                FillFields();
            }

            mSaveItem = item.Add(Resource.String.save);
            mSaveItem.SetShowAsActionFlags(ShowAsAction.Always | ShowAsAction.WithText);
            mSaveItem.SetVisible(false);
            OnboardingTracker.CommercialInfoOpen();
            base.OnCreateMenu(item);
        }

        /// <summary>
        /// The item is shown when the baseline has no CpfCnpj at all, or when HasChanges finds a
        /// difference.
        /// </summary>
        private void EnableSave()
        {
            mSaveItem?.SetVisible(mOriginalCommercialInfo.CpfCnpj == null || HasChanges());
        }

        /// <summary>
        /// BusinessActivity is compared separately from the top-level comparison.
        /// </summary>
        private bool HasChanges()
        {
            return ObjectUtils.HasChanges(mCommercialInfo, mOriginalCommercialInfo)
                || ObjectUtils.HasChanges(mCommercialInfo.BusinessActivity, mOriginalCommercialInfo.BusinessActivity);
        }

        /// <summary>
        /// Returns false when an open city search or the business activity search consumed the back
        /// press; otherwise the base behavior applies.
        /// </summary>
        public override bool OnBackPressed()
        {
            if (mCitySearchView.CitySearchVisible && mCitySearchView.Opened)
            {
                mCitySearchView.HideCitySearch();
                return false;
            }

            if (mBusinessActivitySearchView.OnBackPressed())
            {
                return false;
            }

            return base.OnBackPressed();
        }

        /// <summary>
        /// An external signal that the data changed reloads it, which also resets the baseline.
        /// </summary>
        public override void OnUpdateNecessary()
        {
            base.OnUpdateNecessary();
            Fetch();
        }

        public override bool OnMenuItemSelected(IMenuItem item)
        {
            if (item == mSaveItem)
            {
                // Save runs on the main thread because it shows dialogs and writes views; the base
                // handler is still called for every item.
                GarmeroMainThread.InvokeOnMainThreadAsync(Save);
            }

            return base.OnMenuItemSelected(item);
        }
    }
}
