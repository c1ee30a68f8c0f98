// Stands in for Xamarin.Android's Mono.Android (namespace Android.Content): ContextWrapper, a Context that
// delegates to a base context (here every context shares the one platform, so the base is informational).
namespace Android.Content
{
    public class ContextWrapper : Context
    {
        Context baseContext;

        public ContextWrapper()
        {
        }

        public ContextWrapper(Context @base)
        {
            baseContext = @base;
        }

        public Context BaseContext { get { return baseContext; } }

        protected virtual void AttachBaseContext(Context @base)
        {
            baseContext = @base;
        }
    }
}
