// Stands in for Mono.Android's Android.Net: Uri parsed from its text (scheme, authority, path)
// the way android.net.Uri splits it.
using System.Text.RegularExpressions;

namespace Android.Net
{
    public abstract class Uri : Java.Lang.Object
    {
        private static readonly Regex Parts = new Regex(@"^(?:([^:/?#]+):)?(?://([^/?#]*))?([^?#]*)(?:\?([^#]*))?(?:#(.*))?$", RegexOptions.Singleline);

        public abstract string Scheme { get; }
        public abstract string Path { get; }

        /// <summary>The last non-empty segment of the path, decoded; null when the path has none.</summary>
        public string LastPathSegment
        {
            get
            {
                string last = null;
                foreach (var segment in Path?.Split('/') ?? new string[0])
                {
                    if (segment.Length > 0)
                        last = segment;
                }
                return last;
            }
        }

        public static Uri Parse(string uriString)
        {
            if (uriString == null)
                throw new Java.Lang.NullPointerException("uriString");
            return new StringUri(uriString);
        }

        public static Uri FromFile(Java.IO.File file)
        {
            if (file == null)
                throw new Java.Lang.NullPointerException("file");
            var segments = file.AbsolutePath.Split('/');
            for (int i = 0; i < segments.Length; i++)
                segments[i] = System.Uri.EscapeDataString(segments[i]);
            return new StringUri("file://" + string.Join("/", segments));
        }

        public static Uri FromParts(string scheme, string ssp, string fragment)
        {
            // A null ssp becomes empty and a null scheme leaves text that starts with ':', where
            // android.net.Uri.fromParts throws NullPointerException for either.
            var text = scheme + ":" + System.Uri.EscapeDataString(ssp ?? string.Empty);
            if (fragment != null)
                text += "#" + System.Uri.EscapeDataString(fragment);
            return new StringUri(text);
        }

        public override bool Equals(object obj) => obj is Uri other && other.ToString() == ToString();

        public override int GetHashCode() => ToString().GetHashCode();

        private sealed class StringUri : Uri
        {
            private readonly string mText;
            private readonly Match mMatch;

            public StringUri(string text)
            {
                mText = text;
                mMatch = Parts.Match(text);
            }

            private string Group(int index) => mMatch.Groups[index].Success ? mMatch.Groups[index].Value : null;

            public override string Scheme => Group(1);

            /// <summary>Decoded path; null for opaque URIs such as "tel:123" or "package:x".</summary>
            public override string Path
            {
                get
                {
                    var path = Group(3);
                    if (Scheme != null && Group(2) == null && !(path ?? string.Empty).StartsWith("/"))
                        return null;
                    return path == null ? null : System.Uri.UnescapeDataString(path);
                }
            }

            public override string ToString() => mText;
        }
    }
}
