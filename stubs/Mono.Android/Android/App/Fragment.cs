// Stands in for Xamarin.Android's Mono.Android (namespace Android.App): Fragment, a part of an activity's screen.
// Its FragmentManager moves it through the lifecycle: OnAttach, OnCreate, OnCreateView (-> View, put into its
// container), OnViewCreated, OnActivityCreated, OnStart, OnResume; and back: OnPause, OnStop, OnDestroyView
// (View taken out of the container), OnDestroy, OnDetach.
using System;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace Android.App
{
    /// <summary>
    /// Holds a fragment's callbacks and attachment, which the FragmentManager drives; unlike
    /// Android, nothing checks that overrides call the base method, and the saved state passed in
    /// is always null.
    /// </summary>
    public class Fragment : Java.Lang.Object
    {
        internal int state = FragmentManager.StateInitializing;
        internal int containerId;
        internal ViewGroup container;
        internal FragmentManager manager;
        internal bool added;

        public Fragment()
        {
        }

        public Activity Activity { get; private set; }

        public Context Context { get { return Activity; } }

        public FragmentManager FragmentManager { get { return manager; } }

        public View View { get; private set; }

        public string Tag { get; internal set; }

        public int Id { get { return containerId; } }

        public bool IsAdded { get { return Activity != null && added; } }

        public bool IsResumed { get { return state == FragmentManager.StateResumed; } }

        public bool IsVisible
        {
            // Android also requires the fragment not to be hidden and its view to be attached to a
            // window; this stub checks only added, view and visibility.
            get { return IsAdded && View != null && View.Visibility == ViewStates.Visible; }
        }

        public Resources Resources
        {
            get
            {
                if (Activity == null)
                    throw new Java.Lang.IllegalStateException("Fragment " + this + " not attached to Activity");
                return Activity.Resources;
            }
        }

        public virtual void OnAttach(Context context)
        {
        }

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return null;
        }

        public virtual void OnViewCreated(View view, Bundle savedInstanceState)
        {
        }

        public virtual void OnActivityCreated(Bundle savedInstanceState)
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

        public virtual void OnConfigurationChanged(Configuration newConfig)
        {
        }

        public virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
        }

        public void StartActivity(Intent intent)
        {
            CheckAttached();
            Platform.StartActivity(Activity, intent, -1, null);
        }

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            CheckAttached();
            Platform.StartActivity(Activity, intent, requestCode, this);
        }

        void CheckAttached()
        {
            if (Activity == null)
                throw new Java.Lang.IllegalStateException("Fragment " + this + " not attached to Activity");
        }

        public override string ToString()
        {
            // Android's text also holds a hash code and the id; this stub gives only the type name
            // and tag.
            return GetType().Name + "{" + (Tag ?? string.Empty) + "}";
        }

        // ---- driven by the FragmentManager ------------------------------------------------------------------

        internal void PerformAttach(Activity activity)
        {
            Activity = activity;
            OnAttach(activity);
        }

        internal void PerformCreate()
        {
            OnCreate(null);
        }

        internal void PerformCreateView()
        {
            var dialogFragment = this as DialogFragment;
            if (dialogFragment != null)
                dialogFragment.CreateDialogForView();
            View view = OnCreateView(Activity.LayoutInflater, container, null);
            View = view;
            if (view != null)
            {
                if (container != null)
                    container.AddView(view);
                OnViewCreated(view, null);
            }
        }

        internal void PerformActivityCreated()
        {
            OnActivityCreated(null);
        }

        internal void PerformDestroyView()
        {
            OnDestroyView();
            View view = View;
            if (view != null && container != null && view.Parent == container)
                container.RemoveView(view);
            View = null;
        }

        internal void PerformDetach()
        {
            OnDetach();
            Activity = null;
        }
    }
}
