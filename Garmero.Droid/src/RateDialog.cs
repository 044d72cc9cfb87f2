/*
 * Runs an app-rating flow made of chained dialogs. The first dialog asks for a star rating. Five
 * stars lead to a prompt that opens the Google Play page and then a thank-you dialog. One to four
 * stars lead to a free-text feedback dialog, which emails the rating and text when it closes. The
 * canRate flag and the key listener connect these steps: pressing Back on the feedback dialog
 * cancels the email and reopens the star dialog with the earlier rating.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers;

namespace Garmero.Droid
{
    /// <summary>
    /// Implements the key listener so that LowRating's dialog can route Back presses to OnKey.
    /// </summary>
    public class RateDialog : Java.Lang.Object, IDialogInterfaceOnKeyListener
    {
        private Activity activity;
        private StarsView starsView;
        /// <summary>
        /// True while the feedback dialog is open normally. OnKey clears it on Back so the dismiss
        /// handler sends nothing.
        /// </summary>
        private bool canRate;

        /// <summary>
        /// Holds the stars confirmed in the first dialog. It survives a return from the feedback
        /// dialog, so it can be selected again and sent with the feedback.
        /// </summary>
        public int Rating { get; set; }
        public string Observations { get; set; }

        public RateDialog(Activity activity)
        {
            this.activity = activity;
            ShowRateDialog(activity);
        }

        public void ShowRateDialog(Activity context)
        {
            MaterialDialog dialog;

            try
            {
                dialog = MaterialDialogManager.Create(context, Resource.String.choose_value_rate_title, false);
                View view = activity.LayoutInflater.Inflate(Resource.Layout.dialog_view_rate, null);
                starsView = view.FindViewById<StarsView>(Resource.Id.starsView);

                // Rating is 0 on the first show, so nothing is preselected. When the dialog
                // reopens from Back, a previous rating of 2 to 4 is filled in again, while 1 is
                // left for the user to pick.
                if (Rating > 1)
                {
                    starsView.SetStarSelected(Rating);
                }

                dialog.SetView(view);

                dialog.SetPositiveButton(Resource.String.sure, (sender, e) =>
                {
                    // Returns before TryDismiss, so pressing confirm with no star only shows the
                    // toast.
                    if (!starsView.AnyStarSelected())
                    {
                        CustomToast.Create(Resource.String.no_value_rate_title, ToastLength.Long);
                        return;
                    }

                    Rating = starsView.StarSelected;
                    UserSharedSettings.AppAlreadyRated = true;

                    // Only a full five-star rating goes to the store prompt. For example, three
                    // stars lead to LowRating.
                    if (starsView.StarSelected == 5)
                    {
                        HighRating();
                    }
                    else
                    {
                        LowRating();
                    }

                    DialogUtils.TryDismiss(dialog);
                });

                dialog.SetNegativeButton(Resource.String.not_now, (sender, e) =>
                {
                    DialogUtils.TryDismiss(dialog);
                }, ColorUtils.BLACK_54);

                // Stores the current time under the key appAlreadyRated when this dialog is
                // dismissed, through either button or otherwise.
                dialog.SetOnDismissListener(() =>
                {
                    UserSharedSettings.SetExecuteDateToNow("appAlreadyRated");
                });
            }
            catch (Exception exception)
            {
                // Errors while building the dialog are reported rather than thrown, so the
                // constructor and Show still return normally.
                MobileAlertManager.Alert(exception, "RateDialog.ShowRateDialog()");
            }
        }

        /// <summary>
        /// Second step for five stars. Its positive button does not dismiss the dialog itself; the
        /// thank-you dialog follows only after the store page reports back.
        /// </summary>
        public void HighRating()
        {
            MaterialDialog dialog = MaterialDialogManager.Create(activity, Resource.String.title_thank_you_rate, Resource.String.question_thank_you_rate);
            dialog.SetPositiveButton(Resource.String.tree_sure_rate, (sender, e) =>
            {
                UserSharedSettings.AppAlreadyRated = true;
                ExternalAppUtils.OpenGarmeroGooglePlayPage((result, intent) =>
                {
                    // Runs from the callback of the store-page launch, not straight after the
                    // button press.
                    HighRatingFinish();
                });
            });

            dialog.SetNegativeButton(Resource.String.not_now, (sender, e) =>
            {
                DialogUtils.TryDismiss(dialog);
                // Declining here stores the same appAlreadyRated timestamp that the first dialog's
                // dismiss handler stores.
                UserSharedSettings.SetExecuteDateToNow("appAlreadyRated");
            }, ColorUtils.BLACK_54);
        }

        public void HighRatingFinish()
        {
            MaterialDialog dialog = MaterialDialogManager.Create(activity, Resource.String.title_thank_you_thank_you_rate, Resource.String.body_thank_you_thank_you_rate);

            dialog.SetPositiveButton(Resource.String.tree_sure_rate, (sender, e) =>
            {
                DialogUtils.TryDismiss(dialog);
            });
        }

        public void LowRating()
        {
            // Reset on every entry, because an earlier Back may have cleared it.
            canRate = true;
            MaterialDialog dialog = MaterialDialogManager.Create(activity, Resource.String.choose_value_rate_title);

            View detachedView = activity.LayoutInflater.Inflate(Resource.Layout.dialog_view_description, null);
            EditText descriptionText = detachedView.FindViewById<EditText>(Resource.Id.descriptionText);
            descriptionText.TextChanged += (sender, e) =>
            {
                // Copies the text on every edit, so the dismiss handler reads the latest version.
                Observations = descriptionText.Text;
            };

            DrawableUtils.SetStroke(descriptionText.Background, 1, ColorString.BLACK_12);

            dialog.SetContentView(detachedView);

            dialog.SetPositiveButton(Resource.String.tree_sure_rate, (sender, e) =>
            {
                HighRatingFinish();
            });

            dialog.SetOnDismissListener(async () =>
            {
                // Sends only when Back did not cancel and more than ten characters were typed. For
                // example, 10 characters send nothing and 11 send Rating with the text.
                if (canRate && Observations != null && Observations.Length > 10)
                {
                    await ApiAccountActions.SendEmailWithRatingAndObservations(Rating, Observations);
                }
            });

            // Routes key presses on the feedback dialog to OnKey.
            dialog.SetOnKeyListener(this);
        }

        public bool OnKey(IDialogInterface dialog, [GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            if (e.KeyCode == Keycode.Back)
            {
                // Cleared before the dismiss so the dismiss handler skips the email. The star
                // dialog is then rebuilt using the kept Rating.
                canRate = false;
                DialogUtils.TryDismiss(dialog);
                ShowRateDialog(activity);
                return true;
            }

            // Any key other than Back falls through to the default dialog handling.
            return false;
        }

        public static void Show(Activity activity)
        {
            // Construction alone shows the dialog, so the instance does not need to be kept.
            new RateDialog(activity);
        }
    }
}
