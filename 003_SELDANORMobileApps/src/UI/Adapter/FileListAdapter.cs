/*
 * Shows directory contents as rows with a name and an icon: a folder icon for directories and a
 * blank-document icon for everything else. It extends ArrayAdapter, so the base class owns the
 * item list, and AddDirectoryContents replaces that list's contents and tells the view to refresh.
 * GetView uses a view holder: when a row is first inflated, its text and image views are looked up
 * once and the holder is stored in the row's Tag. Recycled rows read the holder back from the Tag
 * instead of searching again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Utils;

namespace SELDANOR.MobileApps.UI.Adapter
{
    public class FileListAdapter : ArrayAdapter<FileSystemInfo>
    {
        private Activity context;

        public FileListAdapter(Fragment context, IList<FileSystemInfo> fsi) : base(context.Activity, Resource.Layout.file_list_row, Android.Resource.Id.Text1, fsi)
        {
            // Only the host activity is kept for inflating rows, and the fragment must be attached
            // at construction.
            this.context = context.Activity;
        }

        #region AddDirectoryContents
        public void AddDirectoryContents(IEnumerable<FileSystemInfo> directoryContents)
        {
            // Clearing first makes each call a full replacement rather than an append. An empty
            // sequence leaves the adapter empty.
            Clear();

            if (directoryContents.Any()) { 

                //We don't want to AddRange here, because the AddRange() method uses each object's IEnumerable interface to gain access to the objects
                //and add them to your collection by each of their nested objects respective IEnumberables... AddAll does not break down nested objects
                //into collections.
                AddAll(directoryContents.ToArray());
                NotifyDataSetChanged();
            
            }
            else { 
            
                // With nothing to show, the view is told its data is invalid rather than merely
                // changed.
                NotifyDataSetInvalidated();
            
            }
        }
        #endregion


      #region GetView
      public override View GetView(int position, View convertView, ViewGroup parent)
      {

        View view = null;

        try
        {
        
          var item = GetItem(position);

          FileListRowViewHolder holder;

          if (convertView == null)
          {
            // Passing the parent with attachToRoot false gives the row the parent's layout
            // parameters without adding it to the parent here.
            view = context.LayoutInflater.Inflate(Resource.Layout.file_list_row, parent, false);

            holder = new FileListRowViewHolder(
             view.FindViewById<TextView>(Resource.Id.FileListRowViewHolder_Text), view.FindViewById<ImageView>(Resource.Id.FileListRowViewHolder_Image));

            // View.Tag holds a Java object, so the holder is wrapped in JavaUtil here and
            // unwrapped through JavaObject on reuse. Both sides must use the same wrapper type, or
            // the cast below fails.
            view.Tag = new JavaUtil<FileListRowViewHolder>(holder);
          }
          else
          {
            view = convertView;
            holder = ((JavaUtil<FileListRowViewHolder>)view.Tag).JavaObject;
          }

          int imageResourceId = Resource.Drawable.Document_Blank_icon;
          // Attributes is a flag set, so the Directory bit is masked out. For example,
          // Directory|Hidden & Directory equals Directory and gives the folder icon, while Archive
          // alone yields 0 and keeps the document icon.
          if (((item.Attributes) & (FileAttributes.Directory)) == FileAttributes.Directory)
            imageResourceId = Resource.Drawable.folder;

          holder.Update(item.Name, imageResourceId);

        } 
        catch (Exception exception)
        {
          string exceptionMessage = "Error in FileListAdapter.GetView: " + exception.Message;
          BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
        }

        return view; 
      }
      #endregion

    }
}
