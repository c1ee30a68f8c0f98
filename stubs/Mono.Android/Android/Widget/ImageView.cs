// Stands in for Xamarin.Android's Mono.Android (namespace Android.Widget): ImageView, keeping its image resource id.
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        // The drawable resource id last set, or 0.
        public int ImageResource { get; private set; }

        public void SetImageResource(int resId)
        {
            ImageResource = resId;
        }
    }
}
