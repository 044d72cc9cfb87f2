/*
 * Converts a LayoutParamsType enum value into the matching Android ViewGroup.LayoutParams size
 * constant, for use as a view's width or height.
 */
using Android.Views;
using Garmero.Droid.Components;

namespace Garmero.Droid
{
	public static class LayoutParamsMethods
	{
		public static int GetValue(this LayoutParamsType layoutParamsType)
		{
			// Any value other than MATCH_PARENT maps to WrapContent.
			switch(layoutParamsType)
			{
				case LayoutParamsType.MATCH_PARENT:
					// Android defines MatchParent as -1 and WrapContent as -2, so the result is a
					// sizing code rather than a pixel count.
					return ViewGroup.LayoutParams.MatchParent;
				default:
					return ViewGroup.LayoutParams.WrapContent;
			}
		}	
	}
}
