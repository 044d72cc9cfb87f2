/*
 * Builds one confirmation MaterialDialog per card action: remove, block, password recovery or
 * reissue request. In the remove, block and password handlers, the positive button runs an async
 * handler that opens a progress dialog, awaits the matching ApiGarmeroCardActions call, and then
 * either reports success or shows the request's error message before dismissing the progress
 * dialog. The reissue handler follows that pattern only when no reissue has been requested yet,
 * and reports errors with a snackbar. For block, password recovery and reissue, success uses the
 * card model from the response, merged into the caller's model through
 * GarmeroCardService.CopySynchronizedDataTo. Callbacks are invoked with ?., so callers may pass
 * null.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Utils;
using Google.Android.Material.BottomNavigation;

namespace Garmero.Droid
{
    internal class GarmeroCardAcessoUtils
    {
        public static void RemoveCard(GarmeroCardModel garmeroCardModel, Action OnCardRemoved)
        {
            // Built on the app-wide GarmeroAndroid.Context, not on a specific activity.
            MaterialDialog dialog = MaterialDialogManager.Create(GarmeroAndroid.Context, Resource.String.garmero_atention);

            dialog.SetContentView(Resource.Layout.layout_default_dialog);
            TextViewUtils.SetTextViewText(dialog.GetContentView(), Resource.Id.layout_default_dialog_text, Resource.String.advancar_card_remove_card_info);
            // The progress dialog is dismissed after the await on both the success and the error
            // branch.
            dialog.SetPositiveButton(Resource.String.text_delete, async (s, e) => 
            {
                GarmeroProgressDialog progressDialog = GarmeroProgressDialog.Create(GarmeroAndroid.Context);
                ApiGenericRequest request = await ApiGarmeroCardActions.RemoveAcesso(garmeroCardModel.Id);
                if (request.ResponseRequest)
                {
                    // The caller's callback runs first. The success toast is deferred through
                    // ActionUtils.RunAfter with a 500 delay, so it appears after the caller has
                    // reacted to the removal.
                    OnCardRemoved?.Invoke();
                    ActionUtils.RunAfter(() => CustomToast.Create(Resource.String.asaascard_request_remove_card_message), 500);
                }
                else
                {
                    CustomToast.Create(request.ErrorMessage);
                }
                DialogUtils.TryDismiss(progressDialog);
            });

            dialog.SetNegativeButton(Resource.String.text_button_cancel);
            dialog.SetNegativeButtonTextColor(ColorUtils.BLACK_87);
        }

        public static void BlockCard(GarmeroCardModel garmeroCardModel, Action<GarmeroCardModel> OnCardBlocked)
        {
            MaterialDialog dialog = MaterialDialogManager.Create(GarmeroAndroid.Context, Resource.String.asaascard_block);

            dialog.SetContentView(Resource.Layout.layout_default_dialog);
            TextViewUtils.SetTextViewText(dialog.GetContentView(), Resource.Id.layout_default_dialog_text, Resource.String.asaascard_block_description);
            dialog.SetPositiveButton(Resource.String.asaascard_button_continue, async (s, e) => 
            {
                GarmeroProgressDialog progressDialog = GarmeroProgressDialog.Create(GarmeroAndroid.Context);
                ApiGenericRequest request = await ApiGarmeroCardActions.Block(garmeroCardModel.Id);
                // GetResponse succeeds only when the response can be read as a GarmeroCardModel.
                // Otherwise the request's error message is shown.
                if (request.GetResponse(out GarmeroCardModel objectModel))
                {
                    // The callback receives the card produced by CopySynchronizedDataTo from the
                    // local model and the server's model, not the raw response.
                    OnCardBlocked?.Invoke(GarmeroCardService.CopySynchronizedDataTo(garmeroCardModel, objectModel));
                    ActionUtils.RunAfter(() => CustomToast.Create(Resource.String.asaascard_request_block_message), 500);
                }
                else
                {
                    CustomToast.Create(request.ErrorMessage);
                }
                DialogUtils.TryDismiss(progressDialog);
            });

            dialog.SetNegativeButton(Resource.String.text_button_cancel);
            dialog.SetNegativeButtonTextColor(ColorUtils.BLACK_87);
        }

        public static void ForgotPasswordDialog(GarmeroCardModel garmeroCardModel, Action<GarmeroCardModel> OnCardForgotPasswordRequest, Action OnForgotPasswordHelp)
        {
            MaterialDialog dialog = MaterialDialogManager.Create(GarmeroAndroid.Context, Resource.String.asaascard_forgot_password);
            // Inflated with a null root. The view is attached to the dialog later through
            // SetContentView.
            View dialogView = LayoutInflater.FromContext(GarmeroAndroid.Context).Inflate(Resource.Layout.layout_advancar_card_forgot_password_dialog, null);
            // The subtitle argument is built as "final " plus the last digits, e.g. LastDigits
            // "1234" gives "final 1234", which is then placed into the format resource.
            TextViewUtils.SetTextViewText(dialogView, Resource.Id.layout_advancar_card_forgot_password_dialog_card_number, AndroidString.Format(Resource.String.asaascard_forgot_password_card_subtitle, "final " + garmeroCardModel.LastDigits));
            ImageViewUtils.SetImageViewDrawable(dialogView, Resource.Id.layout_advancar_card_forgot_password_dialog_mobile_phone_image_view, Resource.Drawable.vector_mobile_phone_android, ColorUtils.BLACK_54);
            ImageViewUtils.SetImageViewDrawable(dialogView, Resource.Id.layout_advancar_card_forgot_password_dialog_email_image_view, Resource.Drawable.vector_email, ColorUtils.BLACK_54);
            // The holder's phone is passed through PhoneMaskViewModel.Mask before display; the
            // email is shown as is.
            TextViewUtils.SetTextViewText(dialogView, Resource.Id.layout_advancar_card_forgot_password_dialog_mobile_phone, PhoneMaskViewModel.Mask(garmeroCardModel.Holder.MobilePhone));
            TextViewUtils.SetTextViewText(dialogView, Resource.Id.layout_advancar_card_forgot_password_dialog_email, garmeroCardModel.Holder.Email);
            TextView forgotPasswordLink = dialogView.FindViewById<TextView>(Resource.Id.layout_advancar_card_forgot_password_dialog_credentials_link);
            // |= adds the underline flag and keeps the flags already set on the paint.
            forgotPasswordLink.PaintFlags |= PaintFlags.UnderlineText;
            // Dismisses this dialog before running the help callback, so any screen the callback
            // opens is not covered by it.
            forgotPasswordLink.Click += (s, e) => 
            {
                dialog.Dismiss();
                OnForgotPasswordHelp?.Invoke();
            };

            dialog.SetContentView(dialogView);
            dialog.SetPositiveButton(Resource.String.asaascard_button_send_credentials, async (s, e) => 
            {
                GarmeroProgressDialog progressDialog = GarmeroProgressDialog.Create(GarmeroAndroid.Context);
                ApiGenericRequest request = await ApiGarmeroCardActions.RequestPasswordRecovery(garmeroCardModel.Id);
                // Unlike block and remove, success shows no toast here; any feedback is left to
                // OnCardForgotPasswordRequest.
                if (request.GetResponse(out GarmeroCardModel objectModel))
                {
                    OnCardForgotPasswordRequest?.Invoke(GarmeroCardService.CopySynchronizedDataTo(garmeroCardModel, objectModel));
                }
                else
                {
                    CustomToast.Create(request.ErrorMessage);
                }
                DialogUtils.TryDismiss(progressDialog);
            });

            dialog.SetNegativeButton(Resource.String.text_button_cancel);
            dialog.SetNegativeButtonTextColor(ColorUtils.BLACK_87);
        }

        public static void RequestSegundaViaDialog(BaseCompatActivity activity, GarmeroCardModel garmeroCardModel)
        {
            // Uses GarmeroAndroid.NavigationActivityInstance as the dialog's context, while the
            // progress dialog and the screens that follow use the activity argument.
            var dialog = MaterialDialogManager.Create(GarmeroAndroid.NavigationActivityInstance, Resource.String.asaascard_order_activation);
            dialog.SetMessage(Resource.String.asaascard_second_message);
            dialog.SetNegativeButton(Resource.String.text_make_later);
            dialog.SetNegativeButtonTextColor(ColorUtils.BLACK_87);
            // Tapping the message text starts a CallIntent to a fixed phone number.
            dialog.GetMessageView().Click += delegate { GarmeroAndroid.NavigationActivityInstance.StartActivity(new CallIntent("1155550100")); };
            dialog.SetPositiveButton(Resource.String.text_button_order, async (s, e) =>
            {
                // When a reissue is already flagged on the model, the API call is skipped and the
                // activation screen opens with the current model.
                if (!garmeroCardModel.ReissueRequested)
                {
                    GarmeroProgressDialog progressDialog = GarmeroProgressDialog.Create(activity);
                    ApiGenericRequest request = await ApiGarmeroCardActions.SaveReissueRequestDate(garmeroCardModel.Id);
                    if (request.GetResponse(out GarmeroCardModel objectModel))
                    {
                        GarmeroAcessoCardActivateActivity.Start(activity, GarmeroCardService.CopySynchronizedDataTo(garmeroCardModel, objectModel));
                    }
                    else
                    {
                        // Errors go to a snackbar on the given activity rather than a toast.
                        GarmeroSnackbar.Show(activity, request);
                    }
                    DialogUtils.TryDismiss(progressDialog);
                }
                else
                {
                    GarmeroAcessoCardActivateActivity.Start(activity, garmeroCardModel);
                }
            });
        }
    }
}
