/*
 * Runs as an Android background service that loads local data and keeps messages, addresses,
 * calendar entries, server-side deletions and a pending transfer queue in sync with a web service,
 * driven by System.Timers timers. StartCustomProzeduresOnAndroidService loads local data and
 * configuration and then sets IsPreTimerDataLoaded, which every timer except the transfer queue
 * timer needs before it can be armed. After that, either one combined main timer or five per-area
 * timers run, chosen by DeviceData.MultithreadingDatatransfer. Each timer is first armed as a
 * one-shot with a short interval; its Elapsed handler queues the matching Task_ method on the
 * thread pool, and SetAutoInterval then picks the next interval and makes the timer repeat. Soft
 * stops work through flags that the handler checks on the next tick. Results reach the UI as
 * broadcast intents sent under a shared lock, or through direct view model calls.
 */
using System;
using Environment = System.Environment;
using System.Collections.Generic;
using System.Timers;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Newtonsoft.Json;
using System.Linq;
using System.Text;
using SELDANOR.MobileApps.Data.DataObjects.DeviceSystem;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.Layer.Comm;
using SELDANOR.MobileApps.Data.Layer.Client;
using SELDANOR.MobileApps.Data.Layer.Calendar;
using SELDANOR.MobileApps.Data.Layer.DeviceSystem;
using SELDANOR.MobileApps.Data.Layer.Config;
using SELDANOR.MobileApps.AndroidWCFService;
using SELDANOR.MobileApps.Services.Hybrid;
using SELDANOR.MobileApps.Data.ViewModel.Comm;
using SELDANOR.MobileApps.Data.ViewModel.Client;
using SELDANOR.MobileApps.Data.ViewModel.Calendar;
using SELDANOR.MobileApps.Utils;
using SELDANOR.MobileApps.Data.ViewModel.Bot;
using SELDANOR.MobileApps.UI.Controls;
using Android.Util;

namespace SELDANOR.MobileApps.Services.Backround
{
    /// <summary>
    /// The Service attribute gives the Android component an explicit name instead of a generated
    /// one. The class is both started (OnStartCommand) and bound (OnBind). Bound clients drive it
    /// by calling its public Start, Refresh and Stop methods directly on the instance they receive
    /// from the binder.
    /// </summary>
    [Service(Name = "system5mobile.services.System5Service")]
    public class System5Service : Service
    {
        #region Objects (private)
        /// <summary>
        /// Receiver instance that OnCreate creates and registers for the service receiver intent
        /// action. The public property exposes the same object to bound clients.
        /// </summary>
        private ServiceBroadcastReceiver serviceReceiver;

        /// <summary>
        /// Gate for arming the sync timers. The Start and Refresh methods for the main, message,
        /// address, calendar and deleted objects timers arm nothing while it is false.
        /// StartCustomProzeduresOnAndroidService sets it to true after the local loads. The
        /// transfer queue timer does not check it.
        /// </summary>
        private bool isPreTimerDataLoaded;
        /// <summary>
        /// Records which UI fragment is in front. Most load and sync steps broadcast results or
        /// call a view model only when this matches their area, so a wrong value silences UI
        /// updates without stopping the data work. Starts as MessageFragment.
        /// </summary>
        private ClientEnums.UI_Area foreground_UI_Area = ClientEnums.UI_Area.MessageFragment;
        /// <summary>
        /// Buffer for service-level info log entries. When InformationLayer.AddToInfoLogs is called
        /// on it with true as third argument and returns true, the code swaps in a new empty list.
        /// </summary>
        private List<InfoLogs> system5ServiceInfoLogs = new List<InfoLogs>();
        /// <summary>
        /// Monitor target for both SendResultToBroadcastReceiver overloads, so broadcasts coming
        /// from the different timer threads are sent one at a time.
        /// </summary>
        private object system5Service_LockObject = new object();
        /// <summary>
        /// Static fallback copy of the device configuration. The DeviceData property returns it
        /// when BaseSystemData.DeviceData is null, and OnStartCommand fills it.
        /// </summary>
        private static DeviceConfig deviceData;

        /// <summary>
        /// Backing fields for the data layers. Except for the message layer, each one is created on
        /// first access through its property and then reused. All timer threads therefore work on
        /// the same layer instances and their in-memory lists and log buffers.
        /// </summary>
        private MessageDataLayer msgDataLayer;
        private NewMessageDataLayer newMsgDataLayer;
        private AdressDataLayer addrDataLayer;
        private NewAdressDataLayer newAddrDataLayer;
        private CalendarDataLayer calDataLayer;
        private NewCalendarDataLayer newCalDataLayer;
        private AppointmentDataLayer appointDataLayer;
        private DraftDataLayer draftMsgDataLayer;
        private TransferQueueLayer transqDataLayer;
        private CountriesDataLayer countrDataLayer;
        private SystemConfigDataLayer globalConfigDataLayer;

        /// <summary>
        /// Timer state comes in six groups with the same roles: main, message, address, calendar,
        /// deleted objects and transfer queue. Each group has the static timer object, Active (set
        /// when a Start or Refresh method arms it), Running (re-entrancy guard held while the
        /// queued work runs), a soft-stop request flag, the last chosen interval in milliseconds, a
        /// tick counter starting at 1, and the time of the last task run. The timers are static, so
        /// every instance of the service shares them.
        /// </summary>
        private static System.Timers.Timer mainTimer;
        private bool isMainTimerActive;
        private bool isMainTimerRunning;
        private bool setMainTimerToStop;
        /// <summary>
        /// Interval the main timer was last set to. StartMainTimer compares it with
        /// TimerInterval_Short to decide whether to re-arm the timer.
        /// </summary>
        private int mainTimerModeDefinition = GlobalConstants.TimerInterval_Long;
        private int mainTimerIntervals;
        /// <summary>
        /// Incremented after each main tick. In single-timer mode, Task_TransferQueueAndSystem
        /// reads it to pick which storage cleanup runs.
        /// </summary>
        private int mainTimerCount = 1;
        /// <summary>
        /// Starts at construction time, unlike the other Last*Run fields, which start at
        /// DateTime.MinValue. Written at the end of every queued main tick.
        /// </summary>
        private DateTime lastMainTimerRun = DateTime.Now;
        /// <summary>
        /// Repeat flags for the combined main timer. A flag is set when its task returned true, so
        /// the next main tick runs that task again without waiting for its own interval. It is
        /// cleared when the task returns false.
        /// </summary>
        private bool repeatMainTimerMessages;
        private bool repeatMainTimerAddresses;
        private bool repeatMainTimerCalendar;

        /// <summary>
        /// Message timer for multi-timer mode. Its Elapsed handler is Message_Timer.
        /// </summary>
        private static System.Timers.Timer messageTimer;
        private bool isMessageTimerActive;
        private bool isMessageTimerRunning;
        private bool setMessageTimerToStop;
        private int messageTimerModeDefinition = GlobalConstants.TimerInterval_Long;
        private int messageTimerIntervals;
        private int messageTimerCount = 1;
        /// <summary>
        /// Written in the finally block of Task_Messages. Main_Timer compares it with the message
        /// interval to decide whether messages are due, and MinValue makes the first comparison
        /// start from the earliest possible time.
        /// </summary>
        private DateTime lastMessageTimerRun = DateTime.MinValue;

        /// <summary>
        /// Address timer for multi-timer mode, handled by Address_Timer. Task_Addresses stamps
        /// LastAddressTimerRun and Main_Timer reads it.
        /// </summary>
        private static System.Timers.Timer addressTimer;
        private bool isAddressTimerActive;
        private bool isAddressTimerRunning;
        private bool setAddressTimerToStop;
        private int addressTimerModeDefinition = GlobalConstants.TimerInterval_Long;
        private int addressTimerIntervals;
        private int addressTimerCount = 1;
        private DateTime lastAddressTimerRun = DateTime.MinValue;

        /// <summary>
        /// Calendar timer for multi-timer mode, handled by Calendar_Timer. Its tick counter also
        /// decides on which calendar runs Task_Calendar performs the recurrence extension.
        /// </summary>
        private static System.Timers.Timer calendarTimer;
        private bool isCalendarTimerActive;
        private bool isCalendarTimerRunning;
        private bool setCalendarTimerToStop;
        private int calendarTimerModeDefinition = GlobalConstants.TimerInterval_Long;
        private int calendarTimerIntervals;
        private int calendarTimerCount = 1;
        private DateTime lastCalendarTimerRun = DateTime.MinValue;

        /// <summary>
        /// Deleted objects timer, handled by DeletedObjects_Timer. That handler passes false to
        /// SetAutoInterval on every tick, so after each tick the timer runs on the configured
        /// hour-based interval.
        /// </summary>
        private static System.Timers.Timer deletedObjectsTimer;
        private bool isDeletedObjectsTimerActive;
        private bool isDeletedObjectsTimerRunning;
        private bool setDeletedObjectsTimerToStop;
        private int deletedObjectsTimerModeDefinition = GlobalConstants.TimerInterval_Long;
        private int deletedObjectsTimerIntervals;
        private int deletedObjectsTimerCount = 1;
        private DateTime lastDeletedObjectsTimerRun = DateTime.MinValue;

        /// <summary>
        /// Transfer queue timer, handled by TransferQueue_Timer. Unlike the other Start methods,
        /// StartTransferQueueTimer arms it without checking ActiveDatatransfer or
        /// IsPreTimerDataLoaded.
        /// </summary>
        private static System.Timers.Timer transferQueueTimer;
        private bool isTransferQueueTimerActive;
        private bool isTransferQueueTimerRunning;
        private bool setTransferQueueTimerToStop;
        private int transferQueueTimerModeDefinition = GlobalConstants.TimerInterval_Long;
        /// <summary>
        /// Cycle counter for the storage cleanup in Task_TransferQueueAndSystem. A run that sees 10
        /// or more resets it to 1, and the handler's finally block then raises it to 2.
        /// </summary>
        private int transferQueueTimerCount = 1;
        /// <summary>
        /// Used only in log text. Inside this class it is only incremented, so it keeps counting
        /// while TransferQueueTimerCount cycles.
        /// </summary>
        private int transferQueueTimerDescriptionCount = 1;
        /// <summary>
        /// Two-step flag for pending-queue notices. The first run that finds pending entries only
        /// sets it; the next run that still finds some sends the notice and clears it.
        /// </summary>
        private bool transferQueueTimer_SetPendingsToShowOnUI;
        private DateTime lastTransferQueueTimerRun = DateTime.MinValue;
        #endregion

        #region Object (public)
        public ServiceBroadcastReceiver ServiceReceiver { get { return serviceReceiver; } set { serviceReceiver = value; } }

        public bool IsPreTimerDataLoaded { get { return isPreTimerDataLoaded; } set { isPreTimerDataLoaded = value; } }

        /// <summary>
        /// The public setter lets callers outside this class report which fragment is visible.
        /// Nearly every broadcast decision reads it.
        /// </summary>
        public ClientEnums.UI_Area Foreground_UI_Area { get { return foreground_UI_Area; } set { foreground_UI_Area = value; } }

        public List<InfoLogs> System5ServiceInfoLogs { get => system5ServiceInfoLogs; set => system5ServiceInfoLogs = value; }
        

        /// <summary>
        /// Resolves the device configuration on every read. The global BaseSystemData.DeviceData
        /// wins, and the static fallback is used only when the global is null. Any exception is
        /// logged and null is returned, so callers that dereference the result without a null check
        /// end up in their own catch blocks. Methods that read DeviceData several times resolve it
        /// again on each read.
        /// </summary>
        public static DeviceConfig DeviceData
        {
            get
            {
                DeviceConfig deviceData_ = null;
                try
                {
                    if (BaseSystemData.DeviceData != null)
                    {
                        deviceData_ = BaseSystemData.DeviceData;
                    }
                    else
                    {
                        deviceData_ = deviceData;
                    }
                }
                catch (Exception exp)
                {
                    string errMsg = "Error in SELDANOR.MobileApps.Services.Backround.System5Service.DeviceData: " + exp.Message + Environment.NewLine + exp.StackTrace;

                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
                }

                return deviceData_;
            }

            // Writes only the static fallback and leaves BaseSystemData.DeviceData as it is.
            set => deviceData = value;
        }

        /// <summary>
        /// Recreates the lock object on demand if it was set to null. Both broadcast methods read
        /// the lock through this property, once for Enter and again for Exit.
        /// </summary>
        public object System5Service_LockObject { get { if (system5Service_LockObject == null) { system5Service_LockObject = new object(); } return system5Service_LockObject; } set => system5Service_LockObject = value; }

        /// <summary>
        /// Unlike the other layer properties, this getter asks MessageDataLayer.getInstance() for
        /// the shared instance on every read. If that call throws, the field keeps the instance an
        /// earlier read stored. A private instance is created only when the field is still null.
        /// Example: the first read succeeds and caches instance A; a later read where getInstance
        /// throws logs the error and still returns A.
        /// </summary>
        public MessageDataLayer MsgDataLayer
        {
            get
            {
                try
                {
                    try
                    {
                        msgDataLayer = MessageDataLayer.getInstance();
                    }
                    catch (Exception exp)
                    {
                        ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.MsgDataLayer (Singleton): ", exp);
                    }
                    if (msgDataLayer == null)
                    {
                        // Reached when the singleton call returned null or threw before any
                        // instance had been cached.
                        msgDataLayer = new MessageDataLayer();
                    }
                }
                catch (Exception exp)
                {
                    ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.MsgDataLayer: ", exp);
                }

                return msgDataLayer;
            }
        }

        /// <summary>
        /// Created on first read and reused afterwards. This property has no setter.
        /// </summary>
        public NewMessageDataLayer NewMsgDataLayer
        {
            get
            {
                if (newMsgDataLayer == null)
                {
                    newMsgDataLayer = new NewMessageDataLayer();
                }
                return newMsgDataLayer;
            }
        }

        public DraftDataLayer DraftMsgDataLayer
        {
            get
            {
                if (draftMsgDataLayer == null)
                {
                    draftMsgDataLayer = new DraftDataLayer();
                }
                return draftMsgDataLayer;
            }
        }

        /// <summary>
        /// Lazily created address layer. Its AllAdressess list, AddressInfoLogs buffer and
        /// RegisterNotificationForUI flag are shared by GetAddressesFromStorage, Task_Addresses and
        /// StartAddressTimer.
        /// </summary>
        public AdressDataLayer AddrDataLayer
        {
            get
            {
                if (addrDataLayer == null)
                {
                    addrDataLayer = new AdressDataLayer();
                }
                return addrDataLayer;
            }
        }

        /// <summary>
        /// Created on first read. The setter can replace the instance, and the getter returns the
        /// replacement unless it is null, in which case a new one is built.
        /// </summary>
        public NewAdressDataLayer NewAddrDataLayer 
        { 
            get {

                if (newAddrDataLayer == null)
                {
                    newAddrDataLayer = new NewAdressDataLayer();
                }
                return newAddrDataLayer;
            
            } 

            set => newAddrDataLayer = value; 
        }

        /// <summary>
        /// Calendar layer holding AllCalendarEntries, the WCF batch buffer and the calendar info
        /// logs. Task_Calendar, the cleanup in Task_TransferQueueAndSystem and Task_DeleteObjects
        /// all share it.
        /// </summary>
        public CalendarDataLayer CalDataLayer 
        { 
            get {

                if (calDataLayer == null)
                {
                    calDataLayer = new CalendarDataLayer();
                }
                return calDataLayer; 
            }

            set => calDataLayer = value; 
        }

        public NewCalendarDataLayer NewCalDataLayer
        {
            get {

                if (newCalDataLayer == null)
                {
                    newCalDataLayer = new NewCalendarDataLayer();
                }
                return newCalDataLayer;
            }

            set => newCalDataLayer = value;
        }

        /// <summary>
        /// Appointment layer holding the generated Appointments list.
        /// CreateAppointmentsFromCalendar builds these appointments from calendar entries.
        /// </summary>
        public AppointmentDataLayer AppointDataLayer
        {
            get {

                if (appointDataLayer == null)
                {
                    appointDataLayer = new AppointmentDataLayer();
                }
                return appointDataLayer; 
            }

            set => appointDataLayer = value; 
        }

        public CountriesDataLayer CountrDataLayer 
        { 
            get {

                if (countrDataLayer == null)
                {
                    countrDataLayer = new CountriesDataLayer();
                }
                return countrDataLayer; 
            } 

            set { countrDataLayer = value; } 
        }

        /// <summary>
        /// Config layer that GetConfigDataFromStarageOrWebserver uses to read or reload the global,
        /// address and calendar configuration.
        /// </summary>
        public SystemConfigDataLayer GlobalConfigDataLayer 
        { 
            get {

                if (globalConfigDataLayer == null)
                {
                    globalConfigDataLayer = new SystemConfigDataLayer();
                }
                return globalConfigDataLayer;
            } 

            set { globalConfigDataLayer = value; }
        }

        /// <summary>
        /// Transfer queue layer. It runs the pending-queue procedure, lists server-side deletions
        /// for Task_DeleteObjects and deletes old pendings.
        /// </summary>
        public TransferQueueLayer TransqDataLayer
        {
            get {

                if (transqDataLayer == null)
                {
                    transqDataLayer = new TransferQueueLayer();
                }

                return transqDataLayer; 
            }
        }

        //System5Service       
        public System.Timers.Timer MainTimer { get { return mainTimer; } set { mainTimer = value; } }

        public bool IsMainTimerActive { get { return isMainTimerActive; } set { isMainTimerActive = value; } }

        public bool IsMainTimerRunning { get { return isMainTimerRunning; } set { isMainTimerRunning = value; } }

        public bool SetMainTimerToStop { get { return setMainTimerToStop; } set { setMainTimerToStop = value; } }

        public int MainTimerModeDefinition { get { return mainTimerModeDefinition; } set { mainTimerModeDefinition = value; } }

        /// <summary>
        /// Derives an interval from the message synchronisation interval in minutes. It reads
        /// BaseSystemData.DeviceData directly rather than through the DeviceData fallback. Example:
        /// 5 minutes becomes 300000 ms. Values above int.MaxValue milliseconds (about 35791
        /// minutes) make Convert.ToInt32 throw; the catch logs the error and the previously stored
        /// value is returned.
        /// </summary>
        public int MainTimerIntervals
        {
            get
            {
                try
                {
                    DeviceConfig deviceData_ = BaseSystemData.DeviceData;
                    if (deviceData_ != null)
                    {
                        mainTimerIntervals = Convert.ToInt32(TimeSpan.FromMinutes(deviceData_.MessageSynchronisationInterval).TotalMilliseconds);
                    }
                    else
                    {
                        // No device data is available, so the long default interval is used.
                        mainTimerIntervals = GlobalConstants.TimerInterval_Long;
                    }
                }
                catch (Exception exp)
                {
                    string errMsg = "Error in SELDANOR.MobileApps.Services.Backround.System5Service.MainTimerIntervals: " + exp.Message + Environment.NewLine + exp.StackTrace;

                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
                }

                return mainTimerIntervals;
            }
            set { mainTimerIntervals = value; }
        }

