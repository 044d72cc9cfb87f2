// Stands in for AndroidX.Fragment (and AndroidX.Activity, AndroidX.Lifecycle): fragments run their
// lifecycle when a transaction executes (OnAttach, OnCreate, OnCreateView, OnViewCreated,
// OnActivityCreated, then OnStart/OnResume as the activity is), and their view goes into the container.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Host;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace AndroidX.Lifecycle
{
    public interface ILifecycleOwner : IJavaObject
    {
        Lifecycle Lifecycle { get; }
    }

    public class Lifecycle : Java.Lang.Object
    {
        public State CurrentState { get; internal set; } = State.Initialized;

        public sealed class State : Java.Lang.Object
        {
            private readonly int order;
            private readonly string name;

            private State(int order, string name)
            {
                this.order = order;
                this.name = name;
            }

            public static State Destroyed { get; } = new State(0, "DESTROYED");

            public static State Initialized { get; } = new State(1, "INITIALIZED");

            public static State Created { get; } = new State(2, "CREATED");

            public static State Started { get; } = new State(3, "STARTED");

            public static State Resumed { get; } = new State(4, "RESUMED");

            public bool IsAtLeast(State state) => order >= state.order;

            public override string ToString() => name;
        }
    }
}

namespace AndroidX.Activity
{
    public class ComponentActivity : Android.App.Activity, AndroidX.Lifecycle.ILifecycleOwner
    {
        public ComponentActivity()
        {
        }

        protected ComponentActivity(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public AndroidX.Lifecycle.Lifecycle Lifecycle { get; } = new AndroidX.Lifecycle.Lifecycle();
    }
}

namespace AndroidX.Fragment.App
{
    public partial class FragmentActivity : AndroidX.Activity.ComponentActivity
    {
        private FragmentManager supportFragmentManager;

        public FragmentActivity()
        {
        }

        protected FragmentActivity(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public FragmentManager SupportFragmentManager => supportFragmentManager ?? (supportFragmentManager = new FragmentManager(this, null));

        /// <summary>Pops the fragment back stack first; finishes when it is empty.</summary>
        public override void OnBackPressed()
        {
            if (supportFragmentManager != null && supportFragmentManager.BackStackEntryCount > 0)
            {
                supportFragmentManager.PopBackStackImmediate();
                return;
            }
            base.OnBackPressed();
        }

        internal override void HostStateChanged(Device.ActivityState state)
        {
            Lifecycle.CurrentState = Device.ToLifecycle(state);
            supportFragmentManager?.MoveToState(state);
        }

        internal override void HostActivityResult(int requestCode, Result resultCode, Intent data, object requester)
        {
            if (requester is Fragment fragment)
            {
                fragment.OnActivityResult(requestCode, resultCode, data);
                return;
            }
            base.HostActivityResult(requestCode, resultCode, data, requester);
        }

        internal override IEnumerable<Fragment> HostFragments() => supportFragmentManager?.AllFragments() ?? Enumerable.Empty<Fragment>();
    }

    public partial class Fragment : Java.Lang.Object, AndroidX.Lifecycle.ILifecycleOwner
    {
        private FragmentManager childFragmentManager;

        public Fragment()
        {
        }

        public Fragment(int contentLayoutId)
        {
            ContentLayoutId = contentLayoutId;
        }

