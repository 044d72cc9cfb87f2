/*
 * Hosts an ordered list of fragments in one container and steps between them by index. Subclasses
 * supply the list through BuildFragmentList and must call Init before any navigation, since Init
 * fills the list and shows the first fragment. Forward moves push the new index onto a history
 * stack and slide in from the right; other moves slide in from the left, and BackToPreviousStep
 * pops the stack to find where to return.
 */
using AndroidX.Fragment.App;
using System.Collections.Generic;
using System.Linq;

namespace Garmero.Droid.Views.Base
{
    public abstract class BaseHostNavigationAdapter<T> where T : BaseFragment
    {
        protected readonly BaseCompatActivity Activity;

        /// <summary>
        /// Holds only indices reached by forward moves; Init does not push index 0.
        /// </summary>
        private readonly Stack<int> mNavigationStack;

        private List<T> mFragments;

        public int CurrentIndex;

        protected T CurrentFragment => mFragments[CurrentIndex];

        protected int StackCount => mNavigationStack.Count;

        protected BaseHostNavigationAdapter(BaseCompatActivity activity)
        {
            Activity = activity;
            mNavigationStack = new Stack<int>();
        }

        public void SetNextFragment()
        {
            SetCurrentFragment(CurrentIndex + 1);
        }

        public void SetNextFragment<TF>()
        {
            var index = mFragments.FindIndex(fragment => fragment.GetType() == typeof(TF));
            SetCurrentFragment(index);
        }

        protected void Init()
        {
            mFragments = BuildFragmentList();
            Activity.SupportFragmentManager.BeginTransaction().Add(Resource.Id.fragmentContainer, mFragments[0]).CommitAllowingStateLoss();
        }

        protected abstract List<T> BuildFragmentList();

        protected void SetCurrentFragment(int index)
        {
            int enterTransitionAnimation;
            int exitTransitionAnimation;

            // An index equal to the current one also takes this backward branch and is not pushed.
            if (index > CurrentIndex)
            {
                enterTransitionAnimation = Resource.Animation.slide_in_from_right;
                exitTransitionAnimation = Resource.Animation.slide_out_to_left;
                mNavigationStack.Push(index);
            }
            else
            {
                enterTransitionAnimation = Resource.Animation.slide_in_from_left;
                exitTransitionAnimation = Resource.Animation.slide_out_to_right;
            }

            CurrentIndex = index;
            Activity.SupportFragmentManager.BeginTransaction().SetCustomAnimations(enterTransitionAnimation, exitTransitionAnimation).Replace(Resource.Id.fragmentContainer, CurrentFragment).CommitAllowingStateLoss();
        }

        protected void BackToPreviousStep()
        {
            // Example: after moving 0→1→2 the stack holds 2 over 1; popping leaves 1 on top, so
            // step 1 is shown; popping again empties it, and FirstOrDefault yields 0, the first
            // fragment.
            mNavigationStack.Pop();
            SetCurrentFragment(mNavigationStack.FirstOrDefault());
        }
    }
}
