/*
 * Static helpers for an Android app. They cover device and build identification and phone strings
 * built from address comm records and country prefixes. They also cover string, enum and number
 * checks, and file size, name and bytes read through a content resolver. Other groups convert
 * between .NET DateTime, Java Date and epoch milliseconds, convert pixels and dp, swap HTML
 * markers, stamp and copy base records, and dispatch threads and handle global exceptions. Most
 * methods wrap their work in try/catch, report failures to BaseSystemData.ExceptionLayer and
 * return a default instead of throwing. Helpers also feed each other; the two epoch conversions,
 * for example, share the startDate field.
 */
using Android.Graphics;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V4.Graphics;
using Android.Telephony;
using Android.Text;
using Android.Util;
using Java.Text;
using Java.Util;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.ViewModel.Client;
using SELDANOR.MobileApps.Data.ViewModel.Config;
using SELDANOR.MobileApps.UI.Controls;
using SELDANOR.MobileData.Base;
using SELDANOR.MobileData.DataObjects.Books;
using SELDANOR.MobileData.DataObjects.Calendar;
using SELDANOR.MobileData.DataObjects.Client;
using SELDANOR.MobileData.DataObjects.Config;
using SELDANOR.MobileData.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Provider;
using Android.Runtime;
using Android.Telephony;
using Android.Util;
using Java.Text;
using Android.Database;
using Environment = System.Environment;

namespace SELDANOR.MobileApps.Utils
{
    /// <summary>
    /// Holds no state except the startDate field at the bottom; it reads shared state from the
    /// static view models and BaseSystemData. Several methods are extension methods on Enum,
    /// string, Java Date and DateTime, so they can be called with instance syntax wherever this
    /// namespace is imported.
    /// </summary>
    public static class DataUtil
    {
        #region Data Converter Methods

