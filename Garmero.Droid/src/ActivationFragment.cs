/*
 * Runs a three-step phone activation flow inside one fragment. In step 1 the user types a masked
 * phone number, which is checked and sent to ApiActivationActions.RequestCode. In step 2 a code
 * from the user goes to ApiActivationActions.ValidateCode. Step 3 shows a success screen and
 * closes the host activity, passing any collected extras. The shared field mStep decides what both
 * the proceed button and the back button do. OnCreateView must run before anything else because it
 * binds every view and animation field.
 */
using System;
using System.Threading.Tasks;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AndroidX.Fragment.App;
using Garmero.Core;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views;
using Boolean = System.Boolean;

namespace Garmero.Droid
{
    public class ActivationFragment : Fragment, IOnBackPressedListener
    {
        /// <summary>
        /// Length in milliseconds given to the four slide animations. Each step transition posts
        /// its view swap at ANIM_DURATION - 50, which is 250 ms, so the swap happens just before
        /// the outgoing slide ends.
        /// </summary>
        private const int ANIM_DURATION = 300;

        private EditText mPhoneText;
        private EditText mCodeText;
        private LinearLayout mTopLayout;
        private LinearLayout mBottomLayout;
        private LinearLayout mWrongNumberLayout;
        private Animation mAnimationLeftIn;
        private Animation mAnimationLeftOut;
        private Animation mAnimationRightIn;
        private Animation mAnimationRightOut;
        private Animation mAnimationBlurry;
        private TextView mTitleText;
        private TextView mInformationOneText;
        private TextView mInformationTwoText;
        private TextView mClockText;
        private TextView mPhoneTextView;
        private Button mProceedButton;
        private ImageView mSmsImageView;
        private ImageView mCheckImageView;
        private FrameLayout mCheckLayout;
        /// <summary>
        /// Set by casting Activity in OnCreateView, so this fragment can only be hosted by an
        /// ActivationActivity. Any other host makes the cast throw.
        /// </summary>
        private ActivationActivity mActivationActivity;
        /// <summary>
        /// Handed to SetNecessaryUpdate when the flow closes. It stays null unless a successful
        /// validation happens while the token app is enabled.
        /// </summary>
        private Bundle mExtras;
        /// <summary>
        /// Current step: 1 is phone entry, 2 is code entry, 3 is success. The proceed click and
        /// OnBackPressed read it, and only the SetLayout methods change it.
        /// </summary>
        private Int32 mStep = 1;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.activation_new_activity, null);
            OnboardingTracker.ActivationOpen();
            mPhoneText = view.FindViewById<EditText>(Resource.Id.edit_text_phone);
            mCodeText = view.FindViewById<EditText>(Resource.Id.edit_text_code);
            mPhoneText.RequestFocus();
            mActivationActivity = (ActivationActivity) Activity;
            // Each slide animation is loaded as its own instance so its Duration can be
            // overridden. The blurry animation keeps the duration from its resource.
            mAnimationLeftIn = Android.Views.Animations.AnimationUtils.LoadAnimation(Activity, Resource.Animation.anim_slide_left_in);
            mAnimationLeftIn.Duration = ANIM_DURATION;
            mAnimationLeftOut = Android.Views.Animations.AnimationUtils.LoadAnimation(Activity, Resource.Animation.anim_slide_left_out);
            mAnimationLeftOut.Duration = ANIM_DURATION;
            mAnimationRightIn = Android.Views.Animations.AnimationUtils.LoadAnimation(Activity, Resource.Animation.anim_slide_right_in);
            mAnimationRightIn.Duration = ANIM_DURATION;
            mAnimationRightOut = Android.Views.Animations.AnimationUtils.LoadAnimation(Activity, Resource.Animation.anim_slide_right_out);
            mAnimationRightOut.Duration = ANIM_DURATION;
            mAnimationBlurry = Android.Views.Animations.AnimationUtils.LoadAnimation(Activity, Resource.Animation.anim_activation_blurry);
            mTopLayout = view.FindViewById<LinearLayout>(Resource.Id.linear_layout_top);
            mBottomLayout = view.FindViewById<LinearLayout>(Resource.Id.linear_layout_bottom);
            mWrongNumberLayout = view.FindViewById<LinearLayout>(Resource.Id.linear_wrong_number);
            mTitleText = view.FindViewById<TextView>(Resource.Id.text_view_title);
            mInformationOneText = view.FindViewById<TextView>(Resource.Id.text_information_one);
            mInformationTwoText = view.FindViewById<TextView>(Resource.Id.text_information_two);
            mSmsImageView = view.FindViewById<ImageView>(Resource.Id.image_sms);
            mCheckLayout = view.FindViewById<FrameLayout>(Resource.Id.layout_check);
            mClockText = view.FindViewById<TextView>(Resource.Id.text_clock);
            mPhoneTextView = view.FindViewById<TextView>(Resource.Id.text_phone);
            mCheckImageView = view.FindViewById<ImageView>(Resource.Id.image_view_check);
            mCheckImageView.SetImageDrawable(
                DrawableUtils.GetDrawable(Resource.Drawable.check_green_rounded, ColorUtils.SUCCESS));
            // The clock label is filled once, when the view is created, and is not refreshed
            // afterwards.
            mClockText.Text = string.Format("{0:HH:mm}", DateTime.Now);
            mCodeText.TextChanged += CodeTextChanged;
            mPhoneText.TextChanged += PhoneTextChanged;
            mProceedButton = view.FindViewById<Button>(Resource.Id.button_proceed);
            mProceedButton.Text = AndroidString.Get(Resource.String.send);
            // The action is chosen from mStep at the moment of the click. Any value outside 1 to 3
            // makes the tap do nothing.
            mProceedButton.SetOnClickListener(async () =>
            {
                if (mStep == 1)
                    await SendSms();
                else if (mStep == 2)
                    await ValidateCode(mCodeText.Text);
                else if (mStep == 3)
                    CloseActivity();
            });
            // The wrong-number link goes back to phone entry. The phone field keeps its text, so
            // the number can be edited instead of retyped.
            mWrongNumberLayout.Click += (sender, e) => { SetLayoutFirstStepActivation(); };
            mCodeText.SetUnderlineColor(ColorString.WHITE);
            mPhoneText.SetUnderlineColor(ColorString.WHITE);

