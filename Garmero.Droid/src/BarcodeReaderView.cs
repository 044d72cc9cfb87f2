/*
 * A FrameLayout overlay for a ZXing MobileBarcodeScanner. It inflates a layout with a title, a
 * description, a close arrow, a help icon and two buttons, and forwards their clicks to optional
 * Action properties. StartThread launches two background loops. One flips the scan line's
 * visibility every 400 ms and reapplies the portrait or landscape arrangement from the display
 * rotation. The other asks the scanner to autofocus every 3 s. StopThread aborts both threads, so
 * it depends on StartThread having created them.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.LayoutParams;
using ZXing.Mobile;
using Thread = System.Threading.Thread;

namespace Garmero.Droid
{
    public class BarcodeReaderView : FrameLayout
    {
        public Action OnCloseAction { get; set; }
        public Action OnWriteCodeClick { get; set; }
        public Action OnPickFile { get; set; }

        private View line;
        private Thread threadLine;
        private Thread threadAutoFocus;
        private Activity activity;
        private MobileBarcodeScanner scanner;
        private Display display;

        private LinearLayout buttonsLayout;
        private LinearLayout centerLeft;
        private LinearLayout centerRight;
        private Button sendFileButton;
        private Button writeCodeButton;

        /// <summary>
        /// Finds the activity hosting the scanner by taking the context of the custom overlay's
        /// parent view; any exception in that chain, such as a missing parent or a context of
        /// another type, yields null.
        /// </summary>
        public ZxingActivity ZxingActivity
        {
            get
            {
                try 
                {
                   return (ZxingActivity)((View)scanner.CustomOverlay.Parent).Context;
                }
                catch
                {
                    return null;
                }              
            }
        }

        /// <summary>
        /// The context must be an Activity, because its LayoutInflater and WindowManager are used
        /// here.
        /// </summary>
        public BarcodeReaderView(Activity context, MobileBarcodeScanner scanner) : base(context)
        {
            // Passing this as root attaches the inflated layout to this view, so the FindViewById
            // calls below search it.
            var view = context.LayoutInflater.Inflate(Resource.Layout.barcode_reader_layout, this);

            line = view.FindViewById<View>(Resource.Id.viewLinhaLeitor);
            this.activity = context;
            this.scanner = scanner;

            var desc = view.FindViewById<TextView>(Resource.Id.qrcodereader_tv_description);
            var title = view.FindViewById<TextView>(Resource.Id.qrcodereader_tv_title);
            var closeButton = view.FindViewById<ImageView>(Resource.Id.qrcodereader_iv_close);
            var interrogationImage = view.FindViewById<ImageView>(Resource.Id.qrcodereader_iv_interrogation);

            writeCodeButton = view.FindViewById<Button>(Resource.Id.qrcodereader_btn_typecode);
            sendFileButton = view.FindViewById<Button>(Resource.Id.qrcodereader_btn_sendfile);

            buttonsLayout = view.FindViewById<LinearLayout>(Resource.Id.llButtonRow);
            centerLeft = view.FindViewById<LinearLayout>(Resource.Id.viewCenterLeft);
            centerRight = view.FindViewById<LinearLayout>(Resource.Id.viewCenterRight);

            title.SetText(Resource.String.qrcodereader_default_title);
            desc.SetText(Resource.String.qrcodereader_default_desc);

            writeCodeButton.SetText(Resource.String.btn_digitar_codigo_de_barras);
            sendFileButton.SetText(Resource.String.btn_enviar_arquivo);    
            
            closeButton.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.ic_arrow_back_24dp, ColorUtils.WHITE));

            // Each handler checks its action for null, so a click with no action assigned does
            // nothing.
            closeButton.Click += (sender, e) =>
            {
                if (OnCloseAction != null) OnCloseAction();
            };

            writeCodeButton.Click += (sender, e) =>
            {
                if (OnWriteCodeClick != null) OnWriteCodeClick();
            };

            sendFileButton.Click += (sender, e) =>
            {
                if (OnPickFile != null) OnPickFile();
            };

            interrogationImage.Click += (sender, e) =>
            {
                // The dialog uses the scanner's hosting activity as its context rather than the
                // activity given to the constructor.
                var dialog = MaterialDialogManager.Create(ZxingActivity, Resource.Style.QRCodeDialogStyle);
                dialog.SetView(Resource.Layout.dialog_barcode_reader);
                var buttonYes = dialog.FindViewById<TextView>(Resource.Id.buttonSimNovamente);

                buttonYes.Click += (s, ex) =>
                {
                    // Closes the scanner first, then switches the navigation activity to the
                    // tutorial fragment.
                    OnCloseAction?.Invoke();
                    GarmeroAndroid.NavigationActivityInstance.ChangeFragment(SideBarTabId.TUTORIAL_INSTANT_PAYMENT);
                };
            };

            // Kept so the line thread can read the current rotation on every tick.
            this.display = context.WindowManager.DefaultDisplay;
        }

        /// <summary>
        /// Returns an unstarted thread whose loop only ends when the thread is aborted.
        /// </summary>
        private Thread GetLineThread()
        {
            return new Thread(() =>
            {
                while (true)
                {
                    Thread.Sleep(400);

                    // View changes are posted to the UI thread because this loop runs on a
                    // background thread.
                    activity.RunOnUiThread(() =>
                    {
                        line.SetVisible(!line.IsVisible());
                        // Only Rotation0 counts as portrait; 90, 180 and 270 all select the
                        // landscape arrangement.
                        if (display.Rotation == SurfaceOrientation.Rotation0)
                        {
                            SetLayoutMode(ScreenOrientation.Portrait);
                            return;
                        }

                        SetLayoutMode(ScreenOrientation.Landscape);
                    });
                }
            });
        }

        /// <summary>
        /// Returns an unstarted thread that calls AutoFocus every 3000 ms; any exception is
        /// discarded so the loop keeps going.
        /// </summary>
        private Thread GetAutoScanThread()
        {
            return new Thread(() =>
            {
                while (true)
                {
                    Thread.Sleep(3000);

                    try
                    {
                        scanner.AutoFocus();
                    }
                    catch{}
                }
            });
        }

        public void StopThread()
        {
            threadLine.Abort();
            threadAutoFocus.Abort();
        }

        /// <summary>
        /// Each call builds new threads and overwrites the stored references that StopThread
        /// aborts.
        /// </summary>
        public void StartThread()
        {
            threadLine = GetLineThread();
            threadLine.Start();

            threadAutoFocus = GetAutoScanThread();
            threadAutoFocus.Start();
        }

        /// <summary>
        /// Portrait stacks the buttons vertically with 16 dp side spacers and no left margin.
        /// Landscape puts them in a row with 32 dp spacers and a 48 dp left margin on the send-file
        /// button. Any other orientation value leaves the layout unchanged.
        /// </summary>
        public void SetLayoutMode(ScreenOrientation orientation)
        {
            if (orientation == ScreenOrientation.Portrait)
            {
                buttonsLayout.Orientation = Orientation.Vertical;

                centerLeft.SetWidthInPx(PixelConvert.DpToPx(16));
                centerRight.SetWidthInPx(PixelConvert.DpToPx(16));

                sendFileButton.SetMarginLeftInDp(0);
            }
            else if (orientation == ScreenOrientation.Landscape)
            {
                buttonsLayout.Orientation = Orientation.Horizontal;

                centerLeft.SetWidthInPx(PixelConvert.DpToPx(32));
                centerRight.SetWidthInPx(PixelConvert.DpToPx(32));

                sendFileButton.SetMarginLeftInDp(48);
            }
        }
    }
}
