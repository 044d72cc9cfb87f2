/*
 * Provides a base empty-state placeholder that stacks an image, a title and a body in a vertical
 * linear layout. Each of the three constructors calls Initialize, which inflates the shared
 * layout, keeps references to the three child views and, when XML attributes are present, applies
 * them through the public setters. The int and string overloads of each setter share one path:
 * resource ids are resolved first and then handled as plain text or drawables. Subclasses can
 * restyle the views after the base constructor returns, because the fields are set by then.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Utils.Views.LayoutParams;
using Java.Interop;

namespace Garmero.Droid.Views.Components
{
    /// <summary>
    /// Empty-state placeholder with an image, a title and a body. Subclasses set sizes and styles
    /// after the base layout is inflated.
    /// </summary>
    public abstract class BaseEmptyStateView : LinearLayout
    {
        /// <summary>
        /// Assigned once in Initialize from the inflated layout, before any setter or subclass code
        /// can use them.
        /// </summary>
        protected CustomTextView mTitleText;
        protected CustomTextView mBodyText;
        protected ImageView mImageView;

        protected BaseEmptyStateView(Context context) : base(context)
        {
            Initialize(context, null);
        }

        protected BaseEmptyStateView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context, attrs);
        }

        protected BaseEmptyStateView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(context, attrs);
        }

        private void Initialize(Context context, IAttributeSet attrs)
        {
            this.Orientation = Android.Widget.Orientation.Vertical;

            // Inflating with this view as root adds the layout's children here, so the
            // FindViewById calls below search inside this view.
            Inflate(this.Context, Resource.Layout.BaseEmptyView, this);

            this.mImageView = FindViewById<ImageView>(Resource.Id.empty_image);
            this.mTitleText = FindViewById<CustomTextView>(Resource.Id.empty_title);
            this.mBodyText = FindViewById<CustomTextView>(Resource.Id.empty_body);

            // Title, body and image come from XML attributes only when inflated from XML.
            // Code-created views start empty.
            if (attrs != null)
            {
                // GetString returns null for a missing attribute, so an absent body is hidden by
                // SetBody, while an absent title leaves the title view empty.
                var typedArray = context.ObtainStyledAttributes(attrs, Resource.Styleable.EmptyStateView);
                this.SetTitle(typedArray.GetString(Resource.Styleable.EmptyStateView_empty_title));

                this.SetBody(typedArray.GetString(Resource.Styleable.EmptyStateView_empty_body));
                this.SetImage(typedArray.GetDrawable(Resource.Styleable.EmptyStateView_empty_image));
            }
        }

        public void SetTitle(int resId)
        {
            // Resolves the id to a string first, so ids and literal text end up in the same
            // setter.
            SetTitle(AndroidString.Get(resId));
        }

        public void SetTitle(String text)
        {
            this.mTitleText.Text = text;
        }

        public void SetTitleStyle(int styleId)
        {
            this.mTitleText.SetStyle(styleId);
        }

        public void SetBody(int resId)
        {
            this.SetBody(AndroidString.Get(resId));
        }

        public void SetBody(String text)
        {
            // Empty or null body text hides the body view, so it takes no space in the layout.
            if (text.IsEmpty())
            {
                ViewVisibilityUtils.SetVisible(mBodyText, false);
            }
            else
            {
                ViewVisibilityUtils.SetVisible(mBodyText, true);
            }
            
            this.mBodyText.Text = text;
        }

        public void SetBodyStyle(int styleId)
        {
            this.mBodyText.SetStyle(styleId);
        }

        public void SetImage(int drwResId)
        {
            // Turns the resource id into a drawable and then reuses the Drawable overload, so both
            // paths set the image the same way.
            SetImage(DrawableUtils.GetDrawable(drwResId));
        }

        public void SetImage(Drawable drawable)
        {
            this.mImageView.SetImageDrawable(drawable);
        }

        /// <summary>
        /// Makes the body tappable, for example for a retry link.
        /// </summary>
        public void SetBodyOnClickListener(Action onClick)
        {
            this.mBodyText.SetOnClickListener(new SafeOnClickListener(onClick));
        }
    }
}
