/*
 * Writes text or bytes to a file in the public Downloads folder, then asks Android to open it with
 * an app that can view its MIME type. Both public StartExternalApp overloads follow the same path.
 * They check storage permissions, write the file and look up the MIME type through DataUtil. Then
 * they build an ACTION_VIEW intent with a file or content URI and pass it to StartSingleIntent or,
 * for "open with", to StartMultipleIntent, which shows a chooser. When a permission is missing,
 * the call ends right after the request, so the caller must invoke the method again once the user
 * grants it.
 */
using System;
using System.IO;

using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Content.PM;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Net;
using Fragment = Android.App.Fragment;

namespace SELDANOR.MobileApps.Utils
{
    /// <summary>
    /// External app.
    /// </summary>
    public static class ExternalApp
    {
        /// <summary>
        /// Start the external app.
        /// </summary>
        public static void StartExternalApp(Fragment fragment, bool isOpenWith, string text, string textFile)
        {
            try
            {
                // Runtime permissions exist only from Android 6 (M). The request is asynchronous
                // and its result arrives in the activity's permission callback under request code
                // 1, so this call returns without writing anything.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.M && ContextCompat.CheckSelfPermission(fragment.Activity, Manifest.Permission.WriteExternalStorage) != Permission.Granted)
                {
                    ActivityCompat.RequestPermissions(fragment.Activity, new String[] { Manifest.Permission.WriteExternalStorage }, 1);
                    return;
                }

                // Read access is checked only after write access is granted; request code 2 lets
                // the permission callback tell the two requests apart.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.M && ContextCompat.CheckSelfPermission(fragment.Activity, Manifest.Permission.ReadExternalStorage) != Permission.Granted)
                {
                    ActivityCompat.RequestPermissions(fragment.Activity, new String[] { Manifest.Permission.ReadExternalStorage }, 2);
                    return;
                }

                // get temp file Path
                string downloadsDir = Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, Android.OS.Environment.DirectoryDownloads).ToString();
                // textFile is used as given, so any existing file of that name in Downloads is
                // overwritten by WriteAllText.
                string filePath = Path.Combine(downloadsDir, textFile);

                // write file
                System.IO.File.WriteAllText(filePath, text);

                // get mime type by file path
                string extension = DataUtil.GetApplicationFromFilePath(filePath);
                // The returned string serves as the intent's MIME type; when it is null or empty
                // the file stays written but no app is opened.
                if (!string.IsNullOrEmpty(extension))
                {
                    Java.IO.File file = new Java.IO.File(filePath);
                    
                    Android.Net.Uri uri = Android.Net.Uri.FromFile(file);
                    if ((int)Build.VERSION.SdkInt >= 24)
                    {
                        string packageName = Android.App.Application.Context.PackageName + ".fileprovider";
                        uri = FileProvider.GetUriForFile(Android.App.Application.Context, packageName, file);
                    }

                    Intent intent = new Intent(Intent.ActionView);
                    intent.SetDataAndType(uri, extension);
                    // GrantReadUriPermission lets the receiving app read the content URI; SetFlags
                    // replaces any flags set earlier on the intent.
                    intent.SetFlags(ActivityFlags.ClearWhenTaskReset | ActivityFlags.NewTask | ActivityFlags.GrantReadUriPermission);

                    // With isOpenWith true the user picks an app from a chooser every time; with
                    // false the system may go straight to a default handler.
                    if (isOpenWith)
                    {
                        StartMultipleIntent(fragment, intent);
                    }
                    else
                    {
                        StartSingleIntent(fragment, intent);                       
                    }
                }
            }
            catch (Exception ex)
            {
                // The message and stack trace go to the app's exception layer, and the method
                // returns normally instead of rethrowing.
                string err_msg = "Error in SELDANOR.MobileApps.UI.Components.Navigation.RS_ExternalApp.StartExternalApp: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(err_msg, true);
            }
        }

