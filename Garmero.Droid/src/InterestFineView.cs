/*
 * Edits the interest, fine and discount settings of a charge, with spinners that switch the fine
 * and discount between a percentage and a fixed amount. A configuration model or the separate
 * payment models seed the fields and fill two maps: oldMap with the loaded values and saveMap with
 * the values being edited. The text-change handler reformats each field with a mask and writes the
 * parsed decimal and its type into saveMap. GetMap and ValidateFields read saveMap.
 * OnDueDateSelected enables or disables the discount field depending on the chosen date.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Core.Models.AccountConfiguration.Information.BankSlip;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    public class InterestFineView : FrameLayout
    {
        private GarmeroEditText fineValueText;
        private GarmeroEditText interestValueText;
        private GarmeroEditText interestTitleText;
        private GarmeroEditText discountValueText;
        private TextView discountNotAvaiableText;

        private Spinner spinnerFine;
        private Spinner spinnerDiscount;

        /// <summary>
        /// A single adapter backs both spinners, so a given position means the same label in each.
        /// The labels are "PERCENTAGE" and "FIXED_VALUE".
        /// </summary>
        private SpinnerAdapterV2<string> spinnerAdapter;

        /// <summary>
        /// Holds the values as loaded, with types in model form ("FIXED" rather than
        /// "FIXED_VALUE").
        /// </summary>
        private Map oldMap;

        /// <summary>
        /// Starts as a copy of oldMap and is then updated by edits. GetMap returns this instance
        /// itself, not a copy.
        /// </summary>
        private Map saveMap;

        public Action OnValueChanged { get; set; }

        /// <summary>
        /// Returns whatever Map.Compare reports for saveMap against oldMap, and false if that
        /// comparison throws.
        /// </summary>
        public bool HasChanges
        {
            get
            {
                try
                {
                    return saveMap.Compare(oldMap);
                }
                catch
                {
                    return false;
                }
            }
        }

        private PaymentInterestModel paymentInterestModel;
        private PaymentFineModel paymentFineModel;
        private PaymentDiscountModel paymentDiscountModel;
        private InterestConfigModel interestConfigModel;

        public InterestFineView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            var view = Inflate(context, Resource.Layout.view_interest_fine, this);

            oldMap = new Map();
            saveMap = new Map();

            // Only the three value fields are wired to OnTextChangedAction. The interest title
            // field is looked up without a handler.
            fineValueText = ViewFinderUtils.FindViewById(view, Resource.Id.fineValueText, OnTextChangedAction);
            interestValueText = ViewFinderUtils.FindViewById(view, Resource.Id.interestValueText, OnTextChangedAction);
            interestTitleText = view.FindViewById<GarmeroEditText>(Resource.Id.interestTitleText);
            discountValueText = ViewFinderUtils.FindViewById(view, Resource.Id.discountValueText, OnTextChangedAction);
            discountNotAvaiableText = view.FindViewById<TextView>(Resource.Id.discountNotAvaiableText);
            spinnerDiscount = view.FindViewById<Spinner>(Resource.Id.spinnerDiscount);
            spinnerFine = view.FindViewById<Spinner>(Resource.Id.spinnerFine);

            var interestFineTypes = new List<string>
            {
                "PERCENTAGE", "FIXED_VALUE"
            };

            spinnerAdapter = new SpinnerAdapterV2<string>(Context, interestFineTypes, true);
            spinnerDiscount.Adapter = spinnerAdapter;
            spinnerFine.Adapter = spinnerAdapter;

            spinnerDiscount.ItemSelected += OnSpinnerSelected;
            spinnerFine.ItemSelected += OnSpinnerSelected;

            // Reads index 0 of the InterestFineView styleable as a boolean. When the attribute is
            // absent it defaults to false, which hides the fine and discount rows.
            bool isChargesDialog = context.ObtainStyledAttributes(attrs, Resource.Styleable.InterestFineView).GetBoolean(0, false);

            var linearLayoutDiscountField = view.FindViewById<LinearLayout>(Resource.Id.linearLayoutDiscountField);
            var linearLayoutFineField = view.FindViewById<LinearLayout>(Resource.Id.linearLayoutFineField);

            linearLayoutFineField.SetVisible(isChargesDialog);
            linearLayoutDiscountField.SetVisible(isChargesDialog);
        }

        private void OnSpinnerSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // The label "FIXED_VALUE" is mapped to "FIXED" before the enum lookup, and
            // "PERCENTAGE" is passed through unchanged.
            var interestFineType = EnumUtils.GetEnum<TypeEnum>(spinnerAdapter[e.Position].ToString().Equals("FIXED_VALUE") ? "FIXED" : spinnerAdapter[e.Position]);

            // Switching a spinner's type re-masks only the text of its own field, as currency for
            // FIXED and as a percentage otherwise.
            if (sender == spinnerFine)
            {
                if (interestFineType == TypeEnum.FIXED)
                {
                    fineValueText.Text = CurrencyMask.Apply(fineValueText.Text, false);
                }
                else
                {

                    fineValueText.Text = PercentageMask.Apply(fineValueText.Text);
                }
            }

            if (sender == spinnerDiscount)
            {
                if (interestFineType == TypeEnum.FIXED)
                {
                    discountValueText.Text = CurrencyMask.Apply(discountValueText.Text, false);
                }
                else
                {

                    discountValueText.Text = PercentageMask.Apply(discountValueText.Text);
                }
            }
        }

        /// <summary>
        /// A disabled field is formatted by none of the branches below and leaves saveMap
        /// unchanged, yet OnValueChanged still fires.
        /// </summary>
        private void OnTextChangedAction(GarmeroEditText editText)
        {
            editText.AutoSelection = false;
            editText.OnTextChangedAction = null;

            if (editText == discountValueText && discountValueText.Enabled)
            {
                string typeSelected = spinnerAdapter[spinnerDiscount.SelectedItemPosition].ToString();

                if (typeSelected == "PERCENTAGE")
                {
                    editText.Text = PercentageMask.Apply(editText.Text);
                    editText.SetSelection(editText.Text.Length - 1);
                }
                else if (typeSelected == "FIXED_VALUE")
                {
                    editText.Text = CurrencyMask.Apply(editText.Text, false);
                    // The spinner label "FIXED_VALUE" is stored as "FIXED" so the saved type
                    // matches the model form in oldMap. A label matching neither branch would be
                    // stored as it is.
                    typeSelected = "FIXED";
                    editText.SetSelection(editText.Text.Length);
                }

                // The value saved is the masked text parsed back into a decimal, so it follows
                // whatever the mask produced.
                saveMap.SetValue("discount", DecimalUtils.ToDecimal(discountValueText.Text));
                saveMap.SetValue("discountType", typeSelected);
            }

            if (editText == fineValueText && fineValueText.Enabled)
            {
                string typeSelected = spinnerAdapter[spinnerFine.SelectedItemPosition].ToString();

                if (typeSelected == "PERCENTAGE")
                {
                    editText.Text = PercentageMask.Apply(editText.Text);
                    editText.SetSelection(editText.Text.Length - 1);
                }
                else if (typeSelected == "FIXED_VALUE")
                {
                    editText.Text = CurrencyMask.Apply(editText.Text, false);
                    typeSelected = "FIXED";
                    editText.SetSelection(editText.Text.Length);
                }

                saveMap.SetValue("fine", DecimalUtils.ToDecimal(fineValueText.Text));
                saveMap.SetValue("fineType", typeSelected);
            }

            if (editText == interestValueText && interestValueText.Enabled)
            {
                editText.Text = PercentageMask.Apply(editText.Text);
                saveMap.SetValue("interest", DecimalUtils.ToDecimal(interestValueText.Text));
                editText.SetSelection(editText.Text.Length - 1);
            }

            OnValueChanged?.Invoke();
            editText.OnTextChangedAction = OnTextChangedAction;
        }

        /// <summary>
        /// Clears both maps before loading, so values from earlier Set*Model calls are discarded.
        /// </summary>
        public void SetInterestConfigModel(InterestConfigModel interestConfigModel)
        {
            this.interestConfigModel = interestConfigModel;
            saveMap.Clear();
            oldMap.Clear();
            // Model types use "FIXED", while the spinner labels use "FIXED_VALUE", so the type is
            // converted before it is looked up in the adapter.
            var fineType = interestConfigModel.FineType == "FIXED" ? "FIXED_VALUE" : interestConfigModel.FineType;
            var discountType = interestConfigModel.DiscountType == "FIXED" ? "FIXED_VALUE" : interestConfigModel.DiscountType;
            // When the discount field is disabled, the field shows zero, and saveMap records
            // zero while oldMap keeps the configured discount.
            if (discountValueText.Enabled)
            {
                discountValueText.Text = ValueFormat.FormatPercentage(interestConfigModel.Discount);
            }
            else
            {
                discountValueText.Text = ValueFormat.FormatPercentage(0m);
            }

            // The fine text is formatted as a percentage whatever its type. When a spinner reports
            // FIXED, OnSpinnerSelected re-masks the text as currency.
            fineValueText.Text = ValueFormat.FormatPercentage(interestConfigModel.Fine);
            spinnerDiscount.SetSelection(spinnerAdapter.IndexOf(discountType));
            spinnerFine.SetSelection(spinnerAdapter.IndexOf(fineType));
            interestValueText.Text = ValueFormat.FormatPercentage(interestConfigModel.Interest);

            // All five keys are stored, with types in model form.
            oldMap.Add("fine", interestConfigModel.Fine);
            oldMap.Add("fineType", interestConfigModel.FineType);
            oldMap.Add("discount", interestConfigModel.Discount);
            oldMap.Add("discountType", interestConfigModel.DiscountType);
            oldMap.Add("interest", interestConfigModel.Interest);

            // saveMap receives the same entries as oldMap, so the two maps start out matching.
            saveMap.Add(oldMap);

            if (!discountValueText.Enabled)
            {
                saveMap.SetValue("discount", 0m);
            }
        }

        public void SetInterestModel(PaymentInterestModel paymentInterestModel)
        {
            // Unlike SetInterestConfigModel, this and the next two setters add to the maps without
            // clearing them.
            this.paymentInterestModel = paymentInterestModel;

            if (paymentInterestModel != null)
            {
                interestValueText.Text = ValueFormat.FormatPercentage(paymentInterestModel.Value);
                oldMap.Add("interest", paymentInterestModel.Value);
                saveMap.Add("interest", paymentInterestModel.Value);
            }
            else
            {
                // A null model disables the interest inputs. If no config model is set either,
                // GetMap also drops the "interest" key.
                interestTitleText.SetDisabledWithAlpha();
                interestValueText.SetDisabledWithAlpha();
            }
        }

        public void SetFineModel(PaymentFineModel paymentFineModel)
        {
            this.paymentFineModel = paymentFineModel;

            if (paymentFineModel != null)
            {
                // The type is converted to the spinner label for SetSelection, but the maps keep
                // the model form.
                var fineType = paymentFineModel.Type == "FIXED" ? "FIXED_VALUE" : paymentFineModel.Type;
                fineValueText.Text = ValueFormat.FormatPercentage(paymentFineModel.Value);
                spinnerFine.SetSelection(spinnerAdapter.IndexOf(fineType));

                oldMap.Add("fine", paymentFineModel.Value);
                oldMap.Add("fineType", paymentFineModel.Type);

                saveMap.Add("fine", paymentFineModel.Value);
                saveMap.Add("fineType", paymentFineModel.Type);
            }
            else
            {
                fineValueText.SetDisabledWithAlpha();
                spinnerFine.SetDisabledWithAlpha();
            }
        }

        public void SetDiscountModel(PaymentDiscountModel paymentDiscountModel)
        {
            this.paymentDiscountModel = paymentDiscountModel;

            if (paymentDiscountModel != null)
            {
                var discountType = paymentDiscountModel.Type == "FIXED" ? "FIXED_VALUE" : paymentDiscountModel.Type;
                discountValueText.Text = ValueFormat.FormatPercentage(paymentDiscountModel.Value);
                spinnerDiscount.SetSelection(spinnerAdapter.IndexOf(discountType));

                oldMap.Add("discount", paymentDiscountModel.Value);
                oldMap.Add("discountType", paymentDiscountModel.Type);

                saveMap.Add("discount", paymentDiscountModel.Value);
                saveMap.Add("discountType", paymentDiscountModel.Type);
            }
            else
            {
                discountValueText.SetDisabledWithAlpha();
                spinnerDiscount.SetDisabledWithAlpha();
            }
        }

        /// <summary>
        /// Validates the map from GetMap, so the keys that GetMap removes are missing from the
        /// check. On failure it shows the validator's message as a toast.
        /// </summary>
        public bool ValidateFields(decimal paymentValue, BillingTypeEnum billingType)
        {
            if (!InterestFineDiscountValidation.Validate(GetMap(), paymentValue, billingType, out var message))
            {
                CustomToast.Create(message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Removes a value key only when neither its payment model nor a config model was set. The
        /// "fineType" and "discountType" keys are never removed, and the removal changes saveMap
        /// itself.
        /// </summary>
        public Map GetMap()
        {
            if (paymentInterestModel == null && interestConfigModel == null)
            {
                saveMap.Remove("interest");
            }

            if (paymentFineModel == null && interestConfigModel == null)
            {
                saveMap.Remove("fine");
            }

            if (paymentDiscountModel == null && interestConfigModel == null)
            {
                saveMap.Remove("discount");
            }

            return saveMap;
        }

        public object GetMapValue(string parameter)
        {
            return saveMap.GetValue(parameter);
        }

        /// <summary>
        /// The interest title field is not affected, only the three value fields and both spinners.
        /// </summary>
        public void SetFieldsEnabled(bool enabled)
        {
            fineValueText.Enabled = enabled;
            interestValueText.Enabled = enabled;
            discountValueText.Enabled = enabled;
            spinnerFine.Enabled = enabled;
            spinnerDiscount.Enabled = enabled;
        }

        public void OnDueDateSelected(DateTime selectedDate)
        {
            try
            {
                // The discount is available only when the chosen date is strictly later than the
                // value from DateFormat.GetDateTime().
                var isDiscountAvaiable = selectedDate > DateFormat.GetDateTime();

                if (!isDiscountAvaiable && discountValueText.Enabled)
                {
                    discountValueText.Text = "0";
                }

                discountValueText.Enabled = isDiscountAvaiable;
                spinnerDiscount.Enabled = isDiscountAvaiable;
                discountNotAvaiableText.SetVisible(!isDiscountAvaiable);

                // When the discount becomes available again and the digits in its text are exactly
                // "000", the configured discount is restored.
                if (interestConfigModel.IsNotNull() && isDiscountAvaiable && discountValueText.Text.RemoveAllExceptNumbers() == "000")
                {
                    // The configured value is restored only if the saved discount type still
                    // equals the configured type, so a discount whose type was switched is left at
                    // zero.
                    if (saveMap.GetValue("discountType")?.Cast<string>() == interestConfigModel.DiscountType)
                    {
                        discountValueText.Text = ValueFormat.FormatPercentage(interestConfigModel.Discount);
                    }
                }
            }
            catch (Exception exception)
            {
                // Exceptions are reported to MobileAlertManager with the values involved and are
                // not rethrown.
                MobileAlertManager.Alert(exception, "InterestFineView.OnDueDateSelected()", MobileAlertManager.ValidateParameters(
                    selectedDate,
                    discountValueText,
                    spinnerDiscount,
                    discountNotAvaiableText,
                    saveMap,
                    interestConfigModel));
            }
        }
    }
}
