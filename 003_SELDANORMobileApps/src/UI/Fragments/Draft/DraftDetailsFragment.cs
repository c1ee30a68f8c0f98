/*
 * Shows the draft stored in DraftViewModel.SelectedDraftMessage as a read-only detail screen, and
 * lets the user edit, delete or send it and open its attachments. OnCreateView only inflates the
 * layout and wires the buttons; each OnResume registers the fragment with the background service
 * and the view model, then GetData fills recipients, subject, time, attachment rows and body,
 * hiding every section that has nothing to show. Attachment rows are built one at a time, and each
 * row's menu icon captures that row's attachment objects, so its open actions work on the right
 * file. Edit and Send hand the draft on through static view-model properties before changing
 * screen. Apart from the empty lifecycle overrides, each method catches its own exceptions and
 * reports them through BaseSystemData.ExceptionLayer rather than letting them reach the caller.
 */
using System;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;

using SELDANOR.MobileApps.Data.Base;
using static SELDANOR.MobileApps.Data.Base.ClientEnums;
using SELDANOR.MobileData.DataObjects.Comm;
using SELDANOR.MobileApps.Data.ViewModel.Draft;
using SELDANOR.MobileApps.Data.ViewModel.Attributes;
using SELDANOR.MobileData.DataObjects.Attachments;
using SELDANOR.MobileApps.Data.ViewModel.Editor;
using AndroidTimesSquare;
using SELDANOR.MobileApps.UI.Controls;
using SELDANOR.MobileApps.Utils;

namespace SELDANOR.MobileApps.UI.Fragments.Draft
{
    /// <summary>
    /// Declares no fields; all state it reads or writes lives in the static DraftViewModel and
    /// EditorViewModel.
    /// </summary>
    public class DraftDetailsFragment : Android.App.Fragment
    {
        #region Global variables 
        #endregion Global variables 

        #region Main
        /// <summary>
        /// Fills no data here: GetData reads the fragment's View property, which is only set after
        /// this method returns, so content is loaded in OnResume instead.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            
            // Inflated with a null root, so the view is not attached to container here; the
            // fragment machinery attaches the returned view.
            View view = inflater.Inflate(Resource.Layout.DraftDetailsFragmentView, null);         

            try
            {
                //Add Actionbar to view
                Activity.ActionBar.Show();
                RS_ActionBar.ReplaceActionTab(Activity.ActionBar.SelectedTab, this);

                //Button
                Button buttonSend = (Button)view.FindViewById(Resource.Id.buttonSend_DraftDetailsView);
                // The handlers are attached to buttons from the freshly inflated view, so
                // re-creating the view does not stack duplicate subscriptions on one button.
                buttonSend.Click += Button_Send_DraftDetailsView_Click;

                // This button opens the MainMenu_DraftDetails popup, which offers edit, delete and
                // jump-to-attachments.
                Button buttonMenu = (Button)view.FindViewById(Resource.Id.buttonMenu_DraftEditorView);
                buttonMenu.Click += Button_Menu_DraftEditorView_Click;             

                ScrollView scrollView = (ScrollView)view.FindViewById(Resource.Id.scrollView_DraftDetailsView);
                // Starts each new view at the top of its content.
                scrollView.ScrollTo(0, 0);
            }
            catch (System.Exception ex)
            {
                // Builds text like "Error in <type>.OnCreateView: <message>" followed by the stack
                // trace; GetCurrentMethod supplies the name of the enclosing method.
                string errorMessage = "Error in " + GetType() + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " +
                                        ex.Message + System.Environment.NewLine +
                                        ex.StackTrace;

                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }

            // Reached even when wiring failed, so the fragment still shows a view, though some
            // buttons may not respond.
            return view;
        }

        public override void OnStart()
        {
            base.OnStart();
        }

