using System;
using System.IO;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Services.Backround;
using Xunit;

namespace SELDANOR.Tests
{
    /// <summary>
    /// The app's static session in this test process, as after the start: its database in the
    /// documents folder of a HOME of its own, the device data the login loads, and the background
    /// service the view models reach through BaseSystemData.
    /// </summary>
    public sealed class AppSession : IDisposable
    {
        public const string DeviceId = "DEV-RULES";
        private readonly string home = Directory.CreateTempSubdirectory("seldanor-rules-").FullName;

        public AppSession()
        {
            // .NET reads HOME on every GetFolderPath call, and gives MyDocuments only when the folder exists.
            Directory.CreateDirectory(Path.Combine(home, "Documents"));
            Environment.SetEnvironmentVariable("HOME", home);
            if (!BaseSystemData.DatabaseInstance.DatabasePath.StartsWith(home, StringComparison.Ordinal))
            {
                throw new InvalidOperationException("The app's database is not under the test HOME: " + BaseSystemData.DatabaseInstance.DatabasePath);
            }

            // A fresh device: the login finds no stored device data and starts from the device id.
            BaseSystemData.SystemLayer.GetDeviceData(DeviceId);
            // The user's choice of one main timer: queued rows wait for it, and the service starts it
            // only once its start data is loaded, so nothing is sent while the tests look at the queue.
            BaseSystemData.DeviceData.MultithreadingDatatransfer = false;
            BaseSystemData.SystemLayer.SetDeviceData();
            BaseSystemData.System5MobileBackroundServices = new System5Service();
        }

        public void Dispose()
        {
            BaseSystemData.DatabaseInstance.Close();
            Directory.Delete(home, true);
        }
    }

    /// <summary>The tests that share the app's static session run one after another.</summary>
    [CollectionDefinition(Name)]
    public class AppSessionCollection : ICollectionFixture<AppSession>
    {
        public const string Name = "app session";
    }
}
