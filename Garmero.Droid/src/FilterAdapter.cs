/*
 * Builds a vertical stack of filter item views, tracks each item's selected option, and turns
 * those selections into a key-value map. OnCreate must run first: it creates the layout that
 * SetUpAdapter adds to a frame, and it fills Filters, which the value, apply and reset methods
 * read. Applying pushes the gathered values into the optional search map, then fires the callback,
 * then has each item apply its value. Resetting clears the search map except for the bypass keys,
 * fires its callback and restores each item. SetUpMap works the other way and selects options from
 * a saved map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Utils.Views.LayoutParams;
using Object = Java.Lang.Object;
using View = Android.Views.View;

namespace Garmero.Droid
{
    public abstract class FilterAdapter : Object, OnFilterOptionSelected
    {
        private LinearLayout linearLayout;
        public List<FilterItem> Filters;
        public GarmeroFilter GarmeroFilter;
        public Map mSearchMap;
        public string[] mClearByPassKeys;

        public Context Context { get; set; }

        public Action OnApplyFilter { get; set; }
        public Action OnResetFilter { get; set; }

        public FilterAdapter(GarmeroFilter garmeroFilter) : this(garmeroFilter, null)
        {
        }

        public FilterAdapter(GarmeroFilter garmeroFilter, Map searchMap)
        {
            GarmeroFilter = garmeroFilter;
            Context = garmeroFilter.Context;
            mSearchMap = searchMap;
        }

        public void OnCreate(params FilterItem[] items)
        {
            Filters = items.ToList();

            linearLayout = new LinearLayout(Context);
            linearLayout.Orientation = Orientation.Vertical;

            foreach (var filter in items)
            {
                // Items after the first get 16dp of top padding to space them out. A later
                // duplicate of the first item finds index 0 and gets none.
                if (Filters.IndexOf(filter) > 0)
                {
                    ViewPaddingUtils.SetPaddingTopInDp(filter, 16);
                }

                linearLayout.AddView(filter);
            }
        }

        public void SetUpAdapter(FrameLayout frameLayout)
        {
            frameLayout.AddView(linearLayout);
        }

        /// <summary>
        /// The interface call is forwarded to the virtual method so that subclasses can react by
        /// overriding it.
        /// </summary>
        void OnFilterOptionSelected.OnOptionSelected(FilterOption option)
        {
            OnOptionSelected(option);
        }

        public virtual void OnOptionSelected(FilterOption option)
        {
        }

        public T GetValue<T>(string parameter)
        {
            try
            {
                // Single throws when no filter's selected option has the parameter or when more
                // than one does. The catch then returns the default of T, as it also does when the
                // cast fails.
                var filter = Filters.Single(item => item.SelectedOption.HasParam(parameter));
                return (T) filter.SelectedOption.GetValue(parameter);
            }

            catch
            {
                return default;
            }
        }

        public Map GetValues()
        {
            var values = new Map();

            foreach (var filter in Filters)
            {
                foreach (var value in filter.SelectedOption.Values)
                {
                    // Values with a null key are skipped.
                    if (value.Item1 != null)
                    {
                        values.Add(value.Item1, value.Item2);
                    }
                }
            }

            return values;
        }

        public virtual void ApplyFilter()
        {
            // The search map is filled before OnApplyFilter fires, and the items apply their
            // values only after it.
            mSearchMap?.Add(GetValues());

            OnApplyFilter?.Invoke();

            Filters?.ForEach(item => item.ApplyValue());
        }

        public virtual void ResetFilter()
        {
            // The search map is cleared only when bypass keys have been set through
            // SetClearByPassKeys.
            if (ObjectUtils.IsNotNull(mClearByPassKeys))
            {
                mSearchMap?.ClearAllExcept(mClearByPassKeys);
            }

            OnResetFilter?.Invoke();

            ActionUtils.Try(() =>
            {
                Filters.ForEach(item =>
                {
                    // Each item returns a height that is passed negated to SetOriginalHeight.
                    var height = item.ResetOriginal();
                    GarmeroFilter.SetOriginalHeight(-height);
                });
            });
        }

        public bool IsOriginalValues()
        {
            return Filters.All(item => item.IsOriginalValue());
        }

        public bool HasChangedValues()
        {
            return Filters.Any(item => item.HasChangedValue());
        }

        public void SetUpMap(Map map, Action<Tuple<DateTime, DateTime>> actionCaseValuesIsDateTime)
        {
            var calendarValues = new List<DateTime>();
            foreach (var values in map.GetValues())
            {
                // A key that matches a filter's parameter selects that option and calls
                // OnOptionSelected, as a user's choice would. Values the filter has no option for
                // are ignored.
                if (Filters.Any(filterItem => filterItem.Parameter == values.Key))
                {
                    var filterItem = this.Filters.Single(item => item.Parameter == values.Key);
                    if (filterItem.HasOption(values.Value))
                    {
                        var option = filterItem.GetOption(values.Value);
                        option.Select();
                        OnOptionSelected(option);
                    }
                }
                else
                {
                    // DateTime values with no matching filter form a range. The first one is kept,
                    // and the second is ordered against it. For example, a later date followed by
                    // an earlier one yields (earlier, later). The callback fires once, and any
                    // third date is ignored.
                    if (values.Value is DateTime time)
                    {
                        if (calendarValues.Count == 0)
                        {
                            calendarValues.Add(time);
                        }
                        else if (calendarValues.Count == 1)
                        {
                            if (calendarValues.First() > time)
                            {
                                calendarValues.Insert(0, time);
                            }
                            else
                            {
                                calendarValues.Add(time);
                            }

                            actionCaseValuesIsDateTime?.Invoke(Tuple.Create(calendarValues[0], calendarValues[1]));
                        }
                    }
                }
            }
        }

        public void SetClearByPassKeys(params string[] keys)
        {
            // ResetFilter keeps these keys when it clears the search map.
            mClearByPassKeys = keys;
        }
    }
}
