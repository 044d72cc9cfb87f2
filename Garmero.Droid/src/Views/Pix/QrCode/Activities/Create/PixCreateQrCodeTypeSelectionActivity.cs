/*
 * Offers a choice between a static and a dynamic QR code through two radio buttons. On continue it
 * opens the matching creation form, or shows a snackbar when neither button is checked. The screen
 * opens with a slide from the left, and both the back and home buttons close it with a slide to
 * the right. Start launches it for a result under its own request code.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Garmero.Droid.Components.SnackBar;

namespace Garmero.Droid.Views.Pix.QrCode.Activities.Create
{
    /// <summary>
    /// Lets the user choose between a static QR code (reusable, optional value) and a dynamic one
    /// (single charge with value and due date), then opens the matching form.
    /// </summary>
    [Activity]
    public class PixCreateQrCodeTypeSelectionActivity : BaseCompatActivity
    {
        public const int REQUEST_CODE = 0x1B3E;

        protected override int LayoutResource => Resource.Layout.pix_create_qr_code_type_selection_activity;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ActivityUtils.OpenFromTheLeft(this);
            SetToolbarTitle(Resource.String.criar_qr_code);

            var staticRadioButton = FindViewById<RadioButton>(Resource.Id.static_radio_button);
            var dynamicRadioButton = FindViewById<RadioButton>(Resource.Id.dynamic_radio_button);

            FindViewById<GarmeroButton>(Resource.Id.continue_button).SetOnClickListener(() =>
            {
                if (staticRadioButton.Checked)
                {
                    // Each form is started for a result from this activity, so the form's result
                    // comes back here and not to the screen that opened this selection.
                    PixCreateStaticQrCodeActivity.Start(this);
                }
                else if (dynamicRadioButton.Checked)
                {
                    PixCreateDynamicQrCodeActivity.Start(this);
                }
                else
                {
                    GarmeroSnackbar.Build(this).WithText("Selecione o tipo de QR Code.").Show();
                }
            });
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            // Home is routed through OnBackPressed so both exits share the closing animation.
            OnBackPressed();
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            // The slide-out runs after the base call has already asked the activity to finish.
            ActivityUtils.CloseActivityToRight(this);
        }

        public static void Start(Activity activity)
        {
            var intent = new Intent(activity, typeof(PixCreateQrCodeTypeSelectionActivity));
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
