using Android.OS;
using Android.Views;
using Android.Widget;
using Garmero.Core;

namespace Garmero.Droid.Views.Pix.Home.Fragments
{
    /// <summary>
    /// Shown in the Pix area while the account cannot use Pix yet (not fully approved and no
    /// keys). The button leads to the documents, where the approval is completed.
    /// </summary>
    public class PixAccountNotFullyApprovedFragment : BaseFragment
    {
        protected override int LayoutResource => Resource.Layout.pix_home_account_not_fully_approved_fragment;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            FindViewById<TextView>(Resource.Id.title_text).Text = "Pix indisponível";
            FindViewById<TextView>(Resource.Id.body_text).Text = "O Pix ficará disponível assim que sua conta for aprovada.";

            var documentsButton = FindViewById<GarmeroButton>(Resource.Id.button);
            documentsButton.Text = "Ver documentos";
            documentsButton.SetOnClickListener(() => FragmentViewActivity.Start(Activity, SideBarTabId.DOCUMENT));
        }
    }
}
