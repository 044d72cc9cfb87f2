/*
 * Extension helpers that wire the checked state of a SwitchCompat or CheckBox, found by id inside
 * a view, to a callback or to a bool property set by reflection.
 */
using Android.Views;
using System;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Android.App;

namespace Garmero.Droid
{
	public static class CompoundButtonUtils
	{
		public static void SetOnCheckedChanged(this SwitchCompat switchCompat, Action<bool> onCheckedChanged)
		{
			switchCompat.SetOnCheckedChangeListener(new CompoundButtonImpl.OnCheckedChangeListenerImpl(
				action: (button, isChecked) => 
				{
					onCheckedChanged(isChecked);
				}));
		}
		
		public static void SetOnSwitchCompatChanged(this View view, int resId, Action<bool> onCheckedChanged)
		{
			var switchCompat = view.FindViewById<SwitchCompat>(resId);
			
			switchCompat.SetOnCheckedChanged(isChecked => onCheckedChanged(isChecked));
		}
		
		public static void BindSwitchCompat(this View view, int resId, object obj, string propertyName)
		{
			// The property is looked up once by name on the object's runtime type, and every
			// toggle then writes the new bool. So the name must match a public property that takes
			// a bool.
			var property = obj.GetType().GetProperty(propertyName);
			
			view.SetOnSwitchCompatChanged(resId, isChecked => property.SetValue(obj, isChecked));
		}

		public static CheckBox FindViewById(this View view, int resId, EventHandler<CompoundButton.CheckedChangeEventArgs> onCheckChanged)
		{
			var checkbox = view.FindViewById<CheckBox>(resId);
			checkbox.CheckedChange += onCheckChanged;
			return checkbox;
		}
	}
}
