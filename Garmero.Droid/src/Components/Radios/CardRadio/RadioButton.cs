/*
 * A card-styled option that wraps a native Android radio button with title, body and
 * disabled-message text inflated from a layout. The inner button is made non-clickable, so its
 * state changes through the IsChecked setter, called from XML attributes, code or the card's click
 * listener. Each accepted set raises CheckedChanged. Disable and Enable dim or restore the
 * children and toggle Enabled, which the setter checks before changing anything.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.CardView.Widget;
using Garmero.Core.Managers;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils.Views;
using System;

namespace Garmero.Droid.Components.Radios.CardRadio
{
    public class RadioButton : CardView
    {
        #region Fields

        private CustomTextView mTitleText;
        private CustomTextView mBodyText;
        private TextView mDisabledMessageText;
        private Android.Widget.RadioButton mRadioButton;

        #endregion

        #region Properties

        public bool IsChecked
        {
            get => mRadioButton.Checked;
            set
            {
                // Logging runs before the Enabled check, so ignored sets on a disabled card are
                // tracked too.
                MobileAlertManager.TrackAction("RadioButton.IsChecked", $"Setou {value} - Estado atual: {mRadioButton.Checked} - Enabled? {Enabled}");

                if (!Enabled)
                    return;

                mRadioButton.Checked = value;
                // Fires on every accepted set, even when the value is unchanged or false, with
                // this card as both sender and argument.
                CheckedChanged?.Invoke(this, this);
            }
        }

        public string Title
        {
            get => mTitleText.Text;
            set => mTitleText.Text = value;
        }

        public string Body
        {
            get => mBodyText.Text;
            set => mBodyText.Text = value;
        }


        #endregion

        #region Events

        public event EventHandler<RadioButton> CheckedChanged;

        #endregion

        #region Constructor

        public RadioButton(Context context) : base(context)
        {
            Init(context, null);
        }

        public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(context, attrs);
        }

        private void Init(Context context, IAttributeSet attrs)
        {
            // Must run before the lookups below, since every child field stays null until the
            // layout is inflated into this card.
            Inflate(context, Resource.Layout.CardRadioButtonComponent, this);

            mRadioButton = FindViewById<Android.Widget.RadioButton>(Resource.Id.btn_radio);
            mTitleText = FindViewById<CustomTextView>(Resource.Id.title_textview);
            mBodyText = FindViewById<CustomTextView>(Resource.Id.body_textview);
            mDisabledMessageText = FindViewById<TextView>(Resource.Id.disabled_message_textview);

            

            if (attrs != null)
            {
                var a = context.ObtainStyledAttributes(attrs, Resource.Styleable.CardRadioButton);

                Title = a.GetString(Resource.Styleable.CardRadioButton_crb_title, string.Empty);
                Body = a.GetString(Resource.Styleable.CardRadioButton_crb_body, string.Empty);
                // Goes through the setter, so the checked state from XML also raises
                // CheckedChanged, though nothing can have subscribed yet.
                IsChecked = a.GetBoolean(Resource.Styleable.CardRadioButton_crb_isChecked, false);
            }

            // The inner button is display-only; its Checked value is set only through IsChecked.
            mRadioButton.Clickable = false;
        }

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            // Clicks only ever check the card; unchecking has to come from code setting IsChecked
            // to false.
            this.SetOnClickListener(() =>
            {
                MobileAlertManager.TrackAction("RadioButton.OnAttachedToWindow", $"Clicou. Estado atual: {IsChecked}");
                if (IsChecked)
                    return;
                IsChecked = true;
            });

            // Reapplied on every attach, replacing any radius or elevation set earlier.
            Radius = 4f;
            Elevation = 4f;
            PreventCornerOverlap = false;
        }

        #endregion

        #region Public API

        /// <summary>
        /// A null, empty or whitespace message hides the message line instead of showing blank
        /// text.
        /// </summary>
        public void Disable(string message = null)
        {
            if (string.IsNullOrWhiteSpace(message))
            {
                mDisabledMessageText.SetVisible(false);
            }
            else
            {
                mDisabledMessageText.SetVisible(true);
                mDisabledMessageText.Text = message;
            }

            mTitleText.SetDisabledWithAlpha();
            mRadioButton.SetDisabledWithAlpha();
            mBodyText.SetDisabledWithAlpha();
            Enabled = false;
        }

        public void Enable()
        {
            // The message is always hidden, so a later Disable call must pass it again.
            mDisabledMessageText.SetVisible(false);

            mTitleText.SetEnabledWithAlpha();
            mRadioButton.SetEnabledWithAlpha();
            mBodyText.SetEnabledWithAlpha();
            Enabled = true;
        }

        #endregion
    }
}
