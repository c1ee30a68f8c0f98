namespace SELDANOR.MobileApps.Services.Backround
{
    using Android.OS;

    /// <summary>
    /// The class "ServiceBinder" needs to define a Binder that will be bond from a service to an activity, where T may be this service class or any derived class:
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ServiceBinder<T> : Binder
    {
        /// <summary>
        /// Reference to the running service object; only usable by a client in the same process,
        /// where the IBinder handed to OnServiceConnected is this very object.
        /// </summary>
        private T actualService;
        public T ActualService
        {
            get { return actualService; }
            set { actualService = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="service"></param>
        public ServiceBinder(T service)
        {
            try
            {
                ActualService = service;
            }
            catch 
            {
            }
        }
    }
}
