/*
 * Base for the credit bureau report request step fragments: on attach it keeps the context as the
 * step host when it implements that interface, else null, and offers overridable Init and
 * OnRestored hooks.
 */
using Android.Content;
using Android.Views;
using Garmero.Core;
using Garmero.Droid.Views.MyCustomers.CreditBureauReport.Request.Interfaces;

namespace Garmero.Droid.Views.MyCustomers.CreditBureauReport.Request.Fragments {
    public abstract class CreditBureauReportRequestBaseStepFragment : BaseFragment {
        protected ICreditBureauReportRequestStepHost StepHost;

        public override void OnAttach(Context context) {
            base.OnAttach(context);
            this.StepHost = context as ICreditBureauReportRequestStepHost;
        }

        public virtual void Init() { }

        public virtual void OnRestored() { }
    }
}
