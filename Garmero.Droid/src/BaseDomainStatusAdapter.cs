/*
 * Maps the values of a status enum to display resources: a color, an icon drawable, a tinted
 * drawable and a translated label. Subclasses supply the mapping in Bind, and GetEnumValue falls
 * back to GetDefault when Bind has no entry. The overloads without arguments read the current
 * value through the Func<T> passed to the constructor.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Garmero.Core;
using Garmero.Core.Managers;
using System;

namespace Garmero.Droid
{
    public abstract class BaseDomainStatusAdapter<T> where T : Enum
    {
        /// <summary>
        /// Null when the parameterless constructor is used; the overloads without arguments call it
        /// with no check, so they need the Func&lt;T&gt; constructor.
        /// </summary>
        private readonly Func<T> mGetStatus;
        protected abstract DomainStatusItem Bind(T enumValue);

        protected BaseDomainStatusAdapter(Func<T> getStatus)
        {
            mGetStatus = getStatus;
        }

        protected BaseDomainStatusAdapter() { }

        public Color GetColor(T enumValue)
        {
            return GetEnumValue(enumValue).Color;
        }

        public Drawable GetDrawable(T enumValue)
        {
            return DrawableUtils.GetDrawable(GetEnumValue(enumValue).Icon);
        }

        public Drawable GetDrawableWithColor(T enumValue)
        {
            return DrawableUtils.SetColor(GetDrawable(enumValue), GetColor(enumValue));
        }

        /// <summary>
        /// The label comes from AndroidString and does not go through Bind.
        /// </summary>
        public string Translate(T enumValue)
        {
            return AndroidString.Translate(enumValue);
        }

        public Color GetColor()
        {
            return GetEnumValue(mGetStatus()).Color;
        }

        public Drawable GetDrawable()
        {
            return DrawableUtils.GetDrawable(GetEnumValue(mGetStatus()).Icon);
        }

        public Drawable GetDrawableWithColor()
        {
            return DrawableUtils.SetColor(GetDrawable(mGetStatus()), GetColor(mGetStatus()));
        }

        public string Translate()
        {
            return AndroidString.Translate(mGetStatus());
        }

        /// <summary>
        /// A null from Bind logs an alert that names the value and returns GetDefault's item, so
        /// callers get a fallback icon and color instead of null.
        /// </summary>
        private DomainStatusItem GetEnumValue(T enumValue)
        {
            var item = Bind(enumValue);
            if (item == null)
            {
                MobileAlertManager.Alert("BaseDomainStatusAdapter", $"Valor não encontrado para a constante: {enumValue}");
                return GetDefault();
            }

            return item;
        }

        protected virtual DomainStatusItem GetDefault()
        {
            return DomainStatusItem.Create(Resource.Drawable.ic_cancel_white_24dp, ColorUtils.BLACK_54);
        }
    }
}
