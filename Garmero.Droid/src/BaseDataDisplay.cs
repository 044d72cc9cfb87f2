/*
 * Base for card-style displays that inflate a layout chosen by each subclass into themselves and
 * then fill text fields by resource id. Subclasses call the protected helpers to set, hide or show
 * GarmeroDisplayText entries found by id. The edit action and the edit-enabled state are passed on
 * to an embedded Card when the layout has one.
 */
using System;
using Android.Animation;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Utils;
using Garmero.Droid.Components;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Components.CustomViews;
using Garmero.Droid.Components.ImageViews;

namespace Garmero.Droid
{

    public abstract class BaseDataDisplay : LinearLayout
    {
        /// <summary>
        /// Kept separately so the getter still returns the action when the layout has no card.
        /// </summary>
        private Action _onEditClicked;
        /// <summary>
        /// Null when the inflated layout has no view with the card id, which is why every use goes
        /// through the null-conditional operator.
        /// </summary>
        private readonly Card mCardView;

        protected abstract int LayoutResource { get; }

        public Action OnEditClicked
        {
            get => this._onEditClicked;
            set
            {
                this.mCardView?.SetEditAction(value);
                this._onEditClicked = value;
            }
        }

        public StatusView StatusView
        {
            get => this.FindViewById<StatusView>(Resource.Id.statusView);
        }

        public BaseDataDisplay(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            // The base constructor reads LayoutResource before any subclass constructor body runs.
            // A subclass must therefore return a value that does not depend on fields it sets in
            // its own constructor.
            View.Inflate(context, LayoutResource, this);
            this.mCardView = FindViewById<Card>(Droid.Resource.Id.findCpfCnpj_card);
        }

        protected void SetOrHide(int resId, string value, Color color)
        {
            GarmeroDisplayText.Find(this, resId).SetTextOrHide(value, color);
        }

        protected void SetOrHide(int resId, string value)
        {
            GarmeroDisplayText.Find(this, resId).SetTextOrHide(value);
        }

        protected void SetOrShowEmptyFieldMessage(int resId, string value)
        {
            GarmeroDisplayText.Find(this, resId).SetOrShowEmptyFieldMessage(value);
        }

        protected void Set(int resId, string value)
        {
            GarmeroDisplayText.Find(this, resId).SetText(value);
        }

        protected void SetEditEnabled(bool enabled)
        {
            this.mCardView?.SetEditEnabled(enabled);
        }

        protected void Hide(int resId)
        {
            GarmeroDisplayText.Find(this, resId).SetVisible(false);
        }

        protected void Show(int resId)
        {
            GarmeroDisplayText.Find(this, resId).SetVisible(true);
        }

        /// <summary>
        /// Lets callers that hold a computed flag pick Show or Hide without branching themselves.
        /// </summary>
        protected void ChangeVisible(int resId, bool visible)
        {
            if (visible)
            {
                Show(resId);
            }
            else
            {
                Hide(resId);
            }
        }
    }
}
