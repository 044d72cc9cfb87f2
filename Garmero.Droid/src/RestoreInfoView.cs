/*
 * Banner shown only for a deleted payment or customer, offering to restore it when tapped.
 * SetPayment or SetCustomer stores the model, sets the message and shows the view only if the
 * model is deleted. The most recent call decides which restore path a tap takes. Payments are
 * restored through PaymentHelper. Customers go through a confirmation dialog and an API call, and
 * on success OnRestored receives the restored model.
 */
using Android.Content;
using Android.Util;
using Android.Widget;
using Garmero.Core;

namespace Garmero.Droid
{
    public class RestoreInfoView : FrameLayout
    {
        public System.Action<object> OnRestored;

        private object mDomainObject;
        private readonly CardInformationView mCardInformationView;

        public RestoreInfoView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            mCardInformationView = new CardInformationView(context, attrs);
            AddView(mCardInformationView);

            mCardInformationView.Click += InfoText_Click;

            // Stays hidden until a Set method receives a deleted model.
            Utils.Views.ViewVisibilityUtils.SetVisible(this, false);
        }

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();

            Droid.Views.LayoutParams.ViewMarginUtils.SetMarginBottomInDp(this, 4);
        }

        private void InfoText_Click(object sender, System.EventArgs e)
        {
            // When no model has been set, or the model is of another type, a tap does nothing.
            if (mDomainObject is PaymentModel paymentModel)
                PaymentHelper.RestorePayment(GarmeroAndroid.CurrentActivity, paymentModel, OnRestored);
            else if (mDomainObject is CustomerModel customerModel)
                RestoreCustomer(customerModel);
        }

        public void SetPayment(PaymentModel paymentModel)
        {
            Utils.Views.ViewVisibilityUtils.SetVisible(this, paymentModel.Deleted);
            mCardInformationView.SetText(Resource.String.info_title_payment_deleted, Resource.String.info_subtitle_payment_deleted);
            mDomainObject = paymentModel;
        }

        public void SetCustomer(CustomerModel customerModel)
        {
            Utils.Views.ViewVisibilityUtils.SetVisible(this, customerModel.Deleted);
            mCardInformationView.SetText(Resource.String.info_title_customer_deleted, Resource.String.info_subtitle_customer_deleted);
            mDomainObject = customerModel;
        }

        private void RestoreCustomer(CustomerModel customerModel)
        {
            var materialDialog = MaterialDialogManager.Create(Context, Resource.String.restore_deleted_customer, Resource.String.restore_deleted_customer_message);
            materialDialog.SetNegativeButton(Resource.String.text_button_cancel);
            materialDialog.SetPositiveButton(Resource.String.text_button_recover, async () =>
            {
                var progressDialog = GarmeroProgressDialog.Create(Context);

                // The progress dialog stays open while the request is awaited and is dismissed
                // before either outcome is reported.
                var request = await ApiCustomerActions.Restore(customerModel.Id);

                DialogUtils.TryDismiss(progressDialog);

                if (request.ResponseRequest)
                {
                    // The response body is cast to CustomerModel before being passed to
                    // OnRestored. On failure, the server's error message is shown instead.
                    OnRestored?.Invoke(request.ResponsePost.Cast<CustomerModel>());
                    CustomToast.Create(Resource.String.text_restored_customer);
                }
                else
                    CustomToast.Create(request.ErrorMessage);
            });
        }
    }
}
