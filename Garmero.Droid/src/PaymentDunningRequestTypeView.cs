/*
 * Renders one selectable dunning-type card with a radio button, a fee title and a description.
 * Checking the radio button, either directly or by tapping the card, switches the border to the
 * primary colour and calls OnChecked; unchecking it restores the neutral border. A non-empty
 * denial reason marks the card as disabled: the reason is shown, the radio button and title are
 * dimmed, and tapping the card does nothing.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Garmero.Core;
using System;
using Android.Widget;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
	public class PaymentDunningRequestTypeView : LinearLayout
	{
		/// <summary>
		/// Invoked without a null check whenever the radio button becomes checked, so it must be
		/// assigned before the card can be checked.
		/// </summary>
		public Action<PaymentDunningRequestTypeView> OnChecked;
		public bool Checked
		{
			get => mRadioButton.Checked;
			set => mRadioButton.Checked = value;
		}

		/// <summary>
		/// A card counts as disabled exactly when a denial reason was given.
		/// </summary>
		public bool IsDisabled => !string.IsNullOrEmpty(mDenialReason);

		public PaymentDunningType PaymentDunningType { get; private set; }

		private readonly RadioButton mRadioButton;
		private readonly string mDenialReason;

		public PaymentDunningRequestTypeView(Context context, PaymentDunningType dunningType, string denialReason) : base(context)
		{
			LayoutParametersUtils.SetLayoutParams(this, LayoutParamsType.MATCH_PARENT, LayoutParamsType.WRAP_CONTENT);
			Inflate(Context, Resource.Layout.view_payment_dunning_request_type, this);

			PaymentDunningType = dunningType;
			mDenialReason = denialReason;

			var title = FindViewById<TextView>(Resource.Id.title);
			var reason = FindViewById<TextView>(Resource.Id.reason);
			var body = FindViewById<TextView>(Resource.Id.body);
			mRadioButton = FindViewById<RadioButton>(Resource.Id.radio_button);

			mRadioButton.CheckedChange += (object sender, CompoundButton.CheckedChangeEventArgs args) =>
			{
				if (args.IsChecked)
				{
					SetBackgroundStrokeColor(ColorUtils.PRIMARY);
					OnChecked(this);
				}
				else
				{
					SetBackgroundStrokeColor(ColorUtils.BLACK_12);
				}
			};

			// Tapping the card only ever checks it, never unchecks it, and taps are ignored while
			// the card is disabled. Unchecking has to be done through Checked.
			Click += (object sender, EventArgs args) =>
			{
				if (mRadioButton.Checked || IsDisabled)
					return;

				mRadioButton.Checked = true;
			};

			mRadioButton.Text = AndroidString.Translate(dunningType);

			title.Text = $"Custo da recuperação {PaymentDunningService.GetDunningTypeFeeFormatted(dunningType)}";
			body.Text = PaymentDunningService.BuildTypeSelectionMessage(dunningType);

			if (!string.IsNullOrEmpty(mDenialReason))
			{
				reason.Text = mDenialReason;

				ViewVisibilityUtils.SetVisible(reason, true);

				ViewUtils.SetDisabledWithAlpha(mRadioButton);
				ViewUtils.SetDisabledWithAlpha(title);
			}

			// SetBackgroundStrokeColor casts the background to GradientDrawable, so this resource
			// has to be set before the first stroke colour is applied.
			this.SetBackgroundResource(Resource.Drawable.round_all_corners_4dp_white_smoke);
			this.SetBackgroundStrokeColor(ColorUtils.BLACK_12);
		}

		private void SetBackgroundStrokeColor(Color color)
		{
			// GradientDrawable.SetStroke takes its width in pixels, so the border is 4 px on every
			// screen density.
			Background.Cast<GradientDrawable>().SetStroke(4, color);
		}
	}
}
