/*
 * Fills Android PopupMenus from enum types, access books, system configs and countries, and
 * returns the same menu it was given. Enum menus use each member's integer value as the item ID.
 * The list-based menus number items 1, 2, 3 in list order and write that number back into each
 * object, so a click handler can find the chosen object by its item ID. Null or empty input leaves
 * the menu untouched. Any exception is logged, and items added before it stay in place.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;



using Android.Widget;


using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.ViewModel.Comm;

using SELDANOR.MobileData.DataObjects.Books;
using SELDANOR.MobileData.DataObjects.Comm;
using SELDANOR.MobileData.DataObjects.Config;

namespace SELDANOR.MobileApps.UI.Controls
{
    public static class RS_PopupMenu
    {
        
        /// <summary>
        /// With readFromEnumDescription true, each member is listed under its DescriptionAttribute
        /// text, and members without one are left out. With false, the member name is used. For
        /// example, for enum Color { [Description("Dark red")] Red = 4, Blue = 7 } with true, only
        /// one item is added: ID 4, titled "Dark red".
        /// </summary>
        public static PopupMenu CreatePopupMenu(PopupMenu newPopupMenu, Type dataForPopupMenu, bool readFromEnumDescription = true)
        {
            try
            {
                if (newPopupMenu != null && dataForPopupMenu != null)
                {
                    string members_string = string.Empty;
                    int enum_int = 0;
                    foreach (string member in Enum.GetNames(dataForPopupMenu))
                    {
                        var accessLevel_FieldInfo = dataForPopupMenu.GetField(member);
                        // Unboxing to int requires an enum whose underlying type is int. Any other
                        // underlying type throws here, and the exception is caught and logged.
                        enum_int = (int)accessLevel_FieldInfo.GetValue(null);

                        if (readFromEnumDescription)
                        {
                            foreach (DescriptionAttribute attribute in accessLevel_FieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), true))
                            {
                                // Every item uses group 0 and order 0, so items appear in the
                                // order they are added.
                                newPopupMenu.Menu.Add(0, enum_int, 0, attribute.Description);
                            }

                        }
                        else
                        {

                            newPopupMenu.Menu.Add(0, enum_int, 0, member);
                        }
                    }

                }
            }
            catch (Exception e)
            {
                String info = "Error in SELDANOR.MobileApps.UI.Controls.RS_PopupMenu.CreatePopupMenu (Enum): "+ e.Message + System.Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(info, true);
            }
            return newPopupMenu;
        }

        /// <summary>
        /// hasItems reports whether at least one item was added. It stays false for a null or empty
        /// list, when every book is filtered out, or when an exception occurs before the first
        /// item.
        /// </summary>
        public static PopupMenu CreateAccessBookPopupMenuForMessages(PopupMenu newPopupMenu, List<IAccessBook> accessBooks, bool withCountInfo, out bool hasItems)
        {
            hasItems = false;
            try
            {
                if (newPopupMenu != null && accessBooks != null && accessBooks.Count > 0)
                {
                    string members_string = string.Empty;
                    int uuid = 0;

                    foreach (IAccessBook accessBook in accessBooks)
                    {
                        // The counter advances for every book, filtered or not, so item IDs can
                        // have gaps. For example, if the first of two books is skipped, the second
                        // is added with ID 2 and UUID 2.
                        uuid += 1;
                        accessBook.UUID(uuid);
                        if (withCountInfo)
                        {
                            int messagesCount = MessagesViewModel.GetAllMessagesByBookId(accessBook.ID(), false).Count;
                            // With ShowOnlyActiveJournals set, a book is listed only when the
                            // lookup with false returns at least one message. Otherwise every book
                            // is listed.
                            if (!BaseSystemData.DeviceData.ShowOnlyActiveJournals || messagesCount!=0)
                            {
                                int activeMessagesCount = MessagesViewModel.GetAllMessagesByBookId(accessBook.ID(), true).Count;
                                // The label shows the count from the lookup with true; for
                                // example, a book named Work with 3 such messages reads "Work
                                // (3)".
                                newPopupMenu.Menu.Add(0, uuid, 0, accessBook.Name() + "   (" + activeMessagesCount.ToString() + ")");
                                hasItems = true;
                            }
                        }
                        else
                        {
                            // Without count info, every book is listed by name.
                            newPopupMenu.Menu.Add(0, uuid, 0, accessBook.Name());
                            hasItems = true;
                        }
                    }
                }

            }
            catch (Exception e)
            {
                String info = "Error in SELDANOR.MobileApps.UI.Controls.RS_PopupMenu.CreateAccessBookPopupMenuForMessages: "+ e.Message + System.Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(info, true);
            }
            return newPopupMenu;
        }

        /// <summary>
        /// Uses the same numbering and write-back as the messages menu, with no filter or counts.
        /// </summary>
        public static PopupMenu CreateAccessBookPopupMenuForAddresses(PopupMenu newPopupMenu, List<IAccessBook> accessBooks)
        {
            try
            {
                if (newPopupMenu != null && accessBooks != null && accessBooks.Count > 0)
                {
                    string members_string = string.Empty;
                    int uuid = 0;

                    foreach (IAccessBook accessBook in accessBooks)
                    {
                        uuid += 1;
                        accessBook.UUID(uuid);
                        newPopupMenu.Menu.Add(0, uuid, 0, accessBook.Name());

                    }
                }
            }
            catch (Exception e)
            {
                String info = "Error in SELDANOR.MobileApps.UI.Controls.RS_PopupMenu.CreateAccessBookPopupMenuForAddresses: "+ e.Message + System.Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(info, true);
            }
            return newPopupMenu;
        }

        /// <summary>
        /// Numbers and labels items exactly as CreateAccessBookPopupMenuForAddresses does.
        /// </summary>
        public static PopupMenu CreateAccessBookPopupMenuForCalendarEntries(PopupMenu newPopupMenu, List<IAccessBook> accessBooks)
        {
            try
            {
                if (newPopupMenu != null && accessBooks != null && accessBooks.Count > 0)
                {
                    string members_string = string.Empty;
                    int uuid = 0;

                    foreach (IAccessBook accessBook in accessBooks)
                    {
                        uuid += 1;
                        accessBook.UUID(uuid);
                        newPopupMenu.Menu.Add(0, uuid, 0, accessBook.Name());

                    }
                }
            }
            catch (Exception e)
            {
                String info = "Error in SELDANOR.MobileApps.UI.Controls.RS_PopupMenu.CreateAccessBookPopupMenuForCalendarEntries: "+ e.Message + System.Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(info, true);
            }
            return newPopupMenu;
        }

        /// <summary>
        /// Each SystemConfig gets its 1-based position in the list as both menu ID and UUID,
        /// labelled by Name.
        /// </summary>
        public static PopupMenu CreateSystemConfigPopupMenu(PopupMenu newPopupMenu, List<SystemConfig> systemConfigs)
        {
            try
            {
                if (newPopupMenu != null && systemConfigs != null && systemConfigs.Count > 0)
                {
                    string members_string = string.Empty;
                    int uuid = 0;

                    foreach (SystemConfig systemConfig in systemConfigs)
                    {
                        uuid += 1;
                        systemConfig.UUID = uuid;
                        newPopupMenu.Menu.Add(0, uuid, 0, systemConfig.Name);
                    }
                }

            }
            catch (Exception e)
            {
                String info = "Error in SELDANOR.MobileApps.UI.Controls.RS_PopupMenu.CreateSystemConfigPopupMenu: "+ e.Message + System.Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(info, true);
            }
            return newPopupMenu;
        }

        /// <summary>
        /// Countries are numbered the same way; a list of three gives IDs and UUIDs 1, 2 and 3.
        /// </summary>
        public static PopupMenu CreateCountryConfigPopupMenu(PopupMenu newPopupMenu, List<Country> countries)
        {
            try
            {
                if (newPopupMenu != null && countries != null && countries.Count > 0)
                {
                    string members_string = string.Empty;
                    int uuid = 0;

                    foreach (Country country in countries)
                    {
                        uuid += 1;
                        country.UUID = uuid;
                        newPopupMenu.Menu.Add(0, uuid, 0, country.Name);
                    }
                }
            }
            catch (Exception e)
            {
                String info = "Error in SELDANOR.MobileApps.UI.Controls.RS_PopupMenu.CreateCountryConfigPopupMenu: "+ e.Message + System.Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(info, true);
            }
            return newPopupMenu;
        }
    }
}
