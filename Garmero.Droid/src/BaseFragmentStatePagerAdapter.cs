/*
 * Pager adapter that keeps an ordered list of tab fragments with their titles and serves them to a
 * ViewPager by position. Subclasses fill the list with AddFragment. The host fragment then uses it
 * to find fragments by instance or by type and to hand each tab its callback. It also passes
 * activity results and permission results on to every fragment that implements the matching
 * interface. On destroy it removes all its fragments from the fragment manager in one transaction.
 */
namespace Garmero.Droid
{
    using Android.Content;
    using AndroidX.Fragment.App;
    using AndroidX.ViewPager.Widget;
    using System;
    using System.Collections.Generic;
    using Garmero.Core;

    public abstract class BaseFragmentStatePagerAdapter : FragmentStatePagerAdapter
    {
        /// <summary>
        /// The order of additions is the page order, and positions index straight into this list.
        /// </summary>
        private readonly List<FragmentItem> mFragments;

        protected BaseFragmentStatePagerAdapter(FragmentManager fm) : base(fm, -2)
        {
            mFragments = new List<FragmentItem>();
        }

        protected void AddFragment(BaseTabFragment baseFragment, int title)
        {
            mFragments.Add(FragmentItem.Create(baseFragment, title));
        }

        public override int Count => mFragments.Count;

        public override AndroidX.Fragment.App.Fragment GetItem(int position)
        {
            return mFragments[position].Fragment;
        }

        public BaseFragment GetBaseFragment(int position)
        {
            return ObjectUtils.Cast<BaseFragment>(GetItem(position));
        }
        
        public int GetIndex(BaseFragment fragment)
        {
            // Compares by reference, and FindIndex gives -1 when no item matches.
            return mFragments.FindIndex(item => item.Fragment == fragment);
        }

        /// <summary>
        /// Retorna o index do fragment do tipo informado.
        /// </summary>
        public int GetIndex<T>()
        {
            // Matches the first fragment assignable to T, so a base type picks the earliest
            // subclass in the list; gives -1 if none match.
            return mFragments.FindIndex(item => item.Fragment is T);
        }

        public override Java.Lang.ICharSequence GetPageTitleFormatted(int p0)
        {
            // The position wraps by the count, so with 3 tabs position 4 shows the title of item
            // 1, upper-cased.
            return new Java.Lang.String(mFragments[p0 % mFragments.Count].Title.ToUpper());
        }

        public void SetTabFragmentCallbackListener(ITabFragmentCallback tabFragmentCallback)
        {
            mFragments.ForEach(fragmentItem =>
            {
                if (fragmentItem.Fragment is BaseTabFragment baseTabFragment)
                {
                    baseTabFragment.SetTabFragmentCallbackListener(tabFragmentCallback);
                }
            });
        }

        /// <summary>
        /// Notifica todos os fragmentos que o método @OnActivityResult foi chamado.
        /// Necessário para realizar corretamente a ação na ViewPager
        /// </summary>
        public void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
        {
            mFragments.ForEach(fragmentItem =>
            {
                if (fragmentItem.Fragment is IOnActivityResult baseActivity)
                {
                    baseActivity.OnActivityResult(requestCode, resultCode, data);
                }
            });
        }

        /// <summary>
        /// Notifica todos os fragmentos que o método @OnRequestPermissionsResult foi chamado
        /// </summary>
        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission result)
        {
            mFragments.ForEach(fragmentItem =>
            {
                if (fragmentItem.Fragment is IOnRequestPermissionsResultListener baseActivity)
                {
                    baseActivity.OnRequestPermissionsResult(requestCode, permissions, result);
                }
            });
        }

        public void OnDestroy(FragmentManager fm)
        {
            var transaction = fm.BeginTransaction();
            // All removals go into one transaction, and CommitAllowingStateLoss lets it commit
            // even after the state has been saved.
            mFragments.ForEach(x => transaction.Remove(x.Fragment));
            transaction.CommitAllowingStateLoss();
        }
    }
}
