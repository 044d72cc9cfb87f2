// Stands in for small third-party views: Facebook Shimmer (Com.Facebook.Shimmer), PhotoView
// (ImageViews.Photo) and the smooth date range picker (Com.Leavjenn.Smoothdaterangepicker.Date).
// Plain views that keep their state; the picker is shown but nobody picks a range in it.
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Com.Facebook.Shimmer
{
    [Register("com/facebook/shimmer/ShimmerFrameLayout")]
    public class ShimmerFrameLayout : global::Android.Widget.FrameLayout
    {
        public ShimmerFrameLayout(Context context)
            : base(context)
        {
        }

        public ShimmerFrameLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public bool IsShimmerStarted { get; private set; }

        public void StartShimmer()
        {
            // Only sets the flag and draws nothing, whereas Shimmer animates a highlight across
            // the layout.
            IsShimmerStarted = true;
        }

        public void StopShimmer()
        {
            IsShimmerStarted = false;
        }
    }
}

namespace ImageViews.Photo
{
    [Register("com/github/chrisbanes/photoview/PhotoView")]
    public class PhotoView : global::Android.Widget.ImageView
    {
        public PhotoView(Context context)
            : base(context)
        {
        }

        public PhotoView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }
}

namespace Com.Leavjenn.Smoothdaterangepicker.Date
{
    public class SmoothDateRangePickerFragment : global::Android.App.DialogFragment
    {
        public IOnDateRangeSetListener Callback { get; private set; }

        public static SmoothDateRangePickerFragment NewInstance(IOnDateRangeSetListener callback)
        {
            return new SmoothDateRangePickerFragment { Callback = callback };
        }

        public interface IOnDateRangeSetListener : IJavaObject
        {
            void OnDateRangeSet(SmoothDateRangePickerFragment view, int yearStart, int monthStart, int dayStart, int yearEnd, int monthEnd, int dayEnd);
        }
    }
}
