/*
 * A choice within a FilterItem: a display name, plus a list of (parameter, value) pairs, where the
 * first pair is the primary value. The Create overloads build an option and register it with its
 * item through AddOption, so the first option created for an item becomes that item's default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Widget;
using Android.Views;
using Garmero.Core;
using Garmero.Droid;
using Garmero.Droid.Utils.Views;
using Object = Java.Lang.Object;

namespace Garmero.Droid
{
    public class FilterOption
    {
        public string Name { get; set; }
        public FilterItem Item { get; set; }
        public List<Tuple<string, object>> Values { get; set; }
        public bool IsCheck { get; set; }

        public static FilterOption Create()
        {
            return Create(null, null, null);
        }

        public static FilterOption Create(int resId, FilterItem item)
        {
            return Create(resId, null, item);
        }

        public static FilterOption Create(int resId, object value, FilterItem item)
        {
            return Create(AndroidString.Get(resId), value, item);
        }

        public static FilterOption Create(string name, object value, FilterItem item)
        {
            return Create(name, value, item, false);
        }

        public static FilterOption Create(string name, object value, FilterItem item, bool isCheck)
        {
            var option = new FilterOption(name, value, item, isCheck);
            // A null item skips registration; FilterItem uses this for the blank copies it fills
            // in AddOption.
            item?.AddOption(option);
            return option;
        }

        public FilterOption()
        {
            Values = new List<Tuple<string, object>>();
        }

        public FilterOption(string name, object value, FilterItem item, bool isCheck)
        {
            Name = name;
            Item = item;

            Values = new List<Tuple<string, object>>();

            // A pair is stored only when the item has a Parameter. Without one, Values stays empty
            // and GetValue returns null. For example, Create(Resource.String.all, filterStatus)
            // stores ("withPendingOrOverduePayments", null).
            if (item?.Parameter != null)
            {
                Values.Add(Tuple.Create(item.Parameter, value));
            }

            IsCheck = isCheck;
        }

        public void Select()
        {
            Item.SetOptionSelected(this);
        }

        /// <summary>
        /// Any existing pair for the parameter is removed and the new pair is appended, so the
        /// order of Values can change. The finally block appends even if Single throws on duplicate
        /// entries.
        /// </summary>
        public void SetValue(string parameter, object value)
        {
            Tuple<string, object> tupleString = null;
            try
            {
                if (Values.Count > 0 && Values.Any(t => t.Item1 == parameter))
                {
                    tupleString = Values.Where(t => t.Item1 == parameter)?.Single();
                    Values.Remove(tupleString);
                }
            }
            finally
            {
                Values.Add(Tuple.Create(parameter, value));
            }
        }

        /// <summary>
        /// Returns the first pair's value, or null when Values is empty.
        /// </summary>
        public object GetValue()
        {
            try
            {
                return Values.First().Item2;
            }
            catch
            {
                return null;
            }
        }

        public object GetValue(string parameter)
        {
            try
            {
                // Returns null when no pair, or more than one pair, exists for the parameter,
                // because Single throws and the catch swallows it.
                return Values.Where(t => t.Item1 == parameter)?.Single()?.Item2;
            }
            catch
            {
                return null;
            }

        }

        public bool HasParam(string parameter)
        {
            try
            {
                return Values.Any(t => t.Item1 == parameter);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Toggles the whole owning FilterItem row, not a view for this option.
        /// </summary>
        public void SetVisible(bool visible)
        {
            if (Item != null)
            {
                ViewVisibilityUtils.SetVisible(Item, visible);
            }
        }
    }
}
