// Stands in for Xamarin.Android's Mono.Android (namespace Android.Views): android.view.View, holding its state.
using System;
using System.Threading;
using Android.Content;
using Android.Graphics;
using Android.OS;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public const int NoId = -1;

        static int nextGeneratedId = 1;

        ViewStates visibility = ViewStates.Visible;

        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; private set; }

        public virtual int Id { get; set; } = NoId;

        // The id the layout XML gave the view. Code may give it another (GenerateViewId); the device still names it by this one.
        public int LayoutId { get; internal set; } = NoId;

        public virtual ViewStates Visibility
        {
            get { return visibility; }
            set { visibility = value; }
        }

        // Android's isShown: this view and all its ancestors are visible.
        public bool IsShown
        {
            get
            {
                for (View view = this; view != null; view = view.Parent as View)
                    if (view.Visibility != ViewStates.Visible)
                        return false;
                return true;
            }
        }

        public virtual bool Enabled { get; set; } = true;

        public virtual bool Selected { get; set; }

        public Java.Lang.Object Tag { get; set; }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public IViewParent Parent { get; internal set; }

        public View RootView
        {
            get
            {
                View view = this;
                while (view.Parent is View parent)
                    view = parent;
                return view;
            }
        }

        // The colour last given to SetBackgroundColor, or null while none was set.
        public Color? BackgroundColor { get; private set; }

        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }

        public int ScrollX { get; private set; }
        public int ScrollY { get; private set; }

        public bool IsFocused { get; private set; }

        // The views on one screen share no window here; a token object per root view stands in for it.
        public IBinder WindowToken
        {
            get { return IsAttachedToWindow ? new Binder() : null; }
        }

        public bool IsAttachedToWindow { get; set; } = true;

        public event EventHandler Click;

        public static int GenerateViewId()
        {
            // Android hands out 1, 2, 3...; aapt's ids (0x7f......) never collide with these.
            return Interlocked.Increment(ref nextGeneratedId) - 1;
        }

        public virtual bool PerformClick()
        {
            EventHandler handler = Click;
            if (handler == null)
                return false;
            handler(this, EventArgs.Empty);
            return true;
        }

        public bool HasClickHandler
        {
            get { return Click != null; }
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewTraversal(id);
        }

        public View FindViewById(int id)
        {
            return FindViewTraversal(id);
        }

        // Depth-first search of this view and its subtree; null when the id is not there.
        protected internal virtual View FindViewTraversal(int id)
        {
            return id == Id ? this : null;
        }

        public virtual void SetBackgroundColor(Color color)
        {
            BackgroundColor = color;
        }

        public virtual void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public virtual void ScrollTo(int x, int y)
        {
            ScrollX = x;
            ScrollY = y;
        }

        public void RefreshDrawableState()
        {
        }

        public void ClearFocus()
        {
            IsFocused = false;
        }

        public bool RequestFocus()
        {
            if (Visibility != ViewStates.Visible || !Enabled)
                return false;
            IsFocused = true;
            return true;
        }

        public bool Post(Action action)
        {
            return new Handler(Looper.MainLooper).Post(action);
        }
    }
}
