// Stands in for Xamarin.Android's Mono.Android (namespace Android.App): Application, the app's process-wide
// context (Application.Context).
using Android.Content;

namespace Android.App
{
    public class Application : ContextWrapper
    {
        static readonly Application instance = new Application();

        public Application()
        {
        }

        public static Context Context { get { return instance; } }

        public override Context ApplicationContext { get { return this; } }

        public virtual void OnCreate()
        {
        }
    }
}
