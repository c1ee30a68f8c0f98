// Stands in for Xamarin.Android's Mono.Android (namespace Android.App): FragmentManager and FragmentTransaction.
// A committed transaction runs on the UI thread queue (as Android's commit does), or at once with
// ExecutePendingTransactions; its fragments then follow the activity's state.
using System;
using System.Collections.Generic;
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace Android.App
{
    /// <summary>
    /// Keeps the added fragments in order and moves each through its lifecycle to follow the
    /// activity's state; it keeps no back stack or saved state, so unlike Android a commit is never
    /// refused after the state is saved.
    /// </summary>
    public class FragmentManager : Java.Lang.Object
    {
        internal const int StateInitializing = 0;
        internal const int StateCreated = 1;
        internal const int StateActivityCreated = 2;
        internal const int StateStarted = 4;
        internal const int StateResumed = 5;

        readonly Activity activity;
        readonly List<Fragment> addedFragments = new List<Fragment>();
        readonly List<FragmentTransaction> pending = new List<FragmentTransaction>();
        int currentState = StateInitializing;
        int nextCommitId;
        bool executing;

        internal FragmentManager(Activity activity)
        {
            this.activity = activity;
        }

        /// <summary>Stand-in: the fragments added, in the order added.</summary>
        public IList<Fragment> Fragments { get { return addedFragments.ToArray(); } }

        public FragmentTransaction BeginTransaction()
        {
            return new FragmentTransaction(this);
        }

        public Fragment FindFragmentByTag(string tag)
        {
            if (tag == null)
                return null;
            for (int i = addedFragments.Count - 1; i >= 0; i--)
                if (addedFragments[i].Tag == tag)
                    return addedFragments[i];
            return null;
        }

        public T FindFragmentByTag<T>(string tag) where T : Fragment
        {
            return FindFragmentByTag(tag) as T;
        }

        public Fragment FindFragmentById(int id)
        {
            for (int i = addedFragments.Count - 1; i >= 0; i--)
                if (addedFragments[i].containerId == id)
                    return addedFragments[i];
            return null;
        }

        /// <summary>Runs the committed transactions now (on the UI thread). True if any ran.</summary>
        public bool ExecutePendingTransactions()
        {
            // Unlike Android, nothing checks that this runs on the main thread.
            if (executing)
                throw new Java.Lang.IllegalStateException("FragmentManager is already executing transactions");
            bool any = false;
            executing = true;
            try
            {
                while (true)
                {
                    FragmentTransaction next;
                    lock (pending)
                    {
                        if (pending.Count == 0)
                            break;
                        next = pending[0];
                        pending.RemoveAt(0);
                    }
                    any = true;
                    Run(next);
                }
            }
            finally
            {
                executing = false;
            }
            return any;
        }

        /// <summary>Runs the committed transactions unless they are being run already (lifecycle driven).</summary>
        internal void ExecutePendingIfIdle()
        {
            if (!executing)
                ExecutePendingTransactions();
        }

        internal int Enqueue(FragmentTransaction transaction)
        {
            int id;
            lock (pending)
            {
                pending.Add(transaction);
                id = nextCommitId++;
            }
            Looper.MainLooper.Enqueue(ExecutePendingIfIdle, 0, null);
            return id;
        }

        void Run(FragmentTransaction t)
        {
            foreach (FragmentTransaction.Op op in t.Ops)
            {
                switch (op.Kind)
                {
                    case FragmentTransaction.OpKind.Add:
                        AddFragment(op.Fragment, op.ContainerId, op.Tag);
                        break;
                    case FragmentTransaction.OpKind.Remove:
                        RemoveFragment(op.Fragment);
                        break;
                    case FragmentTransaction.OpKind.Replace:
                        bool alreadyThere = false;
                        foreach (Fragment old in addedFragments.ToArray())
                        {
                            if (old.containerId != op.ContainerId)
                                continue;
                            if (old == op.Fragment)
                                alreadyThere = true;
                            else
                                RemoveFragment(old);
                        }
                        if (!alreadyThere)
                            AddFragment(op.Fragment, op.ContainerId, op.Tag);
                        else if (op.Tag != null)
                            op.Fragment.Tag = op.Tag;
                        break;
                }
            }
        }

        void AddFragment(Fragment f, int containerId, string tag)
        {
            if (f.added)
                throw new Java.Lang.IllegalStateException("Fragment already added: " + f);
            if (tag != null)
                f.Tag = tag;
            f.containerId = containerId;
            f.container = null;
            if (containerId != 0)
            {
                f.container = activity.FindViewById<ViewGroup>(containerId);
                if (f.container == null)
                    throw new Java.Lang.IllegalArgumentException("No view found for id 0x" + containerId.ToString("x") + " for fragment " + f);
            }
            f.manager = this;
            f.added = true;
            addedFragments.Add(f);
            MoveToState(f, currentState);
        }

        void RemoveFragment(Fragment f)
        {
            if (!addedFragments.Remove(f))
                return;
            f.added = false;
            MoveToState(f, StateInitializing);
            f.manager = null;
            f.container = null;
            f.containerId = 0;
        }

        internal void DispatchState(int newState)
        {
            currentState = newState;
            foreach (Fragment f in addedFragments.ToArray())
                if (f.added)
                    MoveToState(f, newState);
        }

        internal void DispatchConfigurationChanged(Configuration newConfig)
        {
            foreach (Fragment f in addedFragments.ToArray())
                f.OnConfigurationChanged(newConfig);
        }

        void MoveToState(Fragment f, int target)
        {
            while (f.state < target)
            {
                switch (f.state)
                {
                    case StateInitializing:
                        f.PerformAttach(activity);
                        f.PerformCreate();
                        f.state = StateCreated;
                        break;
                    case StateCreated:
                        f.PerformCreateView();
                        f.PerformActivityCreated();
                        f.state = StateActivityCreated;
                        break;
                    case StateActivityCreated:
                        f.OnStart();
                        f.state = StateStarted;
                        break;
                    case StateStarted:
                        f.OnResume();
                        f.state = StateResumed;
                        break;
                    default:
                        f.state = target;
                        break;
                }
                if (!f.added && target > StateInitializing)
                    return;
            }
            while (f.state > target)
            {
                switch (f.state)
                {
                    case StateResumed:
                        f.OnPause();
                        f.state = StateStarted;
                        break;
                    case StateStarted:
                        f.OnStop();
                        f.state = StateActivityCreated;
                        break;
                    case StateActivityCreated:
                        f.PerformDestroyView();
                        f.state = StateCreated;
                        break;
                    case StateCreated:
                        if (target < StateCreated)
                        {
                            f.OnDestroy();
                            f.PerformDetach();
                        }
                        f.state = StateInitializing;
                        break;
                    default:
                        f.state = target;
                        break;
                }
            }
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        internal enum OpKind
        {
            Add,
            Replace,
            Remove
        }

        internal sealed class Op
        {
            public OpKind Kind;
            public int ContainerId;
            public Fragment Fragment;
            public string Tag;
        }

        readonly FragmentManager manager;
        readonly List<Op> ops = new List<Op>();
        bool committed;

        internal FragmentTransaction(FragmentManager manager)
        {
            this.manager = manager;
        }

        internal List<Op> Ops { get { return ops; } }

        public bool IsEmpty { get { return ops.Count == 0; } }

        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag)
        {
            return AddOp(OpKind.Add, containerViewId, fragment, tag);
        }

        public FragmentTransaction Add(int containerViewId, Fragment fragment)
        {
            return AddOp(OpKind.Add, containerViewId, fragment, null);
        }

        public FragmentTransaction Add(Fragment fragment, string tag)
        {
            return AddOp(OpKind.Add, 0, fragment, tag);
        }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag)
        {
            if (containerViewId == 0)
                throw new Java.Lang.IllegalArgumentException("Must use non-zero containerViewId");
            return AddOp(OpKind.Replace, containerViewId, fragment, tag);
        }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment)
        {
            return Replace(containerViewId, fragment, null);
        }

        public FragmentTransaction Remove(Fragment fragment)
        {
            return AddOp(OpKind.Remove, 0, fragment, null);
        }

        public FragmentTransaction SetTransition(FragmentTransit transit)
        {
            // The transition is ignored; no animation is run.
            return this;
        }

        public int Commit()
        {
            if (committed)
                throw new Java.Lang.IllegalStateException("commit already called");
            committed = true;
            // Android returns a negative number unless the transaction was added to the back
            // stack; this stub returns a counter that rises with each commit.
            return manager.Enqueue(this);
        }

        public int CommitAllowingStateLoss()
        {
            return Commit();
        }

        FragmentTransaction AddOp(OpKind kind, int containerId, Fragment fragment, string tag)
        {
            if (fragment == null)
                throw new ArgumentNullException(nameof(fragment));
            // Android throws IllegalStateException when Add or Replace gives a fragment a tag or
            // container id other than the one it already has; this stub accepts it and AddFragment
            // overwrites them.
            ops.Add(new Op { Kind = kind, ContainerId = containerId, Fragment = fragment, Tag = tag });
            return this;
        }
    }
}
