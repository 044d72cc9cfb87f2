// Stands in for Mono.Android's Android.Net: Uri parsed from its text (scheme, authority, path,
// query, fragment) the way android.net.Uri splits it.
using System;
using System.Text.RegularExpressions;

namespace Android.Net
{
    public abstract class Uri : Java.Lang.Object, IComparable<Uri>
    {
        private static readonly Regex Parts = new Regex(@"^(?:([^:/?#]+):)?(?://([^/?#]*))?([^?#]*)(?:\?([^#]*))?(?:#(.*))?$", RegexOptions.Singleline);

        public static Uri Empty { get; } = new StringUri(string.Empty);

        public abstract string Scheme { get; }
        public abstract string Authority { get; }
        public abstract string Host { get; }
        public abstract string Path { get; }
        public abstract string EncodedPath { get; }
        public abstract string Query { get; }
        public abstract string EncodedQuery { get; }
        public abstract string Fragment { get; }
        public abstract string SchemeSpecificPart { get; }

        public bool IsAbsolute => Scheme != null;
        public bool IsRelative => Scheme == null;

        public System.Collections.Generic.IList<string> PathSegments
        {
            get
            {
                var path = EncodedPath ?? string.Empty;
                var segments = new System.Collections.Generic.List<string>();
                foreach (var segment in path.Split('/'))
                {
                    if (segment.Length > 0)
                        segments.Add(Decode(segment));
                }
                return segments;
            }
        }

        public string LastPathSegment
        {
            get
            {
                var segments = PathSegments;
                return segments.Count == 0 ? null : segments[segments.Count - 1];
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
            return new StringUri("file://" + EncodePath(file.AbsolutePath));
        }

        public static Uri FromParts(string scheme, string ssp, string fragment)
        {
            var text = scheme + ":" + Uri.EscapeDataString(ssp ?? string.Empty);
            if (fragment != null)
                text += "#" + Uri.EscapeDataString(fragment);
            return new StringUri(text);
        }

        public string GetQueryParameter(string key)
        {
            var query = EncodedQuery;
            if (query == null)
                return null;
            foreach (var pair in query.Split('&'))
            {
                var index = pair.IndexOf('=');
                var name = Decode(index < 0 ? pair : pair.Substring(0, index));
                if (name == key)
                    return index < 0 ? string.Empty : Decode(pair.Substring(index + 1).Replace('+', ' '));
            }
            return null;
        }

        public int CompareTo(Uri other) => string.CompareOrdinal(ToString(), other?.ToString());

        public override bool Equals(object obj) => obj is Uri other && other.ToString() == ToString();

        public override int GetHashCode() => ToString().GetHashCode();

        private static string EscapeDataString(string value) => System.Uri.EscapeDataString(value);

        private static string EncodePath(string path)
        {
            var segments = (path ?? string.Empty).Split('/');
            for (int i = 0; i < segments.Length; i++)
                segments[i] = System.Uri.EscapeDataString(segments[i]);
            return string.Join("/", segments);
        }

        internal static string Decode(string value) => value == null ? null : System.Uri.UnescapeDataString(value);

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
            public override string Authority => Decode(Group(2));

            public override string Host
            {
                get
                {
                    var authority = Group(2);
                    if (authority == null)
                        return null;
                    var at = authority.LastIndexOf('@');
                    var host = at < 0 ? authority : authority.Substring(at + 1);
                    var colon = host.LastIndexOf(':');
                    return Decode(colon < 0 ? host : host.Substring(0, colon));
                }
            }

            public override string EncodedPath => Scheme != null && Group(2) == null && !(Group(3) ?? string.Empty).StartsWith("/") ? null : Group(3);
            public override string Path => Decode(EncodedPath);
            public override string EncodedQuery => EncodedPath == null ? null : Group(4);
            public override string Query => Decode(EncodedQuery);
            public override string Fragment => Decode(Group(5));

            public override string SchemeSpecificPart
            {
                get
                {
                    var start = Scheme == null ? 0 : Scheme.Length + 1;
                    var end = mText.IndexOf('#');
                    return Decode(end < 0 ? mText.Substring(start) : mText.Substring(start, end - start));
                }
            }

            public override string ToString() => mText;
        }
    }
}
