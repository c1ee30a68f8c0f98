using System;
using System.IO;

using Android.Content;
using Android.App;
using Android.OS;
using Android.Util;
using Android.Widget;
using Android.Graphics;

namespace SELDANOR.MobileApps.Utils
{
    /// <summary>
    /// CreateNewTempTextFile
    /// extension for creating Temp File
    /// </summary>
    public class ReadWriteOnDevice
    {
        /// <summary>
        /// Create New Temp Text File
        /// if File already exist, it will be overwritten
        /// </summary>
        /// <returns>The new temp text file.</returns>
        /// <param name="text">Text.</param>
        /// <param name="fileName">File name.</param>
        public static string CreateNewTempTextFile(string text, string fileName)
        {
            // If the write fails, this empty string is returned, so callers must treat an empty
            // path as failure.
            string filePath = string.Empty;

            try
            {
                // The file goes into the public Downloads folder on external storage, not into
                // app-private storage.
                string downloadsDir = System.IO.Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, Android.OS.Environment.DirectoryDownloads).ToString();
                filePath = System.IO.Path.Combine(downloadsDir, fileName);
                // WriteAllText replaces any existing file with the same name.
                System.IO.File.WriteAllText(filePath, text);
            }
            catch (Exception ex)
            {
                string err_msg = "Error in SELDANOR.MobileApps.UI.Components.Filing.FilingOnDevice.CreateNewTempTextFile: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(err_msg, true);
                filePath = string.Empty;
            }

            return filePath;
        }
    }
}
