using Android.OS;
using Android.Views;
using Android.Widget;
using Garmero.Droid.Views.Pix.AddressKey.Activities;

namespace Garmero.Droid.Views.Pix.AddressKey.Fragments
{
    /// <summary>
    /// Shown by the key index when the user has no keys and no claims: a short text and the button
    /// that starts a key registration.
    /// </summary>
    public class PixAddressKeyEmptyStateFragment : BaseFragment
    {
        protected override int LayoutResource => Resource.Layout.pix_address_keys_empty_state_fragment;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            FindViewById<TextView>(Resource.Id.body_text).Text = "Você ainda não tem chaves Pix cadastradas.";

            var requestButton = FindViewById<GarmeroButton>(Resource.Id.button);
            requestButton.Text = "Cadastrar chave";
            requestButton.SetOnClickListener(() => PixAddressKeyRequestActivity.Start(Activity));
        }
    }
}