        public int MainTimerCount { get { return mainTimerCount; } set { mainTimerCount = value; } }

        public DateTime LastMainTimerRun { get { return lastMainTimerRun; } set { lastMainTimerRun = value; } }

        public bool RepeatMainTimerMessages { get { return repeatMainTimerMessages; } set { repeatMainTimerMessages = value; } }

        public bool RepeatMainTimerAddresses { get { return repeatMainTimerAddresses; } set { repeatMainTimerAddresses = value; } }

        public bool RepeatMainTimerCalendar { get { return repeatMainTimerCalendar; } set { repeatMainTimerCalendar = value; } }


        //Message       
        public System.Timers.Timer MessageTimer { get { return messageTimer; } set { messageTimer = value; } }

        public bool IsMessageTimerActive { get { return isMessageTimerActive; } set { isMessageTimerActive = value; } }

        public bool IsMessageTimerRunning { get { return isMessageTimerRunning; } set { isMessageTimerRunning = value; } }

        public bool SetMessageTimerToStop { get { return setMessageTimerToStop; } set { setMessageTimerToStop = value; } }

        public int MessageTimerModeDefinition { get { return messageTimerModeDefinition; } set { messageTimerModeDefinition = value; } }

        /// <summary>
        /// Same minute-to-millisecond conversion as MainTimerIntervals, but through the DeviceData
        /// property, so the static fallback applies when the global configuration is null. The
        /// value feeds SetAutoInterval for the message timer and the check in Main_Timer that
        /// decides whether messages are due.
        /// </summary>
        public int MessageTimerIntervals
        {
            get
            {
                try
                {
                    if (DeviceData != null)
                    {
                        messageTimerIntervals = Convert.ToInt32(TimeSpan.FromMinutes(DeviceData.MessageSynchronisationInterval).TotalMilliseconds);
                    }
                    else
                    {
                        messageTimerIntervals = GlobalConstants.TimerInterval_Long;
                    }
                }
                catch (Exception exp)
                {
                    string errMsg = "Error in SELDANOR.MobileApps.Services.Backround.System5Service.UserTimerIntervals: " + exp.Message + Environment.NewLine + exp.StackTrace;

                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
                }

                return messageTimerIntervals;
            }
            set { messageTimerIntervals = value; }
        }

        public int MessageTimerCount { get { return messageTimerCount; } set { messageTimerCount = value; } }

        public DateTime LastMessageTimerRun { get { return lastMessageTimerRun; } set { lastMessageTimerRun = value; } }


        //Address       
        public static System.Timers.Timer AddressTimer { get { return addressTimer; } set { addressTimer = value; } }

        public bool IsAddressTimerActive { get { return isAddressTimerActive; } set { isAddressTimerActive = value; } }

        public bool IsAddressTimerRunning { get { return isAddressTimerRunning; } set { isAddressTimerRunning = value; } }

        public bool SetAddressTimerToStop { get { return setAddressTimerToStop; } set { setAddressTimerToStop = value; } }

        public int AddressTimerModeDefinition { get { return addressTimerModeDefinition; } set { addressTimerModeDefinition = value; } }

        /// <summary>
        /// Address synchronisation is configured in hours, not minutes. Example: 2 hours becomes
        /// 7200000 ms. Above about 596 hours the millisecond value exceeds int.MaxValue,
        /// Convert.ToInt32 throws, and the last stored value is returned after logging.
        /// </summary>
        public int AddressTimerIntervals
        {
            get
            {
                try
                {
                    if (DeviceData != null)
                    {
                        addressTimerIntervals = Convert.ToInt32(TimeSpan.FromHours(DeviceData.AddressSynchronisationInterval).TotalMilliseconds);
                    }
                    else
                    {
                        addressTimerIntervals = GlobalConstants.TimerInterval_Long;
                    }
                }
                catch (Exception exp)
                {
                    string errMsg = "Error in SELDANOR.MobileApps.Services.Backround.System5Service.UserTimerIntervals: " + exp.Message + Environment.NewLine + exp.StackTrace;

                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
                }

                return addressTimerIntervals;
            }
            set { addressTimerIntervals = value; }
        }

        public int AddressTimerCount { get { return addressTimerCount; } set { addressTimerCount = value; } }

        public DateTime LastAddressTimerRun { get { return lastAddressTimerRun; } set { lastAddressTimerRun = value; } }
        

        //Calendar       
        public static System.Timers.Timer CalendarTimer { get { return calendarTimer; } set { calendarTimer = value; } }

        public bool IsCalendarTimerActive { get { return isCalendarTimerActive; } set { isCalendarTimerActive = value; } }

        public bool IsCalendarTimerRunning { get { return isCalendarTimerRunning; } set { isCalendarTimerRunning = value; } }

        public bool SetCalendarTimerToStop { get { return setCalendarTimerToStop; } set { setCalendarTimerToStop = value; } }

        public int CalendarTimerModeDefinition { get { return calendarTimerModeDefinition; } set { calendarTimerModeDefinition = value; } }

        /// <summary>
        /// Calendar synchronisation is configured in minutes; for example, 15 becomes 900000 ms.
        /// The value is used by SetAutoInterval for the calendar timer and by the due check in
        /// Main_Timer.
        /// </summary>
        public int CalendarTimerIntervals
        {
            get
            {
                try
                {
                    if (DeviceData != null)
                    {
                        calendarTimerIntervals = Convert.ToInt32(TimeSpan.FromMinutes(DeviceData.CalendarSynchronisationInterval).TotalMilliseconds);
                    }
                    else
                    {
                        calendarTimerIntervals = GlobalConstants.TimerInterval_Long;
                    }
                }
                catch (Exception exp)
                {
                    string errMsg = "Error in SELDANOR.MobileApps.Services.Backround.System5Service.CalendarTimerIntervals: " + exp.Message + Environment.NewLine + exp.StackTrace;

                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
                }

                return calendarTimerIntervals;
            }
            set { calendarTimerIntervals = value; }
        }

        public int CalendarTimerCount { get { return calendarTimerCount; } set { calendarTimerCount = value; } }

        public DateTime LastCalendarTimerRun { get { return lastCalendarTimerRun; } set { lastCalendarTimerRun = value; } }


        //Deleted Objects       
        public static System.Timers.Timer DeletedObjectsTimer { get { return deletedObjectsTimer; } set { deletedObjectsTimer = value; } }

        public bool IsDeletedObjectsTimerActive { get { return isDeletedObjectsTimerActive; } set { isDeletedObjectsTimerActive = value; } }

        public bool IsDeletedObjectsTimerRunning { get { return isDeletedObjectsTimerRunning; } set { isDeletedObjectsTimerRunning = value; } }

        public bool SetDeletedObjectsTimerToStop { get { return setDeletedObjectsTimerToStop; } set { setDeletedObjectsTimerToStop = value; } }

        public int DeletedObjectsTimerModeDefinition { get { return deletedObjectsTimerModeDefinition; } set { deletedObjectsTimerModeDefinition = value; } }

        /// <summary>
        /// Deleted-object synchronisation is configured in hours; for example, 24 becomes 86400000
        /// ms. Every tick of the deleted objects timer sets the timer to this value, and Main_Timer
        /// uses it to decide when deletions are due.
        /// </summary>
        public int DeletedObjectsTimerIntervals
        {
            get
            {
                try
                {
                    if (DeviceData != null)
                    {
                        deletedObjectsTimerIntervals = Convert.ToInt32(TimeSpan.FromHours(DeviceData.DeletedObjectsSynchronisationInterval).TotalMilliseconds);
                    }
                    else
                    {
                        deletedObjectsTimerIntervals = GlobalConstants.TimerInterval_Long;
                    }
                }
                catch (Exception exp)
                {
                    string errMsg = "Error in SELDANOR.MobileApps.Services.Backround.System5Service.DeletedObjectsTimerIntervals: " + exp.Message + Environment.NewLine + exp.StackTrace;

                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
                }

                return deletedObjectsTimerIntervals;
            }
            set { deletedObjectsTimerIntervals = value; }
        }

        public int DeletedObjectsTimerCount { get { return deletedObjectsTimerCount; } set { deletedObjectsTimerCount = value; } }

        public DateTime LastDeletedObjectsTimerRun { get { return lastDeletedObjectsTimerRun; } set { lastDeletedObjectsTimerRun = value; } }


        //Service data exchange       
        public static System.Timers.Timer TransferQueueTimer { get { return transferQueueTimer; } set { transferQueueTimer = value; } }

        public bool IsTransferQueueTimerActive { get { return isTransferQueueTimerActive; } set { isTransferQueueTimerActive = value; } }

        public bool IsTransferQueueTimerRunning { get { return isTransferQueueTimerRunning; } set { isTransferQueueTimerRunning = value; } }

        public bool SetTransferQueueTimerToStop { get { return setTransferQueueTimerToStop; } set { setTransferQueueTimerToStop = value; } }

        public int TransferQueueTimerModeDefinition { get { return transferQueueTimerModeDefinition; } set { transferQueueTimerModeDefinition = value; } }

        public int TransferQueueTimerCount { get { return transferQueueTimerCount; } set { transferQueueTimerCount = value; } }

        public int TransferQueueTimerDescriptionCount { get { return transferQueueTimerDescriptionCount; } set { transferQueueTimerDescriptionCount = value; } }

        public bool TransferQueueTimer_SetPendingsToShowOnUI { get { return transferQueueTimer_SetPendingsToShowOnUI; } set { transferQueueTimer_SetPendingsToShowOnUI = value; } }

        public DateTime LastTransferQueueTimerRun { get { return lastTransferQueueTimerRun; } set { lastTransferQueueTimerRun = value; } 
        }
        #endregion

        #region Methodes (public)
        /// <summary>
        /// Copies the global device configuration into the static fallback on every start request,
        /// so DeviceData still resolves after the global reference becomes null. Returning Sticky
        /// asks Android to recreate the service after it is killed. The intent is not read, so a
        /// null intent on such a restart has no effect here.
        /// </summary>
        public override StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId)
        {
            try {

                if (BaseSystemData.DeviceData != null)
                {
                    DeviceData = BaseSystemData.DeviceData;
                }
            }
            catch (Exception exp)
            {
                ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.OnStartCommand: ", exp);

            }
            return StartCommandResult.Sticky;
        }

        /// <summary>
        /// Creates and registers the broadcast receiver before calling base.OnCreate. A
        /// registration failure is logged and the service continues without it.
        /// </summary>
        public override void OnCreate()
        {
            try {
                serviceReceiver = new ServiceBroadcastReceiver();
                RegisterReceiver(ServiceReceiver, new IntentFilter("system5mobile.broadcastreceiver.servicereceiver"));

            }catch (Exception exp)
            {
                ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.OnCreate: ", exp);
            }
            base.OnCreate();
        }

        public override void OnDestroy()
        {
            // Handle when your app gets destroyed
            try {

                // The destroy event is logged first. The buffer is replaced when AddToInfoLogs
                // returns true.
                if (BaseSystemData.InformationLayer.AddToInfoLogs(System5ServiceInfoLogs, "Backround Service is finished/destroyed", true))
                {
                    System5ServiceInfoLogs = new List<Data.DataObjects.DeviceSystem.InfoLogs>();
                }

                // The timers are static and outlive this instance, so they are stopped here; the
                // next start creates new ones bound to the new instance.
                foreach (System.Timers.Timer timer in new[] { MainTimer, MessageTimer, AddressTimer, CalendarTimer, DeletedObjectsTimer, TransferQueueTimer })
                {
                    // A null timer, one that was never started, is skipped by the null-conditional
                    // call.
                    timer?.Dispose();
                }
                // Clearing the static references makes the next Start or Refresh call build a new
                // timer and subscribe its handler, because those methods subscribe only when the
                // timer is null.
                MainTimer = MessageTimer = AddressTimer = CalendarTimer = DeletedObjectsTimer = TransferQueueTimer = null;

            }catch (Exception exp)
            {
                ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.OnDestroy: ", exp);
            }
            base.OnDestroy();
        }

        /// <summary>
        /// Hands out a binder wrapping this instance. Components reach the public methods of this
        /// class through it.
        /// </summary>
        public override IBinder OnBind(Intent intent)
        {
            return new ServiceBinder<System5Service>(this);
        }

        /// <summary>
        /// Only logs the unbind. The return value comes from the base implementation.
        /// </summary>
        public override bool OnUnbind(Intent intent)
        {
            try {

                if (BaseSystemData.InformationLayer.AddToInfoLogs(System5ServiceInfoLogs, "All Component(s)/Activitie(s) are unbinded to backround service", true))
                {
                    System5ServiceInfoLogs = new List<Data.DataObjects.DeviceSystem.InfoLogs>();
                }
            }
            catch (Exception exp)
            {
                ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.OnUnbind: ", exp);
            }
            return base.OnUnbind(intent);
        }

        /// <summary>
        /// Loads messages from local storage into MsgDataLayer and tells the message fragment the
        /// outcome. The load runs only when the in-memory list is null or empty. When messages are
        /// already loaded, resultLMSG stays false and the false branch runs, reporting
        /// Task_LMSG_FALSE.
        /// </summary>
        public void StartSingleTaskForMessages()
        {
            try {

                bool resultLMSG = false;
                
                    if (MsgDataLayer.AllMessages == null || MsgDataLayer.AllMessages.Count == 0)
                    {
                        resultLMSG = MsgDataLayer.GetMessagesFromLocalStorage();
                    }
                
                if (resultLMSG)
                {
                    if (Foreground_UI_Area == ClientEnums.UI_Area.MessageFragment)
                    {
                        // The broadcast carries only the IDs of the loaded messages, serialized as
                        // a JSON array of GUIDs. The message objects themselves stay in
                        // MsgDataLayer.
                        List<Guid> loadedMessageIds = new List<Guid>();

                        foreach (var loadedMessage in MsgDataLayer.AllMessages)
                        {
                            loadedMessageIds.Add(loadedMessage.ID);
                        }

                        string serializedLoadedMessageIds = JsonConvert.SerializeObject(loadedMessageIds);
                        //Serialized Object only, no bool
                        SendResultToBroadcastReceiver(Convert.ToInt32(ClientEnums.Service_UI_Area.Messages), Convert.ToInt32(ClientEnums.ServiceAction.Task_LMSG_TRUE), serializedLoadedMessageIds, false);
                    }

                    // DataActionDefinition records the outcome on the layer itself, whether or not
                    // a broadcast was sent, so it is set even when another fragment is in front.
                    MsgDataLayer.DataActionDefinition = Convert.ToInt32(ClientEnums.ServiceAction.DisplayAll);
                }
                else
                {
                    if (Foreground_UI_Area == ClientEnums.UI_Area.MessageFragment)
                    {
                        try {

                            // The view model is called directly first. If that call throws, the
                            // same outcome is sent as a broadcast instead.
                            MessagesViewModel.UpdateFragment(Convert.ToInt32(ClientEnums.ServiceAction.Task_LMSG_FALSE), null);
                        }
                        catch
                        {
                            //Only Actions, no objects, bool(false) when from servic with bool is called(true) with object(s)
                            SendResultToBroadcastReceiver(Convert.ToInt32(ClientEnums.Service_UI_Area.Messages), Convert.ToInt32(ClientEnums.ServiceAction.Task_LMSG_FALSE), null, false);
                        }
                    }

                    MsgDataLayer.DataActionDefinition = Convert.ToInt32(ClientEnums.ServiceAction.Task_LMSG_FALSE);
                }

            }catch (Exception exp)
            {
                ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.StartSingleTaskForMessages: ", exp);
            }
        }

        /// <summary>
        /// Loads addresses from local storage when the in-memory list is null or empty, and reports
        /// the outcome to the address fragment. It returns true only when a load happened in this
        /// call and succeeded. An exception before the load leaves the result false.
        /// </summary>
        public bool GetAddressesFromStorage()
        {
            bool resultLAD = false;
            try {

                if (AddrDataLayer.AllAdressess == null || AddrDataLayer.AllAdressess.Count == 0)
                {
                    resultLAD = AddrDataLayer.GetAddressesFromLocalStorage();
                }

                // The log records how many addresses are now in memory (0 when the list is null),
                // whether or not a load happened in this call.
                bool resultInfo = BaseSystemData.InformationLayer.AddToInfoLogs(AddrDataLayer.AddressInfoLogs, "Loaded addresses from local db: " + ((AddrDataLayer.AllAdressess != null) ? AddrDataLayer.AllAdressess.Count.ToString() : "0") + Environment.NewLine, false);

                if (resultLAD)
                {
                    if (Foreground_UI_Area == ClientEnums.UI_Area.AddressFragment)
                    {
                        SendResultToBroadcastReceiver(Convert.ToInt32(ClientEnums.Service_UI_Area.Addresses), Convert.ToInt32(ClientEnums.ServiceAction.Task_LAD_TRUE), null, false);
                    }

                    AddrDataLayer.DataActionDefinition = Convert.ToInt32(ClientEnums.ServiceAction.DisplayAll);
                }
                else
                {
                    if (Foreground_UI_Area == ClientEnums.UI_Area.AddressFragment)
                    {
                        SendResultToBroadcastReceiver(Convert.ToInt32(ClientEnums.Service_UI_Area.Addresses), Convert.ToInt32(ClientEnums.ServiceAction.Task_LAD_FALSE), null, false);
                    }

                   AddrDataLayer.DataActionDefinition = Convert.ToInt32(ClientEnums.ServiceAction.Task_LAD_FALSE);
                }

            }catch (Exception exp)
            {
                ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.GetAddressesFromStorage: ", exp);
            }
            return resultLAD;
        }

