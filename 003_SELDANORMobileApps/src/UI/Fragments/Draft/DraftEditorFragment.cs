/*
 * Edits the draft held in DraftViewModel.CopiedDraftMessage: its sender send group, subject, text,
 * recipients and attachments. OnCreateView wires the buttons. OnResume rebuilds the sender and
 * switch rows, then LoadDraftData fills the view from the draft, and OnStop writes subject and
 * text back through GetDataFromView. Recipients are picked through chained record-picker dialogs
 * that end in Add_Rcpt_Component_ToView; attachments come from popup menus, the file chooser and
 * the clipboard. Slow lookups run on pool threads and return through RunOnUiThread, and
 * EventCount, IsEventTimerStarted and EditorLockObject coordinate the debounced address search.
 */
using System;
using Action = System.Action;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.DataObjects.DeviceSystem;
using SELDANOR.MobileApps.Data.ViewModel.Attributes;
using SELDANOR.MobileApps.Data.ViewModel.Client;
using SELDANOR.MobileApps.Data.ViewModel.Config;
using SELDANOR.MobileApps.Data.ViewModel.Draft;
using SELDANOR.MobileApps.UI.Adapter;
using SELDANOR.MobileApps.UI.Controls;
using SELDANOR.MobileApps.Utils;
using SELDANOR.MobileData;
using SELDANOR.MobileData.DataObjects.Attachments;
using SELDANOR.MobileData.DataObjects.Client;
using SELDANOR.MobileData.DataObjects.Comm;
using SELDANOR.MobileData.DataObjects.Config;
using SELDANOR.MobileData.DataObjects.Groups;
using SELDANOR.MobileData.Enums;
using SystemException = System.Exception;
using Environment = System.Environment;
using Comm_Service = SELDANOR.MobileData.Enums.Client_CommServices;

namespace SELDANOR.MobileApps.UI.Fragments.Draft
{
    using Address = SELDANOR.MobileData.DataObjects.Client.Address;

    /// <summary>
    /// Keeps only dialog and search state of its own. The draft being edited stays in
    /// DraftViewModel, and the handlers below change its recipient and attachment lists there
    /// directly. That is why GetDataFromView only has to copy subject and text. Most methods catch
    /// any exception and report it through BaseSystemData.ExceptionLayer instead of rethrowing.
    /// </summary>
    public class DraftEditorFragment : Fragment
    {
        /// <summary>
        /// Backing list for the recipient picker grid. Item clicks index into it by position, so it
        /// has to hold the same list the current grid adapter was built from.
        /// </summary>
        private List<Address> filteredAddressesForDialog; //allows override search dialog results

        /// <summary>
        /// SearchAddress enters and leaves a monitor on this object through EditorLockObject, so a
        /// posted search waits until the previous one has finished.
        /// </summary>
        private object editorLockObject = new object();
        /// <summary>
        /// Set while a pool thread is waiting for typing to pause. While it is true, further
        /// keystrokes only raise EventCount and do not start another waiter.
        /// </summary>
        private bool isEventTimerStarted; //needed to time text input
        /// <summary>
        /// Raised once per qualifying keystroke on the UI thread and lowered by the waiting thread
        /// every 500 ms. The search runs only after it has reached zero.
        /// </summary>
        private int eventCount; //needed to time text input

        private string navigationPath = string.Empty;

        /// <summary>
        /// Request code passed to StartActivityForResult for the file chooser. OnActivityResult
        /// ignores any result that carries a different code, so both places must use this value.
        /// </summary>
        public static readonly int PickImageId = 1000;

        public List<Address> FilteredAddressesForDialog //allows override search dialog results
        {
            // Lazily replaces a missing list with an empty one, so readers get a list even after
            // null was assigned, for example before the email-address cache has been filled.
            get
            {
                if (filteredAddressesForDialog == null)
                {
                    filteredAddressesForDialog = new List<Address>();
                }

                return filteredAddressesForDialog;
            }
            set
            {
                // Stores the reference as given. Assigning
                // DraftViewModel.AdressessWithCommServiceEmail therefore makes this property and
                // the view-model cache the same list object.
                filteredAddressesForDialog = value;
            }
        }

        public string NavigationPath
        {
            get
            {
                return navigationPath;
            }
            set
            {
                navigationPath = value;
            }
        }

        public bool IsEventTimerStarted
        {
            get
            {
                // Read and written both by the TextChanged handler on the UI thread and by the
                // pool thread that waits out the typing pause.
                return isEventTimerStarted;
            }
            set
            {
                isEventTimerStarted = value;
            }
        }

        public object EditorLockObject
        {
            get
            {
                return editorLockObject;
            }
            set
            {
                editorLockObject = value;
            }
        }

        public int EventCount
        {
            get
            {
                return eventCount;
            }
            set
            {
                eventCount = value;
            }
        }

        /// <summary>
        /// Called when [create view].
        /// </summary>
        /// <param name="inflater">The inflater.</param>
        /// <param name="container">The container.</param>
        /// <param name="savedInstanceState">State of the saved instance.</param>
        /// <returns></returns>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // Inflated without a parent; the framework attaches the returned view to the container
            // after this method returns.
            View view = inflater.Inflate(Resource.Layout.DraftEditorView, null);

            try
            {
                //show the actionbar
                Activity.ActionBar.Show();
                UI.Controls.RS_ActionBar.ReplaceActionTab(Activity.ActionBar.SelectedTab, this);

                var buttonDraftEditorViewAddExtraRcpt = view.FindViewById<Button>(Resource.Id.button_ExtraRcpt_DraftEditorView);
                var buttonDraftEditorViewSave = view.FindViewById<Button>(Resource.Id.button_Save_DraftEditorView);
                var buttonDraftEditorViewPaste = view.FindViewById<Button>(Resource.Id.button_Paste_DraftEditorView);
                var buttonDraftEditorViewMenu = view.FindViewById<Button>(Resource.Id.button_Menu_DraftEditorView);

                // Save asks whether to keep the draft, Paste merges clipboard attachments, and
                // Menu opens the add-attachment and discard menu.
                buttonDraftEditorViewSave.Click += Button_Save_DraftEditorView_Click;
                buttonDraftEditorViewPaste.Click += Button_Paste_DraftEditorView_Click;
                buttonDraftEditorViewMenu.Click += Button_Menu_DraftEditorView_Click;

                //buttons for the extra assignment dialog
                var buttonComponentDialog_Address_Rcpt = view.FindViewById<Button>(Resource.Id.button_Address_Rcpt_DraftEditorView);
                var buttonComponentDialog_Address_CCRcpt = view.FindViewById<Button>(Resource.Id.button_Address_CCRcpt_DraftEditorView);
                var buttonComponentDialog_Address_BCCRcpt = view.FindViewById<Button>(Resource.Id.button_Address_BCCRcpt_DraftEditorView);

                // The three recipient buttons share ValidateAddressWithCommNumberAndServiceEmail
                // and differ only in the send mode they pass. That mode ends up on the new
                // recipient and on its row label.
                buttonComponentDialog_Address_Rcpt.Click += SelectRcptForComponentDialog_Click;
                buttonComponentDialog_Address_CCRcpt.Click += SelectCCRcptForComponentDialog_Click;
                buttonComponentDialog_Address_BCCRcpt.Click += SelectBCCRcptForComponentDialog_Click;

                // Opens a menu that chooses between an internal recipient and a manually typed
                // address.
                buttonDraftEditorViewAddExtraRcpt.Click += Button_ExtraRcpt_DraftEditorView_Click;
            }
            catch (SystemException e)
            {
                var exceptionMsg = $"Error in {GetType()}.{MethodBase.GetCurrentMethod().Name}: {e.Message}{Environment.NewLine}{e.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }

            // Returned even after a caught exception, so the fragment still shows, with whichever
            // handlers were attached before the failure.
            return view;
        }

        public override void OnStart()
        {
            base.OnStart();
        }

