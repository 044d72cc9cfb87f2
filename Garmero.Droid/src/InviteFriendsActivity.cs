/*
 * Shows the referral invite menu: six options, each pairing a title and an icon with an action,
 * displayed through InviteOptionsAdapter. Tapping a row runs that option's action. An action
 * either opens another invite screen (manual form, phone contacts or client contacts) or sends the
 * invite text through WhatsApp, Messenger or the system share chooser. The invite text is rebuilt
 * on every send from the invited discount and the referral URL.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Garmero.Core;

namespace Garmero.Droid
{
    [Activity(ScreenOrientation = ScreenOrientation.Unspecified, Label = "", Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class InviteFriendsActivity : BaseCompatActivity
    {
        /// <summary>
        /// Messaging wrappers built in OnCreate around this activity; only the send actions use
        /// them.
        /// </summary>
        Whatsapp mWhatsapp;
        FacebookMessenger mfacebookMessenger;
        ListView listView;
        InviteOptionsAdapter inviteOptionsAdapter;

        protected override int LayoutResource => Resource.Layout.activity_invite_friends_view;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetToolbarTitle(Resource.String.invite_friends_title);

            OverridePendingTransition(Resource.Animation.slide_left_in, Resource.Animation.slide_left_in);

            mWhatsapp = new Whatsapp(this);
            mfacebookMessenger = new FacebookMessenger(this);

            // The order here is the order shown. InviteOptionsAdapter also matches the Messenger
            // title against the same string resource to pad that row's icon.
            var inviteOptions = new List<InviteOptionItem> {
                InviteOptionItem.Create(GetString(Resource.String.invite_form_title), DrawableUtils.GetDrawable(Resource.Drawable.ic_invite_email), () => OpenEmailOrSMSInviteActivity()),
                InviteOptionItem.Create(GetString(Resource.String.invite_phone_contacts_title), DrawableUtils.GetDrawable(Resource.Drawable.ic_invite_phone_contact), () => OpenMobilePhoneContactsActivity()),
                InviteOptionItem.Create(GetString(Resource.String.invite_garmero_contacts_label), DrawableUtils.GetDrawable(Resource.Drawable.ic_invite_garmero_contact), () => OpenGarmeroContactsActivity()),
                InviteOptionItem.Create(GetString(Resource.String.invite_whatsapp_label), DrawableUtils.GetDrawable(Resource.Drawable.ic_invite_whatsapp), () => SendWhatsappInvite()),
                InviteOptionItem.Create(GetString(Resource.String.invite_messenger_label), DrawableUtils.GetDrawable(Resource.Drawable.ic_invite_messenger), () => SendMessengerInvite()),
                InviteOptionItem.Create(GetString(Resource.String.invite_more_label), DrawableUtils.GetDrawable(Resource.Drawable.ic_invite_action), () => ShowMoreOptions())
            };

            listView = FindViewById<ListView>(Resource.Id.InviteOptionsList);
            inviteOptionsAdapter = new InviteOptionsAdapter(this, inviteOptions);

            listView.ItemClick += ListView_ItemClick;
            listView.Adapter = inviteOptionsAdapter;
        }

        void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The null-conditional calls skip a missing item or action instead of throwing.
            inviteOptionsAdapter[e.Position]?.OnClick?.Invoke();
        }

        void OpenEmailOrSMSInviteActivity()
        {
            ManualInviteActivity.Start(this);
        }

        void OpenGarmeroContactsActivity()
        {
            OpenContactsActivity(InviteContactsActivity.GARMERO_CONTACTS);
        }

        void OpenMobilePhoneContactsActivity()
        {
            OpenContactsActivity(InviteContactsActivity.MOBILEPHONE_CONTACTS);
        }

        void SendWhatsappInvite()
        {
            mWhatsapp.SendMessage(GetInviteMessage());
        }

        void SendMessengerInvite()
        {
            mfacebookMessenger.SendMessage(GetInviteMessage());
        }

        /// <summary>
        /// Wraps the invite text in a share intent with a chooser title, so the user can pick any
        /// app that accepts it.
        /// </summary>
        void ShowMoreOptions()
        {
            var share = ShareIntent.Create(GetString(Resource.String.share_chooser_title), GetInviteMessage());
            StartActivity(share);
        }

        /// <summary>
        /// Both contact options open the same activity; only the PARAM_CONTACT_TYPE extra differs.
        /// </summary>
        void OpenContactsActivity(int contactType)
        {
            var invitePhoneFriendsActivity = new Intent(this, typeof(InviteContactsActivity));
            invitePhoneFriendsActivity.PutExtra(InviteContactsActivity.PARAM_CONTACT_TYPE, contactType);
            StartActivity(invitePhoneFriendsActivity);
        }

        /// <summary>
        /// The message format receives two arguments: the invited discount formatted with a
        /// currency symbol, and the referral invitation URL.
        /// </summary>
        string GetInviteMessage() => string.Format(GetString(Resource.String.invite_friends_inviteMessage), SharedBankSlipFee.DiscountValueInvited.FormatWithCurrencySymbol(false), SharedUserConfig.ReferralInvitationUrl);

        /// <summary>
        /// Runs the base handling first, then calls SetNecessaryUpdate with no argument.
        /// </summary>
        public override void OnNecessaryUpdate()
        {
            base.OnNecessaryUpdate();
            SetNecessaryUpdate();
        }

        public override void OnBackPressed()
        {
            OnHomeButtonClick();
        }

        public override void OnHomeButtonClick()
        {
            ActivityUtils.CloseActivityToRight(this);
            base.OnHomeButtonClick();
        }
    }
}
