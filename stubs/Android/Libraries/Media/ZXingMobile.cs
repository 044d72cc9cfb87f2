// Stands in for ZXing.Net.Mobile's Android scanner (ZXing.Mobile). The result types come from
// ZXing.Net itself. Plain: there is no camera; a scan answers null (cancelled).
using System.Threading.Tasks;
using Android.App;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanner
    {
        public static void Initialize(Application app)
        {
        }

        public static void Uninitialize(Application app)
        {
        }

        public bool UseCustomOverlay { get; set; }

        public Android.Views.View CustomOverlay { get; set; }

        public Task<Result> Scan() => Task.FromResult<Result>(null);

        public void Cancel()
        {
        }

        public void AutoFocus()
        {
        }
    }

    /// <summary>The scanner's screen; never opened here since a scan answers at once.</summary>
    public class ZxingActivity : Activity
    {
    }
}