        public override void OnResume()
        {
            base.OnResume();
   
            // Registration and loading run on every resume, not once, so returning to this screen
            // re-reads the selected draft.
            try
            {
                //Set Foreground
                if (BaseSystemData.ConnectToAndroidService()) //Only if service was started
                {
                    //Set AndroidService foreground UI Area
                    if (BaseSystemData.System5MobileBackroundServices != null) { BaseSystemData.System5MobileBackroundServices.Foreground_UI_Area = UI_Area.DraftFragment; }
                }

                DraftViewModel.ValidateAndAddToListOfVisitedFragments(this); //Only needed for Back navigation by BUtton Back. Enable smooth back navigation for implemented fragments

                // Recorded as the draft area's main fragment each time it comes to the front.
                DraftViewModel.MainFragment = this;
               
                // Runs after the registration above, so the screen reflects SelectedDraftMessage
                // as it stands at this resume.
                GetData();
            }
            catch (System.Exception ex)
            {
                string errorMessage = "Error in " + GetType() + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " +
                                        ex.Message + System.Environment.NewLine +
                                        ex.StackTrace;

                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
        }

        public override void OnPause()
        {
            base.OnPause();
        }

        public override void OnStop()
        {

            base.OnStop();
        }
        #endregion Main

        #region Methode
        /// <summary>
        /// Reads DraftViewModel.SelectedDraftMessage and, when it is not null, sets each section
        /// Visible or Gone by its content. With no draft selected no view is touched and only the
        /// task bar is updated.
        /// </summary>
        private void GetData()
        {
            try
            {
                DraftMessage draftMessage = DraftViewModel.SelectedDraftMessage;

                if (draftMessage != null)
                {
                    //Get To
                    LinearLayout layout_DraftMessage_toRecvContainer = View.FindViewById<LinearLayout>(Resource.Id.layout_DraftMessage_toRecvContainer);

                    // A null or empty recipient list hides the To row.
                    if (draftMessage.DraftRcpt != null && (draftMessage.DraftRcpt.Count > 0))
                    {
                        String recv = String.Empty;

                        // Each recipient contributes its Address, or its Name when the address is
                        // empty, and is skipped when both are empty. Example: one recipient with
                        // Address "A" and one with only Name "B" give "A - B - ", trailing
                        // separator included.
                        foreach (DraftMessageRcpt recipient in draftMessage.DraftRcpt)
                        {
                            if (!String.IsNullOrEmpty(recipient.Address))
                            {
                                recv = recv + recipient.Address + " - ";
                            }
                            else if (!String.IsNullOrEmpty(recipient.Name))
                            {
                                recv = recv + recipient.Name + " - ";
                            }
                        }

                        // If every recipient lacked both address and name, recv stays empty and
                        // the row is hidden even though the list was not empty.
                        if (!String.IsNullOrEmpty(recv))
                        {
                            layout_DraftMessage_toRecvContainer.Visibility = ViewStates.Visible;
                            (View.FindViewById<EditText>(Resource.Id.editText_DraftMessage_toRecv) as TextView).Text = recv;
                        }
                        else
                        {
                            layout_DraftMessage_toRecvContainer.Visibility = ViewStates.Gone;
                        }
                    }
                    else
                    {
                        layout_DraftMessage_toRecvContainer.Visibility = ViewStates.Gone;
                    }

                    //Get Subject
                    LinearLayout layout_DraftMessage_detail_MessageSubject = View.FindViewById<LinearLayout>(Resource.Id.layout_DraftMessage_detail_MessageSubject);

                    // A null or empty subject hides the subject row.
                    if (!String.IsNullOrEmpty(draftMessage.Subject))
                    {
                        layout_DraftMessage_detail_MessageSubject.Visibility = ViewStates.Visible;
                        (View.FindViewById<EditText>(Resource.Id.editText_DraftMessage_detail_MessageSubject) as TextView).Text = draftMessage.Subject;
                    }
                    else
                    {
                        layout_DraftMessage_detail_MessageSubject.Visibility = ViewStates.Gone;
                    }

                    //Get Date and Time
                    LinearLayout layout_DraftMessage_detail_MessageTime = View.FindViewById<LinearLayout>(Resource.Id.layout_DraftMessage_detail_MessageTime);

                    // ToLocalTime leaves a Local-kind value unchanged and treats an
                    // Unspecified-kind value as UTC; the text is the culture's short date, a
                    // space, then its short time.
                    DateTime creationDate = draftMessage.CreationDate;

                    if (true)
                    {
                        // Unlike the other sections, the time row is shown for every draft.
                        layout_DraftMessage_detail_MessageTime.Visibility = ViewStates.Visible;
                        (View.FindViewById<EditText>(Resource.Id.editText_DraftMessage_detail_MessageTime) as TextView).Text = creationDate.ToLocalTime().ToShortDateString() + " " + creationDate.ToLocalTime().ToShortTimeString();
                    }

                    //Get Attachments
                    if ((draftMessage.DraftAttachNames != null && draftMessage.DraftAttachNames.Count > 0)
                        || (draftMessage.DraftAttachments != null && draftMessage.DraftAttachments.Count > 0))
                    {
                        // Shown when either list is non-empty; the two lists feed the same
                        // container.
                        View.FindViewById<LinearLayout>(Resource.Id.layout_AttachmentContainer_DraftMessageDetail).Visibility = ViewStates.Visible;
                        // Cleared first because GetData runs on every resume; without this, each
                        // return to the screen would append another full set of rows.
                        View.FindViewById<LinearLayout>(Resource.Id.layout_AttachmentContainer_DraftMessageDetail).RemoveAllViews();

                        //Add names and links
                        if (draftMessage.DraftAttachNames != null && draftMessage.DraftAttachNames.Count > 0)
                        {
                            foreach (DraftMessageAttachName draftMessageAttachName in draftMessage.DraftAttachNames)
                            {
                                // Named attachments are passed as the second argument with null
                                // for the third; their content is fetched only when the user opens
                                // them.
                                Add_Attachment_Component_ToView(Resource.Drawable.ic_xlsa48, draftMessageAttachName, null);
                            }
                        }

                        if (draftMessage.DraftAttachments != null && draftMessage.DraftAttachments.Count > 0)
                        {
                            foreach (DraftMessageAttach draftMessageAttach in draftMessage.DraftAttachments)
                            {
                                // Inline attachments carry their content in Data as Base64;
                                // exactly one of the two last arguments is non-null, which the
                                // open handler uses to choose where the bytes come from.
                                Add_Attachment_Component_ToView(Resource.Drawable.ic_xlsa48, null, draftMessageAttach);
                            }
                        }
                    }
                    else
                    {
                        View.FindViewById<LinearLayout>(Resource.Id.layout_AttachmentContainer_DraftMessageDetail).Visibility = ViewStates.Gone;
                    }

                    //Message body
                    LinearLayout layout_DraftMessage_bodyContainer = View.FindViewById<LinearLayout>(Resource.Id.layout_DraftMessage_bodyContainer);
                    WebView webView_DraftMessage_detail_MessageBody = View.FindViewById<WebView>(Resource.Id.webView_DraftMessage_detail_MessageBody);
                    EditText editText_DraftMessage_detail_MessageText = View.FindViewById<EditText>(Resource.Id.editText_DraftMessage_detail_MessageText);

                    // The container is shown if either body form has text; HtmlText wins when both
                    // are present.
                    if (!String.IsNullOrEmpty(draftMessage.HtmlText) || !String.IsNullOrEmpty(draftMessage.Text))
                    {
                        layout_DraftMessage_bodyContainer.Visibility = ViewStates.Visible;

                        //View html formated text as html
                        if (!String.IsNullOrEmpty(draftMessage.HtmlText))
                        {
                            if (webView_DraftMessage_detail_MessageBody.Settings.JavaScriptEnabled == true)
                            {
                                // Scripts in the draft's HTML do not run in this WebView.
                                webView_DraftMessage_detail_MessageBody.Settings.JavaScriptEnabled = false;
                            }

                            // Loaded with empty base and history URLs as UTF-8 text/html; the
                            // WebView renders the markup rather than showing it as text.
                            webView_DraftMessage_detail_MessageBody.LoadDataWithBaseURL("", draftMessage.HtmlText, "text/html", "UTF-8", "");
                            webView_DraftMessage_detail_MessageBody.Visibility = ViewStates.Visible;
                            // Only one of the two body views is visible at a time, depending on
                            // which form was used.
                            editText_DraftMessage_detail_MessageText.Visibility = ViewStates.Gone;
                        }
                        else //Show tetx as type text
                        {
                            (editText_DraftMessage_detail_MessageText as TextView).Text = draftMessage.Text;
                            editText_DraftMessage_detail_MessageText.Visibility = ViewStates.Visible;
                            webView_DraftMessage_detail_MessageBody.Visibility = ViewStates.Gone;
                        }
                    }
                    else
                    {
                        layout_DraftMessage_bodyContainer.Visibility = ViewStates.Gone;
                    }
                }

                // Runs even when no draft is selected, so the task bar is set on every resume.
                SetInformationArea();
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in " + GetType() + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " +
                                        ex.Message + System.Environment.NewLine +
                                        ex.StackTrace;

                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
        }

        /// <summary>
        /// Builds one attachment row from RS_Attachment.CreateAttachmentView and appends it to the
        /// detail container. Every inflated row repeats the same resource ids, so each child gets a
        /// fresh id from GenerateViewId first; the RelativeLayout rules below refer to those new
        /// ids, which is why the ids are reassigned before the rules are built.
        /// </summary>
        private void Add_Attachment_Component_ToView(int imageRecource, DraftMessageAttachName draftMessageAttachName, DraftMessageAttach draftMessageAttach)
        {
            // Declared outside the try so the click delegate can capture it; the delegate reads
            // its Id at click time, after it was reassigned.
            ImageView imageView_componentMenu_ComponentDialogAttachments;

            try
            {
                View attachmentView = RS_Attachment.CreateAttachmentView(this);

                LinearLayout layout_AttachmentContainer = attachmentView.FindViewById<LinearLayout>(Resource.Id.layout_AttachmentContainer);
                // Unique ids keep several rows inside one container from sharing ids.
                layout_AttachmentContainer.Id = View.GenerateViewId();

                ImageView attachmentDataImage = attachmentView.FindViewById<ImageView>(Resource.Id.imageView_AttachmentDataImage);
                attachmentDataImage.Id = View.GenerateViewId();
                attachmentDataImage.SetImageResource(imageRecource);

                LinearLayout layout_AttachmentDataInformation = attachmentView.FindViewById<LinearLayout>(Resource.Id.layout_AttachmentDataInformation);
                layout_AttachmentDataInformation.Id = View.GenerateViewId();

                // Name comes from whichever attachment object is non-null; with both null it stays
                // empty and the size below stays 0.
                String name = String.Empty;

                if (draftMessageAttachName != null)
                {
                    name = draftMessageAttachName.Name;
                }
                else if (draftMessageAttach != null)
                {
                    name = draftMessageAttach.Name;
                }

                TextView attachmentDataName = attachmentView.FindViewById<TextView>(Resource.Id.textView_AttachmentDataName);
                attachmentDataName.Id = View.GenerateViewId();
                attachmentDataName.Text = name;

                Int64 size = 0;

                if (draftMessageAttachName != null)
                {
                    size = draftMessageAttachName.Size;
                }
                else if (draftMessageAttach != null)
                {
                    size = draftMessageAttach.Size;
                }

                TextView attachmentDataSize = attachmentView.FindViewById<TextView>(Resource.Id.textView_AttachmentDataSize);
                attachmentDataSize.Id = View.GenerateViewId();
                // Size is held in bytes and shown as a megabyte string with units by DataUtil.
                attachmentDataSize.Text = DataUtil.ConvertByteToMegabyteAsStringWithUnits(size);

                imageView_componentMenu_ComponentDialogAttachments = attachmentView.FindViewById<ImageView>(Resource.Id.imageView_ComponentMenu_ComponentAttachments);
                imageView_componentMenu_ComponentDialogAttachments.Id = View.GenerateViewId();

                //Action if image for the menu was clicked; ImageView overides the click on the attachment container
                imageView_componentMenu_ComponentDialogAttachments.Click += delegate (object imageViewSender, EventArgs imageViewEventArgs)
                {
                    // The delegate captures this row's own attachment objects, so each row's menu
                    // acts on its own attachment.
                    ImageView_ComponentMenu_ComponentDialogAttachments_Click(imageViewSender, imageViewEventArgs, imageView_componentMenu_ComponentDialogAttachments.Id, draftMessageAttachName, draftMessageAttach);
                };

                //Space between attachment views
                LinearLayout.LayoutParams layoutMargins = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                // Margins are in pixels: 10 above and 10 below, so two adjacent rows are 20 pixels
                // apart.
                layoutMargins.SetMargins(0, 10, 0, 10);
                layout_AttachmentContainer.LayoutParameters = layoutMargins;

                // The icon is a 150 by 150 pixel square pinned to the left edge of the row.
                RelativeLayout.LayoutParams attachmentImageRelativeLayoutParams = new RelativeLayout.LayoutParams(150, 150);
                attachmentImageRelativeLayoutParams.AddRule(LayoutRules.AlignParentLeft);
                attachmentDataImage.LayoutParameters = attachmentImageRelativeLayoutParams;

                RelativeLayout.LayoutParams attachmentDataInformationRelativeLayoutParams = new RelativeLayout.LayoutParams(WindowManagerLayoutParams.WrapContent, WindowManagerLayoutParams.WrapContent);
                // The text block sits between the icon and the menu image and is stretched to the
                // icon's top and bottom; these rules depend on the ids assigned above.
                attachmentDataInformationRelativeLayoutParams.AddRule(LayoutRules.LeftOf, imageView_componentMenu_ComponentDialogAttachments.Id);
                attachmentDataInformationRelativeLayoutParams.AddRule(LayoutRules.RightOf, attachmentDataImage.Id);
                attachmentDataInformationRelativeLayoutParams.AddRule(LayoutRules.AlignBottom, attachmentDataImage.Id);
                attachmentDataInformationRelativeLayoutParams.AddRule(LayoutRules.AlignTop, attachmentDataImage.Id);
                layout_AttachmentDataInformation.LayoutParameters = attachmentDataInformationRelativeLayoutParams;

                // The menu image is a 100 by 100 pixel square at the right edge, vertically
                // aligned with the icon.
                RelativeLayout.LayoutParams componentMenuRelativeLayoutParams = new RelativeLayout.LayoutParams(100, 100);
                componentMenuRelativeLayoutParams.AddRule(LayoutRules.AlignParentRight);
                componentMenuRelativeLayoutParams.AddRule(LayoutRules.AlignBottom, attachmentDataImage.Id);
                componentMenuRelativeLayoutParams.AddRule(LayoutRules.AlignTop, attachmentDataImage.Id);
                imageView_componentMenu_ComponentDialogAttachments.LayoutParameters = componentMenuRelativeLayoutParams;

                LinearLayout layout_AttachmentContainer_DraftMessageDetail = View.FindViewById<LinearLayout>(Resource.Id.layout_AttachmentContainer_DraftMessageDetail);
                (layout_AttachmentContainer.Parent as ViewGroup)?.RemoveView(layout_AttachmentContainer);
                layout_AttachmentContainer_DraftMessageDetail.AddView(layout_AttachmentContainer);
                layout_AttachmentContainer_DraftMessageDetail.RefreshDrawableState();
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in " + GetType() + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " +
                                        ex.Message + System.Environment.NewLine +
                                        ex.StackTrace;

                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
        }

        private void SetInformationArea()
        {
            try
            {
                // Activity is null when the fragment is not attached; then nothing is done. A host
                // that is not a MainActivity makes the cast throw, which the catch reports.
                Activity activity = Activity;

                if (activity != null)
                {
                    var mainActivity = (MainActivity)activity;

                    if (mainActivity != null)
                    {
                        mainActivity.SetVisibilityOnTaskBar(true);
                        // All five arguments are passed as null.
                        mainActivity.UpdateTaskBarAndSetAction(null, null, null, null, null);
                    }
                }
            }
            catch (System.Exception ex)
            {
                string errorMessage = "Error in " + GetType() + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " +
                        ex.Message + System.Environment.NewLine +
                        ex.StackTrace;

                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
        }
        #endregion Methode

        #region Events
        /// <summary>
        /// Builds a popup from the MainMenu_DraftDetails enum. The Attachments item is looked up by
        /// position using the enum's int value, so menu order must match the enum; it is shown only
        /// when the draft has inline attachments or attachment names.
        /// </summary>
        private void Button_Menu_DraftEditorView_Click(object sender, EventArgs e)
        {
            try
            {
                Button button_componentMenu = (Button)sender;

                Type menu = typeof(MainMenu_DraftDetails);
                PopupMenu popupMenu = RS_PopupMenu.CreatePopupMenu(new PopupMenu(this.Activity, button_componentMenu), menu, true);
                
                //Hide menu if the current draft dons´t have attach or attachNames
                DraftMessage draftMessage = DraftViewModel.SelectedDraftMessage;

                // With no draft selected the item's visibility is left as RS_PopupMenu built it.
                if (draftMessage != null)
                {
                    if ((draftMessage.DraftAttachments != null && draftMessage.DraftAttachments.Count > 0)
                        || (draftMessage.DraftAttachNames != null && draftMessage.DraftAttachNames.Count > 0))
                    {
                        popupMenu.Menu.GetItem((int)MainMenu_DraftDetails.Attachments).SetVisible(true);
                    }
                    else //Hide menu if the current draft don´t have attach or attachNames
                    {
                        popupMenu.Menu.GetItem((int)MainMenu_DraftDetails.Attachments).SetVisible(false);
                    }
                }
                
                // A new PopupMenu is created on each click, so this subscription never doubles on
                // one menu.
                popupMenu.MenuItemClick += ActionDraftDetailsPopupMenu_MenuItemClick;

                popupMenu.Show();
            }
            catch (System.Exception ex)
            {
                string errorMessage = "Error in " + GetType() + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " +
                                        ex.Message + System.Environment.NewLine +
                                        ex.StackTrace;

                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
        }

        /// <summary>
        /// Maps the clicked item to MainMenu_DraftDetails by casting its ItemId, so the ids the
        /// menu was built with must equal the enum values. A negative id is ignored.
        /// </summary>
        private void ActionDraftDetailsPopupMenu_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs menuItemClickEventArgs)
        {
            try
            {
                PopupMenu popupMenu = (PopupMenu)sender;

                //Get selected item from menu
                MainMenu_DraftDetails? selectedItem = null;

                int selectedItemIndex = menuItemClickEventArgs.Item.ItemId;

                if (selectedItemIndex >= 0)
                {
                    selectedItem = (MainMenu_DraftDetails)selectedItemIndex;
                }

                if (selectedItem == null)
                {
                    // Returning here skips the Dismiss call at the end.
                    return;
                }

                //Process action
                if (selectedItem == MainMenu_DraftDetails.Edit) //Navigate to DraftEditor and pass Draft
                {
                    DraftMessage responseDraftMessage = DraftViewModel.SelectedDraftMessage;

                    if (responseDraftMessage != null)
                    {
                        //Copy to new Draft for edit
                        DraftMessage draftMessage = DraftViewModel.CopyDraftToDraftObject(responseDraftMessage);

                        if (draftMessage != null)
                        {
                            DraftViewModel.CopiedDraftMessage = draftMessage;

                            NavFragment.NavigateToFragment(Activity, new DraftEditorFragment());
                        }
                    }
                }
                else if (selectedItem == MainMenu_DraftDetails.Delete)
                {
                    // Deletion runs only inside the confirmation callback. On success the
                    // selection is cleared before moving on; on failure a warning is shown and the
                    // selection is kept.
                    RS_YesNoCancel.CreateOKCancelDialogAndDoAction(Activity, Notification_State.Warning, GlobalConstants.SecurityQuestion_DeleteDraft,
                        delegate
                        {
                            if (DraftViewModel.DeleteDraftMessageOnLocalStorage(DraftViewModel.SelectedDraftMessage))
                            {
                                DraftViewModel.SelectedDraftMessage = null;
                                DraftViewModel.NavigateToNextFragment();
                            }
                            else
                            {
                                RS_Notification.CreateAlertNotification(Activity, Notification_State.Warning, "Cannot delete this draft!");
                            }
                            
                        }, null);

                }
                else if (selectedItem == MainMenu_DraftDetails.Attachments)
                {
                    ScrollView scrollView = View.FindViewById<ScrollView>(Resource.Id.scrollView_DraftDetailsView);
                    // Scrolls to the end of the details view.
                    scrollView.FullScroll(FocusSearchDirection.Down);
                }

                // Dismissed after any recognised item; for Delete the confirmation dialog has
                // already been opened by then.
                popupMenu.Dismiss();
            }
            catch (System.Exception ex)
            {
                string errorMessage = "Error in " + GetType() + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " +
                    ex.Message + System.Environment.NewLine +
                    ex.StackTrace;

                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
        }

        /// <summary>
        /// Converts the selected draft into a NewMessage and switches to the editor tab. NewMessage
        /// is set as soon as the copy succeeds, but the editor flags are set only when a tab tagged
        /// as the editor exists; with no such tab nothing else happens.
        /// </summary>
        private void Button_Send_DraftDetailsView_Click(object sender, EventArgs e)
        {
            try
            {
                NewMessage messageForEditor = EditorViewModel.CopyDraftToNewMessageObject(DraftViewModel.SelectedDraftMessage);

                if (messageForEditor != null)
                {
                    EditorViewModel.NewMessage = messageForEditor;
                    
                    ActionBar.Tab tab_Editor = null;

                    //Get tab for editor
                    for (int iTab = 0; iTab < Activity.ActionBar.TabCount; iTab++)
                    {
                        ActionBar.Tab tabInfoContainer = Activity.ActionBar.GetTabAt(iTab);

                        // Tabs are identified by their Tag holding an ActionBar_Tabs value as an int. A
                        // tab whose Tag is not an int would throw here.
                        if ((int)tabInfoContainer.Tag == (int)ActionBar_Tabs.Editor)
                        {
                            tab_Editor = tabInfoContainer;

                            break;
                        }
                    }

                    if (tab_Editor != null)
                    {
                        // The flags are set before SelectTab so the editor sees them once its tab
                        // is shown.
                        EditorViewModel.PreventOverrideMessage = true;
                        EditorViewModel.CalledFragment = this;
                        EditorViewModel.IsNewMessage = true;
                        // The per-recipient setting is taken from the device data rather than from
                        // the draft.
                        EditorViewModel.IndividualRcpt = BaseSystemData.DeviceData.IndividualMessages;
                        EditorViewModel.IsDraftMessage = true;

                        Activity.ActionBar.SelectTab(tab_Editor);
                    }
                }
            }
            catch (System.Exception ex)
            {
                string errorMessage = "Error in " + GetType() + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " +
                        ex.Message + System.Environment.NewLine +
                        ex.StackTrace;

                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
        }

        /// <summary>
        /// Opens the attachment popup for one row with Delete_Attachment hidden, so a draft's
        /// attachments can only be opened from this screen.
        /// </summary>
        private void ImageView_ComponentMenu_ComponentDialogAttachments_Click(object sender, EventArgs e, int componentId, DraftMessageAttachName draftMessageAttachName, DraftMessageAttach draftMessageAttach)
        {            
            try
            {
                ImageView imageView_componentMenu_ComponentAttachments = (ImageView)sender;

                Type menu = typeof(AttachmentsForComponent_Editor);
                PopupMenu popupMenu = RS_PopupMenu.CreatePopupMenu(new PopupMenu(this.Activity, imageView_componentMenu_ComponentAttachments, GravityFlags.ClipHorizontal), menu, true);

                //Action for popup menu
                popupMenu.MenuItemClick += delegate (object popupMenuSender, PopupMenu.MenuItemClickEventArgs popupMenuEventArgs)
                {
                    ActionMessageAttachmentsPopupMenu_MenuItemClick(popupMenuSender, popupMenuEventArgs, componentId, draftMessageAttachName, draftMessageAttach);
                };

                // The item is found by position from the enum's int value, so the enum order must
                // match the menu order.
                popupMenu.Menu.GetItem((int)AttachmentsForComponent_Editor.Delete_Attachment).SetVisible(false);

                popupMenu.Show();
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in " + GetType() + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " +
                        ex.Message + System.Environment.NewLine +
                        ex.StackTrace;

                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
        }

        /// <summary>
        /// Unlike the main menu, the item is matched by comparing its title with each enum value's
        /// description from DataUtil. A title matching none of the three returns without dismissing
        /// the popup.
        /// </summary>
        private void ActionMessageAttachmentsPopupMenu_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs menuItemClickEventArgs, int componentId, DraftMessageAttachName draftMessageAttachName, DraftMessageAttach draftMessageAttach)
        {
            try
            {
                PopupMenu popupMenu = (PopupMenu)sender;

                //Get selected item from menu
                String selectedItemText = menuItemClickEventArgs.Item.TitleFormatted.ToString();

                AttachmentsForComponent_Editor? selectedItem = null;

                if (!String.IsNullOrWhiteSpace(selectedItemText))
                {
                    //Get text from Enum and compare
                    if (selectedItemText == DataUtil.GetDescriptionFromEnum(AttachmentsForComponent_Editor.Open_Attachment))
                    {
                        selectedItem = AttachmentsForComponent_Editor.Open_Attachment;
                    }
                    else if (selectedItemText == DataUtil.GetDescriptionFromEnum(AttachmentsForComponent_Editor.Open_With_Attachment))
                    {
                        selectedItem = AttachmentsForComponent_Editor.Open_With_Attachment;
                    }
                    else if (selectedItemText == DataUtil.GetDescriptionFromEnum(AttachmentsForComponent_Editor.Delete_Attachment))
                    {
                        selectedItem = AttachmentsForComponent_Editor.Delete_Attachment;
                    }
                }

                if (selectedItem == null)
                {
                    return;
                }

                if (selectedItem == AttachmentsForComponent_Editor.Open_Attachment || selectedItem == AttachmentsForComponent_Editor.Open_With_Attachment)
                {
                    byte[] data = null;

                    // Open_With_Attachment sets chooseApp so the external launcher lets the user
                    // pick an app; Open_Attachment does not.
                    bool chooseApp = selectedItem == AttachmentsForComponent_Editor.Open_With_Attachment;

                    String fileName = String.Empty;

                    if (draftMessageAttachName != null)
                    {
                        LocalAttach localAttach = null;

                        // A named attachment's bytes are requested by OriginalMessageID and
                        // Sequence; the returned state is used only when no local copy comes back.
                        Trannsfer_Service_State serviceState = AttachmentsViewModel.GetLocalAttachment(draftMessageAttachName.OriginalMessageID, draftMessageAttachName.Sequence, out localAttach);

                        if (localAttach != null)
                        {
                            // Convert.FromBase64String throws FormatException on invalid Base64,
                            // which the catch below reports.
                            data = Convert.FromBase64String(localAttach.Data);
                            fileName = draftMessageAttachName.Name;
                        }
                        else
                        {
                            String notificationMessage = String.Empty;

                            // Only these two states give the user a message; any other state with
                            // no local copy opens nothing and says nothing.
                            if (serviceState == Trannsfer_Service_State.WCFNotAviable)
                            {
                                notificationMessage = "Webserver is not aviable!";
                            }
                            else if (serviceState == Trannsfer_Service_State.WCFNoData)
                            {
                                notificationMessage = "No data from Webserver!";
                            }

                            if (!String.IsNullOrEmpty(notificationMessage))
                            {
                                RS_Notification.CreateAlertNotification(Activity, Notification_State.Warning, notificationMessage);
                            }
                        }
                    }
                    else if (draftMessageAttach != null)
                    {
                        // Empty inline Data leaves data null, so nothing is opened.
                        if (!String.IsNullOrEmpty(draftMessageAttach.Data))
                        {
                            data = Convert.FromBase64String(draftMessageAttach.Data);
                            fileName = draftMessageAttach.Name;
                        }
                    }

                    // Only non-empty content is opened; a zero-length file is skipped without a
                    // message.
                    if (data != null && data.Length > 0)
                    {
                        // The decoded bytes and the attachment name are passed to ExternalApp
                        // along with the app-choice flag.
                        ExternalApp.StartExternalApp(this, chooseApp, fileName, data);
                    }
                }

                // Dismissed for all three recognised items, including Delete, which does nothing
                // here.
                popupMenu.Dismiss();
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in " + GetType() + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " +
                        ex.Message + System.Environment.NewLine +
                        ex.StackTrace;

                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
        }
        #endregion Events
    }
}
