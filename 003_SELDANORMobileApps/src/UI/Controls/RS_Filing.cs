/*
 * Shows a dialog for browsing the device file system, starting at "/sdcard", so the user can pick
 * a file. CreateFilingView builds the dialog and wires the cancel, back and list-click handlers.
 * RefreshFilesList fills the list with the non-hidden entries of a directory and updates the path
 * label and the back button. OnListItemClick either opens a folder or, for a file, passes its name
 * and path to FilingViewModel and then calls the manager fragment's public Callback_File_Component
 * method by reflection. NavigationPath is the state shared by the back handler and the click
 * handler. The constructor only stores the fragment, so nothing is shown until CreateFilingView is
 * called.
 */
using System;
using Environment = System.Environment;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using SELDANOR.MobileApps.Utils;
using SELDANOR.MobileApps.UI.Adapter;
using SELDANOR.MobileData.Base;
using SELDANOR.MobileData.Enums;
using SELDANOR.MobileData.DataObjects.Client;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.ViewModel.Attributes;

namespace SELDANOR.MobileApps.UI.Controls
{
    /// <summary>
    /// Filing component.
    /// </summary>
    public class RS_Filing
    {
        #region -- Members and Properties --
        /// <summary>
        /// Fragment whose activity inflates the dialog and shows toasts, and which receives the
        /// file callback.
        /// </summary>
        private Android.App.Fragment managerFragment;
        /// <summary>
        /// Directory currently browsed. It stays empty until a folder is clicked, because the
        /// initial "/sdcard" listing does not set it.
        /// </summary>
        private string navigationPath = string.Empty;
        /// <summary>
        /// Created in CreateFilingView. It is dismissed by the cancel button or after a file has
        /// been picked and loaded.
        /// </summary>
        private Android.App.Dialog filingDialog;

        /// <summary>
        /// Property ManagerFragment
        /// </summary>
        public Android.App.Fragment ManagerFragment
        {
            get { return managerFragment; }
            set { managerFragment = value; }
        }

        /// <summary>
        /// Property NavigationPath
        /// </summary>
        public string NavigationPath
        {
            get { return navigationPath; }
            set { navigationPath = value; }
        }
        /// <summary>
        /// Property FilingDialog
        /// </summary>
        public Dialog FilingDialog
        {
            get { return filingDialog; }
            set { filingDialog = value; }
        }
        #endregion

        #region -- Constructors --
        /// <summary>
        /// Constructor.<br />
        /// @param fragment person manager.<br /> 
        /// </summary>
        public RS_Filing(Android.App.Fragment fragment)
        {
            ManagerFragment = fragment;
        }
        #endregion

        #region ==== Methods ====
        /// <summary>
        /// Creates Filing component view.
        /// </summary>
        public void CreateFilingView()
        {
            try
            {
                // Without a fragment there is no activity to inflate from, so nothing is shown.
                if (ManagerFragment != null)
                {
                    View filingFormView_ = ManagerFragment.Activity.LayoutInflater.Inflate(Resource.Layout.RS_ComponentDialogFileList, null);
                    FilingDialog = RS_Dialog.CreateMainDialog(ManagerFragment.Activity, filingFormView_);
                    FilingDialog.Show();

                    // Gets a reference to the Button
                    Button componentDialogCancelButton = filingFormView_.FindViewById<Button>(Resource.Id.cancelButton_ComponentDialogFileList);

                    // Handler for cancel button.  
                    componentDialogCancelButton.Click += delegate (object buttonCancelSender, EventArgs buttonCancelEventArgs)
                    {
                        if (FilingDialog != null)
                        {
                            FilingDialog.Dismiss();
                        }
                    };

                    ListView listView_showFiles_ComponentDialogFileList_ = filingFormView_.FindViewById<ListView>(Resource.Id.listView_showFiles_ComponentDialogFileList);
                    // The initial listing leaves NavigationPath empty, so the back handler ignores
                    // presses until a folder has been opened.
                    RefreshFilesList("/sdcard", listView_showFiles_ComponentDialogFileList_);
                    listView_showFiles_ComponentDialogFileList_.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(OnListItemClick);
                    Button button_back_ComponentDialogFileList = filingFormView_.FindViewById<Button>(Resource.Id.button_back_ComponentDialogFileList);
                    // Goes up one level by cutting NavigationPath at its last slash.
                    button_back_ComponentDialogFileList.Click += delegate (object buttonBackSender, EventArgs buttonBackEventArgs)
                    {
                        if (!string.IsNullOrEmpty(NavigationPath))
                        {
                            if (NavigationPath.Contains("/"))
                            {
                                // For example, "/sdcard/Download" has its last slash at index 7,
                                // so 9 characters are removed, leaving "/sdcard". A second press
                                // on "/sdcard" cuts at index 0 and leaves an empty string.
                                NavigationPath = NavigationPath.Remove(NavigationPath.LastIndexOf("/"), NavigationPath.Length - (NavigationPath.LastIndexOf("/")));
                                // The list is refreshed only while a slash remains. The empty
                                // result of going above "/sdcard" falls to the else branch
                                // instead.
                                if (NavigationPath.Contains("/"))
                                {
                                    RefreshFilesList(NavigationPath, listView_showFiles_ComponentDialogFileList_);
                                }
                                else
                                {
                                    // The path is now empty, so the list keeps its old contents
                                    // and the button is hidden. Later presses do nothing because
                                    // NavigationPath is empty.
                                    button_back_ComponentDialogFileList.Visibility = ViewStates.Invisible;
                                }
                            }
                            else
                            {
                                button_back_ComponentDialogFileList.Visibility = ViewStates.Invisible;
                            }
                        }
                    };
                }
            }
            catch (Exception exception)
            {
                string message_ = "Error in SELDANOR.MobileApps.UI.Controls.RS_Filing.CreateFilingView: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message_, true);
            }
        }

