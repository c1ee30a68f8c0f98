using Android.Widget;

namespace SELDANOR.MobileApps.Utils
{
    /// <summary>
    /// Holds a "row view" that shows the file name
    /// and its image. Typically such a class is part of an "adapter"
    /// for a ListView.
    /// </summary>
    public class FileListRowViewHolder
    {
        /// <summary>
        /// Both views are kept for the holder's lifetime so a recycled row can be refilled without
        /// looking them up again.
        /// </summary>
        public FileListRowViewHolder(TextView textView, ImageView imageView)
        {
            TextView = textView;
            ImageView = imageView;
        }

        public ImageView ImageView { get; private set; }

        public TextView TextView { get; private set; }

        // updates the row content.
        public void Update(string fileName, int fileImageResourceId)
        {
            // Update expects a valid drawable resource id for the image.
            TextView.Text = fileName;
            ImageView.SetImageResource(fileImageResourceId);
        }
    }
}
