/*
 * Presents a claim on one of the user's address keys and lets the user approve or refuse it. The
 * claim model arrives in the Intent written by Start. The message is built from the claim type,
 * translated and lowercased, and from the key text. Both buttons pass the same claim object to
 * PixHelper, which carries out the action.
 */
using Android.App;
using Garmero.Core;
using Garmero.Core.Masks;
using Garmero.Core.Models.Pix.AddressKey.Claims;
using Garmero.Core.Models.Pix.AddressKey.Enums;
using Garmero.Core.Services;
using Garmero.Droid.Components;
using Garmero.Droid.Utils;
using Android.Content;
using Android.OS;
using Android.Widget;

namespace Garmero.Droid.Views.Pix.AddressKey.Activities
{
    [Activity]
    public class PixAddressKeyExternalClaimReceivedActivity : BaseCompatActivity
    {
        public const int REQUEST_CODE = 0x0349;

        protected override int LayoutResource => Resource.Layout.activity_pix_address_key_external_claim_received;

        /// <summary>
        /// The user approves the claim (the key leaves) or refuses it (the key stays here).
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ActivityUtils.OpenFromTheLeft(this);
            SetToolbarTitle(Resource.String.pix_title);

            var claim = IntentUtils.GetModel<PixAddressKeyExternalClaimDTO>(Intent);
            // AddressKey is null-checked, so a claim without a key gives a message with an empty
            // key in place of an exception; TypeEnum is used without a check.
            FindViewById<TextView>(Resource.Id.address_key_text).Text =
                $"Pedido de {claim.TypeEnum.Translate().ToLower()} da chave {claim.AddressKey?.Key}.";

            // This screen only wires the buttons; approval, refusal and what follows them are left
            // to PixHelper.
            FindViewById<GarmeroButton>(Resource.Id.confirm_button).SetOnClickListener(() => PixHelper.ConfirmExternalClaim(this, claim));
            FindViewById<GarmeroButton>(Resource.Id.refuse_button).SetOnClickListener(() => PixHelper.RefuseExternalClaim(this, claim));
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();

            OnBackPressed();
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            // The exit to the right mirrors the entry from the left in OnCreate.
            ActivityUtils.CloseActivityToRight(this);
        }

        public static void Start(Activity activity, PixAddressKeyExternalClaimDTO pixAddressKeyExternalClaimDTO)
        {
            var intent = new Intent(activity, typeof(PixAddressKeyExternalClaimReceivedActivity));
            // The claim travels inside the Intent and is read back in OnCreate with GetModel.
            IntentUtils.PutModel(intent, pixAddressKeyExternalClaimDTO);
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
