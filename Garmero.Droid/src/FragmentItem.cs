/*
 * Pairs a fragment with a title resolved from an Android string resource id at construction, so
 * Title holds the text rather than the id; Create is a static shorthand for the constructor.
 */
using Android.App;
using Android.Graphics.Drawables;
using Garmero.Core;
using Garmero.Droid.Utils;
using Humanizer;
using Humanizer.Localisation;
using Newtonsoft.Json;
using Android.Views;
using Garmero.Droid.Components.SnackBar;
using Android.Webkit;
using Garmero.Droid.Views.Bill.Managers;
using Android.Content.PM;
using Android.OS;
using Android.Content;

namespace Garmero.Droid
{
	public class FragmentItem
	{
		public BaseFragment Fragment { get; set; }
		public string Title { get; set; }

		public FragmentItem(BaseFragment fragment, int title)
		{
			Fragment = fragment;
			Title = AndroidString.Get(title);
		}

		public static FragmentItem Create(BaseFragment fragment, int title)
		{
			return new FragmentItem(fragment, title);
		}
	}
}
