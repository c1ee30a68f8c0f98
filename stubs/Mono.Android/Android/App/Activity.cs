// Stands in for Xamarin.Android's Mono.Android (namespace Android.App): Activity, one screen of the app. The
// platform (Android.Content.Platform) drives its lifecycle on the UI thread: OnCreate, OnStart, OnResume, and
// OnPause, OnStop, OnDestroy, with its fragments (FragmentManager) following it.
using System;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public class Activity : ContextThemeWrapper
    {
        internal enum State
        {
            Initialized,
            Created,
            Started,
            Resumed,
            Paused,
            Stopped,
            Destroyed
        }

        State state = State.Initialized;
        FragmentManager fragmentManager;
        ActionBar actionBar;
        Window window;
        LayoutInflater layoutInflater;
        View contentView;

        public Activity()
        {
        }

        internal State LifecycleState { get { return state; } }

        internal bool IsResumedState { get { return state == State.Resumed; } }

        internal bool IsDestroyedState { get { return state == State.Destroyed; } }

        public bool IsFinishing { get; private set; }

        public bool IsDestroyed { get { return state == State.Destroyed; } }

        public Intent Intent { get; set; }

        public virtual ActionBar ActionBar
        {
            // Always returns a bar here, whatever the theme; Android returns null when the window
            // has no action bar.
            get { return actionBar ?? (actionBar = new ActionBar(this)); }
        }

        public FragmentManager FragmentManager
        {
            get { return fragmentManager ?? (fragmentManager = new FragmentManager(this)); }
        }

        public virtual LayoutInflater LayoutInflater
        {
            get { return layoutInflater ?? (layoutInflater = LayoutInflater.From(this)); }
        }

        public virtual Window Window
        {
            get { return window ?? (window = new Window(this)); }
        }

        /// <summary>Stand-in: the root of the view tree set by SetContentView, or null (the device walks it).</summary>
        public View ContentView { get { return contentView; } }

        internal void Attach(Intent intent)
        {
            Intent = intent;
        }

        public virtual void SetContentView(int layoutResID)
        {
            contentView = LayoutInflater.Inflate(layoutResID, null);
        }

        public virtual void SetContentView(View view)
        {
            contentView = view;
        }

        public T FindViewById<T>(int id) where T : View
        {
            return contentView == null ? null : contentView.FindViewById<T>(id);
        }

        public View FindViewById(int id)
        {
            return contentView == null ? null : contentView.FindViewById(id);
        }

        /// <summary>Runs the action now when called on the UI thread, else queues it to the UI thread.</summary>
        public void RunOnUiThread(Action action)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));
            if (Looper.MainLooper.IsCurrentThread)
                action();
            else
                Looper.MainLooper.Enqueue(action, 0, null);
        }

        public override void StartActivity(Intent intent)
        {
            Platform.StartActivity(this, intent, -1, null);
        }

        public virtual void StartActivityForResult(Intent intent, int requestCode)
        {
            Platform.StartActivity(this, intent, requestCode, null);
        }

        public virtual void Finish()
        {
            if (IsFinishing)
                return;
            IsFinishing = true;
            Platform.Finish(this, false);
        }

        public virtual void FinishAndRemoveTask()
        {
            IsFinishing = true;
            foreach (Activity a in Platform.ActivityStack)
                a.IsFinishing = true;
            Platform.Finish(this, true);
        }

        public virtual void OnBackPressed()
        {
            // This only finishes. Android's base first pops the FragmentManager back stack and
            // finishes only when nothing was popped, so back-stack entries are never unwound here.
            Finish();
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        public virtual void OnConfigurationChanged(Configuration newConfig)
        {
            FragmentManager.DispatchConfigurationChanged(newConfig);
        }

        // ---- driven by the platform -------------------------------------------------------------------------

        internal void PerformCreate(Bundle savedInstanceState)
        {
            // Android throws SuperNotCalledException when an override of a lifecycle callback
            // skips the base call; this stub makes no such check in any Perform method.
            OnCreate(savedInstanceState);
            state = State.Created;
            FragmentManager.DispatchState(FragmentManager.StateCreated);
        }

        internal void PerformStart()
        {
            OnStart();
            state = State.Started;
            FragmentManager.DispatchState(FragmentManager.StateStarted);
            FragmentManager.ExecutePendingIfIdle();
        }

        internal void PerformRestart()
        {
            if (state == State.Stopped)
                OnRestart();
        }

        internal void PerformResume()
        {
            if (state == State.Resumed || state == State.Destroyed)
                return;
            OnResume();
            state = State.Resumed;
            FragmentManager.DispatchState(FragmentManager.StateResumed);
            FragmentManager.ExecutePendingIfIdle();
        }

        internal void PerformPause()
        {
            if (state != State.Resumed)
                return;
            FragmentManager.DispatchState(FragmentManager.StateStarted);
            OnPause();
            state = State.Paused;
        }

        internal void PerformStop()
        {
            if (state != State.Paused && state != State.Started)
                return;
            FragmentManager.DispatchState(FragmentManager.StateActivityCreated);
            OnStop();
            state = State.Stopped;
        }

        internal void PerformDestroy()
        {
            if (state == State.Destroyed)
                return;
            FragmentManager.DispatchState(FragmentManager.StateInitializing);
            OnDestroy();
            state = State.Destroyed;
        }

        internal void PerformNewIntent(Intent intent)
        {
            OnNewIntent(intent);
        }

        internal void DispatchActivityResult(int requestCode, Result resultCode, Intent data)
        {
            OnActivityResult(requestCode, resultCode, data);
        }

        internal void DispatchRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
