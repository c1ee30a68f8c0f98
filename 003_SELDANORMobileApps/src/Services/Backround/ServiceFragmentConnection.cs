/*
 * Tracks the binding between the app's main activity and a background service whose binder is a
 * ServiceBinder<T>. When Android reports a successful bind with that binder type, it is kept,
 * IsConnected becomes true and the activity is asked to start its service tasks.
 * OnServiceDisconnected clears both again. The constructor and both callbacks keep ServiceBinder
 * null exactly when IsConnected is false.
 */
namespace SELDANOR.MobileApps.Services.Backround
{
    using System;
    using Android.App;
    using Android.Content;
    using Android.OS;
    using SELDANOR.MobileApps.Data.Base;

    /// <summary>
    /// The class "ServiceConnection" bind and unbind a service to an activity:
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ServiceFragmentConnection<T> : Java.Lang.Object, IServiceConnection
    {        
        /// <summary>
        /// The activity notified on connection; when it is null, connecting only records the
        /// binder.
        /// </summary>
        MainActivity connectedMainActivity = null;
        public MainActivity ConnectedMainActivity
        {
            get { return connectedMainActivity; }
            set { connectedMainActivity = value; }
        }

        ServiceBinder<T> serviceBinder = null;
        public ServiceBinder<T> ServiceBinder
        {
            get { return serviceBinder; }
            set { serviceBinder = value; }
        }

        bool isConnected;
        public  bool IsConnected
        {
            get { return isConnected; }
            set { isConnected = value; }
        }

        #region Constructor

        public ServiceFragmentConnection(MainActivity mainActivity)
        {
            // Starts disconnected with no binder; the callbacks below change this when Android
            // reports the bind state.
            IsConnected = false;
            ConnectedMainActivity = mainActivity;
            this.ServiceBinder = null;
        }

        #endregion

        #region OnServiceConnected

        /// <summary>
        /// Bind the service:
        /// </summary>
        public void OnServiceConnected(ComponentName name, IBinder service)
        {
            try
            {
                Android.Util.Log.Info("System5 UI - ServiceFragmentConnection/OnServiceConnected/" + name.ClassName, System.DateTime.Now.ToString());

                //We use the IBinder receive from the Service to get the instance of the running service. 
                var serviceBinder = service as ServiceBinder<T>;
                // A binder of any other type leaves the connection unchanged, and
                // StartServiceTasks is not called.
                if (serviceBinder != null)
                {
                    this.ServiceBinder = serviceBinder;
                    IsConnected = true;
                    if (ConnectedMainActivity != null)
                    {
                        // Called after ServiceBinder and IsConnected are set, so the activity can
                        // already reach the service from inside StartServiceTasks.
                        ConnectedMainActivity.StartServiceTasks();
                    }                    
                }
            }
            catch (Exception exp)
            {
                ExceptionHandling(exp);
            }
        }

        #endregion
            
        #region OnServiceDisconnected

        /// <summary>
        /// Unbind the service:
        /// </summary>
        public void OnServiceDisconnected(ComponentName name)
        {
            try
            {
                Android.Util.Log.Info("System5 UI - ServiceFragmentConnection/OnServiceDisconnected/" + name.ClassName, System.DateTime.Now.ToString());
                // Dropping the binder removes the reference to the service instance, so it is not
                // reached through this connection after the link is lost.
                this.ServiceBinder = null;
                IsConnected = false;
            }
            catch (Exception exp)
            {
                ExceptionHandling(exp);
            }
        }

        #endregion

        #region ExceptionHandling

        /// <summary>
        /// If the shared exception layer throws, the reporting failure's own message is written to
        /// the Android error log instead.
        /// </summary>
        protected void ExceptionHandling(Exception exp)
        {
            string completeErrorMessage = "Error in SELDANOR.MobileApps.Services.Backround.ServiceFragmentConnection.ExceptionHandling: " + exp.Message + System.Environment.NewLine + exp.StackTrace;
            try
            {
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(completeErrorMessage, true);
            }
            catch (Exception exp_)
            {
                string completeErrorMessage_ = exp_.Message + System.Environment.NewLine + exp_.StackTrace;
                Android.Util.Log.Error("SELDANOR.MobileApps.Services.Backround.ServiceFragmentConnection.ExceptionHandling (catch)", completeErrorMessage_);
            }
        }

        #endregion
    }
}
