// Stands in for Mono.Android's Java.Net: URI (parsed by the managed Uri) and Proxy.
namespace Java.Net
{
    public sealed class URI : Java.Lang.Object
    {
        private readonly string mText;

        public URI(string str)
        {
            mText = str ?? throw new Java.Lang.NullPointerException("str");
            var parsed = Android.Net.Uri.Parse(str);
            Scheme = parsed.Scheme;
            Path = parsed.Path;
        }

        public string Scheme { get; }
        public string Path { get; }

        public override string ToString() => mText;
    }

    public class Proxy : Java.Lang.Object
    {
    }
}
