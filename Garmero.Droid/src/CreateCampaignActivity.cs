/*
 * Collects the inputs for a new payment campaign into one PaymentCampaignDTO and then hands that
 * object, with the chosen images, to CreateCampaignSummaryActivity. OnCreate wires each view to a
 * handler, and every handler writes straight into mPaymentCampaign as the user edits. Changes to
 * the value or the payment methods run through UpdateInstallmentValues, which rebuilds the
 * installment spinner from the DTO and keeps its selection in step with MaxInstallmentCount. The
 * "more options" panel is measured on its first layout pass, collapsed to zero height, and then
 * animated between zero and that height. A proceed click validates the fields before starting the
 * next screen, and the image grid's selection count drives which toolbar items are shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Models.PaymentCampaign;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.PaymentCampaign.Views;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using static Android.Widget.RadioGroup;

namespace Garmero.Droid
{
    /// <summary>
    /// AdjustResize makes the window resize when the soft keyboard opens, and StateHidden keeps the
    /// keyboard closed when the screen first appears.
    /// </summary>
    [Activity(Label = "", Icon = "@drawable/icon_garmero", ScreenOrientation = ScreenOrientation.Unspecified, Theme = "@style/MyTheme.NoWindowTranslucentStatus", WindowSoftInputMode = SoftInput.AdjustResize | SoftInput.StateHidden)]
    public class CreateCampaignActivity : BaseCompatActivity
    {
        /// <summary>
        /// Intent extra key that Start writes. OnCreate reads it to pick the enter animation and
        /// OnBackPressed reads it to pick the matching exit animation.
        /// </summary>
        public static readonly String OPEN_FROM_BOTTOM_PARAM = "OPEN_FROM_BOTTOM_PARAM";

        /// <summary>
        /// Duration passed to AnimationUtils.SetHeight for both expanding and collapsing the
        /// more-options panel.
        /// </summary>
        private readonly Int32 ANIMATION_DURANTION = 300;

        /// <summary>
        /// Shared state for the whole screen: created in OnCreate, written by every input handler,
        /// read by UpdateInstallmentValues and ValidateFields, and passed on by
        /// OnProceedButtonClickAction.
        /// </summary>
        private PaymentCampaignDTO mPaymentCampaign;

        private EditText mValueText, mNameText, mDescriptionText;
        private TextView mValueErrorText;
        private Spinner mInstallmentOptionsSpinner, mBoletoAvaiableDaysSpinner;
        private SwitchCompat mMoreOptionsSwitch, mEndDateSwitch;
        private DateTextView mEndDateText;
        private RadioGroup mChargeTypeRadioGroup;
        private RadioButton mFixedValueRadioButton;
        private CheckBoxIcon mBoletoCheckBox, mCreditCardCheckBox;
        private LinearLayout mMoreOptionsRootLayout, mInstallmentOptionsLayout, mBoletoPaymentAvaiableInRootLayout;
        private ScrollView mScrollView;
        private PaymentCampaignImagesGridView mImagesGridView;

        private SpinnerAdapterV2<String> mInstallmentOptionsSpinnerAdapter;
        /// <summary>
        /// mMoreOptionsLayoutHeight stays 0 until the first global layout pass stores the panel's
        /// natural height, which is then used as the expand target. mPhotosSelectedCount comes from
        /// the grid's selection callback and is read by OnCreateOptionsMenu.
        /// </summary>
        private Int32 mMoreOptionsLayoutHeight, mPhotosSelectedCount;

        protected override Int32 LayoutResource => Resource.Layout.activity_create_campaign;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetToolbarTitle(Resource.String.campaign);

            if (Intent.GetBooleanExtra(OPEN_FROM_BOTTOM_PARAM, false))
                OverridePendingTransition(Resource.Animation.bottomup, Resource.Animation.bottomup);
            else
                OverridePendingTransition(Resource.Animation.fadein, Resource.Animation.fadein);

            mPaymentCampaign = PaymentCampaignDTO.CreateDefaultInstance();

            mInstallmentOptionsLayout = FindViewById<LinearLayout>(Resource.Id.install_options_layout);
            mBoletoPaymentAvaiableInRootLayout = FindViewById<LinearLayout>(Resource.Id.payment_avaiable_in_root_layout);

            mValueErrorText = FindViewById<TextView>(Resource.Id.value_error_text);
            mScrollView = FindViewById<ScrollView>(Resource.Id.scroll_view);
            mMoreOptionsRootLayout = FindViewById<LinearLayout>(Resource.Id.more_options_root_layout);
            // Lets the panel lay out at its natural size once, so
            // OnMoreOptionsLayoutGlobalChangeListener can record that height before collapsing the
            // panel.
            mMoreOptionsRootLayout.ViewTreeObserver.GlobalLayout += OnMoreOptionsLayoutGlobalChangeListener;

            mValueText = FindViewById<EditText>(Resource.Id.value_text);
            mValueText.TextChanged += OnTextChangedAction;

            mNameText = FindViewById<EditText>(Resource.Id.name_text);
            mNameText.TextChanged += OnTextChangedAction;

            mDescriptionText = FindViewById<EditText>(Resource.Id.description_text);
            mDescriptionText.TextChanged += OnTextChangedAction;

            mMoreOptionsSwitch = FindViewById<SwitchCompat>(Resource.Id.more_options_switch);
            mMoreOptionsSwitch.CheckedChange += MoreOptionsCheckedChanged;

            mEndDateSwitch = FindViewById<SwitchCompat>(Resource.Id.end_date_switch);
            mEndDateSwitch.CheckedChange += EndDateCheckedChange;

            mEndDateText = FindViewById<DateTextView>(Resource.Id.end_date_text);
            // Each picked date is stored on the DTO as the string produced by
            // DateFormat.GetDateFormatted, not as the date value.
            mEndDateText.OnDateSelected += (sender, date) => mPaymentCampaign.EndDate = DateFormat.GetDateFormatted(date);

            mBoletoCheckBox = FindViewById<CheckBoxIcon>(Resource.Id.boleto_checkbox_icon);
            mBoletoCheckBox.SetOnCheckedChangedEventListener(OnCheckedChange);

            mCreditCardCheckBox = FindViewById<CheckBoxIcon>(Resource.Id.creditcard_checkbox_icon);
            mCreditCardCheckBox.SetOnCheckedChangedEventListener(OnCheckedChange);

            mChargeTypeRadioGroup = FindViewById<RadioGroup>(Resource.Id.charge_type_rgroup);
            mChargeTypeRadioGroup.CheckedChange += OnRadioGroupCheckedChanged;

            mInstallmentOptionsSpinner = FindViewById<Spinner>(Resource.Id.options_spinner);
            mInstallmentOptionsSpinner.ItemSelected += OnSpinnerItemSelected;

            mBoletoAvaiableDaysSpinner = FindViewById<Spinner>(Resource.Id.available_days_boleto_spinner);

            // Assigns mFixedValueRadioButton, which CanShowMoreOptions, OnSpinnerItemSelected,
            // ValidateFields and OnProceedButtonClickAction all read.
            SetChargeTypeRadios();

            mImagesGridView = FindViewById<PaymentCampaignImagesGridView>(Resource.Id.images_grid_view);
            mImagesGridView.SetOnErrorCallback(message => CustomSnackBar.Create(View, message));
            // After storing the count, InvalidateOptionsMenu makes OnCreateOptionsMenu run again
            // so the star and delete items match the new selection.
            mImagesGridView.SetOnSelection(quantity =>
            {
                mPhotosSelectedCount = quantity;
                InvalidateOptionsMenu();
            });

            // OnSpinnerItemSelected uses the selected position as an index into
            // DueDateLimitDaysOptions, so this string list must keep the same order as that list.
            SpinnerAdapterV2<string> adapter = new(this, mPaymentCampaign.DueDateLimitDaysOptionsAsStringList);
            adapter.SetCustomDropdownItem(Resource.Layout.brick_spinner_item_selected);
            adapter.SetCustomViewHolder(Resource.Layout.brick_spinner_item_selected);

            mBoletoAvaiableDaysSpinner.Adapter = adapter;
            // Both spinners share OnSpinnerItemSelected, which tells them apart by comparing the
            // sender.
            mBoletoAvaiableDaysSpinner.ItemSelected += OnSpinnerItemSelected;

            ViewFinderUtils.SetOnClickListener(View, Resource.Id.proceed_button, OnProceedButtonClickAction);
        }

        /// <summary>
        /// Any toggle resets EndDate to null, so a stale date never survives. Turning the switch
        /// off also sets the view's date to null, while turning it on calls ClearDate so the user
        /// has to pick a date again.
        /// </summary>
        private void EndDateCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            ViewVisibilityUtils.SetVisible(mEndDateText, e.IsChecked);
            mPaymentCampaign.EndDate = null;
            if (!e.IsChecked)
            {
                mEndDateText.SetDate(null);
                return;
            }

            mEndDateText.ClearDate();
        }

        /// <summary>
        /// Looks up the fixed-value radio button and attaches the handler that shows or hides the
        /// value field on the payed_only_on_date group.
        /// </summary>
        private void SetChargeTypeRadios()
        {
            mFixedValueRadioButton = FindViewById<RadioButton>(Resource.Id.fixed_value_rbutton);

            var payedOnlyOnDateRadioGroup = FindViewById<RadioGroup>(Resource.Id.payed_only_on_date_rgroup);
            payedOnlyOnDateRadioGroup.CheckedChange += (sender, args) =>
            {
                // The group's checked id is compared with the fixed-value button. Choosing it
                // shows the value field again and reparses the text the field still holds.
                if (args.CheckedId == Resource.Id.fixed_value_rbutton)
                {
                    ViewVisibilityUtils.SetParentVisible(mValueText, true);
                    mPaymentCampaign.Value = mValueText.Text.ToDecimal();
                }
                else
                {
                    // Setting the text raises TextChanged, and OnTextChangedAction then writes a
                    // parsed Value. The null assignment on the next line therefore has to come
                    // after it, or the campaign would keep a value.
                    mValueText.Text = "000";
                    mPaymentCampaign.Value = null;

                    ViewVisibilityUtils.SetParentVisible(mValueText, false);
                    ViewVisibilityUtils.SetVisible(mValueErrorText, false);
                }

                // Forcing the reset sets MaxInstallmentCount back to 1, because the installment
                // list depends on whether a fixed value applies.
                UpdateInstallmentValues(true);
                mInstallmentOptionsSpinner.SetSelection(0);
            };
        }

        /// <summary>
        /// Toolbar items follow the image selection. With more than one image selected only delete
        /// shows. With exactly one, delete shows and star is added unless that image is already the
        /// main one. With none selected, both are hidden.
        /// </summary>
        public override Boolean OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.menu_option_set_main_image, menu);

            IMenuItem starItem = ToolbarMenuUtils.FindItem(menu, Resource.Id.menu_option_favoritar, "star", DrawableUtils.GetDrawable(Resource.Drawable.star_a, Color.White));
            IMenuItem deleteItem = ToolbarMenuUtils.FindItem(menu, Resource.Id.menu_option_excluir, "delete", DrawableUtils.GetDrawable(Resource.Drawable.trash_can, Color.White));

            if (mPhotosSelectedCount > 1)
            {
                deleteItem.SetVisible(true);
                starItem.SetVisible(false);
            }
            else if (mPhotosSelectedCount == 1)
            {
                if (mImagesGridView.IsMainImageSelected())
                {
                    deleteItem.SetVisible(true);
                    starItem.SetVisible(false);
                }
                else
                {
                    starItem.SetVisible(true);
                    deleteItem.SetVisible(true);
                }
            }
            else
            {
                deleteItem.SetVisible(false);
                starItem.SetVisible(false);
            }

            return true;
        }

        public override Boolean OnOptionsItemSelected(IMenuItem item)
        {
            // Only the delete item removes the selection; other items keep their own action.
            if (item.ItemId == Resource.Id.menu_option_favoritar)
                mImagesGridView.SetSelectedAsMain();
            else if (item.ItemId == Resource.Id.menu_option_excluir)
                mImagesGridView.DeletedSelected();

            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// For the boleto spinner, the days value is Item1 of the option at the selected position.
        /// For the installment spinner with a fixed value, the count is Item1 of
        /// GetInstallmentOptions at that position. Otherwise the count is the position plus one, so
        /// position 2 gives 3 installments.
        /// </summary>
        private void OnSpinnerItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (sender is Spinner spinner && spinner == mBoletoAvaiableDaysSpinner)
                mPaymentCampaign.DueDateLimitDays = mPaymentCampaign.DueDateLimitDaysOptions[e.Position].Item1;
            else
            {
                if (mFixedValueRadioButton.Checked)
                    mPaymentCampaign.MaxInstallmentCount = mPaymentCampaign.GetInstallmentOptions()[e.Position].Item1;
                else
                    mPaymentCampaign.MaxInstallmentCount = e.Position + 1;
            }
        }

        /// <summary>
        /// Only the installments button selects INSTALLMENT and shows the installment section. Any
        /// other checked id falls to DETACHED and hides it.
        /// </summary>
        private void OnRadioGroupCheckedChanged(object sender, CheckedChangeEventArgs e)
        {
            if (e.CheckedId == Resource.Id.charge_type_installments_rbutton)
            {
                mPaymentCampaign.ChargeTypeEnum = ChargeTypeEnum.INSTALLMENT;
                ViewVisibilityUtils.SetVisible(mInstallmentOptionsLayout, true);
            }
            else
            {
                mPaymentCampaign.ChargeTypeEnum = ChargeTypeEnum.DETACHED;
                ViewVisibilityUtils.SetVisible(mInstallmentOptionsLayout, false);
            }
        }

        /// <summary>
        /// Without a fixed value the panel may always open. With a fixed value it needs a nonzero
        /// value: an empty value field gives false.
        /// </summary>
        private Boolean CanShowMoreOptions() => !mFixedValueRadioButton.Checked || (mFixedValueRadioButton.Checked && !mPaymentCampaign.ValueOrDefault.IsZero());

        private void MoreOptionsCheckedChanged(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // The handler is detached while Checked is set back to false. Otherwise that
            // assignment would re-enter this method and run the restore-and-collapse branch.
            if (e.IsChecked && !CanShowMoreOptions())
            {
                mMoreOptionsSwitch.CheckedChange -= MoreOptionsCheckedChanged;
                mMoreOptionsSwitch.Checked = false;
                mMoreOptionsSwitch.CheckedChange += MoreOptionsCheckedChanged;

                MaterialDialog dialog = MaterialDialogManager.Create(this, Resource.String.device_bug, Resource.String.enter_the_value_and_then_select_more_options);
                // The positive button moves focus to the value field, puts the cursor after the
                // existing text and opens the keyboard, so the user can enter the missing value.
                dialog.SetPositiveButton(Resource.String.all_right_thanks, (s, a) =>
                {
                    mValueText.RequestFocus();
                    mValueText.SetSelection(mValueText.Text.Length);
                    Keyboard.Show(View);

                    dialog.Dismiss();
                });

                return;
            }

            if (e.IsChecked)
                ExpandMoreOptionsLayout();
            else
            {
                // Defaults are restored before collapsing, so hidden options never keep values the
                // user can no longer see.
                RestoreMoreOptionsDefaultValues();
                CollapseMoreOptionsLayout();
            }
        }

        /// <summary>
        /// With both payment methods checked, or neither, the billing type is UNDEFINED. With
        /// exactly one checked, it is that method. The boleto days section is hidden only when
        /// credit card alone is chosen.
        /// </summary>
        private void OnCheckedChange(CheckBoxIcon sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (mBoletoCheckBox.Checked && mCreditCardCheckBox.Checked)
                mPaymentCampaign.BillingTypeEnum = BillingTypeEnum.UNDEFINED;
            else if (mBoletoCheckBox.Checked)
                mPaymentCampaign.BillingTypeEnum = BillingTypeEnum.BOLETO;
            else if (mCreditCardCheckBox.Checked)
                mPaymentCampaign.BillingTypeEnum = BillingTypeEnum.CREDIT_CARD;
            else
                mPaymentCampaign.BillingTypeEnum = BillingTypeEnum.UNDEFINED;

            if (mPaymentCampaign.BillingTypeEnum == BillingTypeEnum.UNDEFINED
                || mPaymentCampaign.BillingTypeEnum == BillingTypeEnum.BOLETO)
            {
                ViewVisibilityUtils.SetVisible(mBoletoPaymentAvaiableInRootLayout, true);
            }
            else
            {
                ViewVisibilityUtils.SetVisible(mBoletoPaymentAvaiableInRootLayout, false);
            }

            // No forced reset here, so the current installment count stays selected if the rebuilt
            // list still has that many entries.
            UpdateInstallmentValues(forceSpinnerReset: false);
        }

        private void OnTextChangedAction(object sender, Android.Text.TextChangedEventArgs e)
        {
            // One handler serves all three text fields. It branches on which field raised the
            // event.
            if (!(ObjectUtils.Cast<EditText>(sender) is EditText editText))
                return;

            if (editText == mValueText)
            {
                // The money mask is applied before Value is parsed. This handler is passed along
                // with the field.
                EditTextUtils.ApplyMoneyMask(editText, OnTextChangedAction);

                mPaymentCampaign.Value = editText.Text.ToDecimal();
                // A new value changes every installment amount, so the spinner is reset to one
                // installment.
                UpdateInstallmentValues(forceSpinnerReset: true);

                // A value below GetMinValue shows the error text, formatted with the minimum and
                // no cents, and colors the field with the warning color. A null Value never shows
                // the error.
                if (mPaymentCampaign.Value < mPaymentCampaign.GetMinValue() && mPaymentCampaign.Value != null)
                {
                    String errorMessage = String.Format(AndroidString.Get(Resource.String.cannot_create_new_campaign_with_value_lte_than_min), ValueFormat.FormatWithCurrencySymbol(mPaymentCampaign.GetMinValue(), showCents: false));

                    EditTextUtils.SetErrorMessage(editText, true);

                    editText.SetTextColor(ColorUtils.WARNING);
                    ViewVisibilityUtils.SetVisible(mValueErrorText, true);
                    mValueErrorText.Text = errorMessage;
                }
                else
                {
                    ViewVisibilityUtils.SetVisible(mValueErrorText, false);
                    EditTextUtils.SetErrorMessage(editText, false);
                    editText.SetTextColor(ColorUtils.BLACK_87);
                }
            }
            else if (editText == mNameText)
                mPaymentCampaign.Name = editText.Text;
            else if (editText == mDescriptionText)
                mPaymentCampaign.Description = editText.Text;
        }

        private void ExpandMoreOptionsLayout()
        {
            Keyboard.Hide(View);
            // The keyboard is hidden first. The panel animates from its current height to the
            // stored natural height, and the callback then sets WrapContent so later content
            // changes can resize it instead of keeping a fixed pixel height.
            AnimationUtils.SetHeight(mMoreOptionsRootLayout, mMoreOptionsLayoutHeight, ANIMATION_DURANTION, () => mMoreOptionsRootLayout.SetHeightInPx(ViewGroup.LayoutParams.WrapContent));
        }

        private void CollapseMoreOptionsLayout() => AnimationUtils.SetHeight(mMoreOptionsRootLayout, 0, ANIMATION_DURANTION);

        private void OnMoreOptionsLayoutGlobalChangeListener(Object sender, EventArgs e)
        {
            // Only the first pass with a nonzero height is recorded. Later passes return here,
            // although the listener stays subscribed. If the panel measured 0, the capture would
            // run again on the next pass.
            if (mMoreOptionsLayoutHeight != 0)
                return;

            mMoreOptionsLayoutHeight = mMoreOptionsRootLayout.Height;
            mMoreOptionsRootLayout.SetHeightInPx(0);
        }

        private void OnProceedButtonClickAction()
        {
            if (!ValidateFields())
                return;

            // The value is cleared when fixed value is not chosen, so a leftover parsed amount is
            // not sent on.
            if (!mFixedValueRadioButton.Checked)
                mPaymentCampaign.Value = null;

            // The temporary file ids go into the DTO, while the image paths are passed to the next
            // screen separately.
            mPaymentCampaign.TemporaryFileList = mImagesGridView.GetTemporaryListIds();

            CreateCampaignSummaryActivity.Start(this, mPaymentCampaign, mImagesGridView.GetImagesPaths());
        }

        /// <summary>
        /// Checks run in order and stop at the first failure. The value is checked only for
        /// fixed-value campaigns, against GetMinValue with the same message the live check uses.
        /// The name field comes next, and last the billing type, where UNDEFINED shows a toast and
        /// focuses the checkboxes' parent.
        /// </summary>
        private Boolean ValidateFields()
        {
            if (mFixedValueRadioButton.Checked && !EditTextUtils.ValidateField(mValueText, () => mPaymentCampaign.Value >= mPaymentCampaign.GetMinValue(), true, String.Format(GetString(Resource.String.cannot_create_new_campaign_with_value_lte_than_min), ValueFormat.FormatWithCurrencySymbol(mPaymentCampaign.GetMinValue(), showCents: false))))
                return false;

            if (!EditTextUtils.ValidateField(mNameText))
                return false;

            if (mPaymentCampaign.BillingTypeEnum == BillingTypeEnum.UNDEFINED)
            {
                CustomToast.Create(Resource.String.nenhum_tipo_de_pagamento_selecionado);

                ViewUtils.GetParentView(mBoletoCheckBox).RequestFocus();
                return false;
            }

            return true;
        }

        private void UpdateInstallmentValues(Boolean forceSpinnerReset)
        {
            // The list is rebuilt from the DTO every time, so it reflects the current value and
            // billing type.
            List<String> installmentCountAndValue = mPaymentCampaign.GetInstallmentOptionsAsStringFormatted();

            // The adapter is created on the first call and attached to the spinner. Later calls
            // only swap in the new list.
            if (ObjectUtils.IsNotNull(mInstallmentOptionsSpinnerAdapter))
                mInstallmentOptionsSpinnerAdapter.Swap(installmentCountAndValue);
            else
            {
                mInstallmentOptionsSpinnerAdapter = new SpinnerAdapterV2<String>(this, installmentCountAndValue);
                mInstallmentOptionsSpinnerAdapter.SetCustomDropdownItem(Resource.Layout.brick_spinner_item_selected);
                mInstallmentOptionsSpinnerAdapter.SetCustomViewHolder(Resource.Layout.brick_spinner_item_selected);

                mInstallmentOptionsSpinner.Adapter = mInstallmentOptionsSpinnerAdapter;
            }

            // The current count is kept only when no reset is forced, the count is above 1, and
            // the list is long enough. For example, a count of 4 with 6 options selects index 3,
            // but a count of 4 with 3 options falls back to index 0 and a count of 1.
            if (!forceSpinnerReset
                && mPaymentCampaign.MaxInstallmentCount != 1
                && installmentCountAndValue.Count >= mPaymentCampaign.MaxInstallmentCount)
            {
                mInstallmentOptionsSpinner.SetSelection(mPaymentCampaign.MaxInstallmentCount - 1);
            }
            else
            {
                mInstallmentOptionsSpinner.SetSelection(0);
                mPaymentCampaign.MaxInstallmentCount = 1;
            }
        }

        private void RestoreMoreOptionsDefaultValues()
        {
            // Both payment methods are checked again, and the boleto days spinner returns to its
            // first option.
            mBoletoCheckBox.Checked = true;
            mCreditCardCheckBox.Checked = true;
            mBoletoAvaiableDaysSpinner.SetSelection(0);

            // RadioGroup.Check raises CheckedChange, so OnRadioGroupCheckedChanged also sets
            // DETACHED and hides the installment section.
            mChargeTypeRadioGroup.Check(Resource.Id.charge_type_detached_rbutton);
            mInstallmentOptionsSpinner.SetSelection(0);
        }

        /// <summary>
        /// Sends the toolbar home button through OnBackPressed, so both paths share the rule of
        /// clearing an image selection before leaving.
        /// </summary>
        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            OnBackPressed();
        }

        public override void OnBackPressed()
        {
            // A back press with images selected only clears the selection and stays on the screen.
            if (mImagesGridView.HasImageSelected())
            {
                mImagesGridView.ClearSelected();
                return;
            }

            // The exit animation is set after Finish and matches how the screen was opened:
            // bottomup and bottomdown when opened from the bottom, fadeout otherwise.
            Finish();
            if (Intent.GetBooleanExtra(OPEN_FROM_BOTTOM_PARAM, false))
                OverridePendingTransition(Resource.Animation.bottomup, Resource.Animation.bottomdown);
            else
                OverridePendingTransition(Resource.Animation.fadeout, Resource.Animation.fadeout);
        }

        /// <summary>
        /// Stores openFromBottom under OPEN_FROM_BOTTOM_PARAM, the key that OnCreate and
        /// OnBackPressed read to choose their transitions.
        /// </summary>
        public static void Start(Activity activity, Boolean openFromBottom)
        {
            Intent intent = new(activity, typeof(CreateCampaignActivity));
            intent.PutExtras(BundleUtils.Create(OPEN_FROM_BOTTOM_PARAM, openFromBottom));
            activity.StartActivity(intent);
        }
    }
}
