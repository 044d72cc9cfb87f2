/*
 * Shows a checkable list of invite candidates and sends the checked ones as referral invites. The
 * candidates are either clients loaded from the referral API or device contacts read once the
 * contacts permission is granted. OnCreate wires the views, puts the header and button in their
 * empty state, then starts one loader. Both loaders end in FillContacts, which replaces the
 * adapter and refreshes the subtitle and button. The button closes the screen while the list is
 * empty and otherwise invites the selection, so SetButtonText and OnClick must keep the same
 * emptiness test. mContactsType is read once from the intent and decides every title, label and
 * request shape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Widget;
using Android.Graphics.Drawables.Shapes;
using Garmero.Core;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.LayoutParams;

namespace Garmero.Droid
{
    /// <summary>
    /// Lists either existing clients or phone contacts for a referral invite, chosen by the
    /// PARAM_CONTACT_TYPE extra; any value other than GARMERO_CONTACTS is treated as phone
    /// contacts.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Unspecified, Label = "", Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class InviteContactsActivity : BaseCompatActivity
    {
        /// <summary>
        /// Intent extra key. Its int value is compared only against GARMERO_CONTACTS.
        /// </summary>
        public static readonly string PARAM_CONTACT_TYPE = "ContactType";
        public static readonly int GARMERO_CONTACTS = 1;
        public static readonly int MOBILEPHONE_CONTACTS = 2;

        /// <summary>
        /// Read in OnCreate, with 0 as the default when the extra is absent.
        /// </summary>
        int mContactsType;
        GarmeroLoadingLayout mLoadingLayout;
        CustomTextView mSelectAllText;
        /// <summary>
        /// Null until the first FillContacts call. Code that can run before then uses
        /// null-conditional access or is attached only in FillContacts.
        /// </summary>
        InviteContactsAdapter mContactsAdapter;
        Button mInviteBtn;
        ListView mListView;
        PermissionRequiredCardView mPermissionRequiredCardView;

        protected override int LayoutResource => Resource.Layout.activity_invite_contacts;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            OverridePendingTransition(Resource.Animation.slide_left_in, Resource.Animation.slide_left_in);

            mContactsType = Intent.GetIntExtra(PARAM_CONTACT_TYPE, 0);

            mLoadingLayout = FindViewById<GarmeroLoadingLayout>(Resource.Id.LoadingLayout);
            // Retry only reloads clients, so this action is meaningful just for GARMERO_CONTACTS.
            mLoadingLayout.OnTryAgainAction = () => FillGarmeroContacts();

            mSelectAllText = FindViewById<CustomTextView>(Resource.Id.SelectAllText);

            ViewFinderUtils.SetOnClickListener(View, Resource.Id.SelectAllText, () => ChangeAllSelection());

            mInviteBtn = FindViewById<Button>(Resource.Id.InviteBtn);
            mInviteBtn.Click += OnClick;

            mListView = FindViewById<ListView>(Resource.Id.ContactsList);
            // Adjusts the list's bottom margin as the user scrolls; see KeepScrollingInfinitely.
            mListView.Scroll += KeepScrollingInfinitely;

            mPermissionRequiredCardView = FindViewById<PermissionRequiredCardView>(Resource.Id.PermissionRequiredCardView);
            // The card checks READ_CONTACTS. Its OnGranted action is the only path that loads
            // phone contacts.
            mPermissionRequiredCardView.SetPermission(ActionPermission.READ_CONTACTS, AppPermission.READ_CONTACTS);
            mPermissionRequiredCardView.OnGranted = () => FillMobilePhoneContacts();

            // Header, subtitle and button start in their empty state (count 0, no adapter), so the
            // screen is consistent before any data arrives.
            SetHeaderTitle();
            SetHeaderSubTitle(0);
            SetButtonText();

            if (mContactsType == GARMERO_CONTACTS)
            {
                SetToolbarTitle(GetString(Resource.String.invite_garmero_contacts_title));
                // Only the client branch shows the loading layout here; phone contacts go through
                // the permission card first.
                ViewVisibilityUtils.SetVisible(mLoadingLayout, true);
                FillGarmeroContacts();
            }
            else
            {
                SetToolbarTitle(GetString(Resource.String.invite_mobilephone_contacts_title));
                mPermissionRequiredCardView.ValidatePermission();
            }
        }

        /// <summary>
        /// Gives the list a 74 dp bottom margin while its end is in view and removes it otherwise.
        /// Example: first visible 10, 8 visible and 18 total gives 18 &gt;= 18, so the margin is
        /// set; with 20 total it drops back to 0. An empty list (0 + 0 &gt;= 0) also counts as
        /// being at the end.
        /// </summary>
        void KeepScrollingInfinitely(object sender, AbsListView.ScrollEventArgs args)
        {
            var isLastItem = args.FirstVisibleItem + args.VisibleItemCount >= args.TotalItemCount;
            if (isLastItem)
            {
                ViewMarginUtils.SetMarginBottomInDp(mListView, 74);
                return;
            }

            ViewMarginUtils.SetMarginBottomInDp(mListView, 0);
        }

        /// <summary>
        /// A missing adapter counts as empty. Before loading, and after a failed or empty load, the
        /// button therefore shows the acknowledgement text, and OnClick applies the same test and
        /// closes the screen.
        /// </summary>
        void SetButtonText()
        {
            if (mContactsAdapter?.IsEmpty ?? true)
            {
                mInviteBtn.Text = GetString(Resource.String.btn_understood);
                return;
            }

            if (mContactsType == GARMERO_CONTACTS)
            {
                mInviteBtn.Text = GetString(Resource.String.btn_invite_referral);
                return;
            }

            mInviteBtn.Text = GetString(Resource.String.btn_invite_friends);
        }

        /// <summary>
        /// Runs as an async void event handler. The progress dialog is created before the request
        /// and dismissed after it, whatever the result.
        /// </summary>
        async void OnClick(object sender, EventArgs e)
        {
            if (mContactsAdapter?.IsEmpty ?? true)
            {
                OnHomeButtonClick();
                return;
            }

            var selected = mContactsAdapter.GetSelected();
            // Nothing is checked: a toast asks for a selection, and no request or tracking event
            // is sent.
            if (!selected.Any())
            {
                CustomToast.Create(GetString(Resource.String.invite_referral_needs_selection));
                return;
            }

            var garmeroProgress = GarmeroProgressDialog.Create(this);

            ApiGenericRequest apiRequest;
            if (mContactsType == GARMERO_CONTACTS)
            {
                // Client invites send only the ids, which FillGarmeroContacts built from the
                // customer account ids.
                AppTracker.ReferralInvite(ReferralInviteType.GARMERO_CONTACTS, false);
                apiRequest = await ApiReferralActions.Invite(selected.Select(x => x.Id).ToList());
            }
            else
            {
                // Each phone contact is sent as a name/email/phone dictionary. Either email or
                // phone may be null, because contacts are kept when they have just one of the two.
                var invites = new List<Dictionary<string, object>>();
                selected.ForEach(x =>
                {
                    var item = new Map();
                    item.Add("name", x.Name);
                    item.Add("email", x.Email);
                    item.Add("phone", x.MobilePhone);

                    invites.Add(item.GetValues());
                });

                AppTracker.ReferralInvite(ReferralInviteType.PHONE_CONTACTS, false);
                apiRequest = await ApiReferralActions.Invite(invites);
            }
            // Dismissed on both outcomes, before the result toast.
            DialogUtils.DelayedDismiss(garmeroProgress, 200);

            if (apiRequest.ResponseRequest)
            {
                CustomToast.Create(GetString(Resource.String.invite_referral_success_multiple));
                // On success an update is flagged and the screen closes. On failure the screen
                // stays open with the selection intact, so the user can send again.
                SetNecessaryUpdate(true);
                ActivityUtils.CloseActivityToRight(this);
            }
            else
            {
                CustomToast.Create(apiRequest.ErrorMessage);
            }
        }

        /// <summary>
        /// Loads the clients who can be invited. On success each ReferralModel becomes a
        /// ContactInviteItem keyed by its customer account id; long.Parse throws if that id is not
        /// numeric. On failure the list stays empty, but FillContacts still runs, so the screen
        /// shows its empty state. This method is also the loading layout's retry action, so it may
        /// run more than once.
        /// </summary>
        async void FillGarmeroContacts()
        {
            var data = new List<ContactInviteItem>();

            var apiRequest = await ApiReferralActions.GetCanBeInvitedList();
            if (mLoadingLayout.GetRequestResponse(apiRequest))
            {
                foreach (var item in ((ObjectListModel<ReferralModel>)apiRequest.ResponseList).Data)
                {
                    data.Add(new ContactInviteItem(long.Parse(item.CustomerAccount.Id), item.Name, item.Phone, item.Email));
                }
            }
            else if (!mLoadingLayout.HasNetworkProblem)
            {
                CustomToast.Create(apiRequest.ErrorMessage);
            }

            FillContacts(data);
            mLoadingLayout.FinishIfLoadingNotCompleted();
        }

        /// <summary>
        /// Runs after the contacts permission is granted. Contacts are read inside Task.Run, off
        /// the UI thread. Contacts with neither a valid email nor a valid mobile phone are dropped.
        /// The rest are sorted by name after the await and then passed to FillContacts.
        /// </summary>
        async void FillMobilePhoneContacts()
        {
            var contacts = new List<ContactInviteItem>();
            await Task.Run(() =>
            {
                var garmeroContacts = new AndroidContactUtils(this);
                garmeroContacts.FetchAll(false)
                    .Where(contact => contact.ValidEmail.IsNotNull() || contact.ValidMobilePhone.IsNotNull())
                    .ToList()
                    .ForEach(x => contacts.Add(ContactInviteItem.Create(x.FullName, x.ValidMobilePhone, x.ValidEmail)));
            });

            FillContacts(contacts.OrderBy(x => x.Name).ToList());
            mLoadingLayout.FinishLoading();
        }

        /// <summary>
        /// Builds a new adapter on every call instead of updating the old one, so selections from
        /// an earlier load are not kept. The subtitle and button text are recomputed from the new
        /// count.
        /// </summary>
        void FillContacts(List<ContactInviteItem> data)
        {
            mContactsAdapter = new InviteContactsAdapter(this, data, mContactsType);
            SetHeaderSubTitle(data.Count);
            SetButtonText();

            // The callback only switches the select-all label between its two strings; the adapter
            // decides which flag to pass.
            mContactsAdapter.SetOnCheckedChanged((selectAll) =>
            {
                if (selectAll)
                {
                    FindViewById<CustomTextView>(Resource.Id.SelectAllText).SetText(Resource.String.invite_referral_dismiss_all_label);
                }
                else
                {
                    FindViewById<CustomTextView>(Resource.Id.SelectAllText).SetText(Resource.String.invite_referral_select_all_label);
                }
            });

            var listView = FindViewById<ListView>(Resource.Id.ContactsList);
            // Detaching before attaching keeps exactly one ItemClick handler when FillContacts
            // runs again after a retry.
            listView.ItemClick -= ListView_ItemClick;
            listView.ItemClick += ListView_ItemClick;
            listView.Adapter = mContactsAdapter;
        }

        /// <summary>
        /// A tap anywhere on a row toggles its check state through the adapter, the same path a
        /// checkbox tap takes.
        /// </summary>
        void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            mContactsAdapter.SetChecked(!mContactsAdapter.IsChecked(e.Position), e.Position);
        }

        void ChangeAllSelection()
        {
            mContactsAdapter?.ChangeAllSelection();
        }

        /// <summary>
        /// Fills the header title's two placeholders with an article and a noun phrase chosen by
        /// mContactsType.
        /// </summary>
        void SetHeaderTitle()
        {
            var title = GetString(Resource.String.invite_referral_header_title);
            if (mContactsType == GARMERO_CONTACTS)
            {
                title = string.Format(title, "seus", "clientes Garmero");
            }
            else
            {
                title = string.Format(title, "os", "contatos do seu telefone");
            }

            FindViewById<CustomTextView>(Resource.Id.FriendsList).Text = title;
        }

        /// <summary>
        /// With a positive count, the select-all text is shown and the subtitle is formatted with
        /// the count and a noun. With 0, the select-all text is hidden and an empty-state string
        /// receives only the noun. Example: 12 clients formats invite_referral_header_fmg with 12
        /// and "clientes Garmero".
        /// </summary>
        void SetHeaderSubTitle(int contactsQuantity)
        {
            var subTitle = "";
            if (contactsQuantity > 0)
            {
                ViewVisibilityUtils.SetVisible(mSelectAllText, true);
                subTitle = GetString(Resource.String.invite_referral_header_fmg);
                if (mContactsType == GARMERO_CONTACTS)
                {
                    subTitle = string.Format(subTitle, contactsQuantity, "clientes Garmero");
                }
                else
                {
                    subTitle = string.Format(subTitle, contactsQuantity, "contatos");
                }
            }
            else
            {
                ViewVisibilityUtils.SetVisible(mSelectAllText, false);
                subTitle = GetString(Resource.String.invite_referral_empty_subtitle);
                if (mContactsType == GARMERO_CONTACTS)
                {
                    subTitle = string.Format(subTitle, "clientes");
                }
                else
                {
                    subTitle = string.Format(subTitle, "contatos");
                }
            }

            FindViewById<TextView>(Resource.Id.HasContacts).Text = subTitle;
        }

        /// <summary>
        /// Back and the toolbar home button share one exit path.
        /// </summary>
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
