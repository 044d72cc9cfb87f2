/*
 * Full-screen dialog that swaps two child steps in one container: an info fragment whose callback
 * replaces it with an address form, and a form whose callback hands itself to SaveAddress.
 * SaveAddress reads the form's fields, sends them as an update of the card passed in through
 * Create's arguments, and on success dismisses the dialog with a confirmation. The dialog should
 * be built with Create, because OnViewCreated reads the card from Arguments, and it is shown under
 * TAG through Show.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Garmero.Core;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.DeliveryFailed;

namespace Garmero.Droid
{
    /// <summary>
    /// Opened from the "card not delivered" push: explains the failed delivery, then asks for the
    /// delivery address and saves it on the card.
    /// </summary>
    public class GarmeroCardDeliveryFailedDialog : BaseDialogFragment
    {
        protected override string TAG => nameof(GarmeroCardDeliveryFailedDialog);

        protected override int ContentResource => Resource.Layout.garmero_card_delivery_failed_dialog;

        protected override bool FullScreenDialog => true;

        private GarmeroCardModel mGarmeroCardModel;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // The card comes from the bundle that Create puts in Arguments; its Id is used later
            // when saving.
            mGarmeroCardModel = BundleUtils.GetModel<GarmeroCardModel>(Arguments);

            // The info step's callback ignores its argument and only moves on to the form, whose
            // callback is SaveAddress.
            ShowStep(new GarmeroCardDeliveryFailedInfoFragment(_ => ShowStep(new GarmeroCardDeliveryFailedAddressFormFragment(SaveAddress))));
        }

        private void ShowStep(Fragment fragment)
        {
            ChildFragmentManager
                .BeginTransaction()
                .Replace(Resource.Id.fragment_container, fragment)
                .CommitNowAllowingStateLoss();
        }

        /// <summary>
        /// The form has validated its fields; their values are read from its views.
        /// </summary>
        private void SaveAddress(Fragment addressFormFragment)
        {
            var formView = addressFormFragment.View;
            var parameters = new ApiGlobalParameters();

            var map = new Map();
            // Only the digits of the postal code are sent, so "01310-100" becomes "01310100".
            map.Add(parameters.postalCode, StringUtils.RemoveAllExceptNumbers(formView.FindViewById<EditText>(Resource.Id.post_code).Text));
            map.Add(parameters.address, formView.FindViewById<EditText>(Resource.Id.address).Text);
            map.Add(parameters.addressNumber, formView.FindViewById<EditText>(Resource.Id.address_number).Text);
            map.Add(parameters.complement, formView.FindViewById<EditText>(Resource.Id.complement).Text);
            map.Add(parameters.province, formView.FindViewById<EditText>(Resource.Id.province).Text);
            // The city is sent as the id of the city chosen in the search view, or null when none
            // was chosen.
            map.Add(parameters.city, formView.FindViewById<CitySearchView>(Resource.Id.search).CityModel?.Id);

            GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
            {
                var progressDialog = GarmeroProgressDialog.Create(Activity);
                var response = await ApiGarmeroCardActions.Update(mGarmeroCardModel.Id, map);
                progressDialog.Dismiss();

                if (response.ResponseRequest)
                {
                    SetUpdateNecessary(null);
                    // The snackbar is built on the host activity, so the message stays visible
                    // after the dialog is dismissed on the next line.
                    GarmeroSnackbar.Build(Activity).WithText("Endereço de entrega atualizado.").Show(true);
                    Dismiss();
                    return;
                }

                // On failure the dialog stays on the form with its values, so the user can retry.
                GarmeroSnackbar.Show(Activity, response);
            });
        }

        public static GarmeroCardDeliveryFailedDialog Create(GarmeroCardModel garmeroCardModel)
        {
            return new GarmeroCardDeliveryFailedDialog
            {
                Arguments = BundleUtils.CreateModel(garmeroCardModel)
            };
        }

        public void Show(FragmentManager fragmentManager)
        {
            // Uses TAG as the fragment tag.
            Show(fragmentManager, TAG);
        }
    }
}
