/*
 * A tappable filter row that shows a title and the current value, and keeps the options for one
 * query parameter. Each added option is stored twice: the live instance, plus a copy at the same
 * index in originalOptions. The first option added becomes the default, and its value becomes both
 * originalValue and lastValue. A tap opens FilterOptionsActivity when there are several options,
 * or sends the only option straight to the callback. SetOptionSelected updates the text, and uses
 * the primary colour whenever the value differs from the default. HasChangedValue and ApplyValue
 * track whether the selection has moved since the last apply.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;
using Android.Views;
using Garmero.Core;
using Garmero.Droid;
using AndroidX.AppCompat.Widget;
using Object = Java.Lang.Object;
using Android.Runtime;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    public class FilterItem : FrameLayout
    {
        public string Parameter { get; set; }
        public FilterOption SelectedOption { get; set; }

        private readonly bool isSwitch;
        private readonly bool isDate;

        /// <summary>
        /// Live options, in insertion order; ResetOriginal pairs them by index with
        /// originalOptions.
        /// </summary>
        private List<FilterOption> options;
        private List<FilterOption> originalOptions;

        private readonly TextView valueText;
        private OnFilterOptionSelected onFilterOptionSelected;
        private readonly SwitchCompat switchValue;
        private readonly FrameLayout spinnerLayout;
        private readonly ImageView spinnerIcon;
        /// <summary>
        /// Value of the first option added; IsOriginalValue compares against it to decide the row's
        /// colour.
        /// </summary>
        private object originalValue;
        /// <summary>
        /// Value as of the last ApplyValue call, or of the first option added; HasChangedValue
        /// compares against it.
        /// </summary>
        private object lastValue;

        public static FilterItem Create(Context context, int title, OnFilterOptionSelected onFilterOptionSelected)
        {
            return new FilterItem(context, AndroidString.Get(title), false, false, null, onFilterOptionSelected);
        }

        public static FilterItem Create(Context context, int title, string parameter, OnFilterOptionSelected onFilterOptionSelected)
        {
            return new FilterItem(context, AndroidString.Get(title), false, false, parameter, onFilterOptionSelected);
        }

        public static FilterItem Create(Context context, string title, string parameter, OnFilterOptionSelected onFilterOptionSelected)
        {
            return new FilterItem(context, title, false, false, parameter, onFilterOptionSelected);
        }

        public static FilterItem Create(Context context, int title, string parameter)
        {
            return new FilterItem(context, AndroidString.Get(title), true, false, parameter, null);
        }

        public static FilterItem Create(Context context, string title, string parameter)
        {
            return new FilterItem(context, title, true, false, parameter, null);
        }

        /// <summary>
        /// Visibility that ResetOriginal restores; only SetStartVisible changes it.
        /// </summary>
        private bool startVisible = true;

        public FilterItem(Context context, string title, bool isSwitch, bool isDate, string parameter,
            OnFilterOptionSelected onFilterOptionSelected) : base(context)
        {
            Inflate(context, Resource.Layout.item_filter, this);
            Parameter = parameter;
            this.isSwitch = isSwitch;
            this.isDate = isDate;
            this.onFilterOptionSelected = onFilterOptionSelected;

            options = new List<FilterOption>();
            originalOptions = new List<FilterOption>();

            var titleText = FindViewById<TextView>(Resource.Id.titleText);
            var arrow = FindViewById<FrameLayout>(Resource.Id.arrow);
            spinnerLayout = FindViewById<FrameLayout>(Resource.Id.spinnerLayout);

            switchValue = FindViewById<SwitchCompat>(Resource.Id.switchValue);
            valueText = FindViewById<TextView>(Resource.Id.valueText);
            spinnerIcon = FindViewById<ImageView>(Resource.Id.spinnerIcon);

            // In switch mode an unchecked option is registered first (options already exists by
            // this point), so false becomes the default value and is selected at once. The arrow
            // and the separate title are hidden because the switch shows the title itself.
            if (isSwitch)
            {
                FilterOption.Create(null, false, this, true);
                ViewVisibilityUtils.SetVisible(arrow, false);
                ViewVisibilityUtils.SetVisible(switchValue, true);
                ViewVisibilityUtils.SetVisible(titleText, false);

                switchValue.Text = title;

                // Each toggle builds a fresh check option holding only (parameter, IsChecked) and
                // selects it; that option is never added to options.
                switchValue.CheckedChange += (s, e) =>
                {
                    var option = new FilterOption(null, false, null, true);
                    option.SetValue(parameter, e.IsChecked);
                    SetOptionSelected(option);
                };
            }

            spinnerLayout.Click += async (s, e) =>
            {
                if (options.Count > 1)
                {
                    // Clicks are turned off while the activity starts, so a quick second tap
                    // cannot open it twice; ViewUtils.EnableClickableAfter turns them back on.
                    spinnerLayout.Clickable = false;
                    await StartOptionsActivity();
                    ViewUtils.EnableClickableAfter(spinnerLayout, 600);
                }
                else
                {
                    OnOptionSelected(options.First());
                }
            };

            titleText.Text = title;
        }

        public List<FilterOption> GetOptions()
        {
            return options;
        }

        /// <summary>
        /// Compares the lower-cased string forms, so an option holding true matches the argument
        /// "TRUE". Options whose value is null never match.
        /// </summary>
        public bool HasOption(object value)
        {
            return options.Any(option => option.GetValue()?.ToString().ToLower() == value.ToString().ToLower());
        }

        public FilterOption GetOption(object value)
        {
            // Single throws when no option matches, or when more than one option has the same
            // string form.
            return options.Single(option => option.GetValue()?.ToString().ToLower() == value.ToString().ToLower());
        }

        public async Task StartOptionsActivity()
        {
            var optionsActivity = await ActivityUtils.StartActivity<FilterOptionsActivity>();
            // The options are handed over only after the activity has started, because
            // SetUpAdapter adds rows to views that exist only once it has been created.
            optionsActivity.SetUpAdapter(this);
        }

        public void OnOptionSelected(FilterOption option)
        {
            onFilterOptionSelected?.OnOptionSelected(option);
        }

        public void SetOptionSelected(FilterOption option)
        {
            SelectedOption = option;
            valueText.Text = option.Name;

            if (option.IsCheck)
            {
                // Check options must hold a bool as their first value, or this cast throws.
                // Setting Checked to its current state does not raise CheckedChange again.
                switchValue.Checked = (bool)option.GetValue();
            }

            // The default selection gets the grey stroke, arrow and text; any other value gets the
            // primary colour, which marks the filter as active.
            if (IsOriginalValue())
            {
                ViewUtils.SetStroke(spinnerLayout, 1, ColorString.BLACK_54);
                spinnerIcon.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.ic_seta_baixo, ColorUtils.BLACK_54));
                valueText.SetTextColor(ColorUtils.BLACK_54);
            }
            else
            {
                ViewUtils.SetStroke(spinnerLayout, 1, ColorString.PRIMARY);

                spinnerIcon.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.ic_seta_baixo, ColorUtils.PRIMARY));
                valueText.SetTextColor(ColorUtils.PRIMARY);
            }
        }

        public void SetOnFilterOptionSelected(OnFilterOptionSelected onFilterOptionSelected)
        {
            this.onFilterOptionSelected = onFilterOptionSelected;
        }

        public void AddOption(FilterOption filterOption)
        {
            // Only the first option, added while nothing is selected, sets the baseline values and
            // is selected.
            if (options.Count == 0 && SelectedOption == null)
            {
                originalValue = filterOption.GetValue();
                lastValue = filterOption.GetValue();
                SetOptionSelected(filterOption);
            }

            var originalOption = FilterOption.Create();
            options.Add(filterOption);
            // The copy goes into originalOptions at the same index as the live option, which lets
            // ResetOriginal restore each option's Values later.
            ObjectUtils.Clone(filterOption, originalOption);
            originalOptions.Add(originalOption);
        }

        public int ResetOriginal()
        {
            // Restores each option's Values from its copy.
            for (var i = 0; i < originalOptions.Count; i++)
            {
                var option = options[i];
                var originalOption = originalOptions[i];
                // Fresh list and fresh tuples, so later SetValue calls on the live option cannot
                // change its copy.
                option.Values = new List<System.Tuple<string, object>>();
                foreach (var value in originalOption.Values)
                    option.Values.Add(System.Tuple.Create(value.Item1, value.Item2));
            }

            // The first option carries the default value, so selecting it returns the row to its
            // grey look.
            SetOptionSelected(options.First());
            ViewVisibilityUtils.SetVisible(this, startVisible);

            // Returns the row's current Height when it starts hidden, and 0 when it starts
            // visible.
            return startVisible ? 0 : Height;
        }

        public bool IsOriginalValue()
        {
            // Compares string forms, so a null default and a null selection count as unchanged.
            return originalValue?.ToString() == SelectedOption?.GetValue()?.ToString();
        }

        public bool HasChangedValue()
        {
            return lastValue?.ToString() != SelectedOption?.GetValue()?.ToString();
        }

        public void ApplyValue()
        {
            // Makes the current selection the baseline, so HasChangedValue returns false until
            // another option is selected.
            lastValue = SelectedOption?.GetValue();
        }

        public void SetStartVisible(bool visible)
        {
            startVisible = visible;
            ViewVisibilityUtils.SetVisible(this, visible);
        }
    }
}
