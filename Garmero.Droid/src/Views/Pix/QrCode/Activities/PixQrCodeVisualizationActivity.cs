/*
 * Reads the created QR code model from the intent and decodes its base64 image once into a bitmap
 * that both the on-screen image and the save action use. Three buttons act on that model: save
 * writes the bitmap as a JPEG to Downloads after a storage permission request, share sends the
 * base64 image itself, and copy puts the payload text on the clipboard. Once the screen has
 * posted, the creation screens are closed and the image is made square. A confirmation dialog
 * follows creation, and Start is the entry point that puts the model in the intent.
 */
using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Models.Pix.QrCode.Create;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Views.Pix.QrCode.Activities.Create;
using Xamarin.Essentials;
using Environment = Android.OS.Environment;
using JavaFile = Java.IO.File;

namespace Garmero.Droid.Views.Pix.QrCode.Activities
{
    /// <summary>
    /// Shows a created QR code and lets the user save it, share the image or copy its payload.
    /// </summary>
    [Activity()]
    public class PixQrCodeVisualizationActivity : BaseCompatActivity
    {
        /// <summary>
        /// Passed by Start to StartActivityForResult, so the calling activity sees results for this
        /// screen under this code.
        /// </summary>
        public const int REQUEST_CODE = 448;

        protected override int LayoutResource => Resource.Layout.PixQrCodeVisualizationActivity;

        private ImageView mQrCodeImage;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ActivityUtils.OpenFromTheLeft(this);

            SetToolbarTitle(Resource.String.criar_qr_code);

            // Start stores the model under the default key, so it is read back here without a key;
            // the image, the save id and the copied payload all come from it.
            var pixQrCodeDTO = IntentUtils.GetModel<PixQrCodeDTO>(Intent);

            // Decoded once here and captured by the save handler, so the saved file holds exactly
            // the bitmap that is displayed.
            var qrCodeBitmap = BitmapUtils.DecodeBase64(pixQrCodeDTO.EncodedImage);
            mQrCodeImage = FindViewById<ImageView>(Resource.Id.qrCodeImage);
            mQrCodeImage.SetImageBitmap(qrCodeBitmap);

            FindViewById<GarmeroButton>(Resource.Id.saveQrCodeButton).SetOnClickListener(() =>
            {
                // Save runs only inside the callback passed with the storage permission request,
                // not straight from the click.
                PermissionActivity.Create(ActionPermission.DOWNLOAD_PIX_QR_CODE, AppPermission.WRITE_EXTERNAL_STORAGE, _ =>
                {
                    // The file id is the first five digits of the encoded image; a second save
                    // with the same id skips writing.
                    Save(qrCodeBitmap, string.Concat(StringUtils.RemoveAllExceptNumbers(pixQrCodeDTO.EncodedImage).Take(5)));
                });
            });

            FindViewById<GarmeroButton>(Resource.Id.shareQrCodeButton).SetOnClickListener(async () =>
            {
                // Shares the base64 image string directly, so sharing does not depend on the image
                // having been saved first.
                await ShareIntent.ShareBase64Image(this, pixQrCodeDTO.EncodedImage, "Enviar para");
            });

            FindViewById<GarmeroButton>(Resource.Id.copyCodeButton).SetOnClickListener(async () =>
            {
                // Copies the text payload rather than the image, and the snackbar appears only
                // after the clipboard write has been awaited.
                await Clipboard.SetTextAsync(pixQrCodeDTO.Payload);

                GarmeroSnackbar.Build(this)
                .WithText("Código QR copiado com sucesso")
                .WithLength(GarmeroSnackbarLength.SHORT)
                .Show(true);
            });
        }

        public override void OnPosted()
        {
            base.OnPosted();

            // Closes the creation screens so back navigation skips them.
            CloseActivity<PixCreateQrCodeTypeSelectionActivity>();
            CloseActivity<PixCreateStaticQrCodeActivity>();
            CloseActivity<PixCreateDynamicQrCodeActivity>();

            mQrCodeImage.Post(() =>
            {
                // Height is set from width after layout so the image is square.
                mQrCodeImage.SetHeightInPx(mQrCodeImage.Width);
            });
        }

        /// <summary>
        /// Builds a destination for the file name, writes the bitmap only when no file with that
        /// name already exists, then reports the outcome in a snackbar.
        /// </summary>
        void Save(Bitmap bitmap, string id)
        {
            Android.Net.Uri destinationUri;

            // For an id of 12345 the name is qrCode-12345.jpeg; the same name is used on both
            // storage paths.
            var fileName = $"qrCode-{id}.jpeg";

            // From Android Q the file goes through MediaStore Downloads; earlier versions write
            // directly to the public Downloads folder.
            if (AndroidVersionUtils.IsAtLeast(BuildVersionCodes.Q))
            {
                var mediaUri = Android.Provider.MediaStore.Downloads.GetContentUri(Android.Provider.MediaStore.VolumeExternalPrimary);

                ContentValues values = new ContentValues();
                values.Put(Android.Provider.MediaStore.IMediaColumns.DisplayName, fileName);
                values.Put(Android.Provider.MediaStore.IMediaColumns.MimeType, "image/jpeg");

                destinationUri = ContentResolver.Insert(mediaUri, values);
            }
            else
            {
                var file = new JavaFile(System.IO.Path.Combine(Environment.GetExternalStoragePublicDirectory(Environment.DirectoryDownloads).AbsolutePath, fileName));
                destinationUri = Android.Net.Uri.FromFile(file);
            }

            // A null URI means the MediaStore insert failed, and a failure message is shown
            // instead.
            if (destinationUri != null)
            {
                var file = new JavaFile(destinationUri.Path);
                if (!file.Exists())
                {
                    // JPEG at quality 100; the stream is disposed when this block ends.
                    using var outputStream = ContentResolver.OpenOutputStream(destinationUri);
                    bitmap.Compress(Bitmap.CompressFormat.Jpeg, 100, outputStream);
                }

                // Also shown when the write was skipped because the file already existed, and its
                // action opens the destination URI.
                GarmeroSnackbar.Build(this)
                    .WithText("QR Code salvo com sucesso.")
                    .WithAction("Abrir", () => { ExternalAppUtils.OpenUri(this, destinationUri); })
                    .Show(true);
            }
            else
            {
                GarmeroSnackbar.Build(this)
                    .WithText("Falha ao salvar o QR Code no dispositivo.")
                    .Show(true);
            }
        }

        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);

            // The success dialog is delayed 300 ms after creation.
            ActionUtils.RunAfter(() => { MaterialDialogManager.Create(this, "QR Code criado com sucesso", "Os dados ficarão visiveis ao serem lidos pelo pagador.").SetPositiveButton(Resource.String.action_ok); }, 300);
        }

        /// <summary>
        /// Routes through OnBackPressed so that the toolbar home button and the back key close the
        /// screen with the same transition.
        /// </summary>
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

        /// <summary>
        /// The model is stored under the default key, which is where OnCreate reads it back.
        /// </summary>
        public static void Start(Activity activity, PixQrCodeDTO pixQrCodeDTO)
        {
            var intent = new Intent(activity, typeof(PixQrCodeVisualizationActivity));
            IntentUtils.PutModel(intent, pixQrCodeDTO);

            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
