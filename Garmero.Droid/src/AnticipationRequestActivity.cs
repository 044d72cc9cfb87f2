/*
 * Lets the user confirm an anticipation built from an AnticipationSimulationModel passed in the
 * intent. OnCreate binds the views and ties the document attachment list to the advance button,
 * and FillFields picks texts and visibility from the simulation. Pressing advance runs Request on
 * the main thread, which sends the attached files plus the payment or installment id through
 * AnticipationHelper. The result then either leads to a contract signature or opens the resulting
 * anticipation. Leaving by back or home records a tracking event for a summary closed without
 * anticipating.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Garmero.Core;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Droid.Components.Attachment;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class AnticipationRequestActivity : BaseCompatActivity
    {
        public const int REQUEST_CODE = 874;

        protected override int LayoutResource => Resource.Layout.activity_anticipation_request;

        private AnticipationInformationView mAnticipationInformationView;
        private AnticipationOriginInformationView mAnticipationOriginInformationView;
        private BannerInformationWhiteView mNotificationsWillBeDisabledView;
        private AttachmentView mDocumentsAttachmentView;
        private AnticipationDocumentAttachmentAdapter mDocumentsAdapter;
        private AnticipationSimulationModel mAnticipationSimulationModel;
        private GarmeroButton mAdvanceButton;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ActivityUtils.OpenFromTheLeft(this);

            mAnticipationSimulationModel = Intent.GetModel<AnticipationSimulationModel>();

            mAnticipationInformationView = FindViewById<AnticipationInformationView>(Resource.Id.anticipationInformationView);
            mAnticipationOriginInformationView = FindViewById<AnticipationOriginInformationView>(Resource.Id.anticipationOriginInformationView);
            mNotificationsWillBeDisabledView = FindViewById<BannerInformationWhiteView>(Resource.Id.bannerInformationView);

            mDocumentsAdapter = new AnticipationDocumentAttachmentAdapter(this);
            mDocumentsAttachmentView = FindViewById<AttachmentView>(Resource.Id.attachment_view_documents);
            mDocumentsAttachmentView.SetTitle("Contrato comercial ou nota fiscal eletrônica da venda de produtos ou serviços.");
            mDocumentsAttachmentView.SetSubtitle("Toque aqui para selecionar o arquivo");
            mDocumentsAttachmentView.SetAdapter(mDocumentsAdapter);
            // The handler reads mAdvanceButton, which is assigned only below, so it relies on the
            // attachment view not raising this event before that assignment. When documents are
            // required, the button stays enabled only while at least one file is attached.
            mDocumentsAttachmentView.OnUpdateNecessary += () =>
            {
                mAdvanceButton.SetEnabled(mDocumentsAdapter.Files.Any());
            };

            mAdvanceButton = FindViewById<GarmeroButton>(Resource.Id.button_advance);
            mAdvanceButton.OnClick = () => { GarmeroMainThread.InvokeOnMainThreadAsync(Request); };
            // When documentation is required the button starts disabled and only the attachment
            // handler above can enable it; otherwise it is enabled from the start.
            mAdvanceButton.SetEnabled(!mAnticipationSimulationModel.IsDocumentationRequired);

            FindViewById<CustomTextView>(Resource.Id.textView_why_documentation_required).SetOnClickListener(() => { WebViewHelper.OpenHelpCenterAnticipationSection(this); });

            FillFields();
        }

        private void FillFields()
        {
            // A PENDING_SCHEDULE simulation is presented as scheduling rather than requesting;
            // every other status uses the request wording and title.
            if (mAnticipationSimulationModel.StatusEnum == StatusEnum.PENDING_SCHEDULE)
            {
                mAdvanceButton.Text = "Agendar antecipação";
                SetToolbarTitle(Resource.String.schedule_anticipation_title);
            }
            else
            {
                mAdvanceButton.Text = "Solicitar antecipação";
                SetToolbarTitle(Resource.String.request_anticipation_title);
            }

            mDocumentsAttachmentView.SetParentVisible(mAnticipationSimulationModel.IsDocumentationRequired);
            mNotificationsWillBeDisabledView.SetVisible(mAnticipationSimulationModel.CustomerNotificationsWillBeEnabledAfterCredit);

            mAnticipationOriginInformationView.Fill(mAnticipationSimulationModel);
            mAnticipationInformationView.Fill(mAnticipationSimulationModel);
        }

        private async Task Request()
        {
            // Payment and Installment are read with ?. so either may be absent; the request then
            // carries a null id for the missing one.
            var anticipationRequestModel = new AnticipationRequestModel
            {
                Files = mDocumentsAdapter.Files,
                PaymentId = mAnticipationSimulationModel.Payment?.Id,
                InstallmentId = mAnticipationSimulationModel.Installment?.Id
            };

            var anticipationModel = await AnticipationHelper.Request(this, anticipationRequestModel, mAnticipationSimulationModel);

            // A null result stops here with this screen still open.
            if (anticipationModel.IsNull()) return;

            SetNecessaryUpdate();

            // When terms must be signed, the screen stays open behind the dialog instead of being
            // closed as on the path below.
            if (anticipationModel.ShouldSignTerms())
            {
                ShowSignatureRequestDialog(anticipationModel);
                return;
            }

            AnticipationViewActivity.Start(this, anticipationModel);
            ActivityUtils.CloseActivityToRight(this);
        }

        private void ShowSignatureRequestDialog(AnticipationModel anticipationModel)
        {
            // The dialog cannot be cancelled, so its OK button is the way forward; it opens the
            // contract overview with openDetailAfterSign set to true.
            var dialog = MaterialDialogManager.Create(this, Resource.String.attention, "Para concluir sua solicitação é necessário assinar o contrato de efetivação");
            dialog.SetPositiveButton(Resource.String.ok, () => AnticipationContractOverviewActivity.Start(this, anticipationModel, true));
            dialog.SetCancelable(false);
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            // Home is routed through OnBackPressed so it also plays the close animation and
            // records the tracking event.
            OnBackPressed();
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            ActivityUtils.CloseActivityToRight(this);

            // Only back and home reach this event; the successful path in Request closes the
            // screen directly and skips it.
            AnticipationTracker.OnSummaryScreenClosedWithoutAnticipate(mAnticipationSimulationModel);
        }

        public static void Start(Activity activity, AnticipationSimulationModel anticipationSimulationModel)
        {
            var intent = new Intent(activity, typeof(AnticipationRequestActivity));
            intent.PutModel(anticipationSimulationModel);
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
