// Stands in for Mono.Android's Android.Text, Android.Text.Style and Android.Text.Method: text
// that keeps its characters and spans, the text event arguments, input types and filters.
// Html.FromHtml keeps the text with the tags stripped and the entities decoded.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Android.Runtime;
using Java.Lang;

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        Null = 0,
        ClassText = 1,
        ClassNumber = 2,
        ClassPhone = 3,
        ClassDatetime = 4,
        DateTimeVariationNormal = 0,
        NumberFlagSigned = 4096,
        NumberFlagDecimal = 8192,
        TextVariationNormal = 0,
        TextVariationEmailAddress = 32,
        TextVariationPersonName = 96,
        TextVariationPassword = 128,
        TextVariationVisiblePassword = 144,
        TextFlagCapCharacters = 4096,
        TextFlagCapWords = 8192,
        TextFlagCapSentences = 16384,
        TextFlagMultiLine = 131072,
        TextFlagNoSuggestions = 524288
    }

    [Flags]
    public enum SpanTypes
    {
        InclusiveExclusive = 17,
        InclusiveInclusive = 18,
        ExclusiveExclusive = 33,
        ExclusiveInclusive = 34
    }

    [Flags]
    public enum FromHtmlOptions
    {
        ModeLegacy = 0,
        ModeCompact = 63
    }

    public interface ISpanned : ICharSequence
    {
    }

    public interface ISpannable : ISpanned
    {
        void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags);
    }

    public interface IEditable : ISpannable
    {
    }

    public interface IInputFilter : IJavaObject
    {
    }

    public interface ITextWatcher : IJavaObject
    {
        void AfterTextChanged(IEditable s);

        void BeforeTextChanged(ICharSequence s, int start, int count, int after);

        void OnTextChanged(ICharSequence s, int start, int before, int count);
    }

    public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        public InputFilterLengthFilter(int max)
        {
            Max = max;
        }

        public int Max { get; }
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int beforeCount, int afterCount)
        {
            Text = text;
            Start = start;
            BeforeCount = beforeCount;
            AfterCount = afterCount;
        }

        /// <summary>The whole new text (a string, so ToString gives the text).</summary>
        public IEnumerable<char> Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable)
        {
            Editable = editable;
        }

        public IEditable Editable { get; }
    }

    /// <summary>Text with spans: the characters never change, the spans are kept with their ranges.</summary>
    public class SpannableString : Java.Lang.Object, ISpannable
    {
        private readonly string mText;
        private readonly List<(Java.Lang.Object What, int Start, int End, SpanTypes Flags)> mSpans = new List<(Java.Lang.Object, int, int, SpanTypes)>();

        public SpannableString(string source)
        {
            mText = source ?? string.Empty;
        }

        public SpannableString(ICharSequence source) : this(source?.ToString())
        {
            if (source is SpannableString spannable)
                mSpans.AddRange(spannable.mSpans);
        }

        public IReadOnlyList<(Java.Lang.Object What, int Start, int End, SpanTypes Flags)> Spans => mSpans;

        public char CharAt(int index) => mText[index];

        public int Length() => mText.Length;

        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            if (start < 0 || end > mText.Length || start > end)
                throw new IndexOutOfRangeException($"{start} ... {end} outside 0 ... {mText.Length}");
            mSpans.RemoveAll(s => ReferenceEquals(s.What, what));
            mSpans.Add((what, start, end, flags));
        }

        public override string ToString() => mText;
    }

    public class TextPaint : Android.Graphics.Paint
    {
        public TextPaint() { }
    }

    /// <summary>Lines as laid out by the text view that owns the layout: the host gives the line ends.</summary>
    public class Layout : Java.Lang.Object
    {
        private readonly Func<int, int> mLineEnd;

        public Layout(Func<int, int> lineEnd)
        {
            mLineEnd = lineEnd;
        }

        public int GetLineEnd(int line) => mLineEnd(line);
    }

    public static class Html
    {
        public static ISpanned FromHtml(string source) => FromHtml(source, FromHtmlOptions.ModeLegacy);

        public static ISpanned FromHtml(string source, FromHtmlOptions flags)
        {
            var text = source ?? string.Empty;
            text = Regex.Replace(text, @"<\s*br\s*/?\s*>", "\n", RegexOptions.IgnoreCase);
            // All other tags, such as p and b, vanish without the paragraph breaks or style spans
            // that the platform Html.fromHtml adds.
            text = Regex.Replace(text, @"<[^>]*>", string.Empty);
            text = System.Net.WebUtility.HtmlDecode(text);
            return new SpannableString(text);
        }
    }
}

namespace Android.Text.Style
{
    public abstract class CharacterStyle : Java.Lang.Object
    {
    }

    public abstract class ClickableSpan : CharacterStyle
    {
        public abstract void OnClick(Android.Views.View widget);
    }

    public class ForegroundColorSpan : CharacterStyle
    {
        public ForegroundColorSpan(int color)
        {
            ForegroundColor = color;
        }

        public int ForegroundColor { get; }
    }

    public class UnderlineSpan : CharacterStyle
    {
    }

    public class StrikethroughSpan : CharacterStyle
    {
    }

    public class StyleSpan : CharacterStyle
    {
        public StyleSpan(Android.Graphics.TypefaceStyle style)
        {
            Style = style;
        }

        public Android.Graphics.TypefaceStyle Style { get; }
    }

    public class TextAppearanceSpan : CharacterStyle
    {
        public TextAppearanceSpan(Android.Content.Context context, int appearance)
        {
            // The context is ignored and only the id is kept, where the platform span reads the
            // appearance's colour, size and typeface from it.
            Appearance = appearance;
        }

        public int Appearance { get; }
    }
}

namespace Android.Text.Method
{
    using Android.Runtime;

    public interface ITransformationMethod : IJavaObject
    {
    }

    public interface IKeyListener : IJavaObject
    {
    }

    public interface IMovementMethod : IJavaObject
    {
    }

    public class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        public static PasswordTransformationMethod Instance { get; } = new PasswordTransformationMethod();
    }

    public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
    {
        public static IMovementMethod Instance { get; } = new LinkMovementMethod();
    }

    /// <summary>Accepts only the given characters; the edit text asks Accepts before taking typed text.</summary>
    public class DigitsKeyListener : Java.Lang.Object, IKeyListener
    {
        private DigitsKeyListener(string accepted)
        {
            AcceptedChars = accepted;
        }

        public string AcceptedChars { get; }

        public bool Accepts(char c) => AcceptedChars.IndexOf(c) >= 0;

        public static DigitsKeyListener GetInstance(string accepted) => new DigitsKeyListener(accepted ?? string.Empty);
    }
}
