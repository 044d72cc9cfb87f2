/*
 * Carries a tab's title, icon and optional icon color as untyped objects, built through Create.
 * IsRootTab starts true, and neither factory changes it.
 */
namespace Garmero.Core
{
    public class SideBarTabConfig
    {
        public bool IsRootTab { get; set; } = true;

        public object Title { get; set; }

        public object Icon { get; set; }

        public object IconColor { get; set; }

        public static SideBarTabConfig Create(object title, object icon)
        {
            return Create(title, icon, null);
        }

        public static SideBarTabConfig Create(object title, object icon, object iconColor)
        {
            return new SideBarTabConfig()
            {
                Title = title,
                Icon = icon,
                IconColor = iconColor
            };
        }
    }
}
