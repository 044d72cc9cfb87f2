/*
 * Shows a horizontal RecyclerView of four payout options and turns a tap into side-bar navigation
 * on the host activity. The constructor builds the list and wires the adapter's click to
 * OnOptionClicked. Set stores the fragment whose HostActivity the click uses and refills the
 * adapter.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Garmero.Core;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.Home.Adapters;
using Garmero.Droid.Views.Home.Enums;

namespace Garmero.Droid.Views.Home.Views
{
    /// <summary>
    /// Home row of ways to pay out (Pix, transfer, bill, card); each option opens its side-bar
    /// screen.
    /// </summary>
    public class CheckoutOptionsView : FrameLayout
    {
        private readonly RecyclerView mRecyclerView;
        private readonly CheckoutOptionsAdapter mAdapter;

        /// <summary>
        /// The adapter starts empty, so no option can be tapped before Set stores the fragment
        /// here.
        /// </summary>
        private BaseFragment mFragment;

        public CheckoutOptionsView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            mRecyclerView = new RecyclerView(context);
            mRecyclerView.SetLayoutManager(new LinearLayoutManager(context, LinearLayoutManager.Horizontal, false));
            mRecyclerView.SetAdapter(mAdapter = new CheckoutOptionsAdapter
            {
                OnItemClicked = OnOptionClicked
            });

            AddView(mRecyclerView);
        }

        public void Set(BaseFragment fragment)
        {
            mFragment = fragment;

            ViewVisibilityUtils.SetVisible(this, true);

            // Clearing first keeps the list at four entries when Set is called again.
            mAdapter.Clear();
            mAdapter.AddRange(new List<CheckoutOptionType>
            {
                CheckoutOptionType.PIX,
                CheckoutOptionType.TRANSFER,
                CheckoutOptionType.BILL,
                CheckoutOptionType.GARMERO_CARD
            });
        }

        private void OnOptionClicked(CheckoutOptionType type)
        {
            // Each option maps to one side-bar tab, and GARMERO_CARD opens the CARD tab. Any other
            // value matches no case and does not navigate.
            switch (type)
            {
                case CheckoutOptionType.PIX:
                    mFragment.HostActivity.ChangeFragment(SideBarTabId.PIX);
                    break;
                case CheckoutOptionType.TRANSFER:
                    mFragment.HostActivity.ChangeFragment(SideBarTabId.TRANSFER);
                    break;
                case CheckoutOptionType.BILL:
                    mFragment.HostActivity.ChangeFragment(SideBarTabId.BILL);
                    break;
                case CheckoutOptionType.GARMERO_CARD:
                    mFragment.HostActivity.ChangeFragment(SideBarTabId.CARD);
                    break;
            }
        }
    }
}
