/*
 * Manages a search field in the toolbar menu and reports its text to a callback after a delay.
 * OnCreateOptionsMenu inflates the search item, configures its SearchView and registers this
 * object as the query listener. Text changes and submits go through SendText, which keeps only the
 * latest pending text. Search works before or after the menu exists, because the text is kept in
 * mStartText and applied once mSearchItem is set.
 */
using Android.OS;
using Android.Text;
using Android.Views;
using AndroidX.AppCompat.Widget;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Droid.Implementations;
using Garmero.Droid.Utils.Views;
using System;
using Widget = Android.Widget;
using Graphics = Android.Graphics;

namespace Garmero.Droid
{
    public class ToolbarSearch : Java.Lang.Object, SearchView.IOnQueryTextListener
    {
        private readonly Action<string> OnSearchTextChange;
        private readonly int mSearchViewTitle;
        private SearchView mSearchView;
        private Handler mHandler;
        private IMenuItem mSearchItem;
        private string mStartText;
        /// <summary>
        /// The first OnQueryTextChange after construction is dropped instead of being sent.
        /// </summary>
        private bool mIsFirstOpen = true;

        public ToolbarSearch(int searchTitleResId, Action<string> onSearchTextChanged)
        {
            mSearchViewTitle = searchTitleResId;
            OnSearchTextChange = onSearchTextChanged;
            mHandler = new Handler();
        }

        public bool OnQueryTextChange(string newText)
        {
            if (!mIsFirstOpen)
            {
                SendText(newText);
            }
            else
            {
                mIsFirstOpen = false;
            }
            return true;
        }

        public bool OnQueryTextSubmit(string query)
        {
            SendText(query);
            return true;
        }

        private void SendText(string value)
        {
            try
            {
                // Clearing pending posts before posting again means only the last text within
                // Global.intervalSearch reaches the callback: typing "a" then "ab" inside one
                // interval delivers only "ab".
                mHandler.RemoveCallbacksAndMessages(null);
                mHandler.PostDelayed(() => OnSearchTextChange(value), Global.intervalSearch);
            }
            catch
            {
            }
        }

        public void OnCreateOptionsMenu(IMenu menu, MenuInflater menuInflater)
        {
            menuInflater.Inflate(Resource.Menu.menu_search, menu);
            mSearchItem = menu.FindItem(Resource.Id.action_search);
            mSearchItem.SetTitle(mSearchViewTitle);
            mSearchItem.SetIcon(DrawableUtils.GetDrawable(Resource.Drawable.ic_search_white_24dp, ColorString.WHITE));

            // Iconified false and SetIconifiedByDefault(false) keep the field expanded instead of
            // collapsed to an icon, and MaxWidth int.MaxValue lets it fill the toolbar.
            mSearchView = (SearchView)mSearchItem.ActionView;
            mSearchView.Iconified = false;
            mSearchView.SetIconifiedByDefault(false);
            mSearchView.SubmitButtonEnabled = false;
            mSearchView.QueryHint = AndroidString.Get(mSearchViewTitle);
            mSearchView.SetOnQueryTextListener(this);
            mSearchView.MaxWidth = int.MaxValue;
            // On expand, hides the magnifier icon inside the field and clears its drawable; if the
            // icon is not found, an alert is logged.
            mSearchItem.SetOnActionExpandListener(new MenuItemOnActionExpandListenerImpl() { OnExpand = (menuItem) => {
                if (mSearchView.FindViewById(Resource.Id.search_icon) is Widget.ImageView outsideSearchIcon)
                {
                    outsideSearchIcon.SetVisible(false);
                    outsideSearchIcon.SetImageDrawable(null);
                } 
                else
                {
                    MobileAlertManager.Alert("ToolbarSearch.OnCreateOptionsMenu", "OutsideSearchIcon null");
                }

                return true;
            }});

            Widget.TextView changeTextColor = mSearchView.FindViewById<Widget.EditText>(Resource.Id.search_src_text);
            // Input capitalizes each word and uses the person-name variation.
            changeTextColor.InputType = InputTypes.TextFlagCapWords | InputTypes.TextVariationPersonName;
            changeTextColor.SetTextColor(Graphics.Color.White);
            
            // Replays a Search call made before the menu existed.
            if (!string.IsNullOrEmpty(mStartText))
            {
                Search(mStartText);
            }
        }

        public void Search(string text)
        {
            mStartText = text;
            if (!ObjectUtils.IsNull(mSearchItem))
            {
                mSearchItem.ExpandActionView();
                // Submit false fills the field without calling OnQueryTextSubmit; mStartText is
                // then cleared so a later menu rebuild does not repeat the search.
                mSearchView.SetQuery(mStartText, false);
                mSearchView.ClearFocus();
                mStartText = null;
            }
        }

        internal string GetSearchText()
        {
            // Null before the menu is created.
            return mSearchView?.Query;
        }

        internal void Hide()
        {
            // Expects OnCreateOptionsMenu to have run, since mSearchItem is set there.
            mSearchItem.SetVisible(false);
        }
    }
}
