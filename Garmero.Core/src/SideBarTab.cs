/*
 * Holds one sidebar entry built from an optional config and links entries into a tree, where
 * AddSubMenu attaches a child and points it back at its parent. GetTitle then takes a child tab's
 * title from that parent.
 */
using System.Collections.Generic;

namespace Garmero.Core
{
    public class SideBarTab
    {
        public object Icon { get; set; }
        public object Title { get; set; }
        public object IconColor { get; set; }
        public Module Module { get; set; }
        public List<SideBarTab> SubTabs { get; set; }
        public bool IsSubTab { get; set; }
        public SideBarTab MainTab { get; set; }
        public SideBarTabId Id { get; set; }
        public bool UseParentTitle { get; set; }
        public bool HasConfig { get; set; }
        public bool IsRootTab { get; set; }

        /// <summary>
        /// Passes isChildTab as false, so this tab shows its own Title.
        /// </summary>
        public SideBarTab(SideBarTabId id, SideBarTabConfig sideBarTabConfig, Module module) : this(id, sideBarTabConfig, module, false)
        {
        }

        public bool Enabled { get; set; } = true;

        public SideBarTab(SideBarTabId id, SideBarTabConfig sideBarTabConfig, Module module, bool isChildTab)
        {
            this.Id = id;
            this.Module = module;
            SubTabs = new List<SideBarTab>();
            // A child tab reads its title through MainTab, which stays unset until a parent's
            // AddSubMenu receives it.
            UseParentTitle = isChildTab;
            if (ObjectUtils.IsNotNull(sideBarTabConfig))
            {
                Icon = sideBarTabConfig.Icon;
                IconColor = sideBarTabConfig.IconColor;
                Title = sideBarTabConfig.Title;
                IsRootTab = sideBarTabConfig.IsRootTab;
                HasConfig = true;
            }
            else
            {
                // Without a config, Icon, IconColor, Title and IsRootTab keep their defaults.
                HasConfig = false;
            }
        }

        public void AddSubMenu(SideBarTab tab)
        {
            // Adding the same tab under a second parent repoints MainTab while the tab stays in
            // the first parent's SubTabs.
            SubTabs.Add(tab);
            tab.MainTab = this;
            tab.IsSubTab = true;
        }

        public T GetTitle<T>()
        {
            // Example: a tab built with isChildTab true under a parent titled "Files" returns
            // "Files" and ignores its own Title.
            if (UseParentTitle)
            {
                return ObjectUtils.Cast<T>(MainTab.Title);
            }
            else
            {
                return ObjectUtils.Cast<T>(Title);
            }
        }
    }
}