        /// <summary>
        /// Fills AppointDataLayer for the calendar view in two stages, and only when no
        /// appointments are in memory. First it tries stored appointments. If none come back, it
        /// loads the calendar entries and generates appointments from them. When appointments are
        /// already in memory it does nothing and returns false.
        /// </summary>
        public bool GetCalendarEntriesFromStorage()
        {
            bool resultLCAL = false;
            try {

                if (AppointDataLayer.Appointments == null || AppointDataLayer.Appointments.Count == 0)
                {
                    resultLCAL = AppointDataLayer.GetCalendarEntriesFromLocalStorage();
                    if (resultLCAL)
                    {
                        if (Foreground_UI_Area == ClientEnums.UI_Area.CalendarFragment)
                        {
                            try {

                                CalendarViewModel.UpdateFragment(Convert.ToInt32(ClientEnums.ServiceAction.Task_LCAL_TRUE));
                            }
                            catch
                            {
                                SendResultToBroadcastReceiver(Convert.ToInt32(ClientEnums.Service_UI_Area.Calendar), Convert.ToInt32(ClientEnums.ServiceAction.Task_LCAL_TRUE), null, false);
                            }
                        }

                        CalDataLayer.DataActionDefinition = Convert.ToInt32(ClientEnums.ServiceAction.DisplayAll);
                    }
                    else
                    {
                        // Fallback stage: appointments are rebuilt from the stored calendar
                        // entries.
                        try
                        {
                                bool resultCAL = CalDataLayer.GetCalendarEntriesFromLocalStorage();

                                bool resultAPPOINT = false;

                                if (resultCAL)
                                {
                                    // CreateAppointmentsFromCalendar gets its own list, so later
                                    // additions or removals in AllCalendarEntries do not affect
                                    // the list it walks.
                                    List<SELDANOR.MobileData.DataObjects.Calendar.Calendar> calendarEntriesCopy = new List<SELDANOR.MobileData.DataObjects.Calendar.Calendar>(CalDataLayer.AllCalendarEntries);
                                    resultAPPOINT = AppointDataLayer.CreateAppointmentsFromCalendar(calendarEntriesCopy);
                                    // The method reports true as soon as calendar entries were
                                    // loaded, even if generating appointments then fails.
                                    resultLCAL = true;
                                }

                            if (resultAPPOINT)
                            {
                                if (Foreground_UI_Area == ClientEnums.UI_Area.CalendarFragment)
                                {
                                    // This call has no inner try. If UpdateFragment throws, the
                                    // catch below runs and sends Task_LCAL_FALSE, even though
                                    // resultLCAL is already true.
                                    CalendarViewModel.UpdateFragment(Convert.ToInt32(ClientEnums.ServiceAction.Task_LCAL_TRUE));
                                }

                                CalDataLayer.DataActionDefinition = Convert.ToInt32(ClientEnums.ServiceAction.DisplayAll);
                            }
                            else
                            {
                                if (Foreground_UI_Area == ClientEnums.UI_Area.CalendarFragment)
                                {
                                    CalendarViewModel.UpdateFragment(Convert.ToInt32(ClientEnums.ServiceAction.Task_LCAL_FALSE));
                                }

                                CalDataLayer.DataActionDefinition = Convert.ToInt32(ClientEnums.ServiceAction.Task_LCAL_FALSE);
                            }
                        }
                        catch
                        {
                            if (Foreground_UI_Area == ClientEnums.UI_Area.CalendarFragment)
                            {
                                SendResultToBroadcastReceiver(Convert.ToInt32(ClientEnums.Service_UI_Area.Calendar), Convert.ToInt32(ClientEnums.ServiceAction.Task_LCAL_FALSE), null, false);
                            }

                            CalDataLayer.DataActionDefinition = Convert.ToInt32(ClientEnums.ServiceAction.Task_LCAL_FALSE);
                        }
                    }
                }

            }
            catch (Exception exp)
            {
                ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.GetCalendarEntriesFromStorage: ", exp);
            }
            return resultLCAL;
        }

        /// <summary>
        /// Loads the global, address and calendar configuration and the country list, either from
        /// local storage or from the web service depending on reloadConfig. The stored reload date
        /// can force the flag on. A reload first empties the local config and country tables, but
        /// only while the network is connected.
        /// </summary>
        public void GetConfigDataFromStarageOrWebserver(bool reloadConfig)
        {
            try {

                SystemMembersOnDB sysMemberData_ = BaseSystemData.MemberDataOnDB;

                if (sysMemberData_ != null && sysMemberData_.LastSavedLoadConfigDate != null)
                {
                    DateTime? date1 = sysMemberData_.LastSavedLoadConfigDate;
                    // DataUtil.IsDateTimeInPeriod is given the stored date, now and the configured
                    // number of weeks. A true result forces a reload; a null or false result
                    // leaves reloadConfig as passed in.
                    bool? checkTimePeriod = DataUtil.IsDateTimeInPeriod(date1.Value, DateTime.Now, GlobalConstants.ReloadFromWCFForLoadConfigIntervalInWeeks, SELDANOR.MobileData.Enums.DateTimeDefinition.Weeks);
                    if (checkTimePeriod.HasValue && checkTimePeriod.Value == true)
                    {
                        reloadConfig = true;

                        BaseSystemData.InformationLayer.AddToInfoLogs(GlobalConfigDataLayer.ConfigInfoLogs, "Reload all configs from Webserver (WCF) because is time period to reload!", false);

                        // The new date is stored and saved at once, so the next call measures the
                        // week period from this reload.
                        BaseSystemData.MemberDataOnDB.LastSavedLoadConfigDate = DateTime.Now;

                        BaseSystemData.SysMemberLayer.SaveMemberData();
                    }
                }

                // Local records are deleted only when the device is online. An offline reload
                // request therefore keeps the existing config and countries available.
                if (reloadConfig && WebService.IsConnectedToNetwork())
                {
                    GlobalConfigDataLayer.DeleteAllRecords();

                    CountrDataLayer.DeleteAllRecords();
                }

                // Each load receives the device ID and the reload flag. The order is global
                // config, address config, calendar config, then countries.
                string deviceId_ = this.GetDeviceID();
                GlobalConfigDataLayer.GetGlobalConfig(deviceId_, reloadConfig);
                GlobalConfigDataLayer.GetAddressConfig(deviceId_, reloadConfig);
                GlobalConfigDataLayer.GetCalendarConfig(deviceId_, reloadConfig);
                CountrDataLayer.GetCountries(deviceId_, reloadConfig);


            }
            catch (Exception exp)
            {
                ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.GetConfigDataFromStarageOrWebserver: ", exp);
            }
        }

        /// <summary>
        /// Builds the web chat connection string for the bot view model from a URL that the web
        /// service supplies. It runs only for web service version 2 or higher and while the network
        /// is connected. When the URL is null or empty, BotViewModel is left unchanged.
        /// </summary>
        public void GetWebChatConnectionData()
        {
            try {
                // BaseSystemData.DeviceData is read directly here. If it is null, the resulting
                // exception is logged by the catch below.
                if (BaseSystemData.DeviceData.WebserviceVersion >= 2 && WebService.IsConnectedToNetwork())
                {
                    string deviceId_ = BaseSystemData.DeviceData.DeviceID;
                    // With no WCF client the null-conditional call yields null, and the method
                    // ends without changes.
                    string remoteURL_ = WebService.WcfService?.GetBotURL(deviceId_);
                    string connectionDataUrl_ = string.Empty;

                    if (!string.IsNullOrEmpty(remoteURL_))
                    {
                        // The device ID is appended as a userid parameter, verbatim, after the
                        // remote value. The ampersand separates it from whatever query string the
                        // remote value ends with.
                        string botParams_ = "&userid=" + deviceId_;

                        StringBuilder sb_ = new StringBuilder();

                        sb_.Append(remoteURL_);

                        sb_.Append(botParams_);

                        BotViewModel.WebChatConnectionData = sb_.ToString();
                        BotViewModel.IsConnectedToTheWebservice = true;
                    }
                }

            }
            catch (Exception exp)
            {
                ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.GetWebChatConnectionData: ", exp);
            }
        }

        /// <summary>
        /// Runs the startup sequence on a thread-pool thread, so the caller returns before any
        /// loading has happened. The steps are local addresses and calendar, web chat data,
        /// configuration, then timers. With MultithreadingDatatransfer, the steps run as parallel
        /// actions and the per-area timers start; otherwise they run in sequence and the main timer
        /// starts. With startSyncWebserver false, data is loaded but no timer starts.
        /// </summary>
        public void StartCustomProzeduresOnAndroidService(bool forceToReloadConfig, bool startSyncWebserver, bool isDevelopmentMode)
        {
            try {

                ThreadPool.QueueUserWorkItem(new WaitCallback(System5Service_StartCustomProzeduresOnAndroidService =>
                {
                    try
                    {
                        if (DeviceData.MultithreadingDatatransfer)
                        {
                            bool? resultStep1_ = null;
                            // The nullable results act as completion markers. Each becomes
                            // non-null only after its load method has returned, and the waiting
                            // action below polls them.
                            bool? resultStep2_ = null;

                            DataUtil.RunActionInThread(() =>
                            {
                                resultStep1_ = GetAddressesFromStorage();
                            });

                            DataUtil.RunActionInThread(() =>
                            {
                                resultStep2_ = GetCalendarEntriesFromStorage();
                            });

                            DataUtil.RunActionInThread(() =>
                            {
                                GetWebChatConnectionData();

                                GetConfigDataFromStarageOrWebserver(forceToReloadConfig);

                                // IsPreTimerDataLoaded is set before the two storage loads are
                                // known to be finished. Only the path that starts all timers waits
                                // for them below.
                                IsPreTimerDataLoaded = true;

                                if (DeviceData.ActiveDatatransfer && startSyncWebserver)
                                {
                                    // Polls every 3 seconds until both loads have finished, so the
                                    // timers do not start on half-loaded lists. Both load methods
                                    // catch their own exceptions and return a value, so each
                                    // marker is set once its method has run.
                                    while (!resultStep1_.HasValue || !resultStep2_.HasValue)
                                    {
                                        Thread.Sleep(3000);
                                    }

                                    StartAllTimers();
                                }
                                else
                                {
                                    // Example: startSyncWebserver true with ActiveDatatransfer
                                    // false starts only the transfer queue timer, which has no
                                    // ActiveDatatransfer check.
                                    if (startSyncWebserver)
                                    {
                                        StartTransferQueueTimer();
                                    }
                                }

                            });

                            

                        }
                        else
                        {
                            // Sequential path: local data is loaded on this pool thread before
                            // IsPreTimerDataLoaded is set, so no wait loop is needed.
                            GetAddressesFromStorage();
                            GetCalendarEntriesFromStorage();

                            IsPreTimerDataLoaded = true;

                            GetWebChatConnectionData();

                            // Configuration loads in a separate action, and the timers are started
                            // right after without waiting for it.
                            DataUtil.RunActionInThread(() =>
                            {
                                GetConfigDataFromStarageOrWebserver(forceToReloadConfig);
                            });
    
                            if (DeviceData.ActiveDatatransfer && startSyncWebserver)
                            {
                                StartAllTimers();
                            }
                            else if (startSyncWebserver)
                            {
                                StartTransferQueueTimer();
                            }
                        }
                    }
                    catch (Exception exp)
                    {
                        ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.StartCustomProzeduresOnAndroidService (ThreadPool): ", exp);
                    }
                }));

            }catch (Exception exp)
            {
                ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.StartCustomProzeduresOnAndroidService: ", exp);
            }
        }

        /// <summary>
        /// Deletes the appointments of a calendar entry that no longer exists in memory. It returns
        /// false without deleting when the ID is still among AllCalendarEntries or when that list
        /// is empty. If AllCalendarEntries is null, the List constructor throws
        /// ArgumentNullException, which is logged, and false is returned.
        /// </summary>
        public bool DeleteAppointmentsWhereCalendarIsDeleted(Guid calendarId, bool deleteRoot)
        {
            bool resultAppoints = false;
            try {

                // Exists runs over this snapshot rather than over the live list.
                List<SELDANOR.MobileData.DataObjects.Calendar.Calendar> appsCal_ = new List<SELDANOR.MobileData.DataObjects.Calendar.Calendar>(CalDataLayer.AllCalendarEntries);
            
                if(appsCal_ != null && appsCal_.Count > 0)
                {
                    if (appsCal_.Exists(i => i.ID == calendarId))
                    {
                        return false;
                    }

                    if (CalDataLayer.AllCalendarEntries != null && CalDataLayer.AllCalendarEntries.Count > 0)
                    {
                        resultAppoints = AppointDataLayer.DeleteAppointmentsByCalendarId(calendarId, deleteRoot);
                    }
                }

            }
            catch (Exception exp)
            {
                ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.DeleteAppointmentsWhereCalendarIsDeleted: ", exp);
            }
            return resultAppoints;
        }

        /// <summary>
        /// Starts either the five per-area timers or the single combined main timer, chosen by
        /// MultithreadingDatatransfer. The per-area start calls pass false, so no toast
        /// notification is requested for the UI.
        /// </summary>
        public void StartAllTimers()
        {
            try {

                if (DeviceData.MultithreadingDatatransfer)
                {
                    StartMessageTimer(false);
                    StartAddressTimer(false);
                    StartCalendarTimer(false);

                    StartDeletedObjectsTimer();
                    StartTransferQueueTimer();
                }
                else
                {
                    StartMainTimer();
                }

            }catch (Exception exp)
            {
                ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.StartAllTimers: ", exp);
            }
        }

        /// <summary>
        /// Re-arms timers that are idle without disturbing one that is running or already
        /// repeating. The same mode switch as in StartAllTimers selects which set is refreshed.
        /// </summary>
        public void RestartAllTimersIfNotActive()
        {
            try {

                if (DeviceData.MultithreadingDatatransfer)
                {
                    RefreshMessageTimer();
                    RefreshAddressTimer();
                    RefreshCalendarTimer();

                    RefreshDeletedObjectsTimer();
                    RefreshTransferQueueTimer();
                }
                else
                {
                    RefreshMainTimer();
                }

            }catch (Exception exp)
            {
                ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.RestartAllTimersIfNotActive: ", exp);
            }
        }

        /// <summary>
        /// Requests a soft stop by setting the flags only. Each timer stops on its next Elapsed
        /// tick, when the handler sees its flag and calls its Stop...OnSoftMode method instead of
        /// running the task. A timer that is not enabled gets no tick, so its flag stays set until
        /// a Start call clears it again.
        /// </summary>
        public void StopAllTimersOnSoftMode()
        {
            try {

                SetMainTimerToStop = true;
                SetMessageTimerToStop = true;
                SetAddressTimerToStop = true;
                SetCalendarTimerToStop = true;

                SetDeletedObjectsTimerToStop = true;
                SetTransferQueueTimerToStop = true;

            }catch (Exception exp)
            {
                ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.StopAllTimersOnSoftMode: ", exp);
            }
        }

        /// <summary>
        /// Disables one timer. AutoReset is cleared first so the timer does not repeat, then
        /// Enabled is turned off. A null timer is ignored.
        /// </summary>
        public void StopDefaultTimerOnSoftMode(System.Timers.Timer activeTimer)
        {
            try {

                if (activeTimer != null)
                {
                    activeTimer.AutoReset = false;
                    activeTimer.Enabled = false;
                }

            }catch (Exception exp)
            {
                ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.StopDefaultTimerOnSoftMode: ", exp);
            }
        }

        /// <summary>
        /// Chooses the next interval for a timer after a tick, based on whether the task did work.
        /// With records true, more data may be waiting, so the timer drops to TimerInterval_Short.
        /// With records false, the normal pace returns: TimerInterval_Middle for the main and
        /// transfer queue timers, the configured sync interval for the others. It then turns
        /// AutoReset on, which moves the timer from the one-shot setup of the Start and Refresh
        /// methods to repeating mode. A null timer throws, and the exception is logged.
        /// </summary>
        public void SetAutoInterval(bool records, ClientEnums.Service_UI_Area objectType, System.Timers.Timer backroundTimer)
        {
            try {

                int? timerInterval_ = null;

                if (records)
                {
                    // When the timer is already on the short interval, timerInterval_ stays null
                    // and Interval is left untouched.
                    if (backroundTimer.Interval != GlobalConstants.TimerInterval_Short)
                    {
                        if (objectType == ClientEnums.Service_UI_Area.MainTimer)
                        {
                            MainTimerModeDefinition = GlobalConstants.TimerInterval_Short;
                            timerInterval_ = MainTimerModeDefinition;
                        }

                        else if (objectType == ClientEnums.Service_UI_Area.Messages)
                        {
                            MessageTimerModeDefinition = GlobalConstants.TimerInterval_Short;
                            timerInterval_ = MessageTimerModeDefinition;
                        }

                        else if (objectType == ClientEnums.Service_UI_Area.Addresses)
                        {
                            AddressTimerModeDefinition = GlobalConstants.TimerInterval_Short;
                            timerInterval_ = AddressTimerModeDefinition;
                        }

                        else if (objectType == ClientEnums.Service_UI_Area.Calendar)
                        {
                            CalendarTimerModeDefinition = GlobalConstants.TimerInterval_Short;
                            timerInterval_ = CalendarTimerModeDefinition;
                        }

                        else if (objectType == ClientEnums.Service_UI_Area.DeletedObjects)
                        {
                            DeletedObjectsTimerModeDefinition = GlobalConstants.TimerInterval_Short;
                            timerInterval_ = DeletedObjectsTimerModeDefinition;
                        }

                        else if (objectType == ClientEnums.Service_UI_Area.TransferQueue)
                        {
                            TransferQueueTimerModeDefinition = GlobalConstants.TimerInterval_Short;
                            timerInterval_ = TransferQueueTimerModeDefinition;
                        }
                    }
                }
                else
                {
                    if (objectType == ClientEnums.Service_UI_Area.MainTimer)
                    {
                        MainTimerModeDefinition = GlobalConstants.TimerInterval_Middle;
                        timerInterval_ = GlobalConstants.TimerInterval_Middle;
                    }

                    else if (objectType == ClientEnums.Service_UI_Area.Messages)
                    {
                        // Example: with a configured message interval of 10 minutes, a tick that
                        // found no messages sets the timer to 600000 ms.
                        MessageTimerModeDefinition = MessageTimerIntervals;
                        timerInterval_ = MessageTimerModeDefinition;
                    }

                    else if (objectType == ClientEnums.Service_UI_Area.Addresses)
                    {
                        AddressTimerModeDefinition = AddressTimerIntervals;
                        timerInterval_ = AddressTimerModeDefinition;
                    }

                    else if (objectType == ClientEnums.Service_UI_Area.Calendar)
                    {
                        CalendarTimerModeDefinition = CalendarTimerIntervals;
                        timerInterval_ = CalendarTimerModeDefinition;
                    }

                    else if (objectType == ClientEnums.Service_UI_Area.DeletedObjects)
                    {
                        DeletedObjectsTimerModeDefinition = DeletedObjectsTimerIntervals;
                        timerInterval_ = DeletedObjectsTimerModeDefinition;
                    }

                    else if (objectType == ClientEnums.Service_UI_Area.TransferQueue)
                    {
                        // The transfer queue uses the fixed middle interval, not a configured one.
                        TransferQueueTimerModeDefinition = GlobalConstants.TimerInterval_Middle;
                        timerInterval_ = GlobalConstants.TimerInterval_Middle;
                    }
                }

                // Interval is written only when it differs. Setting Interval on a started
                // System.Timers.Timer restarts its count, and this check skips that when the value
                // is the same.
                if (timerInterval_ != null && backroundTimer.Interval != timerInterval_)
                {
                    backroundTimer.Interval = (double)timerInterval_;
                }

                // AutoReset is turned on in every case that reaches this point, including records
                // true with an unchanged short interval.
                if(backroundTimer.AutoReset == false)
                {
                    backroundTimer.AutoReset = true;
                }

            }catch (Exception exp)
            {
                ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.SetAutoInterval: ", exp);
            }
        }