        /// <summary>
        /// Called when [resume].
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            try
            {
                //set the current Fragment in a global accassible ViewModel layer
                if (BaseSystemData.ConnectToAndroidService() && BaseSystemData.System5MobileBackroundServices != null)
                {
                    // Set only when the service connection succeeds and the background services
                    // object exists; otherwise the foreground area is left as it was.
                    BaseSystemData.System5MobileBackroundServices.Foreground_UI_Area = ClientEnums.UI_Area.DraftFragment;
                }

                // The fragment is registered with DraftViewModel and made its main fragment before
                // any data is loaded into the view.
                DraftViewModel.ValidateAndAddToListOfVisitedFragments(this);
                DraftViewModel.MainFragment = this;

                // These two calls must run before LoadDraftData. That method looks up
                // textView_Text_DropDown and switch_TextButton_Switch, which exist only after the
                // sender row and the switch row have been added to the view.
                Add_Sender_Component_ToView();
                Add_IndividualRcpt_Component_ToView();

                LoadDraftData(); ;

                // Fills the email-address cache off the UI thread while the view is already
                // usable. OnStop resets the cache to an empty list, so every resume fills it
                // again.
                System.Threading.ThreadPool.QueueUserWorkItem(EditorFragment_OnResume =>
                {
                    try
                    {
                        // Only a missing or empty cache is filled; a cache that already has
                        // entries is left untouched.
                        if (DraftViewModel.AdressessWithCommServiceEmail == null || DraftViewModel.AdressessWithCommServiceEmail.Count == 0)
                        {

                            // When the data layer already holds all addresses with their child
                            // objects, they are filtered in memory here. Otherwise an already
                            // filtered list is read from local storage.
                            if (BaseSystemData.System5MobileBackroundServices.AddrDataLayer.HasAllAddressesChildObjects)
                            {
                                var allAdress = BaseSystemData.System5MobileBackroundServices.AddrDataLayer.AllAdressess;
                                if (allAdress != null && allAdress.Count > 0)
                                {
                                    // Iterates a new list holding the same entries, so changes
                                    // made to AllAdressess during the loop do not disturb the
                                    // enumeration.
                                    List<Address> workAddressEntryList = new List<Address>(allAdress);
                                    foreach (Address addressEntry in workAddressEntryList)
                                    {
                                        if (addressEntry.Comms != null && addressEntry.Comms.Count > 0)
                                        {
                                            // An address qualifies if any one of its comm entries
                                            // uses the Email service. For example, entries for
                                            // Phone and Email qualify, Phone alone does not, and
                                            // an address with no comm entries is skipped.
                                            if (addressEntry.Comms.Exists(i => i.Service == (int)Comm_Service.Email))
                                            {
                                                DraftViewModel.AdressessWithCommServiceEmail.Add(addressEntry);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                DraftViewModel.AdressessWithCommServiceEmail = BaseSystemData.System5MobileBackroundServices.AddrDataLayer.GetAddressesFromLocalStorageWithCommServiceEmail();
                            }
                        }
                    }
                    catch (SystemException e)
                    {
                        // The pool thread needs its own handler, because the outer catch cannot
                        // see exceptions thrown after QueueUserWorkItem has returned.
                        var exceptionMsg = $"Error in {GetType()}.OnResume (ThreadPool): {e.Message}{Environment.NewLine}{e.StackTrace}";
                        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
                    }

                });

                BaseSystemData.ConnectToAndroidService();
            }
            catch (SystemException e)
            {
                var exceptionMsg = $"Error in {GetType()}.{MethodInfo.GetCurrentMethod().Name}: {e.Message}{Environment.NewLine}{e.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }
        }

        /// <summary>
        /// Called when [pause].
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
        }

        /// <summary>
        /// Called when [stop].
        /// </summary>
        public override void OnStop()
        {
            base.OnStop();

            // Subject and text live only in the edit texts while the user types, so they are
            // copied into CopiedDraftMessage before the view goes away.
            try
            {
                //save data to ViewModel.CopiedMessage
                GetDataFromView();

                // Replaced with an empty list rather than null. OnResume's pool thread treats an
                // empty cache as a reason to reload, so the next resume reads fresh addresses.
                DraftViewModel.AdressessWithCommServiceEmail = new List<Address>();

            }
            catch (SystemException e)
            {
                var exceptionMsg = $"Error in {GetType()}.{MethodInfo.GetCurrentMethod().Name}: {e.Message}{Environment.NewLine}{e.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }
        }

        public override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            try
            {
                // Only a successful pick from the file chooser started with PickImageId is
                // handled. A cancel or any other request code falls through without effect.
                if (requestCode == PickImageId)
                {
                    if (resultCode == Result.Ok)
                    {
                        if (data != null)
                        {
                            // Size, bytes and file name are all read through the activity's
                            // content resolver from the URI the chooser returned.
                            Android.Net.Uri fileUri = data.Data;
                            long size = 0;
                            List<Byte> byteData = new List<byte>();
                            string mimeType = string.Empty;
                            ContentResolver contentResolver = Activity.ContentResolver;

                            //get file size in byte
                            size = DataUtil.GetFileSizeByUri(contentResolver, fileUri);
                            //get file as a byte array
                            byteData = DataUtil.GetByteArrayByUri(contentResolver, fileUri);

                            //create an attachment by using FileUri to create stream and get the Byte data from input stream
                            DraftMessageAttach newDraftAttachment = DraftViewModel.CreateNewAttachment(DataUtil.GetFileNameByUri(contentResolver, fileUri), byteData.ToArray(), size);

                            // CreateNewAttachment may return null, in which case nothing is added.
                            // Only the model list and the container's visibility change here; the
                            // rows for DraftAttachments are built by LoadDraftData.
                            if (newDraftAttachment != null)
                            {
                                DraftViewModel.CopiedDraftMessage.DraftAttachments.Add(newDraftAttachment);

                                //set the compontent visible
                                var linearLayout_AttachComponentContainer = View.FindViewById<LinearLayout>(Resource.Id.linLayout_Attach_DraftEditorView);
                                linearLayout_AttachComponentContainer.Visibility = ViewStates.Visible;
                            }
                        }
                    }
                }
            }
            catch (SystemException e)
            {
                var exceptionMsg = $"Error in {GetType()}.{MethodInfo.GetCurrentMethod().Name}: {e.Message}{Environment.NewLine}{e.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }
        }

        /// <summary>
        /// Adds the sender component to view.
        /// </summary>
        private void Add_Sender_Component_ToView()
        {
            try
            {
                // Builds the From row from the description-selector layout. Its drop-down image
                // opens the sender dialog, and LoadDraftData and SetSelectedSendGroup later write
                // the sender address into its textView_Text_DropDown.
                var viewObject = UI.Controls.RS_DescriptionText.CreateDescriptionSelectorView(this);

                var relativeLayout = viewObject.FindViewById<RelativeLayout>(Resource.Id.rLayout_DropDown_ComponentDialogDescriptionTextSelector);
                // Stretches the row to the container width and lets its height follow the content.
                relativeLayout.LayoutParameters = new RelativeLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent); ;

                var textView_Header = viewObject.FindViewById<TextView>(Resource.Id.textView_Header_DropDown);
                textView_Header.Text = GlobalConstants.Label_From;

                var imageView_dropDown = viewObject.FindViewById<ImageView>(Resource.Id.imageView_DropDown_DropDown);
                imageView_dropDown.Click += ImageView_DropDown_ComponentDialogDescriptionTextSelector_Click;

                var linearLayout_DropDown_ComponentDialogDescriptionTextSelector = View.FindViewById<LinearLayout>(Resource.Id.linLayout_DropDown_DraftEditorView);

                // Runs on every resume, so the container is emptied first to keep a single sender
                // row. The row is detached from its inflated parent because Android refuses to add
                // a view that still has a parent.
                linearLayout_DropDown_ComponentDialogDescriptionTextSelector.RemoveAllViews();
                (relativeLayout.Parent as ViewGroup)?.RemoveView(relativeLayout);
                linearLayout_DropDown_ComponentDialogDescriptionTextSelector.AddView(relativeLayout);
            }
            catch (SystemException e)
            {
                var exceptionMsg = $"Error in {GetType()}.{MethodInfo.GetCurrentMethod().Name}: {e.Message}{Environment.NewLine}{e.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }
        }

        /// <summary>
        /// Adds the RCPT component to view.
        /// </summary>
        private void Add_IndividualRcpt_Component_ToView()
        {
            try
            {
                // Builds the recipients switch row. Toggling it stores the state in
                // DraftViewModel.IndividualRcpt through
                // Switch_Toggle_ComponentDialogSwitch_CheckedChange.
                View switchView = SELDANOR.MobileApps.UI.Controls.RS_Switch.CreateSwitchView(this);

                var linearLayout = switchView.FindViewById<LinearLayout>(Resource.Id.linLayout_Switch);
                var textView_header = switchView.FindViewById<TextView>(Resource.Id.textView_Header_Switch);
                var switch_TextButton = switchView.FindViewById<Switch>(Resource.Id.switch_TextButton_Switch);
                var textView_status = switchView.FindViewById<TextView>(Resource.Id.textView_Status_Switch);

                textView_header.Text = GlobalConstants.SwitchText_Recipients;
                // Attached before LoadDraftData sets Checked. Restoring a true state therefore
                // fires this handler once, which stores the same value and recolours the switch
                // again.
                switch_TextButton.CheckedChange += Switch_Toggle_ComponentDialogSwitch_CheckedChange;

                var layoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                layoutParameters.SetMargins(0, 0, 0, 0);
                linearLayout.LayoutParameters = layoutParameters;

                var linearLayout_RcptContainer = View.FindViewById<LinearLayout>(Resource.Id.linLayout_Rcpt_DraftEditorView);
                // Cleared on every resume so only one switch row exists. As with the sender row,
                // the row is detached from its inflated parent before AddView.
                linearLayout_RcptContainer.RemoveAllViews();
                (linearLayout.Parent as ViewGroup)?.RemoveView(linearLayout);
                linearLayout_RcptContainer.AddView(linearLayout);
            }
            catch (SystemException e)
            {
                var exceptionMsg = $"Error in {GetType()}.{MethodInfo.GetCurrentMethod().Name}: {e.Message}{Environment.NewLine}{e.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }
        }

        /// <summary>
        /// Adds the RCPT component to view.
        /// </summary>
        /// <param name="rcptMode">The RCPT mode.</param>
        /// <param name="address">The address.</param>
        /// <param name="messageRcptId">The message RCPT identifier.</param>
        /// <returns></returns>
        private bool Add_Rcpt_Component_ToView(int rcptMode, string address, string messageRcptId)
        {
            // Returns true only when the whole row was built and added; any exception leaves it
            // false.
            var isAdded = false;

            try
            {
                // Each call inflates a fresh recipient row and a fresh delete-all button.
                var descriptionView = UI.Controls.RS_DescriptionText.CreateDescriptionTextClearView(Activity);
                var deleteButtonView = UI.Controls.RS_Button.CreateButtonView(this);

                var relativeLayout_ContainerRcptComponent = descriptionView.FindViewById<RelativeLayout>(Resource.Id.rLayout_DropDown_ComponentDialogDescriptionTextClear);
                // Every view of the row gets a generated ID so several rows can coexist. The
                // relative-layout rules below refer to these IDs, and the delete handler finds the
                // row's text view by its own ID.
                relativeLayout_ContainerRcptComponent.Id = View.GenerateViewId();

                var textView_RcptMode_ComponentDialogDescriptionTextClear = descriptionView.FindViewById<TextView>(Resource.Id.textView_Text_DropDown);
                // Re-identifying this label leaves the fixed textView_Text_DropDown ID on the
                // sender row only, which LoadDraftData and SetSelectedSendGroup look up by that
                // ID.
                textView_RcptMode_ComponentDialogDescriptionTextClear.Id = View.GenerateViewId();
                // The label is the enum member name for the mode. A number with no matching
                // Comm_SendModes member shows as the number itself.
                textView_RcptMode_ComponentDialogDescriptionTextClear.Text = ((Comm_SendModes)rcptMode).ToString();
                var textView_RcptText_ComponentDialogDescriptionTextClear = descriptionView.FindViewById<TextView>(Resource.Id.textView_RcptText_ComponentDialogDescriptionTextClear);
                textView_RcptText_ComponentDialogDescriptionTextClear.Id = View.GenerateViewId();

                // An empty address keeps the layout's default text in the row.
                if (!string.IsNullOrEmpty(address))
                {
                    textView_RcptText_ComponentDialogDescriptionTextClear.Text = address;
                }

                // The recipient ID is kept as a string in the text view's Tag.
                // ImageView_RcptDelete_ComponentDialogEditorRcptPicker_Click reads it back to find
                // the recipient in the draft; an empty ID leaves the Tag unset.
                if (!string.IsNullOrEmpty(messageRcptId))
                {
                    textView_RcptText_ComponentDialogDescriptionTextClear.Tag = messageRcptId;
                }

                var imageView_ComponentRcptPicker_DraftEditorView = descriptionView.FindViewById<ImageView>(Resource.Id.imgView_ComponentRcptPicker_DraftEditorView);
                imageView_ComponentRcptPicker_DraftEditorView.Id = View.GenerateViewId();

                // The lambda captures the text view's generated ID, so each row's delete image
                // removes its own recipient.
                imageView_ComponentRcptPicker_DraftEditorView.Click += (imageViewSender, imageViewEventArgs) =>
                {
                    ImageView_RcptDelete_ComponentDialogEditorRcptPicker_Click(imageViewSender, imageViewEventArgs, textView_RcptText_ComponentDialogDescriptionTextClear.Id);
                };

                var linearLayout_RemoveComponent_ComponentDialogDeleteButton = deleteButtonView.FindViewById<LinearLayout>(Resource.Id.linlayout_Container_ComponentDialogButton);
                var button_Action_ComponentDialogButton = deleteButtonView.FindViewById<Button>(Resource.Id.button_LongText_Button);
                button_Action_ComponentDialogButton.Text = GlobalConstants.ButtonText_DeleteAllRecipients;
                button_Action_ComponentDialogButton.Click += Button_Action_ComponentDialogButton_Click;

                var layoutParameters_descriptonViewComponent = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                layoutParameters_descriptonViewComponent.SetMargins(0, 10, 0, 0);
                relativeLayout_ContainerRcptComponent.LayoutParameters = layoutParameters_descriptonViewComponent;

                // Layout values are pixels. The mode label is 300 px wide at the left, the
                // recipient text sits between the label and the delete image, and the 100 px image
                // reaches 10 px above and below the text through negative margins.
                var layoutparameters_TextView = new RelativeLayout.LayoutParams(300, RelativeLayout.LayoutParams.WrapContent);
                layoutparameters_TextView.SetMargins(0, 15, 0, 15);
                layoutparameters_TextView.AddRule(LayoutRules.AlignParentLeft);
                textView_RcptMode_ComponentDialogDescriptionTextClear.LayoutParameters = layoutparameters_TextView;

                var layoutParameters_EditText = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
                layoutParameters_EditText.SetMargins(0, 15, 0, 15);
                layoutParameters_EditText.AddRule(LayoutRules.LeftOf, imageView_ComponentRcptPicker_DraftEditorView.Id);
                layoutParameters_EditText.AddRule(LayoutRules.RightOf, textView_RcptMode_ComponentDialogDescriptionTextClear.Id);
                textView_RcptText_ComponentDialogDescriptionTextClear.LayoutParameters = layoutParameters_EditText;

                var layoutParameters_ImageView = new RelativeLayout.LayoutParams(100, RelativeLayout.LayoutParams.MatchParent);
                layoutParameters_ImageView.SetMargins(5, -10, 5, -10);
                layoutParameters_ImageView.AddRule(LayoutRules.AlignTop, textView_RcptText_ComponentDialogDescriptionTextClear.Id);
                layoutParameters_ImageView.AddRule(LayoutRules.AlignBottom, textView_RcptText_ComponentDialogDescriptionTextClear.Id);
                layoutParameters_ImageView.AddRule(LayoutRules.AlignParentRight);
                imageView_ComponentRcptPicker_DraftEditorView.LayoutParameters = layoutParameters_ImageView;

                var layoutParameters_parentDeleteButton = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                // The delete-all button sits 50 px below the last recipient row.
                layoutParameters_parentDeleteButton.SetMargins(0, 50, 0, 0);
                linearLayout_RemoveComponent_ComponentDialogDeleteButton.LayoutParameters = layoutParameters_parentDeleteButton;

                var linearLayout_RecipientsDescrition = View.FindViewById<LinearLayout>(Resource.Id.linLayout_RecipientsDescriptionDraftEditorView);
                // Unlike the row views, the delete-all container keeps its layout ID, so an
                // earlier button is found here and removed. Appending the new row and then the new
                // button keeps a single delete-all button after all rows.
                var linearLayout_AlreadyContainedDeleteButton = linearLayout_RecipientsDescrition.FindViewById<LinearLayout>(Resource.Id.linlayout_Container_ComponentDialogButton);
                if (linearLayout_AlreadyContainedDeleteButton != null)
                {
                    linearLayout_RecipientsDescrition.RemoveView(linearLayout_AlreadyContainedDeleteButton);
                }
                (relativeLayout_ContainerRcptComponent.Parent as ViewGroup)?.RemoveView(relativeLayout_ContainerRcptComponent);
                linearLayout_RecipientsDescrition.AddView(relativeLayout_ContainerRcptComponent);
                (linearLayout_RemoveComponent_ComponentDialogDeleteButton.Parent as ViewGroup)?.RemoveView(linearLayout_RemoveComponent_ComponentDialogDeleteButton);
                linearLayout_RecipientsDescrition.AddView(linearLayout_RemoveComponent_ComponentDialogDeleteButton);
                linearLayout_RecipientsDescrition.RefreshDrawableState();

                isAdded = true;
            }
            catch (SystemException e)
            {
                var exceptionMsg = $"Error in {GetType()}.{MethodInfo.GetCurrentMethod().Name}: {e.Message}{Environment.NewLine}{e.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }

            return isAdded;
        }

        /// <summary>
        /// Adds the attachment component to view.
        /// </summary>
        /// <param name="imageRecource">The image recource.</param>
        /// <param name="draftMessageAttachName">Name of the draft message attach.</param>
        /// <param name="draftMessageAttach">The draft message attach.</param>
        private void Add_Attachment_Component_ToView(int imageRecource, DraftMessageAttachName draftMessageAttachName, DraftMessageAttach draftMessageAttach)
        {
            try
            {
                // Builds one attachment row. Callers pass either a DraftMessageAttachName or a
                // DraftMessageAttach; when both are given, the name entry wins for both name and
                // size.
                var attachmentView = UI.Controls.RS_Attachment.CreateAttachmentView(this);

                var linearLayout_Container_Attachment = attachmentView.FindViewById<LinearLayout>(Resource.Id.linLayout_Container_Attachment);
                linearLayout_Container_Attachment.Id = View.GenerateViewId();

                var imageView_attachmentType_Attachment = attachmentView.FindViewById<ImageView>(Resource.Id.imageView_attachmentType_Attachment);
                imageView_attachmentType_Attachment.Id = View.GenerateViewId();
                imageView_attachmentType_Attachment.SetImageResource(imageRecource);

                var linearLayout_AttachmentInfoContainer_Attachment = attachmentView.FindViewById<LinearLayout>(Resource.Id.linloyout_AttachmentInfoContainer_Attachment);
                linearLayout_AttachmentInfoContainer_Attachment.Id = View.GenerateViewId();

                //create the attachment name
                string attachmentName = string.Empty;
                // With both references null, the row shows an empty name and a size of 0.
                if (draftMessageAttachName != null)
                {
                    attachmentName = draftMessageAttachName.Name;
                }
                else if (draftMessageAttach != null)
                {
                    attachmentName = draftMessageAttach.Name;
                }

                var textView_name_Attachment = attachmentView.FindViewById<TextView>(Resource.Id.textView_name_Attachment);
                textView_name_Attachment.Id = View.GenerateViewId();
                textView_name_Attachment.Text = attachmentName;

                //create attachment size
                long attachmentSize = Convert.ToInt64(0);
                if (draftMessageAttachName != null)
                {
                    attachmentSize = draftMessageAttachName.Size;
                }
                else if (draftMessageAttach != null)
                {
                    attachmentSize = draftMessageAttach.Size;
                }

                var textView_size_Attachment = attachmentView.FindViewById<TextView>(Resource.Id.textView_size_Attachment);
                textView_size_Attachment.Id = View.GenerateViewId();
                textView_size_Attachment.Text = DataUtil.ConvertByteToMegabyteAsStringWithUnits(attachmentSize);

                var imageView_componentMenu_ComponentDialogAttachments = attachmentView.FindViewById<ImageView>(Resource.Id.imgView_ComponentMenu_ComponentDialogAttachments);
                // The click lambda passes this image's generated ID, so the delete path can find
                // the image again and walk up to the row container.
                imageView_componentMenu_ComponentDialogAttachments.Id = View.GenerateViewId();
                imageView_componentMenu_ComponentDialogAttachments.Click += (imageViewSender, imageViewEventArgs) =>
                {
                    ImageView_ComponentMenu_ComponentDialogAttachments_Click(imageViewSender, imageViewEventArgs, imageView_componentMenu_ComponentDialogAttachments.Id, draftMessageAttachName, draftMessageAttach);
                };

                // Layout in pixels: a 50 px gap above each row, a 150 x 150 type icon at the left,
                // a 100 x 100 menu image at the right, and the name and size block between them,
                // aligned to the icon's top and bottom.
                var layoutParameters_linloyout_AttachmentInfoContainer_Attachment = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                layoutParameters_linloyout_AttachmentInfoContainer_Attachment.SetMargins(0, 50, 0, 0);
                linearLayout_Container_Attachment.LayoutParameters = layoutParameters_linloyout_AttachmentInfoContainer_Attachment;

                var layoutParameters_imageView_attachmentType_Attachment = new RelativeLayout.LayoutParams(150, 150);
                layoutParameters_imageView_attachmentType_Attachment.AddRule(LayoutRules.AlignParentLeft);
                imageView_attachmentType_Attachment.LayoutParameters = layoutParameters_imageView_attachmentType_Attachment;

                var layoutParameters_textView_name_Attachment = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
                layoutParameters_textView_name_Attachment.AddRule(LayoutRules.LeftOf, imageView_componentMenu_ComponentDialogAttachments.Id);
                layoutParameters_textView_name_Attachment.AddRule(LayoutRules.RightOf, imageView_attachmentType_Attachment.Id);
                layoutParameters_textView_name_Attachment.AddRule(LayoutRules.AlignTop, imageView_attachmentType_Attachment.Id);
                layoutParameters_textView_name_Attachment.AddRule(LayoutRules.AlignBottom, imageView_attachmentType_Attachment.Id);
                linearLayout_AttachmentInfoContainer_Attachment.LayoutParameters = layoutParameters_textView_name_Attachment;

                var layoutParameters_imageView_componentMenu_ComponentDialogAttachments = new RelativeLayout.LayoutParams(100, 100);
                layoutParameters_imageView_componentMenu_ComponentDialogAttachments.AddRule(LayoutRules.AlignParentRight);
                layoutParameters_imageView_componentMenu_ComponentDialogAttachments.AddRule(LayoutRules.AlignTop, imageView_attachmentType_Attachment.Id);
                layoutParameters_imageView_componentMenu_ComponentDialogAttachments.AddRule(LayoutRules.AlignBottom, imageView_attachmentType_Attachment.Id);
                imageView_componentMenu_ComponentDialogAttachments.LayoutParameters = layoutParameters_imageView_componentMenu_ComponentDialogAttachments;

                // Rows are appended without clearing the container. A caller rebuilding the list
                // must empty it first, as LoadDraftData does.
                var linearLayout_AttachmenstDescrition = View.FindViewById<LinearLayout>(Resource.Id.linLayout_Attach_DraftEditorView);

                (linearLayout_Container_Attachment.Parent as ViewGroup)?.RemoveView(linearLayout_Container_Attachment);
                linearLayout_AttachmenstDescrition.AddView(linearLayout_Container_Attachment);
                linearLayout_AttachmenstDescrition.RefreshDrawableState();
            }
            catch (SystemException e)
            {
                var exceptionMsg = $"Error in {GetType()}.Add_Rcpt_Component_ToView: {e.Message}{Environment.NewLine}{e.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }
        }

        #region DialogLine

        /// <summary>
        /// Creates the dialog for sender component.
        /// </summary>
        private void CreateDialogForSenderComponent()
        {
            try
            {
                Dialog recordSelectorDialog_ = null; //dialog which for displaying the record data
                Android.Views.View view = null;
                GridView gridView_ = null; //thats the ListView which shows the record data
                SendGroup selectedSendGroup_ = null; //the record which was selected from the list view; here the object is toSend

                // Lists the send groups of the current user configuration in a record picker.
                // Choosing one hands it to SetSelectedSendGroup, which closes this dialog.
                UserConfig workUserConfig = UserConfigViewModel.UserConfig;

                view = UI.Controls.RS_RecordPicker.CreateRecordSelectorView(Activity, false, true, false);

                if (view != null)
                {
                    gridView_ = view.FindViewById<GridView>(Resource.Id.gridView_RecordPicker);
                    var button_Cancel_RecordPicker = view.FindViewById<Button>(Resource.Id.button_Cancel_RecordPicker);
                    var tex_ComponentDialogHeader = view.FindViewById<TextView>(Resource.Id.text_ComponentDialogHeader);
                    tex_ComponentDialogHeader.Text = GlobalConstants.RecordPickerDescription_SelectSender;

                    // The dialog is shown before the grid is filled. With no user configuration or
                    // no send groups, the grid stays empty and only Cancel closes the dialog.
                    recordSelectorDialog_ = UI.Controls.RS_Dialog.CreateMainDialog(Activity, view);
                    recordSelectorDialog_.Show();

                    button_Cancel_RecordPicker.Click += (cancelButtonSender, cancelButtonEventArgs) =>
                    {
                        recordSelectorDialog_.Dismiss();
                    };

                    if (gridView_ != null && workUserConfig != null)
                    {
                        List<SendGroup> sendGroupList = workUserConfig.SendGroups;
                        if (sendGroupList != null && sendGroupList.Count > 0)
                        {
                            // Built with no selection first. The click handler rebuilds it with
                            // the chosen group so that entry is highlighted.
                            gridView_.Adapter = new SendGroupListViewAdapter(this, sendGroupList, null);

                            //action for a click on list item
                            gridView_.ItemClick += (gridView_ItemClick, gridView_EventArgs) =>
                            {
                                //get the selected Item
                                selectedSendGroup_ = sendGroupList[gridView_EventArgs.Position];

                                //save the actual FirstVisiblePosition
                                int firstVisibleItemPosition = gridView_.FirstVisiblePosition;

                                // Replacing the adapter resets the scroll, so the first visible
                                // position saved just before is restored right after.
                                gridView_.Adapter = new SendGroupListViewAdapter(this, sendGroupList, selectedSendGroup_);

                                //restore the the last visible position
                                gridView_.SetSelection(firstVisibleItemPosition);

                                //set the object to draft message
                                SetSelectedSendGroup(selectedSendGroup_, recordSelectorDialog_);
                            };
                        }
                        else
                        {
                            gridView_.Adapter = null;
                        }

                    }
                }
            }
            catch (SystemException e)
            {
                var exceptionMsg = $"Error in {GetType()}.{MethodInfo.GetCurrentMethod().Name}: {e.Message}{Environment.NewLine}{e.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }
        }

        /// <summary>
        /// Creates the dialog for RCPT component.
        /// </summary>
        /// <param name="rcptMode">The RCPT mode.</param>
        private void CreateDialogForRcptComponent(int rcptMode)
        {
            try
            {
                // First dialog of the address path. It lists the cached email addresses, narrows
                // them with a debounced search, and passes the chosen address with rcptMode to
                // SelectAddressComm, which opens the comm-number dialog.
                Dialog recordSelectorDialog_ = null; //dialog which for displaying the record data
                Android.Views.View view = null;
                GridView gridView_ = null; //thats the ListView which shows the record data
                EditText editText_ = null;
                ImageView imageview_ = null;
                Address selectedAdress_ = null; //the record which was selected from the list view; here the object is toSend

                //create a list as a filter with addresses as preset
                FilteredAddressesForDialog = DraftViewModel.AdressessWithCommServiceEmail;

                // The grid starts with the full cache, since FilteredAddressesForDialog was just
                // set to the same list as DraftViewModel.AdressessWithCommServiceEmail.
                view = UI.Controls.RS_RecordPicker.CreateRecordSelectorView(Activity, false, true, true);

                if (view != null)
                {
                    gridView_ = view.FindViewById<GridView>(Resource.Id.gridView_RecordPicker);
                    var button_Cancel_RecordPicker = view.FindViewById<Button>(Resource.Id.button_Cancel_RecordPicker);
                    editText_ = view.FindViewById<EditText>(Resource.Id.editText_FindSearch);
                    var text_ComponentDialogHeader = view.FindViewById<TextView>(Resource.Id.text_ComponentDialogHeader);
                    text_ComponentDialogHeader.Text = GlobalConstants.RecordPickerDescription_SelectRcpt;
                    imageview_ = view.FindViewById<ImageView>(Resource.Id.imgView_CancelPickerSearch);

                    recordSelectorDialog_ = UI.Controls.RS_Dialog.CreateMainDialog(Activity, view);
                    recordSelectorDialog_.Show();

                    button_Cancel_RecordPicker.Click += (cancelButtonSender, cancelButtonEventArgs) =>
                    {
                        recordSelectorDialog_.Dismiss();
                    };

                    // With an empty cache or no search field, the grid gets no adapter and no item
                    // handler, so nothing can be picked.
                    if (FilteredAddressesForDialog != null && FilteredAddressesForDialog.Count > 0 && gridView_ != null && editText_ != null)
                    {
                        // Clicks are resolved against FilteredAddressesForDialog, not against the
                        // list passed here. This works because every place that installs a new
                        // address adapter also sets that list, so positions keep matching the
                        // shown entries.
                        gridView_.Adapter = new AddressGridAdapter(this, FilteredAddressesForDialog, null);

                        //action for a click on list item
                        gridView_.ItemClick += (gridView_ItemClick, gridView_EventArgs) =>
                        {
                            //get the selected Item
                            selectedAdress_ = FilteredAddressesForDialog[gridView_EventArgs.Position];

                            //save the actual FirstVisiblePosition
                            int firstVisibleItemPosition = gridView_.FirstVisiblePosition;

                            // Rebuilt with the chosen address so it is highlighted. The scroll
                            // position saved just before is put back after the swap.
                            gridView_.Adapter = new AddressGridAdapter(this, FilteredAddressesForDialog, selectedAdress_);

                            //restore the the last visible position
                            gridView_.SetSelection(firstVisibleItemPosition);

                            //hide keyboard and get final text from edittext
                            DisableKeyboard(editText_);

                            //start second dialog to select the CommNumber
                            SelectAddressComm(selectedAdress_, recordSelectorDialog_, rcptMode);
                        };
                    }
                    else
                    {
                        gridView_.Adapter = null;
                    }

                    if (imageview_ != null)
                    {
                        // The clear image empties the search field, restores the full list and
                        // forgets the preset text, so reopening the dialog starts unfiltered.
                        imageview_.Click += (cancelImageViewSender, cancelImageViewEventArgs) =>
                        {
                            editText_.ClearFocus();
                            editText_.Text = string.Empty;
                            FilteredAddressesForDialog = DraftViewModel.AdressessWithCommServiceEmail;
                            gridView_.Adapter = new AddressGridAdapter(this, FilteredAddressesForDialog, null);
                            DraftViewModel.PresetSearchTextForDialog = string.Empty;
                            DisableKeyboard(editText_);
                        };
                    }

                    if (editText_ != null)
                    {
                        editText_.TextChanged += (editTextSender, editTextEventArgs) =>
                        {
                            string inputString = editTextEventArgs.Text.ToString();

                            int validateResult;
                            int minLenght = 3;
                            // Text that ValidateLenghtFromString accepts with a minimum length of
                            // 3 feeds the debounce below. A rejected text with result 0 restores
                            // the full list instead.
                            if (DataUtil.ValidateLenghtFromString(inputString, minLenght, null, out validateResult))
                            {
                                //counter for calls in searchAdress method
                                EventCount++;

                                // Only the first qualifying keystroke starts a waiter; later ones
                                // only raise EventCount. Example: three quick keystrokes set it to
                                // 3, the waiter sleeps 1000 ms, and three 500 ms steps bring it to
                                // 0, so the search runs about 2500 ms after the first key.
                                // Keystrokes during the wait lengthen it, and the minimum delay is
                                // 1500 ms because the starting keystroke already counted once.
                                if (!IsEventTimerStarted)
                                {
                                    IsEventTimerStarted = true;

                                    //create a new thread
                                    System.Threading.ThreadPool.QueueUserWorkItem((waitForUser =>
                                    {
                                        //wait some time, if the user stop typing, then search in main thread(runOnUIThread) for addresses and update the list
                                        Thread.Sleep(1000);
                                        //after the sleeping time the counter is zero, otherwise he should wait further, till the input stops
                                        while (EventCount > 0)
                                        {
                                            //this prevent many calls in few seconds
                                            Thread.Sleep(500);
                                            //decrease counter as long as the input string stays unchanged
                                            EventCount--;
                                        }

                                        // The search is posted to the UI thread, which owns the
                                        // grid and the edit text. It is not awaited, so the flag
                                        // below may be reset before the search has run.
                                        Activity.RunOnUiThread(() =>
                                        {
                                            //call the search method
                                            SearchAddress(editText_, gridView_);
                                        });

                                        //reset the event, so that a second cycle can began
                                        IsEventTimerStarted = false;
                                        // Saved so that reopening the dialog can restore the last
                                        // search text.
                                        DraftViewModel.PresetSearchTextForDialog = editText_.Text;
                                    }));
                                }
                            }
                            else if (validateResult == 0)
                            {
                                // Restores the full list, keeps the current selection highlighted
                                // and hides the keyboard.
                                FilteredAddressesForDialog = DraftViewModel.AdressessWithCommServiceEmail;
                                //if too less letters was typed, we reset the method
                                gridView_.Adapter = new AddressGridAdapter(this, FilteredAddressesForDialog, selectedAdress_);
                                DisableKeyboard(editText_);
                            }
                        };
                    }

                    string presetText = DraftViewModel.PresetSearchTextForDialog;
                    // Setting a saved search text fires TextChanged, which is already attached
                    // above, so the dialog reopens already filtering by that text.
                    if (!string.IsNullOrEmpty(presetText))
                    {
                        editText_.Text = presetText;
                    }

                    RS_KeyBoard.ShowKeyboard(Activity, editText_);
                }
            }
            catch (SystemException e)
            {
                var exceptionMsg = $"Error in {GetType()}.{MethodInfo.GetCurrentMethod().Name}: {e.Message}{Environment.NewLine}{e.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }
        }

        /// <summary>
        /// Creates the dialog for internal RCPT component.
        /// </summary>
        private void CreateDialogForInternalRcptComponent()
        {
            try
            {
                Dialog recordSelectorDialog_ = null; //dialog which for displaying the record data
                Android.Views.View view = null;
                GridView gridView_ = null; //thats the ListView which shows the record data
                SystemConfig selectedSystemConfig_ = null; //the record which was selected from the list view; here the object is toSend

                // Lists the people from GlobalConfigDataLayer.GlobalConfigPerson. A click passes
                // the entry straight to SetSelectedInternalUser without highlighting it first.
                view = UI.Controls.RS_RecordPicker.CreateRecordSelectorView(Activity, false, true, false);

                if (view != null)
                {
                    gridView_ = view.FindViewById<GridView>(Resource.Id.gridView_RecordPicker);
                    var button_Cancel_RecordPicker = view.FindViewById<Button>(Resource.Id.button_Cancel_RecordPicker);
                    var text_ComponentDialogHeader = view.FindViewById<TextView>(Resource.Id.text_ComponentDialogHeader);
                    text_ComponentDialogHeader.Text = GlobalConstants.RecordPickerDescription_SelectIntRcpt;

                    recordSelectorDialog_ = UI.Controls.RS_Dialog.CreateMainDialog(Activity, view);
                    recordSelectorDialog_.Show();

                    button_Cancel_RecordPicker.Click += (cancelButtonSender, cancelButtonEventArgs) =>
                    {
                        recordSelectorDialog_.Dismiss();
                    };

                    var globalConfigPerson_ = BaseSystemData.System5MobileBackroundServices.GlobalConfigDataLayer.GlobalConfigPerson;

                    // With no entries the grid gets no adapter, and only Cancel closes the dialog.
                    if (globalConfigPerson_ != null && globalConfigPerson_.Count > 0 && gridView_ != null)
                    {
                        gridView_.Adapter = new SystemConfigGridAdapter(this, globalConfigPerson_);

                        //action for a click on list item
                        gridView_.ItemClick += (gridView_ItemClick, gridView_EventArgs) =>
                        {
                            //get the selected Item
                            selectedSystemConfig_ = globalConfigPerson_[gridView_EventArgs.Position];

                            SetSelectedInternalUser(selectedSystemConfig_, recordSelectorDialog_);
                        };
                    }
                    else
                    {
                        gridView_.Adapter = null;
                    }
                }
            }
            catch (SystemException e)
            {
                var exceptionMsg = $"Error in {GetType()}.{MethodInfo.GetCurrentMethod().Name}: {e.Message}{Environment.NewLine}{e.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }
        }

        /// <summary>
        /// Switches the dialog for individual RCPT component.
        /// </summary>
        /// <param name="switchComponent">The switch component.</param>
        private void SwitchDialogForIndividualRcptComponent(Switch switchComponent)
        {
            try
            {
                // Makes the switch show DraftViewModel.IndividualRcpt and colours its thumb, track
                // and status text to match. A null switch is ignored.
                if (switchComponent != null)
                {
                    // The status view is looked up in the fragment's view by its fixed ID, which
                    // relies on the single switch row added by
                    // Add_IndividualRcpt_Component_ToView.
                    var textView_SwitchStatus = View.FindViewById<TextView>(Resource.Id.textView_Status_Switch);

                    // Assigning Checked fires CheckedChange when the value differs. The handler
                    // then writes the same value back and calls this method again.
                    switchComponent.Checked = DraftViewModel.IndividualRcpt;
                    if (DraftViewModel.IndividualRcpt)
                    {
                        // When on, both drawables are tinted with switch_track_on and the status
                        // text uses switch_text_on. When off, the drawables use switch_text_on and
                        // the status text turns red.
                        Android.Graphics.Color colorActive = DataUtil.GetAndroidColorByHexId(Activity, Resource.Color.switch_track_on);
                        switchComponent.ThumbDrawable.SetColorFilter(colorActive, PorterDuff.Mode.SrcAtop);
                        switchComponent.TrackDrawable.SetColorFilter(colorActive, PorterDuff.Mode.SrcAtop);

                        if (textView_SwitchStatus != null)
                        {
                            textView_SwitchStatus.Text = GlobalConstants.SwitchText_SwitchStatusIndividual;
                            textView_SwitchStatus.SetTextColor(DataUtil.GetAndroidColorByHexId(Activity, Resource.Color.switch_text_on));
                        }
                    }
                    else
                    {
                        Android.Graphics.Color colorNotActive = DataUtil.GetAndroidColorByHexId(Activity, Resource.Color.switch_text_on);
                        switchComponent.ThumbDrawable.SetColorFilter(colorNotActive, PorterDuff.Mode.SrcAtop);
                        switchComponent.TrackDrawable.SetColorFilter(colorNotActive, PorterDuff.Mode.SrcAtop);

                        if (textView_SwitchStatus != null)
                        {
                            textView_SwitchStatus.Text = GlobalConstants.SwitchText_SwitchStatusNotIndividual;
                            textView_SwitchStatus.SetTextColor(Color.Red);
                        }
                    }
                }
            }
            catch (SystemException e)
            {
                var exceptionMsg = $"Error in {GetType()}.{MethodInfo.GetCurrentMethod().Name}: {e.Message}{Environment.NewLine}{e.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }
        }

        /// <summary>
        /// Creates the dialog for manual RCPT component.
        /// </summary>
        private void CreateDialogForManualRcptComponent()
        {
            try
            {
                // To is preselected, so OK without opening the menu adds a To
                // recipient.
                Comm_SendModes selectedSendMode_ = Comm_SendModes.To; //To is preset
                TextView modeText_ = null; //thats the TextView which shows the text from list item
                EditText mailText_ = null;
                Dialog recordSelectorDialog_ = null; //dialog which for displaying the record data

                // Builds a dialog with a send-mode drop-down and an email field. OK hands both to
                // SetSelectedManualUser, which keeps the dialog open when the address is rejected.
                var view = UI.Controls.RS_RecordPicker.CreateRecordInsertView(Activity, true, true);
                var modeHeader = view.FindViewById<TextView>(Resource.Id.textView_Header_DropDown);
                modeHeader.Text = "Mode";

                modeText_ = view.FindViewById<TextView>(Resource.Id.textView_Text_DropDown);
                modeText_.Text = selectedSendMode_.ToString();
                var modeDropDown_ = view.FindViewById<ImageView>(Resource.Id.imageView_DropDown_DropDown);
                // The handlers close over the local selectedSendMode_, so a mode picked in the
                // popup is the one the OK handler reads later.
                modeDropDown_.Click += (dropDownSender, dropDownEventArgs) =>
                {
                    try
                    {
                        ImageView dropDown_ = (ImageView)dropDownSender;
                        Type dropDownListEnum = typeof(Comm_SendModes);
                        // The popup lists the members of Comm_SendModes; the item at index 4 is
                        // hidden so it cannot be chosen.
                        var popupMenu = UI.Controls.RS_PopupMenu.CreatePopupMenu(new PopupMenu(Activity, dropDown_), dropDownListEnum, false);
                        popupMenu.Menu.GetItem(4).SetVisible(false);
                        popupMenu.MenuItemClick += (menuItemSender, menuItemEventArgs) =>
                        {
                            try
                            {
                                PopupMenu popupMenu_ = (PopupMenu)menuItemSender;

                                Comm_SendModes? selectedAction = null;

                                //if selected is one of list items, then assign a valid value
                                int menuItemResult = menuItemEventArgs.Item.ItemId;
                                // A negative item ID maps to no mode. The handler then returns
                                // before Dismiss and leaves the mode unchanged.
                                if (menuItemResult >= 0)
                                    selectedAction = (Comm_SendModes)menuItemResult;

                                //if the return is zero and equal to the exit case from clientenums, you have to skip the method
                                if (!selectedAction.HasValue)
                                    return;

                                if (selectedAction.HasValue)
                                {
                                    selectedSendMode_ = selectedAction.Value;
                                    modeText_.Text = selectedAction.ToString();
                                }

                                popupMenu_.Dismiss();
                            }
                            catch (SystemException e)
                            {
                                var exceptionMsg = $"Error in {GetType()}.{MethodInfo.GetCurrentMethod().Name} (MenuItemClick): {e.Message}{Environment.NewLine}{e.StackTrace}";
                                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
                            }
                        };
                        popupMenu.Show();
                    }
                    catch (SystemException e)
                    {
                        var exceptionMsg = $"Error in {GetType()}.{MethodInfo.GetCurrentMethod().Name} (DropDown_.Click): {e.Message}{Environment.NewLine}{e.StackTrace}";
                        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
                    }
                };

                mailText_ = view.FindViewById<EditText>(Resource.Id.editText_Text_EditText);

                var button_Ok_ComponentDialogTextInsert = view.FindViewById<Button>(Resource.Id.button_OK_ComponentDialogTextInsert);
                var button_Cancel_ComponentDialogEditTextClear = view.FindViewById<Button>(Resource.Id.button_Cancel_ComponentDialogTextInsert);

                recordSelectorDialog_ = UI.Controls.RS_Dialog.CreateMainDialog(Activity, view);
                recordSelectorDialog_.Show();

                // Both buttons hide the keyboard, but only Cancel always closes the dialog; OK
                // leaves closing to SetSelectedManualUser.
                button_Ok_ComponentDialogTextInsert.Click += (okButtonSender, okButtonEventArgs) =>
                {
                    RS_KeyBoard.HideKeyboard(Activity, mailText_);
                    SetSelectedManualUser(selectedSendMode_, mailText_, recordSelectorDialog_);
                };
                button_Cancel_ComponentDialogEditTextClear.Click += (cancelButtonSender, cancelButtonEventArgs) =>
                {
                    RS_KeyBoard.HideKeyboard(Activity, mailText_);
                    recordSelectorDialog_.Dismiss();
                };

                //show the keyboard at creation
                RS_KeyBoard.ShowKeyboard(Activity, mailText_);
            }
            catch (SystemException e)
            {
                var exceptionMsg = $"Error in {GetType()}.{MethodInfo.GetCurrentMethod().Name}: {e.Message}{Environment.NewLine}{e.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }
        }

        /// <summary>
        /// Menus the action.
        /// </summary>
        /// <param name="action">The action.</param>
        private void MenuAction(ClientEnums.MenuActions_Editor action)
        {
            try
            {
                // View text is copied into the draft for every action. Only Save also makes the
                // draft the selected one and writes it to local storage, and a null copied draft
                // skips that step.
                GetDataFromView();

                if (action == ClientEnums.MenuActions_Editor.Save)
                {
                    var draftMessage = DraftViewModel.CopiedDraftMessage;
                    if (draftMessage != null)
                    {
                        DraftViewModel.SelectedDraftMessage = draftMessage;
                        DraftViewModel.SetDraftMessageToLocalStorage(draftMessage);
                    }
                }
            }
            catch (SystemException e)
            {
                var exceptionMsg = $"Error in {GetType()}.SendMessage: {e.Message}{Environment.NewLine}{e.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }
        }

        /// <summary>
        /// Creates the dialog yes no for deleting the RCPT component.
        /// </summary>
        /// <param name="state">The state.</param>
        /// <param name="warningText">The warning text.</param>
        /// <param name="button_yes_ComponentDialogYesNoCancel">The button yes component dialog yes no cancel.</param>
        /// <returns></returns>
        private Dialog CreateYesNoDialog(ClientEnums.Notification_State state, string warningText, out Button button_yes_ComponentDialogYesNoCancel)
        {
            // Shows the dialog and hands the Yes button to the caller to wire; No only dismisses.
            // If building fails, the returned dialog and the out button can both be null, so
            // callers test the button before attaching a handler.
            Dialog yesNoDialog = null;
            button_yes_ComponentDialogYesNoCancel = null;

            try
            {
                var view_warningComponentDialog = UI.Controls.RS_YesNoCancel.CreateYesNoCancelView(Activity, false, state, warningText);

                yesNoDialog = UI.Controls.RS_Dialog.CreateMainDialog(Activity, view_warningComponentDialog);
                yesNoDialog.Show();

                Button button_no_ComponentDialogYesNoCancel = view_warningComponentDialog.FindViewById<Button>(Resource.Id.button_No_ComponentDialog_YesNoCancel);

                button_yes_ComponentDialogYesNoCancel = view_warningComponentDialog.FindViewById<Button>(Resource.Id.button_Yes_ComponentDialog_YesNoCancel);

                button_no_ComponentDialogYesNoCancel.Click += (buttonNoSender, buttonNoEventArgs) =>
                {
                    yesNoDialog.Dismiss();
                };

            }
            catch (SystemException e)
            {
                var exceptionMsg = $"Error in {GetType()}.{MethodInfo.GetCurrentMethod().Name}: {e.Message}{Environment.NewLine}{e.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }
            return yesNoDialog;
        }

        /// <summary>
        /// Callback for add File component.
        /// </summary>
        public void Callback_File_Component()
        {
            try
            {
                // Takes the bytes and name from the FilingViewModel singleton and creates a
                // DraftMessageAttach. Unlike OnActivityResult, it also adds the attachment's row
                // at once; a null attachment changes nothing.
                byte[] newAttachment = FilingViewModel.getInstance().DataAsByte;
                var DraftMessageAttach = DraftViewModel.CreateNewAttachment(FilingViewModel.getInstance().Name, newAttachment);

                if (DraftMessageAttach != null)
                {
                    DraftViewModel.CopiedDraftMessage.DraftAttachments.Add(DraftMessageAttach);

                    //set the compontent visible
                    var linearLayout_AttachComponentContainer = View.FindViewById<LinearLayout>(Resource.Id.linLayout_Attach_DraftEditorView);
                    linearLayout_AttachComponentContainer.Visibility = ViewStates.Visible;

                    //add Attachment to the component container
                    Add_Attachment_Component_ToView(Resource.Mipmap.new_attach_icon, null, DraftMessageAttach);
                }
            }
            catch (SystemException e)
            {
                var exceptionMsg = $"Error in {GetType()}.{MethodInfo.GetCurrentMethod().Name}: {e.Message}{Environment.NewLine}{e.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }
        }

        /// <summary>
        /// Stack the menu actions which are pasting or updating attachments to editor.
        /// </summary>
        /// <param name="copiedDraftttachmentsToClipboard">The copied draftttachments to clipboard.</param>
        public void AddAttachmentAndUpdateList(List<DraftMessageAttachName> copiedDraftttachmentsToClipboard)
        {
            try
            {
                // A null or empty list returns without touching the clipboard or the paste button.
                if (copiedDraftttachmentsToClipboard != null && copiedDraftttachmentsToClipboard.Count > 0)
                {
                    // An attachment whose ID is already in the draft is skipped; the later entries
                    // in the pasted list are still added.
                    foreach (DraftMessageAttachName copiedDraftAttachment_ in copiedDraftttachmentsToClipboard)
                    {
                        //skip an element with the same id that already exists
                        if (DraftViewModel.CopiedDraftMessage.DraftAttachNames.Exists(i => i.ID == copiedDraftAttachment_.ID))
                        {
                            continue;
                        }

                        DraftViewModel.CopiedDraftMessage.DraftAttachNames.Add(copiedDraftAttachment_);
                        //put all attachments as component in attachment container
                        Add_Attachment_Component_ToView(Resource.Mipmap.new_attach_icon, copiedDraftAttachment_, null);
                    }

                    //set the component visible
                    var linearLayout_AttachComponentContainer = View.FindViewById<LinearLayout>(Resource.Id.linLayout_Attach_DraftEditorView);
                    // After the loop the clipboard is cleared and the paste button hidden, even
                    // when every pasted entry was a duplicate. Invisible, unlike Gone, keeps the
                    // button's space in the layout.
                    linearLayout_AttachComponentContainer.Visibility = ViewStates.Visible;

                    //we no longer need the last copied attachement
                    AttachmentsViewModel.CopiedMessageAttachments = new List<MessageAttachName>();
                    var imageView_Paste_AttachmentToEditor = View.FindViewById<Button>(Resource.Id.button_Paste_DraftEditorView);
                    imageView_Paste_AttachmentToEditor.Visibility = ViewStates.Invisible;
                }
            }
            catch (SystemException e)
            {
                var exceptionMsg = $"Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.AddSingleAttachmentAndUpdateList: {e.Message}{Environment.NewLine}{e.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }
        }

        /// <summary>
        /// Searches the address.
        /// </summary>
        /// <param name="editText">The edit text.</param>
        /// <param name="gridView">The grid view.</param>
        private void SearchAddress(EditText editText, GridView gridView)
        {
            //Monitor class should prevent parallel searches
            System.Threading.Monitor.Enter(EditorLockObject);

            try
            {
                // Whitespace-only text changes nothing, and neither does an empty cache.
                if (!string.IsNullOrWhiteSpace(editText.Text))
                {
                    if (DraftViewModel.AdressessWithCommServiceEmail != null && DraftViewModel.AdressessWithCommServiceEmail.Count > 0)
                    {
                        List<Address> filteredAdds = new List<Address>();
                        // Each address is tested against the property names in
                        // AdressesViewModel.PropertiesToSearch, read by reflection; a null
                        // property value counts as an empty string.
                        List<string> propertiesToSearch = AdressesViewModel.PropertiesToSearch;

                        string text = editText.Text.ToLower();

                        //we reset the filter
                        gridView.Adapter = null;

                        // The grid was emptied just before. When nothing matches it stays empty,
                        // while FilteredAddressesForDialog keeps its previous list.
                        foreach (var adressEntry in DraftViewModel.AdressessWithCommServiceEmail)
                        {
                            foreach (string propertyToSearch in propertiesToSearch)
                            {
                                string property = (adressEntry.GetType().GetProperty(propertyToSearch).GetValue(adressEntry, null)?.ToString() ?? string.Empty).ToLower();

                                // Case-insensitive match at the start of the value or at the start
                                // of any later word. Example: the text 'mar' matches 'Old Market'
                                // through ' mar' and 'Marble' by prefix, but not 'Summary'. The
                                // inner break adds each address once, however many of its
                                // properties match.
                                if (property.Contains(" " + text) || property.StartsWith(text))
                                {
                                    filteredAdds.Add(adressEntry);
                                    break;
                                }
                            }
                        }

                        if (filteredAdds != null && filteredAdds.Count > 0)
                        {
                            FilteredAddressesForDialog = filteredAdds;
                            gridView.Adapter = new AddressGridAdapter(this, filteredAdds, null);
                        }
                    }
                }
            }
            catch (SystemException e)
            {
                var exceptionMsg = $"Error in {GetType()}.{MethodInfo.GetCurrentMethod().Name}: {e.Message}{Environment.NewLine}{e.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }
            finally
            {
                //the monitor must be release after the above return statements - otherwise the monitor will be locked forever, and we finally need the finally statement
                System.Threading.Monitor.Exit(EditorLockObject);
            }
        }

        /// <summary>
        /// Sets the information area.
        /// </summary>
        private void SetInformationArea()
        {
            try
            {
                var mainActivity = Activity;
                if (mainActivity != null)
                {
                    // Acts only when hosted in MainActivity: it shows the task bar and calls
                    // UpdateTaskBarAndSetAction with all five arguments null.
                    if (mainActivity is MainActivity fragmentActivity)
                    {
                        fragmentActivity.SetVisibilityOnTaskBar(true);
                        fragmentActivity.UpdateTaskBarAndSetAction(null, null, null, null, null);
                    }
                }
            }
            catch (SystemException e)
            {
                var exceptionMsg = $"Error in {GetType()}.{MethodInfo.GetCurrentMethod().Name}: {e.Message}{Environment.NewLine}{e.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }
        }

        #endregion

        #region DataLine

        /// <summary>
        /// Loads the draft data into the view.
        /// </summary>
        private void LoadDraftData()
        {
            try
            {
                //Set the referred Fragment
                if (DraftViewModel.CopiedDraftMessage != null)
                {
                    // Fills the view from CopiedDraftMessage; with no copied draft nothing is
                    // loaded. Because this runs on every resume, the recipient and attachment
                    // containers are emptied before their rows are rebuilt.
                    SystemMembersOnDB systemUserOnDB = BaseSystemData.MemberDataOnDB;
                    DraftMessage workDraftMessage = DraftViewModel.CopiedDraftMessage;
                    bool isAlertNeeded = false;
                    Guid sendGroupID_ = Guid.Empty;
                    List<SendGroup> sendGroups = UserConfigViewModel.UserConfig.SendGroups;

                    // The sender is chosen in this order: the draft's own group when both its
                    // SendGroup and Address are set, else the member's last selected group, else
                    // the first configured group. isAlertNeeded marks that a candidate was found.
                    if (workDraftMessage.SendGroup != Guid.Empty && !string.IsNullOrEmpty(workDraftMessage.Address))
                    {
                        isAlertNeeded = true;
                        sendGroupID_ = workDraftMessage.SendGroup;
                    }
                    else if (systemUserOnDB != null && systemUserOnDB.LastSelectedSendGroupID != Guid.Empty)
                    {
                        sendGroupID_ = systemUserOnDB.LastSelectedSendGroupID;
                        isAlertNeeded = true;
                    }
                    else
                    {
                        var sendGroup = sendGroups?.FirstOrDefault();
                        if (sendGroup != null)
                        {
                            sendGroupID_ = sendGroup.ID;
                            isAlertNeeded = true;
                        }
                    }

                    // A candidate counts only if it exists among the configured groups; then its
                    // address fills the From row and is written back to the draft. Example: draft
                    // group G with an empty address and last selected group L in the list falls
                    // through to L. A candidate missing from the list opens the sender dialog.
                    if (sendGroups != null && sendGroups.Count > 0)
                    {
                        var sendGroup = sendGroups.Find(i => i.ID == sendGroupID_);
                        if (sendGroup != null)
                        {
                            var textView_SenderText_ComponentDialogDescriptionTextView = View.FindViewById<TextView>(Resource.Id.textView_Text_DropDown);
                            textView_SenderText_ComponentDialogDescriptionTextView.Text = sendGroup.Address;
                            workDraftMessage.Address = sendGroup.Address;
                            workDraftMessage.SendGroup = sendGroup.ID;
                        }
                        else
                        {
                            isAlertNeeded = false;
                        }
                    }

                    // With no configured groups, a candidate from the first two cases is kept
                    // unchecked and no dialog opens. The third case finds none, so the dialog
                    // opens with an empty grid.
                    if (!isAlertNeeded)
                    {
                        CreateDialogForSenderComponent();
                    }

                    var editText_MessageText_DraftEditorView = View.FindViewById<EditText>(Resource.Id.editText_MessageText_DraftEditorView);
                    editText_MessageText_DraftEditorView.Text = workDraftMessage.Text;

                    var editText_Subject_DraftEditorView = View.FindViewById<EditText>(Resource.Id.editText_Subject_DraftEditorView);
                    editText_Subject_DraftEditorView.Text = workDraftMessage.Subject;

                    //create the individual switch
                    var individualSwitch = View.FindViewById<Switch>(Resource.Id.switch_TextButton_Switch);
                    // Runs after Add_IndividualRcpt_Component_ToView has put the switch into the
                    // view; if no switch is found, the call does nothing.
                    SwitchDialogForIndividualRcptComponent(individualSwitch);

                    //create RCPT component
                    var linearLayout_RcptContainer = View.FindViewById<LinearLayout>(Resource.Id.linLayout_RecipientsDescriptionDraftEditorView);
                    if (linearLayout_RcptContainer != null)
                    {
                        // Empties the container, including the delete-all button, before recipient
                        // rows are added again.
                        linearLayout_RcptContainer.RemoveAllViews();
                    }

                    if (workDraftMessage.DraftRcpt != null && workDraftMessage.DraftRcpt.Count > 0)
                    {
                        foreach (DraftMessageRcpt draftRcpt in workDraftMessage.DraftRcpt)
                        {
                            int mode = draftRcpt.RcptMode;
                            // A stored mode of 0 is shown as mode 1.
                            if (mode == 0)
                            {
                                mode++;
                            }

                            string address = string.Empty;
                            // The address is preferred. Recipients without one, such as internal
                            // ones created with an empty address, show their name instead.
                            if (!string.IsNullOrEmpty(draftRcpt.Address))
                            {
                                address = draftRcpt.Address;
                            }
                            else if (!string.IsNullOrEmpty(draftRcpt.Name))
                            {
                                address = draftRcpt.Name;
                            }

                            Add_Rcpt_Component_ToView(mode, address, draftRcpt.ID.ToString());
                        }
                    }

                    // The attachment container is shown and rebuilt when either list has entries:
                    // name entries first, then attached files. Otherwise it is hidden with Gone so
                    // it takes no space.
                    if ((workDraftMessage.DraftAttachNames != null && workDraftMessage.DraftAttachNames.Count > 0) || (workDraftMessage.DraftAttachments != null && workDraftMessage.DraftAttachments.Count > 0))
                    {
                        var linearLayout_AttachComponentContainer = View.FindViewById<LinearLayout>(Resource.Id.linLayout_Attach_DraftEditorView);
                        linearLayout_AttachComponentContainer.Visibility = ViewStates.Visible;

                        //create attachment
                        var linearLayout_AttachmentDescriptionContainer = View.FindViewById<LinearLayout>(Resource.Id.linLayout_Attach_DraftEditorView);
                        linearLayout_AttachmentDescriptionContainer.RemoveAllViews();

                        //container for selection are Attachments
                        if (workDraftMessage.DraftAttachNames != null && workDraftMessage.DraftAttachNames.Count > 0)
                        {
                            foreach (DraftMessageAttachName draftAttachName in workDraftMessage.DraftAttachNames)
                            {
                                Add_Attachment_Component_ToView(Resource.Mipmap.new_attach_icon, draftAttachName, null);
                            }
                        }

                        //container for selected Attachments
                        if (workDraftMessage.DraftAttachments != null && workDraftMessage.DraftAttachments.Count > 0)
                        {
                            foreach (DraftMessageAttach draftAttach in workDraftMessage.DraftAttachments)
                            {
                                Add_Attachment_Component_ToView(Resource.Mipmap.new_attach_icon, null, draftAttach);
                            }
                        }
                    }
                    else
                    {
                        var linearLayout_AttachComponentContainer = View.FindViewById<LinearLayout>(Resource.Id.linLayout_Attach_DraftEditorView);
                        linearLayout_AttachComponentContainer.Visibility = ViewStates.Gone;
                    }

                    //activate the paste button if there is one attachment or more in clipboard
                    List<MessageAttachName> copiedMessageAttachments = AttachmentsViewModel.CopiedMessageAttachments;
                    // The paste button is visible only while the attachments clipboard has
                    // entries; when the clipboard is empty, Invisible keeps the button's space.
                    if (copiedMessageAttachments != null && copiedMessageAttachments.Count > 0)
                    {
                        var button_Paste_AttachmentToEditor = View.FindViewById<Button>(Resource.Id.button_Paste_DraftEditorView);
                        button_Paste_AttachmentToEditor.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        var button_Paste_AttachmentToEditor = View.FindViewById<Button>(Resource.Id.button_Paste_DraftEditorView);
                        button_Paste_AttachmentToEditor.Visibility = ViewStates.Invisible;
                    }

                    SetInformationArea();
                }
            }
            catch (SystemException e)
            {
                var exceptionMsg = $"Error in {GetType()}.LoadMessageState: {e.Message}{Environment.NewLine}{e.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }
        }

        /// <summary>
        /// Gets the data from view.
        /// </summary>
        private void GetDataFromView()
        {
            try
            {
                // Copies only subject and text; recipients, attachments and sender are already
                // written to the draft by their handlers. A missing draft leaves everything
                // unchanged.
                if (DraftViewModel.CopiedDraftMessage != null)
                {
                    var editText_MessageText = View.FindViewById<EditText>(Resource.Id.editText_MessageText_DraftEditorView);
                    var editText_Subject = View.FindViewById<EditText>(Resource.Id.editText_Subject_DraftEditorView);

                    DraftViewModel.CopiedDraftMessage.Text = editText_MessageText.Text;
                    DraftViewModel.CopiedDraftMessage.Subject = editText_Subject.Text;
                }
            }
            catch (SystemException e)
            {
                var exceptionMsg = $"Error in {GetType()}.{MethodInfo.GetCurrentMethod().Name}: {e.Message}{Environment.NewLine}{e.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }
        }

        /// <summary>
        /// Disables the keyboard.
        /// </summary>
        /// <param name="boundView">The bound view.</param>
        private void DisableKeyboard(Android.Views.View boundView)
        {
            // Wraps RS_KeyBoard.HideKeyboard so a failure is reported here rather than thrown out
            // of the calling handler.
            try
            {
                //hide keyboard
                RS_KeyBoard.HideKeyboard(Activity, boundView);
            }
            catch (SystemException e)
            {
                var exceptionMsg = $"Error in {GetType()}.{MethodInfo.GetCurrentMethod().Name}: {e.Message}{Environment.NewLine}{e.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }
        }

    #endregion

    #region ButtonClick

    /// <summary>
    /// Handles the Click event of the Button_Save_DraftEditorView control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void Button_Save_DraftEditorView_Click(object sender, EventArgs e)
        {
            try
            {
                // Save stores the draft through MenuAction and then navigates on; Discard
                // navigates on without writing to local storage. Both run only after the user
                // answers the dialog.
                Action warningSendExistingMessageYesAction = () =>
                {
                    MenuAction(ClientEnums.MenuActions_Editor.Save);
                    DraftViewModel.NavigateToNextFragment();
                };

                Action warningSendExistingMessageNoAction = () =>
                {
                    DraftViewModel.NavigateToNextFragment();
                };

                SELDANOR.MobileApps.UI.Controls.RS_Menu.CreateMenuDialogAndDoAction(Activity
                , ClientEnums.Notification_State.Information, GlobalConstants.DialogText_SaveDialog, GlobalConstants.ButtonText_Save, warningSendExistingMessageYesAction, GlobalConstants.ButtonText_Discard, warningSendExistingMessageNoAction);


            }
            catch (SystemException ex)
            {
                var exceptionMsg = $"Error in {GetType()}.{MethodInfo.GetCurrentMethod().Name}: {ex.Message}{Environment.NewLine}{ex.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }
        }

        /// <summary>
        /// Handles the Click event of the Button_Paste_DraftEditorView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void Button_Paste_DraftEditorView_Click(object sender, EventArgs e)
        {
            try
            {
                var copiedAttachments = AttachmentsViewModel.CopiedMessageAttachments;
                if (copiedAttachments != null && copiedAttachments.Count > 0)
                {
                    // Clipboard entries are converted to draft attachment names by DraftViewModel
                    // before they are merged. An empty clipboard or an empty conversion result
                    // does nothing.
                    var copiedDraftttachmentsToClipboard = DraftViewModel.CopyAttachNamesToDraftAttachNames(copiedAttachments);
                    if (copiedDraftttachmentsToClipboard != null && copiedDraftttachmentsToClipboard.Count > 0)
                    {
                        AddAttachmentAndUpdateList(copiedDraftttachmentsToClipboard);
                    }
                }
            }
            catch (SystemException ex)
            {
                var exceptionMsg = $"Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.Button_Paste_DraftEditorView_Click: {ex.Message}{Environment.NewLine}{ex.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }
        }

        /// <summary>
        /// Selects the sender for component dialog; start sender dialog.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void SelectSenderForComponentDialog_Click(object sender, EventArgs e)
        {
            try
            {
                //create the sender dialog
                CreateDialogForSenderComponent();

            }
            catch (SystemException ex)
            {
                var exceptionMsg = $"Error in {GetType()}.{MethodInfo.GetCurrentMethod().Name}: {ex.Message}{Environment.NewLine}{ex.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }
        }

        /// <summary>
        /// Selects the rcpt for component dialog; start rcpt dialog.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void SelectRcptForComponentDialog_Click(object sender, EventArgs e)
        {
            try
            {
                // This mode travels through the picker dialogs to the new recipient and its row
                // label.
                int rcptMode = (int)Comm_SendModes.To;

                ValidateAddressWithCommNumberAndServiceEmail(rcptMode);
            }
            catch (SystemException ex)
            {
                var exceptionMsg = $"Error in {GetType()}.{MethodInfo.GetCurrentMethod().Name}: {ex.Message}{Environment.NewLine}{ex.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }
        }

        /// <summary>
        /// Selects the CC rcpt for component dialog; start CC rcpt dialog.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void SelectCCRcptForComponentDialog_Click(object sender, EventArgs e)
        {
            try
            {
                int rcptMode = (int)Comm_SendModes.Cc;

                ValidateAddressWithCommNumberAndServiceEmail(rcptMode);
            }
            catch (SystemException ex)
            {
                var exceptionMsg = $"Error in {GetType()}.{MethodInfo.GetCurrentMethod().Name}: {ex.Message}{Environment.NewLine}{ex.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }
        }

        /// <summary>
        /// Selects the BCC rcpt for component dialog; start BCC rcpt dialog.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void SelectBCCRcptForComponentDialog_Click(object sender, EventArgs e)
        {
            try
            {
                int rcptMode = (int)Comm_SendModes.Bcc;

                ValidateAddressWithCommNumberAndServiceEmail(rcptMode);
            }
            catch (SystemException ex)
            {
                var exceptionMsg = $"Error in {GetType()}.{MethodInfo.GetCurrentMethod().Name}: {ex.Message}{Environment.NewLine}{ex.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }
        }

        /// <summary>
        /// Handles the Click event of the ImageView_RcptDelete_ComponentDialogEditorRcptPicker control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        /// <param name="textViewComponentId">The text view component identifier.</param>
        private void ImageView_RcptDelete_ComponentDialogEditorRcptPicker_Click(object sender, EventArgs e, int textViewComponentId)
        {
            try
            {
                var imageView_Delete_ComponentDialog = (ImageView)sender;
                RelativeLayout linearLayout_ComponentContainer = null;
                // The image's direct parent is the row's RelativeLayout, and that row is what gets
                // removed from the recipients container.
                var firstParentComponentContainer = imageView_Delete_ComponentDialog.Parent;
                if (firstParentComponentContainer != null)
                {
                    linearLayout_ComponentContainer = (RelativeLayout)firstParentComponentContainer;
                }

                var textView_RcptText_ComponentDialogDescriptionTextClear = View.FindViewById<TextView>(textViewComponentId);

                Java.Lang.Object messageRcptId = textView_RcptText_ComponentDialogDescriptionTextClear.Tag;
                Guid convertedMessageRcptId = Guid.Empty;
                // When the Tag cannot be turned into a Guid, nothing is deleted.
                if (DataUtil.GetGuidFromJavaLangObject(messageRcptId, out convertedMessageRcptId))
                {
                    DraftMessageRcpt messageRcpt = DraftViewModel.SelectRcptFromMessageById(convertedMessageRcptId);
                    // The row is removed only if the view model reports the recipient as deleted,
                    // so view and draft stay in step.
                    if (DraftViewModel.DeleteRcptFromMessage(messageRcpt))
                    {
                        //delete the component
                        var linearLayout_RcptContainer = View.FindViewById<LinearLayout>(Resource.Id.linLayout_RecipientsDescriptionDraftEditorView);
                        linearLayout_RcptContainer.RemoveView(linearLayout_ComponentContainer);
                    }

                    // When no recipient remains, the container is emptied, which also removes the
                    // delete-all button.
                    if (DraftViewModel.GetRcptCountInMessage() == 0)
                    {
                        var linearLayout_RcptContainer = View.FindViewById<LinearLayout>(Resource.Id.linLayout_RecipientsDescriptionDraftEditorView);
                        linearLayout_RcptContainer.RemoveAllViews();
                    }
                }
            }
            catch (SystemException ex)
            {
                var exceptionMsg = $"Error in {GetType()}.imageView_RcptDelete_ComponentDialogEditorRcptPicker_Click: {ex.Message}{Environment.NewLine}{ex.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }
        }

        /// <summary>
        /// Deletes all recepients.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void Button_Action_ComponentDialogButton_Click(object sender, EventArgs e)
        {

            Dialog yesNoDialog_;

            try
            {
                // Asks for confirmation first. Yes clears the recipients in the view model and,
                // only if that succeeds, removes every row and the delete-all button; the dialog
                // closes in both cases.
                var view_warningComponentDialog = UI.Controls.RS_YesNoCancel.CreateYesNoCancelView(Activity, false, ClientEnums.Notification_State.Warning, GlobalConstants.SecurityQuestion_DeleteAllRcpt);

                yesNoDialog_ = UI.Controls.RS_Dialog.CreateMainDialog(Activity, view_warningComponentDialog);
                yesNoDialog_.Show();

                Button button_no_ComponentDialogYesNoCancel = view_warningComponentDialog.FindViewById<Button>(Resource.Id.button_No_ComponentDialog_YesNoCancel);
                Button button_yes_ComponentDialogYesNoCancel = view_warningComponentDialog.FindViewById<Button>(Resource.Id.button_Yes_ComponentDialog_YesNoCancel);

                button_no_ComponentDialogYesNoCancel.Click += (buttonNoSender, buttonNoEventArgs) =>
                {
                    yesNoDialog_.Dismiss();
                };
                button_yes_ComponentDialogYesNoCancel.Click += (buttonYesSender, buttonYesEventArgs) =>
                {
                    if (DraftViewModel.DeleteAllRcptFromMessage())
                    {
                        var linearLayout_RcptContainer = View.FindViewById<LinearLayout>(Resource.Id.linLayout_RecipientsDescriptionDraftEditorView);
                        linearLayout_RcptContainer.RemoveAllViews();
                    }

                    yesNoDialog_.Dismiss();
                };
            }
            catch (SystemException ex)
            {
                var exceptionMsg = $"Error in {GetType()}.{MethodInfo.GetCurrentMethod().Name}: {ex.Message}{Environment.NewLine}{ex.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }
        }

        /// <summary>
        /// Switches the individual RCPT component.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void Switch_Toggle_ComponentDialogSwitch_CheckedChange(object sender, EventArgs e)
        {
            try
            {
                var switchComponent = (Switch)sender;
                if (switchComponent != null)
                {
                    // The new state is stored first, since SwitchDialogForIndividualRcptComponent
                    // reads the view model to colour the switch.
                    DraftViewModel.IndividualRcpt = switchComponent.Checked;

                    SwitchDialogForIndividualRcptComponent(switchComponent);
                }
            }
            catch (SystemException ex)
            {
                var exceptionMsg = $"Error in {GetType()}.{MethodInfo.GetCurrentMethod().Name}: {ex.Message}{Environment.NewLine}{ex.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }
        }

        /// <summary>
        /// Shows the comm numbers of a selected address, so that one email number can be chosen as recipient.
        /// </summary>
        /// <param name="selectedAddress">The selected address.</param>
        /// <param name="parentAlertDialog">The parent alert dialog.</param>
        /// <param name="rcptMode">The RCPT mode.</param>
        public void SelectAddressComm(Address selectedAddress, Dialog parentAlertDialog, int rcptMode)
        {
            Dialog recordSelectorDialog_ = null; //dialog which for displaying the record data
            GridView gridView_ = null; //thats the ListView which shows the record data

            try
            {

                // Second dialog of the address path; it lists only the Email comm entries of the
                // chosen address.
                if (selectedAddress != null)
                {
                    Android.Views.View view = UI.Controls.RS_RecordPicker.CreateRecordSelectorView(Activity, false, true, false);
                    gridView_ = view.FindViewById<GridView>(Resource.Id.gridView_RecordPicker);
                    var button_Cancel_RecordPicker = view.FindViewById<Button>(Resource.Id.button_Cancel_RecordPicker);
                    var text_ComponentDialogHeader = view.FindViewById<TextView>(Resource.Id.text_ComponentDialogHeader);
                    text_ComponentDialogHeader.Text = GlobalConstants.RecordPickerDescription_SelectCommNumber;

                    AddressComm selectedAdressComm_ = null; //the record which was selected from the list view; here the object is toSend

                    recordSelectorDialog_ = UI.Controls.RS_Dialog.CreateMainDialog(Activity, view);
                    recordSelectorDialog_.Show();

                    button_Cancel_RecordPicker.Click += (cancelButtonSender, cancelButtonEventArgs) =>
                    {
                        recordSelectorDialog_.Dismiss();
                    };

                    if (view != null && gridView_ != null)
                    {
                        //it should not happen that the following statement will be true; only for error exception
                        if (selectedAddress.Comms == null || selectedAddress.Comms.Count == 0)
                        {
                            // Comm entries missing on the cached address are loaded by its ID and,
                            // when found, written back with InsertOrReplaceAddress.
                            selectedAddress.Comms = AdressesViewModel.GetCommNumberListFromAddressById(selectedAddress.ID);
                            //this should also be an extra method, but we ignore that, to optimize the loading time
                            if (selectedAddress.Comms != null && selectedAddress.Comms.Count > 0)
                            {
                                AdressesViewModel.InsertOrReplaceAddress(selectedAddress, false);
                            }
                        }

                        // An address with no Email entries gives an empty grid, and only Cancel
                        // closes the dialog then.
                        var addressCommEmailList_ = new List<AddressComm>();
                        if (selectedAddress.Comms != null && selectedAddress.Comms.Count > 0)
                        {
                            foreach (AddressComm addressComm in selectedAddress.Comms)
                            {
                                if (addressComm.Service == (int)Comm_Service.Email)
                                {
                                    addressCommEmailList_.Add(addressComm);
                                }
                            }
                        }

                        gridView_.Adapter = new CommNummberListViewAdapter(this, addressCommEmailList_);

                        //action for a click on list item
                        gridView_.ItemClick += (gridView_ItemClick, gridView_EventArgs) =>
                        {
                            //get the selected Item
                            selectedAdressComm_ = addressCommEmailList_[gridView_EventArgs.Position];
                            // Links the chosen comm entry to its address before it is passed on.
                            selectedAdressComm_.Address = selectedAddress;

                            //save the actual FirstVisiblePosition
                            int firstVisibleItemPosition = gridView_.FirstVisiblePosition;

                            gridView_.Adapter = new CommNummberListViewAdapter(this, addressCommEmailList_, selectedAdressComm_);

                            //restore the the last visible position
                            gridView_.SetSelection(firstVisibleItemPosition);

                            // The address dialog is passed as root and this dialog as parent, so
                            // both close once a number is chosen.
                            SetSelectedAddressComm(selectedAdressComm_, parentAlertDialog, recordSelectorDialog_, rcptMode);
                        };
                    }
                }
                else
                {
                    if (gridView_ != null)
                    {
                        gridView_.Adapter = null;
                    }
                }
            }
            catch (SystemException e)
            {
                var exceptionMsg = $"Error in {GetType()}.OK_Button_SelectAddressComm: {e.Message}{Environment.NewLine}{e.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }
        }

        /// <summary>
        /// Adds the selected address comm as recipient.
        /// </summary>
        /// <param name="selectedAddressComm">The selected address comm.</param>
        /// <param name="rootAlertDialog">The root alert dialog.</param>
        /// <param name="parentAlertDialog">The parent alert dialog.</param>
        /// <param name="rcptMode">The RCPT mode.</param>
        public void SetSelectedAddressComm(AddressComm selectedAddressComm, Dialog rootAlertDialog, Dialog parentAlertDialog, int rcptMode)
        {
            try
            {
                //close the master
                if (parentAlertDialog != null)
                {
                    // Both dialogs are dismissed only when a parent is given; a root without a
                    // parent stays open.
                    rootAlertDialog.Dismiss();
                    parentAlertDialog.Dismiss();
                }

                if (selectedAddressComm != null)
                {
                    Boolean isInsertable = true;
                    var workDraftMessage = DraftViewModel.CopiedDraftMessage;
                    // The duplicate check compares the comm number with existing recipient
                    // addresses exactly, including letter case, unlike the manual path. A
                    // duplicate is dropped without a message.
                    if (workDraftMessage != null && workDraftMessage.DraftRcpt != null && workDraftMessage.DraftRcpt.Count > 0 && workDraftMessage.DraftRcpt.Find(i => i.Address == selectedAddressComm.Number) != null)
                    {
                        isInsertable = false;
                    }

                    if (isInsertable)
                    {
                        DraftMessageRcpt newDraftMessageRcpt = DraftViewModel.CreateNewBaseRcpt(selectedAddressComm, rcptMode);

                        // The row is added only after the view model accepts the recipient, so
                        // view and draft stay in step.
                        if (DraftViewModel.InsertRcptToMessage(newDraftMessageRcpt))
                        {
                            Add_Rcpt_Component_ToView(rcptMode, newDraftMessageRcpt.Address, newDraftMessageRcpt.ID.ToString());
                        }
                    }
                }
            }
            catch (SystemException e)
            {
                var exceptionMsg = $"Error in {GetType()}.OK_Button_SelectedAddressComm: {e.Message}{Environment.NewLine}{e.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }
        }

        /// <summary>
        /// Sets the selected internal user.
        /// </summary>
        /// <param name="selectedSystemConfig">The selected system configuration.</param>
        /// <param name="rootAlertDialog">The root alert dialog.</param>
        public void SetSelectedInternalUser(SystemConfig selectedSystemConfig, Dialog rootAlertDialog)
        {
            try
            {
                //close the master
                if (rootAlertDialog != null)
                {
                    rootAlertDialog.Dismiss();
                }

                if (selectedSystemConfig != null)
                {
                    Boolean isInsertable = true;
                    var workDraftMessage = DraftViewModel.CopiedDraftMessage;
                    // Internal duplicates are found by the person's ID in RcptID, not by address
                    // or name.
                    if (workDraftMessage != null && workDraftMessage.DraftRcpt != null && workDraftMessage.DraftRcpt.Count > 0 && workDraftMessage.DraftRcpt.Find(i => i.RcptID == selectedSystemConfig.ID) != null)
                    {
                        isInsertable = false;
                    }

                    if (isInsertable)
                    {
                        // An internal recipient is stored with service Internal and mode To.
                        // Its name is shown in the component instead of an address.
                        var newDraftMessageRcpt = DraftViewModel.CreateNewBaseRcpt(selectedSystemConfig.ID, Guid.Empty, string.Empty, string.Empty, selectedSystemConfig.Name, (int)Comm_Service.Internal, (int)Comm_SendModes.To);

                        if (DraftViewModel.InsertRcptToMessage(newDraftMessageRcpt))
                        {
                            Add_Rcpt_Component_ToView((int)Comm_SendModes.To, newDraftMessageRcpt.Name, newDraftMessageRcpt.ID.ToString());
                        }
                    }
                }
            }
            catch (SystemException e)
            {
                var exceptionMsg = $"Error in {GetType()}.OK_Button_SelectedAddressComm: {e.Message}{Environment.NewLine}{e.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }
        }

        /// <summary>
        /// Sets the selected manual user, when a validated mainAddress is typed by the user (alternatively you can enter extra information) and ok was clicked.
        /// </summary>
        /// <param name="selectedSendMode">The selected send mode.</param>
        /// <param name="mailEditText">The mail edit text.</param>
        /// <param name="rootAlertDialog">The root alert dialog.</param>
        public void SetSelectedManualUser(Comm_SendModes selectedSendMode, EditText mailEditText, Dialog rootAlertDialog)
        {
            try
            {
                // The typed text passes through RemoveWhiteSpaceFromString before any check.
                string rcptMail_ = mailEditText.Text.RemoveWhiteSpaceFromString();

                string warningText = string.Empty;
                // Empty text and text failing IsValidEmail each get their own warning. The field
                // then flashes red and white, and the dialog stays open for correction.
                if (string.IsNullOrEmpty(rcptMail_))
                {
                    warningText = "Please set the address!";
                }
                else if (!rcptMail_.IsValidEmail())
                {
                    warningText = "Please set the valid mail address!";
                }

                if (mailEditText != null && !string.IsNullOrEmpty(warningText))
                {
                    RS_Notification.CreateAlertNotification(Activity, ClientEnums.Notification_State.Warning, warningText);
                    VisualUtil.SetEditViewBackroundFlashAnimation(Activity, mailEditText, Color.Red, Color.White);

                    return;
                }

                //close the master
                if (rootAlertDialog != null)
                {
                    rootAlertDialog.Dismiss();
                }

                if (!string.IsNullOrEmpty(rcptMail_) && rcptMail_.IsValidEmail())
                {
                    Boolean isInsertable = true;
                    var workDraftMessage = DraftViewModel.CopiedDraftMessage;
                    // This duplicate check ignores letter case: two addresses that differ only in
                    // case count as the same, and the second is dropped silently.
                    if (workDraftMessage != null && workDraftMessage.DraftRcpt != null && workDraftMessage.DraftRcpt.Count > 0 && workDraftMessage.DraftRcpt.Find(i => i.Address.ToLower() == rcptMail_.ToLower()) != null)
                    {
                        isInsertable = false;
                    }

                    if (isInsertable)
                    {
                        // A manual recipient has no address or person IDs; it gets the Email
                        // service and the mode picked in the dialog.
                        var newManualDraftMessageRcpt = DraftViewModel.CreateNewBaseRcpt(Guid.Empty, Guid.Empty, rcptMail_, string.Empty, null, (int)Comm_Service.Email, (int)selectedSendMode);

                        if (DraftViewModel.InsertRcptToMessage(newManualDraftMessageRcpt))
                        {
                            Add_Rcpt_Component_ToView((int)selectedSendMode, newManualDraftMessageRcpt.Address, newManualDraftMessageRcpt.ID.ToString());
                        }
                    }
                }
            }
            catch (SystemException e)
            {
                var exceptionMsg = $"Error in {GetType()}.{MethodInfo.GetCurrentMethod().Name}: {e.Message}{Environment.NewLine}{e.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }
        }

        /// <summary>
        /// Sets the selected send group; do an action after the S object change event in the opener dialog was closed.
        /// </summary>
        /// <param name="selectedSendGroup">The selected send group.</param>
        /// <param name="parentAlertDialog">The parent alert dialog.</param>
        public void SetSelectedSendGroup(SendGroup selectedSendGroup, Dialog parentAlertDialog)
        {
            try
            {
                //here we also set the other UI elements of the screen, the ViewModel is the interface
                //we can compare old and new selcted S
                if (parentAlertDialog != null)
                {
                    parentAlertDialog.Dismiss();
                }

                //it was not selected or null; we set back the last used selected address
                if (selectedSendGroup != null)
                {
                    // The draft takes the group's ID and address before recipients are checked
                    // against the new sender.
                    DraftViewModel.CopiedDraftMessage.SendGroup = selectedSendGroup.ID;
                    DraftViewModel.CopiedDraftMessage.Address = selectedSendGroup.Address;

                    List<DraftMessageRcpt> draftMessageRcpts = DraftViewModel.SelectAllRcptFromMessage();
                    if (draftMessageRcpts != null && draftMessageRcpts.Count > 0)
                    {
                        //remove all selected by user, so that we can exchange the sender with a new address
                        if (draftMessageRcpts.RemoveAll(i => i.Address.ToLower() == DraftViewModel.CopiedDraftMessage.Address.ToLower()) > 0)
                        {
                            LinearLayout linearLayout_RcptContainer = View.FindViewById<LinearLayout>(Resource.Id.linLayout_RecipientsDescriptionDraftEditorView);
                            if (linearLayout_RcptContainer != null)
                            {
                                linearLayout_RcptContainer.RemoveAllViews();
                            }

                            foreach (DraftMessageRcpt draftRcpt in draftMessageRcpts)
                            {
                                int mode = draftRcpt.RcptMode;
                                if (mode == 0)
                                {
                                    mode++;
                                }

                                string address = string.Empty;
                                if (!string.IsNullOrEmpty(draftRcpt.Address))
                                {
                                    address += draftRcpt.Address;
                                }
                                else if (!string.IsNullOrEmpty(draftRcpt.Name))
                                {
                                    address += draftRcpt.Name;
                                }

                                Add_Rcpt_Component_ToView(mode, address, draftRcpt.ID.ToString());
                            }
                        }

                        if (draftMessageRcpts == null)
                        {
                            draftMessageRcpts = new List<DraftMessageRcpt>();
                        }
                    }

                    //create description with new sender;

                    var textView_SenderText_ComponentDialogDescriptionTextView = View.FindViewById<TextView>(Resource.Id.textView_Text_DropDown);
                    if (textView_SenderText_ComponentDialogDescriptionTextView != null)
                    {
                        // The From row shows the new sender address.
                        textView_SenderText_ComponentDialogDescriptionTextView.Text = selectedSendGroup.Address;

                        //also set the selected text in globalviewmodel
                        DraftViewModel.CopiedDraftMessage.SendGroup = selectedSendGroup.ID;
                        DraftViewModel.CopiedDraftMessage.Address = selectedSendGroup.Address;

                    }
                }
            }
            catch (SystemException e)
            {
                var exceptionMsg = $"Error in {GetType()}.{MethodInfo.GetCurrentMethod().Name}: {e.Message}{Environment.NewLine}{e.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }
        }

        /// <summary>
        /// Handles the Click event of the Button_Menu_DraftEditorView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void Button_Menu_DraftEditorView_Click(object sender, EventArgs e)
        {
            try
            {
                //initialize variable
                var button_Menu_DraftEditorView = (Button)sender;

                //create the dropdownlist with the list of the enum items
                Type dropDownListEnum = typeof(ClientEnums.MainMenu_DraftEditor);
                // The popup lists the members of ClientEnums.MainMenu_DraftEditor; picks are
                // handled by ActionDraftEditorPopupMenu_MenuItemClick.
                PopupMenu popupMenu = UI.Controls.RS_PopupMenu.CreatePopupMenu(new PopupMenu(Activity, button_Menu_DraftEditorView), dropDownListEnum, true);
                popupMenu.MenuItemClick += ActionDraftEditorPopupMenu_MenuItemClick;
                popupMenu.Show();
            }
            catch (SystemException ex)
            {
                var exceptionMsg = $"Error in {GetType()}.{MethodInfo.GetCurrentMethod().Name}: {ex.Message}{Environment.NewLine}{ex.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }
        }

        /// <summary>
        /// Handles the MenuItemClick event of the ActionDraftEditorPopupMenu control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="menuItemClickEventArgs">The <see cref="PopupMenu.MenuItemClickEventArgs"/> instance containing the event data.</param>
        private void ActionDraftEditorPopupMenu_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs menuItemClickEventArgs)
        {
            try
            {
                PopupMenu popupMenu = (PopupMenu)sender;

                ClientEnums.MainMenu_DraftEditor? selectedAction = null;

                //if selected is one of list items, then assign a valid value
                int actionResult = menuItemClickEventArgs.Item.ItemId;
                // Item IDs are taken as enum values; a negative ID returns before Dismiss.
                if (actionResult >= 0)
                    selectedAction = (ClientEnums.MainMenu_DraftEditor)actionResult;

                //if the return is zero and equal to the exit case from clientenums, you have to skip the method
                if (!selectedAction.HasValue)
                    return;

                if (selectedAction.HasValue)
                {
                    switch (selectedAction.Value)
                    {
                        case ClientEnums.MainMenu_DraftEditor.Add_Attachment:
                            //File chooser
                            Intent imageIntent = new Intent();
                            // Any MIME type is offered. The result comes back to OnActivityResult
                            // under PickImageId.
                            imageIntent.SetType("*/*");
                            imageIntent.SetAction(Intent.ActionGetContent);
                            StartActivityForResult(Intent.CreateChooser(imageIntent, "Select photo"), PickImageId);
                            break;

                        case ClientEnums.MainMenu_DraftEditor.Discard:
                            // Discard leaves through the view model's navigation without calling
                            // MenuAction, so the draft is not written to local storage here.
                            DraftViewModel.NavigateToNextFragment();
                            break;
                        default:
                            break;
                    }
                }

                popupMenu.Dismiss();
            }
            catch (SystemException e)
            {
                var exceptionMsg = $"Error in {GetType()}.{MethodInfo.GetCurrentMethod().Name}: {e.Message}{Environment.NewLine}{e.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }
        }

        /// <summary>
        /// Handles the Click event of the ImageView_ComponentMenu_ComponentDialogAttachments control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        /// <param name="componentId">The component identifier.</param>
        /// <param name="draftMessageAttachName">Name of the draft message attach.</param>
        /// <param name="draftMessageAttach">The draft message attach.</param>
        private void ImageView_ComponentMenu_ComponentDialogAttachments_Click(object sender, EventArgs e, int componentId, DraftMessageAttachName draftMessageAttachName, DraftMessageAttach draftMessageAttach)
        {
            try
            {
                var imageView_componentMenu_ComponentDialogAttachments = (ImageView)sender;
                Type dropDownListEnum = typeof(ClientEnums.AttachmentsForComponent_Editor);
                // The popup lists ClientEnums.AttachmentsForComponent_Editor. It forwards the
                // row's image ID and both attachment references to the item handler.
                PopupMenu popupMenu = UI.Controls.RS_PopupMenu.CreatePopupMenu(new PopupMenu(Activity, imageView_componentMenu_ComponentDialogAttachments, GravityFlags.ClipHorizontal), dropDownListEnum, true);
                popupMenu.MenuItemClick += (popupMenuSender, popupMenuEventArgs) =>
                {
                    ActionMessageAttachmentsPopupMenu_MenuItemClick(popupMenuSender, popupMenuEventArgs, componentId, draftMessageAttachName, draftMessageAttach);
                };
                popupMenu.Show();
            }
            catch (SystemException ex)
            {
                var exceptionMsg = $"Error in {GetType()}.{MethodInfo.GetCurrentMethod().Name}: {ex.Message}{Environment.NewLine}{ex.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }
        }

        /// <summary>
        /// Handles the MenuItemClick event of the ActionMessageAttachmentsPopupMenu control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="menuItemClickEventArgs">The <see cref="PopupMenu.MenuItemClickEventArgs"/> instance containing the event data.</param>
        /// <param name="componentId">The component identifier.</param>
        /// <param name="draftMessageAttachName">Name of the draft message attach.</param>
        /// <param name="draftMessageAttach">The draft message attach.</param>
        private void ActionMessageAttachmentsPopupMenu_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs menuItemClickEventArgs, int componentId, DraftMessageAttachName draftMessageAttachName, DraftMessageAttach draftMessageAttach)
        {
            try
            {
                PopupMenu popupMenu = (PopupMenu)sender;
                // Unlike the other menus, the pick is identified by its title text, which must
                // equal DataUtil.GetDescriptionFromEnum for one of three actions. Any other title
                // returns without dismissing the popup.
                var selectedActionAsString = menuItemClickEventArgs.Item.TitleFormatted.ToString();

                ClientEnums.AttachmentsForComponent_Editor? selectedAction = null;
                byte[] data = null;

                if (!string.IsNullOrWhiteSpace(selectedActionAsString))
                {
                    if (selectedActionAsString == DataUtil.GetDescriptionFromEnum(ClientEnums.AttachmentsForComponent_Editor.Open_Attachment))
                    {
                        selectedAction = ClientEnums.AttachmentsForComponent_Editor.Open_Attachment;
                    }
                    else if (selectedActionAsString == DataUtil.GetDescriptionFromEnum(ClientEnums.AttachmentsForComponent_Editor.Open_With_Attachment))
                    {
                        selectedAction = ClientEnums.AttachmentsForComponent_Editor.Open_With_Attachment;
                    }
                    else if (selectedActionAsString == DataUtil.GetDescriptionFromEnum(ClientEnums.AttachmentsForComponent_Editor.Delete_Attachment))
                    {
                        selectedAction = ClientEnums.AttachmentsForComponent_Editor.Delete_Attachment;
                    }
                }

                //if the return is zero and equal to the exit case from clientenums, you have to skip the method
                if (!selectedAction.HasValue)
                    return;

                if (selectedAction == ClientEnums.AttachmentsForComponent_Editor.Open_Attachment || selectedAction == ClientEnums.AttachmentsForComponent_Editor.Open_With_Attachment)
                {
                    // Open passes false and Open_With passes true as the startDialog flag of
                    // StartExternalApp.
                    bool startDialog = (selectedAction == ClientEnums.AttachmentsForComponent_Editor.Open_With_Attachment);
                    string external_attachmentName = string.Empty;

                    //check if the attachment is from the attachmentlist of the message or if it is new created and does not already existing on server
                    //we have to fill a byte array with the selected attachment!!!
                    if (draftMessageAttachName != null)
                    {
                        LocalAttach workLocalAttach = null;
                        // A name entry's bytes come from the local attachment for its original
                        // message and sequence. If none is available, only the two listed transfer
                        // states produce a warning; other states stay silent.
                        ClientEnums.Trannsfer_Service_State localAttachmentState = AttachmentsViewModel.GetLocalAttachment(draftMessageAttachName.OriginalMessageID, draftMessageAttachName.Sequence, out workLocalAttach);
                        if (workLocalAttach != null)
                        {
                            // Stored data is Base64 text, decoded to bytes before it is handed to
                            // the external app.
                            data = Convert.FromBase64String(workLocalAttach.Data);
                            external_attachmentName = draftMessageAttachName.Name;
                        }
                        else
                        {
                            var warningText = string.Empty;
                            //if the state is different from the above, then create a warning text
                            if (localAttachmentState == ClientEnums.Trannsfer_Service_State.WCFNotAviable)
                            {
                                warningText = "Webserver is not aviable!";
                            }
                            else if (localAttachmentState == ClientEnums.Trannsfer_Service_State.WCFNoData)
                            {
                                warningText = "No data from Webserver!";
                            }

                            if (!string.IsNullOrEmpty(warningText))
                            {
                                RS_Notification.CreateAlertNotification(Activity, ClientEnums.Notification_State.Warning, warningText);
                            }
                        }
                    }
                    else if (draftMessageAttach != null && !string.IsNullOrEmpty(draftMessageAttach.Data))
                    {
                        data = Convert.FromBase64String(draftMessageAttach.Data);
                        external_attachmentName = draftMessageAttach.Name;
                    }

                    // The external app starts only when decoding yielded at least one byte.
                    if (data != null && data.Length != 0)
                    {
                        SELDANOR.MobileApps.Utils.ExternalApp.StartExternalApp(this, startDialog, external_attachmentName, data);
                    }
                }

                //if the action says delete attachment, you have to delete the attachment from email and the draft(messsage was already in draft fragment)
                if (selectedAction == ClientEnums.AttachmentsForComponent_Editor.Delete_Attachment)
                {

                    Button button_yes_ComponentDialogYesNoCancel = null;
                    // Deletion waits for the confirmation dialog; if no Yes button came back,
                    // nothing happens.
                    Dialog warningDeleteAttachmentDialog_ = CreateYesNoDialog(ClientEnums.Notification_State.Warning, GlobalConstants.SecurityQuestion_DeleteAttachment, out button_yes_ComponentDialogYesNoCancel);

                    if (button_yes_ComponentDialogYesNoCancel != null)
                    {
                        button_yes_ComponentDialogYesNoCancel.Click += (warningSendNewMessageSender, warningSendNewMessageEventArgs) =>
                        {
                            int deleteResult = 0;
                            if (draftMessageAttachName != null)
                            {
                                // Removes by ID from the list that matches the row's kind. The
                                // result counts the entries removed, and the row is only taken out
                                // of the view when it is above zero.
                                deleteResult = DraftViewModel.CopiedDraftMessage.DraftAttachNames.RemoveAll(i => i.ID == draftMessageAttachName.ID);
                            }
                            else if (draftMessageAttach != null)
                            {
                                deleteResult = DraftViewModel.CopiedDraftMessage.DraftAttachments.RemoveAll(i => i.ID == draftMessageAttach.ID);
                            }

                            if (deleteResult > 0)
                            {
                                var imageView_Delete_ComponentDialog = View.FindViewById<ImageView>(componentId);

                                // The menu image sits in a RelativeLayout inside the row's
                                // LinearLayout, so the row is two parents up from the image.
                                var firstParentComponentContainer = imageView_Delete_ComponentDialog.Parent;
                                LinearLayout linearLayout_ComponentContainer = null;
                                if (firstParentComponentContainer != null)
                                {
                                    var secondParentComponentContainer = ((View)(RelativeLayout)firstParentComponentContainer).Parent;
                                    if (secondParentComponentContainer != null)
                                    {
                                        linearLayout_ComponentContainer = (LinearLayout)secondParentComponentContainer;
                                    }
                                }

                                if (linearLayout_ComponentContainer != null)
                                {
                                    var linearLayout_AttachmentDescriptionContainer = View.FindViewById<LinearLayout>(Resource.Id.linLayout_Attach_DraftEditorView);
                                    linearLayout_AttachmentDescriptionContainer.RemoveView(linearLayout_ComponentContainer);
                                }
                            }

                            // The dialog closes whether or not anything was removed.
                            warningDeleteAttachmentDialog_.Dismiss();
                        };
                    }
                }

                // The popup is dismissed right after wiring, while the yes/no dialog stays open.
                popupMenu.Dismiss();
            }
            catch (SystemException e)
            {
                var exceptionMsg = $"Error in {GetType()}.{MethodInfo.GetCurrentMethod().Name}: {e.Message}{Environment.NewLine}{e.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }
        }

        /// <summary>
        /// Handles the Click event of the ImageView_DropDown_ComponentDialogDescriptionTextSelector control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ImageView_DropDown_ComponentDialogDescriptionTextSelector_Click(object sender, EventArgs e)
        {
            try
            {
                //create the sender dialog
                CreateDialogForSenderComponent();
            }
            catch (SystemException ex)
            {
                var exceptionMsg = $"Error in {GetType()}.{MethodInfo.GetCurrentMethod().Name}: {ex.Message}{Environment.NewLine}{ex.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }
        }

        /// <summary>
        /// Handles the Click event of the Button_ExtraRcpt_DraftEditorView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void Button_ExtraRcpt_DraftEditorView_Click(object sender, EventArgs e)
        {
            //create an alert to choose which button you like to press
            Dialog menuDialog_;

            try
            {

                // Without a user configuration the click does nothing.
                if (UserConfigViewModel.UserConfig != null)
                {

                    var view_menu = UI.Controls.RS_Menu.CreateMenuView(Activity);
                    menuDialog_ = UI.Controls.RS_Dialog.CreateMainDialog(Activity, view_menu);
                    menuDialog_.Show();

                    var textView_Header_Menu = view_menu.FindViewById<TextView>(Resource.Id.text_Header_Menu);
                    textView_Header_Menu.Text = "Select ...";
                    var imageView_Menu = view_menu.FindViewById<ImageView>(Resource.Id.imageView_Menu);
                    imageView_Menu.SetImageResource(Resource.Mipmap.star_icon);
                    var button_TextCancel_Menu = view_menu.FindViewById<Button>(Resource.Id.button_TextCancel_Menu);

                    button_TextCancel_Menu.Click += (buttonNoSender, buttonNoEventArgs) =>
                    {
                        menuDialog_.Dismiss();
                    };

                    //menu for internal user
                    Button button_TextFunction1_Menu = view_menu.FindViewById<Button>(Resource.Id.button_TextFunction1_Menu);
                    var linearLayout_TextFunction1_Menu = view_menu.FindViewById<LinearLayout>(Resource.Id.linlayout_TextFunction1_Menu);
                    linearLayout_TextFunction1_Menu.Visibility = ViewStates.Visible;
                    button_TextFunction1_Menu.Visibility = ViewStates.Visible;
                    button_TextFunction1_Menu.Text = GlobalConstants.ButtonText_InternalMessage;

                    button_TextFunction1_Menu.Click += (buttonFunction1Sender, buttonFunction1EventArgs) =>
                    {
                        menuDialog_.Dismiss();

                        // The person list may not be loaded yet. In that case a progress dialog
                        // covers a pool thread that reloads the email-address cache and polls the
                        // list.
                        List<SystemConfig> globalConfigPerson_ = BaseSystemData.System5MobileBackroundServices.GlobalConfigDataLayer.GlobalConfigPerson;

                        if (globalConfigPerson_ == null || globalConfigPerson_.Count == 0)
                        {
                            ((MainActivity)Activity).ProgressDialog.Show();
                            System.Threading.ThreadPool.QueueUserWorkItem((oSF =>
                            {
                                try
                                {
                                    DraftViewModel.AdressessWithCommServiceEmail = BaseSystemData.System5MobileBackroundServices.AddrDataLayer.GetAddressesFromLocalStorageWithCommServiceEmail();

                                    // i runs from 0 to 60, so there are up to 61 checks with a 1 s
                                    // sleep after each miss, about a minute in all.
                                    for (int i = 0; i <= 60; i++)
                                    {
                                        globalConfigPerson_ = BaseSystemData.System5MobileBackroundServices.GlobalConfigDataLayer.GlobalConfigPerson;

                                        if (globalConfigPerson_ != null && globalConfigPerson_.Count > 0)
                                        {
                                            break;
                                        }

                                        Thread.Sleep(1000);
                                    }

                                    Activity.RunOnUiThread(() =>
                                    {
                                        try
                                        {
                                            ((MainActivity)Activity).ProgressDialog.Dismiss();

                                            // The internal-recipient dialog opens only if the list
                                            // arrived; otherwise the progress dialog just closes.
                                            if (globalConfigPerson_ != null && globalConfigPerson_.Count > 0)
                                            {
                                                CreateDialogForInternalRcptComponent();
                                            }
                                        }
                                        catch (SystemException e)
                                        {
                                            var exceptionMsg = $"Error in {GetType()}.SelectButton_Internal_DraftEditorView_Click (RunOnUIThread): {e.Message}{Environment.NewLine}{e.StackTrace}";
                                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
                                        }
                                    });
                                }
                                catch (SystemException e)
                                {
                                    var exceptionMsg = $"Error in {GetType()}.SelectButton_Internal_DraftEditorView_Click (Thread Pool): {e.Message}{Environment.NewLine}{e.StackTrace}";
                                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
                                }
                            }));
                        }
                        else
                        {
                            CreateDialogForInternalRcptComponent();
                        }
                    };

                    //menu for extra function
                    Button button_TextFunction2_Menu = view_menu.FindViewById<Button>(Resource.Id.button_TextFunction2_Menu);
                    var linearLayout_TextFunction2_Menu = view_menu.FindViewById<LinearLayout>(Resource.Id.linlayout_TextFunction2_Menu);
                    linearLayout_TextFunction2_Menu.Visibility = ViewStates.Visible;
                    button_TextFunction2_Menu.Visibility = ViewStates.Visible;
                    button_TextFunction2_Menu.Text = GlobalConstants.ButtonText_ManualMessage;

                    button_TextFunction2_Menu.Click += (buttonFunction2Sender, buttonFunction2EventArgs) =>
                    {
                        menuDialog_.Dismiss();
                        CreateDialogForManualRcptComponent();
                    };
                }
            }
            catch (SystemException ex)
            {
                var exceptionMsg = $"Error in {GetType()}.Button_Extra_Click: {ex.Message}{Environment.NewLine}{ex.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }
        }
        #endregion

        private void ValidateAddressWithCommNumberAndServiceEmail(int rcptMode)
        {
            try
            {
                // Makes CreateDialogForRcptComponent run only after the cache has been read. A
                // missing or empty cache is loaded from local storage on a pool thread behind the
                // progress dialog, and the dialog then opens on the UI thread.
                if (DraftViewModel.AdressessWithCommServiceEmail == null || DraftViewModel.AdressessWithCommServiceEmail.Count == 0)
                {
                    ((MainActivity)Activity).ProgressDialog.Show();
                    System.Threading.ThreadPool.QueueUserWorkItem((oSF =>
                    {
                        try
                        {
                            DraftViewModel.AdressessWithCommServiceEmail = BaseSystemData.System5MobileBackroundServices.AddrDataLayer.GetAddressesFromLocalStorageWithCommServiceEmail();

                            Activity.RunOnUiThread(() =>
                            {
                                try
                                {
                                    ((MainActivity)Activity).ProgressDialog.Dismiss();

                                    CreateDialogForRcptComponent(rcptMode);
                                }
                                catch (SystemException e)
                                {
                                    var exceptionMsg = $"Error in EditorFragment.ValidateAddressWithCommNumberAndServiceEmail (RunOnUiThread): {e.Message}{Environment.NewLine}{e.StackTrace}";
                                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
                                }
                            });
                        }
                        catch (SystemException e)
                        {
                            var exceptionMsg = $"Error in EditorFragment.ValidateAddressWithCommNumberAndServiceEmail (ThreadPool): {e.Message}{Environment.NewLine}{e.StackTrace}";
                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
                        }
                    }));
                }
                else
                {
                    CreateDialogForRcptComponent(rcptMode);
                }
            }
            catch (SystemException ex)
            {
                var exceptionMsg = $"Error in {GetType()}.{MethodInfo.GetCurrentMethod().Name}: {ex.Message}{Environment.NewLine}{ex.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg, true);
            }
        }
    }
}
