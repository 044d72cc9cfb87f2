/*
 * Pairs an invite option's title and icon with the Action to run when it is picked; Create is a
 * static shortcut for the constructor.
 */
using Android.Graphics.Drawables;
using System;

namespace Garmero.Droid
{
    public class InviteOptionItem
    {
        public string Title { get; set; }
        public Drawable Icon { get; set; }
        public Action OnClick { get; set; }

        public InviteOptionItem(string title, Drawable icon, Action action)
        {
            Title = title;
            Icon = icon;
            OnClick = action;
        }

        public static InviteOptionItem Create(string title, Drawable icon, Action action)
        {
            return new InviteOptionItem(title, icon, action);
        }

    }
}