        //MAIN TIMER
        public void StartMainTimer()
        {
            // Arms the combined main timer as a one-shot with the short interval, so the first
            // tick comes soon; after that tick, SetAutoInterval makes it repeat. It acts only when
            // data transfer is active and the pre-timer data is loaded. Otherwise it broadcasts
            // which of the two conditions is missing.
            try {

                if (DeviceData.ActiveDatatransfer && IsPreTimerDataLoaded)
                {
                    SetMainTimerToStop = false;

                    // && binds before ||, so this re-arms when the timer is missing, when it is in
                    // one-shot mode, or when it is on another interval and not running. Example:
                    // after an idle tick the timer repeats on TimerInterval_Middle; a call now
                    // sees Middle != Short with no run in progress and switches it back to a
                    // one-shot short tick.
                    if (MainTimerModeDefinition != GlobalConstants.TimerInterval_Short && !IsMainTimerRunning || MainTimer == null || MainTimer.AutoReset == false)
                    {
                        MainTimerModeDefinition = GlobalConstants.TimerInterval_Short;

                        if (MainTimer == null)
                        {
                            // The handler is subscribed only when the timer object is new, so
                            // repeated start calls do not attach Main_Timer twice.
                            MainTimer = RS_Timer.GetMainTimerComponent();
                            MainTimer.Elapsed += Main_Timer;
                        }

                        if (MainTimer != null)
                        {
                            // Active means armed by this service. The Refresh method reads it to
                            // decide whether the timer needs re-arming.
                            IsMainTimerActive = true;
                            MainTimer.Interval = MainTimerModeDefinition;
                            MainTimer.AutoReset = false;
                            MainTimer.Enabled = true;
                        }
                    }
                }
                else
                {
                    if (DeviceData.ActiveDatatransfer == false)
                    {
                        SendResultToBroadcastReceiver(Convert.ToInt32(ClientEnums.Service_UI_Area.TransferQueue), Convert.ToInt32(ClientEnums.ServiceAction.DatatransferInactive));
                    }
                    else if (IsPreTimerDataLoaded == false)
                    {
                        SendResultToBroadcastReceiver(Convert.ToInt32(ClientEnums.Service_UI_Area.TransferQueue), Convert.ToInt32(ClientEnums.ServiceAction.PreTimerandEvaluationDataNotLoaded));
                    }
                }

            }catch (Exception exp)
            {
                ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.StartMainTimer: ", exp);
            }
        }

        /// <summary>
        /// Restarts the main timer only when it is idle: not running, and either not marked active,
        /// missing, or in one-shot mode. It uses TimerInterval_VeryShort for the first tick. Unlike
        /// StartMainTimer, it leaves SetMainTimerToStop unchanged and sends no broadcast when the
        /// gate conditions fail.
        /// </summary>
        public void RefreshMainTimer()
        {
            try {

                if (DeviceData.ActiveDatatransfer && IsPreTimerDataLoaded && !IsMainTimerRunning && (!IsMainTimerActive || MainTimer == null || MainTimer.AutoReset == false))
                {
                    MainTimerModeDefinition = GlobalConstants.TimerInterval_VeryShort;

                    if (MainTimer == null)
                    {
                        MainTimer = RS_Timer.GetMainTimerComponent();
                        MainTimer.Elapsed += Main_Timer;
                    }

                    if (MainTimer != null)
                    {
                        IsMainTimerActive = true;
                        MainTimer.Interval = MainTimerModeDefinition;
                        MainTimer.AutoReset = false;
                        MainTimer.Enabled = true;
                    }
                }

            }catch (Exception exp)
            {
                ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.RefreshMainTimer: ", exp);
            }
        }

        /// <summary>
        /// Completes a soft stop requested through SetMainTimerToStop. Both the static MainTimer
        /// and the timer that raised the tick are disabled, and the active and running flags are
        /// cleared. Without a pending stop request, or without a timer, nothing happens.
        /// </summary>
        public void StopMainTimerOnSoftMode(System.Timers.Timer thisMainTimer_)
        {
            try {

                if (SetMainTimerToStop && MainTimer != null)
                {
                    MainTimer.AutoReset = false;
                    MainTimer.Enabled = false;
                    if (thisMainTimer_ != null)
                    {
                        StopDefaultTimerOnSoftMode(thisMainTimer_);
                    }

                    IsMainTimerActive = false;
                    IsMainTimerRunning = false;

                    // The disable note goes into the message info log buffer, which is replaced
                    // when AddToInfoLogs returns true.
                    if (BaseSystemData.InformationLayer.AddToInfoLogs(MsgDataLayer.MessageInfoLogs, "Main Timer No. " + MainTimerCount.ToString() + " disabled" + Environment.NewLine, true))
                    {
                        MsgDataLayer.MessageInfoLogs = new List<Data.DataObjects.DeviceSystem.InfoLogs>();
                    }
                }

            }catch (Exception exp)
            {
                ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.StopMainTimerOnSoftMode: ", exp);
            }
        }
        
        /// <summary>
        /// Elapsed handler of the combined main timer. Each queued run checks the message, address,
        /// calendar, transfer queue and deleted objects tasks in that order, runs those that are
        /// due, and then sets the next interval.
        /// </summary>
        public void Main_Timer(object sender, EventArgs e)
        {
            // Re-entrancy guard. The flag is set on the timer thread before the work is queued and
            // cleared in the finally of the queued work, so a tick that arrives while a run is
            // still in progress returns at once.
            if (IsMainTimerRunning) { return; }

            IsMainTimerRunning = true;

            try {

                // The work runs on a thread-pool thread, and the Elapsed handler returns right
                // after queuing it.
                ThreadPool.QueueUserWorkItem(new WaitCallback(System5Service_MainTimer =>
                {
                    try
                    {
                        // The timer that raised the event. It is passed on to the soft stop and to
                        // SetAutoInterval, so the interval is changed on that instance.
                        System.Timers.Timer cm = (System.Timers.Timer)sender;

                        // The counter is captured before the run, so the start and finish log
                        // lines carry the same number even though the finally block increments it.
                        string cmLog = MainTimerCount.ToString();

                        if (SetMainTimerToStop)
                        {
                            StopMainTimerOnSoftMode(cm);
                        }
                        else {

                            string infoMessageTrue = "Main Timer No. " + cmLog + " started" + Environment.NewLine;

                            if (BaseSystemData.InformationLayer.AddToInfoLogs(System5ServiceInfoLogs, infoMessageTrue, true))
                            {
                                MsgDataLayer.MessageInfoLogs = new List<Data.DataObjects.DeviceSystem.InfoLogs>();
                            }

                            bool taskResult = false;

                            // Messages run when the previous run found work (repeat flag) or when
                            // DataUtil.IsOrderedDateTime accepts the last message run, now and the
                            // message interval. Addresses and calendar below use the same pattern.
                            if (RepeatMainTimerMessages || DataUtil.IsOrderedDateTime(LastMessageTimerRun, DateTime.Now, MessageTimerIntervals))
                            {
                                if (Task_Messages())
                                {
                                    taskResult = true;
                                    // Work was found, so the next main tick runs messages again
                                    // regardless of the interval.
                                    RepeatMainTimerMessages = true;
                                }
                                else
                                {
                                    RepeatMainTimerMessages = false;
                                }

                                // Message info logs are saved after the task. On success, the
                                // buffer is replaced with an empty list.
                                if (BaseSystemData.InformationLayer.SaveInfoLogs(MsgDataLayer.MessageInfoLogs))
                                {
                                    MsgDataLayer.MessageInfoLogs = new List<Data.DataObjects.DeviceSystem.InfoLogs>();
                                }
                            }

                            if (RepeatMainTimerAddresses || DataUtil.IsOrderedDateTime(LastAddressTimerRun, DateTime.Now, AddressTimerIntervals))
                            {
                                if (Task_Addresses())
                                {
                                    taskResult = true;
                                    RepeatMainTimerAddresses = true;
                                }
                                else
                                {
                                    RepeatMainTimerAddresses = false;
                                }

                                if (BaseSystemData.InformationLayer.SaveInfoLogs(AddrDataLayer.AddressInfoLogs))
                                {
                                    AddrDataLayer.AddressInfoLogs = new List<Data.DataObjects.DeviceSystem.InfoLogs>();
                                }
                            }

                            if (RepeatMainTimerCalendar || DataUtil.IsOrderedDateTime(LastCalendarTimerRun, DateTime.Now, CalendarTimerIntervals))
                            {
                                if (Task_Calendar())
                                {
                                    taskResult = true;
                                    RepeatMainTimerCalendar = true;
                                }
                                else
                                {
                                    RepeatMainTimerCalendar = false;
                                }

                                if (BaseSystemData.InformationLayer.SaveInfoLogs(CalDataLayer.CalendarInfoLogs))
                                {
                                    CalDataLayer.CalendarInfoLogs = new List<Data.DataObjects.DeviceSystem.InfoLogs>();
                                }
                            }

                            // The transfer queue is due on the fixed TimerInterval_Middle spacing,
                            // not on a configured interval, and it has no repeat flag.
                            if (DataUtil.IsOrderedDateTime(LastTransferQueueTimerRun, DateTime.Now, GlobalConstants.TimerInterval_Middle))
                            {
                                if (Task_TransferQueueAndSystem())
                                {
                                    taskResult = true;
                                }

                                if (BaseSystemData.InformationLayer.SaveInfoLogs(TransqDataLayer.TransferQueueInfoLogs))
                                {
                                    TransqDataLayer.TransferQueueInfoLogs = new List<Data.DataObjects.DeviceSystem.InfoLogs>();
                                }
                            }

                            // Deleted objects run on their configured hour-based spacing, and
                            // their result does not affect taskResult.
                            if (DataUtil.IsOrderedDateTime(LastDeletedObjectsTimerRun, DateTime.Now, DeletedObjectsTimerIntervals))
                            {
                                Task_DeleteObjects();
                            }

                            // If any task found work, the main timer goes to TimerInterval_Short;
                            // otherwise it goes to TimerInterval_Middle.
                            SetAutoInterval(taskResult, ClientEnums.Service_UI_Area.MainTimer, cm);

                            string infoMessageFalse = "Main Timer No. " + cmLog + " finished" + Environment.NewLine;

                            if (BaseSystemData.InformationLayer.AddToInfoLogs(System5ServiceInfoLogs, infoMessageFalse, true))
                            {
                                MsgDataLayer.MessageInfoLogs = new List<Data.DataObjects.DeviceSystem.InfoLogs>();
                            }
                        }

                    }
                    catch (Exception exp)
                    {
                        ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.Message_Timer (ThreadPool): ", exp);
                    }
                    finally
                    {
                        // Runs whether the work succeeded or threw: the counter advances, the
                        // guard is released and the run time is stamped.
                        MainTimerCount += 1;
                        IsMainTimerRunning = false;
                        LastMainTimerRun = DateTime.Now;
                    }
                }));

            }
            catch (Exception exp) {

                // Queuing itself failed, so no finally block will clear the guard. It is cleared
                // here so the next tick can try again.
                IsMainTimerRunning = false;

                ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.Message_Timer: ", exp);
            }
        }


        //MESSAGES TIMER
        public void StartMessageTimer(bool receiveToastNotificationToUI)
        {
            // Arms the message timer like StartMainTimer, and also stores
            // receiveToastNotificationToUI on the message layer. Task_Messages later uses that
            // flag to send one SetNoTransfers broadcast once the server backlog is drained. The
            // missing-condition broadcasts are sent only while the message fragment is in front.
            try {
                if (DeviceData.ActiveDatatransfer && IsPreTimerDataLoaded)
                {
                    SetMessageTimerToStop = false;

                    MsgDataLayer.RegisterNotificationForUI = receiveToastNotificationToUI;

                    // Same re-arm test as in StartMainTimer. A running timer that already repeats
                    // on the short interval is left alone.
                    if (MessageTimerModeDefinition != GlobalConstants.TimerInterval_Short && !IsMessageTimerRunning || MessageTimer == null || MessageTimer.AutoReset == false)
                    {
                        //Var to stop repeating
                        MessageTimerModeDefinition = GlobalConstants.TimerInterval_Short;

                        if (MessageTimer == null)
                        {
                            MessageTimer = RS_Timer.GetMainTimerComponent();
                            MessageTimer.Elapsed += Message_Timer;
                        }

                        if (MessageTimer != null)
                        {
                            IsMessageTimerActive = true;
                            MessageTimer.Interval = MessageTimerModeDefinition;
                            MessageTimer.AutoReset = false;
                            MessageTimer.Enabled = true;
                        }
                    }
                }
                else
                {
                    if (DeviceData.ActiveDatatransfer == false && Foreground_UI_Area == ClientEnums.UI_Area.MessageFragment)
                    {
                        SendResultToBroadcastReceiver(Convert.ToInt32(ClientEnums.Service_UI_Area.TransferQueue), Convert.ToInt32(ClientEnums.ServiceAction.DatatransferInactive));
                    }
                    else if (IsPreTimerDataLoaded == false && Foreground_UI_Area == ClientEnums.UI_Area.MessageFragment)
                    {
                        SendResultToBroadcastReceiver(Convert.ToInt32(ClientEnums.Service_UI_Area.TransferQueue), Convert.ToInt32(ClientEnums.ServiceAction.PreTimerandEvaluationDataNotLoaded));
                    }
                }

            }catch (Exception exp)
            {
                ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.StartMessageTimer: ", exp);
            }
        }

        /// <summary>
        /// Re-arms an idle message timer with TimerInterval_VeryShort. A running timer, or an
        /// active one that already repeats, is left alone. The stop flag and the UI notification
        /// flag are not changed.
        /// </summary>
        public void RefreshMessageTimer()
        {
            try {
                if (DeviceData.ActiveDatatransfer && IsPreTimerDataLoaded && !IsMessageTimerRunning && (!IsMessageTimerActive || MessageTimer == null || MessageTimer.AutoReset == false))
                {
                    //Var to stop repeating
                    MessageTimerModeDefinition = GlobalConstants.TimerInterval_VeryShort;

                    if (MessageTimer == null)
                    {
                        MessageTimer = RS_Timer.GetMainTimerComponent();
                        MessageTimer.Elapsed += Message_Timer;
                    }

                    if (MessageTimer != null)
                    {
                        IsMessageTimerActive = true;
                        MessageTimer.Interval = MessageTimerModeDefinition;
                        MessageTimer.AutoReset = false;
                        MessageTimer.Enabled = true;
                    }
                
                }
            }
            catch (Exception exp) {
             
                ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.RefreshMessageTimer: ", exp);
            }
        }

        /// <summary>
        /// Message counterpart of StopMainTimerOnSoftMode. It acts only when a stop was requested
        /// and the timer exists.
        /// </summary>
        public void StopMessageTimerOnSoftMode(System.Timers.Timer thisMessageTimer_)
        {
            try {

                if (SetMessageTimerToStop && MessageTimer != null)
                {
                    MessageTimer.AutoReset = false;
                    MessageTimer.Enabled = false;
                    if(thisMessageTimer_ != null)
                    {
                        StopDefaultTimerOnSoftMode(thisMessageTimer_);
                    }

                    IsMessageTimerActive = false;
                    IsMessageTimerRunning = false;

                    if (BaseSystemData.InformationLayer.AddToInfoLogs(MsgDataLayer.MessageInfoLogs, "Message Timer No. " + MessageTimerCount.ToString() + " disabled" + Environment.NewLine, true))
                    {
                        MsgDataLayer.MessageInfoLogs = new List<Data.DataObjects.DeviceSystem.InfoLogs>();
                    }
                }

            }catch (Exception exp)
            {
                ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.StopMessageTimerOnSoftMode: ", exp);
            }
        }

