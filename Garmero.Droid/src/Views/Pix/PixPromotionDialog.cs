/*
 * Shows a dialog that offers to register a random Pix key. On success it swaps the offer for a
 * confirmation view in place. Showing the dialog also stamps the current time under a fixed
 * settings key. A successful request flags the Pix carousels the user has not seen yet so that
 * they are forced next time.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Api.Actions.Pix;
using Garmero.Core.Models.Pix.AddressKey.Request;
using Garmero.Core.Services;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid.Views.Pix
{
    public class PixPromotionDialog
    {
        public static void Show(Android.App.Activity activity)
        {
            View view = LayoutInflater.From(activity).Inflate(Resource.Layout.dialog_pix_promotion, null);

            var dialog = new Android.App.AlertDialog.Builder(activity).Create();
            dialog.SetView(view);
            dialog.SetCancelable(true);
            dialog.SetCanceledOnTouchOutside(true);
            dialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
            dialog.Window.SetBackgroundDrawableResource(Resource.Drawable.dialog_black_rounded_shape);
            dialog.Show();

            var requestLayout = view.FindViewById<RelativeLayout>(Resource.Id.request_layout);
            var requestedLayout = view.FindViewById<RelativeLayout>(Resource.Id.requested_layout);

            // Width and Height are only known after layout, so the sizing is posted. The
            // confirmation view then takes exactly the offer's size, which keeps the dialog from
            // resizing when they swap.
            requestLayout.Post(() =>
            {
                requestedLayout.SetLayoutParamsInPx(requestLayout.Width, requestLayout.Height);
            });

            // A tap on the outer layout closes the dialog, as does the later button.
            view.FindViewById<RelativeLayout>(Resource.Id.dialog_layout).SetOnClickListener(() =>
            {
                dialog.Dismiss();
            });

            view.FindViewById<GarmeroButton>(Resource.Id.mayBeLater).SetOnClickListener(() =>
            {
                dialog.Dismiss();
            });

            view.FindViewById<GarmeroButton>(Resource.Id.requestKey).SetOnClickListener(async () =>
            {
                var crossLoading = FullScreenCrossLoading.Create(activity, Resource.String.dialog_requesting_title_pix_request);

                // The request carries only the EVP key type, with no key value.
                var genericRequest = await ApiAddressKeyActions.Post(new PixAddressKeyRequestDTO
                {
                    Type = Core.Models.Pix.AddressKey.Enums.PixAddressKeyType.EVP
                });

                crossLoading.Dismiss();

                if (genericRequest.ResponseRequest)
                {
                    requestLayout.SetVisible(false);
                    requestedLayout.SetVisible(true);

                    // Each flag is forced only for a carousel not yet seen, so carousels the user
                    // already saw are not shown again.
                    if (UserSharedSettings.SawPixIntroductionCarrousel == false)
                        UserSharedSettings.ShouldForcePixIntroductionCarrousel = true;

                    if (UserSharedSettings.SawPixAddressKeysCarrousel == false)
                        UserSharedSettings.ShouldForcePixAddressKeysCarrousel = true;
                }
                else
                {
                    GarmeroSnackbar.Show(activity, genericRequest);
                }
            });

            // This runs each time the dialog is shown, not when a key is requested.
            UserSharedSettings.SetExecuteDateToNow("hsadk12ddh91duhj9d1du9s1dy1729");
        }
    }
}