            return view;
        }

        /// <summary>
        /// Typing in the code field clears the warning underline left by a failed validation.
        /// </summary>
        private void CodeTextChanged(Object sender, TextChangedEventArgs e)
        {
            mCodeText.SetUnderlineColor(ColorString.WHITE);
        }

        private void PhoneTextChanged(Object sender, TextChangedEventArgs e)
        {
            // The handler is detached first because assigning Text raises TextChanged again, which
            // would re-enter this method without end. The event's before and after counts are
            // passed to the mask. The cursor is then moved to the end so typing continues after
            // the rewritten text.
            mPhoneText.TextChanged -= PhoneTextChanged;
            mPhoneText.Text = PhoneMaskViewModel.Mask(mPhoneText.Text, e.BeforeCount, e.AfterCount);
            mPhoneText.TextChanged += PhoneTextChanged;
            mPhoneText.SetSelection(mPhoneText.Text.Length);
            mPhoneText.SetUnderlineColor(ColorString.WHITE);
        }

        /// <summary>
        /// The masked phone text is checked locally first. An invalid number shows a toast, turns
        /// the underline to the warning colour and plays the blurry animation, all without a
        /// network call. A valid number shows a progress dialog and awaits RequestCode. Success
        /// moves to step 2, and failure shows the server's ErrorMessage with the same warning
        /// visuals.
        /// </summary>
        public async Task SendSms()
        {
            OnboardingTracker.RequestActivationCodeClick();
            var phoneNumber = mPhoneText.Text;

            if (!MobilePhoneValidator.Validate(phoneNumber))
            {
                CustomToast.Create(AndroidString.Format(Resource.String.generic_field_error,
                    AndroidString.Get(Resource.String.prompt_phone)), ToastLength.Short);
                mPhoneText.SetUnderlineColor(ColorString.WARNING);
                mPhoneText.StartAnimation(mAnimationBlurry);

                return;
            }

            // The dialog is created before the await and dismissed after whichever branch ran, so
            // it stays up for the whole request.
            var progressDialog = GarmeroProgressDialog.Create(this, Resource.String.checking_number);
            var result = await ApiActivationActions.RequestCode(phoneNumber);

            if (result.ResponseRequest)
                SetLayoutSecondStepActivation();
            else
            {
                CustomToast.Create(result.ErrorMessage, ToastLength.Short);
                mPhoneText.SetUnderlineColor(ColorString.WARNING);
                mPhoneText.StartAnimation(mAnimationBlurry);
            }

            DialogUtils.TryDismiss(progressDialog);
        }

        /// <summary>
        /// Codes that are null, empty or shorter than 6 characters are rejected locally. For
        /// example, "12345" is rejected and "123456" is sent. Only a minimum length is checked, so
        /// a 7-character code still reaches the server.
        /// </summary>
        public async Task ValidateCode(string code)
        {
            OnboardingTracker.ValidateActivationCodeClick();

            if (string.IsNullOrEmpty(code) || code.Length < 6)
            {
                CustomToast.Create(Resource.String.incomplete_activation_code, ToastLength.Short);
                mCodeText.SetUnderlineColor(ColorString.WARNING);
                mCodeText.StartAnimation(mAnimationBlurry);

                return;
            }

            // The proceed button is disabled while the request is pending, so a second tap cannot
            // start another validation. It is re-enabled after either outcome.
            mProceedButton.Enabled = false;
            var progressDialog = GarmeroProgressDialog.Create(this, Resource.String.verifying_code);
            var result = await ApiActivationActions.ValidateCode(code);

            if (result.ResponseRequest)
            {
                // The keyboard is hidden before the success screen, since no input field is shown
                // in step 3.
                Keyboard.Hide(View);

                // Extras are built only when the token app is enabled. Otherwise mExtras keeps its
                // earlier value, null unless set before.
                if (TokenAppService.HasTokenAppEnabled())
                {
                    mExtras = new Bundle();
                    mExtras.PutBoolean("tokenAppWasEnabled", true);
                    mExtras.PutBoolean("shouldUpdateNavigationListParam", true);
                }

                // After a successful activation the stored setting stops further activation
                // requests.
                UserSharedSettings.CanRequestActivation = false;
                SetLayoutThirdStepActivation();
            }
            else
            {
                CustomToast.Create(result.ErrorMessage, ToastLength.Short);
                mCodeText.StartAnimation(mAnimationBlurry);
                mCodeText.SetUnderlineColor(ColorString.WARNING);
            }

            DialogUtils.TryDismiss(progressDialog);
            mProceedButton.Enabled = true;
        }

        /// <summary>
        /// mStep changes at once, before the animation finishes, so a tap during the transition
        /// already acts on the new step. Top, bottom and SMS image slide out left. After 250 ms the
        /// phone field and first information text are shown again, the code widgets are hidden, and
        /// the texts are reset.
        /// </summary>
        private void SetLayoutFirstStepActivation()
        {
            mStep = 1;
            mTopLayout.StartAnimation(mAnimationLeftOut);
            mBottomLayout.StartAnimation(mAnimationLeftOut);
            mSmsImageView.StartAnimation(mAnimationLeftOut);

            new Handler().PostDelayed(() =>
            {
                mPhoneText.SetVisible(true);
                mCodeText.SetVisible(false);
                mSmsImageView.SetVisible(false);
                mWrongNumberLayout.SetVisible(false);
                mInformationOneText.SetVisible(true);
                mTopLayout.StartAnimation(mAnimationRightIn);
                mBottomLayout.StartAnimation(mAnimationRightIn);
                mTitleText.Text = AndroidString.Get(Resource.String.setup_ultra_pay_account);
                mProceedButton.Text = AndroidString.Get(Resource.String.send);
                mInformationTwoText.Text = AndroidString.Get(Resource.String.enter_phone_number_activation);
            }, ANIM_DURATION - 50);
        }

        /// <summary>
        /// This moves from phone entry to code entry. The phone field is hidden and the code field,
        /// SMS image and wrong-number link are shown. The entered number is echoed back in a
        /// read-only label.
        /// </summary>
        private void SetLayoutSecondStepActivation()
        {
            mStep = 2;
            mTopLayout.StartAnimation(mAnimationLeftIn);
            mBottomLayout.StartAnimation(mAnimationLeftIn);

            new Handler().PostDelayed(() =>
            {
                mPhoneText.SetVisible(false);
                mCodeText.SetVisible(true);
                mSmsImageView.SetVisible(true);
                mWrongNumberLayout.SetVisible(true);
                mInformationOneText.SetVisible(false);
                // A fixed prefix is placed in front of the masked number as typed; the number
                // itself is not reformatted here.
                mPhoneTextView.Text = @"+55 " + mPhoneText.Text;
                mTopLayout.StartAnimation(mAnimationRightOut);
                mBottomLayout.StartAnimation(mAnimationRightOut);
                mSmsImageView.StartAnimation(mAnimationRightOut);
                mTitleText.Text = AndroidString.Get(Resource.String.title_activation_code);
                mProceedButton.Text = AndroidString.Get(Resource.String.activate);
                mInformationTwoText.Text = AndroidString.Get(Resource.String.confirmation_code_activation);
            }, ANIM_DURATION - 50);
        }

        /// <summary>
        /// The success screen hides the code widgets and shows the check layout.
        /// mInformationOneText is reused with the not-yet-active message, and the button label
        /// changes to go ahead. The phone field is not touched because step 2 already hid it.
        /// </summary>
        private void SetLayoutThirdStepActivation()
        {
            mStep = 3;
            mTopLayout.StartAnimation(mAnimationLeftIn);
            mBottomLayout.StartAnimation(mAnimationLeftIn);
            mSmsImageView.StartAnimation(mAnimationLeftIn);

            new Handler().PostDelayed(() =>
            {
                mCodeText.SetVisible(false);
                mWrongNumberLayout.SetVisible(false);
                mInformationOneText.SetVisible(true);
                mSmsImageView.SetVisible(false);
                mCheckLayout.SetVisible(true);
                mTopLayout.StartAnimation(mAnimationRightOut);
                mBottomLayout.StartAnimation(mAnimationRightOut);
                mCheckLayout.StartAnimation(mAnimationRightOut);
                mTitleText.Text = AndroidString.Get(Resource.String.blank_congratulations);
                mInformationOneText.Text = AndroidString.Get(Resource.String.you_are_not_active_yet);
                mInformationTwoText.Text = AndroidString.Get(Resource.String.click_to_continue);
                mProceedButton.Text = AndroidString.Get(Resource.String.action_go_ahead);
            }, ANIM_DURATION - 50);
        }

        /// <summary>
        /// This always returns true, so the back press is consumed in every step. Step 1 closes the
        /// host if one is set. Step 2 returns to phone entry instead of leaving. Step 3 behaves
        /// exactly like tapping proceed.
        /// </summary>
        public Boolean OnBackPressed()
        {
            if (mStep == 1)
                mActivationActivity?.CloseActivityToDown();
            else if (mStep == 2)
                SetLayoutFirstStepActivation();
            else if (mStep == 3)
                CloseActivity();

            return true;
        }

        /// <summary>
        /// The extras, which may be null, are passed to the host before it closes, so the host
        /// receives them before the close call runs.
        /// </summary>
        private void CloseActivity()
        {
            mActivationActivity.SetNecessaryUpdate(mExtras);
            mActivationActivity.CloseActivityToDown();
        }
    }
}