        protected Fragment(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        private int ContentLayoutId { get; }

        internal Device.ActivityState State { get; set; } = Device.ActivityState.None;

        internal ViewGroup Container { get; set; }

        public AndroidX.Lifecycle.Lifecycle Lifecycle { get; } = new AndroidX.Lifecycle.Lifecycle();

        public FragmentActivity Activity { get; internal set; }

        public Context Context => Activity;

        public Bundle Arguments { get; set; }

        public View View { get; internal set; }

        public string Tag { get; internal set; }

        public int Id { get; internal set; }

        public FragmentManager FragmentManager { get; internal set; }

        public FragmentManager ParentFragmentManager => FragmentManager ?? throw new Java.Lang.IllegalStateException("Fragment " + this + " not associated with a fragment manager.");

        public FragmentManager ChildFragmentManager => childFragmentManager ?? (childFragmentManager = new FragmentManager(Activity, this));

        internal FragmentManager ChildManagerOrNull => childFragmentManager;

        public Fragment ParentFragment => FragmentManager?.ParentFragment;

        public Fragment TargetFragment { get; private set; }

        public int TargetRequestCode { get; private set; }

        public bool IsAdded => Activity != null && State >= Device.ActivityState.Created && !IsRemoving;

        public bool IsDetached { get; internal set; }

        public bool IsHidden { get; internal set; }

        public bool IsInLayout { get; internal set; }

        public bool IsRemoving { get; internal set; }

        public bool IsResumed => State == Device.ActivityState.Resumed;

        public bool IsVisible => IsAdded && !IsHidden && View != null && View.IsAttachedToWindow && View.Visibility == ViewStates.Visible;

        /// <summary>
        /// This is always false here; in AndroidX it turns true once the host has saved its state.
        /// </summary>
        public bool IsStateSaved => false;

        public bool RetainInstance { get; set; }

        public bool HasOptionsMenu
        {
            get => hasOptionsMenu;
            set => SetHasOptionsMenu(value);
        }

        private bool hasOptionsMenu;

        public bool UserVisibleHint { get; set; } = true;

        public bool MenuVisibility { get; private set; } = true;

        public bool IsMenuVisible => MenuVisibility;

        public Android.Content.Res.Resources Resources => RequireContext().Resources;

        public LayoutInflater LayoutInflater => LayoutInflater.From(Activity);

        public Context RequireContext()
        {
            return Activity ?? throw new Java.Lang.IllegalStateException("Fragment " + this + " not attached to a context.");
        }

        public FragmentActivity RequireActivity()
        {
            return Activity ?? throw new Java.Lang.IllegalStateException("Fragment " + this + " not attached to an activity.");
        }

        public View RequireView()
        {
            return View ?? throw new Java.Lang.IllegalStateException("Fragment " + this + " did not return a View from onCreateView() or this was called before onCreateView().");
        }

        public Bundle RequireArguments()
        {
            return Arguments ?? throw new Java.Lang.IllegalStateException("Fragment " + this + " does not have any arguments.");
        }

        public string GetString(int resId)
        {
            return RequireContext().GetString(resId);
        }

        public string GetString(int resId, params Java.Lang.Object[] formatArgs)
        {
            return RequireContext().GetString(resId, formatArgs);
        }

        public string GetText(int resId)
        {
            return RequireContext().GetText(resId);
        }

        public void SetHasOptionsMenu(bool hasMenu)
        {
            hasOptionsMenu = hasMenu;
            if (Activity != null && hasMenu)
            {
                Activity.InvalidateOptionsMenu();
            }
        }

        public virtual void SetMenuVisibility(bool menuVisible)
        {
            // A change rebuilds the options menu when the fragment adds to it.
            bool changed = MenuVisibility != menuVisible;
            MenuVisibility = menuVisible;
            if (changed && hasOptionsMenu && Activity != null)
            {
                Activity.InvalidateOptionsMenu();
            }
        }

        public void SetTargetFragment(Fragment fragment, int requestCode)
        {
            TargetFragment = fragment;
            TargetRequestCode = requestCode;
        }

        public virtual void OnAttach(Context context)
        {
            if (context is Android.App.Activity activity)
            {
#pragma warning disable CS0612
                OnAttach(activity);
#pragma warning restore CS0612
            }
        }

        [Obsolete]
        public virtual void OnAttach(Android.App.Activity activity)
        {
        }

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return ContentLayoutId != 0 ? inflater.Inflate(ContentLayoutId, container, false) : null;
        }

        public virtual void OnViewCreated(View view, Bundle savedInstanceState)
        {
        }

        public virtual void OnActivityCreated(Bundle savedInstanceState)
        {
        }

        public virtual void OnViewStateRestored(Bundle savedInstanceState)
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnPause()
        {
        }

        public virtual void OnStop()
        {
        }

        public virtual void OnDestroyView()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public virtual void OnDetach()
        {
        }

        public virtual void OnSaveInstanceState(Bundle outState)
        {
        }

        public virtual void OnHiddenChanged(bool hidden)
        {
        }

        public virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
        }

        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
        }

        public virtual void OnPrepareOptionsMenu(IMenu menu)
        {
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }

        public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
        }

        public virtual void OnLowMemory()
        {
        }

        public void StartActivity(Intent intent)
        {
            RequireContext().StartActivity(intent);
        }

