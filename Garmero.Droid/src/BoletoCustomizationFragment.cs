/*
 * Edits the bank-slip protest settings and, through InterestFineView, the interest and fine
 * settings, then posts them. RetrieveFields fetches the model. LoadFields writes it into the
 * widgets, records the loaded values in oldMap and merges oldMap into a cleared saveMap. The edit
 * handlers then overwrite keys in saveMap, and HasChanges compares the two maps, together with the
 * interest view, to show or hide the save menu item. Save validates the form, adds the interest
 * map, posts saveMap and reloads from the response. The tab listeners hold the user on tab 1 while
 * edits are pending, unless the account is disabled.
 */
using System;
using System.Threading.Tasks;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Garmero.Core;
using Garmero.Core.Models.AccountConfiguration.BankSlip;
using Garmero.Core.Models.AccountConfiguration.Information;
using Garmero.Core.Models.AccountConfiguration.Information.BankSlip;
using Garmero.Droid.Utils.Views;
using Google.Android.Material.Tabs;

namespace Garmero.Droid
{
    /// <summary>
    /// Registers itself on the host activity's TabLayout, so every tab switch passes through
    /// OnTabSelected and OnTabUnselected below.
    /// </summary>
    public class BoletoCustomizationFragment : BaseTabFragment, TabLayout.IOnTabSelectedListener
    {
        private EditText protestValueText;
        private SwitchCompat switchProtest;
        private TextView instructionText;

        private ScrollView scrollView;
        private LinearLayout protestValueLayout;
        private LinearLayout instructionLayout;
        private InformationsModel informationsModel;
        private BankSlipInfoModel mBankSlipInfoModel;
        private PaymentConfigModel paymentConfigModel;

        private TabLayout mainTab;

        private GarmeroLoadingLayout loadingLayout;
        private InterestFineView interestFineView;

        /// <summary>
        /// oldMap holds the protest values as last loaded and is the baseline for HasChanges.
        /// saveMap starts as a copy of those values, takes every edit and is the body that Save
        /// posts.
        /// </summary>
        private Map oldMap;
        private Map saveMap;

        protected override int LayoutResource => Resource.Layout.boleto_customization_fragment;

        private NavigationActivity mNavigationActivity;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            oldMap = new Map();
            saveMap = new Map();

            mNavigationActivity = (NavigationActivity) base.Activity;

            protestValueText = view.FindViewById<EditText>(Resource.Id.protestValueText);
            switchProtest = view.FindViewById<SwitchCompat>(Resource.Id.switchProtest);

            protestValueLayout = view.FindViewById<LinearLayout>(Resource.Id.protestValueLayout);
            instructionLayout = view.FindViewById<LinearLayout>(Resource.Id.instructionLayout);

            instructionText = view.FindViewById<TextView>(Resource.Id.instructionText);

            loadingLayout = view.FindViewById<GarmeroLoadingLayout>(Resource.Id.loadingLayout);

            // mainTab belongs to the activity's layout rather than to this fragment's view, so it
            // is looked up on the activity.
            mainTab = ((Android.App.Activity) this.Activity).FindViewById<TabLayout>(Resource.Id.mainTab);

            scrollView = view.FindViewById<ScrollView>(Resource.Id.scrollView);

            interestFineView = view.FindViewById<InterestFineView>(Resource.Id.interestFineView);
            // Edits in the interest and fine view refresh the save item the same way the protest
            // fields do.
            interestFineView.OnValueChanged = () => EnableSave();

            switchProtest.CheckedChange += OnCheckChange;
            protestValueText.TextChanged += OnTextChanged;

            // The listeners are attached before loading, so the field writes in LoadFields also
            // run OnTextChanged, and OnCheckChange when the switch state actually changes.
            RetrieveFields();

            mainTab.AddOnTabSelectedListener(this);

            return view;
        }

        private void OnTextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (sender == protestValueText)
            {
                // An empty field is stored as the number 0, and any other text as the raw string,
                // so "15" goes into saveMap as "15", not 15.
                if (string.IsNullOrEmpty(protestValueText.Text))
                {
                    saveMap.SetValue("daysToProtest", 0);
                }
                else
                {
                    saveMap.SetValue("daysToProtest", protestValueText.Text);
                }
            }

