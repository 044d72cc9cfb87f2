/*
 * Collects supporting documents for a payment dunning request, then passes the request on to its
 * summary screen. The request model arrives in the launching intent through Start. The attachment
 * view fills a shared adapter, and the advance button reads that adapter's files. For
 * credit-bureau requests the button tracks whether any file is attached, while other types may
 * proceed at once. Advancing first runs a simulation and opens the summary only when it returns a
 * result.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Garmero.Core;
using GarmeroAttachmentView = Garmero.Droid.Components.Attachment.AttachmentView;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class PaymentDunningRequestDocumentationActivity : BaseCompatActivity
    {
        /// <summary>
        /// Start passes this code to StartActivityForResult, so the launching activity can match
        /// the returned result to this screen.
        /// </summary>
        public const int REQUEST_CODE = 625;
        
        private PaymentDunningRequestModel mRequestModel;

        private PaymentDunningRequestDocumentAttachmentAdapter mAdapter;
        
        protected override int LayoutResource => Resource.Layout.fragment_payment_dunning_request_documentation;
        
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            this.OpenFromTheLeft();
            this.SetToolbarTitle(Resource.String.payment_dunning_request_title);
            
            // The model is read back from the intent that Start filled with PutModel, so this
            // activity expects to be launched through Start.
            mRequestModel = this.Intent.GetModel<PaymentDunningRequestModel>();

            var titleText = this.FindViewById<TextView>(Resource.Id.title_text);
            var advanceButton = this.FindViewById<GarmeroButton>(Resource.Id.advance_button);
            
            advanceButton.OnClick = () => GarmeroMainThread.InvokeOnMainThreadAsync(this.OpenSummary);
            
            // Only credit-bureau requests start with the button disabled. Any other type can
            // continue with no attachments.
            if (mRequestModel.Type.IsCreditBureau())
            {
                titleText.Text = "3. Anexar comprovantes";
                advanceButton.SetDisabledWithAlpha();
            }

            // The adapter starts with no files and the attachment view adds and removes them; both
            // the update handler and OpenSummary read its Files list.
            mAdapter = new PaymentDunningRequestDocumentAttachmentAdapter(this, new List<PaymentDunningDocumentModel>());
            
            var attachmentView = this.FindViewById<GarmeroAttachmentView>(Resource.Id.attachment_view);
            attachmentView.SetTitle("Nota fiscal e/ou contrato com firma reconhecida em cartório");
            attachmentView.SetSubtitle("Toque aqui para selecionar o arquivo.");
            // After every attachment change, the button is re-enabled or disabled depending on
            // whether any file remains, for credit-bureau requests only.
            attachmentView.OnUpdateNecessary += () =>
            {
                if (mAdapter.Files.Any() || !mRequestModel.Type.IsCreditBureau())
                    advanceButton.SetEnabledWithAlpha();
                else
                    advanceButton.SetDisabledWithAlpha();
            };
            attachmentView.SetAdapter(mAdapter);
        }

        private async Task OpenSummary()
        {
            var paymentDunningSimulationModel = await PaymentDunningHelper.Simulate(this, mRequestModel);
            // A null simulation ends the click without opening anything, and the model's file id
            // list is left unchanged.
            if (paymentDunningSimulationModel == null)
                return;

            // Attached file ids are copied into the model only after a successful simulation, just
            // before the summary opens.
            var fileIdList = mAdapter.Files.Select(garmeroFile => garmeroFile.PublicId).ToList();

            mRequestModel.TemporaryFileIdList = fileIdList;
            
            PaymentDunningRequestSummaryActivity.Start(this, mRequestModel, paymentDunningSimulationModel);
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            // Home goes through OnBackPressed, so both ways out close the screen with the same
            // slide to the right.
            OnBackPressed();
        }
        
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            ActivityUtils.CloseActivityToRight(this);
        }
        
        public static void Start(Activity activity, PaymentDunningRequestModel requestModel)
        {
            var intent = new Intent(activity, typeof(PaymentDunningRequestDocumentationActivity));
            intent.PutModel(requestModel);
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
