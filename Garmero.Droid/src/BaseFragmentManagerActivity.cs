using Android.App;
using Android.Content;

namespace Garmero.Droid
{
    /// <summary>
    /// Base of screens that host their own fragments (for example the steps of a pager): results
    /// of activities started from this screen are passed on to every hosted fragment that handles
    /// activity results.
    /// </summary>
    public abstract class BaseFragmentManagerActivity : BaseCompatActivity
    {
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            foreach (var fragment in SupportFragmentManager.Fragments)
            {
                (fragment as IOnActivityResult)?.OnActivityResult(requestCode, resultCode, data);
            }

            base.OnActivityResult(requestCode, resultCode, data);
        }
    }
}
