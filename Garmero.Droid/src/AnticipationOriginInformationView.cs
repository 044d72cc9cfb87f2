/*
 * Shows where an anticipation comes from: a single payment or an installment plan. FillCommon
 * writes the fields shared by both Fill overloads, which are the header, customer, billing type,
 * net value, gross value and due date. Each overload then fills the origin field. The simulation
 * overload writes it as plain text, while the overload for an existing anticipation turns it into
 * a link that runs the caller's callback.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils.Views;
using System;
using Garmero.Droid.Components;

namespace Garmero.Droid
{
    public class AnticipationOriginInformationView : FrameLayout
    {
        public AnticipationOriginInformationView(Context context, IAttributeSet attrs) : base(context, attrs) 
        {
            Inflate(context, Resource.Layout.anticipation_origin_information_view, this);
        }

        public void Fill(AnticipationSimulationModel simulationModel)
        {
            FillCommon(simulationModel);

            GarmeroDisplayText due_date_with_link = FindViewById<GarmeroDisplayText>(Resource.Id.anticipation_origin_information_view_link);
            // The Payment and Installment checks are independent; if both are set, the installment
            // block runs last and its hint and text are the ones left.
            if (simulationModel.Payment != null)
            {
                due_date_with_link.Hint = AndroidString.Get(Resource.String.anticipation_receivable_due_date);
                due_date_with_link.Text = simulationModel.Payment.InvoiceNumber;
            }
            if (simulationModel.Installment != null)
            {
                // The installment hint is a literal string, while the payment hint comes from a
                // string resource.
                due_date_with_link.Hint = "Parcelamento";
                due_date_with_link.Text = InstallmentService.BuildInstallmentDescription(simulationModel.Installment);
            }
        }

        public void Fill(AnticipationModel anticipationModel, Action onOriginLinkClicked)
        {
            FillCommon(anticipationModel);

            GarmeroDisplayText due_date_with_link = FindViewById<GarmeroDisplayText>(Resource.Id.anticipation_origin_information_view_link);
            if (anticipationModel.Payment != null)
            {
                due_date_with_link.Hint = AndroidString.Get(Resource.String.anticipation_receivable_due_date);
                // The invoice number becomes a clickable link that invokes onOriginLinkClicked;
                // the simulation overload has no callback and sets plain text.
                due_date_with_link.SetLinkText(anticipationModel.Payment.InvoiceNumber, true, onOriginLinkClicked);
            }
            if (anticipationModel.Installment != null)
            {
                due_date_with_link.Hint = "Parcelamento";
                due_date_with_link.SetLinkText(InstallmentService.BuildInstallmentDescription(anticipationModel.Installment), true, onOriginLinkClicked);
            }
        }

        /// <summary>
        /// Takes the shared base type so that both simulations and existing anticipations go
        /// through the same field logic.
        /// </summary>
        private void FillCommon(BaseAnticipationOriginModel anticipationOrigin)
        {
            HeaderLineDivisorView headerLineDivisor = FindViewById<HeaderLineDivisorView>(Resource.Id.anticipation_origin_information_header_divisor);
            // The header text depends only on whether an installment is present; any other origin
            // gets the billing-details header.
            headerLineDivisor.SetHeaderText(anticipationOrigin.Installment != null ? "Detalhes do parcelamento" : "Detalhes da cobrança");

            GarmeroDisplayText.Set(this, Resource.Id.anticipation_origin_information_view_customer_name, anticipationOrigin.CustomerName);
            // The domain billing type is passed through AndroidString.Translate, not shown as its
            // raw value.
            GarmeroDisplayText.Set(this, Resource.Id.anticipation_origin_information_view_billing_type, AndroidString.Translate(anticipationOrigin.DomainBillingType));
            GarmeroDisplayText.Set(this, Resource.Id.anticipation_origin_information_view_net_value, ValueFormat.FormatWithCurrencySymbol(anticipationOrigin.DomainNetValue));

            GarmeroDisplayText due_date = FindViewById<GarmeroDisplayText>(Resource.Id.anticipation_origin_information_view_origin_due_date);
            GarmeroDisplayText gross_value = FindViewById<GarmeroDisplayText>(Resource.Id.anticipation_origin_information_view_gross_value);
            // A payment supplies its own value and due date; an installment overwrites the gross
            // value with its full-value description and hides the due date field.
            if (anticipationOrigin.Payment != null)
            {
                gross_value.Text = ValueFormat.FormatWithCurrencySymbol(anticipationOrigin.Payment.Value);
                due_date.Text = DateFormat.GetDateStringFormatted(anticipationOrigin.Payment.DueDate);
            }
            if (anticipationOrigin.Installment != null)
            {
                gross_value.Text = InstallmentService.BuildFullValueDescription(anticipationOrigin.Installment);
                // Once hidden here, the due date field is not made visible again by the payment
                // branch.
                ViewVisibilityUtils.SetVisible(due_date, false);
            }
        }
    }
}
