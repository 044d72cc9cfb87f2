/*
 * Summary step of the payment campaign request. Each Refresh copies StepHost.RequestModel into
 * display fields and loads image thumbnails from StepHost.ImagesPath. The create button hands
 * control to the host's OnProceedRequested. Thumbnails decode asynchronously, and each one holds
 * its slot with a progress bar until its bitmap is set.
 */
using System;
using System.Linq;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Core.Models.PaymentCampaign.Request;
using Garmero.Droid.Managers;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.PaymentCampaign.Request.Adapters;

namespace Garmero.Droid.Views.PaymentCampaign.Request.Fragments
{
    public class PaymentCampaignRequestSummaryStepFragment : PaymentCampaignRequestBaseStepFragment
    {
        protected override int LayoutResource => Resource.Layout.fragment_payment_campaign_request_summary_step;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            view.FindViewById(Resource.Id.createPaymentLinkButton).SetOnClickListener(StepHost.OnProceedRequested);
        }

        public override void Refresh()
        {
            base.Refresh();
            this.FindViewById<Garmero.Droid.Components.TextViews.GarmeroDisplayText>(Resource.Id.nameTextView).SetText(StepHost.RequestModel.Name);
            // Value is null for a customer-defined amount, so null reaches SetTextOrHide through
            // the conditional access.
            this.FindViewById<Garmero.Droid.Components.TextViews.GarmeroDisplayText>(Resource.Id.valueTextView).SetTextOrHide(StepHost.RequestModel.Value?.FormatWithCurrencySymbol(false));
            var typeTextView = FindViewById<Garmero.Droid.Components.TextViews.GarmeroDisplayText>(Resource.Id.typeTextView);
            if (StepHost.RequestModel.ChargeType.IsInstallment())
                typeTextView.SetText("À vista ou parcelado");
            else
                typeTextView.SetText("Assinatura");
            this.FindViewById<Garmero.Droid.Components.TextViews.GarmeroDisplayText>(Resource.Id.installmentQuantityTextView).SetText(StepHost.RequestModel.MaxInstallmentCount.ToString());
            var billingTypesTextView = FindViewById<Garmero.Droid.Components.TextViews.GarmeroDisplayText>(Resource.Id.billingTypesTextView);
            // UNDEFINED is displayed as both payment methods, matching the configuration step
            // storing "both checked" as UNDEFINED.
            if (StepHost.RequestModel.BillingType.IsUndefined())
                billingTypesTextView.SetText("Boleto bancário, Cartão de crédito");
            else
                billingTypesTextView.SetText(AndroidString.Translate(StepHost.RequestModel.BillingType));
            var daysTextView = FindViewById<Garmero.Droid.Components.TextViews.GarmeroDisplayText>(Resource.Id.daysTextView);
            if (StepHost.RequestModel.BillingType.IsBoleto())
            {
                ViewVisibilityUtils.SetVisible(daysTextView, true);
                // The days row appears only when IsBoleto holds. A value of 1 gives "1 dia útil"
                // and 3 gives "3 dias úteis".
                daysTextView.SetText(StepHost.RequestModel.DueDateLimitDays == 1 ? "1 dia útil" : $"{StepHost.RequestModel.DueDateLimitDays} dias úteis");
            }
            else
            {
                ViewVisibilityUtils.SetVisible(daysTextView, false);
            }
            SetImages();
        }

        private void SetImages()
        {
            var rootLayout = this.FindViewById<LinearLayout>(Resource.Id.imagesLinearLayout);
            // With no images, the grandparent container of the thumbnail row is hidden entirely.
            if (!StepHost.ImagesPath.Any())
            {
                ViewVisibilityUtils.SetVisible(rootLayout.GetParentView().GetParentView(), false);
                return;
            }
            ViewVisibilityUtils.SetVisible(rootLayout.GetParentView().GetParentView(), true);
            // Clears thumbnails from an earlier Refresh, which would otherwise pile up.
            rootLayout.RemoveAllViews();
            // Each thumbnail is an 80dp square. The right margin passed to SetMargins is in
            // pixels, and this one params object is shared by all placeholders and images.
            var layoutParameters = new LinearLayout.LayoutParams(PixelConvert.DpToPx(80), PixelConvert.DpToPx(80));
            layoutParameters.SetMargins(0, 0, 16, 0);
            // The async lambda adds its placeholder and ImageView before its first await. All
            // slots are therefore created in path order, and thumbnails keep that order whatever
            // order decoding finishes in.
            StepHost.ImagesPath.ForEach(async (string path) => {
                var progressBar = new ProgressBar(Activity) { LayoutParameters = layoutParameters };
                progressBar.SetPadding(20, 20, 20, 20);
                progressBar.SetLoadingColor(ColorUtils.BLACK_54);
                rootLayout.AddView(progressBar);
                var imageView = new ImageView(Activity) { LayoutParameters = layoutParameters, Visibility = ViewStates.Gone };
                imageView.SetScaleType(ImageView.ScaleType.FitXy);
                rootLayout.AddView(imageView);
                var image = await BitmapUtils.DecodeFileAsync(path);
                imageView.SetImageBitmap(image);
                // Once the bitmap is set, the placeholder is removed and the image revealed in the
                // same slot.
                rootLayout.RemoveView(progressBar);
                imageView.Visibility = ViewStates.Visible;
            });
        }

        public override void Init()
        {
            base.Init();
            // Opening the summary is reported only from Init.
            PaymentCampaignRequestTracker.OnSummaryStepOpen();
        }
    }
}
