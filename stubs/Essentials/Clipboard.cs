// Stands in for Xamarin.Essentials.Clipboard and Share: the clipboard is kept in memory; nothing is shared.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Clipboard
    {
        public static string Text { get; private set; }

        public static Task SetTextAsync(string text)
        {
            Text = text;
            return Task.CompletedTask;
        }
    }

    public static class Share
    {
        public static Task RequestAsync(string text)
        {
            return Task.CompletedTask;
        }
    }
}
