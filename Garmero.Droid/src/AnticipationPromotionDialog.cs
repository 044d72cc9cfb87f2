/*
 * Shows a promotion dialog with the total value available for anticipation, a close button and an
 * accept button that runs the given action. Tracker events are sent when the dialog is shown,
 * closed or accepted. The moment of showing is saved under the showAnticipationPromotionDialog
 * key.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Droid.Components.TextViews;
using AndroidX.VectorDrawable.Graphics.Drawable;
using System;

namespace Garmero.Droid
{
    public class AnticipationPromotionDialog
    {
        public static void Show(Context context, Action toAnticipationFragmentAction)
        {
            // With no context, nothing is shown, tracked or saved.
            if (context.IsNull())
                return;

            View view = LayoutInflater.From(context).Inflate(Resource.Layout.dialog_anticipation_promotion, null);
            var totalValueText = view.FindViewById<CustomTextView>(Resource.Id.totalValueText);
            // The currency value sits between the ~bold! and !bold~ markers inside the text given
            // to the CustomTextView.
            totalValueText.Text = "Você possui ~bold!" + SharedUserConfig.AnticipationPromotionInfo.TotalValueAvailableForAnticipation.FormatWithCurrencySymbol() + "!bold~ disponíveis para antecipação";

            var headerBackground = view.FindViewById<RelativeLayout>(Resource.Id.headerArea);
            var background = VectorDrawableCompat.Create(context.Resources, Resource.Drawable.background_dialog_anticipation_promotion, context.Theme);
            headerBackground.Background = background;

            var dialog = new AlertDialog.Builder(context).Create();
            dialog.SetView(view);
            dialog.SetCancelable(true);
            dialog.SetCanceledOnTouchOutside(true);
            dialog.Show();

            var acceptConfigButton = view.FindViewById<GarmeroButton>(Resource.Id.acceptConfigButton);

            var closeDialog = view.FindViewById<RelativeLayout>(Resource.Id.closeDialogButton);

            // Covers closing by back press or by touching outside. Android's Dismiss does not
            // raise the cancel event, so the close button logs the close itself.
            dialog.CancelEvent += (object sender, EventArgs args) => AnticipationTracker.OnPromotionDialogClosed();

            closeDialog.SetOnClickListener(() =>
            {
                dialog.Dismiss();
                AnticipationTracker.OnPromotionDialogClosed();
            });

            // The click is tracked first, then the dialog is dismissed, and only then does the
            // navigation action run.
            acceptConfigButton.SetOnClickListener(() =>
            {
                AnticipationTracker.OnPromotionDialogAnticipateButtonClicked();
                dialog.Dismiss();
                toAnticipationFragmentAction();
            });

            // Overwrites the stored time under this key every time the dialog is shown.
            UserSharedSettings.SetExecuteDateToNow("showAnticipationPromotionDialog");
            AnticipationTracker.OnPromotionDialogVisualized();
        }
    }
}
