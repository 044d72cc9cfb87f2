/*
 * Collapsible section: a clickable header with text, an optional right image and a rotating arrow,
 * above a content area whose height animates between zero and its measured height. The constructor
 * reads the text, image and starting state from XML attributes. It then posts ConfigureDivisors
 * and InitLayout so the parent and measured heights are available. mContentOriginalHeight holds
 * the Expand target, kept current by InitLayout, Expand, AddNewView and RemoveViews, and mOpened
 * records the state that each header click flips.
 */
using System;
using System.Drawing;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.ImageViews;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Utils.Views.LayoutParams;
using Java.Interop;
using Color = Android.Graphics.Color;

namespace Garmero.Droid.Components.CustomViews
{
    public class ExpandCollapseView : LinearLayout
    {
        private LinearLayout mRootLayout;
        private readonly LinearLayout mContentLayout;
        private CustomTextView mTextView;
        private CustomImageView mRightImage;
        private CustomImageView mRotationalArrow;
        private readonly View mTopDivisor;
        private View mBottomDivisor;
        /// <summary>
        /// Set from expand_collapse_expanded when attributes are given, and applied once InitLayout
        /// runs.
        /// </summary>
        private bool mOpened = false;
        /// <summary>
        /// Set by ConfigureDivisors when something else already separates this section below, so
        /// that Collapse does not show the bottom divider again.
        /// </summary>
        private bool mShouldRemoveBottomLine;
        /// <summary>
        /// Target height in pixels for Expand. It stays zero until InitLayout reads the measured
        /// content height.
        /// </summary>
        private int mContentOriginalHeight;

        public ExpandCollapseView(Android.Content.Context context, Android.Util.IAttributeSet attrs) : base(context, attrs)
        {
            View.Inflate(context, Resource.Layout.ExpandCollapsView, this);

            this.Orientation = Orientation.Vertical;

            this.mRootLayout = FindViewById<LinearLayout>(Resource.Id.expand_collapse_root);
            this.mContentLayout = FindViewById<LinearLayout>(Resource.Id.expand_collapse_content);
            this.mTextView = FindViewById<CustomTextView>(Resource.Id.expand_collapse_text);
            this.mRotationalArrow = FindViewById<CustomImageView>(Resource.Id.expand_collapse_rotational_image);
            this.mRightImage = FindViewById<CustomImageView>(Resource.Id.expand_collapse_right_image);
            this.mTopDivisor = FindViewById<View>(Resource.Id.expand_collapse_top_divisor);
            this.mBottomDivisor = FindViewById<View>(Resource.Id.expand_collapse_bottom_divisor);

            if (attrs != null)
            {
                TypedArray attrsArray = context.ObtainStyledAttributes(attrs, Resource.Styleable.ExpandCollapseView, 0, 0);
                this.mOpened = attrsArray.GetBoolean(Resource.Styleable.ExpandCollapseView_expand_collapse_expanded, false);

                SetText(attrsArray);
                SetImage(attrsArray);
            }

            this.mRootLayout.Click += (object sender, EventArgs args) =>
            {
                ExpandOrCollapse();
            };

            // Gera o valor de altura do layout, e configura o divisor.
            this.Post(() =>
            {
                ConfigureDivisors();
                InitLayout();
            });
        }

        private void ConfigureDivisors()
        {
            // Hides the bottom divider when the next sibling is another ExpandCollapseView or when
            // the view sits three levels below a Card. For the last child, GetChildAt gives null,
            // the as cast stays null, and the Card check decides.
            if (this.Parent is ViewGroup)
            {
                ViewGroup group = (ViewGroup)this.Parent;
                int index = group.IndexOfChild(this);

                var childExpandCollapse = group.GetChildAt(index + 1) as ExpandCollapseView;

                if (childExpandCollapse != null)
                {
                    ViewVisibilityUtils.SetVisible(mBottomDivisor, false);
                    mShouldRemoveBottomLine = true;
                }
                else if (this.Parent.Parent?.Parent is Card)
                {
                    ViewVisibilityUtils.SetVisible(mBottomDivisor, false);
                    mShouldRemoveBottomLine = true;
                }
            }
        }