        /// <summary>
        /// Start the external app.
        /// </summary>
        public static void StartExternalApp(Fragment fragment, bool isOpenWith, string fileName, byte[] dataAsByte)
        {
            try
            {
                // A null or empty byte array, or a file name with no usable extension, ends the
                // call silently without requesting any permission.
                if (dataAsByte != null)
                {
                    if (dataAsByte.Length > 0)
                    {
                        // get file extension by it's name
                        string extension = DataUtil.GetExtension(fileName);
                        if (!string.IsNullOrEmpty(extension))
                        {
                            if (Build.VERSION.SdkInt >= BuildVersionCodes.M && ContextCompat.CheckSelfPermission(fragment.Activity, Manifest.Permission.WriteExternalStorage) != Permission.Granted)
                            {
                                ActivityCompat.RequestPermissions(fragment.Activity, new String[] { Manifest.Permission.WriteExternalStorage }, 1);
                                return;
                            }

                            if (Build.VERSION.SdkInt >= BuildVersionCodes.M && ContextCompat.CheckSelfPermission(fragment.Activity, Manifest.Permission.ReadExternalStorage) != Permission.Granted)
                            {
                                ActivityCompat.RequestPermissions(fragment.Activity, new String[] { Manifest.Permission.ReadExternalStorage }, 2);
                                return;
                            }

                            //get temp file Path
                            string downloadsDir = Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, Android.OS.Environment.DirectoryDownloads);
                            // The temp file always has the same base name, so each call overwrites
                            // the previous file with that extension. For example, if GetExtension
                            // returns ".pdf", the bytes go to Downloads/System5Temp.pdf and
                            // fileName itself is never used as a path.
                            string tempFileName = "System5Temp" + extension;
                            string tempFilePath = Path.Combine(downloadsDir, tempFileName);

                            // write file
                            System.IO.File.WriteAllBytes(tempFilePath, dataAsByte);

                            // get mime type by file path
                            string mimeType = DataUtil.GetApplicationFromFilePath(tempFilePath);
                            // The MIME type is looked up from the temp path, so it depends only on
                            // the extension taken from fileName.
                            if (!string.IsNullOrEmpty(mimeType))
                            {
                                Java.IO.File file = new Java.IO.File(tempFilePath);
                                
                                Android.Net.Uri uri = Android.Net.Uri.FromFile(file);
                                if ((int)Build.VERSION.SdkInt >= 24)
                                {
                                    string packageName = Android.App.Application.Context.PackageName + ".fileprovider";
                                    uri = FileProvider.GetUriForFile(Android.App.Application.Context, packageName, file);
                                }

                                Intent intent = new Intent(Intent.ActionView);
                                intent.SetDataAndType(uri, mimeType);
                                intent.SetFlags(ActivityFlags.ClearWhenTaskReset | ActivityFlags.NewTask | ActivityFlags.GrantReadUriPermission);
                                if (isOpenWith)
                                {
                                    StartMultipleIntent(fragment, intent);
                                }
                                else
                                {
                                    StartSingleIntent(fragment, intent);
                                }
                            }
                        }                      
                    }
                }                
            }
            catch (Exception ex)
            {
                string err_msg = "Error in SELDANOR.MobileApps.UI.Components.Navigation.RS_ExternalApp.StartExternalApp: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(err_msg, true);
            }
        }


        /// <summary>
        /// Start Single the external app.
        /// </summary>
        private static void StartSingleIntent(Fragment fragment, Intent intent)
        {
            try
            {
                // A null fragment or intent is ignored; the fragment must be attached, because its
                // Activity launches the intent.
                if (fragment != null && intent != null)
                {
                    if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
                    {
                        fragment.Activity.StartActivity(intent);
                    }
                    else
                    {
                        fragment.Activity.StartActivity(intent);
                    }
                }
            }
            catch (Exception ex)
            {
                string err_msg = "Error in SELDANOR.MobileApps.UI.Components.Navigation.RS_ExternalApp.StartSingleIntent: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(err_msg, true);
            }
        }


        /// <summary>
        /// Start Multiple the external app.
        /// </summary>
        private static void StartMultipleIntent(Fragment fragment, Intent intent)
        {
            try
            {
                if (fragment != null && intent != null)
                {
                    if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
                    {
                        // CreateChooser wraps the view intent so the system lists matching apps
                        // under the title "Select App" instead of using a default. On Android 6
                        // and later the fragment's Context starts it; earlier versions use its
                        // Activity.
                        fragment.Context.StartActivity(Intent.CreateChooser(intent, "Select App"));
                    }
                    else
                    {
                        fragment.Activity.StartActivity(Intent.CreateChooser(intent, "Select App"));
                    }
                }
            }
            catch (Exception ex)
            {
                string err_msg = "Error in SELDANOR.MobileApps.UI.Components.Navigation.RS_ExternalApp.StartMultipleIntent: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(err_msg, true);
            }
        }
    }
}