        /// <summary>
        /// This method gets the unique identifier from the tablet (IMEI /Device ID, Android ID or a new Random ID)
        /// </summary>
        /// <param name="activity"></param>
        /// <returns></returns>
        public static string GetUUID(Activity activity)
        {
            // The three lookups below run in order. Each one fills deviceUUID only while it is
            // still null or empty, so the first source that yields a value wins.
            string deviceUUID = string.Empty;
            try
            {
                // Each source has its own try/catch. A failure in one, such as a SecurityException
                // when the phone-state permission is missing, still lets the next fallback run
                // instead of jumping to the outer catch.
                try
                {
                    if (string.IsNullOrEmpty(deviceUUID))
                    {
                        //This requires android.PERMISSION.READ_PHONE_STATE inside Manifest file
                        TelephonyManager telephonyManager = (TelephonyManager)activity.GetSystemService(Activity.TelephonyService);
                        // API level 26 and above expose Imei, and older levels use DeviceId.
                        // Either can come back null, which leaves deviceUUID empty for the next
                        // fallback.
                        if ((int)Build.VERSION.SdkInt >= 26)
                        {
                            deviceUUID = telephonyManager.Imei;
                        }
                        else
                        {
                            deviceUUID = telephonyManager.DeviceId;
                        }
                    }
                }
                catch
                {
                    // Ignores all exceptions and do nothing, if this exception occurs the method will GO ON
                }

                try
                {
                    if (string.IsNullOrEmpty(deviceUUID))
                    {
                        // Second fallback: the Android ID string read from the secure settings
                        // provider for this device.
                        deviceUUID = Settings.Secure.GetString(activity.ContentResolver, Settings.Secure.AndroidId);
                    }
                }
                catch
                {
                    // Ignores all exceptions and do nothing, if this exception occurs the method will GO ON
                }

                try
                {
                    // Last resort: a random ID. It changes on every call that reaches this point,
                    // so it only stays stable if the caller stores it.
                    if (string.IsNullOrEmpty(deviceUUID))
                    {
                        Java.Util.UUID randomID = Java.Util.UUID.RandomUUID();
                        if (randomID != null)
                        {
                            // UUID text has the 8-4-4-4-12 hex layout. The first 16 characters are
                            // therefore 8 hex digits, a hyphen, 4 hex digits, a hyphen and 3 hex
                            // digits. Convert_Letters_To_Int later drops the hyphens, leaving 15
                            // source characters.
                            deviceUUID = randomID.ToString().Substring(0, 16);
                        }
                    }
                }
                catch
                {
                    // Ignores all exceptions and do nothing, if this exception occurs the method will GO ON
                }

                // Whichever source won goes through Convert_Letters_To_Int, which keeps digits and
                // replaces each letter with its value in UUID_Letters_To_Int, so an alphanumeric
                // ID becomes an all-digit string. An empty conversion result keeps the raw ID.
                string newDeviceUuid = Convert_Letters_To_Int(deviceUUID);
                if (!string.IsNullOrEmpty(newDeviceUuid))
                {
                    deviceUUID = newDeviceUuid;
                }
            }
            catch (Exception exception)
            {
                // Failures are reported through the shared exception layer. The caller still gets
                // whatever deviceUUID held at that point, possibly an empty string, and never an
                // exception; the other methods in this class follow the same pattern.
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.GetUUID: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return deviceUUID;
        }

        /// <summary>
        /// This method gets the unique identifier from the tablet (IMEI)
        /// </summary>
        /// <returns></returns>
        public static string GetUUID(Service service)
        {
            string deviceUUID = string.Empty;

            try
            {
                // Unlike the Activity overload, only the IMEI is read, with no API-level branch
                // and no fallbacks. A failure returns an empty string after the error is reported.
                TelephonyManager telephonyManager = (TelephonyManager)service.GetSystemService(Service.TelephonyService);
                deviceUUID = telephonyManager.Imei;
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.GetUUID: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return deviceUUID;
        }

        /// <summary>
        /// This method gets the actual build for mobileFolder in the current device (based on the AndroidManifest)
        /// </summary>
        /// <returns></returns>
        public static string GetBuildVersion(Activity activity)
        {
            string result = string.Empty;

            try
            {
                // VersionName is the version text from the installed package's manifest. Flag 0
                // asks the package manager for no extra details.
                result = activity.ApplicationContext.PackageManager.GetPackageInfo(activity.ApplicationContext.PackageName, 0).VersionName;
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.GetBuildVersion: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return result;
        }

        /// <summary>
        /// This method gets one access book by access book id
        /// </summary>
        /// <param name="id"></param>
        /// <param name="accessBooks"></param>
        /// <returns></returns>
        public static IAccessBook GetSelectedBookByID(Guid id, List<IAccessBook> accessBooks)
        {
            IAccessBook selectedBook = null;

            try
            {
                // A null or empty list returns null without searching. Find returns the first
                // match, so with duplicate IDs the earliest entry wins; null also comes back when
                // nothing matches.
                if (accessBooks != null && accessBooks.Count > 0)
                {
                    IAccessBook newSelectedBook = accessBooks.Find(i => i.ID() == id);
                    if (newSelectedBook != null)
                    {
                        selectedBook = newSelectedBook;
                    }
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.GetSelectedBookByID: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return selectedBook;
        }

        /// <summary>
        /// This method gets a valid phonenumber text from actual AddressComm
        /// </summary>
        /// <param name="actualAddressComm"></param>
        /// <returns></returns>
        public static string GetService(AddressComm actualAddressComm)
        {
            string service = string.Empty;

            try
            {
                // Starts from an empty list so that the country search is skipped, rather than
                // failing, when the background services object is not set.
                List<Country> allCountries = new List<Country>();
                if (BaseSystemData.System5MobileBackroundServices != null)
                {
                    allCountries = BaseSystemData.System5MobileBackroundServices.CountrDataLayer.AllCountries;
                }

                Country country = null;
                if (allCountries != null && allCountries.Count > 0)
                {
                    // The country is matched by comparing its CountryCode with the comm's
                    // CountryID. When none matches, the prefix below is empty and the result
                    // starts with a space.
                    country = allCountries.Find(i => i.CountryCode == actualAddressComm.CountryID);
                }

                // Phone, fax and switchboard entries get prefix, area code and number separated by
                // spaces. Example: prefix "+1", area "555" and number "0100" give "+1 555 0100".
                if (actualAddressComm.Service == (int)ClientEnums.CommService.Phone || actualAddressComm.Service == (int)ClientEnums.CommService.Fax || actualAddressComm.Service == (int)ClientEnums.CommService.Switchboard)
                {
                    service = country != null ? country.PhonePrefix : string.Empty;
                    service = service + " " + actualAddressComm.AreaCode;
                    service = service + " " + actualAddressComm.Number;
                }
                else if (actualAddressComm.Service == (int)ClientEnums.CommService.Mobile)
                {
                    // Mobile numbers skip the area code: prefix "+1" and number "5550100" give "+1
                    // 5550100".
                    service = country != null ? country.PhonePrefix : string.Empty;
                    service = service + " " + actualAddressComm.Number;
                }
                else
                {
                    // Any other service value shows only the bare Number, without a country
                    // prefix.
                    service = actualAddressComm.Number;
                }

                // The comment is appended only when text already exists, so an entry with an empty
                // Number and a comment yields an empty result. Example: "+1 555 0100" with comment
                // "desk" becomes "+1 555 0100 / desk".
                if (!string.IsNullOrEmpty(service))
                {
                    service = service + (!string.IsNullOrEmpty(actualAddressComm.Comment) ? " / " + actualAddressComm.Comment : string.Empty);
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Validator.GetService: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return service;
        }

        /// <summary>
        /// This method gets the phone number text from service + prefix based age address
        /// </summary>
        /// <param name="activity"></param>
        /// <param name="actualAddressComm"></param>
        /// <returns></returns>
        public static string GetServiceForCall(Activity activity, AddressComm actualAddressComm)
        {
            string service = string.Empty;

            try
            {
                List<Country> allCountries = new List<Country>();
                if (BaseSystemData.System5MobileBackroundServices != null)
                {
                    // Same country lookup as in GetService. Here a missing country stops the whole
                    // method, so an entry without a matching country returns an empty string and
                    // shows no alert.
                    allCountries = BaseSystemData.System5MobileBackroundServices.CountrDataLayer.AllCountries;
                }

                Country country = null;
                if (allCountries != null && allCountries.Count > 0)
                {
                    country = allCountries.Find(i => i.CountryCode == actualAddressComm.CountryID);
                }

                if (country != null)
                {
                    // Only Phone, Mobile and Extension produce a dialable string. Fax, switchboard
                    // and any other service fall through, and the method returns an empty string
                    // for them.
                    if (actualAddressComm.Service == (int)ClientEnums.CommService.Phone)
                    {
                        service = country != null ? country.PhonePrefix : string.Empty;
                        service = service + " " + actualAddressComm.AreaCode;
                        service = service + " " + actualAddressComm.Number;
                    }
                    else if (actualAddressComm.Service == (int)ClientEnums.CommService.Mobile)
                    {
                        service = country != null ? country.PhonePrefix : string.Empty;
                        service = service + " " + actualAddressComm.Number;
                    }
                    else if (actualAddressComm.Service == (int)ClientEnums.CommService.Extension)
                    {
                        // An extension alone is not dialable. The method looks for a switchboard
                        // number on the selected main address, then its parent, then its root, and
                        // appends the extension digits to the first one found.
                        bool hasNumber = false;

                        //**BEGIN 1: Try To UpdateCommDataNumberIfSwitchboard number for selected address, then parent and root address
                        Address selectedAddress = AdressesViewModel.SelectedMainAdress;
                        // The search starts only when the selected main address already has comms
                        // loaded. Without them hasNumber stays false and the missing-switchboard
                        // alert is shown. The address searched is the view model's selected main
                        // address, not the address that owns actualAddressComm.
                        if (selectedAddress.Comms != null && selectedAddress.Comms.Count > 0)
                        {
                            service = UpdateCommDataNumberIfSwitchboard(selectedAddress, allCountries, actualAddressComm.Number);
                            hasNumber = !string.IsNullOrEmpty(service);

                            if (!hasNumber)
                            {
                                // Searches a copy of the view model's address list, so the lookups
                                // below do not enumerate the shared list itself.
                                List<Address> allAddresses = new List<Address>(AdressesViewModel.AllAdressess);
                                if (allAddresses != null && allAddresses.Count > 0)
                                {
                                    // The parent is the address whose ID equals the selected
                                    // address's ParentID.
                                    Address parentAddress = allAddresses.Find(i => i.ID == selectedAddress.ParentID);
                                    if (parentAddress != null)
                                    {
                                        // The parent's comm list is reloaded from the view model,
                                        // and saved back if it is non-empty, before the
                                        // switchboard search. The search therefore sees the stored
                                        // comm numbers for that address, not only what the
                                        // in-memory object held.
                                        UpdateCommDataForService(parentAddress);
                                        service = UpdateCommDataNumberIfSwitchboard(parentAddress, allCountries, actualAddressComm.Number);
                                        hasNumber = !string.IsNullOrEmpty(service);
                                    }

                                    if (!hasNumber)
                                    {
                                        // A root candidate must have ParentID equal to Guid.Empty
                                        // and be its own root. Among those candidates, the one
                                        // whose ID equals the selected address's RootID is used;
                                        // if the selected address is itself the root, it is found
                                        // again here.
                                        Address rootAddress = allAddresses.FindAll(i => i.ParentID == Guid.Empty && i.RootID == i.ID).Find(i => i.ID == selectedAddress.RootID);
                                        if (rootAddress != null)
                                        {
                                            UpdateCommDataForService(rootAddress);
                                            service = UpdateCommDataNumberIfSwitchboard(rootAddress, allCountries, actualAddressComm.Number);
                                            hasNumber = !string.IsNullOrEmpty(service);
                                        }
                                    }
                                }
                            }
                        }
                        //**END 1

                        if (!hasNumber)
                        {
                            // Shown whenever no switchboard was found at any level. The service
                            // string is then empty, so the caller gets an empty string along with
                            // the alert.
                            RS_Notification.CreateAlertNotification(activity, ClientEnums.Notification_State.Information, GlobalConstants.Warning_SwitchboardMissing);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Validator.GetServiceForCall: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return service;
        }

        /// <summary>
        /// This method updates comms data from native selected address using service
        /// </summary>
        /// <param name="selectedAddress"></param>
        public static void UpdateCommDataForService(Address selectedAddress)
        {
            try
            {
                // Comms is replaced with whatever list the view model returns for this address ID,
                // even when that list is null or empty.
                selectedAddress.Comms = AdressesViewModel.GetCommNumberListFromAddressById(selectedAddress.ID);
                if (selectedAddress.Comms != null && selectedAddress.Comms.Count > 0)
                {
                    // Written back only when the reloaded list is non-empty, so an address with no
                    // stored comm numbers is not rewritten.
                    AdressesViewModel.InsertOrReplaceAddress(selectedAddress, false);
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.UpdateCommDataForService: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// This method updates the number with switchboard number plus added number
        /// </summary>
        /// <param name="address"></param>
        /// <param name="countries"></param>
        /// <param name="number"></param>
        /// <returns></returns>
        public static string UpdateCommDataNumberIfSwitchboard(Address address, List<Country> countries, string number)
        {
            string service = string.Empty;

            try
            {
                // Only the first switchboard comm of the address is used. If address.Comms is
                // null, Find throws, the error is reported and an empty string is returned, which
                // callers read as "no switchboard found".
                AddressComm switchBoard = address.Comms.Find(i => i.Service == (int)ClientEnums.CommService.Switchboard);
                if (switchBoard != null)
                {
                    string prefix = string.Empty;
                    if (countries != null && countries.Count > 0)
                    {
                        Country country = countries.Find(i => i.CountryCode == switchBoard.CountryID);
                        prefix = country != null ? country.PhonePrefix : string.Empty;
                    }

                    // The extension is appended directly to the switchboard number with no
                    // separator. Example: prefix "+1", area "555", switchboard "0100" and
                    // extension "23" give "+1 555 010023". Without a matching country the string
                    // starts with a space.
                    service = prefix + " " + switchBoard.AreaCode + " " + switchBoard.Number + number;
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.UpdateCommDataNumberIfSwitchboard: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return service;
        }

        /// <summary>
        /// This method gets the tag for TreeView that represents the address (uses last name or key code to represent the address in the address tree)
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static string GetTagForTreeView(Address address)
        {
            string treeTag = string.Empty;

            try
            {
                if (address != null)
                {
                    // IDENT addresses get their Key prefixed with "AAA", which in an alphabetical
                    // comparison places their tags ahead of most others. Other addresses use
                    // LastName, falling back to Key when LastName is null or empty. A null address
                    // returns an empty string.
                    if (address.AddrType == (int)ClientEnums.AddressType.IDENT)
                    {
                        treeTag = "AAA" + address.Key;
                    }
                    else if (!string.IsNullOrEmpty(address.LastName))
                    {
                        treeTag = address.LastName;
                    }
                    else
                    {
                        treeTag = address.Key;
                    }
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.GetTagForTreeView: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return treeTag;
        }

        /// <summary>
        /// This method Checks if the address has the condition to sort
        /// </summary>
        /// <param name="addresses"></param>
        /// <returns></returns>
        public static bool HasAddressConditionsToSort(List<Address> addresses)
        {
            bool result = false;

            try
            {
                if (addresses != null && addresses.Count > 0)
                {
                    // True as soon as any LastName begins with "ZZZ". The one-argument StartsWith
                    // compares culture-sensitively. A null LastName throws inside Exists; the
                    // error is reported and the result stays false.
                    result = addresses.Exists(i => i.LastName.StartsWith("ZZZ"));
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.HasAddressTheConditionsToSort: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return result;
        }
        #endregion

        #region Description From Enum, Length From String, Remove Chars and Get Enum List

        /// <summary>
        /// This method gets the description attribute from enum
        /// NOTE: Tag the enum with the [Description("")] Attribute
        /// </summary>
        /// <param name="enumType"></param>
        /// <returns></returns>
        public static string GetDescriptionFromEnum(this Enum enumType)
        {
            string result = string.Empty;

            try
            {
                if (enumType != null)
                {
                    // Reflection looks up the enum field whose name equals the value's ToString().
                    // A value that is not a single defined member has no such field, for example
                    // an undefined number or a flags combination whose text lists several names.
                    // GetField then returns null, and the call ends in the catch with an empty
                    // result.
                    DescriptionAttribute[] attribute = (DescriptionAttribute[])enumType.GetType().GetField(enumType.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);

                    // Only the first DescriptionAttribute is used. A member without one yields an
                    // empty string.
                    if (attribute != null && attribute.Length > 0)
                    {
                        result = attribute[0].Description;
                    }
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.GetDescriptionFromEnum: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return result;
        }

        /// <summary>
        /// This method validates if string has or not a value, and if he's has it returns if his lenght corresponds or not
        /// </summary>
        /// <param name="inputString"></param>
        /// <param name="acceptedMinLenght"></param>
        /// <param name="acceptedMaxLenght"></param>
        /// <param name="outputInt"></param>
        /// <returns></returns>
        public static bool ValidateLenghtFromString(string inputString, int? acceptedMinLenght, int? acceptedMaxLenght, out int outputInt)
        {
            bool result = false;
            outputInt = 0;

            try
            {
                // Null, empty or whitespace-only input returns false with outputInt 0. Otherwise
                // outputInt always reports the untrimmed length, even when the range check fails.
                if (!string.IsNullOrWhiteSpace(inputString))
                {
                    outputInt = inputString.Length;

                    // Bounds are inclusive. Example: "abcd" with min 2 and max 3 sets outputInt to
                    // 4 and returns false. When both bounds are null, no branch runs and the
                    // result stays false.
                    if (acceptedMinLenght.HasValue && acceptedMaxLenght.HasValue)
                    {
                        if (outputInt >= acceptedMinLenght.Value && outputInt <= acceptedMaxLenght.Value)
                        {
                            result = true;
                        }
                    }
                    else if (acceptedMinLenght.HasValue)
                    {
                        if (outputInt >= acceptedMinLenght.Value)
                        {
                            result = true;
                        }
                    }
                    else if (acceptedMaxLenght.HasValue)
                    {
                        if (outputInt <= acceptedMaxLenght.Value)
                        {
                            result = true;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.GetLenghtFromString: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return result;
        }

        /// <summary>
        /// This method removes the [ and ] chars
        /// </summary>
        /// <param name="imputString"></param>
        /// <returns></returns>
        public static string RemoveCharactersFromString(string imputString)
        {
            string outputString = string.Empty;

            try
            {
                if (!string.IsNullOrEmpty(imputString))
                {
                    // Removes every '[' and ']' wherever it occurs, so "[A1]" becomes "A1". Null
                    // or empty input returns an empty string.
                    outputString = imputString.Replace("[", "").Replace("]", "");
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.RemoveCharactersFromString: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return outputString;
        }

        /// <summary>
        /// This method removes the white spaces of inputString
        /// </summary>
        /// <param name="imputString"></param>
        /// <returns></returns>
        public static string RemoveWhiteSpaceFromString(this string imputString)
        {
            string outputString = string.Empty;

            try
            {
                if (!string.IsNullOrEmpty(imputString))
                {
                    // Only the plain space character is removed; tabs, line breaks and
                    // non-breaking spaces stay. Null input yields an empty string, not null.
                    outputString = imputString.Replace(" ", "");
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.RemoveWhiteSpaceFromString: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return outputString;
        }

        /// <summary>
        /// This method converts all enums from the specified Enum.Type to a List of strings
        /// </summary>
        /// <param name="enumType"></param>
        /// <returns></returns>
        public static List<string> ConvertEnumsToStringList(Type enumType)
        {
            List<string> enumList = new List<string>();

            try
            {
                // Enum.GetNames lists the names ordered by their underlying values. A type that is
                // not an enum throws ArgumentException, which is reported, and the empty list is
                // returned.
                string[] enumNames = Enum.GetNames(enumType);
                if (enumNames != null && enumNames.Length > 0)
                {
                    enumList = new List<string>(enumNames);
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.RemoveCharactersFromString: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return enumList;
        }

        /// <summary>
        /// This method takes a string, iterate it and generates the corresponding string of numbers based on letters position in the alphabet
        /// </summary>
        /// <param name="uuid"></param>
        /// <returns></returns>
        public static string Convert_Letters_To_Int(string uuid)
        {
            string uuidGenerated = string.Empty;

            try
            {
                if (!string.IsNullOrEmpty(uuid))
                {
                    // Characters are handled in order. Digits are kept, letters are replaced by
                    // their value in UUID_Letters_To_Int, and anything else, such as hyphens,
                    // punctuation or spaces, is dropped. Example: "7a-3" becomes "7", then A's
                    // numeric value, then "3".
                    foreach (char item in uuid)
                    {
                        // char.IsNumber accepts any Unicode number character, not only 0 to 9, and
                        // such characters are copied unchanged.
                        if (char.IsNumber(item))
                        {
                            uuidGenerated += item.ToString();
                        }
                        else if (char.IsLetter(item))
                        {
                            string upperLetter = char.ToUpper(item).ToString();
                            // The letter is upper-cased and parsed as a member name, and "d"
                            // writes the member's decimal value. A letter that is not a member
                            // name makes Enum.Parse throw; the string built so far is then
                            // returned after the error is reported.
                            UUID_Letters_To_Int letterToInt = (UUID_Letters_To_Int)Enum.Parse(typeof(UUID_Letters_To_Int), upperLetter);
                            uuidGenerated += letterToInt.ToString("d");
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.Convert_Letters_To_Int: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return uuidGenerated;
        }
        #endregion

        #region Validators

        /// <summary>
        /// This method Validates number from a string (inputString)
        /// </summary>
        /// <param name="inputString"></param>
        /// <param name="outputInt"></param>
        /// <returns></returns>
        public static bool ValidateNumberFromString(string inputString, out int outputInt)
        {
            bool result = false;
            outputInt = 0;

            try
            {
                if (!string.IsNullOrWhiteSpace(inputString))
                {
                    // int.TryParse uses the current culture with the default integer style.
                    // Surrounding whitespace and a leading sign are accepted, so " -42 " gives
                    // -42. Decimals, thousands separators and values outside the Int32 range fail
                    // with outputInt 0.
                    if (int.TryParse(inputString, out outputInt))
                    {
                        result = true;
                    }
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.ValidateNumberFromString: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return result;
        }

        /// <summary>
        /// This method validates if the number is even
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static bool IsEven(int number)
        {
            bool result = false;

            try
            {
                // Works for negative input too, since -4 % 2 is 0.
                result = ((number % 2) == 0);
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.IsEven: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return result;
        }

        /// <summary>
        /// This method validates if the number is odd
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static bool IsOdd(int number)
        {
            bool result = false;

            try
            {
                // Tests for a non-zero remainder rather than for 1, because C# remainders keep the
                // sign of the dividend. -3 % 2 is -1, so -3 is still reported as odd.
                result = ((number % 2) != 0);
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.IsOdd: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return result;
        }
        #endregion

        #region File Converters and Utilities

        /// <summary>
        /// This method converts byte to megabyte (for mobile display)
        /// </summary>
        /// <param name="size"></param>
        /// <returns></returns>
        public static string ConvertByteToMegabyteAsStringWithUnits(long size)
        {
            string stringSize = string.Empty;

            try
            {
                // The thresholds are 1024^3 (1,073,741,824) and 1024^2 (1,048,576) bytes; the long
                // size is compared as a double.
                if (size >= 1.073741824E+9)
                {
                    // The "##" format prints the rounded whole number with no decimals. Example:
                    // 1,500,000 bytes is below 1024^3 but at least 1024^2; 1,500,000 / 1,048,576 =
                    // 1.43, which prints as "1 MB".
                    stringSize = String.Format("{0:##}", size / 1.073741824E+9) + " GB";
                }
                else if (size >= 1.048576E+06)
                {
                    stringSize = String.Format("{0:##}", size / 1.048576E+06) + " MB";
                }
                else if (size >= 1024)
                {
                    // Sizes from 1,024 bytes up to just under 1 MB show as KB. For example, 2,500
                    // / 1024 = 2.44 prints as "2 KB".
                    stringSize = String.Format("{0:##}", size / 1024.0) + " KB";
                }
                else if (size > 0 && size < 1024)
                {
                    // Below 1,024 the exact count is used. Zero and negative sizes match no branch
                    // and return an empty string.
                    stringSize = size.ToString() + " Bytes";
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.ConvertByteToMegabyteAsStringWithUnits: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return stringSize;
        }

        /// <summary>
        /// This method gets the size of the file by FilePath(Uri)
        /// </summary>
        /// <param name="contentResolver"></param>
        /// <param name="uri"></param>
        /// <returns></returns>
        public static long GetFileSizeByUri(ContentResolver contentResolver, Android.Net.Uri uri)
        {
            long size = 0;

            try
            {
                // A null resolver returns 0 without trying. StatSize is the size reported by the
                // opened descriptor; Android reports -1 when the descriptor is not a regular file,
                // and that value is returned unchanged.
                if (contentResolver != null)
                {
                    // The descriptor is opened read-only and released by the using block once the
                    // size has been read.
                    using (var parcelFileDescriptor = contentResolver.OpenFileDescriptor(uri, "r"))
                    {
                        size = parcelFileDescriptor.StatSize;
                    }
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.GetFileSizeByUri: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return size;
        }

        /// <summary>
        /// This method gets the file byte[] array by FilePath(Uri)
        /// </summary>
        /// <param name="contentResolver"></param>
        /// <param name="uri"></param>
        /// <returns></returns>
        public static List<byte> GetByteArrayByUri(ContentResolver contentResolver, Android.Net.Uri uri)
        {
            List<byte> byteContent = null;

            try
            {
                // The list is created before the stream opens. On any failure the caller therefore
                // gets the bytes read so far, possibly none, and never null.
                byteContent = new List<byte>();
                using (var input = contentResolver.OpenInputStream(uri))
                {
                    byte[] buffer = new byte[4096];
                    int read = 0;
                    // Reads up to 4096 bytes per pass until Read returns 0. Take(read) copies only
                    // the bytes filled in that pass, so a final chunk of 100 bytes adds 100
                    // entries, not 4096.
                    while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        byteContent.AddRange(buffer.Take(read));
                    }
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.GetByteArrayByUri: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return byteContent;
        }

        /// <summary>
        /// This method gets the file name by FilePath(Uri)
        /// </summary>
        /// <param name="contentResolver"></param>
        /// <param name="uri"></param>
        /// <returns></returns>
        public static string GetFileNameByUri(ContentResolver contentResolver, Android.Net.Uri uri)
        {
            string result = string.Empty;

            try
            {
                // Asks the content provider for its display-name column only, so GetString(0)
                // reads that single column.
                var projection = new[] { OpenableColumns.DisplayName };
                ICursor cursor = contentResolver.Query(uri, projection, null, null, null);
                if (cursor != null)
                {
                    // The finally block closes the cursor even when reading the first row throws.
                    try
                    {
                        if (cursor.MoveToFirst())
                        {
                            result = cursor.GetString(0);
                        }
                    }
                    finally
                    {
                        cursor.Close();
                    }
                }
                // When the provider gives no name, the last segment of the URI path is used; a
                // path ending in "docs/report.pdf" gives "report.pdf". A failure there is ignored
                // and the result stays empty.
                if (string.IsNullOrEmpty(result))
                {
                    try
                    {
                        result = uri.LastPathSegment;
                    }
                    catch
                    {
                        // Ignores all exceptions and do nothing, if this exception occurs the method will GO ON
                    }
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.GetFileNameByUri: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return result;
        }
        #endregion

        #region Java.Lang.Object Methods

        /// <summary>
        /// This method gets an int from Java Object (previusly stored as ToString())
        /// </summary>
        /// <param name="javaLangObject"></param>
        /// <param name="newInt"></param>
        /// <returns></returns>
        public static bool GetIntFromJavaLangObject(Java.Lang.Object javaLangObject, out int newInt)
        {
            bool result = false;
            newInt = 0;

            try
            {
                // Expects an object whose ToString() is the decimal text of an int, such as a Java
                // Integer or a Java string holding "5". Text that does not parse returns false
                // with newInt 0, and a null object also returns false.
                if (javaLangObject != null)
                {
                    string textValue = javaLangObject.ToString();
                    if (!string.IsNullOrEmpty(textValue))
                    {
                        result = int.TryParse(textValue, out newInt);
                    }
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.GetIntFromJavaLangObject: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return result;
        }

        /// <summary>
        /// This method gets a Guid from java.lang object (previusly stored as ToString())
        /// </summary>
        /// <param name="javaLangObject"></param>
        /// <param name="newGuid"></param>
        /// <returns></returns>
        public static bool GetGuidFromJavaLangObject(Java.Lang.Object javaLangObject, out Guid newGuid)
        {
            bool result = false;
            newGuid = Guid.Empty;

            try
            {
                // Same pattern for a Guid: the object's text must be in a format Guid.TryParse
                // accepts. Otherwise the method returns false with Guid.Empty.
                if (javaLangObject != null)
                {
                    string textValue = javaLangObject.ToString();
                    if (!string.IsNullOrEmpty(textValue))
                    {
                        result = Guid.TryParse(textValue, out newGuid);
                    }
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.GetGuidFromJavaLangObject: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return result;
        }
        #endregion

        #region Android Colors

        /// <summary>
        /// This method gets the Android color by the resource ID
        /// </summary>
        /// <param name="activity"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static Android.Graphics.Color GetAndroidColorByHexId(Activity activity, int id)
        {
            Android.Graphics.Color color = Android.Graphics.Color.Transparent;

            try
            {
                // ContextCompat resolves the color resource through the activity's theme on every
                // API level, and the resulting ARGB int is wrapped in a Color. An unknown resource
                // ID throws, and Transparent is returned after the error is reported.
                color = new Android.Graphics.Color(ContextCompat.GetColor(activity, id));
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.GetAndroidColorByHexId: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return color;
        }
        #endregion

        #region Generic Validators

        /// <summary>
        /// This method gets if emailAddress is a valid email
        /// </summary>
        /// <param name="strIn"></param>
        /// <returns></returns>
        public static bool IsValidEmail(this string strIn)
        {
            bool result = false;

            try
            {
                // Null or empty input is false without any regex work. The replace on the next
                // line passes the part from '@' onward through DomainMapper, with a 200 ms
                // timeout.
                if (!string.IsNullOrEmpty(strIn))
                {
                    // Use IdnMapping class to convert Unicode domain names.
                    strIn = Regex.Replace(strIn, @"(@)(.+)$", DomainMapper, RegexOptions.None, TimeSpan.FromMilliseconds(200));

                    // The pattern accepts either a quoted local part, or a dotted local part that
                    // begins and ends with a letter or digit and has no two dots in a row. After
                    // the '@' it accepts a bracketed IPv4-style literal, or dotted domain labels
                    // ending in a label of 2 to 24 characters.
                    string pattern = @"^(?(\"")(\"".+?(?<!\\)\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$";

                    // IgnoreCase lets upper-case letters match the lower-case classes. A match
                    // running longer than 250 ms throws RegexMatchTimeoutException, which is
                    // reported and leaves the result false; a timeout in the replacement step ends
                    // the same way.
                    result = Regex.IsMatch(strIn, @pattern, RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.IsValidEmail: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return result;
        }

        /// <summary>
        /// This method matches the domain from mail
        /// </summary>
        /// <param name="match"></param>
        /// <returns></returns>
        private static string DomainMapper(Match match)
        {
            // Called by Regex.Replace in IsValidEmail for the single match. Group 1 is the '@' and
            // group 2 is everything after it, so the return value replaces "@domain" in the
            // address.
            string result = string.Empty;

            try
            {
                // Use IdnMapping class to convert Unicode domain names.
                IdnMapping idn = new IdnMapping();

                // Pull out and process domain name (throws ArgumentException on invalid)
                string domainName = match.Groups[2].Value;
                // GetAscii turns a Unicode domain into its ASCII (Punycode) form and leaves plain
                // ASCII domains as they are. An invalid domain throws ArgumentException, which is
                // reported here. The empty result then makes the replacement drop "@domain", so
                // the remaining text has no '@' and the pattern check returns false.
                domainName = idn.GetAscii(domainName);

                result = match.Groups[1].Value + domainName;
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.IsValidEmail: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return result;
        }

        /// <summary>
        /// This method gets the type of file by filepath
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static string GetApplicationFromFilePath(string filePath)
        {
            string fileType = string.Empty;

            try
            {
                if (!string.IsNullOrEmpty(filePath))
                {
                    // The extension comes back lower-case with its leading dot, so "Report.PDF"
                    // matches the ".pdf" case.
                    string extension = GetExtension(filePath);
                    if (!string.IsNullOrEmpty(extension))
                    {
                        switch (extension)
                        {
                            case ".doc":
                            case ".docx":
                                fileType = "application/msword";
                                break;
                            case ".csv":
                                fileType = "text/csv";
                                break;
                            case ".txt":
                                fileType = "text/plain";
                                break;
                            case ".pdf":
                                fileType = "application/pdf";
                                break;
                            case ".xls":
                            case ".xlsx":
                                fileType = "application/vnd.ms-excel";
                                break;
                            case ".png":
                                fileType = "image/*";
                                break;
                            case ".jpg":
                            case ".jpeg":
                                fileType = "image/*";
                                break;
                            case ".gif":
                                fileType = "image/*";
                                break;
                            case ".tiff":
                                fileType = "image/*";
                                break;
                            case ".tif":
                                fileType = "image/tiff";
                                break;
                            case ".bmp":
                                fileType = "image/*";
                                break;
                            case ".mp3":
                                fileType = "audio/mpeg";
                                break;
                            default:
                                fileType = "*/*";
                                break;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.GetApplicationFromFilePath: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return fileType;
        }

        /// <summary>
        /// This method gets the file lower extension
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static string GetExtension(string filePath)
        {
            string extension = string.Empty;

            try
            {
                if (!string.IsNullOrEmpty(filePath))
                {
                    // Path.GetExtension returns the text from the last dot onward, including the
                    // dot, so "a.tar.gz" gives ".gz". A name without a dot gives an empty string,
                    // and the result stays empty.
                    string textExtension = System.IO.Path.GetExtension(filePath);
                    if (!string.IsNullOrEmpty(textExtension))
                    {
                        extension = textExtension.ToLower();
                    }
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.GetExtension: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return extension;
        }
        #endregion

        #region DATE and TIME

        /// <summary>
        /// This method converts milliseconds since 1970-01-01 into a DateTime obj
        /// </summary>
        /// <param name="dateAsLong"></param>
        /// <returns></returns>
        public static DateTime? ConvertLongToDateTime(long dateAsLong)
        {
            DateTime? result = null;

            try
            {
                // Milliseconds are scaled to ticks (10,000 per ms) and added to the ticks of the
                // startDate field. Example: 86,400,000 ms is 864,000,000,000 ticks, exactly one
                // day after startDate. The result has Kind Unspecified, so no time-zone shift is
                // applied. A value outside the DateTime range throws, and null is returned.
                result = new DateTime((dateAsLong * TimeSpan.TicksPerMillisecond) + startDate.Ticks);
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.ConvertLongToDateTime: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return result;
        }

        /// <summary>
        /// This method converts a DateTime into milliseconds since 1970-01-01
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public static long? ConvertDateToLong(DateTime date)
        {
            long? result = null;

            try
            {
                // Inverse of ConvertLongToDateTime: the tick difference from startDate divided by
                // 10,000 ticks per millisecond. Integer division drops sub-millisecond parts,
                // toward zero. The Kind of the date is ignored, and dates before startDate give
                // negative values.
                result = (date.Ticks - startDate.Ticks) / 10000;
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.ConvertDateToLong: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return result;
        }

        /// <summary>
        /// This method converts a string into a DateTime
        /// </summary>
        /// <param name="dateAsString"></param>
        /// <returns></returns>
        public static DateTime? ConvertStringToDateTime(string dateAsString)
        {
            DateTime? result = null;

            try
            {
                // Parsing follows the current culture. Null, empty or unparseable text returns
                // null instead of throwing.
                if (DateTime.TryParse(dateAsString, out DateTime dateTime))
                {
                    result = dateTime;
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.ConvertStringToDateTime: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return result;
        }

        /// <summary>
        /// This method COnverts TIME To Specific Date Format
        /// </summary>
        /// <param name="date"></param>
        /// <param name="dateCultureFormat"></param>
        /// <param name="datePattern"></param>
        /// <returns></returns>
        public static string ConvertToSpecificCultureDateTime(DateTime date, DateTimeCultureFormat dateCultureFormat, DatePattern datePattern)
        {
            // Null, not an empty string, is returned whenever no text could be produced.
            string finalDate = null;

            try
            {
                // The culture name is the Description attribute text of the chosen enum member. An
                // empty description returns null, except for Current_Culture, which is replaced
                // below.
                string culture = GetDescriptionFromEnum(dateCultureFormat);
                // Current_Culture names no fixed culture: the device's culture is taken.
                if (dateCultureFormat == DateTimeCultureFormat.Current_Culture)
                {
                    culture = CultureInfo.CurrentCulture.Name;
                }
                if (!string.IsNullOrEmpty(culture))
                {
                    // GetCultureInfo throws CultureNotFoundException for an unknown name; the
                    // error is reported and null is returned.
                    CultureInfo cultureInfo = CultureInfo.GetCultureInfo(culture);
                    if (cultureInfo != null)
                    {
                        // Used when datePattern is none of the three values handled below.
                        string DateFormat = cultureInfo.DateTimeFormat.UniversalSortableDateTimePattern; //"yyyy-MM-dd HH:mm:ss"

                        if (datePattern == DatePattern.ShortDatePattern)
                        {
                            DateFormat = cultureInfo.DateTimeFormat.ShortDatePattern;
                        }
                        else if (datePattern == DatePattern.LongDatePattern)
                        {
                            DateFormat = cultureInfo.DateTimeFormat.LongDatePattern;
                        }
                        else if (datePattern == DatePattern.ConsolidatedDateTimePattern)
                        {
                            // Joins the culture's short date pattern and short time pattern with a
                            // space. For a culture whose patterns are "d/M/yyyy" and "HH:mm", the
                            // combined pattern is "d/M/yyyy HH:mm".
                            DateFormat = cultureInfo.DateTimeFormat.ShortDatePattern + " " + cultureInfo.DateTimeFormat.ShortTimePattern;
                        }

                        // Formatting with cultureInfo also takes month names, separators and
                        // digits from that culture, not only the pattern.
                        finalDate = date.ToString(DateFormat, cultureInfo);
                    }
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.ConvertToSpecificCultureDateTime: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return finalDate;
        }

        /// <summary>
        /// This method validates if there is a difference between 2 dates within a specified period
        /// </summary>
        /// <param name="olderDate"></param>
        /// <param name="newerDate"></param>
        /// <param name="period"></param>
        /// <param name="dateTimeDefinition"></param>
        /// <returns></returns>
        public static bool? IsDateTimeInPeriod(DateTime olderDate, DateTime newerDate, int period, DateTimeDefinition dateTimeDefinition)
        {
            bool? result = null;

            try
            {
                // Only a non-negative span is measured. When olderDate is later than newerDate, or
                // dateTimeDefinition matches none of the branches, the result stays null.
                if (olderDate <= newerDate)
                {
                    TimeSpan date = newerDate - olderDate;
                    int? dateSpan = null;

                    if (dateTimeDefinition == DateTimeDefinition.Millisecond)
                    {
                        // The millisecond count is capped at int.MaxValue (2,147,483,647 ms, about
                        // 24.8 days) before the cast to int.
                        dateSpan = (int)Math.Min(date.TotalMilliseconds, int.MaxValue);
                    }
                    else if (dateTimeDefinition == DateTimeDefinition.Second)
                    {
                        // Second, minute and hour spans are truncated to whole units by the cast,
                        // so 119 seconds counts as 1 minute.
                        dateSpan = (int)date.TotalSeconds;
                    }
                    else if (dateTimeDefinition == DateTimeDefinition.Minute)
                    {
                        dateSpan = (int)date.TotalMinutes;
                    }
                    else if (dateTimeDefinition == DateTimeDefinition.Hour)
                    {
                        dateSpan = (int)date.TotalHours;
                    }
                    else if (dateTimeDefinition == DateTimeDefinition.Day)
                    {
                        // Day-based units use whole days and integer division, so a month is a
                        // fixed 30-day block and a year a fixed 365-day block. A 59-day span
                        // counts as 1 month, and 364 days as 0 years.
                        dateSpan = date.Days;
                    }
                    else if (dateTimeDefinition == DateTimeDefinition.Week)
                    {
                        dateSpan = date.Days / 7;
                    }
                    else if (dateTimeDefinition == DateTimeDefinition.Month)
                    {
                        dateSpan = date.Days / 30;
                    }
                    else if (dateTimeDefinition == DateTimeDefinition.Year)
                    {
                        dateSpan = date.Days / 365;
                    }

                    // A computed span gives true when it reaches period and false otherwise.
                    // Example: dates 45 days apart with Month and period 1 give 45 / 30 = 1, which
                    // is >= 1, so the result is true.
                    if (dateSpan.HasValue)
                    {
                        if (dateSpan >= period)
                        {
                            result = true;
                        }
                        else if (dateSpan < period)
                        {
                            result = false;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.IsDateTimeInPeriod: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return result;
        }

        /// <summary>
        /// This method verifies if there is a ordered (in history) difference of milliseconds between 2 datetimes
        /// </summary>
        /// <param name="lastDateTime"></param>
        /// <param name="newDateTime"></param>
        /// <param name="orderedMilliseconds"></param>
        /// <returns></returns>
        public static bool IsOrderedDateTime(DateTime lastDateTime, DateTime newDateTime, int orderedMilliseconds)
        {
            bool result = false;

            try
            {
                // A newDateTime earlier than lastDateTime returns false whatever the gap.
                if (lastDateTime <= newDateTime)
                {
                    // True only if newDateTime is at least orderedMilliseconds after lastDateTime.
                    // With lastDateTime at 10:00:00.000 and 500 ms, 10:00:00.400 gives false and
                    // 10:00:00.500 gives true. Adding beyond the DateTime range throws, and the
                    // result stays false.
                    DateTime minNewDateTime = lastDateTime.AddMilliseconds(orderedMilliseconds);

                    if (newDateTime >= minNewDateTime)
                    {
                        result = true;
                    }
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.IsOrderedDateTime: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return result;
        }

        /// <summary>
        /// This method converts a Java Date to System.DateTime
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public static DateTime ConvertJavaDateToSystemDateTime(this Date date)
        {
            // A null Date, or any failure, returns DateTime.MinValue.
            DateTime finalDate = DateTime.MinValue;

            try
            {
                if (date != null)
                {
                    // The Java Date is written as text in the device's default time zone and
                    // parsed back, so the result is local wall-clock time with Kind Unspecified
                    // and whole seconds. Convert.ToDateTime parses with the current culture, so
                    // that culture must be able to read the "yyyy.MM.dd HH:mm:ss" text.
                    string javaDate = new SimpleDateFormat("yyyy.MM.dd HH:mm:ss").Format(date);
                    if (!string.IsNullOrEmpty(javaDate))
                    {
                        finalDate = Convert.ToDateTime(javaDate);
                    }
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.ConvertJavaDateToSystemDateTime: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return finalDate;
        }

        /// <summary>
        /// This method converts a System.DateTime to Java Date
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public static Date ConvertSystemDateTimeToJavaDate(this DateTime dateTime)
        {
            // The conversion below treats Local and Unspecified values as local time, shifts them
            // to UTC and counts milliseconds since the UTC epoch, dropping fractions of a
            // millisecond. If it throws, this default is returned instead: a Java Date for the
            // moment of the call.
            Date date = new Date();

            try
            {
                //System.DateTime to java.util.Date
                date = new Date((long)dateTime.ToUniversalTime().Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds);
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.ConvertSystemDateTimeToJavaDate: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return date;
        }

        /// <summary>
        /// This method converts a List of System.DateTimes to List of Java Dates
        /// </summary>
        /// <param name="dateTimes"></param>
        /// <returns></returns>
        public static List<Date> ConvertSystemDateTimesToJavaDates(List<DateTime> dateTimes)
        {
            List<Date> dates = new List<Date>();

            try
            {
                // Converts each element in order through ConvertSystemDateTimeToJavaDate, so the
                // output has one entry per input. A null or empty input gives an empty list.
                if (dateTimes != null && dateTimes.Count > 0)
                {
                    foreach (DateTime dateTime in dateTimes)
                    {
                        dates.Add(ConvertSystemDateTimeToJavaDate(dateTime));
                    }
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.ConvertDateTimesToDates: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return dates;
        }

        /// <summary>
        /// This method converts a list of Java Dates to a List of System.DateTimes
        /// </summary>
        /// <param name="dates"></param>
        /// <returns></returns>
        public static List<DateTime> ConvertJavaDatesToSystemDateTimes(List<Date> dates)
        {
            List<DateTime> finalDates = new List<DateTime>();

            try
            {
                if (dates != null && dates.Count > 0)
                {
                    foreach (Date date in dates)
                    {
                        // Same text round trip as in ConvertJavaDateToSystemDateTime, done inline.
                        // A null element makes Format throw, and the list converted up to that
                        // point is returned after the error is reported.
                        string javaDateTime = new SimpleDateFormat("yyyy.MM.dd HH:mm:ss").Format(date);
                        finalDates.Add(Convert.ToDateTime(javaDateTime));
                    }
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.ConvertJavaDatesToSystemDateTimes: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return finalDates;
        }

        /// <summary>
        /// This method returns a list of DateTimes, that represents all the days from Range, based on selected start and end date
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public static List<DateTime> GetAllDaysFromRange(DateTime startDate, DateTime endDate)
        {
            List<DateTime> allDays = new List<DateTime>();

            try
            {
                // Here the startDate parameter hides the class field of the same name.
                double allDaysOfInterval = (endDate - startDate).TotalDays;

                DateTime auxDT = startDate.Date;

                // Days are listed only when endDate is strictly later than startDate; equal or
                // reversed inputs give an empty list. Both ends are included by calendar day, so
                // day 1 at 18:00 to day 2 at 06:00 (0.5 days) yields two midnights: day 1 and day
                // 2.
                if (allDaysOfInterval > 0)
                {
                    for (; auxDT <= endDate.Date; auxDT = auxDT.AddDays(1))
                    {
                        // Each entry is a midnight value, because the loop starts from
                        // startDate.Date and steps by whole days.
                        allDays.Add(auxDT);
                    }
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.GetAllDaysFromRange: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return allDays;
        }

        /// <summary>
        /// This method corrects all datetimes to have only a valid minute (59 seconds, not 00:00:00)
        /// </summary>
        /// <param name="originalDate"></param>
        /// <param name="justDate"></param>
        /// <returns></returns>
        public static DateTime DateTimeCorrection(DateTime originalDate, bool justDate)
        {
            // Returned only if the steps below throw.
            DateTime correctedDate = DateTime.Now;

            try
            {
                // Detects midnight through the current culture's short time text. Any time from
                // 00:00:00 to 00:00:59 matches, since that text has no seconds, and is moved back
                // one second, so midnight becomes 23:59:59 of the previous day. Cultures that show
                // midnight differently, such as "12:00 AM", do not match and leave the value
                // unchanged.
                if (originalDate.ToShortTimeString().StartsWith("00:00"))
                {
                    correctedDate = originalDate.AddSeconds(-1);
                }
                else
                {
                    correctedDate = originalDate;
                }

                if (justDate)
                {
                    // Truncation happens after the shift, so a midnight input with justDate set
                    // yields the previous day's date at 00:00:00.
                    correctedDate = correctedDate.Date;
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.DateTimeCorrection: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return correctedDate;
        }

        /// <summary>
        /// This method correct allday event datetime, to count the entire day (set to 23:59:59, or -1 second from next day 00:00:00)
        /// </summary>
        /// <param name="originalDate"></param>
        /// <returns></returns>
        public static DateTime AllDateCorrection_ToNextDay_MinusOneSecond(DateTime originalDate)
        {
            DateTime correctedDate = DateTime.Now;

            try
            {
                // Adds 23:59:59 to the value as given. Starting from midnight, the result is
                // 23:59:59 the same day, one second before the next midnight. A value that has a
                // time part is pushed further: 08:00 becomes 07:59:59 the next day.
                correctedDate = originalDate.AddHours(23);
                correctedDate = correctedDate.AddMinutes(59);
                correctedDate = correctedDate.AddSeconds(59);
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.AllDateCorrection_ToNextDay_MinusOneSecond: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return correctedDate;
        }

        /// <summary>
        /// This method gets month difference between Java dates
        /// </summary>
        /// <param name="firstDate"></param>
        /// <param name="secondDate"></param>
        /// <returns></returns>
        public static int GetMonthDifference(Date firstDate, Date secondDate)
        {
            int difference = 0;

            try
            {
                // Both Java dates go through the text round trip of
                // ConvertJavaDateToSystemDateTime, so a null date becomes DateTime.MinValue before
                // the months are counted. The local startDate hides the class field.
                DateTime startDate = ConvertJavaDateToSystemDateTime(firstDate);
                DateTime endDate = ConvertJavaDateToSystemDateTime(secondDate);

                difference = GetMonthDifference(startDate, endDate);
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.GetMonthDifference: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return difference;
        }

        /// <summary>
        /// This method gets month difference between System.DateTimes
        /// </summary>
        /// <param name="firstDate"></param>
        /// <param name="secondDate"></param>
        /// <returns></returns>
        public static int GetMonthDifference(DateTime firstDate, DateTime secondDate)
        {
            int difference = 0;

            try
            {
                // Counts calendar month boundaries and ignores the day of the month. The 31st of
                // one month to the 1st of the next gives 1, while the 1st to the 31st of the same
                // month gives 0. The result is negative when secondDate lies in an earlier month.
                difference = 12 * (secondDate.Year - firstDate.Year) + secondDate.Month - firstDate.Month;
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.GetMonthDifference: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return difference;
        }
        #endregion

        #region Device Converter Methods

        /// <summary>
        /// This method Converts from PX to Density Pixel (Dp)
        /// </summary>
        /// <param name="px"></param>
        /// <returns></returns>
        public static int ConvertPxToDp(float px)
        {
            int dp = 0;

            try
            {
                // Uses the application context's display metrics, so no activity is needed.
                // Density is the scale from dp to px: with density 2.0, 75 px is 37.5, truncated
                // to 37 dp.
                var metrics = Application.Context.Resources.DisplayMetrics;
                dp = (int)(px / metrics.Density);
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.ConvertPxToDp: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return dp;
        }

        /// <summary>
        /// This method Converts from Density Pixel (Dp) to PX
        /// </summary>
        /// <param name="dp"></param>
        /// <returns></returns>
        public static int ConvertDpToPx(double dp)
        {
            int px = 0;

            try
            {
                var metrics = Application.Context.Resources.DisplayMetrics;
                // Rounds up, so a fractional result never shrinks: 10.2 dp at density 1.5 is 15.3,
                // which gives 16 px.
                px = (int)Math.Ceiling(dp * metrics.Density);
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.ConvertDpToPx: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return px;
        }

        /// <summary>
        /// This method returns the CharSequence value from Html Tags
        /// </summary>
        /// <param name="htmlText"></param>
        /// <returns></returns>
        public static Java.Lang.ICharSequence GetAndroidTextFromHtml(string htmlText)
        {
            Java.Lang.ICharSequence charSequence = null;

            try
            {
                if (!string.IsNullOrEmpty(htmlText))
                {
                    // API level 24 and above use the overload with an explicit legacy mode, and
                    // older levels use the single-argument overload. Null or empty text returns
                    // null.
                    if ((int)Build.VERSION.SdkInt >= 24)
                    {
                        charSequence = Html.FromHtml(htmlText, FromHtmlOptions.ModeLegacy);
                    }
                    else
                    {
                        charSequence = Html.FromHtml(htmlText);
                    }
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.GetAndroidTextFromHtml: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return charSequence;
        }

        /// <summary>
        /// This method sets Html with contenteditable = false Attribute
        /// </summary>
        /// <param name="originalHtml"></param>
        /// <returns></returns>
        public static string SetHtmlAsReadOnly(string originalHtml)
        {
            string finalHtml = string.Empty;

            try
            {
                // Replaces every occurrence of EditableHtmlCondition with ReadOnlyHtmlCondition;
                // HTML without it is returned unchanged. A null input throws inside the try, and
                // an empty string is returned after the error is reported.
                if (originalHtml.Contains(GlobalConstants.EditableHtmlCondition))
                {
                    finalHtml = originalHtml.Replace(GlobalConstants.EditableHtmlCondition, GlobalConstants.ReadOnlyHtmlCondition);
                }
                else
                {
                    finalHtml = originalHtml;
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.SetHtmlAsReadOnly: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return finalHtml;
        }

        /// <summary>
        /// This method sets Html with contenteditable = true Attribute
        /// </summary>
        /// <param name="originalHtml"></param>
        /// <returns></returns>
        public static string SetHtmlAsEditable(string originalHtml)
        {
            string finalHtml = string.Empty;

            try
            {
                // Mirror of SetHtmlAsReadOnly with the two constants' roles reversed. Null input
                // likewise yields an empty string.
                if (originalHtml.Contains(GlobalConstants.ReadOnlyHtmlCondition))
                {
                    finalHtml = originalHtml.Replace(GlobalConstants.ReadOnlyHtmlCondition, GlobalConstants.EditableHtmlCondition);
                }
                else
                {
                    finalHtml = originalHtml;
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.SetHtmlAsEditable: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return finalHtml;
        }

        /// <summary>
        /// This method implements the Base Data main fields
        /// </summary>
        /// <param name="baseData"></param>
        public static void CreateNewBaseData(BaseDataObject baseData)
        {
            try
            {
                if (baseData == null)
                {
                    baseData = new BaseDataObject();
                }

                // When a user configuration is loaded, both CreatedBy and ChangedBy are set to the
                // current user's name; otherwise those fields are left as they were. Dates, IDs
                // and flags are not touched here.
                UserConfig userConfig = UserConfigViewModel.UserConfig;
                if (userConfig != null)
                {
                    baseData.CreatedBy = userConfig.UserName;
                    baseData.ChangedBy = userConfig.UserName;
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.CreateNewBaseData: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// This method validates if BaseData has been replicated from FM (SYS_SYNC not Empty)
        /// </summary>
        /// <param name="baseObject"></param>
        /// <returns></returns>
        public static bool CanEditOrDelete(BaseDataObject baseObject)
        {
            bool canEditOrDelete = false;

            try
            {
                if (baseObject != null)
                {
                    // True only when SYS_SYNC differs from Guid.Empty; a null object gives false.
                    canEditOrDelete = baseObject.SYS_SYNC != Guid.Empty;
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.CanEditOrDelete: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return canEditOrDelete;
        }

        /// <summary>
        /// This method maps the properties from one Object to another
        /// </summary>
        /// <param name="destination"></param>
        /// <param name="source"></param>
        /// <returns></returns>
        public static object MapObject(object destination, object source)
        {
            try
            {
                // A null source or destination throws here; the error is reported and the
                // destination is returned unchanged.
                Type sourceType = source.GetType();
                // Properties are paired by name across the public instance properties of the two
                // objects, whose types may differ.
                PropertyInfo[] propertiesToCopy = destination.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);

                foreach (PropertyInfo property in propertiesToCopy)
                {
                    PropertyInfo soureObj = sourceType.GetProperty(property.Name, BindingFlags.Public | BindingFlags.Instance);
                    // A property is copied only when the destination can write it and its type is
                    // a value type (enums and nullable types included) or string. Reference-type
                    // properties such as lists or nested objects are skipped, so the destination
                    // never shares them with the source.
                    if (soureObj != null && property != null && property.CanWrite)
                    {
                        if (property.PropertyType.IsValueType || property.PropertyType == typeof(string))
                        {
                            // If the source value cannot be assigned to the destination property,
                            // or the source property has no getter, the call throws. The loop
                            // stops there, and the destination keeps the properties copied so far.
                            object value = soureObj.GetValue(source);
                            property.SetValue(destination, value);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.MapObject: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            // The same destination instance is returned, so callers can ignore the return value.
            return destination;
        }

        /// <summary>
        /// This method copies the base fields from the original into the new base data
        /// </summary>
        /// <param name="originalBaseData"></param>
        /// <param name="newBaseData"></param>
        /// <returns></returns>
        public static bool CloneBaseData(BaseDataObject originalBaseData, BaseDataObject newBaseData)
        {
            bool isCloned = false;

            try
            {
                // Copies nine base fields one to one: the two IDs, the sync key, the creation and
                // change stamps, and the deletion and loaded flags. Returns false only when
                // originalBaseData is null or an assignment throws.
                if (originalBaseData != null)
                {
                    if (newBaseData == null)
                    {
                        newBaseData = new BaseDataObject();
                    }

                    newBaseData.ID = originalBaseData.ID;
                    newBaseData.SYS_ID = originalBaseData.SYS_ID;
                    newBaseData.SYS_SYNC = originalBaseData.SYS_SYNC;

                    newBaseData.CreationDate = originalBaseData.CreationDate;
                    newBaseData.CreatedBy = originalBaseData.CreatedBy;
                    newBaseData.ChangedDate = originalBaseData.ChangedDate;
                    newBaseData.ChangedBy = originalBaseData.ChangedBy;

                    newBaseData.ToBeDeleted = originalBaseData.ToBeDeleted;
                    newBaseData.IsLoaded = originalBaseData.IsLoaded;

                    isCloned = true;
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.CloneBaseData: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return isCloned;
        }
        #endregion

        #region Exceptions and Tread Handlers

        /// <summary>
        /// This method runs some tasks in another tread
        /// </summary>
        /// <param name="action"></param>
        public static void RunActionInThread(System.Action action)
        {
            try
            {
                // Queues the action on a thread-pool thread and returns at once, so the caller
                // cannot wait for it or see its result. The inner try/catch matters, because an
                // exception left unhandled on a thread-pool thread ends the process.
                System.Threading.ThreadPool.QueueUserWorkItem(DataValidator_RunActionInThread =>
                {
                    try
                    {
                        if (action != null)
                        {
                            action?.Invoke();
                        }
                    }
                    catch (Exception exception)
                    {
                        string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.RunActionInThread (ThreadPool): " + exception.Message + Environment.NewLine + exception.StackTrace;
                        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
                    }
                });
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.RunActionInThread: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// This method runs some tasks back on the ui thread
        /// </summary>
        /// <param name="activity"></param>
        /// <param name="action"></param>
        public static void RunActionOnUiThread(Activity activity, System.Action action)
        {
            try
            {
                // Posts the action to the activity's UI thread; Android runs it immediately when
                // the caller is already on that thread. The inner catch reports errors raised by
                // the action, and the outer catch covers a null activity.
                activity.RunOnUiThread(() =>
                {
                    try
                    {
                        action?.Invoke();
                    }
                    catch (Exception exception)
                    {
                        string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.RunActionOnUiThread (In Thread): " + exception.Message + Environment.NewLine + exception.StackTrace;
                        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
                    }
                });
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Utils.DataUtil.RunActionOnUiThread: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Handles exceptions in Android Mode
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void AndroidUnhandledExceptionRaiser(object sender, RaiseThrowableEventArgs e)
        {
            try
            {
                // Marked handled before logging, so the runtime does not treat the exception as
                // fatal. If logging itself fails, Handled is reset to false and the default
                // handling applies.
                e.Handled = true;

                string exceptionMessage = "Unhandled Exception from Android UnhandledExceptionRaiser: " + e.Exception.Message + Environment.NewLine + e.Exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, false);
            }
            catch
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Handles exceptions in Background Threads or any outside scenario
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public static void AppDomainUnhandledException(object sender, UnhandledExceptionEventArgs args)
        {
            try
            {
                // A non-Exception ExceptionObject fails the cast; that failure, and any failure in
                // the logger, lands in the empty catch, so this handler never throws itself. It
                // only reports the error and does not keep the process from ending.
                Exception exceptionObject = (Exception)args.ExceptionObject;

                string exceptionMessage = "Unhandled Exception from AppDomain UnhandledException: " + exceptionObject.Message + Environment.NewLine + exceptionObject.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, false);
            }
            catch
            {
            }
        }
        #endregion

        /// <summary>
        /// Epoch reference shared by ConvertLongToDateTime and ConvertDateToLong: midnight at the
        /// start of 1970, with Kind Unspecified. As a static field initializer it runs before the
        /// field's first use, so its position at the end of the class does not matter.
        /// </summary>
        private static DateTime startDate = new DateTime(1970, 1, 1);
    }
}
