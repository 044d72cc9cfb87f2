/*
 * Builds the full-screen empty state for payment dunning, choosing one of three contents from the
 * account's situation. The constructor applies the shared image, title and centering. It then
 * checks approval status first, person type second, and otherwise offers the request. Every
 * variant sets a body and adds centered text views through a shared helper. Some variants also add
 * links to help-center pages or a button that opens the request screen.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils.Views.LayoutParams;
using Garmero.Droid.Views;
using Garmero.Droid.Views.LayoutParams;
using Garmero.Droid.Views.Components;

namespace Garmero.Droid.EmptyState
{
    public class PaymentDunningEmptyStateView : FullScreenEmptyStateView
    {
        /// <summary>
        /// Kept so click handlers can open help pages and the request screen from this activity.
        /// </summary>
        private readonly Activity mActivity;

        public PaymentDunningEmptyStateView(Activity activity, bool isAccountNotFullyApproved) : base(activity)
        {
            mActivity = activity;
            LayoutParametersUtils.SetLayoutParams(this, LayoutParamsType.MATCH_PARENT, LayoutParamsType.WRAP_CONTENT);
            SetGravity(GravityFlags.Center);
            SetImage(Resource.Mipmap.ic_new_request_credit_bureau_dunning);
            SetTitle(Resource.String.payment_dunning_default_title);

            // Approval status is checked before person type. An account that is not fully approved
            // sees the approval message even when it is also a natural-person account.
            if (isAccountNotFullyApproved)
            {
                SetAccountNotFullyApproved();
                return;
            }

            // Accounts for which IsFisica is true get the explanation that this feature needs a
            // company account, and no request button.
            if (Core.UserSharedSettings.CommercialInfo.IsFisica())
            {
                SetDunningNotAvailableForPersonType();
                return;
            }

            // Reached only when the account is fully approved and IsFisica is false. This is the
            // only variant with a request button.
            SetRequestAllowed();
        }

        private void SetRequestAllowed()
        {
            SetBody("Com a Recuperação de Cobranças, damos a possibilidade de você recuperar seu dinheiro enviando cobranças de inadimplentes para o Serasa.");

            AddTextView("Basta clicar no botão abaixo para ativar a sua primeira recuperação", 8);

            // The listener covers the whole text view, not only the marked link text.
            AddTextView("Quer saber mais sobre recuperações? Acesse nossa ~link!Central de Ajuda!link~.", 8).SetOnClickListener(() =>
            {
                WebViewHelper.OpenHelpCenterCreditBureau(mActivity);
            });

            GarmeroButton requestButton = new GarmeroButton(Context);
            requestButton.SetText(Resource.String.payment_dunning_request);
            requestButton.SetGarmeroStyle(GarmeroButtonStyle.PINK);
            requestButton.SetOnClickListener(() =>
            {
                // Null is passed as the second argument, so the request screen opens without
                // preset data.
                PaymentDunningHelper.OpenRequestActivity(mActivity, null);
            });

            // The button is added to this view before its size and margins are set. It ends up
            // wrap-content wide, 36 dp tall, with 24 dp above and below.
            AddView(requestButton);

            requestButton.SetLayoutParamsInDp(LayoutParamsType.WRAP_CONTENT, 36);
            requestButton.SetMarginTopInDp(24);
            requestButton.SetMarginBottomInDp(24);
        }

        private void SetDunningNotAvailableForPersonType()
        {
            SetBody("Com a Recuperação de Cobranças, damos a possibilidade de você recuperar seu dinheiro enviando cobranças de inadimplentes para o ~link!Serasa!link~.");

            SetBodyOnClickListener(() =>
            {
                WebViewHelper.OpenHelpCenterCreditBureau(mActivity);
            });

            AddTextView("Para ter acesso à esta funcionalidade, você precisa ter conta de pessoa jurídica.", 8);

            AddTextView("Quer saber mais sobre como abrir seu CNPJ? Acesse nossa ~link!Central de Ajuda!link~.", 8).SetOnClickListener(() =>
            {
                WebViewHelper.OpenHelpCenterCreateMei(mActivity);
            });
        }

        private void SetAccountNotFullyApproved()
        {
            SetBody("Com a Recuperação de Cobranças, damos a possibilidade de você recuperar seu dinheiro enviando cobranças de inadimplentes para o ~link!Serasa!link~.");

            SetBodyOnClickListener(() =>
            {
                WebViewHelper.OpenHelpCenterCreditBureau(mActivity);
            });

            AddTextView("Para ativar sua primeira recuperação, tenha todos os seus dados aprovados. Você pode conferir quais dados precisam ser aprovados na área de resumo.", 8);
        }

        /// <summary>
        /// Creates a gray, horizontally centered, full-width text view below the existing content,
        /// offset by the given top margin in dp. It returns the view so callers can attach a click
        /// listener.
        /// </summary>
        private CustomTextView AddTextView(string text, int marginTopInDp)
        {
            CustomTextView textView = new CustomTextView(Context);
            textView.SetStyle(Resource.Style.Action1BigForegroundGrayDark);
            textView.Text = text;
            AddView(textView);

            textView.SetLayoutParams(LayoutParamsType.MATCH_PARENT, LayoutParamsType.WRAP_CONTENT);
            textView.SetGravity(GravityFlags.CenterHorizontal);
            textView.SetMarginTopInDp(marginTopInDp);

            return textView;
        }
    }
}