        /// <summary>
        /// Called when user selects file.
        /// </summary>
        private void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // The adapter and item lookups are chained with null checks, so a click that
                // yields no item does nothing.
                ListView lv = (ListView)sender;
                FileListAdapter adapter = null;
                FileSystemInfo item = null;
                if (lv != null)
                {
                    adapter = (FileListAdapter)lv.Adapter;
                }
                if (adapter != null)
                {
                    item = adapter.GetItem(e.Position);
                }
                if (item != null)
                {
                    // Directories are detected by their attribute flag. Clicking one moves
                    // NavigationPath to it and lists its contents in the same list view.
                    if ((item.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
                    {
                        NavigationPath = item.FullName;
                        RefreshFilesList(NavigationPath, lv);
                    }
                    else
                    {
                        // GetMethod with only a name finds public methods only. If the fragment
                        // has no such method, clicking a file does nothing.
                        MethodInfo method_ = ManagerFragment.GetType().GetMethod("Callback_File_Component");
                        if (method_ != null)   // Checks can method be called with reflection.
                        {
                            try
                            {  // Tries to invoke method from reflection.
                                // The callback runs and the dialog closes only when the file read
                                // reports success. Otherwise the dialog stays open.
                                if (FilingViewModel.getInstance().GetBytesFromFile(item.Name, item.FullName))
                                {
                                    method_.Invoke(ManagerFragment, null);
                                    if (FilingDialog != null)
                                        FilingDialog.Dismiss();
                                }
                            }
                            catch (Exception exception)
                            {
                                // Errors from reading the file or from the invoked callback are
                                // only written to the console here, not reported through the
                                // exception layer.
                                Console.WriteLine("Error in CreateFilingView.OnListItemClick near (method_.Invoke): " + exception.Message);
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                string message_ = "Error in SELDANOR.MobileApps.UI.Controls.RS_Filing.OnListItemClick: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message_, true);
            }
        }

        /// <summary>
        /// Fills ListView with file info.
        /// </summary>
        private void RefreshFilesList(string directory, ListView listView)
        {
            try
            {
                if (ManagerFragment != null)
                {
                    // Entries are collected first, so a directory that cannot be read leaves the
                    // list view untouched.
                    IList<FileSystemInfo> dirs = new List<FileSystemInfo>();
                    DirectoryInfo dir = new DirectoryInfo(directory);
                    try
                    {
                        // Entries flagged as hidden are skipped. Both files and subdirectories are
                        // kept.
                        foreach (FileSystemInfo file in dir.GetFileSystemInfos().Where(item => (item.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden))
                        {
                            dirs.Add(file);
                        }
                    }
                    catch (Exception ex)
                    {
                        // The failure is shown as a long toast that includes the directory and the
                        // exception message.
                        Toast.MakeText(ManagerFragment.Activity, "Problem retrieving contents of " + directory +
                            ": " + ex.Message, ToastLength.Long).Show();
                        // Returning here skips the adapter, path label and back button updates, so
                        // the dialog keeps showing the previous directory.
                        return;
                    }

                    // A new adapter replaces the old one on each refresh, and OnListItemClick
                    // reads entries back from it by position.
                    listView.Adapter = new FileListAdapter(ManagerFragment, dirs);

                    listView.RefreshDrawableState();
                    // The path label and back button live outside the list, so they are looked up
                    // from the root view, or from the list's grandparent if no root view is found.
                    View filingFormRoot_ = VisualUtil.GetRootView(listView);
                    if (filingFormRoot_ == null)
                        filingFormRoot_ = VisualUtil.GetParentView(listView, 2);
                    if (filingFormRoot_ != null)
                    {
                        TextView path_filingComponentFileList_ = filingFormRoot_.FindViewById<TextView>(Resource.Id.path_filingComponentFileList);
                        path_filingComponentFileList_.Text = directory;

                        Button back_filingComponentFileList_ = filingFormRoot_.FindViewById<Button>(Resource.Id.button_back_ComponentDialogFileList);
                        // The back button is shown only two or more levels below the file system
                        // root. For "/sdcard" the parent is "/", which has no parent, so the
                        // button is hidden; for "/sdcard/Download" it is shown.
                        if (dir.Parent != null && dir.Parent.Parent != null)
                        {
                            back_filingComponentFileList_.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            back_filingComponentFileList_.Visibility = ViewStates.Invisible;
                        }
                    }

                    // The directory is passed as a format argument for the "{0}" placeholder.
                    Android.Util.Log.Verbose("FileListFragment", "Displaying the contents of directory {0}.", directory);
                }
            }
            catch (Exception exception)
            {
                string message_ = "Error in SELDANOR.MobileApps.UI.Controls.RS_Filing.RefreshFilesList: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message_, true);
            }
        }
        #endregion
    }
}
