/*
 * Converts calendar domain objects into NewCalendar objects, and NewCalendar objects into the
 * service's NewCalendar type, copying scalar fields through MapObject. The Guid lists and
 * exception children are handled separately. The results are saved through the base layer's
 * SaveRecordWithChildren or read back by ID. SetCalendarToLocalStorage chains the calendar
 * conversion and the save. Every method reports its own exceptions and returns null or false.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileData.DataObjects.Calendar;
using System.Xml.Serialization;

namespace SELDANOR.MobileApps.Data.Layer.Calendar
{
    /// <summary>
    /// This is a layeroject that works with newCalendar as a Domain Object.
    /// </summary>
    public class NewCalendarDataLayer : BaseLayer<NewCalendar>
    {
        List<NewCalendar> newCalendar;

        public NewCalendarDataLayer()
        {
            var test = new NewCalendarExceptionDataLayer();
        }

        public List<NewCalendar> NewCalendar { get => newCalendar; set => newCalendar = value; }

        public NewCalendar GetNewCalendarById(Guid id)
        {
            NewCalendar nc = null;
            try
            {
                // Reads the record together with its children through the base layer. The method
                // returns null when that call throws.
                nc = GetRecordWithChildrenById(id);
            }
            catch (Exception ex)
            {
                string errMsg = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.NewCalendarDataLayer.GetNewCalendarById: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
            }
            return nc;
        }

        /// <summary>
        /// The new calendar is collected and saved in the local database.
        /// </summary>
        /// <param name="newCalendar"></param>
        /// <returns></returns>
        public bool SetNewCalendarToLocalStorage(NewCalendar newCalendar)
        {
            bool ret = false;
            try
            {
                // Saves the record and its child collections through the base layer, returning the
                // save result or false on an exception.
                ret = SaveRecordWithChildren(newCalendar, true);
            }
            catch (Exception ex)
            {
                string errMsg = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.NewCalendarDataLayer.SetNewCalendarToLocalStorage: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
            }
            return ret;
        }  


        /// <summary>
        /// The existing calendar is collected and saved in the local database.
        /// </summary>
        /// <param name="calendar"></param>
        /// <returns></returns>
        public bool SetCalendarToLocalStorage(global::SELDANOR.MobileData.DataObjects.Calendar.Calendar calendar)
        {
            bool ret = false;
            try
            {
                // The entry is converted first. A null calendar maps to null and the save is
                // skipped, so the method returns false.
                NewCalendar newCalendar = MapCalendarToNewCalendar(calendar);

                if ((newCalendar != null))
                {
                    ret = SaveRecordWithChildren(newCalendar, true);
                }
            }
            catch (Exception ex)
            {
                string errMsg = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.NewCalendarDataLayer.SetCalendarToLocalStorage: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
            }
            return ret;
        }

        /// <summary>
        /// Convert from the newCalendarObject to newCalendarWCFObject
        /// </summary>
        /// <param name="newCalendar"></param>
        /// <returns></returns>
        public AndroidWCFService.NewCalendar MapNewCalendarToWCFObject(NewCalendar newCalendar)
        {
            AndroidWCFService.NewCalendar newAppointmentWCFObject = null;
            try
            {
                // Null input returns null without mapping.
                if (newCalendar != null)
                {
                    newAppointmentWCFObject = new AndroidWCFService.NewCalendar();

                    // MapObject copies the shared fields, and the result is cast with as. Lists
                    // and exceptions are then set separately, because the service type holds them
                    // as arrays.
                    newAppointmentWCFObject = this.MapObject(newAppointmentWCFObject, (NewCalendar)newCalendar) as AndroidWCFService.NewCalendar;

                    // Each Guid list becomes an array only when it is non-empty. An empty or null
                    // list leaves the service object's default value in place.
                    if (newCalendar.Equipment != null && newCalendar.Equipment.Count > 0)
                    {
                        newAppointmentWCFObject.Equipment = newCalendar.Equipment.ToArray();
                    }

                    if (newCalendar.Facilities != null && newCalendar.Facilities.Count > 0)
                    {
                        newAppointmentWCFObject.Facilities = newCalendar.Facilities.ToArray();
                    }

                    if (newCalendar.Invitations != null && newCalendar.Invitations.Count > 0)
                    {
                        newAppointmentWCFObject.Invitations = newCalendar.Invitations.ToArray();
                    }


                    // Each exception is mapped into a new service exception object, and the
                    // collected list becomes the Exceptions array. When there are no exceptions,
                    // the array is left unset.
                    if (newCalendar.Exceptions != null && newCalendar.Exceptions.Count > 0)
                    {
                        List<AndroidWCFService.NewCalendarException> newCalendarExceptionsList = new List<AndroidWCFService.NewCalendarException>();
                        foreach (NewCalendarException i in newCalendar.Exceptions)
                        {
                            AndroidWCFService.NewCalendarException new_exception = new AndroidWCFService.NewCalendarException();
                            new_exception = this.MapObject(new_exception, i) as AndroidWCFService.NewCalendarException;
                            newCalendarExceptionsList.Add(new_exception);
                        }

                        newAppointmentWCFObject.Exceptions = newCalendarExceptionsList.ToArray();
                    }

                }
            }
            catch (Exception ex)
            {
                // On an exception, the object built so far is returned, which may be partly
                // mapped.
                string errMsg = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.NewCalendarDataLayer.MapNewCalendarToWCFObject: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
            }
            return newAppointmentWCFObject;
        }

        /// <summary>
        /// Convert from existingCalendarObject to newCalendarObject
        /// </summary>
        /// <param name="calendar"></param>
        /// <returns></returns>
        public NewCalendar MapCalendarToNewCalendar(global::SELDANOR.MobileData.DataObjects.Calendar.Calendar calendar)
        {
            NewCalendar newCalendar = null;
            try
            {
                if (calendar != null)
                {
                    newCalendar = new NewCalendar();

                    // MapObject copies fields from the existing calendar into the new object. The
                    // as cast yields NewCalendar or null.
                    newCalendar = this.MapObject(newCalendar, calendar) as NewCalendar;

                    if (calendar.Equipment != null && calendar.Equipment.Count > 0)
                    {
                        // new List<Guid> copies the IDs, so later edits to the NewCalendar lists
                        // do not change the source calendar's lists.
                        newCalendar.Equipment = new List<Guid>(calendar.Equipment);
                    }

                    if (calendar.Facilities != null && calendar.Facilities.Count > 0)
                    {
                        newCalendar.Facilities = new List<Guid>(calendar.Facilities);
                    }

                    if (calendar.Invitations != null && calendar.Invitations.Count > 0)
                    {
                        newCalendar.Invitations = new List<Guid>(calendar.Invitations);
                    }


                    // Exceptions is always replaced with a fresh list. For example, a calendar
                    // with two exceptions yields two mapped NewCalendarException items in the same
                    // order, and one with none yields an empty list.
                    List<NewCalendarException> exceptionsList = new List<NewCalendarException>();
                    foreach (CalendarException i in calendar.Exceptions)
                    {
                        NewCalendarException e = new NewCalendarException();
                        e = this.MapObject(e, i) as global::SELDANOR.MobileData.DataObjects.Calendar.NewCalendarException;
                        exceptionsList.Add(e);
                    }

                    newCalendar.Exceptions = exceptionsList;

                }
            }
            catch (Exception ex)
            {
                // On an exception, the partly built NewCalendar is still returned.
                // SetCalendarToLocalStorage would then save it because it is not null.
                string errMsg = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.NewCalendarDataLayer.MapCalendarToNewCalendar: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
            }
            return newCalendar;
        }
    }
}
