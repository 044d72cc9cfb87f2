/*
 * Draws a vertical progress indicator: a row of circle items joined by lines, with one selected
 * step drawn in its own colour and an optional description below. The step count comes from the
 * stepsQuantity XML attribute. Every SetSelected call rebuilds all items through Init.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Droid.Utils.Views;
using static Android.Graphics.Color;

namespace Garmero.Droid
{
    public class StepView : LinearLayout
    {
        private readonly Context mContext;
        private View mView;
        private readonly int mStepsQuantity;
        /// <summary>
        /// Starts at position -1 with an empty description, so no circle is highlighted and the
        /// description is hidden until SetSelected is called.
        /// </summary>
        private (int Position, string Description, Color Color) mSelectedStep = (-1, string.Empty, ColorUtils.PRIMARY);

        public StepView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Orientation = Orientation.Vertical;
            mContext = context;
            mView = LayoutInflater.From(context).Inflate(Resource.Layout.view_step, null);
            AddView(mView);
            var a = context.ObtainStyledAttributes(attrs, Resource.Styleable.StepView, 0, 0);
            // A missing attribute gives 0, and then Init inflates no items.
            mStepsQuantity = a.GetInteger(Resource.Styleable.StepView_stepsQuantity, 0);
            Init();
        }

        public void SetSelected(int position, string description, Color color)
        {
            if (position > mStepsQuantity)
            {
                return;
            }

            // The leading space means the stored description is never empty, so after any
            // SetSelected call the description shows, even when "" is passed.
            mSelectedStep = (position, $" {description}", color);
            Init();
        }

        private void Init()
        {
            var stepsRoot = mView.FindViewById<LinearLayout>(Resource.Id.steps_root);
            stepsRoot.RemoveAllViews();

            for (int i = 0; i < mStepsQuantity; i++)
            {
                View itemView = LayoutInflater.From(mContext).Inflate(Resource.Layout.view_step_item, null);
                var lineView = itemView.FindViewById<ImageView>(Resource.Id.line_step);

                if (i == 0)
                {
                    // The first item has no connector line, because lines join each circle to the
                    // one before it.
                    lineView.SetVisible(false);
                }
                else
                {
                    lineView.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.line_step, ColorUtils.BLACK_54));
                }

                itemView.SetImageViewDrawable(Resource.Id.circle_white, Resource.Drawable.circle_filled, ColorUtils.BLACK_54);

                // Positions are zero-based: SetSelected(2, ...) highlights the third circle.
                if (mSelectedStep.Position == i)
                {
                    itemView.FindViewById<ImageView>(Resource.Id.circle_white).SetVisible(false);
                    itemView.FindViewById<ImageView>(Resource.Id.circle_black).SetVisible(true);

                    var circle = itemView.FindViewById<ImageView>(Resource.Id.circle_color);
                    circle.SetVisible(true);
                    circle.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.circle_step_color, mSelectedStep.Color));
                }

                stepsRoot.AddView(itemView);
            }

            var stepDescription = mView.FindViewById<TextView>(Resource.Id.step_description);

            if (!String.IsNullOrEmpty(mSelectedStep.Description))
            {
                stepDescription.SetVisible();
                stepDescription.Text = mSelectedStep.Description;
                stepDescription.SetTextColor(mSelectedStep.Color);
                // Widths are compared after layout. For example, a 300 px steps row and 120 px
                // text set the text width to 305 px.
                stepDescription.Post(() =>
                {
                    if (stepsRoot.GetWidthInPx() > stepDescription.GetWidthInPx())
                    {
                        stepDescription.SetWidth(stepsRoot.GetWidthInPx() + 5);
                    }
                });
            }
            else
            {
                stepDescription.SetVisible(false);
            }
        }
    }
}
