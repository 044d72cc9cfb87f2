/*
 * Collects the payment link name, an optional description and the amount mode, writing each into
 * StepHost.RequestModel as soon as a control changes rather than on submit. The next button
 * validates what is already in the model and only then hands control back to the host through
 * OnProceedRequested. The step-open tracker call is made from both Init and OnRestored.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Text;
using Garmero.Core.Models.PaymentCampaign.Request;
using Garmero.Droid.Managers;
using Garmero.Droid.Utils.Views;
using Garmero.Core;
using Garmero.Droid.Components.Radios;
using Garmero.Droid.Components.Radios.CardRadio;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Core.Models.PaymentCampaign;
using RadioButton = Garmero.Droid.Components.Radios.CardRadio.RadioButton;

namespace Garmero.Droid.Views.PaymentCampaign.Request.Fragments
{
    /// <summary>
    /// First wizard step: link name, description, and whether the amount is fixed or chosen by the
    /// customer.
    /// </summary>
    public class PaymentCampaignRequestInitialStepFragment : PaymentCampaignRequestBaseStepFragment
    {
        protected override int LayoutResource => Resource.Layout.fragment_payment_campaign_request_initial_step;

        private EditText mNameEditText;
        private EditText mDescriptionEditText;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            var amountRadioButton = FindViewById<RadioButton>(Resource.Id.anyAmountRadioButton);
            var definedAmountRadioButton = FindViewById<RadioButton>(Resource.Id.definedAmountRadioButton);
            // Null marks "any amount" and zero marks "defined amount"; the configuration and
            // summary steps read this null-versus-zero difference, not the numeric value.
            amountRadioButton.CheckedChanged += (object sender, RadioButton button) => StepHost.RequestModel.Value = null;
            // new decimal() is 0m; an amount typed later on the configuration step overwrites it
            // there.
            definedAmountRadioButton.CheckedChanged += (object sender, RadioButton button) => StepHost.RequestModel.Value = new decimal();
            mNameEditText = FindViewById<EditText>(Resource.Id.nameEditText);
            mDescriptionEditText = FindViewById<EditText>(Resource.Id.descriptionEditText);
            mNameEditText.TextChanged += OnTextChanged;
            mDescriptionEditText.TextChanged += OnTextChanged;
            view.FindViewById(Resource.Id.initialStepNextButton).SetOnClickListener(action: () =>
            {
                if (CanProceed())
                    StepHost.OnProceedRequested();
            });

        }

        /// <summary>
        /// Reads the model rather than the view, so the check sees whatever OnTextChanged last
        /// stored for the name.
        /// </summary>
        private bool CanProceed()
        {
            // Only the name is required; the description may stay empty.
            if (string.IsNullOrEmpty(StepHost.RequestModel.Name))
            {
                // The message stays visible until the next edit of the name field, which clears it
                // in OnTextChanged.
                mNameEditText.SetErrorMessage(true, $"Informe o nome do link de pagamento");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Shared by both fields: the sender's error is cleared first, then a reference comparison
        /// picks which model property receives the text, so typing in the description never changes
        /// Name.
        /// </summary>
        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            (sender as EditText).SetErrorMessage(false);
            if (mNameEditText == sender)
                StepHost.RequestModel.Name = mNameEditText.Text;
            if (mDescriptionEditText == sender)
                StepHost.RequestModel.Description = mDescriptionEditText.Text;
        }

        public override void Init()
        {
            base.Init();
            PaymentCampaignRequestTracker.OnInitialStepOpen();
        }

        public override void OnRestored()
        {
            base.OnRestored();
            PaymentCampaignRequestTracker.OnInitialStepOpen();
        }
    }
}
