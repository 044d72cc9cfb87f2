/*
 * Lets the user type or paste a Pix payload, checks it, and opens the summary screen once a lookup
 * returns a decoded QR code. Typing clears the field's error and re-checks the clipboard, and
 * OnResume also re-checks it. Clipboard text that passes PixService.IsValidQrCode and contains
 * "br.gov.bcb.pix" shows a tappable suggestion, and tapping it copies that text into the field.
 * The verify button tests for empty text, then for validity, and only then calls FindQrCode.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Services;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.LayoutParams;
using Google.Android.Material.Button;
using Humanizer;

namespace Garmero.Droid.Views.Pix.QrCode.Activities.Pay
{
    [Activity]
    public class PixPastePayloadActivity : BaseCompatActivity
    {
        /// <summary>
        /// Passed to StartActivityForResult in Start, so the caller can tell this screen's result
        /// apart from others by the value 484.
        /// </summary>
        public const int REQUEST_CODE = 484;

        private LinearLayout mSuggestedPasteLayout;
        private EditText mCodeEditText;

        protected override int LayoutResource => Resource.Layout.activity_pix_paste;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ActivityUtils.OpenFromTheLeft(this);

            SetToolbarTitle(Resource.String.activity_pix_paste_label_title);

            mCodeEditText = FindViewById<EditText>(Resource.Id.edittext_activity_pix_paste_code);
            // Every edit clears the field's error and schedules a new clipboard check, so an error
            // set by the verify button disappears as soon as the user changes the text.
            mCodeEditText.TextChanged += (sender, args) =>
            {
                EditTextUtils.SetErrorMessage(mCodeEditText, false);

                DisplayCodeSuggestedIfNecessary();
            };

            mSuggestedPasteLayout = FindViewById<LinearLayout>(Resource.Id.linearlayout_activity_pix_paste_suggested);
            // Copies the clipboard text into the field, using an empty string when the clipboard
            // has no text, then hides the suggestion. Setting Text raises TextChanged, which
            // schedules another clipboard check. That check can show the suggestion again while
            // the clipboard still holds the same valid text.
            mSuggestedPasteLayout.SetOnClickListener(new System.Action(() =>
            {
                var clipboardManager = GetSystemService(ClipboardService) as ClipboardManager;

                mCodeEditText.Text = clipboardManager.Text ?? String.Empty;

                mSuggestedPasteLayout.SetVisible(false);
            }));

            FindViewById(Resource.Id.button_activity_pix_paste_qrcode_verify).SetOnClickListener(new System.Action(() =>
            {
                // Blank or whitespace-only text fails first, then text rejected by
                // PixService.IsValidQrCode. Each failure sets an error on the field and stops, so
                // only text that passes both checks reaches FindQrCode.
                if (string.IsNullOrWhiteSpace(mCodeEditText.Text))
                {
                    EditTextUtils.SetErrorMessage(mCodeEditText, true, "Insira o código");
                    return;
                }

                if (PixService.IsValidQrCode(mCodeEditText.Text) == false)
                {
                    EditTextUtils.SetErrorMessage(mCodeEditText, true, "Código inválido");
                    return;
                }

                FindQrCode(mCodeEditText.Text);
            }));
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Re-checking on resume picks up a payload copied in another app while this screen was
            // in the background.
            DisplayCodeSuggestedIfNecessary();
        }

        /// <summary>
        /// The clipboard is read inside the callback given to ActionUtils.RunAfter with a
        /// one-second TimeSpan, so it is not read at the moment of the call. IsValidQrCode is
        /// evaluated first, and ToLower runs only when it returned true. Because of the
        /// lowercasing, text containing "BR.GOV.BCB.PIX" also matches.
        /// </summary>
        void DisplayCodeSuggestedIfNecessary()
        {
            ActionUtils.RunAfter(() =>
            {
                var clipboardManager = GetSystemService(ClipboardService) as ClipboardManager;

                if (PixService.IsValidQrCode(clipboardManager.Text) == false || clipboardManager.Text.ToLower().Contains("br.gov.bcb.pix") == false)
                {
                    mSuggestedPasteLayout.SetVisible(false);
                    return;
                }

                mSuggestedPasteLayout.SetVisible(true);

                var payloadTextView = FindViewById<TextView>(Resource.Id.textview_activity_pix_paste_suggested_payload);
                payloadTextView.Text = clipboardManager.Text;
            }, TimeSpan.FromSeconds(1));
        }

        /// <summary>
        /// The lookup runs through GarmeroMainThread. A null result from PixHelper.FindQrCode stops
        /// here; otherwise the entered code and the decoded DTO go to PixSummaryActivity.Start.
        /// </summary>
        void FindQrCode(string code)
        {
            GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
            {
                var pixDecodedQrCodeDTO = await PixHelper.FindQrCode(this, code);
                if (pixDecodedQrCodeDTO == null) return;

                PixSummaryActivity.Start(this, code, pixDecodedQrCodeDTO);
            });
        }

        /// <summary>
        /// Routes the toolbar home button through OnBackPressed, so both paths end with the same
        /// CloseActivityToRight call.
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

        public static void Start(Activity activity)
        {
            var intent = new Intent(activity, typeof(PixPastePayloadActivity));

            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