        public void StartActivity(Intent intent, Bundle options)
        {
            RequireContext().StartActivity(intent, options);
        }

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            Device.StartActivity(RequireActivity(), intent, requestCode, null, this);
        }

        public void StartActivityForResult(Intent intent, int requestCode, Bundle options)
        {
            Device.StartActivity(RequireActivity(), intent, requestCode, options, this);
        }

        public void RequestPermissions(string[] permissions, int requestCode)
        {
            Device.RequestPermissions(RequireActivity(), permissions, requestCode, this);
        }

        /// <summary>
        /// This is always false here; AndroidX asks the host activity.
        /// </summary>
        public bool ShouldShowRequestPermissionRationale(string permission)
        {
            return false;
        }

        public override string ToString()
        {
            return GetType().Name + (Tag == null ? string.Empty : "{" + Tag + "}");
        }

        public static Fragment Instantiate(Context context, string fname)
        {
            var type = Inflater.FindType(fname);
            // An unknown name gives null here, whereas AndroidX throws
            // Fragment.InstantiationException.
            return type == null ? null : (Fragment)Activator.CreateInstance(type);
        }
    }

    public partial class DialogFragment : Fragment, IDialogInterfaceOnCancelListener, IDialogInterfaceOnDismissListener
    {
        public const int StyleNormal = 0;
        public const int StyleNoTitle = 1;
        public const int StyleNoFrame = 2;
        public const int StyleNoInput = 3;

        private bool dismissed;

        public DialogFragment()
        {
        }

        protected DialogFragment(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public Dialog Dialog { get; private set; }

        public bool Cancelable { get; set; } = true;

        public bool ShowsDialog { get; set; } = true;

        public int Theme { get; private set; }

        /// <summary>
        /// The style argument is ignored and only the theme is kept. AndroidX also applies the
        /// style to the dialog, for instance dropping its title for StyleNoTitle.
        /// </summary>
        public void SetStyle(int style, int theme)
        {
            Theme = theme;
        }

        public Dialog RequireDialog()
        {
            return Dialog ?? throw new Java.Lang.IllegalStateException("DialogFragment " + this + " does not have a Dialog.");
        }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            return new Dialog(RequireContext(), Theme);
        }

        public virtual void Show(FragmentManager manager, string tag)
        {
            dismissed = false;
            manager.BeginTransaction().Add(this, tag).Commit();
        }

        public virtual int Show(FragmentTransaction transaction, string tag)
        {
            dismissed = false;
            return transaction.Add(this, tag).Commit();
        }

        public void ShowNow(FragmentManager manager, string tag)
        {
            dismissed = false;
            manager.BeginTransaction().Add(this, tag).CommitNow();
        }

        public virtual void Dismiss()
        {
            DismissInternal();
        }

        public virtual void DismissAllowingStateLoss()
        {
            DismissInternal();
        }

        private void DismissInternal()
        {
            if (dismissed)
            {
                return;
            }
            dismissed = true;
            Dialog?.Dismiss();
            if (FragmentManager != null && !IsRemoving)
            {
                // This always removes the fragment with a new transaction. In AndroidX, when the
                // dialog was shown through a transaction added to the back stack, dismissing pops
                // that back stack entry instead.
                FragmentManager.BeginTransaction().Remove(this).CommitAllowingStateLoss();
            }
        }

        public virtual void OnCancel(IDialogInterface dialog)
        {
        }

        public virtual void OnDismiss(IDialogInterface dialog)
        {
            DismissInternal();
        }

        internal void CreateDialog(View view)
        {
            Dialog = OnCreateDialog(null);
            Dialog.SetCancelable(Cancelable);
            Dialog.SetOnCancelListener(this);
            Dialog.SetOnDismissListener(this);
            if (view != null)
            {
                if (view.Parent is ViewGroup parent)
                {
                    parent.RemoveView(view);
                }
                Dialog.SetContentView(view);
            }
        }

        internal void ShowDialog()
        {
            if (!dismissed && Dialog != null && !Dialog.IsShowing)
            {
                Dialog.Show();
            }
        }

        internal void HideDialog()
        {
            if (Dialog != null && Dialog.IsShowing)
            {
                Dialog.Hide();
            }
        }
    }

    public partial class FragmentManager : Java.Lang.Object
    {
        private readonly FragmentActivity host;
        private readonly List<Fragment> added = new List<Fragment>();
        private readonly List<FragmentTransaction> pending = new List<FragmentTransaction>();
        private readonly List<FragmentTransaction> backStack = new List<FragmentTransaction>();
        private readonly List<(FragmentLifecycleCallbacks Callbacks, bool Recursive)> callbacks = new List<(FragmentLifecycleCallbacks, bool)>();
        private bool executing;

        internal FragmentManager(FragmentActivity host, Fragment parent)
        {
            this.host = host;
            ParentFragment = parent;
        }

        internal Fragment ParentFragment { get; }

        internal FragmentActivity Host => host ?? ParentFragment?.Activity;

        public IList<Fragment> Fragments => added.ToList();

        public int BackStackEntryCount => backStack.Count;

        public bool IsDestroyed => Host?.IsDestroyed ?? false;

        public bool IsStateSaved => false;

        public event EventHandler BackStackChanged;

        public FragmentTransaction BeginTransaction()
        {
            return new FragmentTransaction(this);
        }

        public Fragment FindFragmentById(int id)
        {
            return added.LastOrDefault(f => f.Id == id);
        }

        public Fragment FindFragmentByTag(string tag)
        {
            return added.LastOrDefault(f => f.Tag == tag);
        }

        public void RegisterFragmentLifecycleCallbacks(FragmentLifecycleCallbacks cb, bool recursive)
        {
            callbacks.Add((cb, recursive));
        }

        public void UnregisterFragmentLifecycleCallbacks(FragmentLifecycleCallbacks cb)
        {
            callbacks.RemoveAll(c => c.Callbacks == cb);
        }

        internal IEnumerable<Fragment> AllFragments()
        {
            foreach (var fragment in added.ToList())
            {
                yield return fragment;
                if (fragment.ChildManagerOrNull != null)
                {
                    foreach (var child in fragment.ChildManagerOrNull.AllFragments())
                    {
                        yield return child;
                    }
                }
            }
        }

        internal void Enqueue(FragmentTransaction transaction)
        {
            pending.Add(transaction);
            MainLoop.Instance.Post(() => ExecutePendingTransactions(), 0, this, null);
        }

        public bool ExecutePendingTransactions()
        {
            // A call made while transactions are already executing returns false at once here;
            // AndroidX throws IllegalStateException for that re-entry.
            if (executing)
            {
                return false;
            }
            var any = false;
            executing = true;
            try
            {
                while (pending.Count > 0)
                {
                    var transaction = pending[0];
                    pending.RemoveAt(0);
                    Execute(transaction, false);
                    any = true;
                }
            }
            finally
            {
                executing = false;
            }
            return any;
        }

        internal void ExecuteNow(FragmentTransaction transaction)
        {
            ExecutePendingTransactions();
            Execute(transaction, false);
        }

        private void Execute(FragmentTransaction transaction, bool reverse)
        {
            var ops = reverse ? transaction.Ops.AsEnumerable().Reverse().ToList() : transaction.Ops;
            foreach (var op in ops)
            {
                var kind = op.Kind;
                if (reverse)
                {
                    kind = kind == FragmentTransaction.OpKind.Add ? FragmentTransaction.OpKind.Remove
                        : kind == FragmentTransaction.OpKind.Remove ? FragmentTransaction.OpKind.Add
                        : kind == FragmentTransaction.OpKind.Hide ? FragmentTransaction.OpKind.Show
                        : kind == FragmentTransaction.OpKind.Show ? FragmentTransaction.OpKind.Hide
                        : kind == FragmentTransaction.OpKind.Attach ? FragmentTransaction.OpKind.Detach
                        : FragmentTransaction.OpKind.Attach;
                }
                switch (kind)
                {
                    case FragmentTransaction.OpKind.Add:
                        AddFragment(op.Fragment, op.ContainerId, op.Tag);
                        break;
                    case FragmentTransaction.OpKind.Replace:
                        foreach (var old in added.Where(f => f.Id == op.ContainerId && f != op.Fragment).ToList())
                        {
                            transaction.Removed.Add(old);
                            RemoveFragment(old);
                        }
                        AddFragment(op.Fragment, op.ContainerId, op.Tag);
                        break;
                    case FragmentTransaction.OpKind.Remove:
                        RemoveFragment(op.Fragment);
                        break;
                    case FragmentTransaction.OpKind.Hide:
                        SetHidden(op.Fragment, true);
                        break;
                    case FragmentTransaction.OpKind.Show:
                        SetHidden(op.Fragment, false);
                        break;
                    case FragmentTransaction.OpKind.Detach:
                        DetachFragment(op.Fragment);
                        break;
                    case FragmentTransaction.OpKind.Attach:
                        AttachFragment(op.Fragment);
                        break;
                }
            }
            if (reverse)
            {
                foreach (var old in transaction.Removed.AsEnumerable().Reverse())
                {
                    AddFragment(old, old.Id, old.Tag);
                }
                transaction.Removed.Clear();
            }
            else if (transaction.BackStackName != null || transaction.AddedToBackStack)
            {
                backStack.Add(transaction);
                BackStackChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void PopBackStack()
        {
            MainLoop.Instance.Post(() => PopBackStackImmediate());
        }

        public void PopBackStack(string name, int flags)
        {
            MainLoop.Instance.Post(() => PopBackStackImmediate(name, flags));
        }

        public bool PopBackStackImmediate()
        {
            ExecutePendingTransactions();
            if (backStack.Count == 0)
            {
                return false;
            }
            var last = backStack[backStack.Count - 1];
            backStack.RemoveAt(backStack.Count - 1);
            Execute(last, true);
            BackStackChanged?.Invoke(this, EventArgs.Empty);
            return true;
        }

        public bool PopBackStackImmediate(string name, int flags)
        {
            var popped = false;
            // A name that no entry has pops every entry here and returns true; AndroidX pops
            // nothing and returns false.
            while (backStack.Count > 0)
            {
                var top = backStack[backStack.Count - 1];
                if (name != null && top.BackStackName == name && (flags & 1) == 0)
                {
                    break;
                }
                PopBackStackImmediate();
                popped = true;
                if (name == null || top.BackStackName == name)
                {
                    break;
                }
            }
            return popped;
        }

        private ViewGroup FindContainer(int containerId)
        {
            if (containerId == 0)
            {
                return null;
            }
            var view = ParentFragment != null ? ParentFragment.View?.FindViewById(containerId) : Host?.FindViewById(containerId);
            return view as ViewGroup ?? throw new Java.Lang.IllegalArgumentException("No view found for id 0x" + containerId.ToString("x") + " (" + AppResources.NameOf("Id", containerId) + ") for fragment");
        }

        private void AddFragment(Fragment fragment, int containerId, string tag)
        {
            if (added.Contains(fragment))
            {
                return;
            }
            fragment.IsRemoving = false;
            fragment.Id = containerId;
            fragment.Tag = tag ?? fragment.Tag;
            fragment.FragmentManager = this;
            fragment.Activity = Host;
            added.Add(fragment);
            var container = FindContainer(containerId);
            fragment.Container = container;
            fragment.State = Device.ActivityState.None;
            MoveFragment(fragment, TargetState);
        }

        internal void AddInflated(Fragment fragment, ViewGroup host)
        {
            fragment.IsInLayout = true;
            AddWithContainer(fragment, host, null);
        }

        /// <summary>Adds a fragment whose container is given (pager pages, layout fragments).</summary>
        internal void AddWithContainer(Fragment fragment, ViewGroup host, string tag)
        {
            ExecutePendingTransactions();
            fragment.IsRemoving = false;
            fragment.Tag = tag ?? fragment.Tag;
            fragment.Id = host.Id;
            fragment.FragmentManager = this;
            fragment.Activity = Host;
            fragment.Container = host;
            added.Add(fragment);
            MoveFragment(fragment, TargetState);
        }

        private void RemoveFragment(Fragment fragment)
        {
            if (!added.Contains(fragment))
            {
                return;
            }
            fragment.IsRemoving = true;
            // Removal takes the fragment fully down (OnDestroy, then OnDetach) even when its
            // transaction is on the back stack, so popping attaches and creates it anew. AndroidX
            // keeps such a fragment created and destroys only its view.
            MoveFragment(fragment, Device.ActivityState.None);
            added.Remove(fragment);
            fragment.FragmentManager = null;
            fragment.Activity = null;
            fragment.IsRemoving = false;
        }

        private void SetHidden(Fragment fragment, bool hidden)
        {
            if (fragment.IsHidden == hidden)
            {
                return;
            }
            fragment.IsHidden = hidden;
            if (fragment.View != null)
            {
                fragment.View.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
            }
            if (fragment is DialogFragment dialog)
            {
                if (hidden)
                {
                    dialog.HideDialog();
                }
                else
                {
                    dialog.ShowDialog();
                }
            }
            fragment.OnHiddenChanged(hidden);
        }

        private void DetachFragment(Fragment fragment)
        {
            if (fragment.IsDetached)
            {
                return;
            }
            fragment.IsDetached = true;
            var activity = fragment.Activity;
            MoveFragment(fragment, Device.ActivityState.Created);
            DestroyView(fragment);
        }

        private void AttachFragment(Fragment fragment)
        {
            if (!fragment.IsDetached)
            {
                return;
            }
            fragment.IsDetached = false;
            MoveFragment(fragment, TargetState);
        }

        private Device.ActivityState TargetState => ParentFragment != null ? ParentFragment.State : Host?.State ?? Device.ActivityState.None;

        internal void MoveToState(Device.ActivityState state)
        {
            if (Rank(state) > 0)
            {
                ExecutePendingTransactions();
            }
            // Going down, the host asks before its own state changes: its children go down with it (to the state asked).
            var target = Rank(state) < Rank(TargetState) ? state : TargetState;
            foreach (var fragment in added.ToList())
            {
                MoveFragment(fragment, target);
            }
        }

        private static int Rank(Device.ActivityState state)
        {
            switch (state)
            {
                case Device.ActivityState.Created:
                case Device.ActivityState.PostCreated:
                case Device.ActivityState.Stopped:
                case Device.ActivityState.Restarted:
                case Device.ActivityState.NewIntent:
                    return 1;
                case Device.ActivityState.Started:
                case Device.ActivityState.Paused:
                    return 2;
                case Device.ActivityState.Resumed:
                case Device.ActivityState.PostResumed:
                    return 3;
                default:
                    return 0;
            }
        }

        private void MoveFragment(Fragment fragment, Device.ActivityState target)
        {
            var goal = Rank(target);
            if (fragment.IsDetached && goal > 1)
            {
                goal = 1;
            }
            while (Rank(fragment.State) < goal)
            {
                switch (Rank(fragment.State))
                {
                    case 0:
                        fragment.Activity = Host;
                        fragment.OnAttach((Context)Host);
                        Notify(c => c.OnFragmentAttached(this, fragment, Host));
                        // Every create callback gets null saved state here, whereas AndroidX
                        // passes the state saved before the activity was recreated.
                        fragment.OnCreate(null);
                        Notify(c => c.OnFragmentCreated(this, fragment, null));
                        fragment.State = Device.ActivityState.Created;
                        CreateView(fragment);
                        fragment.OnActivityCreated(null);
                        Notify(c => c.OnFragmentActivityCreated(this, fragment, null));
                        fragment.ChildManagerOrNull?.MoveToState(Device.ActivityState.Created);
                        break;
                    case 1:
                        if (fragment.View == null && !fragment.IsDetached)
                        {
                            CreateView(fragment);
                        }
                        fragment.OnStart();
                        fragment.State = Device.ActivityState.Started;
                        Notify(c => c.OnFragmentStarted(this, fragment));
                        if (fragment is DialogFragment dialog && !fragment.IsHidden)
                        {
                            dialog.ShowDialog();
                        }
                        fragment.ChildManagerOrNull?.MoveToState(Device.ActivityState.Started);
                        break;
                    case 2:
                        fragment.OnResume();
                        fragment.State = Device.ActivityState.Resumed;
                        Notify(c => c.OnFragmentResumed(this, fragment));
                        fragment.ChildManagerOrNull?.MoveToState(Device.ActivityState.Resumed);
                        if (fragment.HasOptionsMenu)
                        {
                            fragment.Activity?.InvalidateOptionsMenu();
                        }
                        break;
                }
            }
            while (Rank(fragment.State) > goal)
            {
                switch (Rank(fragment.State))
                {
                    case 3:
                        fragment.ChildManagerOrNull?.MoveToState(Device.ActivityState.Started);
                        fragment.OnPause();
                        fragment.State = Device.ActivityState.Started;
                        Notify(c => c.OnFragmentPaused(this, fragment));
                        break;
                    case 2:
                        fragment.ChildManagerOrNull?.MoveToState(Device.ActivityState.Created);
                        fragment.OnStop();
                        fragment.State = Device.ActivityState.Created;
                        Notify(c => c.OnFragmentStopped(this, fragment));
                        break;
                    case 1:
                        fragment.ChildManagerOrNull?.MoveToState(Device.ActivityState.None);
                        DestroyView(fragment);
                        if (fragment is DialogFragment dialogFragment && dialogFragment.Dialog?.IsShowing == true)
                        {
                            dialogFragment.Dialog.Dismiss();
                        }
                        fragment.OnDestroy();
                        Notify(c => c.OnFragmentDestroyed(this, fragment));
                        fragment.OnDetach();
                        Notify(c => c.OnFragmentDetached(this, fragment));
                        fragment.State = Device.ActivityState.None;
                        break;
                }
            }
        }

        private void CreateView(Fragment fragment)
        {
            var inflater = LayoutInflater.From(Host);
            var container = fragment.Container;
            var view = fragment.OnCreateView(inflater, container, null);
            if (fragment is DialogFragment dialog && dialog.ShowsDialog && (container == null || fragment.Id == 0))
            {
                fragment.View = view;
                dialog.CreateDialog(view);
                if (view != null)
                {
                    fragment.OnViewCreated(view, null);
                    Notify(c => c.OnFragmentViewCreated(this, fragment, view, null));
                }
                return;
            }
            fragment.View = view;
            if (view == null)
            {
                return;
            }
            if (container != null && view.Parent == null)
            {
                container.AddView(view);
            }
            if (fragment.IsHidden)
            {
                view.Visibility = ViewStates.Gone;
            }
            fragment.OnViewCreated(view, null);
            Notify(c => c.OnFragmentViewCreated(this, fragment, view, null));
            // Here OnViewStateRestored runs inside view creation, before OnActivityCreated;
            // AndroidX calls OnActivityCreated first.
            fragment.OnViewStateRestored(null);
        }

        private void DestroyView(Fragment fragment)
        {
            if (fragment.View == null)
            {
                return;
            }
            fragment.OnDestroyView();
            Notify(c => c.OnFragmentViewDestroyed(this, fragment));
            if (fragment.View.Parent is ViewGroup parent)
            {
                parent.RemoveView(fragment.View);
            }
            fragment.View = null;
        }

        private void Notify(Action<FragmentLifecycleCallbacks> action)
        {
            foreach (var entry in callbacks.ToList())
            {
                action(entry.Callbacks);
            }
            var parentManager = ParentFragment?.FragmentManager;
            while (parentManager != null)
            {
                foreach (var entry in parentManager.callbacks.Where(c => c.Recursive).ToList())
                {
                    action(entry.Callbacks);
                }
                parentManager = parentManager.ParentFragment?.FragmentManager;
            }
        }

        public abstract class FragmentLifecycleCallbacks : Java.Lang.Object
        {
            public virtual void OnFragmentAttached(FragmentManager fm, Fragment f, Context context)
            {
            }

            public virtual void OnFragmentCreated(FragmentManager fm, Fragment f, Bundle savedInstanceState)
            {
            }

            public virtual void OnFragmentActivityCreated(FragmentManager fm, Fragment f, Bundle savedInstanceState)
            {
            }

            public virtual void OnFragmentViewCreated(FragmentManager fm, Fragment f, View v, Bundle savedInstanceState)
            {
            }

            public virtual void OnFragmentStarted(FragmentManager fm, Fragment f)
            {
            }

            public virtual void OnFragmentResumed(FragmentManager fm, Fragment f)
            {
            }

            public virtual void OnFragmentPaused(FragmentManager fm, Fragment f)
            {
            }

            public virtual void OnFragmentStopped(FragmentManager fm, Fragment f)
            {
            }

            public virtual void OnFragmentViewDestroyed(FragmentManager fm, Fragment f)
            {
            }

            public virtual void OnFragmentDestroyed(FragmentManager fm, Fragment f)
            {
            }

            public virtual void OnFragmentDetached(FragmentManager fm, Fragment f)
            {
            }
        }
    }

    public partial class FragmentTransaction : Java.Lang.Object
    {
        internal enum OpKind
        {
            Add,
            Replace,
            Remove,
            Hide,
            Show,
            Detach,
            Attach,
        }

        internal sealed class Op
        {
            public OpKind Kind;
            public Fragment Fragment;
            public int ContainerId;
            public string Tag;
        }

        public const int TransitFragmentOpen = 4097;
        public const int TransitFragmentClose = 8194;
        public const int TransitFragmentFade = 4099;

        private readonly FragmentManager manager;
        private bool committed;

        internal FragmentTransaction(FragmentManager manager)
        {
            this.manager = manager;
        }

        internal List<Op> Ops { get; } = new List<Op>();

        internal List<Fragment> Removed { get; } = new List<Fragment>();

        internal string BackStackName { get; private set; }

        internal bool AddedToBackStack { get; private set; }

        private FragmentTransaction Do(OpKind kind, Fragment fragment, int containerId = 0, string tag = null)
        {
            Ops.Add(new Op { Kind = kind, Fragment = fragment, ContainerId = containerId, Tag = tag });
            return this;
        }

        public FragmentTransaction Add(Fragment fragment, string tag) => Do(OpKind.Add, fragment, 0, tag);

        public FragmentTransaction Add(int containerViewId, Fragment fragment) => Do(OpKind.Add, fragment, containerViewId);

        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => Do(OpKind.Add, fragment, containerViewId, tag);

        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Do(OpKind.Replace, fragment, containerViewId);

        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) => Do(OpKind.Replace, fragment, containerViewId, tag);

        public FragmentTransaction Remove(Fragment fragment) => Do(OpKind.Remove, fragment);

        public FragmentTransaction Hide(Fragment fragment) => Do(OpKind.Hide, fragment);

        public FragmentTransaction Show(Fragment fragment) => Do(OpKind.Show, fragment);

        public FragmentTransaction Detach(Fragment fragment) => Do(OpKind.Detach, fragment);

        public FragmentTransaction Attach(Fragment fragment) => Do(OpKind.Attach, fragment);

        public FragmentTransaction AddToBackStack(string name)
        {
            AddedToBackStack = true;
            BackStackName = name;
            return this;
        }

        /// <summary>
        /// These setters ignore their arguments, unlike AndroidX: no animation or transition runs,
        /// no reordering is done and no primary navigation fragment is set.
        /// </summary>
        public FragmentTransaction SetCustomAnimations(int enter, int exit) => this;

        public FragmentTransaction SetCustomAnimations(int enter, int exit, int popEnter, int popExit) => this;

        public FragmentTransaction SetTransition(int transit) => this;

        public FragmentTransaction SetReorderingAllowed(bool reorderingAllowed) => this;

        public FragmentTransaction SetPrimaryNavigationFragment(Fragment fragment) => this;

        public bool IsEmpty => Ops.Count == 0;

        private void CheckCommitted()
        {
            if (committed)
            {
                throw new Java.Lang.IllegalStateException("commit already called");
            }
            committed = true;
        }

        public int Commit()
        {
            CheckCommitted();
            manager.Enqueue(this);
            return AddedToBackStack ? manager.BackStackEntryCount : -1;
        }

        public int CommitAllowingStateLoss() => Commit();

        public void CommitNow()
        {
            // A transaction marked with AddToBackStack is still executed and pushed onto the back
            // stack here; AndroidX throws IllegalStateException for CommitNow on such a
            // transaction.
            CheckCommitted();
            manager.ExecuteNow(this);
        }

        public void CommitNowAllowingStateLoss() => CommitNow();
    }

    /// <summary>Builds each page's fragment when the pager asks for it.</summary>
    public abstract class FragmentPagerAdapter : AndroidX.ViewPager.Widget.PagerAdapter
    {
        public const int BehaviorSetUserVisibleHint = 0;
        public const int BehaviorResumeOnlyCurrentFragment = 1;

        private readonly FragmentManager manager;
        private Fragment primary;

        protected FragmentPagerAdapter(FragmentManager fm)
        {
            manager = fm;
        }

        /// <summary>
        /// The behavior argument is ignored, so every page's fragment follows the host up to
        /// resumed. With BehaviorResumeOnlyCurrentFragment, AndroidX keeps pages other than the
        /// current one at started.
        /// </summary>
        protected FragmentPagerAdapter(FragmentManager fm, int behavior)
        {
            manager = fm;
        }

        protected FragmentPagerAdapter(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public abstract Fragment GetItem(int position);

        public virtual long GetItemId(int position) => position;

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            // GetItem is called for every page here. AndroidX first looks for a fragment already
            // added under the page's switcher tag and reattaches it, calling GetItem only when
            // there is none.
            var fragment = GetItem(position);
            // As on the device, only the current page adds to the options menu.
            if (fragment != primary)
            {
                fragment.SetMenuVisibility(false);
            }
            if (!fragment.IsAdded)
            {
                // This adds at once, as DestroyItem detaches at once. AndroidX gathers a pager's
                // page changes into one transaction and commits it when the pager finishes its
                // update.
                manager.AddWithContainer(fragment, container, "android:switcher:" + container.Id + ":" + GetItemId(position));
            }
            return fragment;
        }

        public override void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            if (@object is Fragment fragment && fragment != primary)
            {
                primary?.SetMenuVisibility(false);
                fragment.SetMenuVisibility(true);
                primary = fragment;
            }
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            if (@object is Fragment fragment)
            {
                manager.BeginTransaction().Detach(fragment).CommitNowAllowingStateLoss();
            }
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object @object)
        {
            return (@object as Fragment)?.View == view;
        }
    }

    public abstract class FragmentStatePagerAdapter : FragmentPagerAdapter
    {
        protected FragmentStatePagerAdapter(FragmentManager fm)
            : base(fm)
        {
        }

        protected FragmentStatePagerAdapter(FragmentManager fm, int behavior)
            : base(fm, behavior)
        {
        }

        protected FragmentStatePagerAdapter(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>A page that goes is removed (its fragment ends; a new one is asked for when the page comes back).</summary>
        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            if (@object is Fragment fragment && fragment.FragmentManager != null)
            {
                // The fragment is removed without its state being kept, so a page that comes back
                // gets a fresh fragment with no restored state. AndroidX saves each removed page's
                // state and hands it to the new fragment.
                fragment.FragmentManager.BeginTransaction().Remove(fragment).CommitNowAllowingStateLoss();
            }
        }
    }
}
