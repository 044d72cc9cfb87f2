/*
 * Builds toolbar and overflow menu entries whose titles are styled spans. FindItem fills in an
 * existing item, AddDropdownOption adds an overflow item from a string or a translated enum, and
 * BuildActions adds one overflow item per enum action. In BuildActions, an action paired with an
 * error is drawn in the disabled style and shows the error description in a snackbar when tapped.
 */
using System;
using System.Collections.Generic;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Garmero.Core;
using Garmero.Core.Models.Error;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Implementations;
using GarmeroAndroid = Garmero.Droid.GarmeroAndroid;

namespace Garmero.Droid;

public static class ToolbarMenuUtils
{
    public static IMenuItem? FindItem(this IMenu menu, int resId, string title, Drawable icon)
    {
        // Looks the item up by resource id, overwrites its title and icon, then makes it visible.
        var menuItem = menu.FindItem(resId);
        menuItem.SetTitle(title);
        menuItem.SetIcon(icon);
        menuItem.SetVisible(true);
        return menuItem;
    }

    public static IMenuItem AddDropdownOption(this IMenu menu, Enum @enum, bool enabled = true)
    {
        // The enum's translated text becomes the label and its integer value the item id, so the
        // enum value identifies the clicked item.
        return menu.AddDropdownOption(AndroidString.Translate(@enum), @enum.ToInt(), enabled);
    }

    public static IMenuItem AddDropdownOption(this IMenu menu, string text, int id, bool enabled)
    {
        // The flag only chooses the text appearance span applied over the whole label; the item
        // itself is still added as enabled.
        var style = enabled ? Resource.Style.TextAppearance_Garmero_BodyM : Resource.Style.TextAppearance_Garmero_Disabled;
        var span = new SpannableString(text);
        span.SetSpan(new TextAppearanceSpan(GarmeroAndroid.Context, style), 0, span.Length(), 0);

        var item = menu.Add(0, id, 0, span);
        // Never keeps the item in the overflow menu rather than on the toolbar.
        item.SetShowAsAction(ShowAsAction.Never);
        return item;
    }

    public static void BuildActions<T>(this IMenu menu, BaseCompatActivity baseActivity, List<(T action, GarmeroErrorDTO garmeroError)> actions)
        where T : Enum
    {
        if (actions.IsEmpty())
            return;

        foreach (var item in actions)
        {
            Enum @enum = item.action;
            var garmeroError = item.garmeroError;
            var style = garmeroError == null ? Resource.Style.TextAppearance_Garmero_BodyM : Resource.Style.TextAppearance_Garmero_Disabled;
            var span = new SpannableString(AndroidString.Translate(@enum));
            span.SetSpan(new TextAppearanceSpan(GarmeroAndroid.Context, style), 0, span.Length(), 0);

            var menuItem = menu.Add(0, @enum.ToInt(), 0, span);
            menuItem.SetShowAsAction(ShowAsAction.Never);
            menuItem.SetOnMenuItemClickListener(new MenuItemOnMenuItemClickListenerImpl
            {
                OnMenuItemClicked = _ =>
                {
                    // Returning false lets the click continue to the activity's
                    // OnOptionsItemSelected. Returning true after the snackbar consumes it.
                    if (garmeroError == null)
                        return false;

                    GarmeroSnackbar.Build(baseActivity).WithText(garmeroError.Description).Show(true);
                    return true;
                }
            });
        }
    }
}
