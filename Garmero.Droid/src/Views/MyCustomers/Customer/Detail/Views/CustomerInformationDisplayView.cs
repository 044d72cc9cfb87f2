/*
 * Fills a customer detail panel from a CustomerModel by passing each field's text, masked where it
 * is a document number, phone or postal code, to the base class's SetOrShowEmptyFieldMessage under
 * that field's view id. The city is resolved asynchronously through CityUtils, so that field may
 * be filled after SetData has returned to its caller.
 */
using Android.Content;
using Android.Util;
using Garmero.Core;

namespace Garmero.Droid.Views.MyCustomers.Customer.Detail.Views
{
    public class CustomerInformationDisplayView : BaseDataDisplay
    {
        protected override int LayoutResource => Resource.Layout.customer_information_display_view;

        public CustomerInformationDisplayView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        /// <summary>
        /// Because this is async void, callers cannot await it. Every field except the city is set
        /// before the first await.
        /// </summary>
        public async void SetData(CustomerModel customerModel)
        {
            // Edit permission is applied before any field is filled.
            SetEditEnabled(customerModel.CanEdit);

            SetOrShowEmptyFieldMessage(Resource.Id.customerInformationDisplayView_nameTextView, customerModel.Name);
            SetOrShowEmptyFieldMessage(Resource.Id.customerInformationDisplayView_cpfTextView, CpfCnpjMaskViewModel.Mask(customerModel.CpfCnpj));
            SetOrShowEmptyFieldMessage(Resource.Id.customerInformationDisplayView_emailTextView, customerModel.Email);
            SetOrShowEmptyFieldMessage(Resource.Id.customerInformationDisplayView_phoneTextView, PhoneMaskViewModel.Mask(customerModel.Phone));
            SetOrShowEmptyFieldMessage(Resource.Id.customerInformationDisplayView_mobilePhoneTextView, PhoneMaskViewModel.Mask(customerModel.MobilePhone));
            SetOrShowEmptyFieldMessage(Resource.Id.customerInformationDisplayView_additionalEmailsTextView, customerModel.AdditionalEmails?.Replace(",", "\n"));

            SetOrShowEmptyFieldMessage(Resource.Id.customerInformationDisplayView_postalCodeTextView, PostalCodeMaskViewModel.Mask(customerModel.PostalCode));
            SetOrShowEmptyFieldMessage(Resource.Id.customerInformationDisplayView_streetTextView, customerModel.Address);
            SetOrShowEmptyFieldMessage(Resource.Id.customerInformationDisplayView_numberTextView, customerModel.AddressNumber);
            
            SetOrShowEmptyFieldMessage(Resource.Id.customerInformationDisplayView_stateTextView, customerModel.Province);
            SetOrShowEmptyFieldMessage(Resource.Id.customerInformationDisplayView_complementTextView, customerModel.Complement);
            
            // Only a non-empty city name is looked up. If no city model is found, the city view is
            // hidden instead of getting the empty-field treatment.
            if (!string.IsNullOrEmpty(customerModel.City))
            {
                var cityModel = await CityUtils.GetCityModel(customerModel.City);

                if (cityModel.IsNotNull())
                {
                    SetOrShowEmptyFieldMessage(Resource.Id.customerInformationDisplayView_cityTextView, CityUtils.BuildText(cityModel));
                }
                else
                {
                    Hide(Resource.Id.customerInformationDisplayView_cityTextView);
                }
            }
            else
            {
                // City is null or empty here, so it takes the same path as the other blank fields.
                SetOrShowEmptyFieldMessage(Resource.Id.customerInformationDisplayView_cityTextView, customerModel.City);
            }
        }
    }
}
