/*
 * Drives the net promoter score flow on Android as a chain of dialogs, each built from an inflated
 * layout. Show opens either a first summary message or the score dialog; the summary's later
 * button leads to the score dialog, a successful score may lead to the referral dialog, and its
 * back button opens the invite form, whose hardware Back key returns to referral through OnKey.
 * Each step passes its layout to BuildDialog and wires click handlers that call the API actions
 * and track analytics events. The instance keeps one set of view fields that each dialog
 * overwrites, so they point at the views of the dialog that set them last. It also serves as the
 * scroll listener for the referral shadow and as the key listener for the invite dialog.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Garmero.Core;
using Xamarin.Facebook.Share.Model;
using Xamarin.Facebook.Share.Widget;
using Action = System.Action;
using Uri = Android.Net.Uri;

namespace Garmero.Droid
{
    public class NetPromoterScoreView : Java.Lang.Object, ViewTreeObserver.IOnScrollChangedListener, IDialogInterfaceOnKeyListener
    {
        /// <summary>
        /// Holds the activity given to the constructor; the share handler casts it back to Activity
        /// for ShareDialog.
        /// </summary>
        private readonly Context context;

        /// <summary>
        /// Shared model for the whole flow; after a successful score it receives the server
        /// response, and after invite-all its invitation count is set to zero.
        /// </summary>
        private readonly Core.NetPromoterScoreModel netPromoterScoreModel;

        /// <summary>
        /// Scroll view and shadow are set by BuildDialog and again by Referral; OnScrollChanged
        /// reads them, so they must belong to the current referral dialog.
        /// </summary>
        private ScrollView scrollView;

        private RelativeLayout shadowLayout;

        private TextView notificationText;

        /// <summary>
        /// Non-null while a notification is on screen; ShowNotification ignores new messages until
        /// this runs and clears itself.
        /// </summary>
        private Action closeAction;

        /// <summary>
        /// Loading overlay of whichever dialog assigned it last (score, referral or invite);
        /// handlers toggle this field, not the view they were created with.
        /// </summary>
        private CustomLoading loading;

        private ShareDialog shareDialog;

        /// <summary>
        /// Set in Referral before BuildInviteAllText uses them; the invite-all handler depends on
        /// this order.
        /// </summary>
        private TextView inviteAllText;

        private Button inviteAllCustomersButton;

        /// <summary>
        /// One twentieth of the shadow's starting alpha, so OnScrollChanged reaches the starting
        /// alpha again at a distance of 20 × 2 = 40 pixels.
        /// </summary>
        private float alpha;

        public NetPromoterScoreView(Activity activity, Core.NetPromoterScoreModel netPromoterScoreModel)
        {
            this.context = activity;
            this.netPromoterScoreModel = netPromoterScoreModel;
        }

        /// <summary>
        /// Picks the first summary message when the model says so, otherwise goes straight to
        /// scoring, and tracks the open with a matching origin value.
        /// </summary>
        public void Show()
        {
            if (netPromoterScoreModel.IsFirst)
            {
                First();

                Core.Managers.Segment.SegmentManager.Track(Core.Managers.Segment.AnalyticsEvents.NpsOpen, Core.Managers.Segment.SegmentManager.CreateProp("origin", "firstNPSMessage"));
            }
            else
            {
                Score();

                Core.Managers.Segment.SegmentManager.Track(Core.Managers.Segment.AnalyticsEvents.NpsOpen, Core.Managers.Segment.SegmentManager.CreateProp("origin", "Score"));
            }
        }

        /// <summary>
        /// Fills the first summary dialog with the model's counts, and offers the score dialog
        /// through its later button.
        /// </summary>
        private void First()
        {
            View view = LayoutInflater.FromContext(context).Inflate(Resource.Layout.view_nps_firstmessage, null);

            TextView mainText = view.FindViewById<TextView>(Resource.Id.nps_mainText);
            TextView customersReachedCount = view.FindViewById<TextView>(Resource.Id.nps_customersReachedCount);
            TextView smsSentTxt = view.FindViewById<TextView>(Resource.Id.nps_smsSentTxt);
            TextView emailSentTxt = view.FindViewById<TextView>(Resource.Id.nps_emailSentTxt);
            TextView ballotsCount = view.FindViewById<TextView>(Resource.Id.nps_postalServiceBallotsCount);
            TextView hoursSavedCount = view.FindViewById<TextView>(Resource.Id.nps_hoursSavedCount);
            TextView timeOfDay = view.FindViewById<TextView>(Resource.Id.nps_timeOfDay);
            TextView haveSentText = view.FindViewById<TextView>(Resource.Id.nps_haveSentText);

            // Headline total adds all four counts; for example 3 payments, 5 emails, 2 SMS and 1
            // postal slip give 11.
            int sum = netPromoterScoreModel.ReceivedOrConfirmedPaymentsCount + netPromoterScoreModel.EmailsCount + netPromoterScoreModel.SmsCount + netPromoterScoreModel.BankSlipSentByPostalServiceCount;

            int sumCustomersReached = netPromoterScoreModel.ReceivedOrConfirmedPaymentsCount;
            int sumSmsCount = netPromoterScoreModel.SmsCount;
            int sumEmailCount = netPromoterScoreModel.EmailsCount;
            int sumPostalCount = netPromoterScoreModel.BankSlipSentByPostalServiceCount;
            int intHoursSaved = netPromoterScoreModel.HoursSaved;

            string text = context.GetString(Resource.String.nps_first_text);
            mainText.Text = string.Format(text, sum);
            customersReachedCount.Text = sumCustomersReached.ToString();
            smsSentTxt.Text = sumSmsCount.ToString();
            emailSentTxt.Text = sumEmailCount.ToString();
            ballotsCount.Text = sumPostalCount.ToString();
            hoursSavedCount.Text = intHoursSaved.ToString();
            // Plural strings are chosen only when the value is above 1, so 0 and 1 both use the
            // singular text.
            timeOfDay.SetText(intHoursSaved > 1 ? Resource.String.nps_first_hours_saved : Resource.String.nps_first_hour_saved);
            haveSentText.SetText(netPromoterScoreModel.ReceivedOrConfirmedPaymentsCount > 1 ? Resource.String.npsFirstFinancialCustomers : Resource.String.npsFirstFinancialCustomer);

            Dialog dialog = BuildDialog(view);

            // Cancelling the dialog, for example with Back or a touch outside, counts as ignoring
            // the survey and reports it to the server.
            if (dialog != null)
            {
                dialog.CancelEvent += async (sender, e) =>
                {
                    Core.Managers.Segment.SegmentManager.Track(Core.Managers.Segment.AnalyticsEvents.NpsIgnore, Core.Managers.Segment.SegmentManager.CreateProp("origin", "firstNPSMessage"));

                    await ApiNetPromoterActions.Ignore(netPromoterScoreModel.Id);
                };
            }

            // Opens the score dialog before dismissing this one, so the flow moves on without a
            // gap.
            view.FindViewById<Button>(Resource.Id.nps_laterButton).Click += (sender, e) =>
            {
                Score();

                DialogUtils.TryDismiss(dialog);
            };
        }

        /// <summary>
        /// Builds the score dialog: a seek bar for the rating, an optional observation text, and a
        /// send button that submits both.
        /// </summary>
        private void Score()
        {
            View view = LayoutInflater.FromContext(context).Inflate(Resource.Layout.view_nps_score, null);

            Dialog dialog = BuildDialog(view);
            if (dialog != null)
            {
                dialog.CancelEvent += async (sender, e) =>
                {
                    Core.Managers.Segment.SegmentManager.Track(Core.Managers.Segment.AnalyticsEvents.NpsIgnore, Core.Managers.Segment.SegmentManager.CreateProp("origin", "Score"));

                    await ApiNetPromoterActions.Ignore(netPromoterScoreModel.Id);
                };
            }

            FrameLayout frame_StickersBox = view.FindViewById<FrameLayout>(Resource.Id.nps_score_scoreFrameLayout);

            // The bar is created in code and placed into the frame reserved for it in the layout.
            ScoreSeekBar scoreSeekBar = new ScoreSeekBar(context, 11);

            frame_StickersBox.AddView(scoreSeekBar);

            LinearLayout npsScoreInfoLayout = view.FindViewById<LinearLayout>(Resource.Id.nps_score_infoLayout);

            Button npsScoreSendButton = view.FindViewById<Button>(Resource.Id.nps_score_sendButton);

            AppCompatEditText npsScoreObservationText = view.FindViewById<AppCompatEditText>(Resource.Id.nps_score_observationText);

            TextView maxLengthText = view.FindViewById<TextView>(Resource.Id.npsScoreCharsLengthText);

            loading = view.FindViewById<CustomLoading>(Resource.Id.nps_score_customLoading);

            npsScoreSendButton.Click += async (sender, e) =>
            {
                // A SelectedScore of -1 means no score was picked yet; a toast asks for one and
                // nothing is sent.
                if (scoreSeekBar.SelectedScore == -1)
                {
                    CustomToast.Create(Resource.String.toast_npsStarted_warning);
                    return;
                }

                // The button is disabled while the request runs, to block double submission, and
                // re-enabled through ActionUtils.RunAfter afterwards.
                npsScoreSendButton.Enabled = false;

                loading.ToggleLoading(true);

                ApiGenericRequest result = await ApiNetPromoterActions.Update(
                    netPromoterScoreModel.Id,
                    scoreSeekBar.SelectedScore,
                    npsScoreObservationText.Text);

                ActionUtils.RunAfter(() => npsScoreSendButton.Enabled = true);

                if (result.ResponseRequest)
                {
                    Core.NetPromoterScoreModel npsModel = (Core.NetPromoterScoreModel)result.ResponsePost;

                    // Referral is offered only when the server allows it and the user config does
                    // not forbid it; the response is first copied into the shared model so
                    // Referral reads the new discount value and indication URL.
                    if (npsModel.CanShowReferral && !Core.SharedUserConfig.CannotUseReferral)
                    {
                        ObjectUtils.CloneWithoutNullObjects(npsModel, this.netPromoterScoreModel);

                        Referral();
                    }
                    else
                        CustomToast.Create(Resource.String.text_mandatory_fields_success);
                }
                else
                {
                    CustomToast.Create(result.ErrorMessage);
                }

                // Loading is cleared and the score dialog dismissed after both success and
                // failure.
                loading.ToggleLoading(false);

                DialogUtils.TryDismiss(dialog);
            };

            npsScoreObservationText.TextChanged += (sender, e) =>
            {
                // Shows the typed length against 500, for example "42/500"; the text itself is not
                // cut here.
                maxLengthText.Text = npsScoreObservationText.Text.Length + "/500";
            };

            // Posted so the sizes are read after layout; the loading overlay then covers exactly
            // the info area.
            view.Post(() =>
            {
                loading.LayoutParameters = new RelativeLayout.LayoutParams(npsScoreInfoLayout.Width, npsScoreInfoLayout.Height);
            });
        }

        /// <summary>
        /// Builds the referral dialog with the discount value, a share link, an invite-all action
        /// and a path to the single invite form.
        /// </summary>
        private void Referral()
        {
            View view = LayoutInflater.FromContext(context).Inflate(Resource.Layout.view_nps_referral, null);

            Dialog dialog = BuildDialog(view);

            Button backButton = view.FindViewById<Button>(Resource.Id.nps_referral_backButton);
            Button shareButton = view.FindViewById<Button>(Resource.Id.nps_referral_shareButton);
            inviteAllCustomersButton = view.FindViewById<Button>(Resource.Id.nps_referral_inviteAllCustomersButton);
            TextView referralDiscountValue = view.FindViewById<TextView>(Resource.Id.nps_referral_discountValue);
            LinearLayout referralInfoLayout = view.FindViewById<LinearLayout>(Resource.Id.nps_referral_infoLayout);
            loading = view.FindViewById<CustomLoading>(Resource.Id.nps_referral_customLoading);

            referralDiscountValue.Text = string.Format(context.GetString(Resource.String.nps_referral_value_based_in_true), ValueFormat.FormatWithCurrencySymbol(netPromoterScoreModel.ReferralDiscountValue));
            inviteAllText = view.FindViewById<TextView>(Resource.Id.nps_referral_inviteAllText);

            scrollView = view.FindViewById<ScrollView>(Resource.Id.nps_referral_scrollView);
            shadowLayout = view.FindViewById<RelativeLayout>(Resource.Id.nps_shadowLayout);
            // Recomputed here because the fields are reassigned from this view after BuildDialog
            // already set them.
            alpha = shadowLayout.Alpha / 20;

            view.Post(() =>
            {
                loading.LayoutParameters = new RelativeLayout.LayoutParams(referralInfoLayout.Width, referralInfoLayout.Height);
            });

            // Must run after inviteAllText and inviteAllCustomersButton are assigned above, as it
            // reads both fields.
            BuildInviteAllText();

            backButton.Click += (sender, e) =>
            {
                DialogUtils.TryDismiss(dialog);

                // Dismisses referral first and opens the invite form; the form's Back key returns
                // here through OnKey.
                ReferralInviteEmailOrPhone();
            };

            shareButton.Click += (sender, e) =>
            {
                shareDialog = new ShareDialog((Activity)context);

                // With no indication URL the share button does nothing.
                if (netPromoterScoreModel.ReferralIndicationUrl != null)
                {
                    ShareLinkContent content = new ShareLinkContent.Builder()
                    .SetContentUrl(Uri.Parse(netPromoterScoreModel.ReferralIndicationUrl))
                    .Build();
                    shareDialog.Show(content);
                }
            };

            inviteAllCustomersButton.Click += async (sender, e) =>
            {
                inviteAllCustomersButton.Enabled = false;

                loading.ToggleLoading(true);

                ApiGenericRequest result = await ApiReferralActions.InviteAll();

                ActionUtils.RunAfter(() => inviteAllCustomersButton.Enabled = true);

                if (result.ResponseRequest)
                {
                    CustomToast.Create(Resource.String.nps_referral_inviteAll_banner_success_text);

                    // Setting the count to zero before rebuilding the text makes
                    // BuildInviteAllText take its empty branch and grey out the button.
                    netPromoterScoreModel.PossibleCustomerAccountInvitationsCount = 0;

                    Core.Managers.Segment.Trackers.AppTracker.ReferralInviteAll();

                    BuildInviteAllText();
                }
                else
                {
                    CustomToast.Create(result.ErrorMessage);
                }

                loading.ToggleLoading(false);
            };

            view.FindViewById<Button>(Resource.Id.nps_referral_laterButton).Click += (sender, e) =>
            {
                DialogUtils.TryDismiss(dialog);
            };
        }

        /// <summary>
        /// Builds the invite form without extra padding and registers this instance as its key
        /// listener, so Back reopens the referral dialog.
        /// </summary>
        private void ReferralInviteEmailOrPhone()
        {
            View view = LayoutInflater.FromContext(context).Inflate(Resource.Layout.view_nps_referral_invite, null);

            BuildDialog(view, false)?.SetOnKeyListener(this);

            TextView titleText = view.FindViewById<TextView>(Resource.Id.nps_referral_invite_title);
            Button inviteButton = view.FindViewById<Button>(Resource.Id.nps_referral_invite_inviteButton);
            AppCompatEditText nameText = view.FindViewById<AppCompatEditText>(Resource.Id.nps_referral_invite_nameText);
            AppCompatEditText emailText = view.FindViewById<AppCompatEditText>(Resource.Id.nps_referral_invite_emailText);
            AppCompatEditText mobilePhoneText = view.FindViewById<AppCompatEditText>(Resource.Id.nps_referral_invite_mobilePhoneText);
            LinearLayout referralInfoLayout = view.FindViewById<LinearLayout>(Resource.Id.nps_referral_invite_infoLayout);
            loading = view.FindViewById<CustomLoading>(Resource.Id.nps_referral_invite_customLoading);
            notificationText = view.FindViewById<TextView>(Resource.Id.nps_referral_invite_notificationText);

            // Phone input is masked on every change by MobilePhoneText_TextChanged.
            mobilePhoneText.TextChanged += MobilePhoneText_TextChanged;

            inviteButton.Click += async (sender, e) =>
            {
                inviteButton.Enabled = false;

                bool result = await Invite(nameText.Text, emailText.Text, mobilePhoneText.Text);

                ActionUtils.RunAfter(() => inviteButton.Enabled = true);

                // On success the title and button switch to their follow-up texts and the fields
                // are cleared, so another invite can be entered.
                if (result)
                {
                    titleText.SetText(Resource.String.nps_referral_invite_title_success);

                    inviteButton.SetText(Resource.String.btn_invite_new);

                    TextViewUtils.Clear(nameText);
                    TextViewUtils.Clear(emailText);
                    TextViewUtils.Clear(mobilePhoneText);

                    Core.Managers.Segment.Trackers.AppTracker.ReferralInvite(ReferralInviteType.SEND);
                }
            };

            view.Post(() =>
            {
                // Uses FrameLayout parameters because this layout's overlay sits in a different
                // parent type than in the score and referral layouts.
                loading.LayoutParameters = new FrameLayout.LayoutParams(referralInfoLayout.Width, referralInfoLayout.Height);
            });
        }

        /// <summary>
        /// Checks the fields in order and stops at the first failure with a notification: name is
        /// required, email and phone are checked only when filled, and at least one of them must be
        /// present.
        /// </summary>
        private async Task<bool> Invite(string name, string email, string mobilePhone)
        {
            if (string.IsNullOrEmpty(name))
            {
                ShowNotification(Resource.String.nps_referral_invite_nameText_error, true);
                return false;
            }

            if (!string.IsNullOrEmpty(email) && !EmailValidator.Validate(email))
            {
                ShowNotification(Resource.String.nps_referral_invite_emailText_error, true);
                return false;
            }

            if (!string.IsNullOrEmpty(mobilePhone) && !MobilePhoneValidator.Validate(mobilePhone))
            {
                ShowNotification(Resource.String.nps_referral_invite_mobilePhoneText_error, true);
                return false;
            }

            if (string.IsNullOrEmpty(email) && string.IsNullOrEmpty(mobilePhone))
            {
                ShowNotification(Resource.String.nps_referral_invite_emailOrMobilePhoneText_error, true);
                return false;
            }

            loading.ToggleLoading(true);

            // Phone is sent with all non-digit characters removed, so mask characters added while
            // typing do not reach the API.
            ApiGenericRequest result = await ApiReferralActions.Invite(
                name,
                StringUtils.RemoveAllExceptNumbers(mobilePhone),
                email);

            if (result.ResponseRequest)
            {
                // Success notification is delayed by 200 ms; the method still returns true at
                // once.
                ActionUtils.RunAfter(() =>
                {
                    ShowNotification(Resource.String.nps_referral_invite_email_success_text, false);
                }, 200);
            }
            else
            {
                ShowNotification(result.ErrorMessage, true);

                loading.ToggleLoading(false);

                return false;
            }

            loading.ToggleLoading(false);

            return true;
        }

        /// <summary>
        /// Takes either a string or an int resource id; any other type leaves the previous text in
        /// place.
        /// </summary>
        private void ShowNotification(object text, bool error)
        {
            if (closeAction != null)
                return;

            if (text is string)
                notificationText.Text = text.ToString();

            else if (text is int)
                notificationText.SetText((int)text);

            // Puts the banner just above its top edge so it can slide down into view.
            notificationText.SetY(0 - notificationText.Height);

            notificationText.SetBackgroundColor(error ? ColorUtils.WARNING : ColorUtils.SUCCESS);

            // Posted so Height is measured before animating; the banner slides to 0 in 200 ms and
            // slides back after 4000 ms.
            notificationText.Post(() =>
            {
                Droid.Utils.Views.AnimationUtils.SetY(notificationText, 0, 200);

                closeAction = () =>
                {
                    Droid.Utils.Views.AnimationUtils.SetY(notificationText, 0 - notificationText.Height, 200);

                    closeAction = null;
                };

                ActionUtils.RunAfter(closeAction, 4000);
            });
        }

        /// <summary>
        /// Creates and shows a transparent dialog for the view; on failure it reports the exception
        /// and returns null, so callers that use the result must check for null.
        /// </summary>
        private Dialog BuildDialog(View view, bool padding = true)
        {
            Dialog dialog = null;

            try
            {
                dialog = new Dialog(context);
                dialog.SetContentView(view);
                dialog.Window.SetGravity(GravityFlags.CenterVertical | GravityFlags.FillHorizontal);
                dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
                dialog.Show();
            }
            catch (Exception ex)
            {
                Core.Managers.MobileAlertManager.Alert(ex, "NetPromoterScoreView.BuildDialog()");
                Core.CrashlyticsUtils.RecordException(ex);

                return null;
            }

            // Before Lollipop, once laid out, it walks three parents up to the dialog's container,
            // adds 24 dp padding top and bottom when asked, and hides the framework title and
            // title divider found by identifier.
            if ((int)Build.VERSION.SdkInt < (int)BuildVersionCodes.Lollipop)
            {
                view.Post(() =>
                {
                    try
                    {
                        LinearLayout buttonContainer = (LinearLayout)ViewUtils.GetParentView((FrameLayout)ViewUtils.GetParentView(ViewUtils.GetParentView(view)));

                        if (padding)
                        {
                            Droid.Utils.Views.LayoutParams.ViewPaddingUtils.SetPaddingTopInDp(buttonContainer, 24);
                            Droid.Utils.Views.LayoutParams.ViewPaddingUtils.SetPaddingBottomInDp(buttonContainer, 24);
                        }

                        int dividerId = context.Resources.GetIdentifier("titleDivider", "id", "android");
                        int titleId = context.Resources.GetIdentifier("title", "id", "android");

                        View dividerView = buttonContainer.FindViewById(dividerId);
                        View titleView = buttonContainer.FindViewById(titleId);

                        if (titleView != null)
                        {
                            Droid.Utils.Views.ViewVisibilityUtils.SetVisible(titleView, false);
                        }

                        if (dividerView != null)
                        {
                            Droid.Utils.Views.ViewVisibilityUtils.SetVisible(dividerView, false);
                        }
                    }
                    catch (Exception ex)
                    {
                        Core.Managers.MobileAlertManager.Alert(ex, "NetPromoterScoreView.BuildDialod().(view.Post)");
                    }
                });
            }

            // Only the referral layout has these views; for other layouts both come back null and
            // no shadow logic is set up.
            scrollView = view.FindViewById<ScrollView>(Resource.Id.nps_referral_scrollView);
            shadowLayout = view.FindViewById<RelativeLayout>(Resource.Id.nps_shadowLayout);
            if (scrollView != null && shadowLayout != null)
            {
                alpha = shadowLayout.Alpha / 20;

                view.Post(() =>
                {
                    // Compares content bottom with the visible bottom; for example 900 - (600 + 0)
                    // = 300 means more content below, so the scroll listener is added, otherwise
                    // the shadow is hidden.
                    if (scrollView.GetChildAt(0).Bottom - (scrollView.Height + scrollView.ScrollY) > 0)
                    {
                        scrollView.ViewTreeObserver.AddOnScrollChangedListener(this);
                    }
                    else
                    {
                        Droid.Utils.Views.ViewVisibilityUtils.SetVisible(shadowLayout, false);
                    }
                });
            }

            return dialog;
        }

        /// <summary>
        /// Fades the bottom shadow as the end of the content comes near, using the remaining
        /// distance below the visible area.
        /// </summary>
        public void OnScrollChanged()
        {
            int diff = scrollView.GetChildAt(0).Bottom - (scrollView.Height + scrollView.ScrollY);

            // Within 40 pixels the alpha scales linearly with the distance; with a starting alpha
            // of 1, alpha is 0.05, so 10 pixels left gives 0.25 and 0 gives 0.
            if (diff <= 40)
            {
                shadowLayout.Alpha = alpha * diff / 2;
            }
            else if (diff > 40)
            {
                shadowLayout.Alpha = 1;
            }
        }

        /// <summary>
        /// Detaches itself before setting the masked text, because assigning Text raises
        /// TextChanged again and would recurse; then reattaches and moves the caret to the end.
        /// </summary>
        private void MobilePhoneText_TextChanged(object sender, TextChangedEventArgs e)
        {
            AppCompatEditText editText = (AppCompatEditText)sender;

            editText.TextChanged -= MobilePhoneText_TextChanged;

            editText.Text = PhoneMaskViewModel.Mask(editText.Text, e.BeforeCount, e.AfterCount);

            editText.TextChanged += MobilePhoneText_TextChanged;

            editText.SetSelection(editText.Text.Length);
        }

        /// <summary>
        /// Fills the invite-all text with the pending invitation count followed by a space, for
        /// example "12 ", or with an empty string when there is none.
        /// </summary>
        public void BuildInviteAllText()
        {
            if (netPromoterScoreModel.PossibleCustomerAccountInvitationsCount > 0)
            {
                inviteAllText.Text = string.Format(context.GetString(Resource.String.nps_referral_inviteAllText), netPromoterScoreModel.PossibleCustomerAccountInvitationsCount.ToString() + " ");
            }
            else
            {
                inviteAllText.Text = string.Format(context.GetString(Resource.String.nps_referral_inviteAllText), "");

                // With nothing to invite, the button is greyed to 0.24 alpha and made
                // non-clickable, and a touch shows a toast explaining why.
                inviteAllCustomersButton.Clickable = false;
                inviteAllCustomersButton.Alpha = 0.24F;

                inviteAllCustomersButton.Touch += (object sender, View.TouchEventArgs e) =>
                {
                    CustomToast.Create(Resource.String.nps_referral_telephones_count_zero);
                };
            }
        }

        /// <summary>
        /// Serves as the invite dialog's key listener: Back dismisses it and reopens the referral
        /// dialog, returning true so the key is consumed; other keys return false and keep their
        /// default handling.
        /// </summary>
        public bool OnKey(IDialogInterface dialog, [GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            if (e.KeyCode == Keycode.Back)
            {
                DialogUtils.TryDismiss(dialog);

                Referral();

                return true;
            }

            return false;
        }
    }
}
