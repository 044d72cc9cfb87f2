/*
 * Inflates its layout into itself and shows the figures of an anticipation, taken either from a
 * simulation or from an existing anticipation. The two Fill overloads perform the same steps on
 * different model types. The anticipation date row is shown only when the status is SCHEDULED,
 * while days, gross value, fee and net value are always written. Any change to one overload needs
 * the same change in the other.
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

namespace Garmero.Droid
{
    public class AnticipationInformationView : FrameLayout
    {
        public AnticipationInformationView(Context context, IAttributeSet attrs) : base(context, attrs) 
        {
            Inflate(context, Resource.Layout.anticipation_information_view, this);
        }

        public void Fill(AnticipationSimulationModel simulationModel)
        {
            var anticipationDate = FindViewById<GarmeroDisplayText>(Resource.Id.anticipation_information_view_anticipation_date);
            // Visibility is set on the date view's parent, so the whole row is hidden along with
            // it; both branches set it, so filling the view again with another status updates the
            // row.
            if (simulationModel.StatusEnum == StatusEnum.SCHEDULED)
            {
                anticipationDate.Text = DateFormat.GetDateStringFormatted(simulationModel.AnticipationDate);
                ViewVisibilityUtils.SetParentVisible(anticipationDate, true);
            }
            else
            {
                ViewVisibilityUtils.SetParentVisible(anticipationDate, false);
            }

            // The day count is passed as the format argument of a string resource instead of being
            // shown as a bare number.
            GarmeroDisplayText.Set(this, Resource.Id.anticipation_information_view_anticipation_days, AndroidString.Get(Resource.String.anticipation_estimated_days_value, simulationModel.AnticipationDays));
            // Value is shown as the gross value; Value, Fee and NetValue are each formatted with
            // the currency symbol.
            GarmeroDisplayText.Set(this, Resource.Id.anticipation_information_view_gross_value, ValueFormat.FormatWithCurrencySymbol(simulationModel.Value));
            GarmeroDisplayText.Set(this, Resource.Id.anticipation_information_view_fee, ValueFormat.FormatWithCurrencySymbol(simulationModel.Fee));
            GarmeroDisplayText.Set(this, Resource.Id.anticipation_information_view_net_value, ValueFormat.FormatWithCurrencySymbol(simulationModel.NetValue));
        }

        public void Fill(AnticipationModel anticipationModel)
        {
            var anticipationDate = FindViewById<GarmeroDisplayText>(Resource.Id.anticipation_information_view_anticipation_date);
            // Same SCHEDULED rule as the simulation overload, applied to an existing anticipation.
            if (anticipationModel.StatusEnum == StatusEnum.SCHEDULED)
            {
                anticipationDate.Text = DateFormat.GetDateStringFormatted(anticipationModel.AnticipationDate);
                ViewVisibilityUtils.SetParentVisible(anticipationDate, true);
            }
            else
            {
                ViewVisibilityUtils.SetParentVisible(anticipationDate, false);
            }

            GarmeroDisplayText.Set(this, Resource.Id.anticipation_information_view_anticipation_days, AndroidString.Get(Resource.String.anticipation_estimated_days_value, anticipationModel.AnticipationDays));
            GarmeroDisplayText.Set(this, Resource.Id.anticipation_information_view_gross_value, ValueFormat.FormatWithCurrencySymbol(anticipationModel.Value));
            GarmeroDisplayText.Set(this, Resource.Id.anticipation_information_view_fee, ValueFormat.FormatWithCurrencySymbol(anticipationModel.Fee));
            GarmeroDisplayText.Set(this, Resource.Id.anticipation_information_view_net_value, ValueFormat.FormatWithCurrencySymbol(anticipationModel.NetValue));
        }
    }
}
