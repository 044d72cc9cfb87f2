/*
 * Shows one saved payment document as a read-only row with its name, a lock icon and a trash
 * button. Tapping the lock flips the model's AvailableAfterPayment through the server and stores
 * the value the server returns. The trash button asks for confirmation, deletes the document on
 * the server, and removes either this row or the whole enclosing groupView when this row is the
 * last one. OnFileRemoved is raised after a successful delete.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Garmero.Core;
using System;
using System.Collections.Generic;

namespace Garmero.Droid
{
    public class PaymentDocumentItem : LinearLayout
    {
        public Action OnFileRemoved { get; set; }

        private AppCompatImageView lockImage;
        private View groupView;

        public PaymentDocumentItem(Context context, PaymentDocumentModel paymentDocumentModel, View groupView) : base(context)
        {
            // Inflate attaches the layout to this view. groupView is kept so it can be removed
            // when the last document in it is deleted.
            Inflate(Context, Resource.Layout.layout_payment_document_item, this);
            this.groupView = groupView;

            lockImage = FindViewById<AppCompatImageView>(Resource.Id.payment_document_item_restricted);
            
            var close = FindViewById<AppCompatImageView>(Resource.Id.payment_document_item_close_image);
            var nameText = FindViewById<TextView>(Resource.Id.downloadDocumentItemName);

            nameText.Text = paymentDocumentModel.Name;
            
            // The initial icon is set without a snackbar, because the user has not changed
            // anything yet.
            UpdateLockImage(paymentDocumentModel.AvailableAfterPayment, false);
            
            ((View)ViewUtils.GetParentView(lockImage)).Click += async (sender, e) =>
            {
                ((View)ViewUtils.GetParentView(lockImage)).Clickable = false;
                
                // The model keeps whatever the server returns rather than the requested value, so
                // the icon shows the server's state.
                paymentDocumentModel.AvailableAfterPayment = await ApiPaymentDocumentActions.SetAvailableAfterPayment(
                    paymentDocumentModel, !paymentDocumentModel.AvailableAfterPayment);
                
                UpdateLockImage(paymentDocumentModel.AvailableAfterPayment, true);
                
                ViewUtils.EnableClickableAfter(ViewUtils.GetParentView(lockImage), 2000);
            };
            
            ((View)ViewUtils.GetParentView(close)).Click += (sender, e) =>
            {
                RemoveDocumentDialog(paymentDocumentModel);
            };
            
            close.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.ic_trash_can_24dp, ColorUtils.BLACK_54));
        }

        /// <summary>
        /// Picks the locked or unlocked icon from the flag. When withSnack is true, it also shows a
        /// snackbar on the current activity's root layout explaining when the document can be
        /// downloaded.
        /// </summary>
        public void UpdateLockImage(bool locked, bool withSnack)
        {
            var rootView = BaseCompatActivity.CurrentActivity.Cast<BaseCompatActivity>().GetRootLayout();

            if (locked)
            {
                lockImage.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.ic_locked_16dp, ColorUtils.BLACK_54));
                if (withSnack)
                    CustomSnackBar.Create(rootView, Resource.String.payment_document_downloaded_after_payment, true);
            }
            else
            {
                lockImage.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.ic_unlocked_16dp, ColorUtils.BLACK_54));
                if (withSnack)
                    CustomSnackBar.Create(rootView, Resource.String.payment_document_downloaded_anytime, true);
            }
        }

        public void RemoveDocumentDialog(PaymentDocumentModel paymentDocumentModel)
        {
            var dialog = MaterialDialogManager.Create(Context, Resource.String.remove_document, Resource.String.remove_document_text);
            dialog.SetPositiveButton(Resource.String.remove, async (object sender, EventArgs e) =>
            {
                var progressDialog = GarmeroProgressDialog.Create(Context, Resource.String.loading_remove_payment_document);
                
                var apiGenericRequest = await ApiPaymentDocumentActions.Remove(paymentDocumentModel.Id);
                // The parent is read after the delete returns. If this row has siblings, only the
                // row is detached. If it is the only child (ChildCount 1), groupView is detached
                // instead, so no empty group is left behind.
                var linearLayout = ((View)ViewUtils.GetParentView(this)).Cast<LinearLayout>();
                
                if (apiGenericRequest.ResponseRequest)
                {
                    if (linearLayout.ChildCount > 1)
                    {
                        ViewUtils.DetachFromParent(this);
                    }
                    else
                    {
                        ViewUtils.DetachFromParent(groupView);
                    }
                    
                    OnFileRemoved?.Invoke();
                    CustomToast.Create(Resource.String.removed_document, ToastLength.Long);
                }
                else
                {
                    CustomToast.Create(apiGenericRequest.ErrorMessage, ToastLength.Long);
                }
                
                progressDialog.TryDismiss();
            });
            
            dialog.SetNegativeButton(Resource.String.cancel);
            dialog.SetNegativeButtonTextColor(ColorUtils.BLACK_87);
        }
        
    }
}
