// Stands in for the Android support library's ActivityCompat (namespace Android.Support.V4.App), as bound for
// Xamarin.Android: a permission request is answered at once (no prompt): granted when the app's manifest declares
// the permission, else denied; the activity gets OnRequestPermissionsResult on the UI thread.
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.Content;

namespace Android.Support.V4.App
{
    public class ActivityCompat : ContextCompat
    {
        protected ActivityCompat()
        {
        }

        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            if (activity == null)
                throw new ArgumentNullException(nameof(activity));
            string[] asked = (string[])(permissions ?? new string[0]).Clone();
            var results = new Permission[asked.Length];
            for (int i = 0; i < asked.Length; i++)
                results[i] = CheckSelfPermission(activity, asked[i]);
            Looper.MainLooper.Enqueue(() => activity.DispatchRequestPermissionsResult(requestCode, asked, results), 0, null);
        }
    }
}
