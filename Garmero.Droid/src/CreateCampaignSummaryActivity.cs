/*
 * Shows a read-only summary of a campaign model passed in the intent, then posts it to the server
 * when the finalize button is clicked. Start packs the model and a JSON list of picture paths into
 * the intent, and OnCreate reads both back. OnCreate then picks the main image, fills the text
 * rows and adds one thumbnail per path. On a successful post the local pictures are deleted, other
 * screens are closed and the detail screen opens for the campaign the server returned. On failure
 * the server's error message is shown and the user stays here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Models;
using Garmero.Core.Models.PaymentCampaign;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.PaymentCampaign.Detail.Activities;
using Newtonsoft.Json;

namespace Garmero.Droid
{
    [Activity(Label = "", Icon = "@drawable/icon_garmero", ScreenOrientation = ScreenOrientation.Unspecified, Theme = "@style/MyTheme.NoWindowTranslucentStatus", WindowSoftInputMode = SoftInput.AdjustResize | SoftInput.StateHidden)]
    public class CreateCampaignSummaryActivity : BaseCompatActivity
    {
        /// <summary>
        /// Intent extra key for the image path list. Start writes it as a JSON string.
        /// </summary>
        public static readonly string PARAM_IMAGES_PATHS = "PARAM_IMAGES_PATHS";

        protected override int LayoutResource => Resource.Layout.activity_create_campaign_summary;

        /// <summary>
        /// Read from the intent in OnCreate. FillFields displays it and FinalizeButtonClick posts
        /// it, after MainFileId has been set.
        /// </summary>
        private PaymentCampaignDTO mPaymentCampaign;
        /// <summary>
        /// Kept after display because FinalizeButtonClick deletes these same files once the post
        /// succeeds.
        /// </summary>
        private List<string> mImagesPaths;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetToolbarTitle(Resource.String.campaign);
            OverridePendingTransition(Resource.Animation.fadein, Resource.Animation.fadein);

            // Reads the model that Start stored with IntentUtils.PutModel.
            mPaymentCampaign = IntentUtils.GetModel<PaymentCampaignDTO>(Intent);
            // The first temporary file becomes the main image. With no pictures, FirstOrDefault
            // gives null.
            mPaymentCampaign.MainFileId = mPaymentCampaign.TemporaryFileList.FirstOrDefault();

            // Must run after mPaymentCampaign is assigned, since every row reads from it.
            FillFields();
            SetCampaingImages();

            Button button = FindViewById<Button>(Resource.Id.proceed_button);
            button.Text = GetString(Resource.String.finalize_campaign_button_label);
            button.Click += FinalizeButtonClick;
        }

        private void SetCampaingImages()
        {
            // The paths arrive as a JSON string written by Start below.
            mImagesPaths = JsonConvert.DeserializeObject<List<string>>(Intent.GetStringExtra(PARAM_IMAGES_PATHS));

            LinearLayout rootLayout = FindViewById<LinearLayout>(Resource.Id.images_root_layout);

            // With no paths, the parent of the images row is hidden and no views are added.
            if (!mImagesPaths.Any())
            {
                ViewVisibilityUtils.SetParentVisible(rootLayout, false);
                return;
            }

            // One parameters object is shared by every spinner and image view: 60 dp squares with
            // a right margin of 16, which SetMargins takes in pixels.
            LinearLayout.LayoutParams layoutParameters = new(PixelConvert.DpToPx(60), PixelConvert.DpToPx(60));
            layoutParameters.SetMargins(0, 0, 16, 0);

            // The lambda is async void, so ForEach returns before any bitmap loads. Each spinner
            // is swapped for its image as its decode completes, in any order.
            mImagesPaths.ForEach(async (path) =>
            {
                ProgressBar progressBar = new(this)
                {
                    LayoutParameters = layoutParameters
                };

                progressBar.SetPadding(20, 20, 20, 20);
                // IndeterminateTintList exists only from Lollipop on, so older versions tint the
                // drawable with a color filter instead.
                if (AndroidVersionUtils.IsAtLeast(BuildVersionCodes.Lollipop))
                    progressBar.IndeterminateTintList = Android.Content.Res.ColorStateList.ValueOf(ColorUtils.BLACK_54);
                else
                    progressBar.IndeterminateDrawable.SetColorFilter(ColorUtils.BLACK_54, PorterDuff.Mode.SrcIn);

                rootLayout.AddView(progressBar);

                // Added right after its spinner and kept gone until its bitmap is ready. When the
                // spinner is removed, the image takes its place in the row.
                ImageView imageView = new(this)
                {
                    LayoutParameters = layoutParameters,
                    Visibility = ViewStates.Gone
                };

                imageView.SetScaleType(ImageView.ScaleType.FitXy);
                rootLayout.AddView(imageView);

                Bitmap bitmap = await BitmapUtils.DecodeFileAsync(path);

                imageView.SetImageBitmap(bitmap);

                rootLayout.RemoveView(progressBar);
                imageView.Visibility = ViewStates.Visible;
            });
        }

        private void FillFields()
        {
            // A null Value gets the without-fixed-value text. Otherwise installment campaigns show
            // the total, the count and the per-part amount, and other campaigns show only the
            // total, all without cents.
            if (mPaymentCampaign.Value == null)
                TextViewUtils.SetTextViewText(View, Resource.Id.value_text, Resource.String.without_fixed_value);
            else if (mPaymentCampaign.ChargeTypeEnum == ChargeTypeEnum.INSTALLMENT)
            {
                // Example: a value of 100 with 3 installments gives 33.33 per part, shown after
                // the total and count.
                String value = String.Format(
                    "{0} ({1}x {2})",
                    ValueFormat.FormatWithCurrencySymbol(mPaymentCampaign.ValueOrDefault, showCents: false),
                    mPaymentCampaign.MaxInstallmentCount,
                    ValueFormat.FormatWithCurrencySymbol(Math.Round(mPaymentCampaign.ValueOrDefault / mPaymentCampaign.MaxInstallmentCount, 2), showCents: false)
                    );

                TextViewUtils.SetTextViewText(View, Resource.Id.value_text, value);
            }
            else
                TextViewUtils.SetTextViewText(View, Resource.Id.value_text, ValueFormat.FormatWithCurrencySymbol(mPaymentCampaign.ValueOrDefault, showCents: false));

            // Installment campaigns get the installment description, and detached ones get the
            // single-payment text.
            if (mPaymentCampaign.ChargeTypeEnum == ChargeTypeEnum.INSTALLMENT)
            {
                String detachedValueInfo = AndroidString.Get(Resource.String.charge_type_installment_description);
                // Without a fixed value there is no per-part amount, so only the installment count
                // is described.
                if (mPaymentCampaign.Value == null && mPaymentCampaign.MaxInstallmentCount > 1)
                    detachedValueInfo = AndroidString.Get(Resource.String.parcelamento_em_parcelas, mPaymentCampaign.MaxInstallmentCount);

                TextViewUtils.SetTextViewText(View, Resource.Id.charge_type_text, detachedValueInfo);
            }
            else
                TextViewUtils.SetTextViewText(View, Resource.Id.charge_type_text, Resource.String.charge_type_unique_detatched_payment_description);

            TextViewUtils.SetTextViewText(View, Resource.Id.name_text, mPaymentCampaign.Name);

            // An empty or null description hides the row's parent instead of showing a blank line.
            if (!string.IsNullOrEmpty(mPaymentCampaign.Description))
                TextViewUtils.SetTextViewText(View, Resource.Id.descripton_text, mPaymentCampaign.Description);
            else
                SetParentVisible(Resource.Id.descripton_text, false);

            TextViewUtils.SetBillingType(View, Resource.Id.payment_type_text, mPaymentCampaign.BillingTypeEnum);

            // The due-date limit is shown for UNDEFINED or BOLETO billing and hidden for credit
            // card only.
            if (mPaymentCampaign.BillingTypeEnum == BillingTypeEnum.UNDEFINED || mPaymentCampaign.BillingTypeEnum == BillingTypeEnum.BOLETO)
                TextViewUtils.SetTextViewText(View, Resource.Id.avaiable_until_in_days_text, mPaymentCampaign.DueDateLimitDaysDescription);
            else
                SetParentVisible(Resource.Id.avaiable_until_in_days_text, false);

            // EndDate holds the already formatted string saved by the create screen. It is
            // converted back for display here.
            if (StringUtils.IsNullOrEmpty(mPaymentCampaign.EndDate))
                SetParentVisible(Resource.Id.finish_date_text, false);
            else
                TextViewUtils.SetTextViewText(View, Resource.Id.finish_date_text, DateFormat.GetDateStringFormatted(mPaymentCampaign.EndDate));
        }

        /// <summary>
        /// Async void event handler. The click returns at the await, and the rest runs when the
        /// post completes.
        /// </summary>
        private async void FinalizeButtonClick(object sender, System.EventArgs e)
        {
            // Created before the await so it is visible for the whole request.
            GarmeroProgressDialog dialog = GarmeroProgressDialog.Create(this);

            // The progress dialog stays up until the post returns, on both success and failure.
            var request = await ApiCampaignActions.Post(mPaymentCampaign);

            // ResponseRequest marks success. ResponsePost is then cast to PaymentCampaignDTO for
            // the detail screen.
            if (request.ResponseRequest)
            {
                CustomToast.Create(Resource.String.campaign_created_with_success);
                // The local picture files are deleted only after the server accepted the campaign,
                // so a failed post keeps them for a retry.
                if (mImagesPaths.Any())
                    mImagesPaths.ForEach(Core.FileUtils.Delete);

                // Called before the detail screen is started, so the new detail screen opens after
                // the others are closed.
                CloseAllExceptHome();

                // When the navigation activity is alive, it switches to the campaigns tab and
                // opens the detail on top of it. Otherwise the detail is started from this screen.
                if (ObjectUtils.IsNotNull(GarmeroAndroid.NavigationActivityInstance))
                {
                    GarmeroAndroid.NavigationActivityInstance.ChangeFragment(Core.SideBarTabId.PAYMENT_CAMPAIGN);
                    PaymentCampaignDetailActivity.Start(GarmeroAndroid.NavigationActivityInstance, (PaymentCampaignDTO)request.ResponsePost);
                }
                else
                    PaymentCampaignDetailActivity.Start(this, (PaymentCampaignDTO)request.ResponsePost);
            }
            else
                CustomSnackBar.Create(View, request.ErrorMessage);

            dialog.Dismiss();
        }

        /// <summary>
        /// The toolbar home button takes the same path as back, so it gets the same fade-out.
        /// </summary>
        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            OnBackPressed();
        }

        /// <summary>
        /// The transition is overridden after the base back handling, so the fade-out applies to
        /// this exit.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            OverridePendingTransition(Resource.Animation.fadeout, Resource.Animation.fadeout);
        }

        /// <summary>
        /// Callers must pass both the model and the path list, because OnCreate reads both without
        /// a fallback.
        /// </summary>
        public static void Start(Android.App.Activity activity, PaymentCampaignDTO paymentCampaign, List<string> imagesPaths)
        {
            Intent i = new(activity, typeof(CreateCampaignSummaryActivity));
            IntentUtils.PutModel(i, paymentCampaign);
            i.PutExtra(PARAM_IMAGES_PATHS, JsonConvert.SerializeObject(imagesPaths));

            activity.StartActivity(i);
        }
    }
}
