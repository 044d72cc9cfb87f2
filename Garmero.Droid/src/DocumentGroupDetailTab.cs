/*
 * A collapsible section whose title row toggles a content frame between zero height and its last
 * recorded open height, animating the height and rotating an arrow. Children declared inside this
 * view in XML are routed into that content frame. A layout-change handler records the frame's
 * height, but only while the section is not collapsing.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    public class DocumentGroupDetailTab : FrameLayout, View.IOnClickListener
    {
        private FrameLayout mContentView;
        private LinearLayout mTabTitleLayout;
        private ImageView mArrow;
        private View mBottomLine;
        /// <summary>
        /// Last height recorded while open; OpenGroup animates back to this value.
        /// </summary>
        private int ContentViewHeight;
        /// <summary>
        /// Cleared during a collapse so the shrinking heights reported by LayoutChange do not
        /// overwrite ContentViewHeight.
        /// </summary>
        private bool mShouldCalculateHeight = true;

        public DocumentGroupDetailTab(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Inflate(context, Resource.Layout.document_group_detail_tab, this);

            mTabTitleLayout = FindViewById<LinearLayout>(Resource.Id.LayoutDocumentGroupTitle);
            mArrow = FindViewById<ImageView>(Resource.Id.ImageViewArrow);
            mBottomLine = FindViewById<View>(Resource.Id.ViewBottomLine);

            var preferences = context.ObtainStyledAttributes(attrs, Resource.Styleable.DocumentGroupDetailTab,
                                     0, 0);
            var title = preferences.GetText(0);
            mTabTitleLayout.SetOnClickListener(this);
            this.SetTextViewText(Resource.Id.LabelDocumentGroupTitle, title);
            RotateArrow(0);
        }

        public void OnClick(View v)
        {
            if (v == mTabTitleLayout) ToggleOpened();
        }

        private void ToggleOpened()
        {
            // Any non-zero height counts as open, so a tap while the section is still opening
            // starts a collapse.
            if (mContentView.Height != 0)
            {
                CloseGroup();
                return;
            }

            OpenGroup();
        }

        private void OpenGroup()
        {
            // When the animation ends, the frame goes back to WrapContent so later content changes
            // resize it, and height recording resumes.
            mContentView.SetHeight(ContentViewHeight, 200, () =>
            {
                mShouldCalculateHeight = true;
                mContentView.SetHeightInPx(ViewGroup.LayoutParams.WrapContent);
            });

            RotateArrow(0);
        }

        private void CloseGroup()
        {
            mShouldCalculateHeight = false;
            mContentView.SetHeight(0, 200, null);
            RotateArrow(180);
        }

        public void SetBottomLineVisible(bool visible)
        {
            mBottomLine.SetVisible(visible);
        }

        public override void AddView(View child, ViewGroup.LayoutParams @params)
        {
            // The first call comes from Inflate in the constructor, before the inflated layout is
            // attached, so the lookup finds nothing and that child goes to base; the lookup is
            // retried on the next call.
            if (mContentView == null)
            {
                mContentView = FindViewById<FrameLayout>(Resource.Id.FrameLayoutDocumentGroupContent);
                if (mContentView.IsNotNull())
                {
                    mContentView.LayoutChange += (sender, args) =>
                    {
                        if (mShouldCalculateHeight) ContentViewHeight = mContentView.Height;
                    };
                }
            }

            // Views with the LayoutBack id stay direct children of this view instead of going into
            // the content frame.
            if (mContentView != null && child.Id != Resource.Id.LayoutBack)
            {
                mContentView.AddView(child, @params);
            }
            else
            {
                base.AddView(child, @params);
            }
        }

        private void RotateArrow(int rotation)
        {
            mArrow.Rotate(rotation, 200);
        }
    }
}
