using Android.OS;
using Android.Views;
using Android.Widget;

namespace Garmero.Droid
{
    /// <summary>
    /// First step of the chargeback report: explains what happens after a purchase is reported.
    /// </summary>
    public class GarmeroCardStatementChargebackRequestInfoStepFragment : BaseFragment
    {
        protected override int LayoutResource => Resource.Layout.garmero_card_statement_chargeback_request_info_step_fragment;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            FindViewById<TextView>(Resource.Id.title_text).Text = "Não reconhece esta compra?";
            FindViewById<TextView>(Resource.Id.body_text).Text = "Conte o que aconteceu. Vamos analisar a compra e avisar você do resultado.";
        }
    }
}
