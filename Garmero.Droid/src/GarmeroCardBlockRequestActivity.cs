/*
 * Shows a confirmation screen for blocking one card and, once the block succeeds, returns the
 * updated card model to the caller as an Ok result. OnCreate reads the card model from the
 * launching Intent and wraps it in a GarmeroCardUtils instance. The action button then calls Block
 * on that instance on the main thread. Start launches the screen for a result with REQUEST_CODE,
 * and leaving by back or home plays the close-to-right transition.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Garmero.Core;
using Garmero.Droid.Components.TextViews;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class GarmeroCardBlockRequestActivity : BaseCompatActivity
    {
        /// <summary>
        /// GarmeroCardDetailActivity shows its card-blocked message for this code.
        /// </summary>
        public const int REQUEST_CODE = 665;

        protected override int LayoutResource => Resource.Layout.activity_garmero_card_block;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ActivityUtils.OpenFromTheLeft(this);
            SetToolbarTitle(Resource.String.garmero_card_block_request_title);

            GarmeroCardUtils garmeroCardUtils = new GarmeroCardUtils(this, IntentUtils.GetModel<GarmeroCardModel>(Intent));

            // When Block yields false, nothing is returned and the screen stays open, so the user
            // can try again.
            FindViewById<GarmeroButton>(Resource.Id.garmeroCardBlockActionButton).OnClick = () =>
            {
                GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
                {
                    if (await garmeroCardUtils.Block())
                    {
                        // The model read from garmeroCardUtils after Block is returned, so the
                        // caller can refresh without reloading.
                        ActivityUtils.SetResultModelOk(this, garmeroCardUtils.GarmeroCardModel);
                        OnBackPressed();
                    }
                });
            };
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            // Home delegates to OnBackPressed, so both exit paths share the close transition.
            OnBackPressed();
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            ActivityUtils.CloseActivityToRight(this);
        }

        #region Start Functions

        public static void Start(Activity activity, GarmeroCardModel garmeroCardModel)
        {
            Intent intent = new Intent(activity, typeof(GarmeroCardBlockRequestActivity));
            IntentUtils.PutModel(intent, garmeroCardModel);
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
        #endregion
    }
}
