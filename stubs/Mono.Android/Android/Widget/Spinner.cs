// Stands in for Xamarin.Android's Mono.Android (namespace Android.Widget): AbsSpinner and Spinner. As on Android, a
// spinner with items has one selected (0 after the adapter is set) and reports a changed selection through
// ItemSelected from its next layout pass on the UI thread.
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public abstract class AbsSpinner : AdapterView<ISpinnerAdapter>
    {
        int lastNotifiedPosition = InvalidPosition;

        protected AbsSpinner(Context context) : base(context)
        {
        }

        public override void SetSelection(int position)
        {
            if (position < 0 || position >= Count)
                position = Count > 0 ? SelectedItemPosition : InvalidPosition;
            SelectedItemPosition = position;
            RequestLayout();
        }

        public View SelectedView
        {
            get { return GetChildAt(0); }
        }

        internal override void OnAdapterSet()
        {
            lastNotifiedPosition = InvalidPosition;
            SelectedItemPosition = Count > 0 ? 0 : InvalidPosition;
        }

        internal override void OnAdapterDataChanged()
        {
            if (Count == 0)
                SelectedItemPosition = InvalidPosition;
            else if (SelectedItemPosition < 0 || SelectedItemPosition >= Count)
                SelectedItemPosition = 0;
        }

        // A spinner shows the selected item only.
        internal override View MakeItemView(IAdapter adapter, int position)
        {
            return position == SelectedItemPosition ? adapter.GetView(position, null, this) : null;
        }

        internal override void OnLayoutDone()
        {
            if (SelectedItemPosition != lastNotifiedPosition)
            {
                lastNotifiedPosition = SelectedItemPosition;
                RaiseItemSelected(SelectedItemPosition);
            }
        }
    }

    public class Spinner : AbsSpinner
    {
        public Spinner(Context context) : base(context)
        {
        }
    }
}
