/*
 * Shows a modal survey asking how the user found the app, then posts the answer to the account
 * API. The options are split across two radio groups that behave as one choice. The static Show
 * creates the instance and displays it. The constructor inflates the layout, wires the buttons and
 * radio handlers, and on narrow screens folds the second group into the first. It then builds the
 * Dialog, clears the ask flag and records an open event. Radio changes set
 * mAcquisitionChannelOption, which SendAnswer validates before calling the API behind a progress
 * dialog.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Utils.Phone;
using Garmero.Droid.Utils.Views;
using Color = Android.Graphics.Color;

namespace Garmero.Droid
{
    public class AcquisitionChannelDialog
    {
        private readonly View mView;
        private readonly RadioGroup mFirstRadioGroup;
        private readonly RadioGroup mSecondRadioGroup;
        private readonly EditText mOtherDescriptionText;
        private readonly Activity mActivity;

        private Dialog mDialog;

        /// <summary>
        /// Null until a radio button with a known id is checked in either group; SendAnswer refuses
        /// to send while it is null.
        /// </summary>
        private AcquisitionChannelOption? mAcquisitionChannelOption;

        private AcquisitionChannelDialog(Activity activity, bool isAnswerMandatory)
        {
            mActivity = activity;

            mView = LayoutInflater.FromContext(mActivity).Inflate(Resource.Layout.acquisition_channel_dialog, null);
            // The send button runs SendAnswer, while the cancel button only dismisses the dialog
            // without sending anything.
            mView.FindViewById<GarmeroButton>(Resource.Id.send_answer_button, new SafeOnClickListener(SendAnswer));
            mView.FindViewById<GarmeroButton>(Resource.Id.cancel_answer_button, new SafeOnClickListener(() =>
            {
                DialogUtils.TryDismiss(mDialog);
            }));
            // The cancel button is hidden for a mandatory answer. Because the dialog also ignores
            // outside touches and back, a successful send is then the only way this class closes
            // it.
            mView.SetVisible(Resource.Id.cancel_answer_button, isAnswerMandatory == false);

            mFirstRadioGroup = mView.FindViewById<RadioGroup>(Resource.Id.first_radio_group);
            mSecondRadioGroup = mView.FindViewById<RadioGroup>(Resource.Id.second_radio_group);

            mFirstRadioGroup.CheckedChange += OnRadioCheckChanged;
            mSecondRadioGroup.CheckedChange += OnRadioCheckChanged;

            mOtherDescriptionText = mView.FindViewById<EditText>(Resource.Id.other_description_text);

            // Must run after both groups are looked up. The moved buttons keep the CheckedChange
            // handler through the first group.
            RemoveSecondGroupIfNecessary();

            BuildDialog();
            // The flag is cleared at construction, before any answer is sent, so a cancelled
            // survey also leaves it false.
            UserSharedSettings.ShouldAskAcquisitionChannel = false;
            AcquisitionChannelTracker.Open();
        }

        private void RemoveSecondGroupIfNecessary()
        {
            // Screens wider than 480 keep both groups side by side.
            if (ScreenUtils.GetScreenWidth() > 480)
            {
                return;
            }

            // Each child is inserted at index 0, so the moved buttons land above the original ones
            // in reverse order. For example, A, B, C from the second group end up as C, B, A
            // followed by the first group's own buttons.
            mSecondRadioGroup.GetChildren().ForEach(view =>
            {
                view.DetachFromParent();
                mFirstRadioGroup.AddView(view, 0);
            });

            // The first group now holds every option, so it is stretched to the full width.
            mFirstRadioGroup.SetLayoutParams(LayoutParamsType.MATCH_PARENT, LayoutParamsType.WRAP_CONTENT);
        }

        private async void SendAnswer()
        {
            if (mAcquisitionChannelOption == null)
            {
                GarmeroSnackbar.Build(mActivity)
                    .WithText("É necessário selecionar uma opção.")
                    .WithLength(GarmeroSnackbarLength.INDEFINITE).Show();
                return;
            }

            // Validation order matters: first some option must be chosen, then "Other"
            // additionally needs non-empty description text.
            if (mAcquisitionChannelOption == AcquisitionChannelOption.OTHERS && StringUtils.IsNullOrEmpty(mOtherDescriptionText.Text))
            {
                GarmeroSnackbar.Build(mActivity)
                    .WithText("É necessário digitar uma opção.")
                    .WithLength(GarmeroSnackbarLength.INDEFINITE).Show();
                return;
            }

            GarmeroProgressDialog progressDialog = GarmeroProgressDialog.Create(mActivity);
            // The description text is sent whatever option is chosen, not only for OTHERS.
            var request = await ApiAccountActions.SaveAcquisitionChannel(mAcquisitionChannelOption.Value, mOtherDescriptionText.Text);
            progressDialog.Dismiss();

            // On success the submission is tracked, the dialog closes and a thank-you snackbar
            // appears. On failure the request's own message is shown and the dialog stays open for
            // another try.
            if (request.ResponseRequest)
            {
                AcquisitionChannelTracker.Submit();
                DialogUtils.TryDismiss(mDialog);

                GarmeroSnackbar.Build(mActivity)
                    .WithText("Obrigado por responder, sua colaboração é muito importante para nós.")
                    .WithLength(GarmeroSnackbarLength.INDEFINITE).Show();
            }
            else
            {
                GarmeroSnackbar.Show(mActivity, request);
            }
        }

        /// <summary>
        /// Makes the two groups act as one. Checking in one clears the other, and the handler is
        /// detached from the other group during ClearCheck. Without that, the clear event would
        /// re-enter here and clear the group just checked.
        /// </summary>
        private void OnRadioCheckChanged(object sender, RadioGroup.CheckedChangeEventArgs e)
        {
            if (sender == mFirstRadioGroup)
            {
                mSecondRadioGroup.CheckedChange -= OnRadioCheckChanged;
                mSecondRadioGroup.ClearCheck();
                mSecondRadioGroup.CheckedChange += OnRadioCheckChanged;
            }
            else
            {
                mFirstRadioGroup.CheckedChange -= OnRadioCheckChanged;
                mFirstRadioGroup.ClearCheck();
                mFirstRadioGroup.CheckedChange += OnRadioCheckChanged;
            }

            // Ids not listed, such as the -1 that a cleared group reports, leave the previous
            // option in place.
            switch (e.CheckedId)
            {
                case Resource.Id.external_marketing_radio_button:
                    mAcquisitionChannelOption = AcquisitionChannelOption.EXTERNAL_MARKETING;
                    break;
                case Resource.Id.google_radio_button:
                    mAcquisitionChannelOption = AcquisitionChannelOption.GOOGLE;
                    break;
                case Resource.Id.instagram_radio_button:
                    mAcquisitionChannelOption = AcquisitionChannelOption.INSTAGRAM;
                    break;
                case Resource.Id.other_radio_button:
                    mAcquisitionChannelOption = AcquisitionChannelOption.OTHERS;
                    break;
                case Resource.Id.podcast_radio_button:
                    mAcquisitionChannelOption = AcquisitionChannelOption.PODCAST;
                    break;
                case Resource.Id.recommendation_radio_button:
                    mAcquisitionChannelOption = AcquisitionChannelOption.RECOMMENDATION;
                    break;
                case Resource.Id.search_engine_radio_button:
                    mAcquisitionChannelOption = AcquisitionChannelOption.SEARCH_ENGINE;
                    break;
                case Resource.Id.tube_radio_button:
                    mAcquisitionChannelOption = AcquisitionChannelOption.TUBE;
                    break;
                case Resource.Id.website_radio_button:
                    mAcquisitionChannelOption = AcquisitionChannelOption.WEBSITE;
                    break;
            }

            // Only "Other" shows the description field's parent and focuses it. Any other option
            // hides it and the keyboard, but the typed text is kept.
            if (mAcquisitionChannelOption == AcquisitionChannelOption.OTHERS)
            {
                mOtherDescriptionText.SetParentVisible(true);
                mOtherDescriptionText.RequestFocus();
            }
            else
            {
                mOtherDescriptionText.SetParentVisible(false);
                mOtherDescriptionText.ClearFocus();
                Keyboard.Hide(mView);
            }
        }

        private void BuildDialog()
        {
            try
            {
                mDialog = new Dialog(mActivity);
                // Neither outside touches nor back cancel the dialog, so only its buttons close
                // it.
                mDialog.SetCanceledOnTouchOutside(false);
                mDialog.SetCancelable(false);
                mDialog.RemoveDivisorIfNecessary();
                mDialog.SetContentView(mView);
                mDialog.Window.SetGravity(GravityFlags.CenterVertical | GravityFlags.FillHorizontal);
                // A transparent window background lets the layout's own shape show.
                mDialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
            }
            catch (Exception exception)
            {
                // If the Dialog constructor itself throws, mDialog stays null and Show does
                // nothing.
                MobileAlertManager.Alert(exception, "AcquisitionChannelDialog.BuildDialog()");
            }
        }

        private void Show()
        {
            mDialog?.Show();
        }
        
        /// <summary>
        /// Public entry point. By default the answer is optional and the cancel button is visible.
        /// </summary>
        public static void Show(Activity activity, bool isAnswerMandatory = false)
        {
            new AcquisitionChannelDialog(activity, isAnswerMandatory).Show();
        }
    }
}
