// Stands in for Xamarin.Android's Mono.Android (namespace Android.Widget): ArrayAdapter and ArrayAdapter<T>. Like
// Android it works on the list it was given, and its own changes (Add, AddAll, Clear) notify the views.
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace Android.Widget
{
    public abstract class ArrayAdapter : BaseAdapter
    {
        readonly int resource;
        readonly int textViewResourceId;
        int dropDownResource;

        protected ArrayAdapter(Context context, int resource, int textViewResourceId)
        {
            Context = context;
            this.resource = resource;
            this.textViewResourceId = textViewResourceId;
            dropDownResource = resource;
        }

        public Context Context { get; private set; }

        public bool NotifyOnChange { get; set; } = true;

        internal abstract int ItemCount { get; }

        internal abstract object ItemAt(int position);

        public override int Count
        {
            get { return ItemCount; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return JavaConvert.ToJavaObject(ItemAt(position));
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public abstract void Clear();

        public void SetDropDownViewResource(int resource)
        {
            dropDownResource = resource;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            return CreateViewFromResource(position, convertView, parent, resource);
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            return CreateViewFromResource(position, convertView, parent, dropDownResource);
        }

        View CreateViewFromResource(int position, View convertView, ViewGroup parent, int layout)
        {
            View view = convertView ?? LayoutInflater.From(Context).Inflate(layout, parent, false);
            TextView text = textViewResourceId == 0 ? view as TextView : view.FindViewById<TextView>(textViewResourceId);
            if (text == null)
                throw new Java.Lang.IllegalStateException("ArrayAdapter requires the resource ID to be a TextView");
            object item = ItemAt(position);
            // A null item shows as "null" in this stub, while Android's ArrayAdapter calls
            // toString on the item and fails with a NullPointerException.
            text.Text = item == null ? "null" : item.ToString();
            return view;
        }

        public override void NotifyDataSetChanged()
        {
            base.NotifyDataSetChanged();
            NotifyOnChange = true;
        }
    }

    public class ArrayAdapter<T> : ArrayAdapter
    {
        readonly IList<T> objects;

        public ArrayAdapter(Context context, int textViewResourceId) : this(context, textViewResourceId, 0, new List<T>())
        {
        }

        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects) : this(context, textViewResourceId, 0, objects)
        {
        }

        public ArrayAdapter(Context context, int resource, int textViewResourceId, IList<T> objects) : base(context, resource, textViewResourceId)
        {
            // In this stub, a null list becomes an empty one, while Android keeps the null and
            // fails on first use.
            this.objects = objects ?? new List<T>();
        }

        internal override int ItemCount
        {
            get { return objects.Count; }
        }

        internal override object ItemAt(int position)
        {
            return objects[position];
        }

        public new T GetItem(int position)
        {
            return objects[position];
        }

        public int GetPosition(T item)
        {
            return objects.IndexOf(item);
        }

        public void Add(T item)
        {
            objects.Add(item);
            if (NotifyOnChange)
                NotifyDataSetChanged();
        }

        public void AddAll(ICollection<T> collection)
        {
            foreach (T item in collection)
                objects.Add(item);
            if (NotifyOnChange)
                NotifyDataSetChanged();
        }

        public void AddAll(params T[] items)
        {
            AddAll((ICollection<T>)items);
        }

        public override void Clear()
        {
            objects.Clear();
            if (NotifyOnChange)
                NotifyDataSetChanged();
        }
    }
}
