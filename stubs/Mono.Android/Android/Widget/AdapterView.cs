// Stands in for Xamarin.Android's Mono.Android (namespace Android.Widget): AdapterView and AdapterView<T>. The
// views of the items are laid out on the UI thread after the adapter is set or reports a change, as Android does.
using System;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public abstract class AdapterView : ViewGroup
    {
        public const int InvalidPosition = -1;

        bool layoutRequested;

        protected AdapterView(Context context) : base(context)
        {
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public event EventHandler<NothingSelectedEventArgs> NothingSelected;

        internal abstract IAdapter RawAdapter { get; }

        public int Count
        {
            get { return RawAdapter == null ? 0 : RawAdapter.Count; }
        }

        public virtual int SelectedItemPosition { get; internal set; } = InvalidPosition;

        public Java.Lang.Object SelectedItem
        {
            get
            {
                int position = SelectedItemPosition;
                return position >= 0 && position < Count ? GetItemAtPosition(position) : null;
            }
        }

        public virtual int FirstVisiblePosition { get; internal set; }

        public Java.Lang.Object GetItemAtPosition(int position)
        {
            IAdapter adapter = RawAdapter;
            return adapter == null || position < 0 ? null : adapter.GetItem(position);
        }

        public long GetItemIdAtPosition(int position)
        {
            IAdapter adapter = RawAdapter;
            return adapter == null || position < 0 ? long.MinValue : adapter.GetItemId(position);
        }

        public abstract void SetSelection(int position);

        // Android's performItemClick: raises ItemClick; false when nobody listens.
        public virtual bool PerformItemClick(View view, int position, long id)
        {
            EventHandler<ItemClickEventArgs> handler = ItemClick;
            if (handler == null)
                return false;
            handler(this, new ItemClickEventArgs(this, view, position, id));
            return true;
        }

        // Device-facing: a tap on item position (0-based), with the view laid out for it.
        public bool PerformItemClick(int position)
        {
            if (position < 0 || position >= Count)
                throw new ArgumentOutOfRangeException(nameof(position), "No item " + position + " (" + Count + " items)");
            LayoutNow();
            return PerformItemClick(GetChildAt(position), position, RawAdapter.GetItemId(position));
        }

        internal void RaiseItemSelected(int position)
        {
            if (position >= 0)
                ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, GetChildAt(position), position, GetItemIdAtPosition(position)));
            else
                NothingSelected?.Invoke(this, new NothingSelectedEventArgs(this));
        }

        // Adapter views manage their children themselves (Android throws here too).
        public override void AddView(View child)
        {
            throw new Java.Lang.UnsupportedOperationException("addView(View) is not supported in AdapterView");
        }

        public override void AddView(View child, int index)
        {
            throw new Java.Lang.UnsupportedOperationException("addView(View, int) is not supported in AdapterView");
        }

        public override void AddView(View child, LayoutParams layoutParams)
        {
            throw new Java.Lang.UnsupportedOperationException("addView(View, LayoutParams) is not supported in AdapterView");
        }

        public override void RemoveView(View view)
        {
            throw new Java.Lang.UnsupportedOperationException("removeView(View) is not supported in AdapterView");
        }

        /// <summary>
        /// RemoveViewAt is not overridden, so it still removes a child from an adapter view in this
        /// stub, while Android's AdapterView also throws UnsupportedOperationException for
        /// removeViewAt.
        /// </summary>
        public override void RemoveAllViews()
        {
            throw new Java.Lang.UnsupportedOperationException("removeAllViews() is not supported in AdapterView");
        }

        internal void OnDataSetChanged(object sender, EventArgs e)
        {
            OnAdapterDataChanged();
            RequestLayout();
        }

        internal virtual void OnAdapterDataChanged()
        {
        }

        // Schedules a layout pass on the UI thread (once until it ran).
        internal void RequestLayout()
        {
            if (layoutRequested)
                return;
            layoutRequested = true;
            Post(() =>
            {
                if (layoutRequested)
                    LayoutNow();
            });
        }

        // The layout pass: one child view per item, made by the adapter.
        public void LayoutNow()
        {
            layoutRequested = false;
            RemoveAllViewsInLayout();
            IAdapter adapter = RawAdapter;
            if (adapter != null)
            {
                int count = adapter.Count;
                for (int position = 0; position < count; position++)
                {
                    View row = MakeItemView(adapter, position);
                    if (row != null)
                        AddViewInLayout(row);
                }
            }
            OnLayoutDone();
        }

        internal virtual View MakeItemView(IAdapter adapter, int position)
        {
            // Every item gets a view, and convertView is always null, so adapters never get a view
            // to reuse; Android makes views only for the visible rows and passes recycled views
            // back in.
            return adapter.GetView(position, null, this);
        }

        internal virtual void OnLayoutDone()
        {
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class NothingSelectedEventArgs : EventArgs
        {
            public NothingSelectedEventArgs(AdapterView parent)
            {
                Parent = parent;
            }

            public AdapterView Parent { get; }
        }
    }

    public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
    {
        T adapter;

        protected AdapterView(Context context) : base(context)
        {
        }

        public virtual T Adapter
        {
            get { return adapter; }
            set
            {
                // Only adapters deriving from BaseAdapter are subscribed to change notices here,
                // so other adapters never trigger a new layout after a data change, while Android
                // registers a data set observer on any adapter.
                if (adapter is BaseAdapter oldAdapter)
                    oldAdapter.DataSetChanged -= OnDataSetChanged;
                adapter = value;
                if (adapter is BaseAdapter newAdapter)
                    newAdapter.DataSetChanged += OnDataSetChanged;
                OnAdapterSet();
                RequestLayout();
            }
        }

        internal override IAdapter RawAdapter
        {
            get { return adapter; }
        }

        internal virtual void OnAdapterSet()
        {
        }
    }
}
