// Stands in for Xamarin.Android's Mono.Android (namespace Android.Widget): AbsListView, ListView and GridView.
using Android.Content;

namespace Android.Widget
{
    public abstract class AbsListView : AdapterView<IListAdapter>
    {
        protected AbsListView(Context context) : base(context)
        {
        }

        // Android's setSelection on a list scrolls the item to the top: it becomes the first visible one.
        public override void SetSelection(int position)
        {
            if (position < 0 || position >= Count)
                return;
            SelectedItemPosition = position;
            FirstVisiblePosition = position;
        }

        internal override void OnAdapterSet()
        {
            FirstVisiblePosition = 0;
            SelectedItemPosition = InvalidPosition;
        }

        internal override void OnAdapterDataChanged()
        {
            if (FirstVisiblePosition >= Count)
                FirstVisiblePosition = Count > 0 ? Count - 1 : 0;
            if (SelectedItemPosition >= Count)
                SelectedItemPosition = InvalidPosition;
        }
    }

    public class ListView : AbsListView
    {
        public ListView(Context context) : base(context)
        {
        }
    }

    public class GridView : AbsListView
    {
        public GridView(Context context) : base(context)
        {
        }

        public int NumColumns { get; set; } = 1;
    }
}
