// Stands in for the Android support library v4 (namespace Android.Support.V4.Widget): SwipeRefreshLayout. A swipe
// (PerformRefresh) shows the refresh indicator and raises Refresh, as the real view does.
using System;
using Android.Content;
using Android.Views;

namespace Android.Support.V4.Widget
{
    public class SwipeRefreshLayout : ViewGroup
    {
        public SwipeRefreshLayout(Context context) : base(context)
        {
        }

        public bool Refreshing { get; set; }

        public event EventHandler Refresh;

        // Device-facing: the user pulls the view down.
        public void PerformRefresh()
        {
            if (Refreshing || !Enabled)
                return;
            Refreshing = true;
            Refresh?.Invoke(this, EventArgs.Empty);
        }
    }
}
