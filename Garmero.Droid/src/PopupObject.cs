/*
 * Popup entry pairing a model and an enum action with a display name. Create appends the enum's
 * name to a prefix, so prefix "menu_" with action Edit gives "menu_Edit", which PopupAdapter then
 * translates.
 */
using System;

namespace Garmero.Droid
{
    public class PopupObject<T>
    {
        public string ItemName { get; set;}

        public bool Enabled { get; set; }

        public T Model { get; set; }

        public Enum EnumAction { get; set; }

        public PopupObject(T model, string itemName, Enum enumAction)
        {
            this.ItemName = itemName;
            this.Enabled = true;
            Model = model;
            this.EnumAction = enumAction;
        }

        public static PopupObject<T> Create(T model, string prefix, Enum enumAction)
        {
            return new PopupObject<T>(model, $"{prefix}{enumAction}", enumAction);
        }
    }
}
