/*
 * Lets the user pick a phone contact to add. OnCreate sets OnGranted on the contacts permission
 * card to FillContacts. FillContacts loads the contacts, caches them sorted by name in
 * mPhoneContacts, then shows them all or applies the current search. The search box calls Filter,
 * which works only on that cache. Tapping a row opens a confirmation dialog; confirming publishes
 * the contact as a necessary update, runs the optional callback and closes the screen. Start
 * either launches for a result or, when given a callback, attaches it to the new instance.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Garmero.Core;
using Object = Java.Lang.Object;
using Android.Widget;
using Garmero.Droid.Components.Pagination.RecyclerViews;
using Android.Views;
using System.Linq;
using Android.Content;
using Android.App;
using Android.Graphics.Drawables;
using AndroidX.RecyclerView.Widget;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class AndroidContactImportActivity : BaseCompatActivity
    {
        protected override int LayoutResource => Resource.Layout.android_contact_import;

        /// <summary>
        /// Request code used by Start on the path without a callback, so the caller can recognise
        /// the result in its OnActivityResult.
        /// </summary>
        public const int REQUEST_CODE = 654;

        private PermissionRequiredCardView mPermissionRequiredCardView;
        private GarmeroLoadingLayout mLoadingLayout;
        private TextView mContactsCountText;
        private RecyclerView mRecyclerView;
        private AndroidContactsListAdapter mListAdapter;
        private AndroidContactUtils mAndroidContactUtils;
        /// <summary>
        /// Sorted cache of every fetched contact. It stays null until FillContacts finishes, and
        /// Filter checks for that.
        /// </summary>
        private List<ContactModel> mPhoneContacts;
        private string mSearchNameText;
        /// <summary>
        /// Assigned only by Start after the instance exists. It is null for launches made for a
        /// result, hence the null-conditional invoke.
        /// </summary>
        private Action<ContactModel> mOnContactPicked;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetToolbarTitle(Resource.String.import_from_android_contacts);

            OverridePendingTransition(Resource.Animation.hold, Resource.Animation.hold);

            // Search text handed over by Start through the intent extras; null when the caller
            // gave none.
            mSearchNameText = Intent.GetStringExtra("searchedText");

            mPermissionRequiredCardView = FindViewById<PermissionRequiredCardView>(Resource.Id.permissionRequiredCardView);
            mPermissionRequiredCardView.SetPermission(ActionPermission.READ_CONTACTS, AppPermission.READ_CONTACTS);
            // Contacts are loaded only from this callback, never directly in OnCreate, so nothing
            // is read before the permission is granted.
            mPermissionRequiredCardView.OnGranted = FillContacts;

            mLoadingLayout = FindViewById<GarmeroLoadingLayout>(Resource.Id.loadingLayout);
            mContactsCountText = FindViewById<TextView>(Resource.Id.contactsCountText);
            mAndroidContactUtils = new AndroidContactUtils(this);
            mListAdapter = new AndroidContactsListAdapter
            {
                FirstItemMarginTop = 4
            };
            mListAdapter.OnItemClicked += OnContactSelected;
            mRecyclerView = FindViewById<RecyclerView>(Resource.Id.recyclerView);
            mRecyclerView.SetAdapter(mListAdapter);
            ListUtils.SetUpDefault(mRecyclerView, this);
            EnableSearch(Resource.String.type_contact_name, Filter);

            // Any filtering this sets off now returns early, because mPhoneContacts is still null.
            // FillContacts reapplies the search text once loading ends.
            SearchBy(mSearchNameText);
        }

        private void OnContactSelected(ContactModel contactModel)
        {
            Keyboard.Hide(null);
            MaterialDialog dialog = MaterialDialogManager.Create(this, Resource.String.add_contact, AndroidString.Get(Resource.String.add_contact_message, contactModel.FullName));
            // On confirmation the contact is wrapped by BundleUtils.CreateModel and passed to
            // SetNecessaryUpdate first. The optional callback runs next, and the screen closes
            // last.
            dialog.SetPositiveButton(Resource.String.generic_yes, () => {
                SetNecessaryUpdate(BundleUtils.CreateModel(contactModel));
                mOnContactPicked?.Invoke(contactModel);
                OnBackPressed();
            });
            dialog.SetNegativeButton(Resource.String.back);
        }

        /// <summary>
        /// Sorting by FullName happens once here, so later filtering keeps alphabetical order. The
        /// loading layout is finished only after the list and count are set.
        /// </summary>
        private async void FillContacts() {
            var contactModels = await mAndroidContactUtils.FetchAllAsync();
            mPhoneContacts = contactModels.OrderBy(x => x.FullName).ToList();

            // A search typed while loading was ignored by Filter, so it is applied here instead of
            // adding the full list.
            if (!string.IsNullOrEmpty(GetSearchText())) {
                Filter(GetSearchText());
            }
            else {
                mListAdapter.AddRange(mPhoneContacts);
            }

            // Shows the total number of fetched contacts, not how many remain after filtering.
            mContactsCountText.Text = AndroidString.Get(Resource.String.phone_found_contacts_message, mPhoneContacts.Count);

            mLoadingLayout.FinishLoading();
        }

        /// <summary>
        /// Empty or null text restores the full cache. Otherwise the match is a case-sensitive
        /// substring test on FullName, and contacts without a name drop out. For example, "Ana"
        /// keeps "Ana Lima" but not "Mariana" or "ana souza".
        /// </summary>
        private void Filter(string contactName) {
            if (ObjectUtils.IsNull(mPhoneContacts)) {
                return;
            }
            if (String.IsNullOrEmpty(contactName)) {
                mListAdapter.SetData(mPhoneContacts);
                return;
            }
            mListAdapter.SetData(mPhoneContacts.Where(x => ObjectUtils.IsNotNull(x.FullName) && x.FullName.Contains(contactName)).ToList());
        }

        public override void OnHomeButtonClick()
        {
            OnBackPressed();
        }

        public override void OnBackPressed()
        {
            // The base call comes first, then the helper that closes the activity with a slide to
            // the right.
            base.OnBackPressed();
            ActivityUtils.CloseActivityToRight(this);
        }

        /// <summary>
        /// With a callback, ActivityUtils.StartActivity awaits the new instance, and the callback
        /// and search text are set on it directly; OnCreate has already read the text from the
        /// bundle by then. Without a callback, activity launches it for a result with REQUEST_CODE.
        /// </summary>
        internal static async void Start(Activity activity, string searchedText = null, Action<ContactModel> onContactPicked = null) {
            var bundle = BundleUtils.Create("searchedText", searchedText);
            if (ObjectUtils.IsNotNull(onContactPicked)) {
                var activityNext = await ActivityUtils.StartActivity<AndroidContactImportActivity>(bundle);
                activityNext.mOnContactPicked = onContactPicked;
                activityNext.mSearchNameText = searchedText;
            } else {
                var intent = new Intent(activity, typeof(AndroidContactImportActivity));
                intent.PutExtras(bundle);
                activity.StartActivityForResult(intent, AndroidContactImportActivity.REQUEST_CODE);
            }
        }
    }

    /// <summary>
    /// Binds one contact per row, with fallback texts when name, email or phone are missing.
    /// </summary>
    public class AndroidContactsListAdapter : GarmeroRecyclerViewAdapter<ContactModel>
    {
        public override int GetLayoutResource(int viewType) => Resource.Layout.android_contact_list_item;

        public override void Bind(View view, ContactModel obj)
        {
            FrameLayout linearLayout = (FrameLayout)view.FindViewById<FrameLayout>(Resource.Id.subListItem);
            linearLayout.Background = DrawableUtils.GetDrawable(Resource.Drawable.background_quaternary_with_ripple, ColorUtils.BLACK_12);
            TextView nameText = view.FindViewById<TextView>(Resource.Id.nameText);
            TextView phoneNumberText = view.FindViewById<TextView>(Resource.Id.phoneNumberText);
            TextView emailText = view.FindViewById<TextView>(Resource.Id.emailText);
            // A placeholder name is shown when FullName is empty or when NameIsSameThenNumber is
            // set.
            nameText.Text = string.IsNullOrEmpty(obj.FullName) || obj.NameIsSameThenNumber ? "Contato sem nome informado" : obj.FullName;
            // Prefers ValidEmail, then the first raw entry of Emails, then a placeholder.
            if (string.IsNullOrEmpty(obj.ValidEmail))
                emailText.Text = obj.Emails.FirstOrDefault() != null ? obj.Emails.FirstOrDefault() : "Nenhum email cadastrado";
            else
                emailText.Text = obj.ValidEmail;
            // Only ValidMobilePhone goes through PhoneMaskViewModel.Mask. The first raw entry of
            // Phones is shown as stored.
            if (string.IsNullOrEmpty(obj.ValidMobilePhone))
                phoneNumberText.Text = obj.Phones.FirstOrDefault() != null ? obj.Phones.FirstOrDefault() : "Nenhum número de telefone cadastrado";
            else                
                phoneNumberText.Text = PhoneMaskViewModel.Mask(obj.ValidMobilePhone);
        }
    }
}