            EnableSave();
        }

        private void OnCheckChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // Hiding the days field does not clear it. The current text is still parsed and
            // stored, so turning the switch off with "10" typed stores showNotarialProtestMessage
            // false and daysToProtest 10.
            ViewVisibilityUtils.SetVisible(protestValueLayout, e.IsChecked);

            var daysToProtest = 0;

            if (!string.IsNullOrEmpty(protestValueText.Text))
            {
                daysToProtest = Convert.ToInt32(protestValueText.Text);
            }

            protestValueText.SetSelection(protestValueText.Text.Length);

            saveMap.SetValue("showNotarialProtestMessage", switchProtest.Checked);
            saveMap.SetValue("daysToProtest", daysToProtest);
            EnableSave();
        }

        public void RetrieveFields()
        {
            // The request is awaited inside a UI-thread callback, so the widget updates in
            // LoadFields happen on the UI thread.
            Activity.RunOnUiThread(async () =>
            {
                ApiGenericRequest request = await ApiBoletoActions.Get();

                // When GetRequestResponse reports failure, a toast appears only if loadingLayout
                // reports no network problem.
                if (loadingLayout.GetRequestResponse(request))
                {
                    informationsModel = (InformationsModel) request.ResponseGet;
                    LoadFields();
                }
                else if (!loadingLayout.HasNetworkProblem)
                {
                    CustomToast.Create(request.ErrorMessage);
                }
            });
        }

        public void LoadFields()
        {
            // Clearing saveMap first drops any pending edits, which is why LoadFields also serves
            // as the undo step.
            saveMap.Clear();

            mBankSlipInfoModel = informationsModel.BoletoInfo;

            paymentConfigModel = informationsModel.PaymentConfig;

            interestFineView.SetInterestConfigModel(informationsModel.InterestConfig);

            // Instructions are shown only when predefined invoice options are off and the model
            // has text. Nothing here hides the layout again.
            if (!SharedUserConfig.PredefinedInvoiceOptions && !string.IsNullOrEmpty(mBankSlipInfoModel.Instructions))
            {
                ViewVisibilityUtils.SetVisible(instructionLayout, true);
                instructionText.Text = mBankSlipInfoModel.Instructions;
            }

            // Every load fills the protest fields and oldMap, so a save or an undo moves the
            // displayed values and the baseline to the loaded model.
            oldMap.Clear();
            {
                // DaysToProtest is written as text, and the baseline at 156 is read back from that
                // text, so an unedited field compares text with text.
                protestValueText.Text = paymentConfigModel.DaysToProtest.ToString();
                protestValueText.SetSelection(protestValueText.Text.Length);
                switchProtest.Checked = paymentConfigModel.ShowNotarialProtestMessage;

                ViewVisibilityUtils.SetVisible(protestValueLayout, paymentConfigModel.ShowNotarialProtestMessage);
                oldMap.SetValue("showNotarialProtestMessage", paymentConfigModel.ShowNotarialProtestMessage);
                oldMap.SetValue("daysToProtest", protestValueText.Text);
            }

            // Because saveMap starts from the baseline, the post carries the unchanged protest
            // values along with the edits.
            saveMap.Add(oldMap);

            loadingLayout.FinishLoading();

            EnableSave();
        }

        public bool ValidateFields()
        {
            if (switchProtest.Checked)
            {
                // This check applies only while protest is on. The days must be present and above
                // zero, so "0" fails and shows the toast.
                if (protestValueText.Text.Length == 0 || int.Parse(protestValueText.Text) <= 0)
                {
                    CustomToast.Create("Informe o número de dias para protesto");
                    return false;
                }
            }

            return true;
        }

        public override void OnCreateMenu(IMenu item)
        {
            // Clearing all listeners on the shared TabLayout before re-adding this one leaves this
            // fragment as the only tab listener and keeps it from being registered twice.
            mainTab.ClearOnTabSelectedListeners();
            mainTab.AddOnTabSelectedListener(this);
            base.OnCreateMenu(item);
        }

        public override bool OnMenuItemSelected(IMenuItem item)
        {
            if (item == SaveItem)
            {
                // Save starts on the UI thread, and the base handler still runs afterwards for
                // every item.
                Activity.RunOnUiThread(async () => await Save());
            }

            return base.OnMenuItemSelected(item);
        }

        public async Task<bool> Save()
        {
            if (ValidateFields())
            {
                var progressDialog = GarmeroProgressDialog.Create(this, Resource.String.loading_save_data);

                // The interest and fine values join saveMap only at save time, so they never take
                // part in oldMap.Compare.
                saveMap.Add(interestFineView.GetMap());

                ApiGenericRequest request = await ApiBoletoActions.Post(saveMap);

                // On success the response model replaces the loaded one, LoadFields rebuilds both
                // maps from it, and its InterestConfig is copied into user settings. On failure
                // saveMap keeps the edits.
                if (loadingLayout.GetRequestResponse(request))
                {
                    informationsModel = (InformationsModel) request.ResponsePost;
                    LoadFields();

                    CustomToast.Create(Resource.String.your_changes_have_been_save_successfully);
                    DialogUtils.TryDismiss(progressDialog);

                    UserSharedSettings.InterestConfig = informationsModel.InterestConfig;

                    return true;
                }

                CustomToast.Create(request.ErrorMessage, ToastLength.Long);
                DialogUtils.TryDismiss(progressDialog);
            }

            return false;
        }

        public void EnableSave()
        {
            // SaveItem is null until the menu exists, and calls made before that do nothing.
            if (SaveItem == null)
            {
                return;
            }

            if (HasChanges())
            {
                SaveItem.SetVisible(true);
            }
            else
            {
                SaveItem.SetVisible(false);
            }
        }

        public void OnTabSelected(TabLayout.Tab tab)
        {
            // Tab 1 is the guarded tab, so selecting it switches without any check.
            if (tab.Position != 1)
            {
                if (HasChanges())
                {
                    // On a disabled account, pending edits are discarded by reloading and the
                    // switch goes through.
                    if (Account.IsDisabled())
                    {
                        LoadFields();
                        HostFragment.SetTab(tab.Position);
                    }
                    else
                    {
                        // The selection is pushed back to tab 1 now and again 200 ms later, so the
                        // guarded tab stays shown while the dialog asks the user to save or undo.
                        HostFragment.SetTab(1);

                        ActionUtils.RunAfter(() => { HostFragment.SetTab(1); }, 200);

                        var dialog = MaterialDialogManager.Create(
                            Activity,
                            GetString(Resource.String.secure_change_attention_title),
                            GetString(Resource.String.secure_change_attention_message));

                        dialog.SetPositiveButton(GetString(Resource.String.save_changes), async (a, b) =>
                        {
                            // A failed save keeps the edits and stays on tab 1.
                            if (!await Save())
                            {
                                return;
                            }

                            // The requested tab opens only after Save returns true.
                            HostFragment.SetTab(tab.Position);
                            tab.Select();
                        });
                        dialog.SetNegativeButton(GetString(Resource.String.undo_changes), (s, e) =>
                        {
                            DialogUtils.TryDismiss(dialog);

                            // Undo reloads the last loaded model, which resets saveMap and the
                            // fields, before switching to the requested tab.
                            LoadFields();
                            HostFragment.SetTab(tab.Position);
                            tab.Select();
                        });
                    }
                }
                else
                {
                    HostFragment.SetTab(tab.Position);
                }

                // Every switch away from tab 1 scrolls the form back to the top, whichever branch
                // ran.
                scrollView.FullScroll(FocusSearchDirection.Up);

                return;
            }

            HostFragment.SetTab(tab.Position);
        }

        public void OnTabReselected(TabLayout.Tab tab)
        {
        }

        public void OnTabUnselected(TabLayout.Tab tab)
        {
            // Leaving tab 1 with pending edits on an enabled account reselects it at once. This
            // works together with the redirect in OnTabSelected.
            if (tab.Position == 1)
            {
                if (HasChanges() && !Account.IsDisabled())
                {
                    tab.Select();
                }
            }
        }

        public bool HasChanges()
        {
            // The form counts as changed when oldMap.Compare(saveMap) returns true or the interest
            // view reports a change.
            return oldMap.Compare(saveMap) || interestFineView.HasChanges;
        }
    }
}
