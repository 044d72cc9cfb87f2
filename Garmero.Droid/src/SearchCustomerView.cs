/*
 * Provides an overlay panel for finding a customer as the user types. Each text change cancels any
 * queued search and posts a new one after Global.intervalSearch, so only the last edit within that
 * interval reaches the API. Filter tags every call with a generation number and drops any result
 * that arrives after a newer call has started. It then rebuilds the list with the "import from
 * contacts" and "new customer" rows. A tap on a row either raises OnAddNewCustomer, opens the
 * contact import, or hands a copy of the customer to OnCustomerSelected.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Utils.Views;
using AndroidX.AppCompat.Widget;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Garmero.Droid
{
    class SearchCustomerView : FrameLayout
    {
        ListView listView = null;

        FilterCustomerAdapter? adapter = null;

        AppCompatEditText? nameText = null;

        Handler handler = null!;

        ProgressBar loadingProgressBar = null!;

        LinearLayout? mEmptyState = null!;

        /// <summary>
        /// Incremented by each Filter call; a response is applied only if this value is unchanged
        /// when it returns.
        /// </summary>
        int searchGeneration = 0;

        public Action? ClearAction { get; set; }

        public Action<CustomerModel>? OnCustomerSelected { get; set; }

        public Action<CustomerModel>? OnAddNewCustomer { get; set; }

        /// <summary>
        /// When false, Filter removes the import and new-customer rows, leaving only API results.
        /// </summary>
        public bool ShouldShowCreateCustomerOptions = true;

        public SearchCustomerView(Context context, IAttributeSet? attrs) : base(context, attrs)
        {
            Inflate(context, Resource.Layout.include_search_customer, this);

            // The panel starts hidden, and Show makes it visible.
            this.SetVisible(false);

            Clickable = true;

            handler = new Handler();

            loadingProgressBar = FindViewById<ProgressBar>(Resource.Id.search_customer_progress_bar);

            mEmptyState = FindViewById<LinearLayout>(Resource.Id.search_customer_empty_state);

            listView = FindViewById<ListView>(Resource.Id.search_customer_list);

            listView.ItemClick += OnItemClick;

            nameText = FindViewById<AppCompatEditText>(Resource.Id.search_customer_field);

            nameText.AfterTextChanged += OnAfterTextChanged;
        }

        private void OnAfterTextChanged(object? sender, AfterTextChangedEventArgs? e)
        {
            loadingProgressBar.SetVisible(false);

            ClearAction?.Invoke();

            Search(nameText!.Text!);
        }

        private void Search(string? value)
        {
            // Passing null removes every pending callback and message on this handler, which
            // cancels the search queued by the previous keystroke.
            handler.RemoveCallbacksAndMessages(null);

            handler.PostDelayed(async () =>
            {
                loadingProgressBar.SetVisible(true);

                // An empty field clears the list right away, before the suggestions request
                // returns.
                if (string.IsNullOrEmpty(nameText!.Text!))
                {
                    listView.Adapter = null;
                }

                // Searches the value captured when Search was called, not the field's text when
                // the delay expires.
                await Filter(value!);

            }, Global.intervalSearch);
        }

        private void OnItemClick(object? sender, AdapterView.ItemClickEventArgs e)
        {
            if (adapter == null) return;

            ClearAction?.Invoke();

            // Rows map to the adapter's list, which can include the two marker rows added by
            // Filter.
            var customer = adapter[e.Position];

            if (customer.IsNewCustomer)
            {
                // The new-customer row pre-fills the name with the text typed so far.
                OnAddNewCustomer?.Invoke(new CustomerModel { Name = nameText!.Text });

                Hide();

                return;
            }

            if (customer.IsImportFromContacts)
            {
                ImportFromAndroid();

                return;
            }

            Hide();

            // Listeners get a new CustomerModel filled by ObjectUtils.Clone, not the adapter's own
            // item.
            CustomerModel selectCustomer = new CustomerModel();
            ObjectUtils.Clone(customer, selectCustomer);

            OnCustomerSelected?.Invoke(selectCustomer);
        }

        void ImportFromAndroid()
        {
            AndroidContactImportActivity.Start(GarmeroAndroid.NavigationActivityOrDefault, nameText!.Text!, (contactModel) =>
            {
                Hide();

                OnAddNewCustomer?.Invoke(new CustomerModel { Name = contactModel.FullName, MobilePhone = contactModel.ValidMobilePhone, Phone = contactModel.Phone, Email = contactModel.ValidEmail });
            });
        }

        public void Show(string currentName)
        {
            this.SetVisible(true);

            // Setting the text only when it differs avoids a redundant AfterTextChanged search.
            if (currentName != nameText!.Text)
            {
                nameText!.Text = currentName;
            }

            nameText.RequestFocus();

            nameText.SetSelection(nameText!.Text!.Length);

            Keyboard.Show();

            // An empty name with no list yet loads the initial suggestions; otherwise an existing
            // list or the text-change search covers it.
            if (currentName.IsNullOrEmpty() && adapter == null)
            {
                Search(currentName);
            }
        }

        public void Hide()
        {
            Keyboard.Hide();

            // Hiding waits 150 ms after the keyboard is dismissed.
            ActionUtils.RunAfter(() =>
            {
                this.SetVisible(false);

            }, 150);
        }

        public async Task Filter(string name)
        {
            int generation = ++searchGeneration;

            // An empty name requests up to 10 customers, a typed name up to 5.
            ApiGenericRequest request = await ApiCustomerActions.Search(name, 0, name.IsNullOrEmpty() ? 10 : 5);

            // A newer Filter call has started since this one, so its results take precedence.
            if (generation != searchGeneration) return;

            List<CustomerModel> listCustomers = new List<CustomerModel>();

            // For an empty name the list is [import, results...]. For a typed name it is
            // [results..., import, new], and the empty state shows only when the API returned
            // nothing.
            if (string.IsNullOrEmpty(name))
            {
                this.mEmptyState.SetVisible(false);

                listCustomers.Add(new CustomerModel { IsImportFromContacts = true });
            }

            if (request.ResponseRequest)
            {
                ObjectListModel<CustomerModel> response = (ObjectListModel<CustomerModel>)request.ResponseList;

                listCustomers.AddRange(response.Data);
            }

            if (!name.IsNullOrEmpty())
            {
                this.mEmptyState.SetVisible(listCustomers.IsEmpty());

                listCustomers.Add(new CustomerModel { IsImportFromContacts = true });

                listCustomers.Add(new CustomerModel { IsNewCustomer = true });
            }

            if (!ShouldShowCreateCustomerOptions)
            {
                listCustomers.RemoveAll(x => x.IsImportFromContacts || x.IsNewCustomer);
            }

            adapter = new FilterCustomerAdapter(listCustomers);

            listView.Adapter = adapter;

            loadingProgressBar.SetVisible(false);
        }
    }
}
