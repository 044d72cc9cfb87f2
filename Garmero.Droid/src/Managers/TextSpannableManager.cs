/*
 * Turns text carrying inline markers such as ~bold!...!bold~, plus hex color codes, into an
 * Android SpannableString. The constructor strips every marker and hex code to get the plain text
 * that becomes the spannable's content. Apply then runs one pass per marker kind present. Each
 * pass matches markers in the original coded text, strips nested markers from the captured text
 * and locates it in the plain text by ordinal search to place the span. Span positions therefore
 * come from searching the plain string, not from offsets in the coded one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Garmero.Core;
using Garmero.Droid.Implementations;

namespace Garmero.Droid.Managers
{
    /// <summary>
    /// This class converts custom texts (in String) into SpannableString.
    /// </summary>
    public class TextSpannableManager
    {
        /// <summary>
        /// Tag names mapped to their styles. The keys are also the literal names matched in the
        /// ~name!...!name~ markers.
        /// </summary>
        private readonly Dictionary<string, TypefaceStyle> mTypefaces;
        private readonly SpannableString mSpannableString;
        /// <summary>
        /// Source text with markers. Every Apply pass scans this string.
        /// </summary>
        private readonly string mTextWithCodes;
        /// <summary>
        /// Text with all markers and hex codes removed. It is the spannable's content, and span
        /// positions are found by searching it.
        /// </summary>
        private readonly string mPlainText;

        /// <summary>
        /// Configures the received text inside of SpannableString.
        /// </summary>
        /// <param name="text"></param>
        public TextSpannableManager(string text)
        {
            mTypefaces = new Dictionary<string, TypefaceStyle>
            {
                { "bold", TypefaceStyle.Bold },
                { "italic", TypefaceStyle.Italic },
                { "boldItalic", TypefaceStyle.BoldItalic }
            };

            mTextWithCodes = text;
            mPlainText = RemoveAllCodes(mTextWithCodes);
            // The spannable is built once here, so spans from Apply and AddClickableSentence
            // accumulate on this same returned instance.
            mSpannableString = new SpannableString(mPlainText);
        }

        /// <summary>
        /// Applies styles (colors, fonts, etc) inside of SpannableString based in custom tags. Available tags:
        /// <para /> ~underline!text!underline~
        /// <para /> ~link!text!link~
        /// <para /> ~strike!text!strike~
        /// <para /> ~color-green!text!color~
        /// <para /> ~#FFF5AF~
        /// <para /> ~bold!text!bold~
        /// <para /> ~italic!text!italic~
        /// <para /> ~boldItalic!text!boldItalic~
        /// </summary>
        public SpannableString Apply()
        {
            // Blank input, or text that lost nothing when markers were stripped, needs no spans.
            // Example: 'Pay ~bold!now!bold~' becomes the plain text 'Pay now'. The bold pattern
            // captures 'now', which is found at index 4, so a bold span covers 4 to 7.
            if (string.IsNullOrWhiteSpace(mTextWithCodes) || mTextWithCodes == mPlainText)
                return mSpannableString;

            if (mTextWithCodes.Contains("~underline!")) ApplyUnderline();
            if (mTextWithCodes.Contains("~link!")) ApplyLink();
            if (mTextWithCodes.Contains("~strike!")) ApplyStrikeThrough();
            if (mTextWithCodes.Contains("~color-")) ApplyTextColorFromName();
            if (ColorUtils.HasHexColor(mTextWithCodes)) ApplyTextColor();
            // This is a loose check: 'bold' anywhere, even inside an ordinary word, passes.
            // ApplyTypefaces therefore checks again for the full '~name!' opener.
            if (mTypefaces.Keys.Any(key => mTextWithCodes.Contains(key))) ApplyTypefaces();

            return mSpannableString;
        }

        /// <summary>
        /// Defines a clickable section on the SpannableString where the user can perform an action.
        /// </summary>
        /// <param name="sentence">Sentence where the user can perform the action.</param>
        /// <param name="onClick">Action to be executed after the user clicks on the defined section.</param>
        public SpannableString AddClickableSentence(string sentence, Action onClick)
        {
            // Throws when the sentence is absent from the plain text. Otherwise the span covers
            // its first ordinal occurrence, and each call adds another clickable span.
            if (!mPlainText.Contains(sentence))
                throw new ArgumentException("\"" + mPlainText + "\" não possui a frase \"" + sentence + "\"");

            var clickableActionStart = mPlainText.IndexOf(sentence, StringComparison.Ordinal);
            var clickableActionEnd = clickableActionStart + sentence.Length;

            mSpannableString.SetSpan(new ClickableSpanImpl(onClick), clickableActionStart, clickableActionEnd,
                SpanTypes.ExclusiveExclusive);

            return mSpannableString;
        }

        #region PRIVATE METHODS

        private void ApplyUnderline()
        {
            var underlineRegex = new Regex(@"~underline!(.*?)!underline~");

            foreach (Match match in underlineRegex.Matches(mTextWithCodes))
            {
                // Nested markers inside the captured text are stripped so it can match the plain
                // text. The span lands on the first occurrence of that text in mPlainText.
                var textToBeModified = RemoveAllCodes(match.Groups[1].ToString());

                var textStart = mPlainText.IndexOf(textToBeModified, StringComparison.Ordinal);
                var textEnd = textStart + textToBeModified.Length;

                mSpannableString.SetSpan(new UnderlineSpan(), textStart, textEnd, SpanTypes.ExclusiveExclusive);
            }
        }

        private void ApplyLink()
        {
            var linkRegex = new Regex(@"~link!(.*?)!link~");

            foreach (Match match in linkRegex.Matches(mTextWithCodes))
            {
                var textToBeModified = RemoveAllCodes(match.Groups[1].ToString());

                var textStart = mPlainText.IndexOf(textToBeModified, StringComparison.Ordinal);
                var textEnd = textStart + textToBeModified.Length;

                // Links get an underline plus the LINK color. No click handling is attached here.
                mSpannableString.SetSpan(new UnderlineSpan(), textStart, textEnd, SpanTypes.ExclusiveExclusive);
                mSpannableString.SetSpan(new ForegroundColorSpan(ColorUtils.LINK), textStart, textEnd, SpanTypes.ExclusiveExclusive);
            }
        }

        private void ApplyStrikeThrough()
        {
            var strikeRegex = new Regex(@"~strike!(.*?)!strike~");

            foreach (Match match in strikeRegex.Matches(mTextWithCodes))
            {
                var textToBeModified = RemoveAllCodes(match.Groups[1].ToString());

                var strikeStart = mPlainText.IndexOf(textToBeModified, StringComparison.Ordinal);
                var strikeEnd = strikeStart + textToBeModified.Length;

                mSpannableString.SetSpan(new StrikethroughSpan(), strikeStart, strikeEnd, SpanTypes.ExclusiveExclusive);
            }
        }

        private void ApplyTextColor()
        {
            // Matches '#' followed by six or three hex digits anywhere in the coded text. Codes
            // the helper cannot parse are skipped below.
            var hexColorRegex = new Regex(@"#(([0-9a-fA-F]{2}){3}|([0-9a-fA-F]){3})");

            foreach (Match match in hexColorRegex.Matches(mTextWithCodes))
            {
                var hexColor = match.Groups[0].ToString();

                if (!ColorUtils.TryParseColor(hexColor, out var color))
                    continue;

                //Apply the color.
                var hexStart = mTextWithCodes.IndexOf(hexColor, StringComparison.Ordinal);
                // Takes the coded text from the first occurrence of this hex code to the end. With
                // no '!hex~' closer after it, the candidate text runs to the end of the string.
                var sentenceAfterHex = mTextWithCodes.Substring(hexStart, mTextWithCodes.Length - hexStart);

                //Clean the following text.
                if (sentenceAfterHex.Contains("!hex~"))
                    sentenceAfterHex = sentenceAfterHex.Substring(0, sentenceAfterHex.IndexOf("!hex~", StringComparison.Ordinal));

                //Remove codes like "~ !"
                var textToBeModified = RemoveAllCodes(sentenceAfterHex);

                // The stripped sentence is located in the plain text, so the span starts where
                // that text first appears there.
                var sentenceStart = mPlainText.IndexOf(textToBeModified, StringComparison.Ordinal);
                var sentenceEnd = sentenceStart + textToBeModified.Length;

                mSpannableString.SetSpan(new ForegroundColorSpan(color), sentenceStart, sentenceEnd, SpanTypes.ExclusiveExclusive);
            }
        }

        private void ApplyTextColorFromName()
        {
            // A working copy of the plain text. After each colored phrase is used, it is
            // overwritten in the copy with the same number of '*'. Lengths and offsets stay
            // aligned, and a repeated phrase resolves to its next occurrence. Example:
            // '~color-green!ok!color~ and ~color-red!ok!color~' gives the plain text 'ok and ok'.
            // The first 'ok' is colored at 0, the copy becomes '** and ok', and the second is
            // found at 7.
            var mPlainTextToReplace = mPlainText;
            var colorFromNameRegex = new Regex(@"~color-(.*?)!(.*?)!color~");

            foreach (Match match in colorFromNameRegex.Matches(mTextWithCodes))
            {
                // Group 1 is the color name after 'color-', and group 2 is the text between the
                // markers.
                var color = ColorUtils.GetColor(match.Groups[1].ToString());
                var textToBeModified = RemoveAllCodes(match.Groups[2].ToString());
                var textStart = mPlainTextToReplace.IndexOf(textToBeModified, StringComparison.Ordinal);
                var textEnd = textStart + textToBeModified.Length;

                mPlainTextToReplace = StringUtils.ReplaceFirst(mPlainTextToReplace, textToBeModified, new string('*', textToBeModified.Length));
                mSpannableString.SetSpan(new ForegroundColorSpan(color), textStart, textEnd, SpanTypes.ExclusiveExclusive);
            }
        }

        private void ApplyTypefaces()
        {
            foreach (var typeface in mTypefaces.Keys)
            {
                if (!mTextWithCodes.Contains("~" + typeface + "!"))
                    continue;

                var typefaceRegex = new Regex(@"~" + typeface + "!(.*?)!" + typeface + "~");

                foreach (Match match in typefaceRegex.Matches(mTextWithCodes))
                {
                    var textToBeModified = RemoveAllCodes(match.Groups[1].ToString());

                    var textStart = mPlainText.IndexOf(textToBeModified, StringComparison.Ordinal);
                    var textEnd = textStart + textToBeModified.Length;

                    // Typeface spans use inclusive flags, unlike the exclusive spans used
                    // elsewhere in this class.
                    mSpannableString.SetSpan(new StyleSpan(mTypefaces[typeface]), textStart, textEnd, SpanTypes.InclusiveInclusive);
                }
            }
        }

        private string RemoveAllCodes(string text)
        {
            // Lazily matches either an opening marker '~...!' or a closing one '!...~', one per
            // pass, until none remains. Example: '~bold!now!bold~' loses '~bold!', then '!bold~',
            // leaving 'now'.
            var codesRegex = new Regex(@"(~(.*?)!)|(!(.*?)~)");
            var cleanCodes = true;
            var sentence = text;

            while (cleanCodes)
            {
                var code = codesRegex.Match(sentence);

                if (!code.Success)
                {
                    cleanCodes = false;
                    continue;
                }

                var builder = new StringBuilder(sentence);
                var replaceWith = code.Groups[0].ToString();

                // Runs of '!' in the match are collapsed, but the collapsed form is used only if
                // it actually occurs in the sentence. Otherwise the raw match is removed.
                while (replaceWith.Contains("!!"))
                    replaceWith = replaceWith.Replace("!!", "!");

                if (!sentence.Contains(replaceWith))
                    replaceWith = code.Groups[0].ToString();

                // StringBuilder.Replace removes every occurrence of the matched marker, not just
                // this one. Each pass removes at least two characters, so the loop ends.
                builder.Replace(replaceWith, string.Empty);
                sentence = builder.ToString();
            }

            // Every '#' followed by six or three hex digits is then removed, including codes that
            // sit outside any marker.
            var hexColorRegex = new Regex(@"#(([0-9a-fA-F]{2}){3}|([0-9a-fA-F]){3})");
            var cleanHexCode = true;

            while (cleanHexCode)
            {
                var code = hexColorRegex.Match(sentence);

                if (!code.Success)
                {
                    cleanHexCode = false;
                    continue;
                }

                var builder = new StringBuilder(sentence);
                var hexCode = code.Groups[0].ToString();

                builder.Replace(hexCode, "");

                sentence = builder.ToString();
            }

            return sentence;
        }

        #endregion PRIVATE METHODS
    }
}
