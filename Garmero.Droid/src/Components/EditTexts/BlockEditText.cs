using System;
using Android.Content;
using Android.Util;
using Android.Widget;

namespace Garmero.Droid.Components.EditTexts
{
    /// <summary>
    /// Field for a short code typed block by block (SMS token, last card digits). The number of
    /// blocks is the layout's android:maxLength (6 when absent); OnTextCompleted fires with the
    /// code once every block is filled.
    /// </summary>
    public class BlockEditText : EditText
    {
        private const string ANDROID_NAMESPACE = "http://schemas.android.com/apk/res/android";
        private const int DEFAULT_BLOCK_COUNT = 6;

        public int BlockCount { get; }

        public event Action<string> OnTextCompleted;

        public bool IsCompleted => (Text?.Length ?? 0) >= BlockCount;

        public BlockEditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            BlockCount = attrs?.GetAttributeIntValue(ANDROID_NAMESPACE, "maxLength", DEFAULT_BLOCK_COUNT) ?? DEFAULT_BLOCK_COUNT;

            TextChanged += (sender, e) =>
            {
                SetError(false);

                if (IsCompleted)
                {
                    OnTextCompleted?.Invoke(Text);
                }
            };
        }

        /// <summary>
        /// Shows the blocks in the warning colour while the code is wrong.
        /// </summary>
        public void SetError(bool hasError)
        {
            SetTextColor(hasError ? ColorUtils.WARNING : ColorUtils.BLACK_87);
        }

        public void Focus()
        {
            RequestFocus();
            Keyboard.Show(this);
        }
    }
}