        /// <summary>
        /// Same guard and queuing scheme as Main_Timer. The run time is not stamped here because
        /// Task_Messages stamps LastMessageTimerRun itself.
        /// </summary>
        public void Message_Timer(object sender, EventArgs e)
        {
            if (IsMessageTimerRunning) { return; }

            IsMessageTimerRunning = true;

            try {

                ThreadPool.QueueUserWorkItem(new WaitCallback(System5Service_MessageTimer =>
                {
                    try
                    {
                        System.Timers.Timer cm = (System.Timers.Timer)sender;

                        string cmLog = MessageTimerCount.ToString();

                        if (SetMessageTimerToStop)
                        {
                            StopMessageTimerOnSoftMode(cm);
                        }else {

                            BaseSystemData.InformationLayer.AddToInfoLogs(MsgDataLayer.MessageInfoLogs, "Message Timer No. " + cmLog + " started" + Environment.NewLine, false);

                            bool taskResult = Task_Messages();

                            // The task result decides whether the next message tick comes after
                            // TimerInterval_Short or after the configured message interval.
                            SetAutoInterval(taskResult, ClientEnums.Service_UI_Area.Messages, cm);

                            if (BaseSystemData.InformationLayer.AddToInfoLogs(MsgDataLayer.MessageInfoLogs, "Message Timer No. " + cmLog + " finished" + Environment.NewLine, true))
                            {
                                MsgDataLayer.MessageInfoLogs = new List<Data.DataObjects.DeviceSystem.InfoLogs>();
                            }
                        }

                    }
                    catch (Exception exp)
                    {
                        //No message or exception necessary to user
                        string errorResult = "Error in SELDANOR.MobileApps.Services.Backround.System5Service.Message_Timer (ThreadPool): " + exp.Message + Environment.NewLine + exp.StackTrace;

                        BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorResult, true);
                    }
                    finally
                    {
                        MessageTimerCount += 1;
                        IsMessageTimerRunning = false;
                    }
                }));

            }
            catch (Exception exp) {

                IsMessageTimerRunning = false;

                ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.Message_Timer: ", exp);
            }
        }

        /// <summary>
        /// Runs one message sync in three stages, each with its own catch so that a failure in one
        /// does not skip the others. First it loads local messages when none are in memory, then it
        /// fetches and confirms new messages from the server, then it applies read-state updates
        /// from the server. It returns true when new messages came in or the read-update batch was
        /// full, and SetAutoInterval turns that into a short next interval.
        /// </summary>
        public bool Task_Messages()
        {
            bool resultTaskMSG = false;
            try {
                bool resultWCF_MSG_New = false;
                bool resultWCF_ReadUpdate_MSG = false;
                int entriesReceived = 0;
                int read_update_constant_value = 0;

                try {

                    // The local load happens only when the in-memory list is null or empty, so it
                    // normally runs once after startup.
                    if (MsgDataLayer.AllMessages == null || MsgDataLayer.AllMessages.Count == 0)
                    {
                        bool resultLMSG = MsgDataLayer.GetMessagesFromLocalStorage();
                        // The log records the in-memory count after the load attempt, 0 when the
                        // list is null.
                        BaseSystemData.InformationLayer.AddToInfoLogs(MsgDataLayer.MessageInfoLogs, "Loaded messages from local DB: " + ((MsgDataLayer.AllMessages != null) ? MsgDataLayer.AllMessages.Count.ToString() : "0") + Environment.NewLine, false);

                        if (resultLMSG)
                        {
                            if (Foreground_UI_Area == ClientEnums.UI_Area.MessageFragment)
                            {
                                try
                                {
                                    List<Guid> loadedMessageIds = new List<Guid>();

                                    foreach (var loadedMessage in MsgDataLayer.AllMessages)
                                    {
                                        loadedMessageIds.Add(loadedMessage.ID);
                                    }

                                    string serializedLoadedMessageIds = JsonConvert.SerializeObject(loadedMessageIds);
                                    //Serialized Object only, no bool
                                    SendResultToBroadcastReceiver(Convert.ToInt32(ClientEnums.Service_UI_Area.Messages), Convert.ToInt32(ClientEnums.ServiceAction.Task_LMSG_TRUE), serializedLoadedMessageIds, false);
                                }
                                catch
                                {

                                }
                            }

                            MsgDataLayer.DataActionDefinition = Convert.ToInt32(ClientEnums.ServiceAction.DisplayAll);
                        }
                        else
                        {
                            if (Foreground_UI_Area == ClientEnums.UI_Area.MessageFragment)
                            {
                                try
                                {
                                    //Only Actions, no objects, bool(false) when from service with bool is called(true) with object(s)
                                    SendResultToBroadcastReceiver(Convert.ToInt32(ClientEnums.Service_UI_Area.Messages), Convert.ToInt32(ClientEnums.ServiceAction.Task_LMSG_FALSE), null, false);
                                }
                                catch
                                {

                                }
                            }

                            MsgDataLayer.DataActionDefinition = Convert.ToInt32(ClientEnums.ServiceAction.Task_LMSG_FALSE);
                        }
                    }

                }
                catch (Exception exp) {

                    ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.Timer_Main_Messages (Local messages): ", exp);
                }

                try {

                    //Get new messages
                    resultWCF_MSG_New = MsgDataLayer.GetMessagesFromWcf(GetDeviceID(), GlobalConstants.MaxMessages);
                    // GetMessagesFromWcf asks for at most MaxMessages and, on success, leaves the
                    // batch in NewMessagesFromWCF. A copy is taken, so the list walked below is
                    // independent of that buffer.
                    if (resultWCF_MSG_New)
                    {
                        List<SELDANOR.MobileData.DataObjects.Comm.Message> newMessages = new List<SELDANOR.MobileData.DataObjects.Comm.Message>(MsgDataLayer.NewMessagesFromWCF);
                        // entriesReceived is compared with MaxMessages at the end to decide
                        // whether the backlog is drained.
                        entriesReceived = newMessages.Count;
                        string received = entriesReceived.ToString();
                        //Info log created
                        BaseSystemData.InformationLayer.AddToInfoLogs(MsgDataLayer.MessageInfoLogs, received + " messages are received from Server: " + Environment.NewLine, false);

                        try {

                            if (Foreground_UI_Area == ClientEnums.UI_Area.MessageFragment)
                            {
                                // The layer records the action before the UI is told, and the
                                // broadcast carries only the IDs of the new messages as JSON.
                                MsgDataLayer.DataActionDefinition = Convert.ToInt32(ClientEnums.ServiceAction.Task_WCF_MSG_New_TRUE);

                                List<Guid> actualReceivedMessages = new List<Guid>();

                                foreach (var rdm in newMessages)
                                {
                                    actualReceivedMessages.Add(rdm.ID);
                                }

                                string serializedActualReceivedMessages = JsonConvert.SerializeObject(actualReceivedMessages);
                                //Serialized Object only, no bool
                                SendResultToBroadcastReceiver(Convert.ToInt32(ClientEnums.Service_UI_Area.Messages), Convert.ToInt32(ClientEnums.ServiceAction.Task_WCF_MSG_New_TRUE), serializedActualReceivedMessages, false);

                                BaseSystemData.InformationLayer.AddToInfoLogs(MsgDataLayer.MessageInfoLogs, received + " received messages are displayed on the message module/view", false);
                            }

                        }
                        catch (Exception exp){
                            ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.Timer_Main_Messages (Update Activity/Fragment (UI)): ", exp);
                        }

                        // Shows Android notifications for the batch. The result only decides which
                        // log line is written.
                        if (MsgDataLayer.SetMessagesNotifications(false, null))
                        {
                            BaseSystemData.InformationLayer.AddToInfoLogs(MsgDataLayer.MessageInfoLogs, received + " received messages are displayed on the Android Dashboard", false);
                        }
                        else
                        {
                            BaseSystemData.InformationLayer.AddToInfoLogs(MsgDataLayer.MessageInfoLogs, received + " received messages are not displayed on the Android Dashboard.", false);
                        }

                        // Each message is saved on its own. Only messages that were saved go into
                        // savedMessages for the server confirmation; unsaved ones are logged but
                        // not confirmed.
                        string resultSaveRec = string.Empty;
                        List<SELDANOR.MobileData.DataObjects.Comm.Message> savedMessages = new List<SELDANOR.MobileData.DataObjects.Comm.Message>();
                        foreach (var rm in newMessages)
                        {
                            //Save Messages
                            if (MsgDataLayer.SaveRecordWithChildren(rm, true)){
                                savedMessages.Add(rm);
                                resultSaveRec = resultSaveRec + "Doc-No: " + rm.ReferencenNo.ToString() + " saved" + Environment.NewLine;
                            }
                            else {
                                resultSaveRec = resultSaveRec + "Doc-No: " + rm.ReferencenNo.ToString() + " not saved" + Environment.NewLine;
                            }
                        }

                        if (!string.IsNullOrEmpty(resultSaveRec))
                        {
                            BaseSystemData.InformationLayer.AddToInfoLogs(MsgDataLayer.MessageInfoLogs, resultSaveRec, false);
                        }

                        // The confirmation is skipped when nothing was saved, and the
                        // not-confirmed line is logged in that case.
                        string deviceId_ = GetDeviceID();

                        //Send MessageConfirmation
                        if (savedMessages.Count > 0 && MsgDataLayer.SendStateOfReceivedMessages(deviceId_, savedMessages))
                        {
                            BaseSystemData.InformationLayer.AddToInfoLogs(MsgDataLayer.MessageInfoLogs, received + " received messages are confirmed (Server)", false);
                        }
                        else
                        {
                            BaseSystemData.InformationLayer.AddToInfoLogs(MsgDataLayer.MessageInfoLogs, received + " received messages are not confirmed (Server). Please check the error logs.", false);
                        }

                        // The WCF buffer is emptied only on this success path, after saving and
                        // confirming.
                        MsgDataLayer.NewMessagesFromWCF = new List<SELDANOR.MobileData.DataObjects.Comm.Message>();
                    }

                }
                catch (Exception exp)
                {

                    ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.Timer_Main_Messages (Messages from Webserver): ", exp);
                }

                try {

                    //Update read ok messages
                    if (DeviceData != null)
                    {
                        // Read updates are fetched only when device data resolves. The log text
                        // collects one line per updated message and is written after saving.
                        string logReadUpdate = string.Empty;
                        MessageReadUpdate[] readUpdatedMessages = null;

                        //Receive read update array
                        try {
                            // A failing read-update call is written to the info log, with the
                            // no-connection or Doze mode text, rather than to the error log. The
                            // stage then continues with no updates.
                            readUpdatedMessages = WebService.WcfService.MessageReadUpdate(DeviceData.DeviceID, GlobalConstants.MaxMessages);
                        }
                        catch (Exception exp) {

                            try {

                                string infoMessage = "Message read update: connection to the server is not available or the android device is on Doze (standby) mode: " + Environment.NewLine + exp.StackTrace;

                                BaseSystemData.InformationLayer.AddToInfoLogs(MsgDataLayer.MessageInfoLogs, infoMessage, false);
                            }
                            catch{ }
                        }
                        
                        if (readUpdatedMessages != null && readUpdatedMessages.Length > 0)
                        {
                            // A full batch, with as many entries as MaxMessages, means more
                            // updates may be waiting. Example with a limit of 50: 50 updates
                            // returned sets the flag, 49 does not.
                            resultWCF_ReadUpdate_MSG = readUpdatedMessages.Length >= GlobalConstants.MaxMessages;
                            read_update_constant_value = readUpdatedMessages.Length;
                            
                            logReadUpdate = logReadUpdate + "Messages with State read update: " + read_update_constant_value.ToString() + Environment.NewLine;

                            List<SELDANOR.MobileData.DataObjects.Comm.Message> readUpdatedMessageObjects = new List<SELDANOR.MobileData.DataObjects.Comm.Message>();
                            List<MessageReadUpdate> readUpdatedMessages_ = new List<MessageReadUpdate>(readUpdatedMessages);

                            foreach (var upm in readUpdatedMessages_)
                            {
                                // Updates for message IDs that are not in local data are skipped.
                                // Messages that are found get the server's SYS_SYNC value and are
                                // marked read.
                                SELDANOR.MobileData.DataObjects.Comm.Message msgObj_ = MsgDataLayer.GetMessageByID(upm.MessageID);

                                if (msgObj_ != null)
                                {
                                    msgObj_.SYS_SYNC = upm.SysSync;
                                    msgObj_.Read = true;
                                    readUpdatedMessageObjects.Add(msgObj_);
                                    logReadUpdate = logReadUpdate + "Read update Doc-No: " + msgObj_.ReferencenNo.ToString() + Environment.NewLine;
                                }
                            }

                            if (readUpdatedMessageObjects != null && readUpdatedMessageObjects.Count > 0)
                            {
                                try {

                                    if (Foreground_UI_Area == ClientEnums.UI_Area.MessageFragment)
                                    {
                                        // The UI is told which IDs changed before the changes are
                                        // saved, and only while the message fragment is in front.
                                        MsgDataLayer.DataActionDefinition = Convert.ToInt32(ClientEnums.ServiceAction.Task_WCF_ReadUpdate_MSG_TRUE);

                                        List<Guid> changedMessages = new List<Guid>();

                                        foreach (var rdm in readUpdatedMessageObjects)
                                        {
                                            changedMessages.Add(rdm.ID);
                                        }

                                        string serializedChangedMessages = JsonConvert.SerializeObject(changedMessages);
                                        //Serialized Object only, no bool
                                        SendResultToBroadcastReceiver(Convert.ToInt32(ClientEnums.Service_UI_Area.Messages), Convert.ToInt32(ClientEnums.ServiceAction.Task_WCF_ReadUpdate_MSG_TRUE), serializedChangedMessages, false);
                                    }

                                }
                                catch (Exception exp){
                                    ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.Timer_Main_Messages(Update Activity / Fragment(UI)): ", exp);
                                }

                                // All changed messages are saved in one call.
                                MsgDataLayer.SaveRecordsWithChildren(readUpdatedMessageObjects);

                                BaseSystemData.InformationLayer.AddToInfoLogs(MsgDataLayer.MessageInfoLogs, logReadUpdate, false);
                            }
                        }
                    }

                }
                catch (Exception exp)
                {

                    ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.Timer_Main_Messages (Read update): ", exp);
                }
                
                // Work means that new messages were received or that a read-update batch was full.
                // A partial read-update batch alone does not count.
                resultTaskMSG = resultWCF_MSG_New || resultWCF_ReadUpdate_MSG;
                if (Foreground_UI_Area == ClientEnums.UI_Area.MessageFragment && MsgDataLayer.RegisterNotificationForUI)
                {
                    // && binds before ||. A stage counts as drained when the task found no work,
                    // or when its count stayed below MaxMessages. Example with a limit of 50: 50
                    // new messages keeps the flag set for another run, while 12 new messages and 0
                    // read updates pass both checks.
                    bool newMessagesDrained = (resultTaskMSG && entriesReceived < GlobalConstants.MaxMessages || !resultTaskMSG);
                    bool readUpdatesDrained = (resultTaskMSG && read_update_constant_value < GlobalConstants.MaxMessages || !resultTaskMSG);

                    if (newMessagesDrained && readUpdatesDrained)
                    {
                        // The flag is cleared before broadcasting, so SetNoTransfers with a toast
                        // is sent once for each StartMessageTimer call that set it.
                        MsgDataLayer.RegisterNotificationForUI = false;

                        SendResultToBroadcastReceiver(Convert.ToInt32(ClientEnums.Service_UI_Area.Messages), Convert.ToInt32(ClientEnums.ServiceAction.SetNoTransfers), null, true);
                    }
                }
            }
            catch (Exception exp) {

                ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.Timer_Main_Messages: ", exp);
            }
            finally
            {
                 // Stamped in finally, so even a failed run updates the time that Main_Timer uses
                 // for its due check.
                 LastMessageTimerRun = DateTime.Now;
            }

            return resultTaskMSG;
        }


        //ADDRESS TIMER
        public void StartAddressTimer(bool receiveToastNotificationToUI)
        {
            // Arms the address timer as a one-shot with TimerInterval_VeryShort and stores the
            // toast flag on the address layer. The re-arm test compares the current interval with
            // TimerInterval_Short, as the other Start methods do. When the gate fails, the notice
            // is broadcast only while the message fragment is in front.
            try {

                if (DeviceData.ActiveDatatransfer && IsPreTimerDataLoaded)
                {
                    SetAddressTimerToStop = false;

                    AddrDataLayer.RegisterNotificationForUI = receiveToastNotificationToUI;

                    if (AddressTimerModeDefinition != GlobalConstants.TimerInterval_Short && !IsAddressTimerRunning || AddressTimer == null || AddressTimer.AutoReset == false)
                    {
                        //Var to stop repeating
                        AddressTimerModeDefinition = GlobalConstants.TimerInterval_VeryShort;

                        if (AddressTimer == null)
                        {
                            AddressTimer = RS_Timer.GetMainTimerComponent();
                            AddressTimer.Elapsed += Address_Timer;
                        }

                        if (AddressTimer != null)
                        {
                            IsAddressTimerActive = true;
                            AddressTimer.Interval = AddressTimerModeDefinition;
                            AddressTimer.AutoReset = false;
                            AddressTimer.Enabled = true;
                        }
                    }
                }
                else
                {
                    if (DeviceData.ActiveDatatransfer == false && Foreground_UI_Area == ClientEnums.UI_Area.MessageFragment)
                    {
                        SendResultToBroadcastReceiver(Convert.ToInt32(ClientEnums.Service_UI_Area.TransferQueue), Convert.ToInt32(ClientEnums.ServiceAction.DatatransferInactive));
                    }
                    else if (IsPreTimerDataLoaded == false && Foreground_UI_Area == ClientEnums.UI_Area.MessageFragment)
                    {
                        SendResultToBroadcastReceiver(Convert.ToInt32(ClientEnums.Service_UI_Area.TransferQueue), Convert.ToInt32(ClientEnums.ServiceAction.PreTimerandEvaluationDataNotLoaded));
                    }
                }

            }
            catch (Exception exp)
            {
                //No message necessary to user
                string errMsg = "Error in SELDANOR.MobileApps.Services.Backround.System5Service.StartAddressTimer: " + exp.Message + Environment.NewLine + exp.StackTrace;

                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
            }
        }

        /// <summary>
        /// Unlike RefreshMainTimer and RefreshMessageTimer, this clears a pending soft stop before
        /// checking whether the timer is idle. It then re-arms with TimerInterval_VeryShort.
        /// </summary>
        public void RefreshAddressTimer()
        {
            try {

                if (DeviceData.ActiveDatatransfer && IsPreTimerDataLoaded)
                {
                    SetAddressTimerToStop = false;

                    if (!IsAddressTimerRunning && (!IsAddressTimerActive || AddressTimer == null || AddressTimer.AutoReset == false))
                    {
                        //Var to stop repeating
                        AddressTimerModeDefinition = GlobalConstants.TimerInterval_VeryShort;

                        if (AddressTimer == null)
                        {
                            AddressTimer = RS_Timer.GetMainTimerComponent();
                            AddressTimer.Elapsed += Address_Timer;
                        }

                        if (AddressTimer != null)
                        {
                            IsAddressTimerActive = true;
                            AddressTimer.Interval = AddressTimerModeDefinition;
                            AddressTimer.AutoReset = false;
                            AddressTimer.Enabled = true;
                        }
                    }
                }

            }
            catch (Exception exp)
            {
                //No message necessary to user
                string errMsg = "Error in SELDANOR.MobileApps.Services.Backround.System5Service.RefreshAddressTimer: " + exp.Message + Environment.NewLine + exp.StackTrace;

                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
            }
        }

        /// <summary>
        /// Address counterpart of StopMainTimerOnSoftMode. Its log line goes into the address info
        /// buffer.
        /// </summary>
        public void StopAddressTimerOnSoftMode(System.Timers.Timer thisAddressTimer_)
        {
            try {

                if (SetAddressTimerToStop && AddressTimer != null)
                {
                    AddressTimer.AutoReset = false;
                    AddressTimer.Enabled = false;
                    if (thisAddressTimer_ != null)
                    {
                        StopDefaultTimerOnSoftMode(thisAddressTimer_);
                    }

                    IsAddressTimerActive = false;
                    IsAddressTimerRunning = false;

                    if (BaseSystemData.InformationLayer.AddToInfoLogs(AddrDataLayer.AddressInfoLogs, "Address Timer No. " + AddressTimerCount.ToString() + " disabled" + Environment.NewLine, true))
                    {
                        AddrDataLayer.AddressInfoLogs = new List<Data.DataObjects.DeviceSystem.InfoLogs>();
                    }
                }

            }
            catch (Exception exp)
            {
                //No message necessary to user
                string errMsg = "Error in SELDANOR.MobileApps.Services.Backround.System5Service.StopAddressTimerOnSoftMode: " + exp.Message + Environment.NewLine + exp.StackTrace;

                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
            }
        }

        /// <summary>
        /// Same guard and queuing scheme as Main_Timer. Task_Addresses stamps LastAddressTimerRun
        /// itself.
        /// </summary>
        public void Address_Timer(object sender, EventArgs e)
        {
            if (IsAddressTimerRunning) { return; }

            IsAddressTimerRunning = true;

            try {

                ThreadPool.QueueUserWorkItem(new WaitCallback(System5Service_AddressTimer =>
                {
                    try
                    {
                        System.Timers.Timer cm = (System.Timers.Timer)sender;

                        string cmLog = AddressTimerCount.ToString();

                        if (SetAddressTimerToStop)
                        {
                            StopAddressTimerOnSoftMode(cm);
                        }
                        else {

                            BaseSystemData.InformationLayer.AddToInfoLogs(AddrDataLayer.AddressInfoLogs, "Address Timer No. " + cmLog + " started" + Environment.NewLine, false);

                            bool taskResult = Task_Addresses();

                            // Work found leads to the short interval; otherwise the address timer
                            // returns to its hour-based interval.
                            SetAutoInterval(taskResult, ClientEnums.Service_UI_Area.Addresses, cm);

                            if (BaseSystemData.InformationLayer.AddToInfoLogs(AddrDataLayer.AddressInfoLogs, "Address Timer No. " + cmLog + " finished" + Environment.NewLine, true))
                            {
                                AddrDataLayer.AddressInfoLogs = new List<Data.DataObjects.DeviceSystem.InfoLogs>();
                            }
                        }
                    }
                    catch (Exception exp)
                    {
                        //No message or exception necessary to user
                        string errorResult = "Error in SELDANOR.MobileApps.Services.Backround.System5Service.Address_Timer (ThreadPool): " + exp.Message + Environment.NewLine + exp.StackTrace;

                        BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorResult, true);
                    }
                    finally
                    {
                        AddressTimerCount += 1;
                        IsAddressTimerRunning = false;
                    }
                }));

            }
            catch (Exception exp) {

                IsAddressTimerRunning = false;

                //No message or exception necessary to user
                string errorResult = "Error in SELDANOR.MobileApps.Services.Backround.System5Service.Address_Timer: " + exp.Message + Environment.NewLine + exp.StackTrace;

                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorResult, true);
            }
        }

        /// <summary>
        /// Runs one address sync. It loads local addresses when none are in memory, fills missing
        /// communication entries once, then fetches changed addresses from the server, saves them
        /// and confirms them. It returns true when the local load happened in this run or the
        /// server returned a batch.
        /// </summary>
        public bool Task_Addresses()
        {
            bool resultTaskAD = false;
            try {

                bool resultLAD = false;
                bool resultWCF_Ad = false;

                if (AddrDataLayer.AllAdressess == null || AddrDataLayer.AllAdressess.Count == 0)
                {
                    resultLAD = AddrDataLayer.GetAddressesFromLocalStorage();
                    if (resultLAD)
                    {
                        if (Foreground_UI_Area == ClientEnums.UI_Area.AddressFragment)
                        {
                            SendResultToBroadcastReceiver(Convert.ToInt32(ClientEnums.Service_UI_Area.Addresses), Convert.ToInt32(ClientEnums.ServiceAction.Task_LAD_TRUE), null, false);
                        }

                        AddrDataLayer.DataActionDefinition = Convert.ToInt32(ClientEnums.ServiceAction.DisplayAll);
                    }
                    else {

                        if (Foreground_UI_Area == ClientEnums.UI_Area.AddressFragment)
                        {
                            SendResultToBroadcastReceiver(Convert.ToInt32(ClientEnums.Service_UI_Area.Addresses), Convert.ToInt32(ClientEnums.ServiceAction.Task_LAD_FALSE), null, false);
                        }

                        AddrDataLayer.DataActionDefinition = Convert.ToInt32(ClientEnums.ServiceAction.Task_LAD_FALSE);
                    }
                }

                // Child completion runs on each call until HasAllAddressesChildObjects is set.
                // Addresses without Comms get theirs from storage by ID, and the filled copy then
                // replaces AllAdressess. With a null or empty list the flag stays false and the
                // check repeats on the next run.
                if (!AddrDataLayer.HasAllAddressesChildObjects)
                {
                    List<SELDANOR.MobileData.DataObjects.Client.Address> resaveCurrent = AddrDataLayer.AllAdressess;
                    if (resaveCurrent != null && resaveCurrent.Count > 0)
                    {
                        // The copy is shallow: the address objects are the same and only the list
                        // is new, so Comms are set on the shared objects.
                        List<SELDANOR.MobileData.DataObjects.Client.Address> workList = new List<SELDANOR.MobileData.DataObjects.Client.Address>(resaveCurrent);
                        foreach (var list in workList)
                        {
                            if (list.Comms == null || list.Comms.Count == 0)
                            {
                                list.Comms = AddrDataLayer.GetCommNumberListFromAddressById(list.ID);
                            }
                        }
                        AddrDataLayer.AllAdressess = workList;
                        AddrDataLayer.HasAllAddressesChildObjects = true;
                    }
                }

                int entriesReceived = 0;
                // AddressUpdate asks for at most MaxAddresses. On success, the batch is in
                // NewAdressesFromWCF.
                resultWCF_Ad = AddrDataLayer.AddressUpdate(GetDeviceID(), GlobalConstants.MaxAddresses);
                if (resultWCF_Ad)
                {
                    List<SELDANOR.MobileData.DataObjects.Client.Address> newAddresses = new List<SELDANOR.MobileData.DataObjects.Client.Address>(AddrDataLayer.NewAdressesFromWCF);
                    entriesReceived = newAddresses.Count;
                    string received = entriesReceived.ToString();

                    //Info log created
                    BaseSystemData.InformationLayer.AddToInfoLogs(AddrDataLayer.AddressInfoLogs, received + " addresses are received from Server: " + Environment.NewLine, false);

                    try {

                        if (Foreground_UI_Area == ClientEnums.UI_Area.AddressFragment)
                        {
                            AddrDataLayer.DataActionDefinition = Convert.ToInt32(ClientEnums.ServiceAction.Task_WCF_Ad_TRUE);
                            // The address broadcast carries no payload, only the action, so the
                            // fragment reads the data from the address layer.
                            SendResultToBroadcastReceiver(Convert.ToInt32(ClientEnums.Service_UI_Area.Addresses), Convert.ToInt32(ClientEnums.ServiceAction.Task_WCF_Ad_TRUE), null, false);

                            BaseSystemData.InformationLayer.AddToInfoLogs(AddrDataLayer.AddressInfoLogs, received + " received addresses are displayed on the message module/view", false);
                        }
                        
                    }
                    catch (Exception exp) {
                        string errorResult = "Error in SELDANOR.MobileApps.Services.Backround.System5Service.Timer_Main_Messages (Update Activity/Fragment (UI)): " + exp.Message + Environment.NewLine + exp.StackTrace;
                        BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorResult, true);
                    }

                    if (AddrDataLayer.SetAddressNotifications(false, null))
                    {
                        BaseSystemData.InformationLayer.AddToInfoLogs(AddrDataLayer.AddressInfoLogs, received + " received addresses are displayed on the Android Dashboard", false);
                    }
                    else
                    {
                        BaseSystemData.InformationLayer.AddToInfoLogs(AddrDataLayer.AddressInfoLogs, received + " received addresses are not displayed on the Android Dashboard.", false);
                    }

                    string resultSaveRec = string.Empty;
                    // Every received address is saved, and save failures are only logged.
                    foreach (var ra in newAddresses)
                    {
                        //Save Iteration
                        if (AddrDataLayer.SaveRecordWithChildren(ra, true))
                        {
                            resultSaveRec = resultSaveRec + "Address: " + ra.Key + " saved" + Environment.NewLine;
                            
                        }
                        else
                        {
                            resultSaveRec = resultSaveRec + "Address: " + ra.Key + " not saved" + Environment.NewLine;
                        }
                    }

                    if (!string.IsNullOrEmpty(resultSaveRec))
                    {
                        BaseSystemData.InformationLayer.AddToInfoLogs(AddrDataLayer.AddressInfoLogs, resultSaveRec, false);
                    }

                    // Unlike messages, the confirmation covers every received address, including
                    // those that failed to save.
                    string deviceId_ = GetDeviceID();

                    //Send AddressConfirmation
                    if (AddrDataLayer.SendStateOfReceivedAddresses(deviceId_, newAddresses))
                    {
                        BaseSystemData.InformationLayer.AddToInfoLogs(AddrDataLayer.AddressInfoLogs, received + " received addresses are confirmed (Server)" + Environment.NewLine, false);
                    }
                    else
                    {
                        BaseSystemData.InformationLayer.AddToInfoLogs(AddrDataLayer.AddressInfoLogs, received + " received addresses are not confirmed (Server). Please check the error logs." + Environment.NewLine, false);
                    }

                    // The buffer is cleared only after a successful fetch.
                    AddrDataLayer.NewAdressesFromWCF = new List<SELDANOR.MobileData.DataObjects.Client.Address>();
                }
                else
                {
                    // With no server data, the fragment gets Task_WCF_Ad_FALSE. The toast flag
                    // from StartAddressTimer is consumed here, so the first empty run while the
                    // address fragment is in front asks the UI to update.
                    if (Foreground_UI_Area == ClientEnums.UI_Area.AddressFragment)
                    {
                        bool update_fragment = false;
                        if (AddrDataLayer.RegisterNotificationForUI)
                        {
                            AddrDataLayer.RegisterNotificationForUI = false;
                            update_fragment = true;
                        }

                        SendResultToBroadcastReceiver(Convert.ToInt32(ClientEnums.Service_UI_Area.Addresses), Convert.ToInt32(ClientEnums.ServiceAction.Task_WCF_Ad_FALSE), null, update_fragment);
                    }
                }

                // A local load counts as work, so the run right after the first load uses the
                // short interval.
                resultTaskAD = resultLAD || resultWCF_Ad;

            }
            catch (Exception exp)
            {
                string errMsg = "Error in SELDANOR.MobileApps.Services.Backround.System5Service.Timer_Main_Addresses: " + exp.Message + Environment.NewLine + exp.StackTrace;

                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
            }
            finally 
            {
                LastAddressTimerRun = DateTime.Now;
            }

            return resultTaskAD;
        }


        //CALENDAR TIMER
        public void StartCalendarTimer(bool receiveToastNotificationToUI)
        {
            // Calendar version of StartAddressTimer: a one-shot start with
            // TimerInterval_VeryShort, the toast flag stored on the calendar layer, and gate
            // notices sent only while the calendar fragment is in front.
            try {

                if (DeviceData.ActiveDatatransfer && IsPreTimerDataLoaded)
                {
                    SetCalendarTimerToStop = false;

                    CalDataLayer.RegisterNotificationForUI = receiveToastNotificationToUI;

                    if (CalendarTimerModeDefinition != GlobalConstants.TimerInterval_Short && !IsCalendarTimerRunning || CalendarTimer == null || CalendarTimer.AutoReset == false)
                    {
                        CalendarTimerModeDefinition = GlobalConstants.TimerInterval_VeryShort;

                        if (CalendarTimer == null)
                        {
                            CalendarTimer = RS_Timer.GetMainTimerComponent();
                            CalendarTimer.Elapsed += Calendar_Timer;
                        }

                        if (CalendarTimer != null)
                        {
                            IsCalendarTimerActive = true;
                            CalendarTimer.Interval = CalendarTimerModeDefinition;
                            CalendarTimer.AutoReset = false;
                            CalendarTimer.Enabled = true;
                        }
                    }
                }
                else
                {
                    if (DeviceData.ActiveDatatransfer == false && Foreground_UI_Area == ClientEnums.UI_Area.CalendarFragment)
                    {
                        SendResultToBroadcastReceiver(Convert.ToInt32(ClientEnums.Service_UI_Area.TransferQueue), Convert.ToInt32(ClientEnums.ServiceAction.DatatransferInactive));
                    }
                    else if (IsPreTimerDataLoaded == false && Foreground_UI_Area == ClientEnums.UI_Area.CalendarFragment)
                    {
                        SendResultToBroadcastReceiver(Convert.ToInt32(ClientEnums.Service_UI_Area.TransferQueue), Convert.ToInt32(ClientEnums.ServiceAction.PreTimerandEvaluationDataNotLoaded));
                    }
                }

            }
            catch (Exception exp)
            {
                //No message necessary to user
                string errMsg = "Error in SELDANOR.MobileApps.Services.Backround.System5Service.StartCalendarTimer: " + exp.Message + Environment.NewLine + exp.StackTrace;

                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
            }
        }

        /// <summary>
        /// Clears a pending soft stop and re-arms the calendar timer with TimerInterval_VeryShort
        /// when it is not running and is inactive, missing or in one-shot mode.
        /// </summary>
        public void RefreshCalendarTimer()
        {
            try {

                if (DeviceData.ActiveDatatransfer && IsPreTimerDataLoaded)
                {
                    SetCalendarTimerToStop = false;

                    if (!IsCalendarTimerRunning && (!IsCalendarTimerActive || CalendarTimer == null || CalendarTimer.AutoReset == false))
                    {
                        CalendarTimerModeDefinition = GlobalConstants.TimerInterval_VeryShort;

                        if (CalendarTimer == null)
                        {
                            CalendarTimer = RS_Timer.GetMainTimerComponent();
                            CalendarTimer.Elapsed += Calendar_Timer;
                        }

                        if (CalendarTimer != null)
                        {
                            IsCalendarTimerActive = true;
                            CalendarTimer.Interval = CalendarTimerModeDefinition;
                            CalendarTimer.AutoReset = false;
                            CalendarTimer.Enabled = true;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                //No message necessary to user
                string errMsg = "Error in SELDANOR.MobileApps.Services.Backround.System5Service.RefreshCalendarTimer: " + exp.Message + Environment.NewLine + exp.StackTrace;

                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
            }
        }

        /// <summary>
        /// Calendar counterpart of StopMainTimerOnSoftMode. It logs into the calendar info buffer.
        /// </summary>
        public void StopCalendarTimerOnSoftMode(System.Timers.Timer thisCalendarTimer_)
        {
            try {

                if (SetCalendarTimerToStop && CalendarTimer != null)
                {
                    CalendarTimer.AutoReset = false;
                    CalendarTimer.Enabled = false;
                    if (thisCalendarTimer_ != null)
                    {
                        StopDefaultTimerOnSoftMode(thisCalendarTimer_);
                    }

                    IsCalendarTimerActive = false;
                    IsCalendarTimerRunning = false;

                    if (BaseSystemData.InformationLayer.AddToInfoLogs(CalDataLayer.CalendarInfoLogs, "Calendar Timer No. " + CalendarTimerCount.ToString() + " disabled" + Environment.NewLine, true))
                    {
                        CalDataLayer.CalendarInfoLogs = new List<Data.DataObjects.DeviceSystem.InfoLogs>();
                    }
                }
            }
            catch (Exception exp)
            {
                //No message necessary to user
                string errMsg = "Error in SELDANOR.MobileApps.Services.Backround.System5Service.StopCalendarTimerOnSoftMode: " + exp.Message + Environment.NewLine + exp.StackTrace;

                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
            }
        }

        /// <summary>
        /// Same guard and queuing as the other handlers. The counter incremented in its finally is
        /// the one that Task_Calendar passes to DataUtil.IsOdd.
        /// </summary>
        public void Calendar_Timer(object sender, EventArgs e)
        {
            if (IsCalendarTimerRunning) { return; }

            IsCalendarTimerRunning = true;

            try {
                
                ThreadPool.QueueUserWorkItem(new WaitCallback(System5Service_CalendarTimer =>
                {
                    try
                    {
                        System.Timers.Timer cm = (System.Timers.Timer)sender;

                        string cmLog = CalendarTimerCount.ToString();

                        if (SetCalendarTimerToStop)
                        {
                            StopCalendarTimerOnSoftMode(cm);
                        }
                        else {

                            BaseSystemData.InformationLayer.AddToInfoLogs(CalDataLayer.CalendarInfoLogs, "Calendar Timer No. " + cmLog + " started" + Environment.NewLine, false);

                            bool taskResult = Task_Calendar();

                            SetAutoInterval(taskResult, ClientEnums.Service_UI_Area.Calendar, cm);

                            if (BaseSystemData.InformationLayer.AddToInfoLogs(CalDataLayer.CalendarInfoLogs, "Calendar Timer No. " + cmLog + " finished" + Environment.NewLine, true))
                            {
                                CalDataLayer.CalendarInfoLogs = new List<Data.DataObjects.DeviceSystem.InfoLogs>();
                            }
                        }

                    }
                    catch (Exception exp)
                    {
                        //No message or exception necessary to user
                        string errorResult = "Error in SELDANOR.MobileApps.Services.Backround.System5Service.Calendar_Timer (ThreadPool): " + exp.Message + Environment.NewLine + exp.StackTrace;

                        BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorResult, true);
                    }
                    finally
                    {
                        CalendarTimerCount += 1;
                        IsCalendarTimerRunning = false;
                        
                    }
                }));

            }
            catch (Exception exp) {

                IsCalendarTimerRunning = false;

                //No message or exception necessary to user
                string errorResult = "Error in SELDANOR.MobileApps.Services.Backround.System5Service.Calendar_Timer: " + exp.Message + Environment.NewLine + exp.StackTrace;

                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorResult, true);
            }
        }

        /// <summary>
        /// Runs one calendar sync. It rebuilds appointments after a calendar format change, makes
        /// sure calendar entries and appointments are in memory, fetches changed entries from the
        /// server and turns them into appointments, and on some runs extends recurring
        /// appointments. It returns true when appointments were loaded from storage in this run or
        /// the server returned a batch.
        /// </summary>
        public bool Task_Calendar()
        {
            bool resultTaskCAL = false;
            try {

                bool resultLCAL = false;
                bool resultWCF_Cal = false;

                // After a calendar format version change, all appointments are wiped and rebuilt.
                // The version is only updated (and stored) when the table is empty afterwards, so a
                // failed wipe is tried again on the next run.
                if(DeviceData.CalendarVersion != GlobalConstants.ActualCalendarVersion && (AppointDataLayer.DeleteAllRecords() || AppointDataLayer.GetFirstRecord() == null))
                {
                    try {

                        // The in-memory version is set before it is stored. A failure in either
                        // step is swallowed.
                        BaseSystemData.DeviceData.CalendarVersion = GlobalConstants.ActualCalendarVersion;
                        BaseSystemData.SystemLayer.SetDeviceData();

                    } catch { }
                }

                // Calendar entries are loaded first so that appointment generation and the
                // recurrence check below have them. The load result is not used.
                if (CalDataLayer.AllCalendarEntries == null || CalDataLayer.AllCalendarEntries.Count == 0)
                {
                    CalDataLayer.GetCalendarEntriesFromLocalStorage();
                }

                // Same two-stage appointment load as in GetCalendarEntriesFromStorage, except that
                // here the result stays false when the appointments had to be generated from
                // calendar entries.
                if (AppointDataLayer.Appointments == null || AppointDataLayer.Appointments.Count == 0)
                {
                    resultLCAL = AppointDataLayer.GetCalendarEntriesFromLocalStorage();
                    if (resultLCAL)
                    {
                        if (Foreground_UI_Area == ClientEnums.UI_Area.CalendarFragment)
                        {
                            try {
                            
                                CalendarViewModel.UpdateFragment(Convert.ToInt32(ClientEnums.ServiceAction.Task_LCAL_TRUE));

                            }
                            catch {

                                SendResultToBroadcastReceiver(Convert.ToInt32(ClientEnums.Service_UI_Area.Calendar), Convert.ToInt32(ClientEnums.ServiceAction.Task_LCAL_TRUE), null, false);
                            }
                        }

                        CalDataLayer.DataActionDefinition = Convert.ToInt32(ClientEnums.ServiceAction.DisplayAll);
                    }
                    else {

                        try {

                            // Reloads calendar entries from storage, even if they were loaded just
                            // above.
                            bool resultCAL = CalDataLayer.GetCalendarEntriesFromLocalStorage();

                            bool resultAPPOINT = false;

                            if (resultCAL)
                            {
                                List<SELDANOR.MobileData.DataObjects.Calendar.Calendar> calendarEntriesCopy = new List<SELDANOR.MobileData.DataObjects.Calendar.Calendar>(CalDataLayer.AllCalendarEntries);
                                resultAPPOINT = AppointDataLayer.CreateAppointmentsFromCalendar(calendarEntriesCopy);
                            }

                            if (resultAPPOINT)
                            {
                                if (Foreground_UI_Area == ClientEnums.UI_Area.CalendarFragment)
                                {
                                    CalendarViewModel.UpdateFragment(Convert.ToInt32(ClientEnums.ServiceAction.Task_LCAL_TRUE));
                                }

                                CalDataLayer.DataActionDefinition = Convert.ToInt32(ClientEnums.ServiceAction.DisplayAll);
                            }
                            else
                            {
                                if (Foreground_UI_Area == ClientEnums.UI_Area.CalendarFragment)
                                {
                                    CalendarViewModel.UpdateFragment(Convert.ToInt32(ClientEnums.ServiceAction.Task_LCAL_FALSE));
                                }

                                CalDataLayer.DataActionDefinition = Convert.ToInt32(ClientEnums.ServiceAction.Task_LCAL_FALSE);
                            }
                        }
                        catch
                        {
                            if (Foreground_UI_Area == ClientEnums.UI_Area.CalendarFragment)
                            {
                                SendResultToBroadcastReceiver(Convert.ToInt32(ClientEnums.Service_UI_Area.Calendar), Convert.ToInt32(ClientEnums.ServiceAction.Task_LCAL_FALSE), null, false);
                            }

                            CalDataLayer.DataActionDefinition = Convert.ToInt32(ClientEnums.ServiceAction.Task_LCAL_FALSE);
                        }


                    }
                }

                int entriesReceived = 0;
                // CalendarUpdate asks for at most MaxCalendarEntries. On success, the batch is in
                // NewCalendarEntriesFromWCF.
                resultWCF_Cal = CalDataLayer.CalendarUpdate(GetDeviceID(), GlobalConstants.MaxCalendarEntries);
                if (resultWCF_Cal)
                {
                    List<SELDANOR.MobileData.DataObjects.Calendar.Calendar> newCalendarEntries = new List<SELDANOR.MobileData.DataObjects.Calendar.Calendar>(CalDataLayer.NewCalendarEntriesFromWCF);

                    entriesReceived = newCalendarEntries.Count;
                    string received = entriesReceived.ToString();

                    // The logged count is "0" for an empty batch and the received count otherwise.
                    string receivedAppoints = "0";
                    if (newCalendarEntries != null && newCalendarEntries.Count > 0)
                    {
                        receivedAppoints = received;
                    }
                    //Info log created
                    BaseSystemData.InformationLayer.AddToInfoLogs(CalDataLayer.CalendarInfoLogs, receivedAppoints + " calendar entries are received from Server: " + Environment.NewLine, false);

                    // Appointments are generated from the new entries first. Only when that
                    // succeeds are the entries saved and confirmed and the buffer cleared. If
                    // generation fails, the batch stays in NewCalendarEntriesFromWCF and nothing
                    // is saved in this run.
                    if (AppointDataLayer.CreateAppointmentsFromCalendar(newCalendarEntries))
                    {
                        try
                        {
                            if (Foreground_UI_Area == ClientEnums.UI_Area.CalendarFragment)
                            {
                                bool update_fragment = false;
                                // The UI is asked to update with a toast only on a partial batch,
                                // which marks the end of the backlog. Example with a limit of 100:
                                // 100 entries keep the flag for the next run, while 37 entries
                                // clear it and set update_fragment.
                                if (CalDataLayer.RegisterNotificationForUI && entriesReceived < GlobalConstants.MaxCalendarEntries)
                                {
                                    CalDataLayer.RegisterNotificationForUI = false;
                                    update_fragment = true;
                                }

                                CalDataLayer.DataActionDefinition = Convert.ToInt32(ClientEnums.ServiceAction.Task_WCF_Cal_TRUE);
                                SendResultToBroadcastReceiver(Convert.ToInt32(ClientEnums.Service_UI_Area.Calendar), Convert.ToInt32(ClientEnums.ServiceAction.Task_WCF_Cal_TRUE), null, update_fragment);

                                BaseSystemData.InformationLayer.AddToInfoLogs(CalDataLayer.CalendarInfoLogs, received + " received calendar entries are displayed on the message module/view", false);
                            }
                        }
                        catch (Exception exp)
                        {
                            string errorResult = "Error in SELDANOR.MobileApps.Services.Backround.System5Service.Timer_Main_Messages (Update Activity/Fragment (UI)): " + exp.Message + Environment.NewLine + exp.StackTrace;
                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorResult, true);
                        }

                        if (CalDataLayer.SetCalendarNotifications(false, null))
                        {
                            BaseSystemData.InformationLayer.AddToInfoLogs(CalDataLayer.CalendarInfoLogs, received + " received calendar entries are displayed on the Android Dashboard", false);
                        }
                        else
                        {
                            BaseSystemData.InformationLayer.AddToInfoLogs(CalDataLayer.CalendarInfoLogs, received + " received calendar entries are not displayed on the Android Dashboard.", false);
                        }

                        string resultSaveRec = string.Empty;
                        // Each entry is saved on its own, and failures appear only in the log.
                        foreach (var ra in newCalendarEntries)
                        {
                            //Save Iteration
                            if (CalDataLayer.SaveRecordWithChildren(ra, true))
                            {
                                resultSaveRec = resultSaveRec + "Appointment: " + ra.Subject + " saved";

                            }
                            else
                            {
                                resultSaveRec = resultSaveRec + "Appointment: " + ra.Subject + " not saved";
                            }
                        }

                        if (!string.IsNullOrEmpty(resultSaveRec))
                        {
                            BaseSystemData.InformationLayer.AddToInfoLogs(CalDataLayer.CalendarInfoLogs, resultSaveRec, false);
                        }
                        
                        // The confirmation result is not checked. Every received entry is
                        // confirmed, whatever the save outcome.
                        string deviceId_ = GetDeviceID();

                        //Send calendar confirmation
                        CalDataLayer.SendStateOfReceivedCalendarEntries(deviceId_, newCalendarEntries);
                        
                        CalDataLayer.NewCalendarEntriesFromWCF = new List<SELDANOR.MobileData.DataObjects.Calendar.Calendar>();
                    }
                }
                else
                {
                    // With no server data, the toast flag is consumed on the first empty run while
                    // the calendar fragment is in front.
                    if (Foreground_UI_Area == ClientEnums.UI_Area.CalendarFragment)
                    {
                        bool update_fragment = false;
                        if (CalDataLayer.RegisterNotificationForUI)
                        {
                            CalDataLayer.RegisterNotificationForUI = false;
                            update_fragment = true;
                        }

                        SendResultToBroadcastReceiver(Convert.ToInt32(ClientEnums.Service_UI_Area.Calendar), Convert.ToInt32(ClientEnums.ServiceAction.Task_WCF_Cal_FALSE), null, update_fragment);
                    }
                }

                //Updating appointments if Recurrence Data is not calculated (Update because import)
                try
                {

                    // The recurrence check runs when DataUtil.IsOdd accepts CalendarTimerCount.
                    // That counter advances only in Calendar_Timer, so in single-timer mode it
                    // stays at 1 and gives the same answer on every calendar run of the main
                    // timer.
                    if (DataUtil.IsOdd(CalendarTimerCount) && CalDataLayer.AllCalendarEntries != null && CalDataLayer.AllCalendarEntries.Count > 0 && AppointDataLayer.Appointments != null && AppointDataLayer.Appointments.Count > 0)
                    {
                        List<SELDANOR.MobileData.DataObjects.Calendar.Calendar> oldCalendarEntries = new List<SELDANOR.MobileData.DataObjects.Calendar.Calendar>(CalDataLayer.AllCalendarEntries);
                        List<SELDANOR.MobileData.DataObjects.Calendar.Appointment> oldAppointmentsEntries = new List<SELDANOR.MobileData.DataObjects.Calendar.Appointment>(AppointDataLayer.Appointments);
                        if (oldCalendarEntries != null && oldCalendarEntries.Count > 0 && oldAppointmentsEntries != null && oldAppointmentsEntries.Count > 0)
                        {
                            // Only calendar entries that already have appointments are checked.
                            // Entries without any are left to the normal generation paths.
                            foreach (var calendarTest_ in oldCalendarEntries)
                            {
                                //Added condition to check single/occours with appointment -> if not exist create them
                                if (oldAppointmentsEntries.Exists(i => i.CalendarID == calendarTest_.ID))
                                {
                                    List<SELDANOR.MobileData.DataObjects.Calendar.Appointment> appntmntTest_ = oldAppointmentsEntries.FindAll(i => i.CalendarID == calendarTest_.ID);
                                    if (appntmntTest_ != null && appntmntTest_.Count > 0)
                                    {
                                        // IsCalendarRecurrenceNeedsToBeExtended compares the entry
                                        // with its existing appointments. On true, appointments
                                        // are generated again for that single entry.
                                        bool resultCalc = AppointDataLayer.IsCalendarRecurrenceNeedsToBeExtended(calendarTest_, appntmntTest_);
                                        if (resultCalc)
                                        {
                                            AppointDataLayer.CreateAppointmentsFromCalendar(calendarTest_);
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
                catch {

                }
                // Errors in the recurrence step are swallowed by the empty catch above, so they do
                // not affect this result.
                resultTaskCAL = resultLCAL || resultWCF_Cal;
            }
            catch (Exception exp)
            {
                string errMsg = "Error in SELDANOR.MobileApps.Services.Backround.System5Service.Task_Calendar: " + exp.Message + Environment.NewLine + exp.StackTrace;

                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
            }
            finally
            {
                LastCalendarTimerRun = DateTime.Now;
            }

            return resultTaskCAL;
        }


        //TRANSFERQUEUE OR SYSTEM TIMER
        public void StartTransferQueueTimer()
        {
            // Arms the transfer queue timer as a one-shot with TimerInterval_Short. There is no
            // ActiveDatatransfer or IsPreTimerDataLoaded gate, so the pending queue is processed
            // even when regular data transfer is off.
            try {

                    SetTransferQueueTimerToStop = false;

                    if (TransferQueueTimerModeDefinition != GlobalConstants.TimerInterval_Short && !IsTransferQueueTimerRunning || TransferQueueTimer == null || TransferQueueTimer.AutoReset == false)
                    {
                        //Var to stop repeating
                        TransferQueueTimerModeDefinition = GlobalConstants.TimerInterval_Short;

                        if (TransferQueueTimer == null)
                        {
                            TransferQueueTimer = RS_Timer.GetMainTimerComponent();
                            TransferQueueTimer.Elapsed += TransferQueue_Timer;
                        }

                        if (TransferQueueTimer != null)
                        {
                            IsTransferQueueTimerActive = true;
                            TransferQueueTimer.Interval = TransferQueueTimerModeDefinition;
                            TransferQueueTimer.AutoReset = false;
                            TransferQueueTimer.Enabled = true;
                        }
                    }

            }catch (Exception exp)
            {
                ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.StartTransferQueueTimer: ", exp);
            }
        }
        
        /// <summary>
        /// Clears a pending soft stop and re-arms the timer with TimerInterval_Short when it is
        /// idle. No gate conditions are checked.
        /// </summary>
        public void RefreshTransferQueueTimer()
        {
            try {

                SetTransferQueueTimerToStop = false;

                if (!IsTransferQueueTimerRunning && (!IsTransferQueueTimerActive || TransferQueueTimer == null || TransferQueueTimer.AutoReset == false))
                {
                    //Var to stop repeating
                    TransferQueueTimerModeDefinition = GlobalConstants.TimerInterval_Short;

                    if (TransferQueueTimer == null)
                    {
                        TransferQueueTimer = RS_Timer.GetMainTimerComponent();
                        TransferQueueTimer.Elapsed += TransferQueue_Timer;
                    }

                    if (TransferQueueTimer != null)
                    {
                        IsTransferQueueTimerActive = true;
                        TransferQueueTimer.Interval = TransferQueueTimerModeDefinition;
                        TransferQueueTimer.AutoReset = false;
                        TransferQueueTimer.Enabled = true;
                    }

                }

            }
            catch (Exception exp)
            {
                ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.RefreshTransferQueueTimer: ", exp);
            }
        }

        /// <summary>
        /// Transfer queue counterpart of StopMainTimerOnSoftMode. Its log line uses the description
        /// counter.
        /// </summary>
        public void StopTransferQueueTimerOnSoftMode(System.Timers.Timer thisTransferQueueTimer_)
        {
            try {

                if (SetTransferQueueTimerToStop && TransferQueueTimer != null)
                {
                    TransferQueueTimer.AutoReset = false;
                    TransferQueueTimer.Enabled = false;
                    if (thisTransferQueueTimer_ != null)
                    {
                        StopDefaultTimerOnSoftMode(thisTransferQueueTimer_);
                    }

                    IsTransferQueueTimerActive = false;
                    IsTransferQueueTimerRunning = false;

                    if (BaseSystemData.InformationLayer.AddToInfoLogs(TransqDataLayer.TransferQueueInfoLogs, "Transfer Queue Timer " + TransferQueueTimerDescriptionCount.ToString() + " disabled" + Environment.NewLine, true))
                    {
                        TransqDataLayer.TransferQueueInfoLogs = new List<Data.DataObjects.DeviceSystem.InfoLogs>();
                    }
                }

            }catch (Exception exp)
            {
                ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.StopTransferQueueTimerOnSoftMode: ", exp);
            }
        }

        /// <summary>
        /// Same guard and queuing as the other handlers. The finally block advances both counters:
        /// TransferQueueTimerCount drives the cleanup cycle, while
        /// TransferQueueTimerDescriptionCount only numbers log lines.
        /// </summary>
        public void TransferQueue_Timer(object sender, EventArgs e)
        {
            if (IsTransferQueueTimerRunning) { return; }

            IsTransferQueueTimerRunning = true;

            try {

                ThreadPool.QueueUserWorkItem(new WaitCallback(System5Service_TransferQueueTimer =>
                {
                    try
                    {
                        System.Timers.Timer cm = (System.Timers.Timer)sender;

                        string cmLog = TransferQueueTimerDescriptionCount.ToString();

                        if (SetTransferQueueTimerToStop)
                        {
                            StopTransferQueueTimerOnSoftMode(cm);
                        }
                        else {

                            BaseSystemData.InformationLayer.AddToInfoLogs(TransqDataLayer.TransferQueueInfoLogs, "Transfer Queue Timer No. " + cmLog + " started" + Environment.NewLine, false);

                            bool taskResult = Task_TransferQueueAndSystem();

                            SetAutoInterval(taskResult, ClientEnums.Service_UI_Area.TransferQueue, cm);

                            if (BaseSystemData.InformationLayer.AddToInfoLogs(TransqDataLayer.TransferQueueInfoLogs, "Transfer Queue Timer No. " + cmLog + " finished" + Environment.NewLine, true))
                            {
                                TransqDataLayer.TransferQueueInfoLogs = new List<Data.DataObjects.DeviceSystem.InfoLogs>();
                            }
                        }

                    }
                    catch (Exception exp)
                    {
                        //No message or exception necessary to user
                        string errorResult = "Error in SELDANOR.MobileApps.Services.Backround.System5Service.TransferQueue_Timer (ThreadPool): " + exp.Message + Environment.NewLine + exp.StackTrace;

                        BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorResult, true);

                    }
                    finally
                    {
                        TransferQueueTimerCount += 1;
                        TransferQueueTimerDescriptionCount += 1;
                        IsTransferQueueTimerRunning = false;
                    }
                }));

            }
            catch (Exception exp) {

                IsTransferQueueTimerRunning = false;

                ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.TransferQueue_Timer: ", exp);
            }
        }

        /// <summary>
        /// Processes the pending transfer queue, reports the pending count to the UI, and trims
        /// local storage on selected runs. It returns true only when a pending-count notice was
        /// sent, which makes the next tick short.
        /// </summary>
        public bool Task_TransferQueueAndSystem()
        {
            bool resultTaskST = false;
            try {
                //Create first the Pendings then the transfer
                int countedPendingQueues = TransqDataLayer.TransferQueeTimerProcedure();

                // Pending entries trigger a notice only on the second consecutive run that finds
                // them. Example: counts of 3 and then 3 mean the first run sets the flag and the
                // second sends Warning and clears it. With 25 pending, the second run sends Error.
                // A run with no pending entries sends None and resets the flag.
                if (countedPendingQueues >= 1 && TransferQueueTimer_SetPendingsToShowOnUI)
                {
                    int notification = 0;
                    if(countedPendingQueues >= 20)
                    {
                        notification = Convert.ToInt32(ClientEnums.Notification.Error);
                    }
                    else if(countedPendingQueues >= 1)
                    {
                        notification = Convert.ToInt32(ClientEnums.Notification.Warning);
                    }

                    SendResultToBroadcastReceiver(Convert.ToInt32(ClientEnums.Service_UI_Area.ShowOnUI_Area), Convert.ToInt32(notification), null, false);
                    TransferQueueTimer_SetPendingsToShowOnUI = false;
                    resultTaskST = true;
                }
                else if(countedPendingQueues >= 1)
                {
                    TransferQueueTimer_SetPendingsToShowOnUI = true;
                }
                else {

                    SendResultToBroadcastReceiver(Convert.ToInt32(ClientEnums.Service_UI_Area.ShowOnUI_Area), Convert.ToInt32(ClientEnums.Notification.None), null, false);
                    TransferQueueTimer_SetPendingsToShowOnUI = false;
                }
                try
                {
                    // Chooses the counter that drives the cleanup cycle: the transfer queue
                    // counter in multi-timer mode, the main counter in single-timer mode. The
                    // reset at the end of the chain sets only TransferQueueTimerCount.
                    int actualTimerCount = 0;
                    if (DeviceData.MultithreadingDatatransfer)
                    {
                        actualTimerCount = TransferQueueTimerCount;

                    }
                    else
                    {
                        actualTimerCount = MainTimerCount;
                    }

                    //Delete older data in local storage (MessageObjects)
                    if (actualTimerCount == 2)
                    {

                        // Messages are trimmed on run 2 of the cycle. The oldest by Date are
                        // removed, 500 more than the excess over MaxRecordsOption. Example: 1200
                        // messages with a limit of 1000 gives 200 + 500 = 700 removed, leaving
                        // 500. When the limit is below 500 the take can exceed the count, and Take
                        // then returns every message.
                        int dataCountOption = DeviceData.MaxRecordsOption;
                        if (MsgDataLayer.AllMessages != null && MsgDataLayer.AllMessages.Count > dataCountOption)
                        {
                            int take = MsgDataLayer.AllMessages.Count - dataCountOption;
                            take = take + 500;

                            List<SELDANOR.MobileData.DataObjects.Comm.Message> messages = MsgDataLayer.AllMessages.OrderBy(i => i.Date).ToList().Take(take).ToList();

                            if (messages != null && messages.Count > 0)
                            {
                                string deleteMessages = string.Empty;

                                List<Guid> deleteMessagesIDs = new List<Guid>();
                                foreach (var message in messages)
                                {

                                    // Each message is removed from the in-memory list first, and
                                    // only the removed ones are deleted from storage by ID.
                                    if (MsgDataLayer.AllMessages.Remove(message))
                                    {
                                        deleteMessagesIDs.Add(message.ID);
                                        deleteMessages = deleteMessages + "Doc-No: " + message.ReferencenNo.ToString() + Environment.NewLine;
                                    }
                                }

                                if (deleteMessagesIDs != null && deleteMessagesIDs.Count > 0)
                                {
                                    IEnumerable<object> deleteMessagesIDsResult = deleteMessagesIDs.Select(e => (object)e);
                                    // The log entry is written only if the storage delete reports
                                    // success. The in-memory removal has already happened either
                                    // way.
                                    if (MsgDataLayer.DeleteRecordByIDs(deleteMessagesIDsResult))
                                    {
                                        string infoResult = "Old messages removed from storage: " + deleteMessagesIDs.Count.ToString() + Environment.NewLine;
                                        infoResult += deleteMessages;
                                        BaseSystemData.InformationLayer.AddToInfoLogs(TransqDataLayer.TransferQueueInfoLogs, infoResult, false);
                                    }
                                }
                            }
                        }
                    }

                    //Delete older data in local storage (CalendarObjects)
                    if (actualTimerCount == 4)
                    {

                        // Calendar entries are trimmed on run 4 in the same way, oldest by
                        // StopDate first, against CalendarMaxRecordsOption.
                        int dataCountOption = DeviceData.CalendarMaxRecordsOption;
                        if (CalDataLayer.AllCalendarEntries != null && CalDataLayer.AllCalendarEntries.Count > dataCountOption)
                        {
                            int take = CalDataLayer.AllCalendarEntries.Count - dataCountOption;
                            take = take + 500;

                            List<SELDANOR.MobileData.DataObjects.Calendar.Calendar> calendarEntries = CalDataLayer.AllCalendarEntries.OrderBy(i => i.StopDate).ToList().Take(take).ToList();

                            if (calendarEntries != null && calendarEntries.Count > 0)
                            {
                                string deleteCalendarEntries = string.Empty;

                                List<Guid> deleteCalendarEntriesIDs = new List<Guid>();
                                foreach (var calendarEntrie in calendarEntries)
                                {
                                    if (CalDataLayer.AllCalendarEntries.Remove(calendarEntrie))
                                    {
                                        deleteCalendarEntriesIDs.Add(calendarEntrie.ID);
                                        deleteCalendarEntries = deleteCalendarEntries + "Appointment: " + calendarEntrie.Subject + Environment.NewLine;
                                    }
                                }

                                if (deleteCalendarEntriesIDs != null && deleteCalendarEntriesIDs.Count > 0)
                                {
                                    IEnumerable<object> deleteCalendarEntriesIDsResult = deleteCalendarEntriesIDs.Select(e => (object)e);
                                    if (CalDataLayer.DeleteRecordByIDs(deleteCalendarEntriesIDsResult))
                                    {
                                        string infoResult = "Old calendar entries removed from storage: " + deleteCalendarEntriesIDs.Count.ToString() + Environment.NewLine;
                                        infoResult += deleteCalendarEntries;
                                        BaseSystemData.InformationLayer.AddToInfoLogs(TransqDataLayer.TransferQueueInfoLogs, infoResult, false);
                                    }
                                }
                            }
                        }
                    }
                    //Delete older data in local storage (InfoLogs)
                    else if (actualTimerCount == 6)
                    {
                        // Run 6 trims stored info logs, oldest by CreationDate first, once their
                        // count exceeds MaxRecordsToDelete, leaving 500 fewer than that constant.
                        // Example: 3000 logs with a constant of 2000 gives 1000 + 500 = 1500
                        // deleted.
                        List<Data.DataObjects.DeviceSystem.InfoLogs> infoLogs = BaseSystemData.InformationLayer.GetInfoLogsFromLocalStorage();
                        int okConstant = GlobalConstants.MaxRecordsToDelete;
                        if (infoLogs != null && infoLogs.Count > 0 && infoLogs.Count > okConstant)
                        {
                            okConstant = infoLogs.Count - okConstant;
                            okConstant = okConstant + 500;

                            List<Data.DataObjects.DeviceSystem.InfoLogs> result = infoLogs.OrderBy(i => i.CreationDate).ToList().Take(okConstant).ToList();

                            if (result != null && result.Count > 0)
                            {
                                List<Guid> deleteObjectIDs = new List<Guid>();
                                foreach (var oId in result)
                                {
                                    deleteObjectIDs.Add(oId.InfoHandlingID);
                                }

                                if (deleteObjectIDs != null && deleteObjectIDs.Count > 0)
                                {
                                    IEnumerable<object> deletedObjectIDsResult = deleteObjectIDs.Select(e => (object)e);
                                    // The delete result is not checked, so the count in the log
                                    // line that follows is the number requested.
                                    BaseSystemData.InformationLayer.DeleteRecordByIDs(deletedObjectIDsResult);

                                    BaseSystemData.InformationLayer.AddToInfoLogs(TransqDataLayer.TransferQueueInfoLogs, deleteObjectIDs.Count.ToString() + " older InfoLogs are deleted on local DB", false);
                                }
                            }
                        }

                    }
                    //Delete older data in local storage (ErrorLogs)
                    else if (actualTimerCount == 8)
                    {
                        // Run 8 deletes error logs that match a stored SQL condition.
                        BaseSystemData.ExceptionLayer.DeleteRecordsWithConditions(GlobalConstants.deletOlderErrorsSQLCondition);
                    }
                    //Delete older data in local storage (Pending)
                    else if (actualTimerCount >= 10)
                    {
                        // Run 10 and later delete old pendings and reset the counter to 1. The
                        // handler's finally then raises it to 2, so in multi-timer mode the cycle
                        // repeats every nine runs: 2, 3, ..., 10.
                        TransqDataLayer.DeleteRecordsWithConditions(GlobalConstants.deletOlderPendingsSQLCondition);

                        TransferQueueTimerCount = 1;
                    }
                }
                catch { }
                
            }
            catch (Exception exp) {

                ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.Task_TransferQueueAndSystem: ", exp);
            }
            finally
            {
                LastTransferQueueTimerRun = DateTime.Now;
            }

            return resultTaskST;
        }


        //DELETED OBJECTS TIMER
        public void StartDeletedObjectsTimer()
        {
            // Arms the deleted objects timer as a one-shot with TimerInterval_Short, behind the
            // same ActiveDatatransfer and IsPreTimerDataLoaded gate as the other area timers, but
            // without broadcasting when the gate fails.
            try {

                if (DeviceData.ActiveDatatransfer && IsPreTimerDataLoaded)
                {
                    SetDeletedObjectsTimerToStop = false;

                    if (DeletedObjectsTimerModeDefinition != GlobalConstants.TimerInterval_Short && !IsDeletedObjectsTimerRunning || DeletedObjectsTimer == null || DeletedObjectsTimer.AutoReset == false)
                    {
                        //Var to stop repeating
                        DeletedObjectsTimerModeDefinition = GlobalConstants.TimerInterval_Short;

                        if (DeletedObjectsTimer == null)
                        {
                            DeletedObjectsTimer = RS_Timer.GetMainTimerComponent();
                            DeletedObjectsTimer.Elapsed += DeletedObjects_Timer;
                        }

                        if (DeletedObjectsTimer != null)
                        {
                            IsDeletedObjectsTimerActive = true;
                            DeletedObjectsTimer.Interval = DeletedObjectsTimerModeDefinition;
                            DeletedObjectsTimer.AutoReset = false;
                            DeletedObjectsTimer.Enabled = true;
                        }
                    }
                }

            }catch (Exception exp)
            {
                //No message necessary to user
                string errMsg = "Error in SELDANOR.MobileApps.Services.Backround.System5Service.StartDeletedObjectsTimer: " + exp.Message + Environment.NewLine + exp.StackTrace;

                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
            }
        }

        /// <summary>
        /// Clears a pending soft stop and re-arms the timer with TimerInterval_Short if it is idle.
        /// </summary>
        public void RefreshDeletedObjectsTimer()
        {
            try {

                if (DeviceData.ActiveDatatransfer && IsPreTimerDataLoaded)
                {
                    SetDeletedObjectsTimerToStop = false;

                    if (!IsDeletedObjectsTimerRunning && (!IsDeletedObjectsTimerActive || DeletedObjectsTimer == null || DeletedObjectsTimer.AutoReset == false))
                    {
                        //Var to stop repeating
                        DeletedObjectsTimerModeDefinition = GlobalConstants.TimerInterval_Short;

                        if (DeletedObjectsTimer == null)
                        {
                            DeletedObjectsTimer = RS_Timer.GetMainTimerComponent();
                            DeletedObjectsTimer.Elapsed += DeletedObjects_Timer;
                        }

                        if (DeletedObjectsTimer != null)
                        {
                            IsDeletedObjectsTimerActive = true;
                            DeletedObjectsTimer.Interval = DeletedObjectsTimerModeDefinition;
                            DeletedObjectsTimer.AutoReset = false;
                            DeletedObjectsTimer.Enabled = true;
                        }
                    }
                }

            }catch (Exception exp)
            {
                //No message necessary to user
                string errMsg = "Error in SELDANOR.MobileApps.Services.Backround.System5Service.RefreshDeletedObjectsTimer: " + exp.Message + Environment.NewLine + exp.StackTrace;

                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
            }
        }
        
        /// <summary>
        /// Deleted objects counterpart of StopMainTimerOnSoftMode. It logs into the service's own
        /// info buffer.
        /// </summary>
        public void StopDeletedObjectsTimerOnSoftMode(System.Timers.Timer thisSystemTimer_)
        {
            try {

                if (SetDeletedObjectsTimerToStop && DeletedObjectsTimer != null)
                {
                    DeletedObjectsTimer.AutoReset = false;
                    DeletedObjectsTimer.Enabled = false;
                    if (thisSystemTimer_ != null)
                    {
                        StopDefaultTimerOnSoftMode(thisSystemTimer_);
                    }

                    IsDeletedObjectsTimerActive = false;
                    IsDeletedObjectsTimerRunning = false;

                    if (BaseSystemData.InformationLayer.AddToInfoLogs(System5ServiceInfoLogs, "Deleted Objects Timer No. " + DeletedObjectsTimerCount.ToString() + " disabled" + Environment.NewLine, true))
                    {
                        System5ServiceInfoLogs = new List<InfoLogs>();
                    }
                }

            }catch (Exception exp)
            {
                //No message necessary to user
                string errMsg = "Error in SELDANOR.MobileApps.Services.Backround.System5Service.StopDeletedObjectsTimerOnSoftMode: " + exp.Message + Environment.NewLine + exp.StackTrace;

                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
            }
        }

        /// <summary>
        /// Same guard and queuing as the other handlers. Task_DeleteObjects stamps
        /// LastDeletedObjectsTimerRun itself.
        /// </summary>
        public void DeletedObjects_Timer(object sender, EventArgs e)
        {
            if (IsDeletedObjectsTimerRunning) { return; }

            IsDeletedObjectsTimerRunning = true;

            try {

                ThreadPool.QueueUserWorkItem(new WaitCallback(System5Service_DeletedObjectsTimer =>
                {
                    try
                    {
                        System.Timers.Timer cm = (System.Timers.Timer)sender;

                        string cmLog = DeletedObjectsTimerCount.ToString();

                        if (SetDeletedObjectsTimerToStop)
                        {
                            StopDeletedObjectsTimerOnSoftMode(cm);
                        }
                        else {

                            BaseSystemData.InformationLayer.AddToInfoLogs(System5ServiceInfoLogs, "Deleted Objects Timer No. " + cmLog + " started" + Environment.NewLine, false);

                            Task_DeleteObjects();

                            // false is passed whatever was deleted, so after each tick the timer
                            // runs on the configured hour-based interval.
                            SetAutoInterval(false, ClientEnums.Service_UI_Area.DeletedObjects, cm);

                            if (BaseSystemData.InformationLayer.AddToInfoLogs(System5ServiceInfoLogs, "Deleted Objects Timer No. " + cmLog + " finished" + Environment.NewLine, true))
                            {
                                System5ServiceInfoLogs = new List<InfoLogs>();
                            }
                        }

                    }
                    catch (Exception exp)
                    {
                        //No message or exception necessary to user
                        string errorResult = "Error in SELDANOR.MobileApps.Services.Backround.System5Service.DeletedObjects_Timer (ThreadPool): " + exp.Message + Environment.NewLine + exp.StackTrace;

                        BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorResult, true);
                    }
                    finally
                    {
                        DeletedObjectsTimerCount += 1;
                        IsDeletedObjectsTimerRunning = false;
                    }
                }));

            }
            catch (Exception exp) {

                IsDeletedObjectsTimerRunning = false;

                //No message or exception necessary to user
                string errorResult = "Error in SELDANOR.MobileApps.Services.Backround.System5Service.DeletedObjects_Timer: " + exp.Message + Environment.NewLine + exp.StackTrace;

                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorResult, true);
            }
        }

        /// <summary>
        /// Applies the deletions listed by TransqDataLayer.Task_DeletedObjects to local data,
        /// dispatching on ObjectType: 1 goes to the message layer, 2 to the address layer, and 33
        /// to the calendar layer plus its appointments. Other types count as handled and produce no
        /// warning. Each failed delete is logged as a warning, and the loop continues with the next
        /// object.
        /// </summary>
        public void Task_DeleteObjects()
        {
            try {

                List<DeletObject> dOs = TransqDataLayer.Task_DeletedObjects();

                if (dOs != null && dOs.Count > 0)
                {
                    bool isDeleteExc = false;

                    foreach (var dO in dOs)
                    {
                        //MSG
                        if (dO.ObjectType == 1)
                        {
                            isDeleteExc = MsgDataLayer.DeleteMessage(dO.ObjectID);

                            if (isDeleteExc)
                            {
                                // Message deletions are logged only when CreateInfoLogs is
                                // enabled. Address and calendar deletions are logged regardless.
                                if(DeviceData != null && DeviceData.CreateInfoLogs)
                                {
                                    BaseSystemData.InformationLayer.AddToInfoLogs(System5ServiceInfoLogs, "Delete message with ID '" + dO.ObjectID.ToString() + "' on db successful!" + Environment.NewLine, false);
                                }
                            }
                        }
                        //AD
                        else if (dO.ObjectType == 2)
                        {
                            isDeleteExc = AddrDataLayer.DeleteAddress(dO.ObjectID);

                            if (isDeleteExc)
                            {
                                BaseSystemData.InformationLayer.AddToInfoLogs(System5ServiceInfoLogs, "Delete address with ID '" + dO.ObjectID.ToString() + "' on db successful!" + Environment.NewLine, false);
                            }
                        }
                        //CALE
                        else if (dO.ObjectType == 33)
                        {
                            // The calendar entry is deleted with false as second argument. Its
                            // appointments are removed only after that succeeded, and their result
                            // is not checked.
                            isDeleteExc = CalDataLayer.DeleteCalendar(dO.ObjectID, false);

                            if (isDeleteExc)
                            {
                                //Remove Appoint IF deleted root calendar entries or keep appoints for occurs
                                AppointDataLayer.DeleteAppointmentsByCalendarId(dO.ObjectID, false);
                                if (isDeleteExc)
                                {
                                    BaseSystemData.InformationLayer.AddToInfoLogs(System5ServiceInfoLogs, "Delete calendar entrie with ID '" + dO.ObjectID.ToString() + "' on db successful!" + Environment.NewLine, false);
                                }
                            }
                        }
                        else
                        {
                            isDeleteExc = true;
                        }


                        // A failed delete is recorded as a warning in the info log rather than as
                        // an exception.
                        if (!isDeleteExc)
                        {
                            string resultError = "Warning in SELDANOR.MobileApps.Services.Backround.System5Service.Task_DeleteObjects: " + Environment.NewLine + "Cannot delete object with ID: " + dO.ObjectID.ToString() + Environment.NewLine + " and Object-Type: " + dO.ObjectType.ToString();
                            BaseSystemData.InformationLayer.AddToInfoLogs(System5ServiceInfoLogs, resultError, false);
                        }
                    }
                }

            }catch (Exception exp)
            {
                string errMsg = "Error in SELDANOR.MobileApps.Services.Backround.System5Service.Task_DeleteObjects: " + exp.Message + Environment.NewLine + exp.StackTrace;

                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
            }
            finally
            {
                LastDeletedObjectsTimerRun = DateTime.Now;
            }
        }

        /// <summary>
        /// Broadcasts a module/action pair to the UI receiver as an intent with the
        /// GlobalConstants.ServiceBroadcastReceiverName action and "module" and "action" int
        /// extras. The Monitor.Enter overload with a ref flag records whether the lock was taken,
        /// so the finally block exits only a lock that is actually held, even when sending throws.
        /// </summary>
        public void SendResultToBroadcastReceiver(int moduleValue, int actionValue)
        {
            //lock to be thread safe
            bool gotLock = false;
            try
            {
                System.Threading.Monitor.Enter(System5Service_LockObject, ref gotLock);
                if (gotLock)
                {
                    Intent intent = new Intent(GlobalConstants.ServiceBroadcastReceiverName);
                    intent.PutExtra("module", moduleValue);
                    intent.PutExtra("action", actionValue);
                    
                    SendBroadcast(intent);
                }

            }catch (Exception exp)
            {
                ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.SendResultToBroadcastReceiver: ", exp);
            }
            finally
            {
                if (gotLock)
                {
                    Monitor.Exit(System5Service_LockObject);
                }
            }
        }
        
        /// <summary>
        /// Same as the short overload, plus a "serializedData" string and a
        /// "receiveToastNotificationToUI" flag for the receiver. The string is null when there is
        /// no payload; in this class, non-null values are JSON arrays of GUIDs.
        /// </summary>
        public void SendResultToBroadcastReceiver(int moduleValue, int actionValue, string serializedObject, bool receiveToastNotificationToUI)
        {
            //lock to be thread safe
            bool gotLock = false;
            try
            {
                System.Threading.Monitor.Enter(System5Service_LockObject, ref gotLock);
                if (gotLock)
                {
                    Intent intent = new Intent(GlobalConstants.ServiceBroadcastReceiverName);
                    intent.PutExtra("module", moduleValue);
                    intent.PutExtra("action", actionValue);
                    intent.PutExtra("serializedData", serializedObject);
                    intent.PutExtra("receiveToastNotificationToUI", receiveToastNotificationToUI);

                    SendBroadcast(intent);
                }

            }catch (Exception exp)
            {
                ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.SendResultToBroadcastReceiver: ", exp);
            }
            finally
            {
                if (gotLock)
                {
                    Monitor.Exit(System5Service_LockObject);
                }
            }
        }

        /// <summary>
        /// Returns the configured device ID, falling back to DataUtil.GetUUID when device data is
        /// missing or its ID is empty. A null DeviceData throws inside the inner try and is
        /// ignored, which leads to the fallback. If both fail, the empty string is returned.
        /// </summary>
        public string GetDeviceID()
        {

            string deviceId = string.Empty;
            try {

                try {

                    deviceId = DeviceData.DeviceID;
                }
                catch {

                }

                if (string.IsNullOrEmpty(deviceId))
                {
                    deviceId = DataUtil.GetUUID(this);
                }

            }catch (Exception exp)
            {
                ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.System5Service.GetDeviceID: ", exp);
            }

            return deviceId;
        }

        /// <summary>
        /// Central error path. It formats the area, message and stack trace and passes them to the
        /// exception layer. If that fails, the second error is written to the Android log, and any
        /// failure there is swallowed, so this call itself does not throw.
        /// </summary>
        protected void ExceptionHandling(string area, Exception exp)
        {
            try {
                string exResult = area + exp.Message + Environment.NewLine + exp.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exResult, true);

            }catch(Exception exp2) {

                try {
                    string exResult = exp2.Message + Environment.NewLine + exp2.StackTrace;

                    Log.Error("SELDANOR.MobileApps.Services.Backround.System5Service.ExceptionHandling (catch)", exResult);
                }
                catch { }

            }
        }
        #endregion
    }
}
