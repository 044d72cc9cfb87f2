/*
 * Wraps one View in a chainable animator: call Create, optionally set the duration or end action,
 * then call an Animate method. The defaults are 200 ms with a decelerate interpolator. Only the
 * alpha animation runs the end action; the width and Y animations ignore it.
 */
using Android.Animation;
using Android.Views;
using Android.Views.Animations;
using System;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
	public class ViewAnimator
	{
		private readonly View mView;

		private int mDuration;
		private readonly ITimeInterpolator mInterpolator;

		private Action mEndAction;

		/// <summary>
		/// Private, so instances come only from Create.
		/// </summary>
		private ViewAnimator(View view)
		{
			mView = view;

			mInterpolator = new DecelerateInterpolator();
			mDuration = 200;
		}

		public void AnimateAlpha(float from, float to)
		{
			// Snaps to the start value first so the fade always begins from it.
			mView.Alpha = from;
			AnimateAlpha(to);
		}

		public void AnimateAlpha(float to)
		{
			mView.Animate()
				 .Alpha(to)
				 .SetDuration(mDuration)
				 .SetInterpolator(mInterpolator)
					  .WithEndAction(RunnableImpl.Create(mEndAction))
				 .Start();
		}

		public void AnimateWidth(float width)
		{
			Utils.Views.AnimationUtils.SetWidth(mView, (int) width, mDuration, mInterpolator);
		}

		public void AnimateY(float y)
		{
			mView.Animate()
			  .SetDuration(mDuration)
			  .Y(y)
			  .SetInterpolator(mInterpolator)
			  .Start();
		}

		/// <summary>
		/// Each Animate method reads the settings when it is called, so set them before calling it.
		/// </summary>
		public ViewAnimator WithDuration(int duration)
		{
			mDuration = duration;
			return this;
		}

		public ViewAnimator WithEndAction(Action endAction)
		{
			mEndAction = endAction;
			return this;
		}

		public static ViewAnimator Create(View view)
		{
			return new ViewAnimator(view);
		}
	}
}
