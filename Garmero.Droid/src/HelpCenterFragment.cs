/*
 * Shows the help center as a list of four contact items: two phone lines, the support email, and
 * chat. A tap logs a Segment event with the item's title and description, then starts a call, an
 * email intent, or Intercom. Phone items are matched by reference and the email and chat items by
 * title. If an intent fails to start, the failure is tracked with its reason, and the email case
 * also shows a toast.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers.Segment;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;

namespace Garmero.Droid
{
    public class HelpCenterFragment : BaseFragment, IOnBackPressedListener
    {
        protected override int LayoutResource => Resource.Layout.fragment_help_center;

        ListView listView;
        HelpCenterAdapter helpCenterAdapter;

        /// <summary>
        /// Kept as fields so a click can be matched to these exact instances by reference, not by
        /// title.
        /// </summary>
        HelpCenterItem mPhoneItem;
        HelpCenterItem mPhoneSaoPauloItem;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            listView = view.FindViewById<ListView>(Resource.Id.listView);
            // Every row click goes to ListView_ItemClick.
            listView.ItemClick += ListView_ItemClick;

            return view;
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            // The list order sets the row positions, and the adapter pads only position 0, the
            // main phone row.
            mPhoneItem = HelpCenterItem.Create(GarmeroInfo.Phone, Resource.Drawable.img_phone, GetString(Resource.String.text_phone_customer_number));
            // The city name is appended only to this row's title; the call itself uses
            // PhoneSaoPaulo without it.
            mPhoneSaoPauloItem = HelpCenterItem.Create(GarmeroInfo.PhoneSaoPaulo + " (São Paulo)", Resource.Drawable.img_phone, GetString(Resource.String.text_phone_customer_number));

            List<HelpCenterItem> helpCenterItems = new List<HelpCenterItem>
            {
                mPhoneItem,
                mPhoneSaoPauloItem,
                HelpCenterItem.Create(SharedAccountManager.Email, Resource.Drawable.img_email, GetString(Resource.String.label_email)),
                HelpCenterItem.Create(GetString(Resource.String.text_chat_messages), Resource.Drawable.img_chat, GetString(Resource.String.text_chat_sent_to_support))
            };
            
            helpCenterAdapter = new HelpCenterAdapter(Activity, helpCenterItems);
            listView.Adapter = helpCenterAdapter;
        }

        /// <summary>
        /// Looks up the tapped item by position and tracks it before acting. Items that match none
        /// of the branches are only tracked.
        /// </summary>
        public void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            HelpCenterItem helpCenterItem = helpCenterAdapter[e.Position];
            TrackOnItemClick(helpCenterItem);

            if(helpCenterItem == mPhoneSaoPauloItem)
            {
                try
                {
                    StartActivity(new CallIntent(GarmeroInfo.PhoneSaoPaulo));
                }
                catch (System.Exception ex){
                    SegmentManager.Track(AnalyticsEvents.HelpCenterFailOnOpenItem, SegmentManager.CreateProp(AnalyticsParameters.reason, ex.Message));
                }
            }
            else if (helpCenterItem == mPhoneItem)
            {
                try
                {
                    StartActivity(new CallIntent(GarmeroInfo.Phone));
                }
                catch (System.Exception ex)
                {
                    SegmentManager.Track(AnalyticsEvents.HelpCenterFailOnOpenItem, SegmentManager.CreateProp(AnalyticsParameters.reason, ex.Message));
                }        
            }
            else if(helpCenterItem.Title == SharedAccountManager.Email)
            {
                try
                {
                    StartActivity(new EmailIntent(SharedAccountManager.Email));
                }
                catch
                {
                    string message = "Você não possui um gerenciador de Email";
                    CustomToast.Create(message);

                    SegmentManager.Track(AnalyticsEvents.HelpCenterFailOnOpenItem, SegmentManager.CreateProp(AnalyticsParameters.reason, message));
                }
            }
            else if (helpCenterItem.Title == GetString(Resource.String.text_chat_messages))
            {
                IntercomUtils.Show();
            }
        }

        /// <summary>
        /// Sends HelpCenterItemSelected with the item's title and description as properties.
        /// </summary>
        public void TrackOnItemClick(HelpCenterItem helpCenterItem)
        {
            Dictionary<string, object> properties = new Dictionary<string, object>
            {
                { AnalyticsParameters.item, helpCenterItem.Title },
                { AnalyticsParameters.value, helpCenterItem.Description }
            };

            SegmentManager.Track(AnalyticsEvents.HelpCenterItemSelected, SegmentManager.CreateProp(properties));
        }
    }
}
