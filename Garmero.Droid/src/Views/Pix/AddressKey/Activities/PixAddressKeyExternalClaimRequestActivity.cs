/*
 * Tells the user that the requested key is registered elsewhere and offers to request that it be
 * brought here. Start puts two models into one Intent: the user's request without a name, and the
 * external lookup result under EXTERNAL_ADDRESS_KEY_PARAM. OnCreate reads both back the same way.
 * The confirm button passes only the original request to PixHelper.RequestGarmeroClaim.
 * PixAddressKeyRequestActivity opens this screen when the lookup's BelongsToCustomer has a value.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Garmero.Core;
using Garmero.Core.Masks;
using Garmero.Core.Models.Pix.AddressKey;
using Garmero.Core.Models.Pix.AddressKey.Enums;
using Garmero.Core.Models.Pix.AddressKey.Request;
using Garmero.Core.Services;
using Garmero.Droid.Components;
using Garmero.Droid.Components.CustomViews;
using Garmero.Droid.Utils;
using Garmero.Droid.Views.Pix.Common;

namespace Garmero.Droid.Views.Pix.AddressKey.Activities
{
    [Activity]
    public class PixAddressKeyExternalClaimRequestActivity : BaseCompatActivity
    {
        public const int REQUEST_CODE = 0x16F6;
        
        /// <summary>
        /// Extra name for the second model. The first model is put without a name, and both writer
        /// and reader must use this same name to keep the two apart.
        /// </summary>
        private const string EXTERNAL_ADDRESS_KEY_PARAM = "externalAddressKeyParam";
        
        protected override int LayoutResource => Resource.Layout.activity_pix_address_key_external_claim_request;

        /// <summary>
        /// Tells where the key is registered and asks for it to be brought here.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ActivityUtils.OpenFromTheLeft(this);
            SetToolbarTitle(Resource.String.pix_title);

            var pixAddressKeyRequestDTO = IntentUtils.GetModel<PixAddressKeyRequestDTO>(Intent);
            // This read must use the same name Start used to write it. Without the name it would
            // not pick up the external lookup result.
            var pixExternalAddressKeyDTO = IntentUtils.GetModel<PixExternalAddressKeyDTO>(Intent, EXTERNAL_ADDRESS_KEY_PARAM);

            FindViewById<Android.Widget.TextView>(Resource.Id.address_key_text).Text =
                $"A chave {pixAddressKeyRequestDTO.Key} está cadastrada em {pixExternalAddressKeyDTO.IspbName}. Solicite que ela venha para cá.";

            // The external lookup result is shown on screen but is not passed to the claim
            // request.
            FindViewById<GarmeroButton>(Resource.Id.confirm_button).SetOnClickListener(() => PixHelper.RequestGarmeroClaim(this, pixAddressKeyRequestDTO));
        }
        
        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();

            OnBackPressed();
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            ActivityUtils.CloseActivityToRight(this);
        }

        public static void Start(Activity activity, PixAddressKeyRequestDTO pixAddressKeyRequestDTO, PixExternalAddressKeyDTO pixExternalAddressKeyDTO)
        {
            var intent = new Intent(activity, typeof(PixAddressKeyExternalClaimRequestActivity));
            IntentUtils.PutModel(intent, pixAddressKeyRequestDTO);
            IntentUtils.PutModel(intent, EXTERNAL_ADDRESS_KEY_PARAM, pixExternalAddressKeyDTO);
            // Both models travel in the Intent, and the result returns under REQUEST_CODE.
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
