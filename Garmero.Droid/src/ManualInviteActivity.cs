/*
 * Collects a name plus an email, a phone number, or both, checks them, and sends one referral
 * invite. The button runs ValidateFields, which stops at the first failing check and calls
 * InviteFriend only when every check passes. The phone field is re-masked as the user types. The
 * screen is opened for a result through Start, and on success it flags an update and closes.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers.Segment.Trackers;
using System;

namespace Garmero.Droid
{
    [Activity(ScreenOrientation = ScreenOrientation.Unspecified, Label = "", Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class ManualInviteActivity : BaseCompatActivity
    {
        /// <summary>
        /// Request code that Start passes to StartActivityForResult.
        /// </summary>
        public const int REQUEST_CODE = 621;

        EditText mNameText;
        EditText mEmailText;
        EditText mCellPhoneText;
        Button mBtnInvite;

        protected override int LayoutResource => Resource.Layout.activity_manual_invite_view;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetToolbarTitle(Resource.String.invite_friends_title);

            OverridePendingTransition(Resource.Animation.slide_left_in, Resource.Animation.slide_left_in);

            mNameText = FindViewById<EditText>(Resource.Id.Name);
            mEmailText = FindViewById<EditText>(Resource.Id.Email);
            mCellPhoneText = FindViewById<EditText>(Resource.Id.Phone);
            // Only the phone field is masked while typing.
            mCellPhoneText.TextChanged += TextChanged;

            mBtnInvite = FindViewById<Button>(Resource.Id.BtnInvite);
            mBtnInvite.Text = "Convidar amigo";
            mBtnInvite.Click += (object sender, System.EventArgs args) =>
            {
                ValidateFields();
            };
        }

        void ValidateFields()
        {
            // Order matters: name first, then presence of any contact, then format of each
            // field that was filled.
            if (!EditTextUtils.ValidateField(mNameText, () => !string.IsNullOrEmpty(mNameText.Text)))
            {
                return;
            }

            // No contact was given: focus moves to the phone field and a toast asks for at least
            // one.
            if (string.IsNullOrEmpty(mEmailText.Text) && string.IsNullOrEmpty(mCellPhoneText.Text))
            {
                mCellPhoneText.RequestFocus();
                CustomToast.Create("Informe ao menos um meio de contato");
                return;
            }

            // Email format is checked whenever the email is filled, and the phone format whenever
            // the phone is filled.
            if (!string.IsNullOrEmpty(mEmailText.Text) && !EditTextUtils.ValidateField(mEmailText, () => EmailValidator.Validate(mEmailText.Text)))
            {
                return;
            }
            if (!string.IsNullOrEmpty(mCellPhoneText.Text) && !EditTextUtils.ValidateField(mCellPhoneText, () => MobilePhoneValidator.Validate(mCellPhoneText.Text)))
            {
                return;
            }

            InviteFriend();
        }

        /// <summary>
        /// Name, phone and email are sent as the current field texts, so the phone goes in its
        /// masked form.
        /// </summary>
        async void InviteFriend()
        {
            var garmeroProgress = GarmeroProgressDialog.Create(this);

            AppTracker.ReferralInvite(ReferralInviteType.MANUAL, false);
            var apiRequest = await ApiReferralActions.Invite(mNameText.Text, mCellPhoneText.Text, mEmailText.Text);
            DialogUtils.DelayedDismiss(garmeroProgress, 200);

            // On failure the error is shown and the form stays filled for another attempt.
            if (!apiRequest.ResponseRequest)
            {
                CustomToast.Create(apiRequest.ErrorMessage);
                return;
            }

            CustomToast.Create(GetString(Resource.String.invite_success));
            SetNecessaryUpdate(true);
            ActivityUtils.CloseActivityToRight(this);
        }


        /// <summary>
        /// Setting Text raises TextChanged again, so the handler is detached around the assignment
        /// to keep it from re-entering itself. The change's before and after counts are passed to
        /// the mask. The cursor is then moved to the end of the masked text.
        /// </summary>
        void TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender == mCellPhoneText && !string.IsNullOrEmpty(mCellPhoneText.Text))
            {
                mCellPhoneText.TextChanged -= TextChanged;
                mCellPhoneText.Text = PhoneMaskViewModel.Mask(mCellPhoneText.Text, e.BeforeCount, e.AfterCount);
                mCellPhoneText.TextChanged += TextChanged;
                mCellPhoneText.SetSelection(mCellPhoneText.Text.Length);
            }
        }

        public override void OnBackPressed()
        {
            OnHomeButtonClick();
        }

        /// <summary>
        /// The keyboard is hidden before the activity closes.
        /// </summary>
        public override void OnHomeButtonClick()
        {
            Keyboard.Hide(View);
            ActivityUtils.CloseActivityToRight(this);
            base.OnHomeButtonClick();
        }

        /// <summary>
        /// Opens the form for a result under REQUEST_CODE, so the calling activity can respond when
        /// it returns.
        /// </summary>
        public static void Start(Activity activity)
        {
            var intent = new Intent(activity, typeof(ManualInviteActivity));
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
