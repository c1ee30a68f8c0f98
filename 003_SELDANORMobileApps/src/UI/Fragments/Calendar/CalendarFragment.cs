/*
 * Shows a month calendar picker above a grid of appointments for the selected access book,
 * optionally filtered by search text. OnResume registers the fragment with CalendarViewModel,
 * rebuilds the visible month, restores the selected book and date, and either lays out cached
 * appointments at once or lets a worker thread wait on the background service's data state first.
 * Most user actions end in the same pair of calls: one marks appointment days on the picker in
 * portrait, and the other filters, sorts and groups appointments for the grid adapter.
 * CalendarInstance holds the visible month, and the first and last visible days are derived from
 * it. Grid building is serialized through CalendarFragmentLockObject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content.Res;
using Android.Text;
using Android.Views;
using Android.Widget;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.DataObjects.DeviceSystem;
using SELDANOR.MobileApps.Data.ViewModel.Calendar;
using SELDANOR.MobileApps.Data.ViewModel.Comm;
using SELDANOR.MobileApps.Data.ViewModel.Config;
using SELDANOR.MobileApps.UI.Adapter;
using SELDANOR.MobileApps.UI.Controls;
using SELDANOR.MobileApps.Utils;
using SELDANOR.MobileData.DataObjects.Books;
using SELDANOR.MobileData.DataObjects.Calendar;
using MeldeVel.TimesSquare;
using Java.Util;
using Orientation = Android.Content.Res.Orientation;

namespace SELDANOR.MobileApps.UI.Fragments.Calendar
{
  public class CalendarFragment : Fragment
  {
    /// <summary>
    /// The month the picker shows. It is changed in place by the UpdateCalendarDrawable overloads
    /// and, after each of them, is left on the last day of that month at whatever time of day it
    /// already carried.
    /// </summary>
    Java.Util.Calendar calendarInstance = Java.Util.Calendar.Instance;

    private AppointmentGridAdapter calendarAdapter;

    /// <summary>
    /// Set only by UpdateCalendarDrawable(selectionMode): day 1 of CalendarInstance's month at
    /// CalendarInstance's time of day. It serves as the start of the highlight range and as the
    /// lower bound when deciding whether a date needs the picker rebuilt.
    /// </summary>
    private Java.Util.Date firstDayOfVisibleMonth;

    /// <summary>
    /// Last day of the visible month at CalendarInstance's time of day, for example 31 May at the
    /// clock time the calendar held. It is the upper bound for highlights and for the rebuild check
    /// in SetDateOnCalendar and SetActualDateOnCalendar.
    /// </summary>
    private Java.Util.Date lastDayOfVisibleMonth;

    /// <summary>
    /// Set and cleared around the Refresh menu command in
    /// ActionCalendarMainPopupMenu_MenuItemClick.
    /// </summary>
    private bool ifRefreshInUse;

    /// <summary>
    /// While true, the search TextChanged handler does nothing at all. In this class it is only
    /// read.
    /// </summary>
    private bool preventMultipleGridViewCreation;

    /// <summary>
    /// True from the moment a search debounce worker is queued until its UI callback finishes or
    /// the worker fails. While it is true, further keystrokes only raise EventCount.
    /// </summary>
    private bool isEventTimerStarted;

    /// <summary>
    /// Count of qualifying search keystrokes that the debounce worker has not yet consumed. It is
    /// raised on the UI thread and lowered by one every 500 ms on the worker thread.
    /// </summary>
    private int eventCount;

    /// <summary>
    /// Taken with Monitor by CreateGridView and SetDataToGridView. Monitor locks are reentrant, so
    /// SetDataToGridView can take it again when CreateGridView, which already holds it, calls it on
    /// the same thread.
    /// </summary>
    object calendarFragmentLockObject = new object();

    object onStartFragmentLockObject = new object();

    public AppointmentGridAdapter CalendarAdapter
    {
      get { return calendarAdapter; }
      set { calendarAdapter = value; }
    }

    /// <summary>
    /// Java.Util.Calendar.Instance returns a new calendar set to the current moment. The getter
    /// recreates one if the field was set to null, so callers always get a calendar to Add or Set
    /// on.
    /// </summary>
    public Java.Util.Calendar CalendarInstance
    {
      get
      {
        if (calendarInstance == null)
        {
          calendarInstance = Java.Util.Calendar.Instance;
        }

        return calendarInstance;
      }
      set { calendarInstance = value; }
    }

    public Java.Util.Date FirstDayOfVisibleMonth
    {
      get { return firstDayOfVisibleMonth; }
      set { firstDayOfVisibleMonth = value; }
    }

    public Java.Util.Date LastDayOfVisibleMonth
    {
      get { return lastDayOfVisibleMonth; }
      set { lastDayOfVisibleMonth = value; }
    }

    public bool IfRefreshInUse
    {
      get { return ifRefreshInUse; }
      set { ifRefreshInUse = value; }
    }

    public bool PreventMultipleGridViewCreation
    {
      get { return preventMultipleGridViewCreation; }
      set { preventMultipleGridViewCreation = value; }
    }

    public bool IsEventTimerStarted
    {
      get { return isEventTimerStarted; }
      set { isEventTimerStarted = value; }
    }

    public int EventCount
    {
      get { return eventCount; }
      set { eventCount = value; }
    }

    /// <summary>
    /// The field initializer already creates the object. The null check only matters if the field
    /// is cleared, and it keeps Monitor.Enter and Monitor.Exit on a non-null object.
    /// </summary>
    public object CalendarFragmentLockObject
    {
      get
      {
        if (calendarFragmentLockObject == null)
        {
          calendarFragmentLockObject = new object();
        }

        return calendarFragmentLockObject;
      }
    }

    public object OnStartFragmentLockObject
    {
      get
      {
        if (onStartFragmentLockObject == null)
        {
          onStartFragmentLockObject = new object();
        }

        return onStartFragmentLockObject;
      }
    }

    /// <summary>
    /// Inflates CalendarLayout and attaches every click, selection and text handler used below. If
    /// any lookup or subscription throws, the error is reported and the partly wired view is still
    /// returned, so handlers attached after the failing line stay unattached.
    /// </summary>
    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
    {
      base.OnCreateView(inflater, container, savedInstanceState);

      View content = inflater.Inflate(Resource.Layout.CalendarLayout, container, false);

      try
      {
        Activity.ActionBar.Show();
        RS_ActionBar.ReplaceActionTab(Activity.ActionBar.SelectedTab, this);

        content.FindViewById<Button>(Resource.Id.Button_Menu_CalendarMainView).Click += Button_Menu_CalendarMainView_Click;

        content.FindViewById<Button>(Resource.Id.Button_MagnifyingGlass_CalendarMainView).Click += Button_MagnifyingGlass_CalendarMainView_Click;

        content.FindViewById<Button>(Resource.Id.Button_SelectBook_CalendarMainView).Click += Button_SelectBook_CalendarMainView_Click;

        content.FindViewById<CalendarPickerView>(Resource.Id.CalendarLayoutView).DateSelected += CalendarLayoutView_DateSelected;

        content.FindViewById<Button>(Resource.Id.Button_Next_CalendarLayoutView).Click += Button_Next_CalendarLayoutView_Click;

        content.FindViewById<Button>(Resource.Id.Button_Previews_CalendarLayoutView).Click += Button_Previews_CalendarLayoutView_Click;

        content.FindViewById<GridView>(Resource.Id.CalendarGridView).ItemClick += CalGridView_ItemClick;

        content.FindViewById<Button>(Resource.Id.Button_BackSearchBar_CalendarMainView).Click += Button_BackSearchBar_CalendarMainView_Click;

        content.FindViewById<EditText>(Resource.Id.EditText_SearchCalendar_CalendarMainView).TextChanged += EditText_SearchCalendar_CalendarMainView_TextChanged;

        content.FindViewById<ImageView>(Resource.Id.Button_ClearListOfSearchCalendar_CalendarMainView).Click += Button_ClearListOfSearchCalendar_CalendarMainView_Click;
      }
      catch (Exception e)
      {
        string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.OnCreateView: " + e.Message + System.Environment.NewLine + e.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
      }

      return content;
    }

    public override void OnStart()
    {
      base.OnStart();
    }

    /// <summary>
    /// Runs each time the fragment comes to the front. Its steps run in order: register with the
    /// view model, rebuild the month, restore the book label, re-enter search mode, lay out the
    /// data (at once, or after a worker waits on the service), restore the selected date, and
    /// update the task bar.
    /// </summary>
    public override void OnResume()
    {
      // Captured by the worker and by its UI-thread callback. It stays 0 unless the polling loop
      // reads a value from the service, and with 0 the callback only dismisses the dialog.
      int dataActionDefinition = 0;

      base.OnResume();

      try
      {
        if (BaseSystemData.ConnectToAndroidService())
        {
          if (BaseSystemData.System5MobileBackroundServices != null)
          {
            BaseSystemData.System5MobileBackroundServices.Foreground_UI_Area = ClientEnums.UI_Area.CalendarFragment;
            // The user has the calendar in front of them: the notification counts from here on.
            BaseSystemData.System5MobileBackroundServices.CalDataLayer.AllNewCalendarEntriesFromWCFCount = 0;
          }
        }

        // The visited-fragment list is reset and restarted with this instance, and MainFragment
        // points the view model at this fragment.
        CalendarViewModel.ResetVisitedFragments();
        CalendarViewModel.ValidateAndAddToListOfVisitedFragments(this);
        CalendarViewModel.MainFragment = this;

        // Adding 0 months leaves CalendarInstance where it was and only recomputes the first and
        // last visible days and re-initialises the picker. On the first resume that is the current
        // month; later resumes keep the month last shown, because the field lives as long as the
        // fragment.
        UpdateCalendarDrawable(CalendarField.Month, 0, CalendarPickerView.SelectionMode.Single);

        List<IAccessBook> accessBooks = CalendarViewModel.AccessBooks;
        if (accessBooks != null && accessBooks.Count > 0)
        {
          DeviceConfig deviceConfig_ = BaseSystemData.DeviceData;

          IAccessBook accessBook = null;
          // Guid.Empty in SelectedCalendarBook is treated as "no stored choice", so the lookup is
          // skipped.
          if (deviceConfig_ != null && deviceConfig_.SelectedCalendarBook != Guid.Empty)
          {
            accessBook = accessBooks.Find(i => i.ID() == deviceConfig_.SelectedCalendarBook);

            if (accessBook != null)
            {
              CalendarViewModel.SelectedAccessBook = accessBook;
            }
          }

          Button button_SelectBook = View.FindViewById<Button>(Resource.Id.Button_SelectBook_CalendarMainView);
          // When the stored book is missing or not found, the button shows the first book's name,
          // but SelectedAccessBook keeps its previous value. CreateGridView later overwrites the
          // label from SelectedAccessBook if that is set, or else selects the first book.
          if (accessBook == null)
          {
            button_SelectBook.Text = accessBooks.FirstOrDefault().Name();
          }
          else
          {
            button_SelectBook.Text = accessBook.Name();
          }
        }

        // Re-opens the search bar if search mode was active when the user left the fragment.
        ToggleMenu();

        // Cached appointments are laid out at once. Without them, a worker is started only when
        // the service connection reports IsConnected; otherwise nothing is laid out here.
        if (CalendarViewModel.AllAppointments != null && CalendarViewModel.AllAppointments.Count > 0)
        {
          ValidateOrientation();
        }
        else if (BaseSystemData.System5MobileBackroundServicesConnection.IsConnected)
        {
          MainActivity mainActivity = (MainActivity)Activity;

          // The progress dialog is shown only on the first check. The finally block on the UI
          // thread dismisses it either way.
          if (CalendarViewModel.FirstTimeCheck)
          {
            ((MainActivity)Activity).ProgressDialog.Show();
          }

          ThreadPool.QueueUserWorkItem(CalendarFragment_OnResume =>
          {
            try
            {
              // Takes the service from the binder if the shared reference has not been filled yet,
              // so the polling loop below can read CalDataLayer.
              if (BaseSystemData.System5MobileBackroundServices == null)
              {
                BaseSystemData.System5MobileBackroundServices = BaseSystemData.System5MobileBackroundServicesConnection.ServiceBinder.ActualService;
              }

              if (CalendarViewModel.FirstTimeCheck)
              {
                // Polls the service's DataActionDefinition up to 11 times (i from 0 to 10),
                // sleeping one second after each miss, so the wait is at most about 11 seconds.
                // Any of 1, 2, 3 or 4 ends the loop early: for example, a 2 on the third read
                // stops it after about two seconds.
                for (int i = 0; i <= 10; i++)
                {
                  if (BaseSystemData.System5MobileBackroundServices != null)
                  {
                    dataActionDefinition = BaseSystemData.System5MobileBackroundServices.CalDataLayer.DataActionDefinition;
                  }

                  if (dataActionDefinition == 1 ||
                      dataActionDefinition == 2 ||
                      dataActionDefinition == 4 ||
                      dataActionDefinition == 3)
                  {
                    break;
                  }
                  else
                  {
                    Thread.Sleep(1000);

                    if (i > 10)
                    {
                      break;
                    }
                  }
                }
              }

              // Cleared after the first pass, so later resumes skip both the dialog and the
              // polling. On those resumes dataActionDefinition stays 0, and the callback below
              // only dismisses the dialog.
              if (CalendarViewModel.FirstTimeCheck)
              {
                CalendarViewModel.FirstTimeCheck = false;
              }
            }
            catch (Exception ex)
            {
              string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.OnResume (ThreadPool): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
              BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
            finally
            {
              // Back on the UI thread: 4 shows the no-local-entries toast, and 1 or 2 lays out the
              // view through ValidateOrientation. 3, the value SetDataToGridView writes after
              // filling the grid, and 0 lead only to the dialog being dismissed.
              mainActivity.RunOnUiThread(() =>
              {
                try
                {
                  mainActivity.ProgressDialog.Dismiss();

                  if (dataActionDefinition == 4)
                  {
                    Toast.MakeText(Android.App.Application.Context, "No calendar entries on local storage!", ToastLength.Long).Show();
                  }
                  else if (dataActionDefinition == 1 ||
                      dataActionDefinition == 2)
                  {
                    ValidateOrientation();
                  }
                }
                catch (Exception ex)
                {
                  string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.OnResume (RunOnUiThread): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                  BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
                }
              });
            }
          });
        }

        // Restores the last chosen day. SetDateOnCalendar rebuilds the picker first when that day
        // lies outside the visible month.
        if (CalendarViewModel.SelectedDate != null)
        {
          SetDateOnCalendar(CalendarViewModel.SelectedDate);
        }

        SetInformationArea();
      }
      catch (Exception e)
      {
        string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.OnResume: " + e.Message + System.Environment.NewLine + e.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
      }
    }

    /// <summary>
    /// Hides the soft keyboard opened for the search field, so it does not stay up over the next
    /// screen.
    /// </summary>
    public override void OnStop()
    {
      base.OnStop();

      try
      {
        RS_KeyBoard.HideKeyboard(Activity, View.FindViewById<EditText>(Resource.Id.EditText_SearchCalendar_CalendarMainView));
      }
      catch (Exception ex)
      {
        string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.OnStop: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
      }
    }

    /// <summary>
    /// Method to update the view from external source
    /// </summary>
    /// <param name="showToastNotification"> Flag if the toast from message is to show</param>
    public void UpdateViewFromExternal(bool showToastNotification)
    {
      try
      {
        Activity.RunOnUiThread(() =>
        {
          try
          {
            SetCalendarOrientationAndUpdateDataOnCalendar();
            SetGridViewOrientationAndCreateGridView();

            if (showToastNotification)
            {
              Toast.MakeText(Activity, GlobalConstants.Info_SynchronisationComplete, ToastLength.Long).Show();
            }
          }
          catch (Exception ex)
          {
            string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.UpdateViewFromExternal (RunOnUiThread): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
            BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
          }
        });
      }
      catch (Exception ex)
      {
        string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.UpdateViewFromExternal: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
      }
    }

    /// <summary>
    /// Rotations reach the fragment here, and the whole layout is recomputed for the new
    /// orientation.
    /// </summary>
    public override void OnConfigurationChanged(Configuration newConfig)
    {
      base.OnConfigurationChanged(newConfig);

      try
      {
        ValidateOrientation();
      }
      catch (Exception e)
      {
        string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.OnConfigurationChanged: " + e.Message + System.Environment.NewLine + e.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
      }
    }

    /// <summary>
    /// Sets the data to the screen for orientation
    /// </summary>
    public void ValidateOrientation()
    {
      try
      {
        Orientation orientation = VisualUtil.GetOrientation();

        View informationBarLayout = View.FindViewById(Resource.Id.LinearLayout_ActualBookInformationBar);

        GridView appointmentGridView = View.FindViewById<GridView>(Resource.Id.CalendarGridView);

        switch (orientation)
        {
          case Orientation.Portrait:
            {
              informationBarLayout.Visibility = ViewStates.Visible;

              ((RelativeLayout.LayoutParams)appointmentGridView.LayoutParameters).TopMargin = -50;
              break;
            }
          case Orientation.Landscape:
            {
              informationBarLayout.Visibility = ViewStates.Gone;

              ((RelativeLayout.LayoutParams)appointmentGridView.LayoutParameters).TopMargin = 0;
              break;
            }
          default:
            {
              informationBarLayout.Visibility = ViewStates.Visible;

              ((RelativeLayout.LayoutParams)appointmentGridView.LayoutParameters).TopMargin = -50;
              break;
            }
        }

        // The orientation is saved before the rebuild. The two calls below query VisualUtil again
        // rather than using this value.
        UserConfigViewModel.SavedDeviceOrientation = orientation;

        SetCalendarOrientationAndUpdateDataOnCalendar();
        SetGridViewOrientationAndCreateGridView();
      }
      catch (Exception e)
      {
        string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.ValidateOrientation: " + e.Message + System.Environment.NewLine + e.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
      }
    }

    /// <summary>
    /// Sets the calendar orientation and update data on calendar.
    /// </summary>
    private void SetCalendarOrientationAndUpdateDataOnCalendar()
    {
      try
      {
        Orientation orientation = VisualUtil.GetOrientation();
        if (orientation == Orientation.Portrait)
        {
          UpdateDataOnCalendar();
        }
      }
      catch (Exception ex)
      {
        string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.SetCalendarOrientationAndUpdateDataOnCalendar: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
      }
    }

    /// <summary>
    /// Sets the grid view orientation and create grid view.
    /// </summary>
    private void SetGridViewOrientationAndCreateGridView()
    {
      try
      {
        Orientation orientation = VisualUtil.GetOrientation();
        if (orientation == Orientation.Portrait)
        {
          CreateGridView(orientation);
        }
        else if (orientation == Orientation.Landscape)
        {
          CreateGridView(orientation);
        }
        else
        {
          CreateGridView(orientation);
        }
      }
      catch (Exception e)
      {
        string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.SetGridViewOrientationAndCreateGridView: " + e.Message + System.Environment.NewLine + e.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
      }
    }

    /// <summary>
    /// Builds the set of days to mark on the picker. It takes the search-filtered appointments,
    /// gets their dates within the visible month from RS_Calendar, removes today, and posts the
    /// highlight to the UI thread after a short delay.
    /// </summary>
    private void UpdateDataOnCalendar()
    {
      DateTime today_;
      List<Java.Util.Date> datesInRange_;

      try
      {
        List<Appointment> appointments = new List<Appointment>();

        datesInRange_ = new List<Java.Util.Date>();

        appointments = GetAppointmentsBySearchConditions(CalendarViewModel.SelectedAppointments);

        datesInRange_ = RS_Calendar.GetAppointmentsInDateRange(appointments, FirstDayOfVisibleMonth, LastDayOfVisibleMonth);

        today_ = DateTime.Now;

        List<DateTime> datesInRangeSystemDateTimes = DataUtil.ConvertJavaDatesToSystemDateTimes(datesInRange_);
        if (datesInRangeSystemDateTimes != null && datesInRangeSystemDateTimes.Count > 0)
        {
          // Sorting only affects the result when today is removed, because only then is the list
          // converted back to Java dates. For example, appointments on the 3rd, 12th (today) and
          // 20th leave the 3rd and 20th highlighted.
          datesInRangeSystemDateTimes.Sort();

          if (datesInRangeSystemDateTimes.Exists(i => i.Date == today_.Date))
          {
            datesInRangeSystemDateTimes.RemoveAll(i => i.Date == today_.Date);

            datesInRange_ = DataUtil.ConvertSystemDateTimesToJavaDates(datesInRangeSystemDateTimes);
          }
        }

        // The worker waits 250 ms and then posts to the UI thread, so the highlight runs after the
        // UI-thread handler that asked for it has finished, including any picker Init done there.
        // SetHighlightDays clears old marks first, so repeated calls do not pile up.
        DataUtil.RunActionInThread(() =>
        {
          Thread.Sleep(250);

          Action runOnCalendarGridView = () => { SetHighlightDays(datesInRange_); };

          DataUtil.RunActionOnUiThread(Activity, runOnCalendarGridView);
        });
      }
      catch (Exception e)
      {
        string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.UpdateDataOnCalendar: " + e.Message + System.Environment.NewLine + e.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
      }
    }

    /// <summary>
    /// Sets calendar on first view so the selected date is the actual date
    /// </summary>
    private void SetActualDateOnCalendar()
    {
      try
      {
        Java.Util.Date date_tmp = new Java.Util.Date();

        if (!date_tmp.After(FirstDayOfVisibleMonth) || !date_tmp.Before(LastDayOfVisibleMonth))
        {
          // CalendarInstance is reset to a new calendar before UpdateCalendarDrawable sets its
          // year, month and day from date_tmp.
          CalendarInstance = Java.Util.Calendar.Instance;

          UpdateCalendarDrawable(date_tmp, CalendarPickerView.SelectionMode.Single);
        }

        View.FindViewById<CalendarPickerView>(Resource.Id.CalendarLayoutView).SelectDate(date_tmp);

        CalendarViewModel.SelectedDate = date_tmp;
      }
      catch (Exception e)
      {
        string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.GetDateNow (as Java.Util.Date): " + e.Message + System.Environment.NewLine + e.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
      }
    }

    /// <summary>
    /// Sets the first date of month on calendar.
    /// </summary>
    private void SetFirstDateOfMonthOnCalendar()
    {
      try
      {
        View.FindViewById<CalendarPickerView>(Resource.Id.CalendarLayoutView).SelectDate(FirstDayOfVisibleMonth);

        CalendarViewModel.SelectedDate = FirstDayOfVisibleMonth;
      }
      catch (Exception e)
      {
        string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.SetFirstDateOfMonthOnCalendar: " + e.Message + System.Environment.NewLine + e.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
      }
    }

    /// <summary>
    /// Same rebuild-then-select pattern as SetActualDateOnCalendar, for any date. The picker is
    /// re-initialised around the date's month when the date is not strictly inside the current
    /// visible range. The date is then selected and stored in the view model for CreateGridView and
    /// later resumes.
    /// </summary>
    private void SetDateOnCalendar(Java.Util.Date date)
    {
      try
      {
        if (!date.After(FirstDayOfVisibleMonth) || !date.Before(LastDayOfVisibleMonth))
        {
          UpdateCalendarDrawable(date, CalendarPickerView.SelectionMode.Single);
        }

        View.FindViewById<CalendarPickerView>(Resource.Id.CalendarLayoutView).SelectDate(date);

        CalendarViewModel.SelectedDate = date;
      }
      catch (Exception e)
      {
        string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.SetDateOnCalendar: " + e.Message + System.Environment.NewLine + e.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
      }
    }

    /// <summary>
    /// Updates the calendar drawable and datasource.
    /// </summary>
    /// <param name="calendarField">Calendar field.</param>
    /// <param name="newIntTime">Int time new.</param>
    private void UpdateCalendarDrawable(Java.Util.CalendarField calendarField, int newIntTime, CalendarPickerView.SelectionMode selectionMode)
    {
      try
      {
        CalendarInstance.Add(calendarField, newIntTime);

        UpdateCalendarDrawable(selectionMode);
      }
      catch (Exception ex)
      {
        string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.UpdateCalendarDrawable: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
      }
    }

    /// <summary>
    /// Updates the calendar drawable.
    /// </summary>
    /// <param name="selectedDate">Selected date.</param>
    /// <param name="selectionMode">Selection mode.</param>
    private void UpdateCalendarDrawable(Java.Util.Date selectedDate, CalendarPickerView.SelectionMode selectionMode)
    {
      try
      {
        DateTime selectedDateAsSystemDateTime = DataUtil.ConvertJavaDateToSystemDateTime(selectedDate);

        // Java calendar months count from 0 while .NET months count from 1. For example, 15 March
        // 2024 becomes Set(2024, 2, 15). The time of day is not changed by this Set.
        CalendarInstance.Set(selectedDateAsSystemDateTime.Year, selectedDateAsSystemDateTime.Month - 1, selectedDateAsSystemDateTime.Day);

        UpdateCalendarDrawable(selectionMode);
      }
      catch (Exception e)
      {
        string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.UpdateCalendarDrawable (2): " + e.Message + System.Environment.NewLine + e.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
      }
    }

    /// <summary>
    /// Updates the calendar drawable.
    /// </summary>
    /// <param name="selectionMode">Selection mode.</param>
    private void UpdateCalendarDrawable(CalendarPickerView.SelectionMode selectionMode)
    {
      try
      {
        // The order matters: the day is set to the month's minimum (1) and read into
        // FirstDayOfVisibleMonth, then set to the month's actual maximum, for example 29 in
        // February 2024, and read into LastDayOfVisibleMonth. CalendarInstance ends on the last
        // day.
        CalendarInstance.Set(CalendarField.Date, CalendarInstance.GetActualMinimum(CalendarField.Date));

        FirstDayOfVisibleMonth = CalendarInstance.Time;

        CalendarInstance.Set(CalendarField.Date, CalendarInstance.GetActualMaximum(CalendarField.Date));

        LastDayOfVisibleMonth = CalendarInstance.Time;

        DateTime systemDateTimeLastDayOfVisibleMonth = DataUtil.ConvertJavaDateToSystemDateTime(LastDayOfVisibleMonth);
        // The picker's maximum becomes midnight of the day after the last visible day, so the
        // whole last day falls inside the picker's range. For example, 31 May at 14:05 becomes 1
        // June at 00:00.
        systemDateTimeLastDayOfVisibleMonth = systemDateTimeLastDayOfVisibleMonth.AddDays(1);
        systemDateTimeLastDayOfVisibleMonth = systemDateTimeLastDayOfVisibleMonth.Date;

        Java.Util.Date lastDayOfVisibleMonth_tmp = DataUtil.ConvertSystemDateTimeToJavaDate(systemDateTimeLastDayOfVisibleMonth);

        // Init resets the picker's range and selection state, so callers select a date again after
        // this.
        View.FindViewById<CalendarPickerView>(Resource.Id.CalendarLayoutView).Init(FirstDayOfVisibleMonth, lastDayOfVisibleMonth_tmp).InMode(selectionMode);
      }
      catch (Exception ex)
      {
        string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.UpdateCalendarDrawable (3): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
      }
    }

    /// <summary>
    /// Highlights appointment days in the calendar
    /// </summary>
    /// <param name="datesInRange"> Appointment dates</param>
    private void SetHighlightDays(List<Java.Util.Date> datesInRange)
    {
      try
      {
        CalendarPickerView calendarPickerView = View.FindViewById<CalendarPickerView>(Resource.Id.CalendarLayoutView);

        calendarPickerView.ClearHighlightedDates();

        if (datesInRange != null && datesInRange.Count > 0)
        {
          calendarPickerView.HighlightDates(datesInRange);
        }
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Creates the grid view.
    /// </summary>
    private void CreateGridView(Android.Content.Res.Orientation orientation)
    {
      try
      {
        Monitor.Enter(CalendarFragmentLockObject);

        List<Appointment> filteredAppointments = new List<Appointment>();
        List<Appointment> appointments = new List<Appointment>();
        List<Appointment> appointmentsNewDateGroupForDataGrid = new List<Appointment>();

        Button selectedAccessBook = View.FindViewById<Button>(Resource.Id.Button_SelectBook_CalendarMainView);

        DateTime selectedDate;

        // The day comes from the picker's current selection first, then the view model's stored
        // date, which is pushed back onto the picker, and finally the current time, which is
        // stored and pushed.
        Java.Util.Date actualSelectedDate = View.FindViewById<CalendarPickerView>(Resource.Id.CalendarLayoutView).SelectedDate;
        if (actualSelectedDate != null)
        {
          selectedDate = DataUtil.ConvertJavaDateToSystemDateTime(actualSelectedDate).ToLocalTime();
        }
        else if (CalendarViewModel.SelectedDate != null)
        {
          selectedDate = DataUtil.ConvertJavaDateToSystemDateTime(CalendarViewModel.SelectedDate).ToLocalTime();
          SetDateOnCalendar(CalendarViewModel.SelectedDate);
        }
        else
        {
          selectedDate = DateTime.Now.ToLocalTime();

          CalendarViewModel.SelectedDate = DataUtil.ConvertSystemDateTimeToJavaDate(selectedDate);

          SetDateOnCalendar(CalendarViewModel.SelectedDate);
        }

        // The book label is resolved in this order: SelectedAccessBook if set, then the device's
        // stored book if it appears in AccessBooks, then the first book, which also becomes
        // SelectedAccessBook. With no books and no selection the label is left unchanged.
        if (CalendarViewModel.SelectedAccessBook != null)
        {
          selectedAccessBook.Text = CalendarViewModel.SelectedAccessBook.Name();
        }
        else
        {
          List<IAccessBook> accessBooks = CalendarViewModel.AccessBooks;
          if (accessBooks != null && accessBooks.Count > 0)
          {
            DeviceConfig deviceConfig_ = BaseSystemData.DeviceData;
            if (deviceConfig_ != null && deviceConfig_.SelectedCalendarBook != Guid.Empty)
            {
              IAccessBook accessBook = accessBooks.Find(i => i.ID() == deviceConfig_.SelectedCalendarBook);
              if (accessBook != null)
              {
                CalendarViewModel.SelectedAccessBook = accessBook;
              }
            }
          }

          if (CalendarViewModel.SelectedAccessBook != null)
          {
            selectedAccessBook.Text = CalendarViewModel.SelectedAccessBook.Name();
          }
          else if (accessBooks != null && accessBooks.Count > 0)
          {
            IAccessBook accessBook = accessBooks.FirstOrDefault();
            if (accessBook != null)
            {
              CalendarViewModel.SelectedAccessBook = accessBook;

              selectedAccessBook.Text = accessBook.Name();
            }
          }
        }

        appointments = GetAppointmentsBySearchConditions(CalendarViewModel.SelectedAppointments);

        // Portrait shows only the selected day's appointments. Landscape and other orientations
        // start from the whole search-filtered list, copied into a new List.
        if (orientation == Android.Content.Res.Orientation.Portrait)
        {
          filteredAppointments = RS_Calendar.GetAppointmentsByDate(appointments, selectedDate);
        }
        else
        {
          filteredAppointments = new List<Appointment>(appointments);
        }

        if (filteredAppointments != null && filteredAppointments.Count > 0)
        {
          if (orientation == Android.Content.Res.Orientation.Landscape)
          {
            // Landscape drops appointments that start before 1 January 1970.
            DateTime minDateTimeOrientationLandscape_ = new DateTime(1970, 1, 1);

            filteredAppointments = filteredAppointments.FindAll(i => i.StartDate >= minDateTimeOrientationLandscape_);
          }

          // Sorts ascending by StartDate. LINQ orderby is a stable sort, so entries with equal
          // start times keep their source order.
          filteredAppointments = (from appointment in filteredAppointments
                                  orderby appointment.StartDate ascending
                                  select appointment).ToList();

          // Each appointment is replaced by the object Clone returns, with ID set from the source,
          // and the first entry of each new calendar day gets NewDateGroupForDataGrid. For
          // example, starts of 2 May 09:00, 2 May 14:00 and 4 May 08:00 are flagged true, false,
          // true. The first entry is always flagged because newGroupDate starts at
          // DateTime.MinValue.
          if (orientation == Android.Content.Res.Orientation.Landscape)
          {
            DateTime newGroupDate = DateTime.MinValue;

            foreach (Appointment appointment_Base in filteredAppointments)
            {
              Appointment appointment = (Appointment)appointment_Base.Clone();

              if (appointment != null)
              {
                appointment.ID = appointment_Base.ID;

                DateTime dateOfActualRecord = appointment_Base.StartDate.Date;

                newGroupDate = newGroupDate.Date;

                if (dateOfActualRecord > newGroupDate)
                {
                  appointment.NewDateGroupForDataGrid = true;

                  newGroupDate = new DateTime(dateOfActualRecord.Ticks);
                }

                // SelectedAppointment is re-pointed to the entry with the same ID in the new list,
                // so the adapter and IndexOf in SetSelectedRecord work with an object that is in
                // that list.
                if (CalendarViewModel.SelectedAppointment != null && appointment_Base.ID == CalendarViewModel.SelectedAppointment.ID)
                {
                  CalendarViewModel.SelectedAppointment = appointment;
                }
                
                appointmentsNewDateGroupForDataGrid.Add(appointment);
              }
            }
          }
          else
          {
            // Outside landscape, the sorted list goes to the grid without group flags.
            appointmentsNewDateGroupForDataGrid = new List<Appointment>(filteredAppointments);
          }
        }

        // Reached with an empty list when no appointment passes the filters; SetDataToGridView
        // then clears an existing adapter.
        SetDataToGridView(appointmentsNewDateGroupForDataGrid, selectedDate, orientation);
      }
      catch (Exception e)
      {
        string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.CreateGridView: " + e.Message + System.Environment.NewLine + e.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
      }
      finally
      {
        Monitor.Exit(CalendarFragmentLockObject);
      }
    }

    /// <summary>
    /// Get filtered appointments by search word in attributes
    /// </summary>
    /// <param name="originalAppointments"> List of appointments</param>
    /// <returns> Filtered List of appointments</returns>
    private List<Appointment> GetAppointmentsBySearchConditions(List<Appointment> originalAppointments)
    {
      List<Appointment> filteredAppointments = new List<Appointment>();

      try
      {
        string searchText = View.FindViewById<TextView>(Resource.Id.EditText_SearchCalendar_CalendarMainView).Text;
        int charCount = 0;
        if (DataUtil.ValidateLenghtFromString(searchText, 3, null, out charCount))
        {
          List<string> properties = CalendarViewModel.PropertiesToSearch;

          foreach (Appointment appointment in CalendarViewModel.SelectedAppointments)
          {
            // Lower-casing again on each pass gives the same text, so the comparison is
            // case-insensitive under the current culture.
            searchText = searchText.ToLower();

            foreach (string propertie in properties)
            {
              // Each name in PropertiesToSearch must be a public property of Appointment; a null
              // value counts as empty text. Otherwise the exception aborts the whole filter and an
              // empty or partial list is returned.
              string propertieValue = Convert.ToString(appointment.GetType().GetProperty(propertie).GetValue(appointment, null)).ToLower();

              if (propertieValue.Contains(searchText) || propertieValue.StartsWith(searchText))
              {
                filteredAppointments.Add(appointment);
                break;
              }
            }
          }
        }
        else
        {
          filteredAppointments = CalendarViewModel.SelectedAppointments;
        }
      }
      catch (Exception e)
      {
        string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.GetAppointmentsBySearchConditions: " + e.Message + System.Environment.NewLine + e.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
      }

      return filteredAppointments;
    }

    /// <summary>
    /// Sets the data to grid view.
    /// </summary>
    /// <param name="appointments">Appointments.</param>
    /// <param name="selectedDate">Selected date.</param>
    private void SetDataToGridView(List<Appointment> appointments, DateTime selectedDate, Orientation orientation)
    {
      try
      {
        Monitor.Enter(CalendarFragmentLockObject);

        if (appointments != null && appointments.Count > 0)
        {
          GridView calGridview = View.FindViewById<GridView>(Resource.Id.CalendarGridView);

          Appointment selectedAppointment = CalendarViewModel.SelectedAppointment;

          if (CalendarAdapter != null)
          {
            CalendarAdapter.AppointmentEntries = appointments;
            CalendarAdapter.SelectedAppointment = selectedAppointment;
            CalendarAdapter.SelectedDate = selectedDate;
            CalendarAdapter.NotifyDataSetChanged();
          }
          else
          {
            CalendarAdapter = new AppointmentGridAdapter(Activity, appointments, selectedAppointment, selectedDate);
          }

          // Count here is the GridView's item count, so a grid whose adapter is empty gets the
          // adapter assigned again.
          if (calGridview.Adapter == null || calGridview.Count == 0)
          {
            calGridview.Adapter = CalendarAdapter;
          }

          SetSelectedRecordAsynchron(appointments, selectedDate, orientation);

          if (BaseSystemData.System5MobileBackroundServices != null)
          {
            BaseSystemData.System5MobileBackroundServices.CalDataLayer.DataActionDefinition = 3;
          }
        }
        else
        {
          if (CalendarAdapter != null)
          {
            CalendarAdapter.AppointmentEntries = new List<Appointment>();
            CalendarAdapter.SelectedAppointment = null;
            CalendarAdapter.SelectedDate = selectedDate;
            CalendarAdapter.NotifyDataSetChanged();
          }
        }
      }
      catch (Exception e)
      {
        string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.SetDataToGridView: " + e.Message + System.Environment.NewLine + e.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
      }
      finally
      {
        Monitor.Exit(CalendarFragmentLockObject);
      }
    }

    /// <summary>
    /// With CalendarViewModel.IsNewJournalView set, the selection is applied at once. Otherwise a
    /// worker waits one second in landscape and then applies it on the UI thread. If the fragment
    /// has lost its Activity during the wait, nothing is applied. SetSelectedRecord clears
    /// MessagesViewModel.IsNewJournalView, which is a different flag from the one tested here.
    /// </summary>
    private void SetSelectedRecordAsynchron(List<Appointment> appointments, DateTime selectedDateTime, Orientation orientation)
    {
      try
      {
        if (CalendarViewModel.IsNewJournalView)
        {
          SetSelectedRecord(appointments, selectedDateTime, orientation);
        }
        else 
        {
          ThreadPool.QueueUserWorkItem(CalendarFragment_SetSelectedRecordAsynchron => 
          {
            try
            {
              if (VisualUtil.GetOrientation() == Android.Content.Res.Orientation.Landscape)
              {
                Thread.Sleep(1000);
              }

              if (Activity != null)
              {
                Activity.RunOnUiThread(() =>
                {
                  try
                  {
                    SetSelectedRecord(appointments, selectedDateTime, orientation);
                  }
                  catch (Exception ex)
                  {
                    string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.SetSelectedRecordAsynchron (RunOnUiThread): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
                  }
                });
              }
            }
            catch (Exception e)
            {
              string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.SetSelectedRecordAsynchron (ThreadPool): " + e.Message + System.Environment.NewLine + e.StackTrace;
              BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
          });
        }
      }
      catch (Exception e)
      {
        string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.SetSelectedRecordAsynchron: " + e.Message + System.Environment.NewLine + e.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
      }
    }

    /// <summary>
    /// The view model's selected appointment is kept if it starts on the selected day; otherwise
    /// the first appointment starting on that day is used. It is scrolled near the top: with at
    /// least 4 items and an index of 2 or more, the grid starts 2 rows above it, or 1 row in
    /// landscape. For example, index 4 of 6 in portrait gives SetSelection(2). If no appointment
    /// matches, the grid is not scrolled.
    /// </summary>
    private void SetSelectedRecord(List<Appointment> appointments, DateTime selectedDateTime, Orientation orientation)
    {
      try
      {
        GridView calGridview = View.FindViewById<GridView>(Resource.Id.CalendarGridView);

        if (appointments != null && appointments.Count > 0)
        {
          Appointment selectedAppointment = null;

          DateTime selectedDate_ = selectedDateTime.Date;

          if (CalendarViewModel.SelectedAppointment != null)
          {
            int compareResult = DateTime.Compare(CalendarViewModel.SelectedAppointment.StartDate.Date, selectedDate_);
            // A nonzero result means the stored selection is on another day than the one shown.
            if (compareResult < 0 || compareResult > 0)
            {
              selectedAppointment = appointments.Find(i => i.StartDate.Date == selectedDate_);
            }
            else
            {
              selectedAppointment = CalendarViewModel.SelectedAppointment;
            }
          }
          else
          {
            selectedAppointment = appointments.Find(i => i.StartDate.Date == selectedDate_);
          }

          if (selectedAppointment != null)
          {
            int selectionIndex = appointments.IndexOf(selectedAppointment);

            if (appointments.Count >= 4 && selectionIndex >= 2)
            {
              if (orientation == Android.Content.Res.Orientation.Portrait)
              {
                calGridview.SetSelection(selectionIndex - 2);
              }
              else if (orientation == Android.Content.Res.Orientation.Landscape)
              {
                calGridview.SetSelection(selectionIndex - 1);
              }
              else
              {
                calGridview.SetSelection(selectionIndex - 2);
              }
            }
            else
            {
              calGridview.SetSelection(0);
            }
          }
        }

        MessagesViewModel.IsNewJournalView = false;
      }
      catch (Exception ex)
      {
        string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.SetSelectedRecord: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
      }
    }

    /// <summary>
    /// count tracks attempts. When the appointment's calendar is found, the view model is filled,
    /// the details screen opens, and the call with 4 returns at once. Each miss shows
    /// RS_ProgressDialog and retries with count+1. At count 3 the service first tries to delete
    /// appointments of a removed calendar; if that returns true, the view is refreshed and a toast
    /// shown. With false, one more lookup runs and its retry at 4 stops. A null appointment does
    /// nothing below count 3.
    /// </summary>
    private void PrepareDataForCalendarDetails(Appointment selectedAppointment, int count)
    {
      try
      {
        if (count == 3)
        {
          // Reached only after three missed lookups; a null service throws here, and the catch
          // below reports it.
          if (BaseSystemData.System5MobileBackroundServices.DeleteAppointmentsWhereCalendarIsDeleted(selectedAppointment.CalendarID, false))
          {
            SetCalendarOrientationAndUpdateDataOnCalendar();
            SetGridViewOrientationAndCreateGridView();

            Toast.MakeText(Activity, GlobalConstants.Warning_DeletedObjectIsRemoved, ToastLength.Long).Show();
            count = 4;
            PrepareDataForCalendarDetails(selectedAppointment, count);
            return;
          }
        }
        else if (count >= 4)
        {
          return;
        }

        if (selectedAppointment != null)
        {
          SELDANOR.MobileData.DataObjects.Calendar.Calendar calendar_temp = CalendarViewModel.GetCalendar(selectedAppointment.CalendarID);
          if (calendar_temp != null)
          {
            CalendarViewModel.SelectedAppointment = selectedAppointment;
            CalendarViewModel.SelectedCalendar = calendar_temp;

            NavFragment.NavigateToFragment(Activity, new CalendarDetailsFragment());
            count = 4;
            PrepareDataForCalendarDetails(selectedAppointment, 4);
          }
          else
          {
            Action callBack = () =>
            {
              count++;
              PrepareDataForCalendarDetails(selectedAppointment, count);
            };

            RS_ProgressDialog.CreateProgressDialogAndDoAction(Activity, 3, callBack);
          }
        }
      }
      catch (Exception exception)
      {
        string exception_ = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.PrepareDataForCalendarDetails: " + exception.Message + System.Environment.NewLine + exception.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception_, true);
      }
    }

    private void SearchAppointment()
    {
      Monitor.Enter(CalendarFragmentLockObject);
      try
      {
        EditText searchCalendar = View.FindViewById<EditText>(Resource.Id.EditText_SearchCalendar_CalendarMainView);

        GridView calGridview = View.FindViewById<GridView>(Resource.Id.CalendarGridView);

        if (!string.IsNullOrWhiteSpace(searchCalendar.Text))
        {
          List<Appointment> appointments = CalendarViewModel.SelectedAppointments;
          List<Appointment> filteredAppointments = new List<Appointment>();
          List<string> properties = CalendarViewModel.PropertiesToSearch;

          string searchString = searchCalendar.Text.ToLower();

          calGridview.Adapter = null;

          foreach (Appointment appointment in appointments)
          {
            foreach (string propertie in properties)
            {
              string propertieValue = Convert.ToString(appointment.GetType().GetProperty(propertie).GetValue(appointment, null)).ToLower();

              if (propertieValue.Contains(searchString) || (propertieValue.Contains(" " + searchString)))
              {
                filteredAppointments.Add(appointment);
                break;
              }
            }
          }

          if (filteredAppointments != null && filteredAppointments.Count > 0)
          {
            CalendarViewModel.FilteredAppointments = filteredAppointments;

            SetGridViewOrientationAndCreateGridView();
          }
          else
          {
            CalendarViewModel.FilteredAppointments = new List<Appointment>();
          }
        }
      }
      catch (Exception ex)
      {
        string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.SearchAppointment: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
      }
      finally
      {
        Monitor.Exit(CalendarFragmentLockObject);
      }
    }

    /// <summary>
    /// Builds the popup from the MainMenu_CalendarJornal enum through RS_PopupMenu; each choice is
    /// handled in ActionCalendarMainPopupMenu_MenuItemClick.
    /// </summary>
    private void Button_Menu_CalendarMainView_Click(object sender, EventArgs e)
    {
      try
      {
        Button button_Sender = (Button)sender;

        Type menuItems = typeof(ClientEnums.MainMenu_CalendarJornal);

        PopupMenu popupMenu = RS_PopupMenu.CreatePopupMenu(new PopupMenu(Activity, button_Sender), menuItems, true);

        popupMenu.MenuItemClick += ActionCalendarMainPopupMenu_MenuItemClick;

        popupMenu.Show();
      }
      catch (Exception ex)
      {
        string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.Button_Menu_CalendarMainView_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
      }
    }

    /// <summary>
    /// The menu item ID is cast straight to MainMenu_CalendarJornal. Negative IDs return before
    /// Dismiss, and values that match no case fall through to Dismiss.
    /// </summary>
    private void ActionCalendarMainPopupMenu_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs menuItemClickEventArgs)
    {
      try
      {
        PopupMenu popupMenu_sender = (PopupMenu)sender;

        int menuItemId = menuItemClickEventArgs.Item.ItemId;
        if (menuItemId < 0)
        {
          return;
        }

        ClientEnums.MainMenu_CalendarJornal menuItem_Enum = (ClientEnums.MainMenu_CalendarJornal)menuItemId;

        switch (menuItem_Enum)
        {
          case ClientEnums.MainMenu_CalendarJornal.New_Appointment:
            {
              CalendarViewModel.PrepairNewCalendar();

              NavFragment.NavigateToFragment(Activity, new CalendarEditorFragment());
              break;
            }
          case ClientEnums.MainMenu_CalendarJornal.Goto_Date:
            {
              Java.Util.Date selectedDate_to_set = CalendarViewModel.SelectedDate;

              DateTime selectedDateTime = DataUtil.ConvertJavaDateToSystemDateTime(selectedDate_to_set);

              // The date picker is preset only when the stored date converts to something later
              // than DateTime.MinValue; otherwise it opens with its own default.
              if (selectedDateTime > DateTime.MinValue)
              {
                RS_DatePickerFragment.PresetDateTime = selectedDateTime;
              }

              // After a date is picked, it is selected on the calendar, rebuilding the month if
              // needed, and then the highlights and the grid are recomputed.
              Action<DateTime> callBackDateSelected = dateFromDatePicker =>
              {
                Java.Util.Date date = DataUtil.ConvertSystemDateTimeToJavaDate(dateFromDatePicker);

                SetDateOnCalendar(date);

                SetCalendarOrientationAndUpdateDataOnCalendar();
                SetGridViewOrientationAndCreateGridView();
              };

              RS_DatePickerFragment.NewInstance(callBackDateSelected).Show(FragmentManager, RS_DatePickerFragment.FragmentTAG);
              break;
            }
          // Selects today, moving the picker to the current month if needed, then refreshes
          // highlights and grid.
          case ClientEnums.MainMenu_CalendarJornal.Goto_Today:
            {
              SetActualDateOnCalendar();

              SetCalendarOrientationAndUpdateDataOnCalendar();
              SetGridViewOrientationAndCreateGridView();
              break;
            }
          // The early return still passes through the finally below, which resets IfRefreshInUse,
          // and it skips dismissing the menu. Failures here are written to the Android log rather
          // than to ExceptionLayer.
          case ClientEnums.MainMenu_CalendarJornal.Refresh:
            {
              try
              {
                if (!IfRefreshInUse)
                {
                  IfRefreshInUse = true;
                }
                else
                {
                  return;
                }

                DeviceConfig deviceConfig_ = BaseSystemData.DeviceData;
                if (deviceConfig_ != null)
                {
                  // With multithreaded transfer, the calendar timer is started directly. Otherwise
                  // LastCalendarTimerRun is reset to DateTime.MinValue, UI notification is
                  // registered on CalDataLayer, and the main timer is started. A null
                  // BaseSystemData.DeviceData skips both paths.
                  if (deviceConfig_.MultithreadingDatatransfer)
                  {
                    BaseSystemData.System5MobileBackroundServices.StartCalendarTimer(true);
                  }
                  else
                  {
                    BaseSystemData.System5MobileBackroundServices.LastCalendarTimerRun = new DateTime();

                    BaseSystemData.System5MobileBackroundServices.CalDataLayer.RegisterNotificationForUI = true;

                    BaseSystemData.System5MobileBackroundServices.StartMainTimer();
                  }
                }
              }
              catch (Exception exception)
              {
                Android.Util.Log.Error("SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.ActionCalendarMainPopupMenu_MenuItemClick (Refresh)", exception.Message + System.Environment.NewLine + exception.StackTrace);
              }
              finally
              {
                IfRefreshInUse = false;
              }

              break;
            }
        }

        popupMenu_sender.Dismiss();
      }
      catch (Exception e)
      {
        string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.ActionCalendarMainPopupMenu_MenuItemClick: " + e.Message + System.Environment.NewLine + e.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
      }
    }

    /// <summary>
    /// Swaps the top navigation bar for the search bar and focuses the field with the keyboard.
    /// IsSearchMode is what lets ToggleMenu restore this state on the next resume.
    /// </summary>
    private void Button_MagnifyingGlass_CalendarMainView_Click(object sender, EventArgs e)
    {
      try
      {
        View.FindViewById<RelativeLayout>(Resource.Id.RelativeLayout_NoSearchNavigationTopOfMainActivity).Visibility = ViewStates.Gone;
        View.FindViewById<LinearLayout>(Resource.Id.LinearLayout_SearchTopOfMainActivity).Visibility = ViewStates.Visible;

        RS_KeyBoard.ShowKeyboard(Activity, View.FindViewById<EditText>(Resource.Id.EditText_SearchCalendar_CalendarMainView));

        CalendarViewModel.IsSearchMode = true;
      }
      catch (Exception ex)
      {
        string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.Button_MagnifyingGlass_CalendarMainView_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
      }
    }

    /// <summary>
    /// Lists CalendarViewModel.AccessBooks in a popup built by RS_PopupMenu; the choice is handled
    /// in BooksPopupMenu_MenuItemClick.
    /// </summary>
    private void Button_SelectBook_CalendarMainView_Click(object sender, EventArgs e)
    {
      try
      {
        Button button_Sender = (Button)sender;

        List<IAccessBook> accessBooks = CalendarViewModel.AccessBooks;

        PopupMenu popupMenu = RS_PopupMenu.CreateAccessBookPopupMenuForCalendarEntries(new PopupMenu(Activity, button_Sender), accessBooks);

        popupMenu.MenuItemClick += BooksPopupMenu_MenuItemClick;

        popupMenu.Show();
      }
      catch (Exception ex)
      {
        string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.Button_SelectBook_CalendarMainView_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
      }
    }

    /// <summary>
    /// The menu item ID is matched against each book's UUID(), and IDs of 0 or below are ignored.
    /// On a match, the book becomes the selection and its ID is stored in
    /// DeviceData.SelectedCalendarBook, which OnResume and CreateGridView read back. The selected
    /// appointment is cleared so SetSelectedRecord picks one from the new book. Highlights and grid
    /// are then rebuilt.
    /// </summary>
    private void BooksPopupMenu_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs eventArgs)
    {
      try
      {
        PopupMenu popupMenu_sender = (PopupMenu)sender;

        List<IAccessBook> accessBooks = CalendarViewModel.AccessBooks;

        int accessBook_uuid = eventArgs.Item.ItemId;

        if (accessBook_uuid > 0)
        {
          IAccessBook accessBook = accessBooks.Find(i => i.UUID() == accessBook_uuid);
          if (accessBook != null)
          {
            CalendarViewModel.SelectedAccessBook = accessBook;

            View.FindViewById<Button>(Resource.Id.Button_SelectBook_CalendarMainView).Text = accessBook.Name();

            CalendarViewModel.SelectedAppointment = null;

            BaseSystemData.DeviceData.SelectedCalendarBook = accessBook.ID();

            SetCalendarOrientationAndUpdateDataOnCalendar();
            SetGridViewOrientationAndCreateGridView();
          }
        }

        popupMenu_sender.Dismiss();
      }
      catch (Exception ex)
      {
        string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.BooksPopupMenu_MenuItemClick: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
      }
    }

    /// <summary>
    /// PerformClick runs the magnifying-glass click handler at once on the calling thread,
    /// re-opening the search bar when the view model is still in search mode.
    /// </summary>
    public void ToggleMenu()
    {
      try
      {
        if (CalendarViewModel.IsSearchMode)
        {
          View.FindViewById<Button>(Resource.Id.Button_MagnifyingGlass_CalendarMainView).PerformClick();
        }
      }
      catch (Exception e)
      {
        string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.ToggleMenu: " + e.Message + System.Environment.NewLine + e.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
      }
    }

    /// <summary>
    /// SetFirstDateOfMonthOnCalendar has to run before the grid rebuild, because the picker's Init
    /// clears its selection and CreateGridView reads the date from the picker.
    /// </summary>
    private void Button_Next_CalendarLayoutView_Click(object sender, EventArgs e)
    {
      try
      {
        UpdateCalendarDrawable(CalendarField.Month, 1, CalendarPickerView.SelectionMode.Single);

        SetCalendarOrientationAndUpdateDataOnCalendar();
        SetFirstDateOfMonthOnCalendar();
        SetGridViewOrientationAndCreateGridView();
      }
      catch (Exception ex)
      {
        string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.Button_Next_CalendarLayoutView_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
      }
    }

    /// <summary>
    /// Same steps as the Next button for the previous month. The highlight is computed last here,
    /// but it is posted to the UI thread after a delay either way.
    /// </summary>
    private void Button_Previews_CalendarLayoutView_Click(object sender, EventArgs e)
    {
      try
      {
        UpdateCalendarDrawable(CalendarField.Month, -1, CalendarPickerView.SelectionMode.Single);

        SetFirstDateOfMonthOnCalendar();
        SetGridViewOrientationAndCreateGridView();
        SetCalendarOrientationAndUpdateDataOnCalendar();
      }
      catch (Exception ex)
      {
        string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.Button_Previews_CalendarLayoutView_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
      }
    }

    /// <summary>
    /// P0 is the tapped date. Only the grid is rebuilt, because the highlight set for the month
    /// does not change when another day is selected.
    /// </summary>
    private void CalendarLayoutView_DateSelected(object sender, CalendarPickerView.DateSelectedEventArgs e)
    {
      try
      {
        CalendarViewModel.SelectedDate = e.P0;

        SetGridViewOrientationAndCreateGridView();
      }
      catch (Exception ex)
      {
        string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.CalendarLayoutView_DateSelected: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
      }
    }

    /// <summary>
    /// The adapter's item is a Java object whose Instance property is read by reflection. A missing
    /// property does nothing. A value that is not an Appointment becomes null, which
    /// PrepareDataForCalendarDetails ignores at count 0.
    /// </summary>
    private void CalGridView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
    {
      try
      {
        GridView gridView = (GridView)sender;
        if (gridView != null)
        {
          Java.Lang.Object itemAtPosition = gridView.GetItemAtPosition(e.Position);

          System.Reflection.PropertyInfo propertyInfo = itemAtPosition.GetType().GetProperty("Instance");
          if (propertyInfo != null)
          {
            Appointment appointment = propertyInfo.GetValue(itemAtPosition, null) as Appointment;

            PrepareDataForCalendarDetails(appointment, 0);
          }
        }
      }
      catch (Exception ex)
      {
        string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.CalGridView_ItemClick: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
      }
    }

    /// <summary>
    /// Setting an empty text also raises TextChanged, which does nothing with 0 characters, so the
    /// unfiltered highlights and grid are rebuilt explicitly here.
    /// </summary>
    private void Button_ClearListOfSearchCalendar_CalendarMainView_Click(object sender, EventArgs e)
    {
      try
      {
        EditText editText_tmp = View.FindViewById<EditText>(Resource.Id.EditText_SearchCalendar_CalendarMainView);
        editText_tmp.ClearFocus();

        editText_tmp.Text = string.Empty;
        SetCalendarOrientationAndUpdateDataOnCalendar();
        SetGridViewOrientationAndCreateGridView();

        RS_KeyBoard.HideKeyboard(Activity, editText_tmp);
      }
      catch (Exception ex)
      {
        string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.Button_ClearListOfSearchCalendar_CalendarMainView_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
      }
    }

    /// <summary>
    /// Debounces searching: each change of 3 or more characters (as judged by
    /// ValidateLenghtFromString) raises EventCount, and only the first starts a worker. The worker
    /// sleeps one second, then lowers EventCount by one every 500 ms until it reaches 0, and
    /// rebuilds on the UI thread. For example, three keystrokes within the first second make the
    /// rebuild happen about 2.5 seconds after the first. Texts of 1 or 2 characters rebuild only
    /// the grid at once, and an empty text does nothing.
    /// </summary>
    private void EditText_SearchCalendar_CalendarMainView_TextChanged(object sender, TextChangedEventArgs e)
    {
      try
      {
        if (!PreventMultipleGridViewCreation)
	      {
          string searchMessagesText = e.Text.ToString();
          int charCount = 0;
          if (DataUtil.ValidateLenghtFromString(searchMessagesText, 3, null, out charCount))
		      {
            EventCount++;

            if (!IsEventTimerStarted)
            {
              IsEventTimerStarted = true;

              ThreadPool.QueueUserWorkItem(CalendarFragment_EditText_SearchCalendar_CalendarMainView_TextChanged => 
              {
                try
                {
                  Thread.Sleep(1000);

                  while (EventCount > 0)
                  {
                    Thread.Sleep(500);

                    EventCount--;
                  }

                  // If the fragment has lost its Activity by now, the exception lands in the catch
                  // below, which resets IsEventTimerStarted so the next keystroke can start a new
                  // worker.
                  Activity.RunOnUiThread(() => 
                  {
                    try
                    {
                      MainActivity activity = (MainActivity)Activity;
                      activity.ProgressDialog.Show();

                      SetCalendarOrientationAndUpdateDataOnCalendar();
                      SetGridViewOrientationAndCreateGridView();

                      activity.ProgressDialog.Dismiss();
                    }
                    catch (Exception ex)
                    {
                      string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.EditText_SearchCalendar_CalendarMainView_TextChanged (RunOnUiThread): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                      BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
                    }
                    finally 
                    {
                      IsEventTimerStarted = false;
                    }
                  });
                }
                catch (Exception ex)
                {
                  IsEventTimerStarted = false;

                  string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.EditText_SearchCalendar_CalendarMainView_TextChanged (ThreadPool): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                  BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
                }
              });
            }
		      }
          else if (charCount > 0 && charCount < 3)
          {
            SetGridViewOrientationAndCreateGridView();
          }
	      } 
      }
      catch (Exception ex)
      {
        string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.EditText_SearchCalendar_CalendarMainView_TextChanged: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
      }
    }

    /// <summary>
    /// Clicking the clear button first empties the search text and rebuilds the unfiltered view.
    /// Then the normal navigation bar comes back and IsSearchMode is turned off, so ToggleMenu
    /// leaves the search bar closed on the next resume.
    /// </summary>
    private void Button_BackSearchBar_CalendarMainView_Click(object sender, EventArgs e)
    {
      try
      {
        View.FindViewById<ImageView>(Resource.Id.Button_ClearListOfSearchCalendar_CalendarMainView).PerformClick();

        View.FindViewById<LinearLayout>(Resource.Id.LinearLayout_SearchTopOfMainActivity).Visibility = ViewStates.Gone;
        View.FindViewById<RelativeLayout>(Resource.Id.RelativeLayout_NoSearchNavigationTopOfMainActivity).Visibility = ViewStates.Visible;

        RS_KeyBoard.HideKeyboard(Activity, View.FindViewById<EditText>(Resource.Id.EditText_SearchCalendar_CalendarMainView));

        CalendarViewModel.IsSearchMode = false;
      }
      catch (Exception ex)
      {
        string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.Button_BackSearchBar_CalendarMainView_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
      }
    }

    /// <summary>
    /// Shows the task bar and refreshes it through MainActivity. With no Activity attached it does
    /// nothing, and an Activity of another type throws at the cast, which is reported below.
    /// </summary>
    private void SetInformationArea()
    {
      try
      {
        Activity activity = Activity;
        if (activity != null)
        {
          MainActivity mainActivity = (MainActivity)activity;
          if (mainActivity != null)
          {
            mainActivity.SetVisibilityOnTaskBar(true);
            mainActivity.UpdateTaskBarAndSetAction();
          }
        }
      }
      catch (Exception ex)
      {
        string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarFragment.SetInformationArea: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
      }
    }
  }
}
