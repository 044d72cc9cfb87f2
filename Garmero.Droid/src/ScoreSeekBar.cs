/*
 * Horizontal score picker: a row of numbered dots from 0 to dotCount - 1, with a floating card
 * that highlights the selected dot and follows the finger. Init inflates the layout and the dots.
 * On the next UI pass it records each dot's x range in positions and builds the first card over
 * dot 0. Touch down and move events map the finger's x to a dot index through those ranges. A new
 * index updates SelectedScore and swaps the card, fading the old one out. Touches that arrive
 * before the ranges are recorded select nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Animation;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.CardView.Widget;
using Garmero.Core;

namespace Garmero.Droid
{
	public class ScoreSeekBar : FrameLayout, View.IOnTouchListener
    {
        private Context context;

		private LinearLayout layoutDots;
		private Dictionary<int, View> scores;
		private Dictionary<int, Tuple<float, float>> positions;
		private int dotCount;
		private float dX;
		private FrameLayout mainFrameItem;
		
		/// <summary>
		/// Stays -1 until a touch selects a dot. The card built over dot 0 at startup does not
		/// change it.
		/// </summary>
		public int SelectedScore = -1;
		private CardView lastCard;

		public ScoreSeekBar(Context context, int dotCount):base(context)
		{
			this.dotCount = dotCount;
            Init(context);
		}

        public void Init(Context context)
        {
            LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

            this.context = context;

            scores = new Dictionary<int, View>();
            positions = new Dictionary<int, Tuple<float, float>>();

            var view = LayoutInflater.FromContext(context).Inflate(Resource.Layout.score_seek_bar, this);
            mainFrameItem = view.FindViewById<FrameLayout>(Resource.Id.frameMainItem);
            layoutDots = view.FindViewById<LinearLayout>(Resource.Id.layoutDots);
            // WeightSum equals the dot count and each dot gets weight 1, so the dots share the
            // row's width equally.
            layoutDots.WeightSum = dotCount;

            for (int i = 0; i < dotCount; i++)
            {
                var item = BuildScoreView(i);
                layoutDots.AddView(item);
            }

            mainFrameItem.SetOnTouchListener(this);

            // Dot positions exist only after layout, hence the Post. Each range is (left x, left x
            // + width).
            view.Post(() => {
                for (int i = 0; i < layoutDots.ChildCount; i++)
                {
                    var item = layoutDots.GetChildAt(i);
                    positions.Add(i, Tuple.Create(item.GetX(), item.GetX() + item.Width));
                }

                BuildSelectedScoreView(0);
            });
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    // The finger's x offset from the touched frame's left edge on screen. This
                    // value is matched against the recorded dot ranges.
                    dX = e.RawX - Utils.Phone.ScreenUtils.GetPositionXOnScreen(v);
                    SelectPosition(dX);
                    break;

                case MotionEventActions.Move:
                    dX = e.RawX - Utils.Phone.ScreenUtils.GetPositionXOnScreen(v);
                    SelectPosition(dX);
                    break;
                // Other actions, such as Up, return false and leave the event unconsumed.
                default:
                    return false;
            }
            return true;
        }

        //PRIVATE METHODS
        private View BuildScoreView(int position)
        {
            var viewItem = (LinearLayout)LayoutInflater.FromContext(context).Inflate(Resource.Layout.item_dot, null);
            viewItem.FindViewById<TextView>(Resource.Id.txtDot).Text = position.ToString();

            viewItem.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, PixelConvert.DpToPx(48)) { Gravity = GravityFlags.Center };
            ViewUtils.SetStroke(viewItem, 1, ColorString.BLACK_12);
            DrawableUtils.SetColor(viewItem.Background, ColorString.WHITE);

            var layoutParams = viewItem.LayoutParameters != null ?
                (LinearLayout.LayoutParams)viewItem.LayoutParameters :
                new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

            layoutParams.Weight = 1;
            viewItem.LayoutParameters = layoutParams;

            scores.Add(position, viewItem);
            return viewItem;
        }

        private void BuildSelectedScoreView(int position)
        {
            // For the first card there is no earlier card, and that card is left invisible. Later
            // cards are made visible before they animate in.
            var isFirst = true;
            if (lastCard != null)
            {
                RemoveSelectedScoreView(lastCard);
                isFirst = false;
            }

            var selectedItem = scores[position];
            var cardView = (CardView)LayoutInflater.FromContext(context).Inflate(Resource.Layout.item_selected_score_client_dot, null);
            // The card is 10 px wider than its dot and 56 dp tall, so it overhangs the 48 dp dot
            // row.
            cardView.LayoutParameters = new FrameLayout.LayoutParams(selectedItem.Width + 10, PixelConvert.DpToPx(56));
            cardView.FindViewById<TextView>(Resource.Id.txtDot).Text = position.ToString();

            Utils.Views.ViewVisibilityUtils.SetInvisible(cardView, true);

            mainFrameItem.AddView(cardView);
            lastCard = cardView;

            // Starts at 70% scale and fully transparent, then grows back to full size and opacity
            // over 200 ms.
            cardView.ScaleX -= 0.3f;
            cardView.ScaleY -= 0.3f;
            cardView.Alpha = 0;

            cardView.Post(() =>
            {
                if (!isFirst)
                    Utils.Views.ViewVisibilityUtils.SetVisible(cardView, true);

                cardView.Animate().ScaleYBy(0.3f).ScaleXBy(0.3f).Alpha(1).SetDuration(200).Start();
                // Centers the card over its dot. Example: a dot at x 100 with width 60 and a card
                // of width 70 give x 100 - 5 = 95.
                cardView.SetX(selectedItem.GetX() - (cardView.Width - selectedItem.Width) / 2);
            });
        }

        private void SelectScore(int position)
        {
            // A card is built only when the position is one of the dot keys.
            foreach (var item in scores)
                if (item.Key == position)
                    BuildSelectedScoreView(position);
        }

        private void SelectPosition(float x)
        {
            // An x exactly on a boundary, or outside every range, matches no dot and keeps the
            // current selection. Adjacent ranges share only their strict endpoints, so Single
            // finds exactly one match.
            if (positions.Any(arg => x > arg.Value.Item1 && x < arg.Value.Item2))
            {
                var position = positions.Where(arg => x > arg.Value.Item1 && x < arg.Value.Item2).Single().Key;
                // Further moves within the same dot do nothing.
                if (position != SelectedScore)
                {
                    SelectedScore = position;
                    SelectScore(SelectedScore);
                }
            }
        }

        private void RemoveSelectedScoreView(CardView cardView)
        {
            // The old card shrinks and fades over 400 ms and is removed from the frame 400 ms
            // later, in step with the fade.
            cardView.Animate().ScaleYBy(-0.3f).ScaleXBy(-0.3f).Alpha(0).SetDuration(400).Start();

            var animator = new ValueAnimator();
            animator.SetDuration(350);
            animator.SetIntValues((int)ColorUtils.PRIMARY, (int)ColorUtils.WHITE);
            animator.Update += delegate (object sender, ValueAnimator.AnimatorUpdateEventArgs e) {
                cardView.SetCardBackgroundColor((int)e.Animation.AnimatedValue);
            };

            ActionUtils.RunAfter(() => mainFrameItem.RemoveView(cardView), 400);
        }
    }
}