        private void InitLayout()
        {
            // Read after layout, before Collapse can shrink the content to zero.
            mContentOriginalHeight = mContentLayout.Height;

            if (mOpened)
            {
                Expand();
            }
            else
            {
                Collapse();
            }
        }

        private void Expand()
        {
            this.mOpened = true;
            ViewVisibilityUtils.SetVisible(mBottomDivisor, false);
            // The arrow turns to 0 degrees when open and 180 when closed, over 200 ms, while the
            // height animates over 300 ms.
            AnimationUtils.Rotate(mRotationalArrow, 0, 200);

            AnimationUtils.SetHeight(mContentLayout, mContentOriginalHeight, 300, () =>
            {
                // Faz a recalculação do valor de height, quando há Views adicionadas em que o height é desconhecido. 
                this.mContentLayout.Post(() =>
                {
                    this.mContentOriginalHeight = this.mContentLayout.Height;
                });

                // After the animation the content switches to wrap content so later child changes
                // can resize it. The posted read stores the resulting height for the next Expand.
                this.mContentLayout.SetHeightInPx(ViewGroup.LayoutParams.WrapContent);
            });
        }

        private void Collapse()
        {
            this.mOpened = false;
            if (!mShouldRemoveBottomLine)
            {
                ViewVisibilityUtils.SetVisible(mBottomDivisor, true);
            }

            AnimationUtils.Rotate(mRotationalArrow, 180, 200);
            AnimationUtils.SetHeight(mContentLayout, 0, 300, null);
        }

        private void ExpandOrCollapse()
        {
            if (mOpened)
            {
                Collapse();
            }
            else
            {
                Expand();
            }
        }

        /// <summary>
        /// Adiciona uma view no conteúdo do layout
        /// </summary>
        public void AddNewView(View view)
        {
            // Para que o valor da altura considere a nova view adicionada.
            view.Post(() =>
            {
                // The view is first added to this layout so it gets measured. Once posted, its
                // height is added to the target and it is moved into the content area. For
                // example, 200 px of content plus a 48 px view gives a 248 px target.
                this.mContentOriginalHeight += view.Height;
                view.DetachFromParent();
                this.mContentLayout.AddView(view);
            });

            this.AddView(view);
        }

        /// <summary>
        /// Opção 2 para manipulação das views, todas são removidas
        /// do conteúdo do layout, e o valor da altura original é redefinida.
        /// </summary>
        public void RemoveViews()
        {
            this.mContentLayout.RemoveAllViews();
            // The target becomes zero, so Expand opens to nothing until views are added again.
            this.mContentOriginalHeight = 0;

            Collapse();
        }

        public LinearLayout GetContentView()
        {
            return mContentLayout;
        }

        private void SetImage(TypedArray attrsArray)
        {
            // -1 means the image attribute is absent from the XML. Otherwise the tint defaults to
            // ColorUtils.BLACK_54.
            int imageResource = attrsArray.GetResourceId(Resource.Styleable.ExpandCollapseView_expand_collapse_image, -1);

            // Se não for declara, não entra a imagem.
            if (imageResource == -1)
            {
                return;
            }

            Color colorFilter = attrsArray.GetColor(Resource.Styleable.ExpandCollapseView_expand_collapse_image_color, ColorUtils.BLACK_54);

            SetImage(imageResource, colorFilter);
        }

        public void SetImage(int resId, Color color)
        {
            mRightImage.SetImageDrawable(DrawableUtils.GetDrawable(resId, color));
        }

        private void SetText(TypedArray attrsArray)
        {

            // A string resource reference takes priority. Otherwise the literal attribute text is
            // used, or an empty string when none is given.
            int textResId = attrsArray.GetResourceId(Resource.Styleable.ExpandCollapseView_expand_collapse_text, -1);

            if (textResId != -1)
            {
                SetText(textResId);
                return;
            }

            string textString = attrsArray.GetText(Resource.Styleable.ExpandCollapseView_expand_collapse_text) ?? string.Empty;
            SetText(textString);
        }


        public void SetText(String text)
        {
            this.mTextView.Text = text;
        }

        public void SetText(int resId)
        {
            SetText(AndroidString.Get(resId));
        }
    }
}
