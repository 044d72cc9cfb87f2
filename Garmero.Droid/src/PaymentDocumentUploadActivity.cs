/*
 * Uploads payment documents passed in as JSON and shows each one as an item. Items start in the
 * sending group and move to the completed, failed or already-sent group as their upload callbacks
 * fire, and those callbacks also update the model's Status. The continue button looks disabled and
 * only warns while any upload is running. Closing returns every model tracked in the sending,
 * failed and already-sent groups, plus an optional selected URL, as the activity result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Droid.Managers;
using Garmero.Droid.Components.PaymentDocumentUpload;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views;
using Newtonsoft.Json;
using Android.Content;
using Android.Widget;
using Android.Views;
using Android;

namespace Garmero.Droid
{
    [Activity(Label = "", Icon = "@drawable/icon_garmero", Theme = "@style/MyTheme.NoWindowTranslucentStatus", ScreenOrientation = ScreenOrientation.Unspecified)]
    public class PaymentDocumentUploadActivity : BaseCompatActivity
    {
        PaymentDocumentUploadGroup sendingGroup;
        PaymentDocumentUploadGroup alreadySentGroup;
        PaymentDocumentUploadGroup failedGroup;
        PaymentDocumentUploadGroup completedGroup;

        Button continueButton;
        /// <summary>
        /// Set by an item's edit request and returned to the caller by CloseActivity, which adds it
        /// only when it is non-empty.
        /// </summary>
        string selectedUrl;

        protected override int LayoutResource => Resource.Layout.paymentDocumentUploadActivity;

        /// <summary>
        /// Rebuilt from the groups on every read, so it always reflects current group membership.
        /// completedGroup is not part of it.
        /// </summary>
        List<PaymentDocumentModel> paymentDocumentItems => GetPaymentDocumentUploadItems()
            .Select(arg => arg.PaymentDocumentModel)
            .ToList();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            OverridePendingTransition(Resource.Animation.anim_enter_from_right, Resource.Animation.anim_exit_from_left);
            SetToolbarTitle(Resource.String.sendDocuments);

            sendingGroup = FindViewById<PaymentDocumentUploadGroup>(Resource.Id.sendingGroup);
            failedGroup = FindViewById<PaymentDocumentUploadGroup>(Resource.Id.failedGroup);
            completedGroup = FindViewById<PaymentDocumentUploadGroup>(Resource.Id.completedGroup);
            alreadySentGroup = FindViewById<PaymentDocumentUploadGroup>(Resource.Id.alreadySentGroup);
            continueButton = FindViewById<Button>(Resource.Id.continueButton);

            var paymentDocuments = JsonConvert.DeserializeObject<List<PaymentDocumentModel>>(Intent.GetStringExtra("paymentDocuments"));

            BuildDocuments(paymentDocuments);

            // Clickable false plus 0.36 alpha give the disabled look. The Touch handler shows a
            // warning on release until OnUploadFinished removes it and restores full alpha.
            continueButton.Clickable = false;
            continueButton.SetAlpha(0.36f);
            continueButton.Touch += OnTouch;

            continueButton.Click += (sender, e) =>
            {
                continueButton.Clickable = false;

                // When any tracked item has ERROR status, the activity stays open and only the
                // non-empty failed or already-sent groups play their error animation.
                if (GetPaymentDocumentUploadItems().Any(arg => arg.PaymentDocumentModel.Status == StatusEnum.ERROR))
                {
                    if (failedGroup.ItemCount > 0)
                    {
                        failedGroup.AnimateError();
                    }

                    if (alreadySentGroup.ItemCount > 0)
                    {
                        alreadySentGroup.AnimateError();
                    }
                }
                else
                {
                    CloseActivity();
                }

                // Paired with the Clickable = false at the top of this handler, so repeated taps
                // are not handled back to back.
                continueButton.EnableClickableAfter(500);
            };
        }

        public void BuildDocuments(List<PaymentDocumentModel> paymentDocuments)
        {
            foreach (var paymentDocumentModel in paymentDocuments)
            {
                var paymentDocumentUploadItem = new PaymentDocumentUploadItem(this, paymentDocumentModel);
                // When every model returned by paymentDocumentItems is COMPLETED,
                // PaymentDocumentEditActivity is closed. All() is also true when that list is
                // empty.
                paymentDocumentUploadItem.OnUploadCompleted = () => {
                    completedGroup.AddItem(paymentDocumentUploadItem);
                    paymentDocumentModel.Status = StatusEnum.COMPLETED;

                    var allComplete = paymentDocumentItems.All(paymentDocument => paymentDocument.Status == StatusEnum.COMPLETED);
                    if (allComplete)
                    {
                        CloseActivity<PaymentDocumentEditActivity>();
                    }
                };


                // The failed group's title depends on current connectivity. The error code
                // "alreadyExists.file" moves the item to the already-sent group with no retry. Any
                // other error makes it retryable in the failed group, and a retry puts it back in
                // sending with UPLOADING status.
                paymentDocumentUploadItem.OnUploadFailed = (string ErrorCode, string ErrorMessage) => {
                    paymentDocumentModel.Status = StatusEnum.ERROR;
                    if (ConnectionUtils.IsNetworkAvailable())
                    {
                        failedGroup.SetTitle(Resource.String.dontWorry);
                    }
                    else
                    {
                        failedGroup.SetTitle(Resource.String.docUploadError);
                    }

                    if (ErrorCode == "alreadyExists.file")
                    {
                        alreadySentGroup.AddItem(paymentDocumentUploadItem);
					}
					else
					{
						paymentDocumentUploadItem.CanUploadAgain = true;

                        paymentDocumentUploadItem.OnUploadTryAgain = () => {
							sendingGroup.AddItem(paymentDocumentUploadItem);
                            paymentDocumentModel.Status = StatusEnum.UPLOADING;
                            paymentDocumentUploadItem.CanUploadAgain = false;
						};

                        failedGroup.AddItem(paymentDocumentUploadItem);
					}
                };

                // Acts only when no items remain in the sending, failed or already-sent groups. It
                // closes the edit activity with updateDocuments false and then this activity.
                paymentDocumentUploadItem.OnUploadCancelled = () => {
                    if (paymentDocumentItems.Count == 0)
                    {
                        Bundle bundle = new Bundle();
                        bundle.PutBoolean("updateDocuments", false);

                        CloseActivity<PaymentDocumentEditActivity>(bundle);
                        CloseActivity();
                    }
                };

                paymentDocumentUploadItem.OnRequestEdit = obj => {
                    selectedUrl = obj;
                    CloseActivity();
                };

				// Once no tracked model is still UPLOADING, the button becomes really clickable,
				// loses the warning touch handler and returns to full opacity.
				paymentDocumentUploadItem.OnUploadFinished = () => {
                    if (!paymentDocumentItems.Any(arg => arg.Status == StatusEnum.UPLOADING))
                    {
                        continueButton.Clickable = true;
                        continueButton.Touch -= OnTouch;
                        continueButton.SetAlpha(1);
                    }
                };

                // Every item starts in the sending group, so it counts as tracked from the moment
                // it is built.
                sendingGroup.AddItem(paymentDocumentUploadItem);
            }
        }

        public override void OnBackPressed()
        {
            // A false return means CloseActivity has already run with no uploads pending; true
            // means a dialog is now open and decides what happens.
            if (!AskForCancellingUploadAndCloseActivity())
            {
                base.OnBackPressed();
            }
        }

        public override void OnHomeButtonClick()
        {
            if (!AskForCancellingUploadAndCloseActivity())
            {
                base.OnHomeButtonClick();
            }
        }

        public void CloseActivity()
        {
            try
            {
                Intent intent = new Intent();
                // Every tracked model, with its final Status, is serialized under
                // "updatedDocuments".
                intent.PutExtra("updatedDocuments", JsonConvert.SerializeObject(paymentDocumentItems));

                if (!string.IsNullOrEmpty(selectedUrl))
                {
                    intent.PutExtra("selectedUrl", selectedUrl);
                }

                SetResult(Result.Ok, intent);
            }
            finally
            {
                // The finally block closes the activity even if building or setting the result
                // throws.
                this.CloseActivityToRight();
            }
        }

        public bool AskForCancellingUploadAndCloseActivity()
        {
            var paymentDocumentStillWaiting = paymentDocumentItems.Any(arg => arg.Status == StatusEnum.UPLOADING);
            if (paymentDocumentStillWaiting)
            {
                var dialog = MaterialDialogManager.Create(this, Resource.String.attention, Resource.String.stillUploadingDocuments);
                dialog.SetPositiveButton(Resource.String.cancelUpload, (sender, e) => {
                    // ToList snapshots the uploading items before each one is cancelled with
                    // false, then the activity closes with the remaining models as its result.
                    GetPaymentDocumentUploadItems().Where(arg => arg.PaymentDocumentModel.Status == StatusEnum.UPLOADING).ToList().ForEach(obj => {
                        obj.CancelUpload(false);
                    });
                    CloseActivity();
                });

                dialog.SetNegativeButton(Resource.String.cancel);
                return true;
            }

            CloseActivity();
            return false;
        }

        List<PaymentDocumentUploadItem> GetPaymentDocumentUploadItems()
        {
            // Order is sending, then failed, then already sent; completedGroup is never read here.
            var paymentDocumentitems = new List<PaymentDocumentUploadItem>();

            paymentDocumentitems.AddRange(sendingGroup.GetDocuments());
            paymentDocumentitems.AddRange(failedGroup.GetDocuments());
            paymentDocumentitems.AddRange(alreadySentGroup.GetDocuments());

            return paymentDocumentitems;
        }

		void OnTouch(object sender, View.TouchEventArgs e)
		{
            if (e.Event.Action == MotionEventActions.Up)
            {
                // The plural message is used only when more than one model is UPLOADING; with one,
                // or none, the singular one is shown. For example, two uploading gives the plural
                // text.
                var message = paymentDocumentItems.Where(arg => arg.Status == StatusEnum.UPLOADING)
                .ToList().Count > 1 ? Resource.String.rejectedDocumentsStillLoading : Resource.String.rejectedDocumentsStillLoadingSingular;

                var dialog = MaterialDialogManager.Create(this, Resource.String.attention, message);
            }
		}
    }
}
