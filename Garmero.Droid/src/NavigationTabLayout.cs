/*
 * Builds one row of the side navigation menu for a SideBarTab and handles its clicks. A tab with
 * sub-tabs opens or closes an animated nested list whose rows are further instances of this class;
 * a tab without sub-tabs raises OnClick. Whether the list is open is read from subList's child
 * count, which OpenSubMenu fills and CloseSubMenu empties after a delay. Rows created by
 * OpenSubMenu have OnClick wired to NavigationActivity.ChangeFragment with the clicked tab's Id.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Utils.Views.LayoutParams;
using Garmero.Droid.Views.LayoutParams;

namespace Garmero.Droid
{
    public class NavigationTabLayout
    {
        public Action OnOpenSubMenu { get; set; }
        public Action OnCloseSubMenu { get; set; }
        public Action<SideBarTab> OnClick { get; set; }
        public View View { get; set; }

        private LinearLayout listLayout;
        private SideBarTab tab;
        private Activity Activity;
        private List<SideBarTab> navigationList;
        private LinearLayout subList;
        private ImageView arrow;
        private LinearLayout rowLayout;
        private NavigationActivity mNavigationActivity;
        private int position;
        private int listCount;

        public NavigationTabLayout(Activity Activity, List<SideBarTab> navigationList, SideBarTab tab)
        {
            // The cast makes the constructor throw InvalidCastException for any activity that is
            // not a NavigationActivity.
            this.mNavigationActivity = (NavigationActivity)Activity;
            View = Activity.LayoutInflater.Inflate(Resource.Layout.view_navigation_tab, null, false);
            var image = View.FindViewById<ImageView>(Resource.Id.image);
            var texto = View.FindViewById<TextView>(Resource.Id.texto);
            var linhaImagem = View.FindViewById<RelativeLayout>(Resource.Id.linhaImagem);
            this.rowLayout = View.FindViewById<LinearLayout>(Resource.Id.rowLayout);
            this.arrow = View.FindViewById<ImageView>(Resource.Id.tab_navigation_arrow);
            this.listLayout = View.FindViewById<LinearLayout>(Resource.Id.listLayout);
            this.subList = View.FindViewById<LinearLayout>(Resource.Id.subList);

            this.tab = tab;
            this.Activity = Activity;
            this.navigationList = navigationList;
            // Position and count are taken among siblings: the parent's SubTabs for a sub-tab,
            // otherwise navigationList. IndexOf gives -1 when the tab is not in that list.
            this.position = tab.IsSubTab ? tab.MainTab.SubTabs.IndexOf(tab) : navigationList.IndexOf(tab);
            this.listCount = tab.IsSubTab ? tab.MainTab.SubTabs.Count : navigationList.Count;
            var action = new System.Action(() =>
            {
                this.OnNavigationClick(tab);
            });

            rowLayout.SetOnClickListener(new CustomOnClickListener(delegate
            {
                action();
            }));

            // Vertical margins depend on where the row sits among its siblings.
            SetViewPaddingByPosition(rowLayout, this.position, this.listCount);

            // A tab without sub-tabs hides both the expand arrow and the nested list, so it
            // behaves as a plain link.
            if (tab.SubTabs.Count > 0)
                arrow.SetParentVisible(true);
            else
            {
                arrow.SetParentVisible(false);
                subList.SetParentVisible(false);
            }

            if (tab.IsSubTab)
            {
                // Sub-tabs are indented twice as far as top-level tabs, 32dp against 16dp.
                linhaImagem.SetMarginLeftInDp(32);
            }
            else
            {
                linhaImagem.SetMarginLeftInDp(16);
            }

            if (tab.IconColor.IsNotNull())
            {
                image.SetImageDrawable(DrawableUtils.GetDrawable(tab.Icon.Cast<int>(), tab.IconColor.Cast<Android.Graphics.Color>()));
            }
            else
            {
                // Without an icon colour, the icon is drawn in ColorUtils.BLACK_54.
                image.SetImageDrawable(DrawableUtils.GetDrawable(tab.Icon.Cast<int>(), ColorUtils.BLACK_54));
            }
            // The row shows the tab's own title (GetTitle gives a child tab its parent's, for the
            // toolbar of the tabbed screen it opens), else every "Meu dinheiro" row read the same.
            texto.SetText(tab.Title.Cast<int>());
        }

        /// <summary>
        /// Padding is always 12dp top and bottom. Only the first row gets a 12dp top margin and
        /// only the last a 12dp bottom margin. For example, with 5 rows, index 0 gets top 12, index
        /// 4 gets bottom 12, and 1 to 3 get none. A single row gets only the top margin because the
        /// first branch wins. Position -1 with a count of 0 matches the last-row branch.
        /// </summary>
        public void SetViewPaddingByPosition(View view, int position, int listCount)
        {
            view.SetPaddingTopInDp(12);
            view.SetPaddingBottomInDp(12);
            if (position == 0)
            {
                view.SetMarginTopInDp(12);
                view.SetMarginBottomInDp(0);
            }
            else if (position == listCount - 1)
            {
                view.SetMarginTopInDp(0);
                view.SetMarginBottomInDp(12);
            }
            else
            {
                view.SetMarginTopInDp(0);
                view.SetMarginBottomInDp(0);
            }
        }

        public void OpenSubMenu()
        {
            foreach (SideBarTab subTab in tab.SubTabs)
            {
                NavigationTabLayout subMenu = new NavigationTabLayout(Activity, navigationList, subTab);
                subList.AddView(subMenu.View);

                // Each child row's own OnClick switches the fragment directly; a child that itself
                // has sub-tabs opens its own list instead.
                subMenu.OnClick += item =>
                {
                    mNavigationActivity.ChangeFragment(item.Id);
                };
            }

            var listLayoutParent = listLayout.GetParentView();
            listLayout.BuildInBackground();

            // After layout, the list's height is read, collapsed to 0, and the list is detached
            // and re-added to its parent. On the next pass AddHeight gets the measured height
            // while the arrow turns to 180.
            listLayout.Post(() =>
            {
                var height = listLayout.Height;
                listLayout.SetHeightInPx(0);
                listLayout.DetachFromParent();
                listLayoutParent.AddView(listLayout);

                listLayoutParent.Post(() =>
                {
                    listLayout.AddHeight(height, 100);
                    listLayout.SetVisible(true);
                    arrow.Rotate(180, 200);
                });
            });

            // This is raised right away, before the posted animation steps run.
            OnOpenSubMenu?.Invoke();
        }

        public void CloseSubMenu()
        {
            // The shrink starts now, but the children are removed and the list is reset to
            // WrapContent and hidden only 300 ms later.
            listLayout.SetHeight(0, 100);
            ActionUtils.RunAfter(() => {
                subList.RemoveAllViews();
                listLayout.SetHeightInPx(ViewGroup.LayoutParams.WrapContent);
                listLayout.SetVisible(false);
            }, 300);

            SetViewPaddingByPosition(rowLayout, position, listCount);

            arrow.Rotate(0, 200);

            OnCloseSubMenu?.Invoke();
        }

        public void OnNavigationClick(SideBarTab navigation)
        {
            if (navigation.SubTabs.Count > 0)
            {
                // The open state is the presence of child rows. A click within the 300 ms after
                // closing still finds children and calls CloseSubMenu again instead of reopening.
                if (subList.ChildCount == 0)
                {
                    OpenSubMenu();
                }
                else
                {
                    CloseSubMenu();
                }
            }
            else
            {
                OnClick?.Invoke(navigation);
            }
        }
    }
}
