// Stands in for Xamarin.Android's Mono.Android (namespace Android.App): Service, a background component. The
// platform creates one instance per service class (OnCreate), hands each StartService to OnStartCommand, calls
// OnBind once for all bindings and OnUnbind when the last one goes, and OnDestroy when it is neither started
// nor bound — all on the UI thread, as Android does.
using Android.Content;
using Android.OS;

namespace Android.App
{
    public abstract class Service : ContextWrapper
    {
        protected Service()
        {
        }

        public Application Application { get { return (Application)Application.Context; } }

        internal void AttachApplication()
        {
            AttachBaseContext(Application.Context);
        }

        public virtual void OnCreate()
        {
        }

        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            return StartCommandResult.Sticky;
        }

        public abstract IBinder OnBind(Intent intent);

        public virtual bool OnUnbind(Intent intent)
        {
            return false;
        }

        public virtual void OnDestroy()
        {
        }

        public void StopSelf()
        {
            Platform.StopSelf(this);
        }
    }
}
