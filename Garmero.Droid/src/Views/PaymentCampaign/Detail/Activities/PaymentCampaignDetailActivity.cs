/*
 * Shows one payment campaign for viewing and editing: OnCreate finds the views and wires their
 * handlers, then FillFields copies the campaign into them and snapshots it in mOldPaymentCampaign.
 * Each edit handler writes into mPaymentCampaign and calls EnableSave, which shows the save item
 * while the working copy differs from the snapshot. Saving, refreshing, enabling, disabling,
 * deleting and restoring all reach the server and then rerun FillFields with the returned
 * campaign. That resets the snapshot and hides the save item. The image grid's selection count
 * also rebuilds the options menu and changes what the back action does.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Models.PaymentCampaign;
using Garmero.Core.Models.PaymentCampaign.Enums;
using Garmero.Core.Services;
using Garmero.Droid.Components;
using Garmero.Droid.Components.CustomViews;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Components.Spinners;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Managers;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.PaymentCampaign.Adapters;
using Garmero.Droid.Views.PaymentCampaign.Detail.Adapters;
using Garmero.Droid.Views.PaymentCampaign.Detail.Activities;
using Garmero.Droid.Views.PaymentCampaign.Detail.Views;
using Garmero.Droid.Views.PaymentCampaign.Views;
using Clans.Fab;
using AndroidX.SwipeRefreshLayout.Widget;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Graphics;
using Xamarin.Essentials;

namespace Garmero.Droid.Views.PaymentCampaign.Detail.Activities
{
    [Activity]
    public class PaymentCampaignDetailActivity : BaseCompatActivity
    {

        /// <summary>
        /// Menu item IDs let OnMenuItemSelected tell these actions apart; they only need to be
        /// distinct from each other and from the base menu's items.
        /// </summary>
        private const int SET_AS_MAIN_MENU_ID = 213;
        private const int DELETE_MENU_ID = 214;
        private const int RESTORE_MENU_ID = 215;

        private EditText mValueEditText;
        private EditText mQuantityEditText;
        private EditText mNameText;
        private EditText mDescriptionText;
        private SpinnerField mPeriodSpinner;
        private GarmeroSpinner mBankSlipDueDateDaysSpinner;
        private CheckBoxIcon mBankSlipCheckBox;
        private CheckBoxIcon mCreditCardCheckBox;
        private LinearLayout mBankSlipDueDateDaysLayout;
        private TextView mBillingTypesTitleText;
        private TextView mBillingTypesErrorText;
        private RadioButton mInstallmentRadioButton;
        private RadioButton mSubscriptionRadioButton;
        private SwipeRefreshLayout mSwipeRefreshLayout;

        /// <summary>
        /// The working copy that every edit handler mutates; UpdateCampaign and Save replace it
        /// with the server's copy.
        /// </summary>
        private PaymentCampaignDTO mPaymentCampaign;
        /// <summary>
        /// The baseline taken at the end of FillFields, used by EnableSave to detect changes and by
        /// the period adapters to undo the field of the mode not in use.
        /// </summary>
        private PaymentCampaignDTO mOldPaymentCampaign;
        private PaymentCampaignStatusAdapter mStatusAdapter;
        private StatusView mStatusView;
        private DateTextView mEndDateText;
        private PaymentCampaignImagesGridView mImagesGridView;
        private PaymentCampaignItemsView mPaymentCampaignItemsView;
        private FloatingActionMenu mFabMenu;
        private PaymentCampaignHelper mPaymentCampaignHelper;

        /// <summary>
        /// Set by the image grid's selection callback; it is nonzero while photos are selected,
        /// which swaps the menu to image actions and makes back clear the selection.
        /// </summary>
        private int mPhotosSelectedCount;

        protected override int LayoutResource => Resource.Layout.activity_payment_campaign_detail;

        /// <summary>
        /// The handlers below are attached before FillFields runs, so filling the views fires them
        /// as well; FillFields only takes its snapshot afterwards.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ActivityUtils.OpenFromTheLeft(this);
            SetToolbarTitle(Resource.String.payment_campaign_detail);


            // The lambda reads the field each time it is called, so the status view follows the
            // campaign even after it is replaced by a refresh or save.
            mStatusAdapter = new PaymentCampaignStatusAdapter(() => mPaymentCampaign.StatusEnum);
            mPaymentCampaignHelper = new PaymentCampaignHelper(this);
            // The campaign arrives serialized in the intent that Start built.
            mPaymentCampaign = IntentUtils.GetModel<PaymentCampaignDTO>(Intent);

            ScrollView scrollView = FindViewById<ScrollView>(Resource.Id.payment_campaign_detail_scroll_view);

            mPaymentCampaignItemsView = FindViewById<PaymentCampaignItemsView>(Resource.Id.payment_campaign_items_view);
            mPaymentCampaignItemsView.SetScrollView(scrollView);
            mPaymentCampaignItemsView.OnSearchViewFocus(() =>
            {
                // Scrolls so the items view's top sits 30 dp below the top of the visible area
                // when its search box gains focus.
                scrollView.SmoothScrollTo(0, mPaymentCampaignItemsView.Top - PixelConvert.DpToPx(30));
            });


            mStatusView = FindViewById<StatusView>(Resource.Id.payment_campaign_status_view);
            mStatusView.SetStatusAdapter(mStatusAdapter);

            mValueEditText = FindViewById<EditText>(Resource.Id.payment_campaign_item_value_input);
            EditTextInputTypeManager.ApplyOn(mValueEditText, Garmero.Droid.Managers.InputType.MONETARY, true);
            mValueEditText.TextChanged += OnTextChanged;

            mQuantityEditText = FindViewById<EditText>(Resource.Id.payment_campaign_item_quantity_edit_text);
            mQuantityEditText.TextChanged += OnTextChanged;

            mNameText = FindViewById<EditText>(Resource.Id.payment_campaign_item_name_edit_text);
            mNameText.TextChanged += OnTextChanged;

            mDescriptionText = FindViewById<EditText>(Resource.Id.payment_campaign_item_description_edit_text);
            mDescriptionText.TextChanged += OnTextChanged;

            mInstallmentRadioButton = FindViewById<RadioButton>(Resource.Id.installment_radio_button);
            mInstallmentRadioButton.CheckedChange += (sender, args) => OnChargeTypeChanged();

            mSubscriptionRadioButton = FindViewById<RadioButton>(Resource.Id.subscription_radio_button);
            mSubscriptionRadioButton.CheckedChange += (sender, args) => OnChargeTypeChanged();

            mBankSlipCheckBox = FindViewById<CheckBoxIcon>(Resource.Id.playment_campaign_payment_bank_slip_check_box);
            mBankSlipCheckBox.CheckedChange += (sender, args) => OnBillingTypeChanged();

            mCreditCardCheckBox = FindViewById<CheckBoxIcon>(Resource.Id.playment_campaign_payment_credit_card_check_box);
            mCreditCardCheckBox.CheckedChange += (sender, args) => OnBillingTypeChanged();

            mBillingTypesTitleText = FindViewById<TextView>(Resource.Id.playment_campaign_payment_types_title);
            mBillingTypesErrorText = FindViewById<TextView>(Resource.Id.playment_campaign_payment_types_error_text);
            mBankSlipDueDateDaysLayout = FindViewById<LinearLayout>(Resource.Id.payment_campaign_bank_slip_due_date_days_layout);

            mPeriodSpinner = FindViewById<SpinnerField>(Resource.Id.payment_campaign_subscription_period_spinner);

            mSwipeRefreshLayout = FindViewById<SwipeRefreshLayout>(Resource.Id.refresh);
            // Pull to refresh discards local edits, because UpdateCampaign refills every field
            // from the server copy.
            mSwipeRefreshLayout.Refresh += (sender, args) => UpdateCampaign();
            mSwipeRefreshLayout.SetColorSchemeColors(ColorUtils.PRIMARY);

            mImagesGridView = FindViewById<PaymentCampaignImagesGridView>(Resource.Id.payment_campaign_item_images_grid);
            mImagesGridView.SetOnErrorCallback(message => GarmeroSnackbar.Build(this)
                .WithText(message)
                .Show(true));

            mImagesGridView.SetOnNecessaryUpdate(SetNecessaryUpdate);
            // The grid reports its selection size here; invalidating makes OnCreateOptionsMenu
            // rebuild the menu with the image actions for that count.
            mImagesGridView.SetOnSelection(quantity =>
            {
                mPhotosSelectedCount = quantity;
                InvalidateOptionsMenu();
            });


            var bankSlipLimitDaysAdapter = new PaymentCampaignBankSlipDueDateLimitDaysSpinnerAdapter(this);
            // Picking a due-date limit goes straight into the working copy; the layout holding
            // this spinner is only visible while bank slip is checked.
            bankSlipLimitDaysAdapter.OnItemSelected += days =>
            {
                mPaymentCampaign.DueDateLimitDays = days;
                EnableSave();
            };

            mBankSlipDueDateDaysSpinner = FindViewById<GarmeroSpinner>(Resource.Id.payment_campaign_bank_slip_due_date_days_spinner);
            mBankSlipDueDateDaysSpinner.SetAdapter(bankSlipLimitDaysAdapter);

            mEndDateText = FindViewById<DateTextView>(Resource.Id.payment_campaign_end_date);
            // The end date can't be set before today; clearing it stores null and picking a date
            // stores the API request format.
            mEndDateText.SetMinDate(DateFormat.GetDateTime());
            mEndDateText.OnDateCleaned = view =>
            {
                mPaymentCampaign.EndDate = null;
                EnableSave();
            };

            mEndDateText.OnDateSelected = (sender, date) =>
            {
                mPaymentCampaign.EndDate = DateFormat.ToApiRequest(date);
                EnableSave();
            };

            mFabMenu = FindViewById<FloatingActionMenu>(Resource.Id.payment_campaign_edit_detail_menu_fab);
            // Tapping outside closes the open floating menu.
            mFabMenu.SetClosedOnTouchOutside(true);
            mFabMenu.IconAnimated = false;

            FillFields();
        }


        /// <summary>
        /// Refreshes the menus and enabled state, then writes every campaign value into its view,
        /// which fires the edit handlers. It ends by snapshotting the campaign and hiding the save
        /// item. Running it again after a server round trip therefore drops any unsaved edits.
        /// </summary>
        private void FillFields()
        {
            InvalidateOptionsMenu();
            BuildFabMenuOptions();
            ChangeFieldsEnableState();
            mStatusView.UpdateStatus();

            mNameText.Text = mPaymentCampaign.Name;
            mQuantityEditText.Text = mPaymentCampaign.Quantity?.ToString() ?? string.Empty;

            // The value field's parent is hidden when the campaign has no value; ValidateFields
            // likewise requires a value only when the snapshot has one.
            if (mPaymentCampaign.Value != null)
            {
                ViewVisibilityUtils.SetParentVisible(mValueEditText, true);
                mValueEditText.Text = ValueFormat.FormatWithCurrencySymbol(mPaymentCampaign.Value.Value);
            }
            else
            {
                ViewVisibilityUtils.SetParentVisible(mValueEditText, false);
            }

            if (mPaymentCampaign.ChargeTypeEnum == ChargeTypeEnum.INSTALLMENT)
                mInstallmentRadioButton.Checked = true;
            else
                mSubscriptionRadioButton.Checked = true;


            // Maps the billing type back to the two check boxes, with UNDEFINED meaning both are
            // checked; any other value, such as NONE, leaves the boxes as they were.
            switch (mPaymentCampaign.BillingTypeEnum)
            {
                case BillingTypeEnum.UNDEFINED:
                    mBankSlipCheckBox.IsChecked = true;
                    mCreditCardCheckBox.IsChecked = true;
                    break;

                case BillingTypeEnum.CREDIT_CARD:
                    mBankSlipCheckBox.IsChecked = false;
                    mCreditCardCheckBox.IsChecked = true;
                    break;
                case BillingTypeEnum.BOLETO:
                    mBankSlipCheckBox.IsChecked = true;
                    mCreditCardCheckBox.IsChecked = false;
                    break;
            }

            mBankSlipDueDateDaysSpinner.SetSelected(mPaymentCampaign.DueDateLimitDays);

            // The adapter must be rebuilt for the current charge type before a selection is
            // applied to it. The recurrent branch of UpdatePeriodSpinner never selects anything,
            // so the cycle is selected here.
            UpdatePeriodSpinner();

            if (mPaymentCampaign.ChargeTypeEnum == ChargeTypeEnum.RECURRENT)
            {
                mPeriodSpinner.Spinner.SetSelected(mPaymentCampaign.SubscriptionCycleEnum);
            }
            else
            {
                var installments = PaymentCampaignService.BuildInstallmentOptions(mPaymentCampaign);
                // Selects the installment option whose Item1 equals the campaign's maximum
                // installment count.
                mPeriodSpinner.Spinner.SetSelected(installments.Find(x => x.Item1 == mPaymentCampaign.MaxInstallmentCount));
            }

            // An empty description shows a placeholder hint, which the text handler never copies.
            mDescriptionText.Hint = "Sem descrição";
            mDescriptionText.Text = mPaymentCampaign.Description ?? string.Empty;

            // These counters and totals are read-only statistics; none of them feed back into the
            // campaign.
            GarmeroDisplayText.Set(View, Resource.Id.payment_campaign_count_amount_text_view, mPaymentCampaign.GeneratedCount.ToString());
            GarmeroDisplayText.Set(View, Resource.Id.payment_campaign_count_done_text_view, mPaymentCampaign.ReceivedCount.ToString());
            GarmeroDisplayText.Set(View, Resource.Id.payment_campaign_amount_amount_text_view, ValueFormat.FormatWithCurrencySymbol(mPaymentCampaign.GeneratedValue));
            GarmeroDisplayText.Set(View, Resource.Id.payment_campaign_amount_done_value_text_view, ValueFormat.FormatWithCurrencySymbol(mPaymentCampaign.ReceivedValue));
            GarmeroDisplayText.Set(View, Resource.Id.payment_campaign_page_views, mPaymentCampaign.ViewCount.ToString());

            mEndDateText.SetDate(mPaymentCampaign.EndDate);

            mImagesGridView.SetCampaign(mPaymentCampaign);
            mPaymentCampaignItemsView.SetCampaign(mPaymentCampaign);

            // Must come after every view has been filled, so that changes fired by the handlers
            // during the fill are not counted as user edits.
            mOldPaymentCampaign = mPaymentCampaign.Clone<PaymentCampaignDTO>();
            SaveItem?.SetVisible(false);
        }

        /// <summary>
        /// Turns the two check boxes into one billing type. Both checked gives UNDEFINED, bank slip
        /// only gives BOLETO, card only gives CREDIT_CARD, and neither gives NONE and shows the
        /// warning. The due-date layout is shown exactly when bank slip is checked.
        /// </summary>
        private void OnBillingTypeChanged()
        {
            // Clears any warning left by a previous NONE state or by ValidateFields before the
            // current state is worked out.
            mBillingTypesTitleText.SetTextColor(ColorUtils.BLACK_87);
            ViewVisibilityUtils.SetVisible(mBillingTypesErrorText, false);


            BillingTypeEnum billingType;
            if (mBankSlipCheckBox.IsChecked && mCreditCardCheckBox.IsChecked)
            {
                billingType = BillingTypeEnum.UNDEFINED;
                ViewVisibilityUtils.SetVisible(mBankSlipDueDateDaysLayout, true);
            }
            else if (mBankSlipCheckBox.IsChecked)
            {
                billingType = BillingTypeEnum.BOLETO;
                ViewVisibilityUtils.SetVisible(mBankSlipDueDateDaysLayout, true);
            }
            else if (mCreditCardCheckBox.IsChecked)
            {
                billingType = BillingTypeEnum.CREDIT_CARD;
                ViewVisibilityUtils.SetVisible(mBankSlipDueDateDaysLayout, false);
            }
            else
            {
                ViewVisibilityUtils.SetVisible(mBankSlipDueDateDaysLayout, false);
                billingType = BillingTypeEnum.NONE;
                mBillingTypesTitleText.SetTextColor(ColorUtils.WARNING);
                ViewVisibilityUtils.SetVisible(mBillingTypesErrorText, true);
            }

            mPaymentCampaign.BillingTypeEnum = billingType;

            EnableSave();
        }

        /// <summary>
        /// Both radio buttons call this when one is toggled, so it can run twice per switch; it is
        /// idempotent because it only reads the installment button.
        /// </summary>
        private void OnChargeTypeChanged()
        {
            mPaymentCampaign.ChargeTypeEnum = mInstallmentRadioButton.Checked ? ChargeTypeEnum.INSTALLMENT : ChargeTypeEnum.RECURRENT;

            UpdatePeriodSpinner();
        }

        /// <summary>
        /// Swaps the period spinner between installment counts and subscription cycles depending on
        /// the charge type, building a fresh adapter each time. It returns without doing anything
        /// if called before the spinner field has been looked up.
        /// </summary>
        private void UpdatePeriodSpinner()
        {
            if (mPeriodSpinner == null)
                return;

            if (mPaymentCampaign.ChargeTypeEnum == ChargeTypeEnum.INSTALLMENT)
            {
                mPeriodSpinner.LabelTitle = "Parcelamento";
                // The options are built from the whole campaign, so OnTextChanged rebuilds them
                // whenever the value changes.
                var list = PaymentCampaignService.BuildInstallmentOptions(mPaymentCampaign);
                var adapter = new PaymentCampaignInstallmentSpinnerAdapter(this, list);
                mPeriodSpinner.Spinner.Adapter = adapter;
                mPeriodSpinner.Spinner.SetSelected(list.Find(x => x.Item1 == mPaymentCampaign.MaxInstallmentCount));
                adapter.OnItemSelected = tuple =>
                {
                    // Restores the cycle from the snapshot so a cycle chosen while in recurrent
                    // mode does not count as a pending change once installments are picked.
                    mPaymentCampaign.SubscriptionCycleEnum = mOldPaymentCampaign.SubscriptionCycleEnum;
                    mPaymentCampaign.MaxInstallmentCount = tuple.Item1;
                    EnableSave();
                };
            }
            else
            {
                mPeriodSpinner.LabelTitle = "Frequência de cobrança";
                var adapter = new PaymentCampaignSubscriptionCycleAdapter(this, EnumUtils.GetListEnum<CycleEnum>());
                mPeriodSpinner.Spinner.Adapter = adapter;
                adapter.OnItemSelected = cycle =>
                {
                    // Restores the installment count from the snapshot, mirroring the installment
                    // branch, so only the active mode's field can differ from the baseline.
                    mPaymentCampaign.MaxInstallmentCount = mOldPaymentCampaign.MaxInstallmentCount;
                    mPaymentCampaign.SubscriptionCycleEnum = cycle;
                    EnableSave();
                };
            }
        }

        /// <summary>
        /// Hides the floating menu for deleted campaigns; otherwise it rebuilds it from scratch so
        /// repeated FillFields calls do not stack duplicate buttons.
        /// </summary>
        private void BuildFabMenuOptions()
        {
            if (mPaymentCampaign.Deleted)
            {
                ViewVisibilityUtils.SetVisible(mFabMenu, false);
                return;
            }

            mFabMenu.RemoveAllMenuButtons();
            FabUtils.SetSpaceBottom(mFabMenu, FindViewById<LinearLayout>(Resource.Id.payment_campaign_detail_menu_fab_layout));
            ViewVisibilityUtils.SetVisible(mFabMenu, true);

            // Only one of enable or disable is offered, chosen by the current Active flag; both
            // paths refetch through OnStateChanged.
            if (mPaymentCampaign.Active)
            {
                FabUtils.AddButton(mFabMenu, this, Resource.Drawable.ic_enable, AndroidString.Translate(PaymentCampaignAction.DISABLE), () =>
                {
                    mPaymentCampaignHelper.Disable(mPaymentCampaign, OnStateChanged);
                });
            }
            else
            {
                FabUtils.AddButton(mFabMenu, this, Resource.Drawable.ic_disable, AndroidString.Translate(PaymentCampaignAction.ENABLE), () =>
                {
                    mPaymentCampaignHelper.Enable(mPaymentCampaign, OnStateChanged);
                });
            }

            FabUtils.AddButton(mFabMenu, this, Resource.Drawable.ic_round_share_24px, AndroidString.Translate(PaymentCampaignAction.SHARE), () =>
            {
                mPaymentCampaignHelper.Share(mPaymentCampaign);
            });

            FabUtils.AddButton(mFabMenu, this, Resource.Drawable.ic_delete_white_24px, AndroidString.Translate(PaymentCampaignAction.DELETE), () =>
            {
                mPaymentCampaignHelper.Remove(mPaymentCampaign, () =>
                {
                    // The menu is hidden right away after a removal; the following refresh then
                    // hides it again through the Deleted branch if the server marks the campaign
                    // deleted.
                    ViewVisibilityUtils.SetVisible(mFabMenu, false);
                    OnStateChanged();
                });
            });
        }

        /// <summary>
        /// Flags the change for listeners through SetNecessaryUpdate, then refetches the campaign
        /// so the views show its new state.
        /// </summary>
        private void OnStateChanged()
        {
            SetNecessaryUpdate();
            UpdateCampaign();
        }

        /// <summary>
        /// A deleted campaign is shown read-only: every input is disabled, and it turns back on
        /// once a restore refresh brings Deleted back to false.
        /// </summary>
        private void ChangeFieldsEnableState()
        {
            mNameText.Enabled = !mPaymentCampaign.Deleted;
            mValueEditText.Enabled = !mPaymentCampaign.Deleted;
            mBankSlipCheckBox.Enabled = !mPaymentCampaign.Deleted;
            mCreditCardCheckBox.Enabled = !mPaymentCampaign.Deleted;
            mBankSlipDueDateDaysSpinner.Enabled = !mPaymentCampaign.Deleted;
            mPeriodSpinner.Enabled = !mPaymentCampaign.Deleted;
            mDescriptionText.Enabled = !mPaymentCampaign.Deleted;
            mEndDateText.Enabled = !mPaymentCampaign.Deleted;
            mImagesGridView.ChangedEnable(!mPaymentCampaign.Deleted);
            mQuantityEditText.Enabled = !mPaymentCampaign.Deleted;
            mInstallmentRadioButton.Enabled = !mPaymentCampaign.Deleted;
            mSubscriptionRadioButton.Enabled = !mPaymentCampaign.Deleted;
        }

        /// <summary>
        /// Dispatches on the sender because one handler serves all four text fields; each branch
        /// parses its text into the working copy before EnableSave.
        /// </summary>
        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender == mValueEditText)
            {
                // The value drives the installment options, so the period spinner is rebuilt after
                // each keystroke in this field.
                mPaymentCampaign.Value = mValueEditText.Text.ToDecimal();
                UpdatePeriodSpinner();

                var miValue = PaymentCampaignService.GetMinValue(mPaymentCampaign.BillingTypeEnum, mPaymentCampaign.ChargeTypeEnum);
                // A zero value skips the minimum check and leaves any earlier error as it is;
                // ValidateFields reports an empty value when saving. For example, with a minimum
                // of 5 a typed value of 3 shows the minimum error, and 7 clears it.
                if (mPaymentCampaign.Value != 0)
                {
                    if (mPaymentCampaign.Value < miValue)
                    {
                        mValueEditText.SetErrorMessage(true, AndroidString.Get(Resource.String.payment_campaign_value_min, ValueFormat.FormatWithCurrencySymbol(miValue)));
                    }
                    else
                    {
                        mValueEditText.SetErrorMessage(false);
                    }
                }

                EnableSave();
                return;
            }

            if (sender == mNameText)
                mPaymentCampaign.Name = mNameText.Text;

            if (sender == mDescriptionText)
                mPaymentCampaign.Description = mDescriptionText.Text;

            if (sender == mQuantityEditText)
            {
                // An empty or non-numeric entry, such as "12a", stores null rather than keeping
                // the last valid quantity.
                if (long.TryParse(mQuantityEditText.Text, out var quantity))
                    mPaymentCampaign.Quantity = quantity;
                else
                    mPaymentCampaign.Quantity = null;
            }

            EnableSave();
        }

        /// <summary>
        /// Save stays hidden until the working copy differs from the snapshot according to
        /// ObjectUtils.HasChanges; the null check covers calls made while SaveItem is absent.
        /// </summary>
        private void EnableSave()
        {
            SaveItem?.SetVisible(ObjectUtils.HasChanges(mPaymentCampaign, mOldPaymentCampaign));
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // A deleted campaign gets a restore action, which OnMenuItemSelected sends to the
            // helper.
            if (mPaymentCampaign.Deleted)
            {
                menu.Add(0, RESTORE_MENU_ID, 2, "Restaurar link de pagamento")
                    .SetIcon(Resource.Drawable.ic_round_restore_24px.GetDrawableCompat(Color.White))
                    .SetShowAsAction(ShowAsAction.IfRoom);
            }

            // With no photos selected the base menu is used, and the save item's visibility is
            // recomputed for it.
            if (mPhotosSelectedCount == 0)
            {
                EnableSave();
                return base.OnCreateOptionsMenu(menu);
            }


            var menuMain = menu.Add(0, SET_AS_MAIN_MENU_ID, 0, "Definir como imagem principal")
                .SetIcon(Resource.Drawable.ic_round_crop_original_24px.GetDrawableCompat(Color.White));

            menuMain.SetShowAsAction(ShowAsAction.IfRoom);

            var menuRemove = menu.Add(0, DELETE_MENU_ID, 1, "Remover")
                .SetIcon(Resource.Drawable.ic_round_delete_24px.GetDrawableCompat(Color.White));

            menuRemove.SetShowAsAction(ShowAsAction.IfRoom);
            // Several selected photos can only be removed. A single photo can also be made main
            // unless it already is. Any other count hides both actions.
            if (mPhotosSelectedCount > 1)
            {
                menuRemove.SetVisible(true);
                menuMain.SetVisible(false);
            }
            else if (mPhotosSelectedCount == 1)
            {
                if (mImagesGridView.IsMainImageSelected())
                {
                    menuRemove.SetVisible(true);
                    menuMain.SetVisible(false);
                }
                else
                {
                    menuMain.SetVisible(true);
                    menuRemove.SetVisible(true);
                }
            }
            else
            {
                menuRemove.SetVisible(false);
                menuMain.SetVisible(false);
            }
            return true;
        }

        public override bool OnMenuItemSelected(IMenuItem item)
        {
            // Saving needs valid fields and then user confirmation; Save runs on the main thread
            // from the dialog's positive button.
            if (item == SaveItem && ValidateFields())
            {
                Keyboard.Hide(View);
                var dialog = MaterialDialogManager.Create(this, Resource.String.payment_campaign_confirmation_title, Resource.String.payment_campaign_confirmation_message);
                dialog.SetPositiveButton(Resource.String.payment_campaign_save, () => GarmeroMainThread.InvokeOnMainThreadAsync(Save));
                dialog.SetNegativeButton(Resource.String.payment_campaign_keep_editing);
            }

            // Every item still reaches the base handler after the local actions below, including
            // the save item.
            switch (item.ItemId)
            {
                case SET_AS_MAIN_MENU_ID:
                    mImagesGridView.SetSelectedAsMain();
                    break;

                case DELETE_MENU_ID:
                    mImagesGridView.DeletedSelected();
                    break;

                case RESTORE_MENU_ID:
                    mPaymentCampaignHelper.Restore(mPaymentCampaign, OnStateChanged);
                    break;
            }

            return base.OnMenuItemSelected(item);
        }

        /// <summary>
        /// Checks every rule before returning, so all errors are flagged at once, and shows one
        /// summary snackbar if any fail. The value is only checked when the snapshot had one,
        /// matching the field being hidden otherwise. For example, with a minimum of 10, a value of
        /// 8 is rejected with the minimum message.
        /// </summary>
        private bool ValidateFields()
        {
            var hasErrors = false;
            if (string.IsNullOrEmpty(mNameText.Text))
            {
                mNameText.SetErrorMessage(true, "Informe o nome do link de pagamento");
                hasErrors = true;
            }

            if (mOldPaymentCampaign.Value != null)
            {
                if (mPaymentCampaign.Value.Value.IsZero())
                {
                    hasErrors = true;
                    mValueEditText.SetErrorMessage(true, "O campo valor é obrigatório");
                }
                else
                {
                    var minValue = PaymentCampaignService.GetMinValue(mPaymentCampaign.BillingTypeEnum, mPaymentCampaign.ChargeTypeEnum);
                    if (mPaymentCampaign.Value.Value < minValue)
                    {
                        hasErrors = true;
                        mValueEditText.SetErrorMessage(true, "O valor mínimo permitido é " + ValueFormat.FormatWithCurrencySymbol(minValue));
                    }
                }
            }

            // No billing type selected is reported with the same warning styling that
            // OnBillingTypeChanged uses for NONE.
            if (!mBankSlipCheckBox.IsChecked && !mCreditCardCheckBox.IsChecked)
            {
                hasErrors = true;
                mBillingTypesTitleText.SetTextColor(ColorUtils.WARNING);
                ViewVisibilityUtils.SetVisible(mBillingTypesErrorText, true);
            }

            if (!hasErrors) return true;

            GarmeroSnackbar.Build(this)
               .WithText("Verifique as inconsistências e tente novamente")
               .Show(true);

            return false;
        }


        /// <summary>
        /// Refetches the campaign behind a full-screen loading overlay. On success it refills every
        /// view and resets the snapshot; on failure it keeps the current data and shows the
        /// response in a snackbar. Either way it stops the pull-to-refresh spinner and dismisses
        /// the overlay.
        /// </summary>
        private async void UpdateCampaign()
        {
            var crossLoading = FullScreenCrossLoading.Create(this, "Atualizando link de pagamento");
            var response = await ApiCampaignActions.Get(mPaymentCampaign);
            if (response.GetResponse(out PaymentCampaignDTO paymentCampaign))
            {
                mPaymentCampaign = paymentCampaign;
                FillFields();
            }
            else
            {
                GarmeroSnackbar.Show(this, response);
            }

            mSwipeRefreshLayout.Refreshing = false;
            crossLoading.Dismiss();
        }

        /// <summary>
        /// Sends the working copy to the server. On success it refills from the returned campaign,
        /// which resets the snapshot and hides save, flags the change through SetNecessaryUpdate,
        /// and confirms with a snackbar. On failure the local edits stay in place so the user can
        /// retry.
        /// </summary>
        private async Task Save()
        {
            var crossLoading = FullScreenCrossLoading.Create(this, "Atualizando link de pagamento");
            var response = await ApiCampaignActions.Update(mPaymentCampaign);
            if (response.GetResponse(out PaymentCampaignDTO paymentCampaign))
            {
                mPaymentCampaign = paymentCampaign;
                FillFields();
                SetNecessaryUpdate();

                GarmeroSnackbar.Build(this)
                    .WithText(Resource.String.payment_campaign_saved_success)
                    .Show(true);
            }
            else
            {
                GarmeroSnackbar.Show(this, response);
            }
            crossLoading.Dismiss();
        }

        /// <summary>
        /// Besides the base handling, the items list is reset and fetched again; the null check
        /// covers calls made before OnCreate has found the view.
        /// </summary>
        public override void OnNecessaryUpdate()
        {
            base.OnNecessaryUpdate();
            mPaymentCampaignItemsView?.ResetAndFetch();
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            OnBackPressed();
        }

        /// <summary>
        /// While photos are selected, back only clears the selection. Otherwise the activity closes
        /// with a slide to the right, matching the slide from the left used in OnCreate.
        /// </summary>
        public override void OnBackPressed()
        {
            if (mPhotosSelectedCount > 0)
            {
                mImagesGridView.ClearSelected();
                return;
            }

            ActivityUtils.CloseActivityToRight(this);
        }

        /// <summary>
        /// Serializes the campaign into the intent read back in OnCreate and starts the activity
        /// for a result with request code 0.
        /// </summary>
        public static void Start(Activity activity, PaymentCampaignDTO paymentCampaign)
        {
            var intent = new Intent(activity, typeof(PaymentCampaignDetailActivity));
            IntentUtils.PutModel(intent, paymentCampaign);
            activity.StartActivityForResult(intent, 0);
        }

    }
}
