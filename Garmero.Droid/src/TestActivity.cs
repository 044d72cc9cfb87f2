/*
 * Activity that shows the activity_test layout and subscribes to the OnTextCompleted event of the
 * BlockEditText with id editText1.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Garmero.Droid.Components.EditTexts;

namespace Garmero.Droid
{
    [Activity(Label = "TestActivity", ScreenOrientation = ScreenOrientation.Unspecified,
        Theme = "@style/MyTheme.NoWindowTranslucentStatus", WindowSoftInputMode = SoftInput.AdjustResize)]
    public class TestActivity : BaseCompatActivity
    {
        protected override int LayoutResource => Resource.Layout.activity_test;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            var blockEditText1 = FindViewById<BlockEditText>(Resource.Id.editText1);

            blockEditText1.OnTextCompleted += text =>
            {
                
            };
        }

        /// <summary>
        /// Hides an inherited static Start with new; builds the intent from the app-wide
        /// GarmeroAndroid.Context and hands it to ActivityUtils.StartActivity.
        /// </summary>
        public static new void Start()
        {
            ActivityUtils.StartActivity(new Intent(GarmeroAndroid.Context, typeof(TestActivity)));
        }
    }
}
