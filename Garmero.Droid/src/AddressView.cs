/*
 * A form block for entering a postal address. It inflates the address layout, hooks its five text
 * fields to one shared TextChanged handler and passes each change to the matching callback. Postal
 * code input is masked as it is typed. When the masked code reaches nine characters, SearchAddress
 * looks it up through ApiAddressActions and fills the address, province and city from the reply.
 * The reply also sets the City and PostalCode properties, and ValidateFields later checks the
 * typed code against that stored PostalCode.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Utils.Views;
using AndroidX.AppCompat.Widget;

namespace Garmero.Droid
{
    public class AddressView : LinearLayout
    {
        TextView informationTitle;

        AppCompatEditText postalCodeText;
        AppCompatEditText addressText;
        AppCompatEditText addressNumberText;
        AppCompatEditText provinceText;
        AppCompatEditText complementText;

        /// <summary>
        /// City and PostalCode hold the values from the last successful lookup, or whatever a
        /// caller assigns. SetCustomerModel sets City directly, and ValidateFields reads
        /// PostalCode.
        /// </summary>
        public string City { get; set; }
        public string PostalCode { get; set; }

        public bool TitleVisible
        {
            // Reports false when the title view was not found; setting the property then does
            // nothing.
            get => informationTitle != null && informationTitle.IsVisible();
            set => informationTitle?.SetVisible(value);
        }

        CitySearchView citySearchView;

        public Action<string> OnAddressTextChanged { get; set; }
        public Action<string> OnAddressNumberTextChanged { get; set; }
        public Action<string> OnProvinceTextChanged { get; set; }
        public Action<string> OnComplementTextChanged { get; set; }
        public Action<string> OnPostalCodeTextChanged { get; set; }
        public Action<string> OnCitySelected { get; set; }

        public AddressView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            var view = LayoutInflater.FromContext(context).Inflate(Resource.Layout.cell_address_information, this);

            informationTitle = FindViewById<TextView>(Resource.Id.address_information_title);

            postalCodeText = view.FindViewById<AppCompatEditText>(Resource.Id.addressInformation_postalCodeText);
            addressText = view.FindViewById<AppCompatEditText>(Resource.Id.addressInformation_addressText);
            addressNumberText = view.FindViewById<AppCompatEditText>(Resource.Id.addressInformation_addressNumberText);
            provinceText = view.FindViewById<AppCompatEditText>(Resource.Id.addressInformation_provinceText);
            complementText = view.FindViewById<AppCompatEditText>(Resource.Id.addressInformation_complementText);

            citySearchView = view.FindViewById<CitySearchView>(Resource.Id.addressInformation_citySearchMaterialView);

            postalCodeText.TextChanged += TextChanged;
            addressText.TextChanged += TextChanged;
            addressNumberText.TextChanged += TextChanged;
            provinceText.TextChanged += TextChanged;
            complementText.TextChanged += TextChanged;

            // The city picker passes back a model, and only its Id, as a string, is forwarded.
            citySearchView.OnCitySelected = (cityModel) => OnCitySelected?.Invoke(cityModel.Id.ToString());
        }

        /// <summary>
        /// The sender comparisons send each field's change to its own callback. Only the postal
        /// code field gets extra work: masking, and possibly a lookup.
        /// </summary>
        async void TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (sender == addressText)
                OnAddressTextChanged?.Invoke(addressText.Text);

            if (sender == addressNumberText)
                OnAddressNumberTextChanged?.Invoke(addressNumberText.Text);

            if (sender == provinceText)
                OnProvinceTextChanged?.Invoke(provinceText.Text);

            if (sender == complementText)
                OnComplementTextChanged?.Invoke(complementText.Text);

            if (sender == postalCodeText)
            {
                // Writing Text raises TextChanged again, so the handler is detached first. Without
                // this, the masked write would re-enter this branch and mask its own output.
                postalCodeText.TextChanged -= TextChanged;

                // The mask receives the event's new text plus the counts of removed and added
                // characters, so deletions and insertions can be treated differently.
                postalCodeText.Text = PostalCodeMaskViewModel.Mask(e.Text.ToString(), e.BeforeCount, e.AfterCount);

                postalCodeText.TextChanged += TextChanged;

                // Replacing the text moves the caret, so it is put back at the end for continued
                // typing.
                postalCodeText.SetSelection(postalCodeText.Text.Length);

                // A lookup starts only when the masked text is exactly nine characters long. Every
                // edit that lands on that length starts another one.
                if (postalCodeText.Text.Length == 9)
                {
                    // The progress dialog stays open across the await and is dismissed once
                    // SearchAddress returns.
                    var progressDialog = GarmeroProgressDialog.Create(Context);

                    await SearchAddress(postalCodeText.Text);

                    progressDialog.TryDismiss();
                }
            }
        }

        public async Task SearchAddress(string postalCode)
        {
            var result = await ApiAddressActions.Get(postalCode);

            var addressModel = (PostalCodeSearchResponseModel)result.ResponseGet;

            // ResponseRequest tells whether the request went through. A failed request shows a
            // retry toast, while a reply whose Success is false leaves every field unchanged.
            if (result.ResponseRequest)
            {
                var responseAddress = addressModel.PostalCode;

                if (addressModel.Success)
                {
                    PostalCode = responseAddress.PostalCode;

                    // Only non-empty values overwrite the fields, so a partial reply keeps what
                    // the user already typed.
                    if (!string.IsNullOrEmpty(responseAddress.Address))
                        addressText.Text = responseAddress.Address;

                    if (!string.IsNullOrEmpty(responseAddress.Province))
                        provinceText.Text = responseAddress.Province;

                    // City, the postal code callback and the city callback are updated only when
                    // the reply carries a city id. Without one, PostalCode is still stored but no
                    // callback fires.
                    if (!string.IsNullOrEmpty(responseAddress.CityId))
                    {
                        City = responseAddress.CityId;

                        OnPostalCodeTextChanged?.Invoke(responseAddress.PostalCode);

                        citySearchView.SetSelectedCity(City);

                        OnCitySelected?.Invoke(City);
                    }
                }
            }
            else
                CustomToast.Create(Resource.String.error_try_again);
        }

        /// <summary>
        /// Fields are checked in order, and the first failure returns false. The complement field
        /// is never checked, so it is optional.
        /// </summary>
        public bool ValidateFields()
        {
            if (!postalCodeText.ValidateField(() => PostalCodeValidator.Validate(postalCodeText.Text)))
                return false;

            // The typed code must match the stored PostalCode by digits alone. For example,
            // "12-34" and "1234" both reduce to "1234" and pass.
            if (StringUtils.RemoveAllExceptNumbers(postalCodeText.Text) != StringUtils.RemoveAllExceptNumbers(PostalCode))
            {
                CustomToast.Create(Resource.String.error_try_again);
                return false;
            }

            if (!addressNumberText.ValidateField())
                return false;
            if (!addressText.ValidateField())
                return false;
            if (!provinceText.ValidateField())
                return false;

            return true;
        }

        /// <summary>
        /// Each Set...Text method ignores null or empty input, so it can fill a field but never
        /// clear one; ClearFields does the clearing.
        /// </summary>
        public void SetPostalCodeText(string postalCode)
        {
            if (!string.IsNullOrEmpty(postalCode))
                postalCodeText.Text = postalCode;
        }

        public void SetAddressText(string address)
        {
            if (!string.IsNullOrEmpty(address))
                addressText.Text = address;
        }

        public void SetAddressNumberText(string addressNumber)
        {
            if (!string.IsNullOrEmpty(addressNumber))
                addressNumberText.Text = addressNumber;
        }

        public void SetProvinceText(string province)
        {
            if (!string.IsNullOrEmpty(province))
                provinceText.Text = province;
        }

        public void SetComplementText(string complement)
        {
            if (!string.IsNullOrEmpty(complement))
                complementText.Text = complement;
        }

        /// <summary>
        /// Both SetCity overloads only select a city in the search view. Neither assigns the City
        /// property.
        /// </summary>
        public void SetCity(CityModel city)
        {
            if (city != null)
                citySearchView.SetSelectedCity(city);
        }

        public void SetCity(string cityId)
        {
            if (!string.IsNullOrEmpty(cityId))
                citySearchView.SetSelectedCity(cityId);
        }

        /// <summary>
        /// Returns true when an open city search was closed, which tells the caller the back press
        /// has been handled.
        /// </summary>
        public bool OnBackpressed()
        {
            if (citySearchView.CitySearchVisible && citySearchView.Opened)
            {
                citySearchView.HideCitySearch();

                return true;
            }

            return false;
        }

        public void SetAddressTitleVisible(bool visible)
        {
            var view = FindViewById<TextView>(Resource.Id.address_information_title);

            view.SetVisible(visible);
        }

        /// <summary>
        /// City is assigned before the fields are filled. Setting the postal code text fires
        /// TextChanged, so a code that masks to nine characters also starts a lookup here.
        /// </summary>
        public void SetCustomerModel(CustomerModel customerModel)
        {
            City = customerModel.City;

            SetPostalCodeText(customerModel.PostalCode);
            SetAddressText(customerModel.Address);
            SetAddressNumberText(customerModel.AddressNumber);
            SetProvinceText(customerModel.Province);
            SetComplementText(customerModel.Complement);
            SetCity(customerModel.City);
        }

        /// <summary>
        /// Empties the five text fields and the city search text. The City and PostalCode
        /// properties keep their previous values.
        /// </summary>
        public void ClearFields()
        {
            postalCodeText.Clear();
            addressText.Clear();
            addressNumberText.Clear();
            provinceText.Clear();
            complementText.Clear();
            citySearchView.GetGarmeroEditText().Text = "";
        }
    }
}
