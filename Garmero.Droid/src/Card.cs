/*
 * A card container with a title header, an optional search view, an edit/filter icon and a content
 * area that takes the children declared inside it in XML. AddView catches the inflated content
 * layout as ContentView and sends every later child into it. Execute shows a loading overlay, runs
 * a request on the thread pool, and then either shows the content and calls the success callback,
 * or shows a retry button. Tapping the overlay replays the stored request. The title and not-found
 * text come from resource IDs in the XML attributes, and -1 marks an attribute that is absent.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.CardView.Widget;
using Garmero.Core;
using Garmero.Droid.Components.ImageViews;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Utils.Views.LayoutParams;

namespace Garmero.Droid
{
    public class Card : CardView
    {
        private TextView notFoundText;
        private TextView titleText;
        private readonly RelativeLayout mHeaderLayout;
        public LinearLayout ContentView;
        private GarmeroSearchView mSearchView;
        private FrameLayout mLoadingLayout;
        private ProgressBar mProgressBar;
        private CustomImageView mRetryButton;
        /// <summary>
        /// Kept only after a failed Execute, so the retry tap on the loading layout can replay the
        /// same request and success callback.
        /// </summary>
        private Func<Task<ApiGenericRequest>> mPendingTask;
        private Action<ApiGenericRequest> mPendingSuccesAction;

        public Card(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Inflate(context, Resource.Layout.layout_card, this);
            var typeArray = context.ObtainStyledAttributes(attrs, Resource.Styleable.Card);

            mSearchView = FindViewById<GarmeroSearchView>(Resource.Id.searchView);
            mHeaderLayout = FindViewById<RelativeLayout>(Resource.Id.layout_header);
            mLoadingLayout = FindViewById<FrameLayout>(Resource.Id.layoutLoadingRetry);
            mProgressBar = FindViewById<ProgressBar>(Resource.Id.loadingProgress);
            mRetryButton = FindViewById<CustomImageView>(Resource.Id.imageRetry);

            // Does nothing unless the last Execute failed. Because Execute clears the pending pair
            // first, a second tap while a retry is running finds null and is ignored.
            mLoadingLayout.Click += async (sender, args) =>
            {
                if (mPendingTask != null)
                {
                    await Execute(mPendingTask, mPendingSuccesAction);
                }
            };

            notFoundText = FindViewById<TextView>(Resource.Id.notFoundMessageTextView);
            titleText = FindViewById<TextView>(Resource.Id.text_title);

            // -1 means the attribute is not set. The finally block applies whichever IDs were read
            // before any exception.
            var title = -1;
            var notFoundMessageResourceId = -1;
            try
            {
                title = typeArray.GetResourceId(Resource.Styleable.Card_title, -1);
                notFoundMessageResourceId = typeArray.GetResourceId(Resource.Styleable.Card_notFoundMessage, -1);
            }
            finally
            {
                if (title != -1)
                {
                    titleText.SetText(title);
                }
                // The not-found message is visible only when the XML supplies one. Otherwise it
                // stays hidden until SetNotFoundVisible is called.
                if (notFoundMessageResourceId != -1)
                {
                    notFoundText.SetText(notFoundMessageResourceId);
                    notFoundText.SetVisible(true);
                }
                else
                {
                    notFoundText.SetVisible(false);
                }
            }

            var removeBottomPadding = typeArray.GetBoolean(Resource.Styleable.Card_removeBottomPadding, false);
            if (removeBottomPadding)
            {
                RemoveBottomPadding();
            }

            // Relies on AddView having set ContentView while Inflate ran. The search view width is
            // set to the content width minus 16 dp after layout, once Width has a real value.
            ContentView.Post(() =>
            {
                mSearchView.SetWidth(ContentView.Width - PixelConvert.DpToPx(16));
            });
        }

        /// <summary>
        /// The caller's thread is blocked only by the await. The continuation resumes on the
        /// calling context, so when this is called from the UI thread the visibility changes after
        /// the request also run there. Success is decided only by ResponseRequest. The response is
        /// returned in both cases, so callers can also check it.
        /// </summary>
        internal async Task<ApiGenericRequest> Execute(
            Func<Task<ApiGenericRequest>> task,
            Action<ApiGenericRequest> onSuccess
        )
        {
            // Cleared before running, so a request that is in flight cannot be retried at the same
            // time. The pair is stored again only if this run fails.
            mPendingTask = null;
            mPendingSuccesAction = null;
            ContentView.SetChildrenVisible(false, mLoadingLayout, mHeaderLayout);
            mLoadingLayout.SetVisible(true);
            mProgressBar.SetVisible(true);
            mRetryButton.SetVisible(false);

            var response = await Task.Run(task);
            if (response.ResponseRequest)
            {
                // On success the content children are shown again (notFoundText is passed as the
                // extra argument), the overlay is hidden, and then onSuccess runs with the
                // response.
                ContentView.SetChildrenVisible(true, notFoundText);
                mLoadingLayout.SetVisible(false);
                onSuccess(response);
            }
            else
            {
                mProgressBar.SetVisible(false);
                mRetryButton.SetVisible(true);
                mPendingTask = task;
                mPendingSuccesAction = onSuccess;
            }

            return response;
        }

        public void SetNotFoundVisible(bool visible)
        {
            notFoundText.SetVisible(visible);
        }

        /// <summary>
        /// During inflation the child whose ID is contentLayout becomes ContentView and is added to
        /// the card itself. Every later child, including those declared inside the card in XML,
        /// goes into ContentView instead. Children added before ContentView exists go straight to
        /// the card.
        /// </summary>
        public override void AddView(View child, ViewGroup.LayoutParams @params)
        {
            if (child.Id == Resource.Id.contentLayout)
            {
                ContentView = ObjectUtils.Cast<LinearLayout>(child);
            }

            if (ContentView != null && child != ContentView)
            {
                ContentView.AddView(child, @params);
            }
            else
            {
                base.AddView(child, @params);
            }
        }

        public void SetTitle(int title)
        {
            titleText.SetText(title);
        }

        public void SetTitle(string title)
        {
            titleText.Text = title;
        }

        public void AddContentItem(View view)
        {
            ContentView.AddView(view);
        }

        public void EnableSearchView(int hintTextResId, Action<string> textChanged)
        {
            EnableSearchView(AndroidString.Get(hintTextResId), textChanged);
        }

        /// <summary>
        /// Each call adds another pair of open and close handlers that hide the title while
        /// searching and show it again after. The text-changed callback is replaced, not added.
        /// </summary>
        public void EnableSearchView(string hintText, Action<string> textChanged)
        {
            mSearchView.SetParentVisible(true);
            mSearchView.SetHint(hintText);
            mSearchView.OnTextSearchedChanged = textChanged;
            mSearchView.OnSearchOpened += () =>
            {
                titleText.SetVisible(false);
            };

            mSearchView.OnSearchClosed += () =>
            {
                titleText.SetVisible(true);
            };
        }

        /// <summary>
        /// Assigns rather than adds, so calling this after EnableSearchView replaces the
        /// title-hiding handlers it attached.
        /// </summary>
        public void OnSearchViewStateChanged(Action opened, Action closed)
        {
            mSearchView.OnSearchClosed = closed;
            mSearchView.OnSearchOpened = opened;
        }

        public void SetEditEnabled(bool enabled)
        {
            GetEditImageView().SetParentVisible(enabled);
        }

        /// <summary>
        /// Disables the icon's parent before running onClick and re-enables it after a delay of
        /// 300, so repeated taps during that window are ignored. Each call adds another Click
        /// handler.
        /// </summary>
        public void SetEditAction(Action onClick)
        {
            GetEditImageView().GetParentView().Click += (sender, args) =>
            {
                GetEditImageView().SetParentEnabled(false);

                onClick.Invoke();
                GetEditImageView().SetParentEnableAfter(300);
            };
        }

        /// <summary>
        /// Looks the view up and resets its white edit drawable on every call, so a later SetFilter
        /// on the same view keeps its own image only until this runs again.
        /// </summary>
        private ImageView GetEditImageView()
        {
            var imageView = FindViewById<ImageView>(Resource.Id.imageEdit);

            imageView.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.ic_edit_icon, ColorUtils.WHITE));
            return imageView;
        }

        public void RemoveBottomPadding()
        {
            ContentView.SetPaddingBottomInDp(0);
        }

        /// <summary>
        /// Reuses the edit icon as the filter toggle. Both opening and closing change the filter's
        /// visibility only after a delay of 150.
        /// </summary>
        public void SetFilter(GarmeroFilter garmeroFilter)
        {
            var imageViewFilter = FindViewById<ImageView>(Resource.Id.imageEdit);
            imageViewFilter.GetParentView().SetOnClickListener(new SafeOnClickListener(() => garmeroFilter.ShowOrHide()));
            imageViewFilter.SetParentVisible(true);
            garmeroFilter.SetAsCardFilter(imageViewFilter);

            garmeroFilter.OnFilterClose += () =>
            {
                ActionUtils.RunAfter(() =>
                {
                    garmeroFilter.SetVisible(false);
                }, 150);
            };

            // Captured by the open handler, so it is true only for the first open of this filter.
            // The background is hidden then, and also whenever the filter is at least as tall as
            // the card minus its header. For example, with a card height of 800, a header of 100
            // and a filter of 700, 700 >= 700 hides it.
            var firstTimeOpened = true;
            garmeroFilter.OnFilterOpen += () =>
            {
                if (firstTimeOpened || garmeroFilter.Height >= Height - mHeaderLayout.Height)
                {
                    garmeroFilter.backgroundView.SetVisible(false);
                }
                firstTimeOpened = false;

                ActionUtils.RunAfter(() =>
                {
                    garmeroFilter.SetVisible(true);
                }, 150);
            };
        }
    }
}
