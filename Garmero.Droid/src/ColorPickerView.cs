using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace Garmero.Droid
{
    /// <summary>
    /// Hue strip for picking a colour: touching it at a point picks the fully saturated colour of
    /// that hue (left red, through yellow, green, cyan, blue and magenta, back to red on the
    /// right). The view shows the current colour; each pick is reported to the listener.
    /// </summary>
    public class ColorPickerView : View
    {
        public interface OnColorChangedListener
        {
            void OnColorChanged(int color);
        }

        private Color mColor = Color.White;
        private OnColorChangedListener mOnColorChangedListener;

        public ColorPickerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Touch += (sender, e) =>
            {
                if (Width > 0 && (e.Event.Action == MotionEventActions.Down || e.Event.Action == MotionEventActions.Move))
                {
                    var hue = Math.Min(Math.Max(e.Event.GetX() / Width, 0f), 1f) * 360f;
                    SetColor(FromHue(hue));
                    mOnColorChangedListener?.OnColorChanged((int)mColor);
                }

                e.Handled = true;
            };
        }

        public Color GetColor() => mColor;

        public void SetColor(Color color)
        {
            mColor = color;
            SetBackgroundColor(color);
        }

        public void SetColor(int color) => SetColor(new Color(color));

        public void SetOnColorChangedListener(OnColorChangedListener listener)
        {
            mOnColorChangedListener = listener;
        }

        /// <summary>
        /// Full saturation and brightness; hue in degrees (0 to 360).
        /// </summary>
        private static Color FromHue(float hue)
        {
            var sector = (int)(hue / 60f) % 6;
            var rising = (int)Math.Round(255 * (hue / 60f - Math.Floor(hue / 60f)));
            var falling = 255 - rising;

            switch (sector)
            {
                case 0: return Color.Argb(255, 255, rising, 0);
                case 1: return Color.Argb(255, falling, 255, 0);
                case 2: return Color.Argb(255, 0, 255, rising);
                case 3: return Color.Argb(255, 0, falling, 255);
                case 4: return Color.Argb(255, rising, 0, 255);
                default: return Color.Argb(255, 255, 0, falling);
            }
        }
    }
}
