/*
 * Concrete spinner adapter whose row text comes from a named property of each item, or from its
 * ToString, optionally translated and suffixed. The setters only store settings and do not call
 * NotifyDataSetChanged, so changes show on the next row build. Because the base class derives
 * HasPrompt from PromptText, setting a non-empty prompt adds the prompt row and shifts every
 * position.
 */
using Android.Content;
using Android.Widget;
using Garmero.Core;

namespace Garmero.Droid
{
    public class DefaultGarmeroSpinnerAdapter<T> : BaseGarmeroSpinnerAdapter<T>
    {
        private string mPropertyToBind;
        private string mTranslatePrefix;
        private string mTextToConcatAtEnd;
        private string mPrompt;
        private bool mShouldTranslate;

        protected override string PromptText
        {
            get
            {
                return mPrompt;
            }
        }

        /// <summary>
        /// Takes the fragment's context at construction time.
        /// </summary>
        public DefaultGarmeroSpinnerAdapter(BaseFragment fragment) : this(fragment.Context)
        {

        }

        public DefaultGarmeroSpinnerAdapter(Context context) : base(context)
        {

        }

        public void SetPrompt(int promptResId)
        {
            SetPrompt(AndroidString.Get(promptResId));
        }
        public void SetPrompt(string prompt)
        {
            mPrompt = prompt;
        }
        public void SetPropertyToBind(string propertyName)
        {
            mPropertyToBind = propertyName;
        }
        /// <summary>
        /// Setting a prefix also turns translation on.
        /// </summary>
        public void SetTranslatePrefix(string prefix)
        {
            mTranslatePrefix = prefix;
            ShouldTranslate(true);
        }
        public void ShouldTranslate(bool translate)
        {
            mShouldTranslate = translate;
        }
        public void SetConcatAtEndText(string text)
        {
            mTextToConcatAtEnd = text;
        }

        /// <summary>
        /// Text is built in a fixed order: the property value or ToString, then translation (with
        /// the prefix if one is set), then the suffix. For example, property value "A" with suffix
        /// " x" and no translation gives "A x".
        /// </summary>
        protected override void Bind(TextView textSpinner, T obj, bool isDropdown)
        {
            string text;

            if (mPropertyToBind.IsNotNull())
                text = obj.GetPropertyValue<object>(mPropertyToBind).ToString();
            else
                text = obj.ToString();

            if (mShouldTranslate)
            {
                if (mTranslatePrefix.IsNotNull())
                    text = Locales.Translate(text, mTranslatePrefix);
                else
                    text = Locales.Translate(text);
            }

            if (!string.IsNullOrEmpty(mTextToConcatAtEnd))
                text += mTextToConcatAtEnd;

            textSpinner.Text = text;
        }
    }
}
