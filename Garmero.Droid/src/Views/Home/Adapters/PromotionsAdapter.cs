/*
 * Binds each promotion type to a card from item_promotions, setting its title, description, icon
 * and background color. The referral text includes the shared bank slip discount, and the
 * anticipation text includes the user's available anticipation total, both formatted as currency.
 */
using Android.Graphics;
using Android.Views;
using Garmero.Core;
using Garmero.Droid.Components.ImageViews;
using Garmero.Droid.Components.Pagination.RecyclerViews;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Views.Home.Enums;
using Garmero.Droid.Views.LayoutParams;

namespace Garmero.Droid.Views.Home.Adapters
{
    public class PromotionsAdapter : GarmeroRecyclerViewAdapter<PromotionType>
    {
        #region GarmeroRecyclerViewAdapter
        public override void Bind(View view, PromotionType promotionType)
        {
            // The same margins apply to every card, whatever its type.
            ViewMarginUtils.SetMarginsInDp(view, 16, 24, 16, 4);
            CustomTextView textView = view.FindViewById<CustomTextView>(Resource.Id.text);
            CustomTextView descriptionTextView = view.FindViewById<CustomTextView>(Resource.Id.description_textview);
            CustomImageView iconImageView = view.FindViewById<CustomImageView>(Resource.Id.ivIcon);
            switch (promotionType)
            {
                case PromotionType.REFERRAL:
                    textView.Text = "Convidar amigos";
                    // The formatted discount sits between the ~bold! and !bold~ markers inside the
                    // description string.
                    descriptionTextView.Text = "3 meses ao preço de ~bold!" + ValueFormat.FormatWithCurrencySymbol(SharedBankSlipFee.DiscountValue, false) + "!bold~ para cada amigo convidado.";
                    iconImageView.SetImageResource(Resource.Drawable.referral_icon);
                    view.SetBackgroundColor(ColorUtils.SECONDARY);
                    break;

                case PromotionType.GARMERO_CARD:
                    textView.Text = "Cartão Garmero";
                    descriptionTextView.Text = "Agilize os seus recebimentos e utilize para saques ou compras.";
                    iconImageView.SetImageResource(Resource.Drawable.garmero_card_promotion);
                    view.SetBackgroundColor(ColorUtils.PRIMARY);
                    break;

                case PromotionType.ANTICIPATION:
                    decimal totalValueAvailableForAnticipation = SharedUserConfig.AnticipationPromotionInfo.TotalValueAvailableForAnticipation;
                    // A positive total shows the amount as the headline. A zero or negative total
                    // falls back to the generic anticipation text.
                    if (totalValueAvailableForAnticipation > 0)
                    {
                        textView.Text = $"Você possui {ValueFormat.FormatWithCurrencySymbol(totalValueAvailableForAnticipation, false)}";
                        descriptionTextView.Text = "disponíveis para solicitar em antecipação mediante análise.";
                    }
                    else
                    {
                        textView.Text = "Dinheiro na mão antecipado";
                        descriptionTextView.Text = "Antecipamos cobranças de cartão de crédito e boleto.";
                    }
                    iconImageView.SetImageResource(Resource.Drawable.homenew_available_anticipation_icon);
                    view.SetBackgroundColor(ColorUtils.PRIMARY);
                    // Types not listed leave the card's text, icon and background unchanged from
                    // whatever the view held.
                    break;
            }
        }

        public override int GetLayoutResource(int viewType)
        {
            return Resource.Layout.item_promotions;
        } 
        #endregion
    }
}
