// Stands in for Xamarin.Android's Mono.Android (namespace Android.App): ProgressDialog, an AlertDialog showing a
// spinner and a message.
using Android.Content;

namespace Android.App
{
    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context)
            : base(context)
        {
        }

        public bool Indeterminate { get; set; }

        /// <summary>Stand-in: the style set with SetProgressStyle.</summary>
        public ProgressDialogStyle ProgressStyle { get; private set; }

        public void SetProgressStyle(ProgressDialogStyle style)
        {
            ProgressStyle = style;
        }
    }
}
