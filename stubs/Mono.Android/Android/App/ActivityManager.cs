// Stands in for Xamarin.Android's Mono.Android (namespace Android.App): ActivityManager; it lists the app's running
// services.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Android.App
{
    public class ActivityManager : Java.Lang.Object
    {
        internal ActivityManager()
        {
        }

        [Obsolete("deprecated")]
        public IList<RunningServiceInfo> GetRunningServices(int maxNum)
        {
            var list = new List<RunningServiceInfo>();
            foreach (ComponentName name in Platform.RunningServices())
            {
                if (list.Count >= maxNum)
                    break;
                list.Add(new RunningServiceInfo(name));
            }
            return list;
        }

        public class RunningServiceInfo : Java.Lang.Object
        {
            internal RunningServiceInfo(ComponentName service)
            {
                Service = service;
            }

            public ComponentName Service { get; private set; }
        }
    }
}
