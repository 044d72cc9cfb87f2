/*
 * Measures adapter content and watches scrolling for list-like views. It finds the widest item of
 * a BaseAdapter and estimates how many container children remain below the visible area of a
 * ScrollView or NestedScrollView. It also reports when a RecyclerView nears its end and inflates
 * every RecyclerView item into standalone views. Scroll callbacks use the ScrollChange event on
 * Android M and later and a ViewTreeObserver listener before that. RecyclerViewScrollListener and
 * ViewTreeScrollChangedListener wrap C# delegates as the Java listeners those paths need.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Views;
using AndroidX.Core.Widget;
using AndroidX.RecyclerView.Widget;

namespace Garmero.Droid;

public static class ListUtils
{
    public static int GetListViewMaxWidth(Context context, BaseAdapter adapter)
    {
        var maxWidth = 0;
        View childView = null;
        // Throwaway parent handed to GetView so items inflate with layout parameters; it is never
        // shown.
        var frameLayout = new FrameLayout(context);
        for (var i = 0; i < adapter.Count; i++)
        {
            // The previous item view is passed back as convertView so the adapter can reuse it
            // instead of inflating one per row. An empty adapter returns 0.
            childView = adapter.GetView(i, childView, frameLayout);
            // A measure spec of 0 means unspecified mode, so each item reports its natural width.
            childView.Measure(0, 0);
            var childWidth = childView.MeasuredWidth;
            if (childWidth > maxWidth) maxWidth = childWidth;
        }

        return maxWidth;
    }

    public static void OnRemainingChildrenChanged(this ScrollView scrollView, ViewGroup container, Action<int?> remainingChildren)
    {
        // The estimate is recomputed on every scroll, and null is passed when the container has no
        // children.
        scrollView.OnScrollChanged(() => remainingChildren(scrollView.GetRemainingChildren(container)));
    }

    public static void OnScrollChanged(this ScrollView scrollView, Action onChanged)
    {
        // ScrollChange is used from Android M on. Older versions use the view tree observer, whose
        // listener fires when anything in that tree scrolls, not only this view.
        if (AndroidVersionUtils.IsAtLeast(Android.OS.BuildVersionCodes.M))
            scrollView.ScrollChange += (_, _) => onChanged();
        else
            scrollView.ViewTreeObserver.AddOnScrollChangedListener(new ViewTreeScrollChangedListener(onChanged));
    }

    public static int? GetRemainingChildren(this ScrollView scrollView, ViewGroup container)
    {
        if (!ViewUtils.HasChild(container))
            return null;

        // Content still hidden below the viewport: the bottom edge of the scroll view's last child
        // minus the visible bottom edge.
        var remainingHeight = scrollView.GetChildAt(scrollView.ChildCount - 1).Bottom - (scrollView.Height + scrollView.ScrollY);
        // The container's first child sets the row height. 1 is used when that child has no height
        // yet, which avoids division by zero.
        var childHeight = ViewUtils.GetFirstChild(container).Height > 0 ? ViewUtils.GetFirstChild(container).Height : 1;
        // Example: bottom 2000, height 800 and ScrollY 400 leave 800 hidden; with 200 px rows that
        // is 800 / 200 + 1 = 5. At the very bottom the result is 1.
        return remainingHeight / childHeight + 1;
    }

    public static void OnRemainingChildrenChanged(this NestedScrollView scrollView, ViewGroup container, Action<int?> remainingChildren)
    {
        scrollView.OnScrollChanged(() => remainingChildren(scrollView.GetRemainingChildren(container)));
    }

    public static void OnScrollChanged(this NestedScrollView scrollView, Action onChanged)
    {
        if(AndroidVersionUtils.IsAtLeast(Android.OS.BuildVersionCodes.M))
            scrollView.ScrollChange += (_, _) => onChanged();
        else
            scrollView.ViewTreeObserver.AddOnScrollChangedListener(new ViewTreeScrollChangedListener(onChanged));
    }

    public static bool IsOnBottom(this NestedScrollView nestedScrollView)
    {
        // True once the first child's bottom is visible, including when the content is shorter
        // than the scroll view.
        return nestedScrollView.GetChildAt(0).Bottom <= nestedScrollView.Height + nestedScrollView.ScrollY;
    }

    public static int? GetRemainingChildren(this NestedScrollView scrollView, ViewGroup container)
    {
        if (!ViewUtils.HasChild(container))
            return null;

        var remainingHeight = scrollView.GetChildAt(scrollView.ChildCount - 1).Bottom - (scrollView.Height + scrollView.ScrollY);
        var childHeight = ViewUtils.GetFirstChild(container).Height > 0 ? ViewUtils.GetFirstChild(container).Height : 1;
        return remainingHeight / childHeight + 1;
    }

    public static void SetUpDefault(this RecyclerView recyclerView, Context context)
    {
        recyclerView.SetLayoutManager(new LinearLayoutManager(context));
        recyclerView.AddItemDecoration(new DividerItemDecoration(context, DividerItemDecoration.Vertical));
    }

    public static void SetOnBottomReachAction(this RecyclerView recyclerView, Action<bool> onReach)
    {
        recyclerView.AddOnScrollListener(new RecyclerViewScrollListener((recycler, dx, dy) =>
        {
            // Runs on every scroll event, so onReach is called repeatedly, with true each time the
            // condition still holds.
            var layoutManager = recyclerView.GetLayoutManager().Cast<LinearLayoutManager>();

            var childCount = layoutManager.ChildCount;
            var itemCount = layoutManager.ItemCount;
            var pastVisibleItems = layoutManager.FindFirstCompletelyVisibleItemPosition();

            // Position 0, or -1 when no item is fully visible, reports false, so a list that fits
            // on screen never reports the bottom. Example: 20 items, 8 attached children and first
            // fully visible position 12 give 12 + 8 >= 20, which is true.
            if (pastVisibleItems > 0 && pastVisibleItems + childCount >= itemCount)
                onReach(true);
            else
                onReach(false);
        }));
    }

    public static List<View> BuildAdapterViews(Context context, RecyclerView.Adapter adapter, bool shouldIncludeDivisorLine = true)
    {
        var views = new List<View>();
        var frameLayout = new FrameLayout(context);
        for (var index = 0; index < adapter.ItemCount; index++)
        {
            // Each item gets a fresh holder, and every holder is created with view type 0, so
            // items always get the type-0 layout. Nothing is recycled.
            var viewHolder = adapter.OnCreateViewHolder(frameLayout, 0);
            adapter.OnBindViewHolder(viewHolder, index);

            // Item views are created with the FrameLayout as parent and are detached before being
            // returned for use in another parent.
            viewHolder.ItemView.DetachFromParent();
            views.Add(viewHolder.ItemView);

            if (shouldIncludeDivisorLine)
            {
                var divisorView = new View(context);
                // Sizing waits until attach because a plain View without layout parameters needs a
                // parent for BuildLayoutParams to pick a class; before that it would throw. The
                // result is a 1 dp divider spanning the width.
                divisorView.ViewAttachedToWindow += (_, _) => { divisorView.SetLayoutParamsInDp(LayoutParamsType.MATCH_PARENT, 1f); };
                divisorView.SetBackgroundColor(ColorUtils.BLACK_12);
                views.Add(divisorView);
            }
        }

        return views;
    }
}

public class RecyclerViewScrollListener : RecyclerView.OnScrollListener
{
    /// <summary>
    /// Delegate invoked after the base handler on each OnScrolled call, with the scroll deltas.
    /// </summary>
    private readonly Action<RecyclerView, int, int> OnScrolledAction;

    public RecyclerViewScrollListener(Action<RecyclerView, int, int> onScrolled)
    {
        OnScrolledAction = onScrolled;
    }

    public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
    {
        base.OnScrolled(recyclerView, dx, dy);
        OnScrolledAction(recyclerView, dx, dy);
    }
}

/// <summary>
/// Derives from Java.Lang.Object so the C# class can implement the Java listener interface and be
/// handed to ViewTreeObserver.
/// </summary>
public class ViewTreeScrollChangedListener : Java.Lang.Object, ViewTreeObserver.IOnScrollChangedListener
{
    private readonly Action mOnChanged;

    public ViewTreeScrollChangedListener(Action onChanged)
    {
        mOnChanged = onChanged;
    }

    public void OnScrollChanged()
    {
        mOnChanged();
    }
}
