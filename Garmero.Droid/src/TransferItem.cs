/*
 * A list row view that shows one transfer. The constructor inflates the row layout into this
 * FrameLayout, fills its text views and status icon from the model, builds a spoken description,
 * and opens the transfer detail on click. SetLastItem and SetMiddleItem toggle the divider line,
 * so the owning list can hide it on the final row.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views;
using System;
using Android.Graphics;

namespace Garmero.Droid
{
    public class TransferItem : FrameLayout
    {
        Android.Views.View divisorLine;

        public TransferItem(Context context, TransferModel transferModel) : base(context)
        {
            Inflate(context, Resource.Layout.recyclerview_transfer, this);
            Background = DrawableUtils.GetDrawable(Resource.Drawable.ripple_white_background);

            TextView value = FindViewById<TextView>(Resource.Id.transferText);
            TextView date = FindViewById<TextView>(Resource.Id.transferDate);
            TextView status = FindViewById<TextView>(Resource.Id.transferTextAccountOwner);
            TextView bankName = FindViewById<TextView>(Resource.Id.transferTextBankName);
            ImageView statusImage = FindViewById<ImageView>(Resource.Id.transferIcon);
            divisorLine = FindViewById<Android.Views.View>(Resource.Id.transferDivisorLine);

            value.Text = ValueFormat.FormatWithCurrencySymbol(transferModel.Value);
            date.Text = DateFormat.GetDateStringFormatted(transferModel.DateCreated, "dd/MMM").ToUpper();
            // The account name is appended only when present, e.g. Name "A" with AccountName "B"
            // gives "A (B)", and with a null AccountName gives just "A".
            bankName.Text = transferModel.BankAccountInfo.Name + (transferModel.BankAccountInfo.AccountName != null ? " (" + transferModel.BankAccountInfo.AccountName + ")" : "");

            // The drawable is looked up by a name built from the status, so each status value
            // needs a matching "transfer_" drawable.
            statusImage.SetImageDrawable(DrawableUtils.GetDrawableFromDataWithColor("transfer_" + transferModel.Status));

            status.Text = transferModel.StatusDescription;
            
            // The TalkBack text reuses the already formatted value, date and status strings, so it
            // reads the same as the visible row.
            ContentDescription = string.Format(AndroidString.Get(Resource.String.transferItemTalkBackDetail), value.Text, date.Text, status.Text);

            Click += async (sender, e) =>
            {
                // Clicks stay off while the detail opens and come back 2000 ms after the awaited
                // Start returns, so repeated taps don't open it more than once.
                Clickable = false;
                await TransferDetailActivity.Start(transferModel);
                ViewUtils.EnableClickableAfter(this, 2000);
            };
        }

        public void SetLastItem()
        {
            // Invisible rather than removed, so the last row keeps the same height as the other
            // rows.
            divisorLine.SetInvisible(true);
        }

        public void SetMiddleItem()
        {
            divisorLine.SetVisible(true);
        }
    }
}
