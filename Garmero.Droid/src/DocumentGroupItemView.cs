/*
 * Renders one document as a card with its title, an icon and a translated, colored status label,
 * and exposes a click action only for documents the model allows to be viewed. The icon and the
 * status color are both looked up with a key made of the document's object and a second field
 * joined by a dot.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Widget;
using AndroidX.CardView.Widget;
using Garmero.Core;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.LayoutParams;

namespace Garmero.Droid
{
    public class DocumentGroupItemView : FrameLayout
    {
        private DocumentModel mDocumentModel;
        private CardView mCardView;
        private FrameLayout mDropdownView;

        public Action OnClick { get; set; }

        public DocumentGroupItemView(Context context, DocumentModel documentModel) : base(context)
        {
            Inflate(context, Resource.Layout.document_group_item_view, this);

            mDocumentModel = documentModel;
            this.SetTextViewText(Resource.Id.LabelDocumentTitle, documentModel.Title);
            this.SetImageViewDrawable(Resource.Id.ImageDocument, DrawableUtils.GetDrawableFromDataWithColor(documentModel.@object + "." + documentModel.Type));
            mCardView = FindViewById<CardView>(Resource.Id.CardViewDocumentGroupItem);
            mDropdownView = FindViewById<FrameLayout>(Resource.Id.LayoutDocumentGroupItemDropdown);

            var labelStatus = FindViewById<TextView>(Resource.Id.LabelStatus);
            // The status becomes part of a translation key: status X gives document_status_X.
            labelStatus.Text = Locales.Translate("document_status_" + documentModel.Status);
            labelStatus.SetTextColor(GetStatusColor());

            // Documents that cannot be viewed get no click listener, and their dropdown view is
            // hidden.
            if (documentModel.CanView) this.SetOnClickListener(() => OnClick?.Invoke());
            else mDropdownView.SetVisible(false);
        }


        public Color GetStatusColor()
        {
            Color color;

            // An optional document whose last version was disapproved shows the neutral BLACK_54
            // color instead of its status color.
            if (mDocumentModel.Title.Contains("(opcional)") && mDocumentModel.StatusEnum == StatusEnum.DISAPPROVED_LAST_VERSION)
            {
                color = ColorUtils.GetColor(ColorString.BLACK_54);
            }
            else
            {
                var hex = DesignValues.GetColorHex(mDocumentModel.@object + "." + mDocumentModel.Status);
                color = ColorUtils.GetColor(hex);
            }
            return color;
        }

        public CardView GetCardView()
        {
            return mCardView;
        }
    }
}
