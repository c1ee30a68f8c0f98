// Stands in for Xamarin.Android's Mono.Android (namespace Android.Widget): the adapter interfaces and BaseAdapter /
// BaseAdapter<T>. Items handed to Java code are wrapped as Android does (see Android.Runtime.JavaConvert).
using System;
using Android.Runtime;
using Android.Views;

namespace Android.Widget
{
    public interface IAdapter : IJavaObject
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter
    {
    }

    public interface ISpinnerAdapter : IAdapter
    {
        View GetDropDownView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        // Raised by NotifyDataSetChanged / NotifyDataSetInvalidated; the adapter views watch it.
        internal event EventHandler DataSetChanged;

        public abstract int Count { get; }

        public abstract Java.Lang.Object GetItem(int position);

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            return GetView(position, convertView, parent);
        }

        public virtual bool IsEmpty
        {
            get { return Count == 0; }
        }

        public virtual void NotifyDataSetChanged()
        {
            DataSetChanged?.Invoke(this, EventArgs.Empty);
        }

        public virtual void NotifyDataSetInvalidated()
        {
            // In this stub, invalidation raises the same DataSetChanged event as a change, while
            // Android's notifyDataSetInvalidated calls its observers' onInvalidated rather than
            // onChanged.
            DataSetChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public BaseAdapter()
        {
        }

        public abstract T this[int position] { get; }

        public override Java.Lang.Object GetItem(int position)
        {
            return JavaConvert.ToJavaObject(this[position]);
        }
    }
}
