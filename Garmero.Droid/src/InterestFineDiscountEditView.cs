/*
 * Edits fine, interest and discount values, with a percentage-or-fixed spinner for fine and
 * discount, and tracks them in two maps. The setters or SetInterestConfigModel load a baseline
 * into mOldMap and seed mSaveMap. From then on, ValueText_TextChanged re-masks each text edit and
 * writes it into mSaveMap. A spinner change re-masks its field, which runs that handler again and
 * stores the new type. HasChanges compares the maps, GetMap and ValidateFields pass mSaveMap on,
 * and OnDueDateSelected turns the discount on or off by due date.
 */
using Android.Content;
using Android.Util;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Text;
using Garmero.Core;
using Garmero.Core.Models;
using Garmero.Core.Models.AccountConfiguration.Information.BankSlip;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    public class InterestFineDiscountEditView : FrameLayout
    {
        private EditText mFineValueText;
        private EditText mInterestValueText;
        private EditText mDiscountValueText;
        private TextView mDiscountNotAvaiableText;
        
        private Spinner mSpinnerInterest;
        private Spinner mSpinnerFine;
        private Spinner mSpinnerDiscount;

        /// <summary>
        /// Shared by the fine and discount spinners, so a position means the same PERCENTAGE or
        /// FIXED choice for both, and the handlers index it with either spinner's position.
        /// </summary>
        private SpinnerAdapterV2<string> mSpinnerAdapter;

        /// <summary>
        /// Baseline as loaded by the setters; mSaveMap holds the edited values under the same keys:
        /// fine, fineType, discount, discountType and interest.
        /// </summary>
        private Map mOldMap;
        private Map mSaveMap;

        private PaymentInterestModel mPaymentInterestModel;
        private PaymentFineModel mPaymentFineModel;
        private PaymentDiscountModel mPaymentDiscountModel;
        private InterestConfigModel mInterestConfigModel;
        
        /// <summary>
        /// Raised after every handled text change, once the masked value has been stored.
        /// </summary>
        public Action OnValueChanged { get; set; }
        
        public bool HasChanges
        {
            get
            {
                // Returns the result of comparing the edited map with the baseline; if the
                // comparison throws, false is reported instead.
                try {
                    return mSaveMap.Compare(mOldMap);
                }
                catch
                {
                    return false;
                }
            }
        }

        public InterestFineDiscountEditView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Inflate(context, Resource.Layout.interest_fine_discount_view, this);

            mOldMap = new Map();
            mSaveMap = new Map();

            mFineValueText = FindViewById<EditText>(Resource.Id.fine_value_text);
            mInterestValueText = FindViewById<EditText>(Resource.Id.interest_value_text);
            mDiscountValueText = FindViewById<EditText>(Resource.Id.discount_value_text);

            mFineValueText.TextChanged += ValueText_TextChanged;
            mInterestValueText.TextChanged += ValueText_TextChanged;
            mDiscountValueText.TextChanged += ValueText_TextChanged;

            mDiscountNotAvaiableText = FindViewById<TextView>(Resource.Id.discount_not_avaiable_text);

            mSpinnerInterest = FindViewById<Spinner>(Resource.Id.spinner_interest);
            mSpinnerDiscount = FindViewById<Spinner>(Resource.Id.spinner_discount);
            mSpinnerFine = FindViewById<Spinner>(Resource.Id.spinner_fine);

            mSpinnerAdapter = new SpinnerAdapterV2<string>(Context, new List<string> { "PERCENTAGE", "FIXED" }) {
                CustomTextStyle = Resource.Style.GarmeroTextviewStyle_TertiaryColor_14sp
            };
            mSpinnerAdapter.SetCustomDropdownItem(Resource.Layout.spinner_dropdown_item);

            // The interest spinner offers only PERCENTAGE and is not wired to OnSpinnerSelected,
            // so interest is always treated as a percentage.
            var spinnerInterestAdapter = new SpinnerAdapterV2<string>(Context, new List<string>() { "PERCENTAGE" }) {
                CustomTextStyle = Resource.Style.GarmeroTextviewStyle_TertiaryColor_14sp
            };

            spinnerInterestAdapter.SetCustomDropdownItem(Resource.Layout.spinner_dropdown_item);

            mSpinnerInterest.Adapter = spinnerInterestAdapter;
            mSpinnerDiscount.Adapter = mSpinnerAdapter;
            mSpinnerFine.Adapter = mSpinnerAdapter;

            mSpinnerDiscount.ItemSelected += OnSpinnerSelected;
            mSpinnerFine.ItemSelected += OnSpinnerSelected;

            var typedArray = context.ObtainStyledAttributes(attrs, Resource.Styleable.InterestFineView);

            // Defaults to false, which hides the fine and discount field layouts unless the XML
            // attribute turns them on.
            bool showInterestAndDiscount = typedArray.GetBoolean(Resource.Styleable.InterestFineView_showInterestAndDiscount, false);

            var fineFieldLayout = FindViewById<LinearLayout>(Resource.Id.fine_field_layout);
            var discountFieldLayout = FindViewById<LinearLayout>(Resource.Id.discount_field_layout);

            ViewVisibilityUtils.SetVisible(fineFieldLayout, showInterestAndDiscount);
            ViewVisibilityUtils.SetVisible(discountFieldLayout, showInterestAndDiscount);
        }

        void ValueText_TextChanged(object sender, TextChangedEventArgs e)
        {
            var editText = sender.Cast<EditText>();
            // Assigning Text below raises TextChanged again and would re-enter this handler;
            // detaching first prevents that loop, and the handler is reattached at the end.
            editText.TextChanged -= ValueText_TextChanged;

            // A disabled field is neither masked nor stored, so a discount locked by
            // OnDueDateSelected keeps whatever mSaveMap already has.
            if (editText == mDiscountValueText && mDiscountValueText.Enabled)
            {
                // The type is read from the spinner's current position in the shared adapter, so
                // changing the spinner changes how the next edit is masked.
                var selectedType = EnumUtils.GetEnum<Core.TypeEnum>(mSpinnerAdapter[mSpinnerDiscount.SelectedItemPosition]);
                
                if (selectedType == TypeEnum.PERCENTAGE)
                {
                    editText.Text = PercentageMask.Apply(editText.Text);
                    // The caret goes one character before the end of the masked percentage text;
                    // for the currency text it goes to the very end.
                    editText.SetSelection(editText.Text.Length - 1);
                }
                else if (selectedType == TypeEnum.FIXED)
                {
                    editText.Text = CurrencyMask.Apply(editText.Text);
                    editText.SetSelection(editText.Text.Length);
                }

                // The saved value is parsed from the masked text and stored with the type name as
                // a string.
                mSaveMap.SetValue("discount", mDiscountValueText.Text.ToDecimal());
                mSaveMap.SetValue("discountType", selectedType.ToString());
            }

            if (editText == mFineValueText && mFineValueText.Enabled)
            {
                var selectedType = EnumUtils.GetEnum<Core.TypeEnum>(mSpinnerAdapter[mSpinnerFine.SelectedItemPosition]);
                
                if (selectedType == TypeEnum.PERCENTAGE)
                {
                    editText.Text = PercentageMask.Apply(editText.Text);
                    editText.SetSelection(editText.Text.Length - 1);
                }
                else if (selectedType == TypeEnum.FIXED)
                {
                    editText.Text = CurrencyMask.Apply(editText.Text);
                    editText.SetSelection(editText.Text.Length);
                }

                mSaveMap.SetValue("fine", mFineValueText.Text.ToDecimal());
                mSaveMap.SetValue("fineType", selectedType.ToString());
            }

            // Interest has no type choice, so it is always masked as a percentage.
            if (editText == mInterestValueText && mInterestValueText.Enabled)
            {
                editText.Text = PercentageMask.Apply(editText.Text);
                mSaveMap.SetValue("interest", mInterestValueText.Text.ToDecimal());
                editText.SetSelection(editText.Text.Length - 1);
            }

            OnValueChanged?.Invoke();
            editText.TextChanged += ValueText_TextChanged;
        }

        private void OnSpinnerSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            var selectedType = EnumUtils.GetEnum<Core.TypeEnum>(mSpinnerAdapter[e.Position]);

            if (sender == mSpinnerFine)
            {
                if (selectedType == TypeEnum.FIXED)
                {
                    // Rewriting Text runs ValueText_TextChanged for this field, which masks it
                    // again and stores the value with the newly selected type.
                    mFineValueText.Text = CurrencyMask.Apply(mFineValueText.Text, false);
                }
                else
                {
                    mFineValueText.Text = PercentageMask.Apply(mFineValueText.Text);
                }
            }

            if (sender == mSpinnerDiscount)
            {
                if (selectedType == TypeEnum.FIXED)
                {
                    mDiscountValueText.Text = CurrencyMask.Apply(mDiscountValueText.Text, false);
                }
                else
                {
                    mDiscountValueText.Text = PercentageMask.Apply(mDiscountValueText.Text);
                }
            }
        }

        public void SetInterestConfigModel(InterestConfigModel interestConfigModel)
        {
            mInterestConfigModel = interestConfigModel;

            // Both maps start empty so keys from an earlier model do not linger.
            mSaveMap.Clear();
            mOldMap.Clear();
            
            // A disabled discount shows zero instead of the configured discount.
            if (mDiscountValueText.Enabled)
            {
                mDiscountValueText.Text = ValueFormat.FormatPercentage(interestConfigModel.Discount);
            }
            else
            {
                mDiscountValueText.Text = ValueFormat.FormatPercentage(0);
            }

            // The fine is first shown in percentage format; selecting its spinner below lets
            // OnSpinnerSelected re-mask it when the type is FIXED.
            mFineValueText.Text = ValueFormat.FormatPercentage(interestConfigModel.Fine);

            mSpinnerDiscount.SetSelection(mSpinnerAdapter.IndexOf(interestConfigModel.DiscountType));
            mSpinnerFine.SetSelection(mSpinnerAdapter.IndexOf(interestConfigModel.FineType));
            mInterestValueText.Text = ValueFormat.FormatPercentage(interestConfigModel.Interest);

            // The baseline is written only after the texts were set. Those assignments already ran
            // ValueText_TextChanged, which wrote into mSaveMap before it is seeded from the
            // baseline here.
            mOldMap.Add("fine", interestConfigModel.Fine);
            mOldMap.Add("fineType", interestConfigModel.FineType);
            mOldMap.Add("discount", interestConfigModel.Discount);
            mOldMap.Add("discountType", interestConfigModel.DiscountType);
            mOldMap.Add("interest", interestConfigModel.Interest);

            mSaveMap.Add(mOldMap);

            // A disabled discount is saved as zero while the baseline keeps the configured value,
            // so the two maps can differ right after loading.
            if (!mDiscountValueText.Enabled)
            {
                mSaveMap.SetValue("discount", 0m);
            }
        }
        
        public void SetInterestModel(PaymentInterestModel paymentInterestModel)
        {
            // A null model is replaced by its default, and its value becomes both baseline and
            // saved value; unlike SetInterestConfigModel, the maps are not cleared first.
            mPaymentInterestModel = paymentInterestModel ?? PaymentInterestModel.CreateDefault();
            mInterestValueText.Text = ValueFormat.FormatPercentage(mPaymentInterestModel.Value);
            
            mOldMap.Add("interest", mPaymentInterestModel.Value);
            mSaveMap.Add("interest", mPaymentInterestModel.Value);
        }

        public void SetFineModel(PaymentFineModel paymentFineModel)
        {
            mPaymentFineModel = paymentFineModel ?? PaymentFineModel.CreateDefault();
            mFineValueText.Text = ValueFormat.FormatPercentage(mPaymentFineModel.Value);

            // Selecting the stored type raises OnSpinnerSelected, which masks the fine text to
            // match that type.
            mSpinnerFine.SetSelection(mSpinnerAdapter.IndexOf(mPaymentFineModel.Type));

            mOldMap.Add("fine", mPaymentFineModel.Value);
            mOldMap.Add("fineType", mPaymentFineModel.Type);

            mSaveMap.Add("fine", mPaymentFineModel.Value);
            mSaveMap.Add("fineType", mPaymentFineModel.Type);
        }

        public void SetDiscountModel(PaymentDiscountModel paymentDiscountModel)
        {
            mPaymentDiscountModel = paymentDiscountModel ?? PaymentDiscountModel.CreateDefault();
            mDiscountValueText.Text = ValueFormat.FormatPercentage(mPaymentDiscountModel.Value);

            // As with the fine, selecting the type lets OnSpinnerSelected re-mask the discount
            // text.
            mSpinnerDiscount.SetSelection(mSpinnerAdapter.IndexOf(mPaymentDiscountModel.Type));

            mOldMap.Add("discount", mPaymentDiscountModel.Value);
            mOldMap.Add("discountType", mPaymentDiscountModel.Type);

            mSaveMap.Add("discount", mPaymentDiscountModel.Value);
            mSaveMap.Add("discountType", mPaymentDiscountModel.Type);
        }

        public bool ValidateFields(decimal paymentValue, BillingTypeEnum billingType)
        {
            // Validation runs on GetMap, so value keys without a loaded model are dropped first;
            // on failure the returned message is shown as a toast.
            if (!InterestFineDiscountValidation.Validate(GetMap(), paymentValue, billingType, out var message))
            {
                CustomToast.Create(message);
                return false;
            }

            return true;
        }

        public Map GetMap()
        {
            // A value key is removed only when neither its own model nor a config model was
            // loaded. The type keys stay. The removal changes mSaveMap itself, so GetMapValue
            // stops finding that key afterwards.
            if (mPaymentInterestModel == null && mInterestConfigModel == null)
            {
                mSaveMap.Remove("interest");
            }

            if (mPaymentFineModel == null && mInterestConfigModel == null)
            {
                mSaveMap.Remove("fine");
            }

            if (mPaymentDiscountModel == null && mInterestConfigModel == null)
            {
                mSaveMap.Remove("discount");
            }

            return mSaveMap;
        }

        public object GetMapValue(string parameter)
        {
            return mSaveMap.GetValue(parameter);
        }

        public void SetFieldsEnabled(bool enabled)
        {
            // The interest spinner is left unchanged; it has a single option.
            mFineValueText.Enabled = enabled;
            mInterestValueText.Enabled = enabled;
            mDiscountValueText.Enabled = enabled;
            mSpinnerFine.Enabled = enabled;
            mSpinnerDiscount.Enabled = enabled;
        }

        public void OnDueDateSelected(DateTime selectedDate)
        {
            // Only a date strictly after DateFormat.GetDateTime allows a discount; an equal date
            // counts as invalid.
            bool isValidDueDate = selectedDate > DateFormat.GetDateTime();
            
            if (!isValidDueDate && mDiscountValueText.Enabled)
            {
                // Set while the field is still enabled, so ValueText_TextChanged masks and stores
                // this zero before the field is disabled below; disabling first would skip that.
                mDiscountValueText.Text = "0";
            }
            
            mDiscountValueText.Enabled = isValidDueDate;
            mSpinnerDiscount.Enabled = isValidDueDate;

            ViewVisibilityUtils.SetVisible(mDiscountNotAvaiableText, !isValidDueDate);
            
            // When the discount becomes allowed again, its digits are exactly 000 and the saved
            // type still matches the configured one, the configured discount is restored. The text
            // change then stores it in mSaveMap.
            if (isValidDueDate && mInterestConfigModel != null && mDiscountValueText.Text.RemoveAllExceptNumbers() == "000" && mSaveMap.GetValue("discountType")?.Cast<string>() == mInterestConfigModel.DiscountType)
            {
                mDiscountValueText.Text = ValueFormat.FormatPercentage(mInterestConfigModel.Discount);
            }
        }
    }
}
