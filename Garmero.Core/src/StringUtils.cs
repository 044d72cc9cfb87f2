using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Garmero.Core
{
    /// <summary>
    /// Text helpers; most are also called as extension methods.
    /// </summary>
    public static class StringUtils
    {
        private const int BAR_CODE_LENGTH = 44;
        private const int IDENTIFICATION_FIELD_LENGTH = 47;
        private const string UTILITY_BILL_PREFIX = "8";

        // Emoji (surrogate pairs, joiners, variation selectors) and other symbols such as ✓ or ©.
        private static readonly Regex EmojiAndSymbolRegex = new Regex(@"[\p{So}\p{Cs}\u200D\uFE0E\uFE0F]");
        private static readonly Regex BlanksRegex = new Regex(@"[\s\u00A0\u202F]+");

        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        public static bool IsNullOrWhiteSpace(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        /// <summary>
        /// Keeps only the digits; null gives an empty text.
        /// </summary>
        public static string RemoveAllExceptNumbers(this string value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            return new string(value.Where(char.IsDigit).ToArray());
        }

        public static string RemoveEmojiAndSymbolFromString(this string value)
        {
            if (value == null)
            {
                return null;
            }

            return EmojiAndSymbolRegex.Replace(value, string.Empty);
        }

        /// <summary>
        /// Turns every run of blanks (non-breaking ones included) into one space and trims the ends.
        /// </summary>
        public static string RemoveBlanksUnused(this string value)
        {
            if (value == null)
            {
                return null;
            }

            return BlanksRegex.Replace(value, " ").Trim();
        }

        public static string FirstCharToUpper(this string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            return char.ToUpperInvariant(value[0]) + value.Substring(1);
        }

        public static string GetFirstWord(this string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return value;
            }

            return value.Trim().Split(new[] { ' ', '\t', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries)[0];
        }

        /// <summary>
        /// "PaymentStatusEnum" gives Payment, Status and Enum.
        /// </summary>
        public static string[] SplitInCapitalLetters(this string value)
        {
            return Regex.Split(value, "(?<!^)(?=[A-Z])");
        }

        public static string ReturnNullCaseEmpty(string value)
        {
            return string.IsNullOrEmpty(value) ? null : value;
        }

        /// <summary>
        /// The extension with its period (".pdf"), or an empty text when there is none.
        /// </summary>
        public static string GetExtension(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return string.Empty;
            }

            var index = fileName.LastIndexOf('.');
            return index < 0 ? string.Empty : fileName.Substring(index);
        }

        public static string RemoveExtension(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return fileName;
            }

            var index = fileName.LastIndexOf('.');
            return index < 0 ? fileName : fileName.Substring(0, index);
        }

        public static string[] Split(string value, string separator)
        {
            return value.Split(new[] { separator }, StringSplitOptions.None);
        }

        public static string ReplaceFirst(string text, string search, string replace)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(search))
            {
                return text;
            }

            var index = text.IndexOf(search, StringComparison.Ordinal);
            if (index < 0)
            {
                return text;
            }

            return text.Substring(0, index) + replace + text.Substring(index + search.Length);
        }

        public static string Join(SeparatorEnum separator, params string[] values)
        {
            return string.Join(GetSeparator(separator), values);
        }

        private static string GetSeparator(SeparatorEnum separator)
        {
            switch (separator)
            {
                case SeparatorEnum.MINUS_WITH_SPACE:
                    return " - ";
                case SeparatorEnum.DOT:
                    return ".";
                case SeparatorEnum.SPACE:
                    return " ";
                default:
                    return "_";
            }
        }

        /// <summary>
        /// A bank-slip bar code: 44 digits and nothing else.
        /// </summary>
        public static bool IsBarCode(this string value)
        {
            return value != null && value.Length == BAR_CODE_LENGTH && value.All(char.IsDigit);
        }

        /// <summary>
        /// A bank-slip typed line: 47 digits, which may be split by dots and blanks.
        /// </summary>
        public static bool IsIdentificationField(string value)
        {
            return value != null
                && value.All(c => char.IsDigit(c) || c == '.' || char.IsWhiteSpace(c))
                && value.RemoveAllExceptNumbers().Length == IDENTIFICATION_FIELD_LENGTH;
        }

        /// <summary>
        /// Utility bills (water, power, taxes) are the codes that begin with 8.
        /// </summary>
        public static bool IsUtilityBill(this string value)
        {
            return value != null && value.Trim().StartsWith(UTILITY_BILL_PREFIX, StringComparison.Ordinal);
        }

        // The typed line shown in blocks: bank slips 10 / 11 / 11 / 1 / 14 digits, utility bills
        // four blocks of 12 and no fifth one.
        public static string Block1(string identificationField)
        {
            return GetBlock(identificationField, 0);
        }

        public static string Block2(string identificationField)
        {
            return GetBlock(identificationField, 1);
        }

        public static string Block3(string identificationField)
        {
            return GetBlock(identificationField, 2);
        }

        public static string Block4(string identificationField)
        {
            return GetBlock(identificationField, 3);
        }

        public static string Block5(string identificationField)
        {
            return GetBlock(identificationField, 4);
        }

        private static string GetBlock(string identificationField, int block)
        {
            var numbers = identificationField.RemoveAllExceptNumbers();
            var sizes = IsUtilityBill(numbers) ? new[] { 12, 12, 12, 12, 0 } : new[] { 10, 11, 11, 1, 14 };
            var start = sizes.Take(block).Sum();

            if (start >= numbers.Length)
            {
                return string.Empty;
            }

            var text = numbers.Substring(start, Math.Min(sizes[block], numbers.Length - start));

            // Bank slips show the first three blocks with a dot after their fifth digit.
            if (!IsUtilityBill(numbers) && block < 3 && text.Length > 5)
            {
                text = text.Insert(5, ".");
            }

            return text;
        }

        /// <summary>
        /// No link-shortening service is known to the app, so the text goes out as written.
        /// </summary>
        public static string ShortenLink(string text)
        {
            return text;
        }
    }
}
