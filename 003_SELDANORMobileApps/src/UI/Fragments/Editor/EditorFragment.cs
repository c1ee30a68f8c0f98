/*
 * Hosts the message editor. It builds the sender row, the individual-recipient switch, one row per
 * recipient and one row per attachment inside containers of the inflated layout, and it reads and
 * writes the draft kept in the static EditorViewModel and AttachmentsViewModel. OnResume builds
 * the fixed components, pushes the stored message into them and fills the cache of addresses with
 * an Email comm on a thread-pool thread; OnStop copies the typed text back and empties that cache.
 * Recipient picking runs through chains of dialogs that end by inserting into the view model,
 * adding a row and refreshing the Send button. Slow or network work runs on the ThreadPool under
 * MainActivity's progress dialog and returns through RunOnUiThread, and every method reports its
 * exceptions to BaseSystemData.ExceptionLayer instead of throwing.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Text;
using Android.Graphics;
using Android.Provider;
using Android.Database;

using System;
using Action = System.Action;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.DataObjects.DeviceSystem;
using SELDANOR.MobileApps.Data.ViewModel.Editor;
using SELDANOR.MobileApps.Data.ViewModel.Config;
using SELDANOR.MobileApps.Data.ViewModel.Client;
using SELDANOR.MobileApps.Data.ViewModel.Comm;
using SELDANOR.MobileApps.Data.ViewModel.Attributes;
using SELDANOR.MobileApps.Data.ViewModel.Draft;
using SELDANOR.MobileApps.Services.Hybrid;
using SELDANOR.MobileApps.UI.Controls;
using SELDANOR.MobileApps.UI.Fragments.Message;
using SELDANOR.MobileApps.UI.Fragments.Filing;
using SELDANOR.MobileApps.UI.Fragments.Storage;
using SELDANOR.MobileApps.UI.Adapter;
using SELDANOR.MobileApps.Utils;

using SELDANOR.MobileData.Base;
using SELDANOR.MobileData.DataObjects.Client;
using SELDANOR.MobileData.DataObjects.Config;
using SELDANOR.MobileData.DataObjects.Comm;
using SELDANOR.MobileData.DataObjects.Groups;
using SELDANOR.MobileData.DataObjects.Workflow;
using SELDANOR.MobileData.DataObjects.Attachments;
using SELDANOR.MobileData.Enums;

namespace SELDANOR.MobileApps.UI.Fragments.Editor
{
    using Address = SELDANOR.MobileData.DataObjects.Client.Address;

    /// <summary>
    /// The fragment holds little message state of its own. The message, its recipients, its
    /// attachments and the search presets of every picker are read from and written to static view
    /// models, so OnStop can save the typed text and a later OnResume can rebuild the whole screen
    /// from the same data. What it does keep is the current picker lists and the debounce counters
    /// that are shared by its search dialogs.
    /// </summary>
    public class EditorFragment : Fragment
    {
        public static readonly int PickImageId = 1000;
        /// <summary>
        /// Monitor object that SearchAddress takes for its whole run through the EditorLockObject
        /// property, so two filter passes over the address list never overlap.
        /// </summary>
        private object editorLockObject = new object();

        #region Fields and Properties

        /// <summary>
        /// The list that the address picker grid shows at the moment. Item clicks read the tapped
        /// position from this list, so whenever the adapter is given a new list, this field must be
        /// given the same list, or a tap would pick the wrong address.
        /// </summary>
        List<Address> filteredAddressesForDialog;
        /// <summary>
        /// The getter never returns null: it creates an empty list on first use. A setter call with
        /// null is therefore turned into a new empty list by the next get.
        /// </summary>
        public List<Address> FilteredAddressesForDialog
        {
            get
            {
                // Lazy creation means callers can test Count without first checking for null.
                if (filteredAddressesForDialog == null)
                {
                    filteredAddressesForDialog = new List<Address>();
                }
                return filteredAddressesForDialog;
            }
            set
            {
                filteredAddressesForDialog = value;
            }
        }

        /// <summary>
        /// The list that the internal-person picker grid shows. Its item click indexes into this
        /// list by position, so it must always match the adapter that is on screen.
        /// </summary>
        List<SystemConfig> filteredInternalAddresses;
        /// <summary>
        /// Like FilteredAddressesForDialog, the getter replaces null with a new empty list, so
        /// Count is always safe to read.
        /// </summary>
        public List<SystemConfig> FilteredInternalAddresses
        {
            get
            {
                if (filteredInternalAddresses == null)
                {
                    filteredInternalAddresses = new List<SystemConfig>();
                }
                return filteredInternalAddresses;
            }
            set
            {
                filteredInternalAddresses = value;
            }
        }

        string navigationPath = string.Empty;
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

        /// <summary>
        /// True while a debounce worker for a search field is queued or sleeping. The address and
        /// internal-person dialogs share it, so typing in either one while a worker is pending only
        /// raises EventCount and does not start a second worker.
        /// </summary>
        bool isEventTimerStarted;
        /// <summary>
        /// Written from the UI thread when a worker starts and from the pool thread when it ends;
        /// no lock guards it.
        /// </summary>
        public bool IsEventTimerStarted
        {
            get
            {
                return isEventTimerStarted;
            }
            set
            {
                isEventTimerStarted = value;
            }
        }

        /// <summary>
        /// Returns the monitor used by SearchAddress. The field is set when it is declared, so the
        /// lazy branch only runs if something has cleared it, and callers then get a new object.
        /// </summary>
        public object EditorLockObject
        {
            get
            {
                // A new object here would also be a new lock, so any Monitor.Enter and
                // Monitor.Exit pair must read the property at both ends only while it keeps the
                // same object.
                if (editorLockObject == null)
                {
                    editorLockObject = new object();
                }
                return editorLockObject;
            }
        }

        /// <summary>
        /// Number of qualifying keystrokes that the running debounce worker has not yet absorbed.
        /// Each TextChanged that passes the length check adds one, and the worker takes one away
        /// every 500 ms after an initial 1000 ms wait. Example: three quick keystrokes leave the
        /// count at 3 when the wait ends, so the worker sleeps another 3 × 500 ms and the search
        /// runs about 2500 ms after the first key. Further typing pushes it back.
        /// </summary>
        int eventCount;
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

        #endregion


        #region Fragment Life Cycle

        /// <summary>
        /// Inflates the editor layout and wires its eight toolbar buttons, but it fills in no data.
        /// Filling happens in OnResume, because the helpers used there find their containers
        /// through the fragment's View property, which Android only sets after this method has
        /// returned the root view.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base call here is kept for the lifecycle contract; its return value is not used.
            base.OnCreateView(inflater, container, savedInstanceState);

            // Passing null as the root means the layout parameters on the XML root element are not
            // applied here; the fragment machinery attaches the returned view to its container
            // later.
            View rootView = inflater.Inflate(Resource.Layout.fragment_editor, null);

            // If any button lookup fails, the failure is reported and the partly wired view is
            // still returned, so the editor can appear with some buttons that do nothing.
            try
            {
                // The action bar is shown again, and its selected tab is bound to this fragment
                // instance through RS_ActionBar.
                Activity.ActionBar.Show();

                // ReplaceActionTab receives both the tab and this fragment; whatever it stores, it
                // depends on the Activity and its ActionBar already existing, which is why it runs
                // inside the try block.
                RS_ActionBar.ReplaceActionTab(Activity.ActionBar.SelectedTab, this);

                // A new view is inflated on every OnCreateView, so these handlers are attached to
                // fresh buttons each time and never build up on the same button.
                Button selectButton_FromClipboard_EditorView = rootView.FindViewById<Button>(Resource.Id.button_SelectClipboard_EditorView);                    
                selectButton_FromClipboard_EditorView.Click += Button_Paste_EditorView_Click;

                Button selectButton_Receiver_EditorView = rootView.FindViewById<Button>(Resource.Id.button_SelectReceiver_EditorView);
                selectButton_Receiver_EditorView.Click += SelectRcptForComponentDialog_Click;

                Button selectButton_CCReceiver_EditorView = rootView.FindViewById<Button>(Resource.Id.button_SelectCCReceiver_EditorView);
                selectButton_CCReceiver_EditorView.Click += SelectCCRcptForComponentDialog_Click;

                Button selectButton_BCCReceiver_EditorView = rootView.FindViewById<Button>(Resource.Id.button_SelectBCCReceiver_EditorView);
                selectButton_BCCReceiver_EditorView.Click += SelectBCCRcptForComponentDialog_Click;

                Button selectButton_Extra_EditorView = rootView.FindViewById<Button>(Resource.Id.button_SelectExtra_EditorView);
                selectButton_Extra_EditorView.Click += Button_ExtraRcpt_EditorView_Click;
                
                Button selectButton_Action_EditorView = rootView.FindViewById<Button>(Resource.Id.button_SelectAction_EditorView);
                // The button named Action sends the message. EnableActionButtons decides whether
                // it is shown, so a user can only press it when a sender and at least one
                // recipient are set.
                selectButton_Action_EditorView.Click += Button_Send_EditorView_Click;

                Button selectButton_Save_EditorView = rootView.FindViewById<Button>(Resource.Id.button_SelectSave_EditorView);
                // Save goes through a confirmation, writes a draft, and then starts a new empty
                // message in place of the current one.
                selectButton_Save_EditorView.Click += Button_Save_EditorView_Click;

                Button selectButton_Menu_EditorView = rootView.FindViewById<Button>(Resource.Id.button_SelectMenu_EditorView);
                selectButton_Menu_EditorView.Click += Button_Menu_EditorView_Click;
            }
            catch (System.Exception ex)
            {
                // The message text starts with the full method name so a report can be traced back
                // to this method; the same pattern is used in every catch block of this class.
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.OnCreateView: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return rootView;
        }

        public override void OnStart()
        {
            base.OnStart();
        }

        /// <summary>
        /// OnResume registers the editor as the foreground area, builds the sender and switch
        /// components, and only then calls LoadMessageData, which writes the sender address into
        /// the sender row and the switch state into the switch. Both components must exist before
        /// that call, or those writes find no view.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            // One catch covers the whole resume sequence, so a failure in the component setup also
            // skips loading the message and filling the address cache.
            try
            {
                // The foreground area is recorded only when the service connection succeeds and
                // the background service object exists.
                if (BaseSystemData.ConnectToAndroidService())
                {
                    if (BaseSystemData.System5MobileBackroundServices != null)
                    {
                        BaseSystemData.System5MobileBackroundServices.Foreground_UI_Area = ClientEnums.UI_Area.EditorFragment;
                    }
                }

                // Both builders clear their container first, so calling them again on every resume
                // replaces the rows instead of stacking them.
                Add_Sender_Component_ToView();
                Add_IndividualRcpt_Component_ToView();                

                // LoadMessageData may open the sender dialog itself when no send group can be
                // chosen automatically.
                LoadMessageData();
                
                //Start Thread and fill Address List
                ThreadPool.QueueUserWorkItem(EditorFragment_OnResume =>
                {
                    // This thread-pool task has its own try/catch, because an exception on a pool
                    // thread would not reach the catch block of OnResume.
                    try
                    {
                        // The address cache is filled only when it is empty or null. OnStop
                        // replaces it with an empty list, so every resume after a stop rebuilds it
                        // from scratch.
                        if (EditorViewModel.AdressessWithCommServiceEmail == null || EditorViewModel.AdressessWithCommServiceEmail.Count == 0)
                        {
                            if (BaseSystemData.System5MobileBackroundServices != null)
                            {
                                if (BaseSystemData.System5MobileBackroundServices.AddrDataLayer != null)
                                {
                                    // When the data layer already holds complete address objects,
                                    // the cache is filtered from memory; otherwise it is loaded
                                    // from local storage.
                                    if (BaseSystemData.System5MobileBackroundServices.AddrDataLayer.HasAllAddressesChildObjects)
                                    {
                                        // AllAdressess may be null or empty; in that case nothing
                                        // is added and the cache stays empty until the recipient
                                        // picker loads it on demand.
                                        List<SELDANOR.MobileData.DataObjects.Client.Address> addresses_ = BaseSystemData.System5MobileBackroundServices.AddrDataLayer.AllAdressess;
                                        if (addresses_ != null && addresses_.Count > 0)
                                        {
                                            // The loop runs over a copy of the list, so other code
                                            // changing AllAdressess during the loop does not break
                                            // the enumeration with an InvalidOperationException.
                                            foreach (SELDANOR.MobileData.DataObjects.Client.Address addr in new System.Collections.Generic.List<SELDANOR.MobileData.DataObjects.Client.Address>(addresses_))
                                            {
                                                // Addresses whose comm list is missing or empty are
                                                // skipped, since they cannot carry an Email service.
                                                if (addr.Comms != null && addr.Comms.Count > 0)
                                                {
                                                    // One Email comm is enough: the address is added
                                                    // once, however many Email entries it has.
                                                    if (addr.Comms.Exists(i => i.Service == (int)Comm_Services.Email))
                                                    {
                                                        // Matches are added to the list object the view
                                                        // model already holds rather than to a new list.
                                                        EditorViewModel.AdressessWithCommServiceEmail.Add(addr);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Here the whole cache is replaced with the list returned
                                        // from local storage, which already holds only addresses
                                        // that have an Email comm.
                                        EditorViewModel.AdressessWithCommServiceEmail = BaseSystemData.System5MobileBackroundServices.AddrDataLayer.GetAddressesFromLocalStorageWithCommServiceEmail();
                                    }
                                }
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.AdressesSessionData.OnResume (ThreadPool): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                        BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
                    }
                });

                BaseSystemData.ConnectToAndroidService();
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.OnResume: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        public override void OnPause()
        {
            base.OnPause();            
        }

        /// <summary>
        /// OnStop copies the subject and text back into NewMessage while the view still exists, so
        /// the next OnResume can show them again. It then empties the address cache, so the next
        /// resume reloads it.
        /// </summary>
        public override void OnStop()
        {
            base.OnStop();

            try
            {
                // GetDataFromView also sets PreventOverrideMessage from what the user has entered.
                GetDataFromView();

                // A new empty list, not null, so code that tests Count without a null check keeps
                // working until the reload.
                EditorViewModel.AdressessWithCommServiceEmail = new List<Address>();
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.OnStop: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }
        #endregion

        #region Activity Result

        /// <summary>
        /// Handles the result of the attachment picker. Only PickImageId with Result.Ok and
        /// non-null data gets through; a cancelled pick or any other request code leaves the switch
        /// without doing anything.
        /// </summary>
        public override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                switch (requestCode)
                {
                    // The pattern guard folds the request code, the result code and the data check
                    // into a single case label.
                    case int n when (n == PickImageId && resultCode == Result.Ok && data != null):
                        // The user picked an image. The Intent's data Uri identifies which item was selected.
                        Android.Net.Uri uriPath = data.Data; // This is the resource Uri into content provider.
                        long dataSize = 0;
                        List<byte> dataAsByte = new List<byte>();
                        string dataFileName = string.Empty;

                        // The content resolver reads the picked document through its URI; the
                        // three DataUtil calls below each query it again for size, bytes and
                        // display name.
                        ContentResolver contentResolver = Activity.ContentResolver;

                        // dataSize starts from the size reported for the URI and is replaced later
                        // if the image is re-encoded.
                        dataSize = DataUtil.GetFileSizeByUri(contentResolver, uriPath);
                        dataAsByte = DataUtil.GetByteArrayByUri(contentResolver, uriPath);
                        dataFileName = DataUtil.GetFileNameByUri(contentResolver, uriPath);
                        
                        //Check if JPG --> JPEG and scale down
                        if ((dataFileName.ToUpper().EndsWith(".JPEG") || dataFileName.ToUpper().EndsWith(".JPG")) && dataSize > 500000)
                        {
                            byte[] dataAsByteArray = dataAsByte.ToArray();

                            // The whole image is decoded into a bitmap in memory. Only the
                            // compression is changed afterwards; the pixel width and height stay
                            // the same.
                            Bitmap bitmap = BitmapFactory.DecodeByteArray(dataAsByteArray, 0, dataAsByteArray.Length);

                            // The memory stream gathers the re-encoded bytes, and the using block
                            // disposes it once they have been copied.
                            using (MemoryStream scaledDownJPEGImageMStream = new MemoryStream())
                            {
                                // Quality 35 on the 0 to 100 JPEG scale; a lower number gives a
                                // smaller and coarser file.
                                bitmap.Compress(Bitmap.CompressFormat.Jpeg, 35, scaledDownJPEGImageMStream);
                                dataAsByte.Clear();
                                dataAsByte.AddRange(scaledDownJPEGImageMStream.ToArray());

                                // The size is set to the length of the re-encoded bytes, so the
                                // attachment records the size that will actually be sent rather
                                // than the size of the original file.
                                dataSize = dataAsByte.Count;
                            }
                        }

                        // The file name, bytes and size are handed to the view model, which builds
                        // the attachment object; a null result means nothing is added.
                        var newMessageAttach = EditorViewModel.CreateNewAttachment(dataFileName, dataAsByte.ToArray(), dataSize);

                        // The attachment is stored in the list that Save and LoadMessageData read,
                        // before its row is drawn.
                        if (newMessageAttach != null)
                        {
                            AttachmentsViewModel.NewMessageAttachments.Add(newMessageAttach);
                            // LoadMessageData sets this container to Gone when there are no
                            // attachments, so it must be made visible again before the first row
                            // is added.
                            View.FindViewById<LinearLayout>(Resource.Id.linearLayout_attachments_EditorView).Visibility = ViewStates.Visible;

                            // Every attachment row uses the same icon resource, whatever the file
                            // type.
                            Add_Attachment_Component_ToView(Resource.Drawable.icon__xaf, null, newMessageAttach);
                        }
                        break;
                }
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.OnActivityResult: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }



        #endregion

        #region Private Helper Methods

        /// <summary>
        /// Builds the "From" row, makes it the only child of the sender container, and hooks its
        /// drop-down arrow to the sender dialog. The sender address shown in the row is not set
        /// here; LoadMessageData and SetSelectedSendGroup write it into the description text view
        /// of this component.
        /// </summary>
        void Add_Sender_Component_ToView()
        {
            try
            {
                //Set Layout Content Component
                View rootView = RS_DescriptionText.CreateDescriptionSelectorView(this);

                // The relative layout is the part moved into the editor; the rest of the inflated
                // root view is left behind.
                RelativeLayout relativeLayout = rootView.FindViewById<RelativeLayout>(Resource.Id.relativeLayout_hostLayout_ComponentDialogDescriptionSelector);
                // The row spans the full width and is only as tall as its content.
                relativeLayout.LayoutParameters = new RelativeLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);

                TextView textView_labelText_ComponentDialogDescriptionTextSelector = rootView.FindViewById<TextView>(Resource.Id.textView_LabelText_ComponentDialogDescriptionTextSelector);
                // The label text comes from a constant; the description text next to it is filled
                // in later.
                textView_labelText_ComponentDialogDescriptionTextSelector.Text = GlobalConstants.Label_From;

                ImageView dropDown_ComponentDialogDescriptionTextSelector = rootView.FindViewById<ImageView>(Resource.Id.imageView_DropDown_ComponentDialogDescriptionTextSelector);
                // Tapping the arrow opens the same send-group dialog that LoadMessageData opens
                // when no sender is set.
                dropDown_ComponentDialogDescriptionTextSelector.Click += ImageView_DropDown_ComponentDialogDescriptionTextSelector_Click;

                //Set Action
                //Component layout
                LinearLayout linearLayout_SenderComponent = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_component_EditorView);
                // Clearing the container first stops repeated resumes from stacking several sender
                // rows.
                linearLayout_SenderComponent.RemoveAllViews();
                (relativeLayout.Parent as ViewGroup)?.RemoveView(relativeLayout);
                // The row was detached from the parent it was inflated into just before this line,
                // because Android will not add a view that already has a parent.
                linearLayout_SenderComponent.AddView(relativeLayout);
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.Add_Sender_Component_ToView: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Builds the individual-recipients switch row and puts it as the only child of its
        /// container. The CheckedChange handler is attached here, before LoadMessageData sets the
        /// switch from the view model, so that setting the state also runs through the handler
        /// whenever the value changes.
        /// </summary>
        void Add_IndividualRcpt_Component_ToView()
        {
            try
            {
                //Set Layout Content Component
                View rootView = RS_Switch.CreateSwitchView(this);

                // The host linear layout is the part moved into the editor container.
                LinearLayout linearLayout = rootView.FindViewById<LinearLayout>(Resource.Id.linearLayout_hostLayout_ComponentDialogSwitch);
                TextView textView_switchDescriptionText_ComponentDialogSwitch = rootView.FindViewById<TextView>(Resource.Id.textView_SwitchDescriptionText_ComponentDialogSwitch);
                textView_switchDescriptionText_ComponentDialogSwitch.Text = GlobalConstants.SwitchText_Recipients;
                Switch component_ComponentDialogSwitch = rootView.FindViewById<Switch>(Resource.Id.switch_Toggle_ComponentDialogSwitch);
                // The handler writes the new state to EditorViewModel.IndividualRcpt and then
                // recolours the switch.
                component_ComponentDialogSwitch.CheckedChange += Switch_Toggle_ComponentDialogSwitch_CheckedChange;
                
                TextView textView_SwitchStatusDescriptionText_ComponentDialogSwitch = rootView.FindViewById<TextView>(Resource.Id.textView_SwitchStatusDescriptionText_ComponentDialogSwitch);
                LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                layoutParams.SetMargins(0, 0, 0, 0);
                // Margins are set to zero so the row lines up with the edges of the container.
                linearLayout.LayoutParameters = layoutParams;

                //Set Action
                //Component layout
                LinearLayout linearLayout_RcptComponent = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_individual_EditorView);
                // Clearing first prevents duplicate switch rows after repeated resumes.
                linearLayout_RcptComponent.RemoveAllViews();
                (linearLayout.Parent as ViewGroup)?.RemoveView(linearLayout);
                // As in the sender row, the host is detached from its inflated parent first,
                // because Android rejects a view that already has a parent.
                linearLayout_RcptComponent.AddView(linearLayout);
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.Add_IndividualRcpt_Component_ToView: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Builds one recipient row from rcptMode, the display text and the recipient ID, and
        /// appends it to the recipient area. It then moves the single "delete all" button so it is
        /// always the last child. It returns true only if every step succeeded, although none of
        /// the calls in this class read the result.
        /// </summary>
        bool Add_Rcpt_Component_ToView(int rcptMode, string address, string messageRcptId)
        {
            // Stays false if any step throws, because the assignment to true is the last statement
            // in the try block.
            bool return_Flag = false;
            try
            {
                //Set Layout Content Component
                View rootView = RS_DescriptionText.CreateDescriptionTextClearView(Activity);                
                // A new "delete all" button is built for every row; the older one is removed
                // below, so only one is ever on screen.
                View buttonRootView = RS_Button.CreateButtonView(this);

                // Every row is inflated from the same layout and so starts with the same XML IDs.
                // Each part gets a generated ID so that the RelativeLayout rules and the later
                // FindViewById lookups reach this row and not the first one.
                RelativeLayout relativeLayout = rootView.FindViewById<RelativeLayout>(Resource.Id.relativeLayout_hostLayout_ComponentDialogDescriptionTextClear);
                // The row host only needs an ID of its own; its position comes from the
                // LinearLayout it is added to.
                relativeLayout.Id = View.GenerateViewId();

                TextView textView_labelText_ComponentDialogDescriptionTextClear = rootView.FindViewById<TextView>(Resource.Id.textView_LabelText_ComponentDialogDescriptionTextClear);
                // The label's padding of 3.33 dp is turned into pixels with DataUtil.
                textView_labelText_ComponentDialogDescriptionTextClear.Id = View.GenerateViewId();
                textView_labelText_ComponentDialogDescriptionTextClear.SetPadding(DataUtil.ConvertDpToPx(3.33), 0, 0, 0);
                // The label is the Comm_SendModes name of rcptMode, such as To, Cc or Bcc. For a
                // value the enum does not define, ToString returns the number itself, which is why
                // GetRcptsAndAddToComponent maps some stored modes before calling.
                textView_labelText_ComponentDialogDescriptionTextClear.Text = ((Comm_SendModes)rcptMode).ToString();

                var textView_RcptText_ComponentDialogDescriptionTextClear = rootView.FindViewById<TextView>(Resource.Id.textView_RcptText_ComponentDialogDescriptionTextClear);
                // The delete handler later looks up this text view by its generated ID to read the
                // recipient ID from its Tag.
                textView_RcptText_ComponentDialogDescriptionTextClear.Id = View.GenerateViewId();
                if (!string.IsNullOrEmpty(address))
                {
                    textView_RcptText_ComponentDialogDescriptionTextClear.Text = address;
                }
                // An empty ID leaves the Tag unset, and then the delete icon of this row can no
                // longer delete anything, because the ID cannot be parsed back.
                if (!string.IsNullOrEmpty(messageRcptId))
                {
                    // The recipient ID is stored as text in the view's Tag; the delete handler
                    // parses it back into a Guid.
                    textView_RcptText_ComponentDialogDescriptionTextClear.Tag = messageRcptId;
                }

                ImageView imageView_componentDelete_ComponentDialogDescriptionTextClear = rootView.FindViewById<ImageView>(Resource.Id.imageView_componentDelete_ComponentDialogDescriptionTextClear);
                imageView_componentDelete_ComponentDialogDescriptionTextClear.Id = View.GenerateViewId();
                // The lambda passes the generated ID of the address text view, so the handler can
                // find the Tag that belongs to this row.
                imageView_componentDelete_ComponentDialogDescriptionTextClear.Click += (imageViewSender, imageViewEventArgs) =>
                {
                    // The ID is read when the icon is clicked, which is after it has been
                    // reassigned above, so the handler gets the generated value.
                    ImageView_RcptDelete_ComponentDialogEditorRcptPicker_Click(imageViewSender, imageViewEventArgs, textView_RcptText_ComponentDialogDescriptionTextClear.Id);
                };

                // The button host is moved into the recipient area on its own, as a sibling that
                // follows the rows.
                LinearLayout linearLayout_hostLayout_ComponentDialogButton = buttonRootView.FindViewById<LinearLayout>(Resource.Id.linearLayout_hostLayout_ComponentDialogButton);

                // This button keeps its XML ID on purpose: the lookup further down finds the
                // previous "delete all" host by that fixed ID.
                var button_action_ComponentDialogButton = buttonRootView.FindViewById<Button>(Resource.Id.button_Action_ComponentDialogButton);
               
                // The button text comes from a constant; its click opens the confirmation for
                // removing all recipients.
                button_action_ComponentDialogButton.Text = GlobalConstants.ButtonText_DeleteAllRecipients;
                button_action_ComponentDialogButton.Click += Button_Action_ComponentDialogButton_Click;
                
                // Each row gets a top margin of 3.33 dp, so rows do not touch each other.
                LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                layoutParams.SetMargins(0, DataUtil.ConvertDpToPx(3.33), 0, 0);
                relativeLayout.LayoutParameters = layoutParams;

                // The label has a fixed width of 100 dp, so the address texts of all rows start at
                // the same x position.
                RelativeLayout.LayoutParams labelLayoutParams = new RelativeLayout.LayoutParams(DataUtil.ConvertDpToPx(100), RelativeLayout.LayoutParams.WrapContent);
                int marginTopOrBottom = DataUtil.ConvertDpToPx(3.33);
                labelLayoutParams.SetMargins(0, marginTopOrBottom, 0, marginTopOrBottom);                

                // The label sits at the left edge; the address text is placed relative to it.
                labelLayoutParams.AddRule(LayoutRules.AlignParentLeft);
                textView_labelText_ComponentDialogDescriptionTextClear.LayoutParameters = labelLayoutParams;

                RelativeLayout.LayoutParams rcptTextLayoutParams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
                int rcptTextMarginTopOrBottom = DataUtil.ConvertDpToPx(3.33);
                rcptTextLayoutParams.SetMargins(0, rcptTextMarginTopOrBottom, 0, rcptTextMarginTopOrBottom);

                // The address text fills the space between the label on its left and the delete
                // icon on its right. Both rules refer to generated IDs, which is why those IDs
                // were set before this point.
                rcptTextLayoutParams.AddRule(LayoutRules.LeftOf, imageView_componentDelete_ComponentDialogDescriptionTextClear.Id);
                rcptTextLayoutParams.AddRule(LayoutRules.RightOf, textView_labelText_ComponentDialogDescriptionTextClear.Id);                
                textView_RcptText_ComponentDialogDescriptionTextClear.LayoutParameters = rcptTextLayoutParams;

                // The delete icon is 33.33 dp wide and matches the height of the row.
                RelativeLayout.LayoutParams deleteIconLayoutParams = new RelativeLayout.LayoutParams(DataUtil.ConvertDpToPx(33.33), RelativeLayout.LayoutParams.MatchParent);

                int deleteIconMarginLeftOrRight = DataUtil.ConvertDpToPx(1.67);
                // Negative top and bottom margins of 1.67 dp let the icon stand slightly above and
                // below the text line it is aligned with.
                int deleteIconMarginTopOrBottom = -DataUtil.ConvertDpToPx(1.67);

                deleteIconLayoutParams.SetMargins(deleteIconMarginLeftOrRight, deleteIconMarginTopOrBottom, deleteIconMarginLeftOrRight, deleteIconMarginTopOrBottom);
                // The icon is aligned to the top and bottom of the address text so it stays
                // centred next to it.
                deleteIconLayoutParams.AddRule(LayoutRules.AlignBottom, textView_RcptText_ComponentDialogDescriptionTextClear.Id);
                deleteIconLayoutParams.AddRule(LayoutRules.AlignTop, textView_RcptText_ComponentDialogDescriptionTextClear.Id);

                deleteIconLayoutParams.AddRule(LayoutRules.AlignParentRight);
                imageView_componentDelete_ComponentDialogDescriptionTextClear.LayoutParameters = deleteIconLayoutParams;

                // A top margin of 16.67 dp separates the "delete all" button from the last
                // recipient row.
                LinearLayout.LayoutParams buttonHostLayoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                buttonHostLayoutParams.SetMargins(0, DataUtil.ConvertDpToPx(16.67), 0, 0);
                linearLayout_hostLayout_ComponentDialogButton.LayoutParameters = buttonHostLayoutParams;


                //Set Action
                //Component layout
                LinearLayout linearLayout_RcptComponent = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_rootView_EditorView);
                // The previous "delete all" host is found by its fixed XML ID anywhere in the
                // recipient area, and it is null when this is the first row.
                LinearLayout linearLayout_hostLayout_ComponentDialogButton_old = linearLayout_RcptComponent.FindViewById<LinearLayout>(Resource.Id.linearLayout_hostLayout_ComponentDialogButton);

                //Entfernt wenn vorhanden das DeleteAll Button
                if(linearLayout_hostLayout_ComponentDialogButton_old != null)
                {
                    // Removing the old button before the new row is added keeps the order of rows
                    // first and the single button last.
                    linearLayout_RcptComponent.RemoveView(linearLayout_hostLayout_ComponentDialogButton_old);
                }

                (relativeLayout.Parent as ViewGroup)?.RemoveView(relativeLayout);
                // The row is appended at the end, after any earlier rows.
                linearLayout_RcptComponent.AddView(relativeLayout);
                (linearLayout_hostLayout_ComponentDialogButton.Parent as ViewGroup)?.RemoveView(linearLayout_hostLayout_ComponentDialogButton);
                // The new "delete all" button goes in last, under the new row.
                linearLayout_RcptComponent.AddView(linearLayout_hostLayout_ComponentDialogButton);
                linearLayout_RcptComponent.RefreshDrawableState();

                // Reached only if no statement above threw.
                return_Flag = true;
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.Add_Rcpt_Component_ToView: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            // A false result means an error was already reported through ExceptionLayer.
            return return_Flag;
        }

        /// <summary>
        /// Builds one attachment row and appends it to the attachments container, which the caller
        /// must make visible. One of the two attachment arguments is expected to be set:
        /// messageAttachName for an attachment taken over from an existing message,
        /// newMessageAttach for a file added here. If both are given, messageAttachName supplies
        /// the name and size; if both are null, the row shows an empty name and size 0.
        /// </summary>
        void Add_Attachment_Component_ToView(int imageRecource, MessageAttachName messageAttachName, NewMessageAttach newMessageAttach)
        {
            try
            {
                //Set Layout Content Component
                View rootView = RS_Attachment.CreateAttachmentView(this);

                LinearLayout linearLayout_hostLayout_ComponentAttachment = rootView.FindViewById<LinearLayout>(Resource.Id.linearLayout_hostLayout_ComponentAttachment);
                // As with recipient rows, every part gets a generated ID because all rows come
                // from the same layout and the RelativeLayout rules must point into this row.
                linearLayout_hostLayout_ComponentAttachment.Id = View.GenerateViewId();

                ImageView imageView_type_ComponentAttachments = rootView.FindViewById<ImageView>(Resource.Id.imageView_type_ComponentAttachments);
                imageView_type_ComponentAttachments.Id = View.GenerateViewId();
                // The icon is the resource passed in by the caller; in this class every caller
                // passes the same one.
                imageView_type_ComponentAttachments.SetImageResource(imageRecource);

                LinearLayout linearLayout_linearLayout_Name_Size_ComponentAttachments = rootView.FindViewById<LinearLayout>(Resource.Id.linearLayout_linearLayout_Name_Size_ComponentAttachments);
                linearLayout_linearLayout_Name_Size_ComponentAttachments.Id = View.GenerateViewId();

                // The name comes from whichever attachment object is set, and messageAttachName is
                // checked first.
                string attachmentName = string.Empty;
                if (messageAttachName != null)
                {
                    attachmentName = messageAttachName.Name;
                }
                else if (newMessageAttach != null)
                {
                    attachmentName = newMessageAttach.Name;
                }

                TextView textView_name_ComponentAttachments = rootView.FindViewById<TextView>(Resource.Id.textView_name_ComponentAttachments);
                textView_name_ComponentAttachments.Id = View.GenerateViewId();
                textView_name_ComponentAttachments.Text = attachmentName;

                // The size follows the same precedence as the name.
                long size = 0;
                if (messageAttachName != null)
                {
                    size = messageAttachName.Size;
                }
                else if (newMessageAttach != null)
                {
                    size = newMessageAttach.Size;
                }

                TextView textView_startSize_ComponentAttachments = rootView.FindViewById<TextView>(Resource.Id.textView_startSize_ComponentAttachments);
                textView_startSize_ComponentAttachments.Id = View.GenerateViewId();
                // The size in bytes is shown as megabytes with a unit, formatted by DataUtil.
                textView_startSize_ComponentAttachments.Text = DataUtil.ConvertByteToMegabyteAsStringWithUnits(size);

                var imageView_componentMenu_ComponentDialogAttachments = rootView.FindViewById<ImageView>(Resource.Id.imageView_componentMenu_ComponentDialogAttachments);
                imageView_componentMenu_ComponentDialogAttachments.Id = View.GenerateViewId();
                // The menu handler gets the generated ID of this icon and both attachment objects.
                // Delete finds the icon by that ID and removes the icon's grandparent, so the
                // nesting of host layout, relative layout and icon must stay as it is.
                imageView_componentMenu_ComponentDialogAttachments.Click += (imageViewSender, imageViewEventArgs) =>
                 {
                     // Both attachment objects are captured, so the menu works on this row's
                     // attachment even after other rows are added or removed.
                     ImageView_ComponentMenu_ComponentDialogAttachments_Click(imageViewSender, imageViewEventArgs, imageView_componentMenu_ComponentDialogAttachments.Id,
                                                                               messageAttachName, newMessageAttach);
                 };
                
                // A top margin of 16.67 dp separates the rows.
                LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                layoutParams.SetMargins(0, DataUtil.ConvertDpToPx(16.67), 0, 0);
                linearLayout_hostLayout_ComponentAttachment.LayoutParameters = layoutParams;

                // The type icon is a square, 50 dp on each side.
                int i = DataUtil.ConvertDpToPx(50);
                RelativeLayout.LayoutParams layoutParamsImage = new RelativeLayout.LayoutParams(i, i);

                layoutParamsImage.AddRule(LayoutRules.AlignParentLeft);
                imageView_type_ComponentAttachments.LayoutParameters = layoutParamsImage;

                RelativeLayout.LayoutParams layoutParamsLinear = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent); 

                // The name and size block sits between the type icon and the menu icon and is as
                // tall as the type icon.
                layoutParamsLinear.AddRule(LayoutRules.LeftOf, imageView_componentMenu_ComponentDialogAttachments.Id);
                layoutParamsLinear.AddRule(LayoutRules.RightOf, imageView_type_ComponentAttachments.Id);
                layoutParamsLinear.AddRule(LayoutRules.AlignBottom, imageView_type_ComponentAttachments.Id);
                layoutParamsLinear.AddRule(LayoutRules.AlignTop, imageView_type_ComponentAttachments.Id);
                linearLayout_linearLayout_Name_Size_ComponentAttachments.LayoutParameters = layoutParamsLinear;

                // The menu icon is a square, 33.33 dp on each side, at the right edge.
                int j = DataUtil.ConvertDpToPx(33.33);
                RelativeLayout.LayoutParams layoutParamsComponentMenu = new RelativeLayout.LayoutParams(j, j);

                layoutParamsComponentMenu.AddRule(LayoutRules.AlignParentRight);
                layoutParamsComponentMenu.AddRule(LayoutRules.AlignBottom, imageView_type_ComponentAttachments.Id);
                layoutParamsComponentMenu.AddRule(LayoutRules.AlignTop, imageView_type_ComponentAttachments.Id);
                imageView_componentMenu_ComponentDialogAttachments.LayoutParameters = layoutParamsComponentMenu;

                //Set Action
                LinearLayout linearLayout_AttachementsComponent = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_attachments_EditorView);
                (linearLayout_hostLayout_ComponentAttachment.Parent as ViewGroup)?.RemoveView(linearLayout_hostLayout_ComponentAttachment);
                // The host was detached from its inflated parent on the line above, so Android
                // accepts it here.
                linearLayout_AttachementsComponent.AddView(linearLayout_hostLayout_ComponentAttachment);
                linearLayout_AttachementsComponent.RefreshDrawableState();
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.Add_Rcpt_Component_ToView: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Shows the list of the user's send groups. A tap draws the list again with that group
        /// marked, keeps the scroll position, and hands the group to SetSelectedSendGroup, which
        /// closes the dialog and applies it. If the user has no send groups, the grid stays empty
        /// and only Cancel closes the dialog.
        /// </summary>
        private void CreateDialogForSenderComponent()
        {
            try
            {
                Dialog recordSelectorDialog_ = null;
                View rootView_ = null;
                GridView gridView_ = null;

                // Holds the tapped group; the lambda writes it before passing it on.
                SendGroup selectedSendGroup_ = null;

                // Read once when the dialog opens; later changes to UserConfig do not reach an
                // open dialog.
                UserConfig userConfig_ = UserConfigViewModel.UserConfig;

                // The three flags control which parts of the selector view are built; this picker
                // passes the same combination as SelectAddressComm.
                rootView_ = RS_RecordPicker.CreateRecordSelectorView(Activity, false, true, false);
                
                if (rootView_ != null)
                {
                    gridView_ = rootView_.FindViewById<GridView>(Resource.Id.gridView_records_RecordSelector);
                    Button cancelButton_ = rootView_.FindViewById<Button>(Resource.Id.button_cancel_RecordSelector);
                    rootView_.FindViewById<TextView>(Resource.Id.textView_gridHeader_RecordSelector).Text = GlobalConstants.RecordPickerDescription_SelectSender;

                    //Create and Show
                    recordSelectorDialog_ = RS_Dialog.CreateMainDialog(Activity, rootView_);
                    recordSelectorDialog_.Show();

                    cancelButton_.Click += (cancelButtonSender, cancelButtonEventArgs) =>
                    {
                        recordSelectorDialog_.Dismiss();
                    };

                    // Without a grid or a user configuration, no adapter is set and taps do
                    // nothing.
                    if (gridView_ != null && userConfig_ != null)
                    {
                        List<SendGroup> sendGroupList = userConfig_.SendGroups;
                        if (sendGroupList != null && sendGroupList.Count > 0)
                        {
                            // The first adapter has nothing marked; a new adapter with the
                            // selection replaces it after each tap.
                            gridView_.Adapter = new SendGroupListViewAdapter(this, sendGroupList, null);
                            gridView_.ItemClick += (gridView_ItemClick, gridView_EventArgs) =>
                            {
                                // The tapped position indexes into the list that was captured when
                                // the dialog opened, which is the same list the adapter shows.
                                selectedSendGroup_ = sendGroupList[gridView_EventArgs.Position];

                                // Setting a new adapter scrolls the grid back to the top, so the
                                // first visible position is saved here.
                                int firstVisiblePosition = gridView_.FirstVisiblePosition;
                                gridView_.Adapter = new SendGroupListViewAdapter(this, sendGroupList, selectedSendGroup_);

                                // Scrolling back to the saved position keeps the tapped item on
                                // screen.
                                gridView_.SetSelection(firstVisiblePosition);

                                // SetSelectedSendGroup dismisses the dialog, so a tap both marks
                                // and confirms the choice.
                                SetSelectedSendGroup(selectedSendGroup_, recordSelectorDialog_);
                            };
                        }
                        else
                        {
                            // An empty send-group list leaves the grid without an adapter.
                            gridView_.Adapter = null;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.CreateDialogForSenderComponent: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Shows a searchable list of the cached addresses that have an Email comm. Typing filters
        /// with a debounce, and a tap opens SelectAddressComm to choose which email of that address
        /// to use. rcptMode, the Comm_SendModes value from the To, Cc or Bcc button, is passed
        /// along the whole chain to the new recipient row.
        /// </summary>
        void CreateDialogForRcptComponent(int rcptMode)
        {
            try
            {
                Dialog recordSelectorDialog_ = null;
                View rootView_ = null;
                GridView gridView_ = null;
                EditText editText_ = null;
                ImageView cancelImage_ = null;

                // The last tapped address is kept, so clearing the search field can draw the full
                // list again with that address still marked.
                Address selectedAdress_ = null;

                //Set new Dataset for FilteredAdressess
                FilteredAddressesForDialog = EditorViewModel.AdressessWithCommServiceEmail;


                // Unlike the sender picker, this one is built with the search field included.
                rootView_ = RS_RecordPicker.CreateRecordSelectorView(Activity, false, true, true);

                if (rootView_ != null)
                {
                    gridView_ = rootView_.FindViewById<GridView>(Resource.Id.gridView_records_RecordSelector);
                    Button cancelButton_ = rootView_.FindViewById<Button>(Resource.Id.button_cancel_RecordSelector);
                    editText_ = rootView_.FindViewById<EditText>(Resource.Id.editText_search_RecordSelector);
                    rootView_.FindViewById<TextView>(Resource.Id.textView_gridHeader_RecordSelector).Text = GlobalConstants.RecordPickerDescription_SelectRcpt;
                    cancelImage_ = rootView_.FindViewById<ImageView>(Resource.Id.imageView_clear_RecordSelector);

                    //Create and Show
                    recordSelectorDialog_ = RS_Dialog.CreateMainDialog(Activity, rootView_);
                    recordSelectorDialog_.Show();

                    cancelButton_.Click += (cancelButtonSender, cancelButtonEventArgs) =>
                    {
                        recordSelectorDialog_.Dismiss();
                    };

                    // If the cache is empty, or the grid or search field is missing, no item
                    // handler is attached and the grid stays empty.
                    if (FilteredAddressesForDialog != null && FilteredAddressesForDialog.Count > 0 && gridView_ != null && editText_ != null)
                    {
                        // The adapter starts from the list assigned to FilteredAddressesForDialog
                        // just above, which is the cache list itself rather than a copy.
                        gridView_.Adapter = new AddressGridAdapter(this, FilteredAddressesForDialog, null);
                        gridView_.ItemClick += (gridView_ItemClick, gridView_EventArgs) =>
                        {
                            // The position is read from FilteredAddressesForDialog at tap time;
                            // SearchAddress replaces that list and the adapter together, so
                            // positions still match after a search.
                            selectedAdress_ = FilteredAddressesForDialog[gridView_EventArgs.Position];

                            // The scroll position is saved because a new adapter resets it.
                            int firstVisiblePosition = gridView_.FirstVisiblePosition;
                            gridView_.Adapter = new AddressGridAdapter(this, FilteredAddressesForDialog, selectedAdress_);

                            gridView_.SetSelection(firstVisiblePosition);

                            // The keyboard is hidden before the next dialog opens over this one.
                            DisableKeyboard(editText_);
                            // This dialog stays open and is passed on, so SetSelectedAddressComm
                            // can close both dialogs once the email is chosen.
                            SelectAddressComm(selectedAdress_, recordSelectorDialog_,rcptMode);
                        };
                    }
                    else
                    {
                        // Reached when the cache is empty; the user sees an empty grid.
                        gridView_.Adapter = null;
                    }

                    // The clear icon resets the field, the list and the stored search text.
                    if (cancelImage_ != null)
                    {
                        // Setting the text to empty also fires TextChanged with length 0, which
                        // draws the full list again a second time.
                        cancelImage_.Click += (cancelImageViewSender, cancelImageViewEventArgs) =>
                        {
                            editText_.ClearFocus();
                            ((TextView)editText_).Text = string.Empty;

                            // The full cache is shown again and nothing is marked.
                            FilteredAddressesForDialog = EditorViewModel.AdressessWithCommServiceEmail;
                            gridView_.Adapter = new AddressGridAdapter(this, FilteredAddressesForDialog, null);

                            // The stored search text is cleared, so the next time this dialog
                            // opens the field starts empty.
                            EditorViewModel.PresetSearchTextForRcptDialog = string.Empty;
                            DisableKeyboard(editText_);
                        };
                    }

                    // Adding this handler before the preset text is set makes setting the preset
                    // run a search when the dialog opens.
                    if (editText_ != null)
                    {
                        // TextChanged also fires for text set in code, such as the preset restored
                        // further down and the empty text set by the clear icon.
                        editText_.TextChanged += (editTextSender, editTextEventArgs) =>
                        {
                            // The whole current text is read on every change, not just the
                            // characters that changed.
                            string textAsString = editTextEventArgs.Text.ToString();

                            // length is filled in by ValidateLenghtFromString through its out
                            // parameter.
                            int length = 0;

                            // The search starts at 3 characters. length receives the actual text
                            // length, and only a length of 0 (the field was cleared) restores the
                            // full address list below. Lengths of 1 or 2 leave the grid as it is.
                            if (DataUtil.ValidateLenghtFromString(textAsString, 3, null, out length))
                            {
                                // Every qualifying keystroke raises the counter, including those
                                // that arrive while a worker is already waiting; the worker keeps
                                // waiting until the counter is back at 0.
                                EventCount++;

                                // Only one worker runs at a time; later keystrokes only raise
                                // EventCount.
                                if (!IsEventTimerStarted)
                                {
                                    // Set before the work is queued, so the next keystroke already
                                    // sees it and does not queue a second worker.
                                    IsEventTimerStarted = true;

                                    // The worker sleeps on a pool thread so the UI thread stays
                                    // free while the user types.
                                    ThreadPool.QueueUserWorkItem(waitForUser =>
                                    {
                                        // Fixed initial wait of one second before the counter is
                                        // checked.
                                        Thread.Sleep(1000);

                                        // Example: with EventCount at 2 after the first wait, the
                                        // loop sleeps twice for 500 ms and ends at 0, so the
                                        // search runs about 2000 ms after the first keystroke, and
                                        // later keystrokes push it further back.
                                        while (EventCount > 0)
                                        {
                                            Thread.Sleep(500);

                                            EventCount--;
                                        }

                                        // The filter runs on the UI thread, because it replaces
                                        // the grid's adapter.
                                        Activity.RunOnUiThread(() =>
                                        {
                                            // SearchAddress reads the field's text when it runs,
                                            // so it filters on the latest input and not on the
                                            // text that started the wait.
                                            SearchAddress(editText_, gridView_);
                                        });

                                        // The flag is cleared right after the search is posted, so
                                        // the next qualifying keystroke starts a new worker.
                                        IsEventTimerStarted = false;
                                        EditorViewModel.PresetSearchTextForRcptDialog = editText_.Text;
                                    });
                                }                                
                            }
                            else
                            {
                                // Per the length rule above, only an empty field resets the list;
                                // one or two characters change nothing.
                                if (length == 0)
                                {
                                    // The full cache is shown again, and the address tapped last
                                    // stays marked.
                                    FilteredAddressesForDialog = EditorViewModel.AdressessWithCommServiceEmail;
                                    gridView_.Adapter = new AddressGridAdapter(this, FilteredAddressesForDialog, selectedAdress_);

                                    DisableKeyboard(editText_);
                                }
                            }
                        };
                    }

                    // Text stored by an earlier session of this dialog is put back, and through
                    // TextChanged it runs the same search again.
                    var presetSearchTextForRcptDialog = EditorViewModel.PresetSearchTextForRcptDialog;
                    if(!string.IsNullOrEmpty(presetSearchTextForRcptDialog))
                    {
                        editText_.Text = presetSearchTextForRcptDialog;
                    }

                    // The keyboard opens at once so the user can start typing.
                    RS_KeyBoard.ShowKeyboard(Activity, editText_);
                }
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.CreateDialogForRcptComponent: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Shows a searchable list of internal persons taken from GlobalConfigPerson. Search
        /// matches Name or ShortName, uses the same debounce counters as the address picker, and
        /// starts at 2 characters. A tap adds the person straight away as a To recipient, without a
        /// second dialog.
        /// </summary>
        private void CreateDialogForInternalRcptComponent()
        {
            try
            {
                Dialog recordSelectorDialog_ = null;
                View rootView_ = null;
                GridView gridView_ = null;
                EditText editText_ = null;
                ImageView cancelImage_ = null;

                // Set by the item handler just before it is passed on.
                SystemConfig selectedSystemConfig_ = null;

                // Built with the same flags as the address picker, including the search field.
                rootView_ = RS_RecordPicker.CreateRecordSelectorView(Activity, false, true, true);

                if (rootView_ != null)
                {
                    gridView_ = rootView_.FindViewById<GridView>(Resource.Id.gridView_records_RecordSelector);
                    editText_ = rootView_.FindViewById<EditText>(Resource.Id.editText_search_RecordSelector);
                    cancelImage_ = rootView_.FindViewById<ImageView>(Resource.Id.imageView_clear_RecordSelector);
                    Button cancelButton_ = rootView_.FindViewById<Button>(Resource.Id.button_cancel_RecordSelector);
                    rootView_.FindViewById<TextView>(Resource.Id.textView_gridHeader_RecordSelector).Text = GlobalConstants.RecordPickerDescription_SelectIntRcpt;

                    //Create and Show
                    recordSelectorDialog_ = RS_Dialog.CreateMainDialog(Activity, rootView_);
                    recordSelectorDialog_.Show();

                    cancelButton_.Click += (cancelButtonSender, cancelButtonEventArgs) =>
                    {
                        recordSelectorDialog_.Dismiss();
                    };

                    //Set new Dataset for FilteredInternalAddresses
                    FilteredInternalAddresses = new System.Collections.Generic.List<SystemConfig>(BaseSystemData.System5MobileBackroundServices.GlobalConfigDataLayer.GlobalConfigPerson);

                    // The list was copied from GlobalConfigPerson when the dialog opened; if it is
                    // empty, no tap handler is attached.
                    if (FilteredInternalAddresses != null && FilteredInternalAddresses.Count > 0 && gridView_ != null)
                    {
                        // SystemConfigGridAdapter takes no selected item, so this picker does not
                        // mark a tapped row.
                        gridView_.Adapter = new SystemConfigGridAdapter(this, FilteredInternalAddresses);
                        gridView_.ItemClick += (gridView_ItemClick, gridView_EventArgs) =>
                        {
                            // The position is read from FilteredInternalAddresses at tap time,
                            // which the filter action keeps in step with the adapter.
                            selectedSystemConfig_ = FilteredInternalAddresses[gridView_EventArgs.Position];
                            // SetSelectedInternalUser hides the keyboard, closes this dialog and
                            // adds the recipient.
                            SetSelectedInternalUser(selectedSystemConfig_, recordSelectorDialog_, editText_);
                        };                        
                    }
                    else
                    {
                        // No internal persons means an empty grid.
                        gridView_.Adapter = null;
                    }

                    // The clear icon resets the field, the list and the stored search text.
                    if (cancelImage_ != null)
                    {
                        cancelImage_.Click += (cancelImageViewSender, cancelImageViewEventArgs) =>
                        {
                            editText_.ClearFocus();
                            ((TextView)editText_).Text = string.Empty;

                            // The full person list is shown again.
                            FilteredInternalAddresses = BaseSystemData.System5MobileBackroundServices.GlobalConfigDataLayer.GlobalConfigPerson;
                            gridView_.Adapter = new SystemConfigGridAdapter(this, FilteredInternalAddresses);

                            // Clearing the preset makes the next open of this dialog start with an
                            // empty field.
                            EditorViewModel.PresetSearchTextForInternalRcptDialog = string.Empty;
                            DisableKeyboard(editText_);
                        };
                    }

                    if (editText_ != null)
                    {
                        // Fires for typed text and for text set in code, including the restored
                        // preset.
                        editText_.TextChanged += (editTextSender, editTextEventArgs) =>
                        {
                            string textAsString = editTextEventArgs.Text.ToString();

                            int length = 0;

                            // Here the search starts at 2 characters. As in the address picker,
                            // only an emptied field restores the full list, and a single character
                            // leaves the grid as it is.
                            if (DataUtil.ValidateLenghtFromString(textAsString, 2, null, out length))
                            {
                                // The same EventCount and IsEventTimerStarted are used as in the
                                // address picker, and the timing is the same: 1000 ms, then 500 ms
                                // for each pending keystroke.
                                EventCount++;

                                if (!IsEventTimerStarted)
                                {
                                    IsEventTimerStarted = true;

                                    // The worker waits on a pool thread and posts the filter to
                                    // the UI thread.
                                    ThreadPool.QueueUserWorkItem(waitForUser =>
                                    {
                                        Thread.Sleep(1000);

                                        while (EventCount > 0)
                                        {
                                            Thread.Sleep(500);

                                            EventCount--;
                                        }

                                        // The filter is a case-insensitive substring match on Name
                                        // or ShortName. Example: the search text "mi" matches a
                                        // person whose Name contains "Smith" or whose ShortName is
                                        // "MIL". If an entry has a null Name or ShortName, ToLower
                                        // throws and the catch below ends this run with the grid
                                        // empty.
                                        System.Action action = delegate
                                        {
                                            try
                                            {
                                                // The list is read again when the filter runs, so
                                                // persons loaded in the meantime are included.
                                                List<SystemConfig> systemPersonsList = BaseSystemData.System5MobileBackroundServices.GlobalConfigDataLayer.GlobalConfigPerson;
                                                // Whitespace-only text or an empty person list
                                                // leaves the grid unchanged.
                                                if (!string.IsNullOrWhiteSpace(editText_.Text) && systemPersonsList != null && systemPersonsList.Count > 0)
                                                {
                                                    // The search text is lowercased once; each Name and
                                                    // ShortName is lowercased inside the loop.
                                                    string searchTextAsLower = editText_.Text.ToLower();

                                                    // The adapter is removed first, so a search with no
                                                    // match leaves an empty grid rather than the old
                                                    // results.
                                                    gridView_.Adapter = null;                                      

                                                    FilteredInternalAddresses = new System.Collections.Generic.List<SystemConfig>();
                                                    foreach (SystemConfig systemPerson in systemPersonsList)
                                                    {
                                                        // Both fields are lowercased so the comparison
                                                        // ignores letter case.
                                                        var systemPersonNameAsLower = systemPerson.Name.ToLower();
                                                        var systemPersonShortNameAsLower = systemPerson.ShortName.ToLower();
                                                        // A person is added once, even if both fields match.
                                                        if (systemPersonNameAsLower.Contains(searchTextAsLower) || systemPersonShortNameAsLower.Contains(searchTextAsLower))
                                                        {
                                                            FilteredInternalAddresses.Add(systemPerson);
                                                        }
                                                    }

                                                    // The adapter is set only when something matched;
                                                    // otherwise the grid stays empty.
                                                    if (FilteredInternalAddresses != null && FilteredInternalAddresses.Count > 0)
                                                    {
                                                        gridView_.Adapter = new SystemConfigGridAdapter(this, FilteredInternalAddresses);
                                                    }
                                                }
                                            }
                                            catch (System.Exception ex)
                                            {
                                                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.CreateDialogForInternalRcptComponent (Action): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                                                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
                                            }
                                        };

                                        // The filter runs on the UI thread because it changes the
                                        // grid adapter.
                                        DataUtil.RunActionOnUiThread(Activity, action);

                                        // The flag is cleared so the next qualifying keystroke can
                                        // start a new worker.
                                        IsEventTimerStarted = false;
                                        EditorViewModel.PresetSearchTextForInternalRcptDialog = editText_.Text;
                                    });
                                }
                            }
                            else
                            {
                                // Only an empty field restores the list.
                                if (length == 0)
                                {
                                    // The full person list is shown again.
                                    FilteredInternalAddresses = BaseSystemData.System5MobileBackroundServices.GlobalConfigDataLayer.GlobalConfigPerson;
                                    gridView_.Adapter = new SystemConfigGridAdapter(this, FilteredInternalAddresses);

                                    DisableKeyboard(editText_);
                                }
                            }
                        };
                    }

                    // Text stored by an earlier session is restored, and through TextChanged it
                    // searches again.
                    var presetSearchTextForInternalRcptDialog = EditorViewModel.PresetSearchTextForInternalRcptDialog;
                    if (!string.IsNullOrEmpty(presetSearchTextForInternalRcptDialog))
                    {
                        editText_.Text = presetSearchTextForInternalRcptDialog;
                    }

                    // The keyboard opens as soon as the dialog appears.
                    RS_KeyBoard.ShowKeyboard(Activity, editText_);
                }
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.CreateDialogForInternalRcptComponent: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Copies EditorViewModel.IndividualRcpt onto the switch and then colours it. When the flag
        /// is on, thumb and track are tinted white and the status text is red-brown; when it is
        /// off, thumb and track are red-brown and the status text is plain red. Each of the two
        /// status strings comes from GlobalConstants.
        /// </summary>
        void SwitchDialogForIndividualRcptComponent(Switch switchComponent)
        {
            try
            {
                // A null switch skips all changes; LoadMessageData passes whatever FindViewById
                // returned.
                if (switchComponent != null)
                {
                    // The status text view is looked up on the fragment's View by its XML ID,
                    // which finds the one inside the switch row added by
                    // Add_IndividualRcpt_Component_ToView.
                    TextView switchDescriptionText_ComponentDialogSwitch = View.FindViewById<TextView>(Resource.Id.textView_SwitchStatusDescriptionText_ComponentDialogSwitch);

                    // Android raises CheckedChange only when the value actually changes. If it
                    // does, the handler writes the same value back to the view model and calls
                    // this method again, where Checked already matches, so there is no loop.
                    switchComponent.Checked = EditorViewModel.IndividualRcpt;
                    // The colours follow the view model and not the event that caused the call.
                    if (EditorViewModel.IndividualRcpt)
                    {
                        Color active_color = DataUtil.GetAndroidColorByHexId(Activity, Resource.Color.colorWhite);

                        // SrcAtop draws the colour over the drawable's opaque pixels, so the shape
                        // stays the same and only its colour changes.
                        switchComponent.ThumbDrawable.SetColorFilter(active_color, global::Android.Graphics.PorterDuff.Mode.SrcAtop);
                        switchComponent.TrackDrawable.SetColorFilter(active_color, global::Android.Graphics.PorterDuff.Mode.SrcAtop);

                        if (switchDescriptionText_ComponentDialogSwitch != null)
                        {
                            switchDescriptionText_ComponentDialogSwitch.Text = GlobalConstants.SwitchText_SwitchStatusIndividual;
                            switchDescriptionText_ComponentDialogSwitch.SetTextColor(DataUtil.GetAndroidColorByHexId(Activity, Resource.Color.colorRedBrown));
                        }
                    }
                    else
                    {
                        // When the flag is off, the thumb and track take the red-brown colour that
                        // the status text uses when it is on.
                        Color inactive_color = DataUtil.GetAndroidColorByHexId(Activity, Resource.Color.colorRedBrown);

                        switchComponent.ThumbDrawable.SetColorFilter(inactive_color, global::Android.Graphics.PorterDuff.Mode.SrcAtop);
                        switchComponent.TrackDrawable.SetColorFilter(inactive_color, global::Android.Graphics.PorterDuff.Mode.SrcAtop);

                        if (switchDescriptionText_ComponentDialogSwitch != null)
                        {
                            switchDescriptionText_ComponentDialogSwitch.Text = GlobalConstants.SwitchText_SwitchStatusNotIndividual;
                            // Color.Red is the framework constant, not a colour resource from the
                            // app.
                            switchDescriptionText_ComponentDialogSwitch.SetTextColor(Color.Red);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.SwitchDialogForIndividualRcptComponent: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Opens a form for a typed email address with a drop-down for the send mode, which starts
        /// at To. OK hands both to SetSelectedManualUser, which keeps the dialog open and flashes
        /// the field if the text is empty or not a valid email, and closes it when a recipient can
        /// be added.
        /// </summary>
        private void CreateDialogForManualRcptComponent()
        {
            try
            {
                // A local variable captured by both lambdas: the menu click writes it, and the OK
                // click reads it at click time.
                Comm_SendModes selectedSendMode_ = Comm_SendModes.To;

                //Set Layout Content Component
                View rootView_ = RS_RecordPicker.CreateRecordInsertView(Activity, true, true);

                // The label of the mode row is fixed text rather than a constant.
                rootView_.FindViewById<TextView>(Resource.Id.textView_LabelText_ComponentDialogDescriptionTextSelector).Text = "Mode";

                // Shows the current mode's enum name and is updated when the user picks another
                // mode.
                TextView modeText_ = rootView_.FindViewById<TextView>(Resource.Id.textView_DescriptionText_ComponentDialogDescriptionSelector);
                modeText_.Text = selectedSendMode_.ToString();

                // Each tap on the arrow builds a new popup menu from the enum.
                rootView_.FindViewById<ImageView>(Resource.Id.imageView_DropDown_ComponentDialogDescriptionTextSelector).Click += (dropDownSender, dropDownEventArgs) =>
                {
                    try
                    {
                        // The sender is the arrow that was tapped; the popup is anchored to it.
                        ImageView dropDownImageView = (ImageView)dropDownSender;

                        Type enumType_ = typeof(Comm_SendModes);

                        // RS_PopupMenu builds one entry per Comm_SendModes member; the false flag
                        // is passed as the shown code gives it.
                        PopupMenu dropDownPopupMenu = RS_PopupMenu.CreatePopupMenu(new PopupMenu(Activity, dropDownImageView), enumType_, false);
                        // The menu item is found by position. This relies on the menu listing
                        // Comm_SendModes in enum value order, so the None item index equals
                        // its enum value.
                        dropDownPopupMenu.Menu.GetItem((int)Comm_SendModes.None).SetVisible(false);
                        // The handler is attached to this popup only, so each new popup gets a
                        // single handler.
                        dropDownPopupMenu.MenuItemClick += (menuItemSender, menuItemEventArgs) =>
                        {
                            try
                            {
                                PopupMenu sendPopupMenu = (PopupMenu)menuItemSender;

                                Comm_SendModes? popupSelectedItem_ = null;
                                // The item ID is cast straight to Comm_SendModes, so the menu
                                // builder must give each entry the enum value as its ID. A
                                // negative ID leaves the nullable empty, and the handler returns.
                                int itemId = menuItemEventArgs.Item.ItemId;
                                // IDs from 0 up are taken as enum values.
                                if (itemId >= 0)
                                {
                                    popupSelectedItem_ = (Comm_SendModes)itemId;
                                }

                                if (!popupSelectedItem_.HasValue) { return; }

                                if (popupSelectedItem_.HasValue)
                                {
                                    selectedSendMode_ = popupSelectedItem_.Value;
                                    // ToString on the nullable gives the enum name, the same text
                                    // as on the other path.
                                    modeText_.Text = popupSelectedItem_.ToString();
                                }

                                // The popup is closed explicitly after a valid choice.
                                sendPopupMenu.Dismiss();
                            }
                            catch (System.Exception ex)
                            {
                                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Message.MessageFragment.CreateDialogForManualRcptComponent (MenuItemClick): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
                            }
                        };

                        dropDownPopupMenu.Show();
                    }
                    catch (System.Exception ex)
                    {
                        var message = "Error in SELDANOR.MobileApps.UI.Fragments.Message.MessageFragment.CreateDialogForManualRcptComponent (DropDown_.Click): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                        BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
                    }
                };

                // The dialog is assigned before OK or Cancel can be pressed, so the captured
                // variable is set when the lambdas use it.
                Dialog recordSelectorDialog_ = null;
                EditText mailText_ = rootView_.FindViewById<EditText>(Resource.Id.editText_mail_Recordinsert);
                Button okButton_ = rootView_.FindViewById<Button>(Resource.Id.button_ok_Recordinsert);
                Button cancelButton_ = rootView_.FindViewById<Button>(Resource.Id.button_cancel_Recordinsert);

                //Create and Show
                recordSelectorDialog_ = RS_Dialog.CreateMainDialog(Activity, rootView_);
                recordSelectorDialog_.Show();

                // The keyboard is hidden before validation; if the input is rejected, the dialog
                // stays open without a keyboard.
                okButton_.Click += (okButtonSender, okButtonEventArgs) =>
                {
                    RS_KeyBoard.HideKeyboard(Activity, mailText_);
                    // The selected mode is read here, at click time, so the last mode chosen from
                    // the drop-down is used.
                    SetSelectedManualUser(selectedSendMode_, mailText_, recordSelectorDialog_);
                };

                // Cancel discards the typed address without changing the message.
                cancelButton_.Click += (cancelButtonSender, cancelButtonEventArgs) =>
                {
                    RS_KeyBoard.HideKeyboard(Activity, mailText_);
                    recordSelectorDialog_.Dismiss();
                };

                // The keyboard opens in the email field as soon as the dialog appears.
                RS_KeyBoard.ShowKeyboard(Activity, mailText_);
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.CreateDialogForManualRcptComponent: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Shows the Send button only when the message has at least one recipient and a non-empty
        /// sender address. Otherwise the button is Invisible, so it keeps its place in the layout.
        /// It is called after every change to recipients or sender. Example: deleting the last
        /// recipient brings NewRcpt.Count to 0 and hides the button.
        /// </summary>
        void EnableActionButtons()
        {
            try
            {
                var currentMessage = EditorViewModel.NewMessage;

                Button selectButton_Action_EditorView = View.FindViewById<Button>(Resource.Id.button_SelectAction_EditorView);
                // All four conditions must hold: a message exists, its recipient list exists and
                // is not empty, and a sender address is set.
                if (currentMessage != null && currentMessage.NewRcpt != null && currentMessage.NewRcpt.Count > 0 && !string.IsNullOrEmpty(currentMessage.Address))
                {
                    selectButton_Action_EditorView.Visibility = ViewStates.Visible;
                }
                else
                {
                    // Invisible rather than Gone, so the other toolbar buttons keep their
                    // positions.
                    selectButton_Action_EditorView.Visibility = ViewStates.Invisible;
                }
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.EnableActionButtons: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Runs Send or Save on the current message. GetDataFromView runs first, so the subject and
        /// text saved or sent are what is on screen. Send queues the message and switches to the
        /// tab the editor was opened from; Save turns the message into a draft in local storage and
        /// leaves the editor open.
        /// </summary>
        void MenuAction(ClientEnums.MenuActions_Editor action)
        {
            try
            {
                // Without this step, text typed since the last OnStop would be missing from the
                // message that is sent or saved.
                GetDataFromView();

                // Send and Save are the only actions handled; any other value does nothing after
                // the text has been copied.
                if (action == ClientEnums.MenuActions_Editor.Send)
                {
                    // The message is put in the transfer queue; this method does not clear the
                    // editor afterwards.
                    EditorViewModel.SetNewMessageToTransferQueue();
                    // The fragment that opened the editor decides which tab is selected
                    // afterwards.
                    Fragment calledFragmentType_ = EditorViewModel.CalledFragment;                    

                    ActionBar.Tab calledTabToReselect = null;
                    // Tabs are found by the int stored in their Tag, not by their index.
                    // MessageDetailsFragment maps to 0, FolderEntrieDetailsFragment to 4,
                    // StorageEntrieDetailsFragment to 5, and a missing or other caller to 0.
                    int selectedTabid = 0; //Posteingang

                    Activity.ActionBar.GetTabAt(selectedTabid);

                    // When a caller is set, the stored value is cleared after use, so a later send
                    // without a caller goes to tab 0.
                    if (calledFragmentType_ != null)
                    {
                        // GetType is compared exactly, so a subclass of these fragments falls back
                        // to tab 0.
                        if (calledFragmentType_.GetType() == typeof(MessageDetailsFragment))
                        {
                            selectedTabid = 0;
                        }
                        else if (calledFragmentType_.GetType() == typeof(FolderEntrieDetailsFragment))
                        {
                            selectedTabid = 4;
                        }
                        else if (calledFragmentType_.GetType() == typeof(StorageEntrieDetailsFragment))
                        {
                            selectedTabid = 5;
                        }

                        //Clean up
                        EditorViewModel.CalledFragment = null;
                    }
                    else
                    {
                        // Without a caller the tab with Tag 0 is selected.
                        selectedTabid = 0;
                    }

                    // The loop stops at the first tab whose Tag matches; if none matches, no tab
                    // is selected.
                    for (int i = 0; i < Activity.ActionBar.TabCount; i++)
                    {
                        var tab = Activity.ActionBar.GetTabAt(i);
                        // Each tab's Tag must hold an int, or this cast throws and the catch
                        // reports it.
                        int tabPosition = (int)tab.Tag;
                        if (tabPosition == selectedTabid)
                        {
                            calledTabToReselect = tab;
                            break;
                        }
                    }

                    // Selecting the tab makes the action bar show that tab's fragment in place of
                    // the editor.
                    if (calledTabToReselect != null)
                    {
                        Activity.ActionBar.SelectTab(calledTabToReselect);
                    }
                }
                else if (action == ClientEnums.MenuActions_Editor.Save)
                {
                    // Save needs a current message; without one nothing is stored.
                    NewMessage newMessage = EditorViewModel.NewMessage;
                    if (newMessage != null)
                    {
                        // Attachments taken over from the original message and those copied from
                        // the clipboard are merged into one list, original ones first.
                        List<MessageAttachName> messageAttachments = new System.Collections.Generic.List<MessageAttachName>();
                        List<NewMessageAttach> newMessageAttachments = AttachmentsViewModel.NewMessageAttachments;
                        if (AttachmentsViewModel.OriginalMessageAttachments != null && AttachmentsViewModel.OriginalMessageAttachments.Count > 0)
                        {
                            messageAttachments.AddRange(AttachmentsViewModel.OriginalMessageAttachments);
                        }
                        if (AttachmentsViewModel.CopiedMessageAttachments != null && AttachmentsViewModel.CopiedMessageAttachments.Count > 0)
                        {
                            messageAttachments.AddRange(AttachmentsViewModel.CopiedMessageAttachments);
                        }

                        // The draft is built from the message, the merged list and the newly added
                        // attachments; a null result stores nothing.
                        var draftMessage = DraftViewModel.CopyMessageToDraftObject(newMessage, messageAttachments, newMessageAttachments);
                        if (draftMessage != null)
                        {
                            DraftViewModel.SetDraftMessageToLocalStorage(draftMessage);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.SendMessage: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Shows a yes/no dialog. No only dismisses it; the Yes button comes back through the out
        /// parameter, so the caller must attach the action and dismiss the dialog itself. If
        /// building the dialog throws, both the dialog and the button come back null, which is why
        /// callers check the button first.
        /// </summary>
        Dialog CreateYesNoDialog(ClientEnums.Notification_State state, string warningText, out Button button_yes_ComponentDialogYesNoCancel)
        {
            Dialog yesNoDialog = null;
            // An out parameter must be assigned on every path, so it is set to null before the try
            // block.
            button_yes_ComponentDialogYesNoCancel = null;
            try
            { 
                View source_ComponentDialogYesNoCancel = RS_YesNoCancel.CreateYesNoCancelView(Activity, false, state, warningText);
                yesNoDialog = RS_Dialog.CreateMainDialog(Activity, source_ComponentDialogYesNoCancel);
                // The dialog is shown before the buttons are looked up, and a fast tap on Yes
                // before the caller attaches a handler does nothing.
                yesNoDialog.Show();

                Button button_no_ComponentDialogYesNoCancel = source_ComponentDialogYesNoCancel.FindViewById<Button>(Resource.Id.button_no_ComponentDialogYesNoCancel);
                button_no_ComponentDialogYesNoCancel.Click += (buttonNoSender, buttonNoEventArgs) =>
                {
                    yesNoDialog.Dismiss();
                };

                // Reached only after the dialog is shown and No is wired.
                button_yes_ComponentDialogYesNoCancel = source_ComponentDialogYesNoCancel.FindViewById<Button>(Resource.Id.button_yes_ComponentDialogYesNoCancel);
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.CreateYesNoDialog: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            // A null result means an error was already reported.
            return yesNoDialog;
        }

        /// <summary>
        /// Public entry for adding the file currently held by the FilingViewModel singleton as a
        /// new attachment. Unlike OnActivityResult it does not shrink JPEGs, and it calls the
        /// CreateNewAttachment overload without a size.
        /// </summary>
        public void Callback_File_Component()
        {
            try
            {
                // Name and data are read from the same singleton, which must already hold the
                // chosen file.
                byte[] editorFilingObject_Data = FilingViewModel.getInstance().DataAsByte;
                // A null result from the view model adds nothing and draws no row.
                NewMessageAttach newMessageAttach = EditorViewModel.CreateNewAttachment(FilingViewModel.getInstance().Name, editorFilingObject_Data);

                // The attachment is stored before its row is drawn, the same order as in
                // OnActivityResult.
                if (newMessageAttach != null)
                {
                    AttachmentsViewModel.NewMessageAttachments.Add(newMessageAttach);
                    View.FindViewById<LinearLayout>(Resource.Id.linearLayout_attachments_EditorView).Visibility = ViewStates.Visible;

                    Add_Attachment_Component_ToView(Resource.Drawable.icon__xaf, null, newMessageAttach);
                }
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.Callback_File_Component: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Moves attachments from the copy clipboard into OriginalMessageAttachments, skipping any
        /// whose ID is already there, and draws a row for each one added. It then empties the
        /// clipboard and hides the Paste button, so the same set can be pasted only once. Example:
        /// clipboard [A, B] with B already attached adds only A.
        /// </summary>
        public void AddAttachmentAndUpdateList(List<MessageAttachName> copiedMessageAttachmentsToClipboard)
        {
            try
            {
                // A null or empty clipboard changes nothing, and the Paste button stays as it was.
                if (copiedMessageAttachmentsToClipboard != null && copiedMessageAttachmentsToClipboard.Count > 0)
                {
                    foreach (MessageAttachName copiedMessageAttachment_ in copiedMessageAttachmentsToClipboard)
                    {
                        // An attachment that is already in the list is skipped.
                        if (AttachmentsViewModel.OriginalMessageAttachments.Exists(i => i.ID == copiedMessageAttachment_.ID))
                        {
                            continue;
                        }

                        // Clipboard attachments join the original-message list, so Save treats
                        // them like the original attachments.
                        AttachmentsViewModel.OriginalMessageAttachments.Add(copiedMessageAttachment_);
                        Add_Attachment_Component_ToView(Resource.Drawable.icon__xaf, copiedMessageAttachment_, null);
                    }

                    View.FindViewById<LinearLayout>(Resource.Id.linearLayout_attachments_EditorView).Visibility = ViewStates.Visible;

                    // The clipboard list is replaced by an empty list, not null, so
                    // LoadMessageData's Count check hides the Paste button.
                    AttachmentsViewModel.CopiedMessageAttachments = new System.Collections.Generic.List<MessageAttachName>();
                    // Invisible keeps the button's space in the toolbar.
                    View.FindViewById<Button>(Resource.Id.button_SelectClipboard_EditorView).Visibility = ViewStates.Invisible;
                }
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.AddSingleAttachmentAndUpdateList: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Opens a dialog for searching communication groups on the server. It starts with the
        /// results and search text from the last search, which the view model keeps. OK runs a new
        /// search through SendGroups_OkButton_Click, and tapping a group adds its members as
        /// recipients through SendGroup_GridView_ItemClick.
        /// </summary>
        public void GetSendGroups()
        {
            try
            {
                Dialog recordSelectorDialog_ = null;
                View rootView_ = null;
                GridView gridView_ = null;
                EditText editText_ = null;

                // The stored results and search text are read once, when the dialog opens.
                List<CommGroup> presetSendGroups_ = EditorViewModel.PresetSendGroups;
                string searchTextFromEditText = EditorViewModel.PresetSearchTextMemberForSendGroups;

                // Built with all three flags set, including the OK button used to start a search.
                rootView_ = RS_RecordPicker.CreateRecordSelectorView(Activity, true, true, true);
                
                if (rootView_ != null)
                {
                    gridView_ = rootView_.FindViewById<GridView>(Resource.Id.gridView_records_RecordSelector);
                    // Earlier results are shown at once; without them the grid starts empty.
                    if (presetSendGroups_ != null && presetSendGroups_.Count > 0)
                    {
                        //Set Adapter
                        gridView_.Adapter = new CommGroupGridAdapter(Activity, presetSendGroups_);
                    }
                    // One handler for the dialog: it reads the list shown now (a new search replaces it).
                    gridView_.ItemClick += (gridViewSender, gridViewEventArgs) =>
                    {
                        // The lambda captures recordSelectorDialog_ and editText_ as variables,
                        // not values. Both are assigned further down in this method, before any
                        // tap can happen, so the handler sees the real objects.
                        SendGroup_GridView_ItemClick(gridViewSender, gridViewEventArgs, recordSelectorDialog_, EditorViewModel.PresetSendGroups, editText_);
                    };

                    rootView_.FindViewById<TextView>(Resource.Id.textView_gridHeader_RecordSelector).Text = GlobalConstants.RecordPickerDescription_SendGroups;
                    editText_ = rootView_.FindViewById<EditText>(Resource.Id.editText_search_RecordSelector);
                    // Setting the text runs no search here, because this dialog has no TextChanged
                    // handler; searching waits for OK.
                    if (!string.IsNullOrEmpty(searchTextFromEditText))
                    {
                        // Restores the text of the last search.
                        editText_.Text = searchTextFromEditText;
                    }

                    //Create and Show
                    recordSelectorDialog_ = RS_Dialog.CreateMainDialog(Activity, rootView_);
                    recordSelectorDialog_.Show();

                    // OK gets the field and the grid, so a search can refill this dialog's grid.
                    rootView_.FindViewById<Button>(Resource.Id.button_ok_RecordSelector).Click += (okButtonSender, okButtonEventArgs) =>
                    {
                        SendGroups_OkButton_Click(okButtonSender, okButtonEventArgs, editText_, gridView_);
                    };
                     
                    rootView_.FindViewById<Button>(Resource.Id.button_cancel_RecordSelector).Click += (cancelButtonSender, cancelButtonEventArgs) =>
                    {
                        RS_KeyBoard.HideKeyboard(Activity, editText_);
                        recordSelectorDialog_.Dismiss();
                    };

                    // Clear empties the field, forgets the stored search and its results, and
                    // removes the grid's adapter.
                    rootView_.FindViewById<ImageView>(Resource.Id.imageView_clear_RecordSelector).Click += (clearButtonSender, clearButtonEventArgs) =>
                    {
                        ((TextView)editText_).Text = string.Empty;

                        // The next time the dialog opens it starts with no search text and no
                        // results.
                        EditorViewModel.PresetSearchTextMemberForSendGroups = string.Empty;
                        EditorViewModel.PresetSendGroups = null;

                        gridView_.Adapter = null;
                    };

                    // The keyboard opens in the search field.
                    RS_KeyBoard.ShowKeyboard(Activity, editText_);
                }
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.GetSendGroups: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Runs the group search for the field's text. It needs at least 3 characters and a network
        /// connection. The search runs on a pool thread while the progress dialog is shown; results
        /// are stored as PresetSendGroups and shown in the grid. Text that is too short gives a
        /// warning and a red flash of the field instead.
        /// </summary>
        void SendGroups_OkButton_Click(object sender, EventArgs e, EditText editText, GridView gridView)
        {
            try
            {
                string changedText_ = ((TextView)editText).Text;
                int textLenght_ = 0;

                // The same length rule as the address picker: the search starts at 3 characters.
                if (DataUtil.ValidateLenghtFromString(changedText_, 3, null, out textLenght_))
                {
                    // Without a network the user is warned and no progress dialog opens.
                    if (!WebService.IsConnectedToNetwork())
                    {
                        RS_Notification.CreateAlertNotification(Activity, ClientEnums.Notification_State.Warning, DataUtil.GetDescriptionFromEnum(ClientEnums.Notification_Message.No_Connected_To_An_Network));
                        return;
                    }
                    
                    ((MainActivity)Activity).ProgressDialog.Show();

                    ThreadPool.QueueUserWorkItem(Editor_GetAddressIntoText =>
                    {
                        List<CommGroup> commGroups_ = null;
                        try
                        {
                            // The search text is stored before the call, so it is kept even if the
                            // search fails or finds nothing.
                            EditorViewModel.PresetSearchTextMemberForSendGroups = changedText_;
                            // GetCommGroup runs on the pool thread, so a slow server does not
                            // block the UI.
                            commGroups_ = EditorViewModel.GetCommGroup(changedText_);
                        }
                        catch (System.Exception ex)
                        {
                            var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.SendGroups_OkButton_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
                        }
                        finally
                        {
                            // If the fragment has lost its Activity by now, nothing is posted and
                            // this code does not dismiss the progress dialog.
                            if (Activity != null)
                            {
                                Activity.RunOnUiThread(() =>
                                {
                                    try
                                    {
                                        ((MainActivity)Activity).ProgressDialog.Dismiss();

                                        // Stored results are replaced only by a search that found
                                        // something.
                                        if (commGroups_ != null && commGroups_.Count > 0)
                                        {
                                            // These results are what GetSendGroups shows the next
                                            // time it opens, and what the tap handler indexes
                                            // into.
                                            EditorViewModel.PresetSendGroups = commGroups_;

                                            gridView.Adapter = new CommGroupGridAdapter(Activity, commGroups_);

                                            RS_KeyBoard.HideKeyboard(Activity, editText);
                                        }
                                        else
                                        {
                                            // With no results the grid is emptied, but
                                            // PresetSendGroups still holds the results of the
                                            // previous search.
                                            gridView.Adapter = null;
                                        }
                                    }
                                    catch (System.Exception ex)
                                    {
                                        var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.SendGroups_OkButton_Click (RunOnUiThread): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                                        BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
                                    }
                                });
                            }
                        }
                    });
                }
                else
                {
                    // Too-short text is rejected here, before any network check.
                    RS_Notification.CreateAlertNotification(Activity, ClientEnums.Notification_State.Warning, DataUtil.GetDescriptionFromEnum(ClientEnums.Notification_Message.Text_To_Short));
                    VisualUtil.SetEditViewBackroundFlashAnimation(Activity, editText, Color.Red, Color.Transparent);
                }
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.SendGroups_OkButton_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Loads the members of the tapped group on a pool thread and adds each one as a recipient,
        /// unless a recipient with the same non-empty RcptID is already on the message. Entries
        /// with an empty RcptID are always passed on. The dialog closes only when members were
        /// found; otherwise a warning is shown and the dialog stays open.
        /// </summary>
        void SendGroup_GridView_ItemClick(object sender, AdapterView.ItemClickEventArgs e, Dialog dialog, List<CommGroup> sendGroups, EditText editText)
        {
            try
            {
                ((MainActivity)Activity).ProgressDialog.Show();

                ThreadPool.QueueUserWorkItem(Editor_GetAddressIntoText2 =>
                {
                    // Starts as an empty list, so a failed lookup takes the warning path after the
                    // catch.
                    List<CommGroupEntry> commGroupEntry_ = new List<CommGroupEntry>();
                    try
                    {
                        // sendGroups is the PresetSendGroups list read at tap time, which is the
                        // list the grid is showing.
                        var commGroup_ = sendGroups[e.Position];
                        if (commGroup_ != null)
                        {
                            commGroupEntry_ = EditorViewModel.GetCommGroupDetails(commGroup_.Id);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.SendGroup_GridView_ItemClick (ThreadPool): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                        BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
                    }
                    finally
                    {
                        if (Activity != null)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                try
                                {
                                    ((MainActivity)Activity).ProgressDialog.Dismiss();

                                    // Members are added only when the lookup returned at least one
                                    // entry.
                                    if (commGroupEntry_ != null && commGroupEntry_.Count > 0)
                                    {
                                        NewMessage currentNewMessage = EditorViewModel.NewMessage;
                                        foreach (CommGroupEntry record_ in commGroupEntry_)
                                        {
                                            NewMessageRcpt currentRcpt = null;
                                            // An empty RcptID skips the duplicate check, so such
                                            // an entry is added on every tap.
                                            if (record_.RcptID != Guid.Empty)
                                            {
                                                currentRcpt = currentNewMessage.NewRcpt.Find(i => i.RcptID == record_.RcptID);
                                            }
                                            
                                            // No match among the existing recipients, so the entry
                                            // is handed to the view model.
                                            if (currentRcpt == null)
                                            {
                                                // The view model builds and inserts the recipient;
                                                // null means it was not added and no row is drawn.
                                                NewMessageRcpt tranRcpt = EditorViewModel.InsertCommGroupEntrieToMessage(record_);
                                                if (tranRcpt != null)
                                                {
                                                    Add_Rcpt_Component_ToView(tranRcpt.RcptMode, tranRcpt.Address, tranRcpt.ID.ToString());
                                                }
                                            }                                        
                                        }

                                        // The keyboard is hidden and the dialog closed only after
                                        // all members have been processed.
                                        RS_KeyBoard.HideKeyboard(Activity, editText);
                                        dialog.Dismiss();
                                        EnableActionButtons();
                                    }
                                    else
                                    {
                                        // The same warning covers an empty group and an exception
                                        // during the lookup.
                                        RS_Notification.CreateAlertNotification(Activity, ClientEnums.Notification_State.Warning, "Selected SendGroup is epmty or a program exception has occurred!");
                                    }
                                }
                                catch (System.Exception ex)
                                {
                                    var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.SendGroup_GridView_ItemClick (RunOnUiThread): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
                                }
                            });
                        }
                    }
                });
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.SendGroup_GridView_ItemClick: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Opens a search dialog for records of one ObjectType (Vessel, Auto_Text or Address),
        /// following the send-group dialog. Stored results and search text are reused only when
        /// they were stored for the same type, so vessel results never appear in the auto-text
        /// dialog. Tapping a record inserts its detail text into the message body at the cursor.
        /// </summary>
        public void GetObjectRecords(ObjectType objectType)
        {
            try
            {
                Dialog recordSelectorDialog_ = null;
                View rootView_ = null;
                GridView gridView_ = null;
                TextView componentTitle_ = null;
                EditText editText_ = null;

                //Preset settings
                ObjectType preselectedObjectType = EditorViewModel.PresetSelectedObjectTypeForRecords;
                // PresetObjectRecords and PresetSearchTextMemberForRecords are shared by all
                // object types; the stored type tells which type they belong to.
                List<ObjectRec> presetObjectRecords_ = EditorViewModel.PresetObjectRecords;
                string searchTextFromEditText = EditorViewModel.PresetSearchTextMemberForRecords;

                rootView_ = RS_RecordPicker.CreateRecordSelectorView(Activity, true, true, true);
                
                if (rootView_ != null)
                {
                    gridView_ = rootView_.FindViewById<GridView>(Resource.Id.gridView_records_RecordSelector);
                    // Earlier results are shown only if they exist and belong to the requested
                    // type.
                    if (presetObjectRecords_ != null && presetObjectRecords_.Count > 0 && preselectedObjectType == objectType)
                    {
                        //Set Adapter
                        gridView_.Adapter = new ObjectRecGridAdapter(this, presetObjectRecords_);
                    }
                    // One handler for the dialog: it reads the list shown now (a new search replaces it).
                    gridView_.ItemClick += (gridViewSender, gridViewEventArgs) =>
                    {
                        // PresetObjectRecords is read at tap time, and it is the list the adapter
                        // was last given.
                        ObjectRec_GridView_ItemClick(gridViewSender, gridViewEventArgs, recordSelectorDialog_, EditorViewModel.PresetObjectRecords, objectType, editText_);
                    };

                    componentTitle_ = rootView_.FindViewById<TextView>(Resource.Id.textView_gridHeader_RecordSelector);
                    // Vessel and Auto_Text set their own headers here; any type not handled keeps
                    // the header text from the layout.
                    if (objectType == ObjectType.Vessel)
                    {    
                        componentTitle_.Text = GlobalConstants.RecordPickerDescription_Vessel;
                    }
                    else if (objectType == ObjectType.Auto_Text)
                    {
                        componentTitle_.Text = GlobalConstants.RecordPickerDescription_AutoText;
                    }

                    // Address gets its own header.
                    if (objectType == ObjectType.Address)
                    {
                        componentTitle_.Text = GlobalConstants.RecordPickerDescription_Address;
                    }

                    editText_ = rootView_.FindViewById<EditText>(Resource.Id.editText_search_RecordSelector);
                    // The stored search text is restored only for the same type, like the results.
                    if (!string.IsNullOrEmpty(searchTextFromEditText) && preselectedObjectType == objectType)
                    {
                        editText_.Text = searchTextFromEditText;
                    }

                    //Create and Show
                    recordSelectorDialog_ = RS_Dialog.CreateMainDialog(Activity, rootView_);
                    recordSelectorDialog_.Show();

                    // OK passes objectType on, so the search and the stored type match this
                    // dialog.
                    rootView_.FindViewById<Button>(Resource.Id.button_ok_RecordSelector).Click += (okButtonSender, okButtonEventArgs) =>
                    {
                        ObjectRec_OkButton_Click(okButtonSender, okButtonEventArgs, editText_, gridView_, objectType);
                    };

                    rootView_.FindViewById<Button>(Resource.Id.button_cancel_RecordSelector).Click += (cancelButtonSender, cancelButtonEventArgs) =>
                    {
                        RS_KeyBoard.HideKeyboard(Activity, editText_);
                        recordSelectorDialog_.Dismiss();
                    };

                    // Clear removes the field text, the stored text, the stored type and the
                    // stored results, and empties the grid.
                    rootView_.FindViewById<ImageView>(Resource.Id.imageView_clear_RecordSelector).Click += (clearButtonSender, clearButtonEventArgs) =>
                    {
                        ((TextView)editText_).Text = string.Empty;

                        EditorViewModel.PresetSearchTextMemberForRecords = string.Empty;
                        // default(ObjectType) is the enum's zero value. Because the records are
                        // cleared as well, the check made when the dialog opens finds no list even
                        // if the requested type equals that value.
                        EditorViewModel.PresetSelectedObjectTypeForRecords = default(ObjectType);

                        // Without stored records, the next dialog of any type starts empty.
                        EditorViewModel.PresetObjectRecords = null;

                        gridView_.Adapter = null;
                    };

                    RS_KeyBoard.ShowKeyboard(Activity, editText_);
                }
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.GetObjectRecords: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Inserts the last vessel search-bot result into the message body at the cursor. It needs
        /// webservice version 2 or higher and a network connection. Each branch shows its own alert
        /// if something is missing and dismisses the progress dialog on the UI thread.
        /// </summary>
        public void InsertVesselSearch()
        {
            try
            {
                // The cast fails with an exception if the Activity is not a MainActivity; the
                // outer catch reports that.
                var mainActivity_ = (MainActivity)Activity;
                if (mainActivity_ != null)
                {
                    mainActivity_.ProgressDialog.Show();
                    // The webservice check and the fetch run on a pool thread under the progress
                    // dialog.
                    ThreadPool.QueueUserWorkItem(EditorFragment_InsertVesselSearch =>
                    {
                        try
                        {
                            // Older webservice versions cannot answer; the user sees
                            // Error_WrongWCFService.
                            if (BaseSystemData.DeviceData.WebserviceVersion >= 2)
                            {
                                if (WebService.IsConnectedToNetwork())
                                {
                                    // The bot type is converted to BusinessObjectTypes by its
                                    // numeric value.
                                    var fromResult_ = EditorViewModel.GetLastSearchBotResult((BusinessObjectTypes)ClientEnums.BotTypes.SearchBot_Vessels);

                                    Action action = delegate
                                    {
                                        // An empty result inserts nothing and shows a warning.
                                        if (!string.IsNullOrEmpty(fromResult_))
                                        {
                                            var messageEditText = View.FindViewById<EditText>(Resource.Id.editText_message_EditorView);
                                            // The cursor position splits the text. Example: "Hello
                                            // world" with the cursor at 6 becomes "Hello ", a line
                                            // break, the result, a line break, "world", and the
                                            // cursor is set back to 6, before the inserted block.
                                            var selectionStartAsInt = ((TextView)messageEditText).SelectionStart;

                                            var messageText = ((TextView)messageEditText).Text;
                                            // Substring needs the cursor within the text length,
                                            // which a cursor position of the same field satisfies.
                                            var messageFirstPart = messageText.Substring(0, selectionStartAsInt);
                                            var messageSecondPart = messageText.Substring(selectionStartAsInt);

                                            ((TextView)messageEditText).Text = messageFirstPart + System.Environment.NewLine + fromResult_ + System.Environment.NewLine + messageSecondPart;
                                            //Set Curser Position
                                            messageEditText.SetSelection(selectionStartAsInt);
                                        }
                                        else
                                        {
                                            // The warning explains that the bot returned nothing.
                                            RS_Notification.CreateAlertNotification(Activity, ClientEnums.Notification_State.Warning, GlobalConstants.Warning_BotRequestIsEmpty);
                                        }

                                        // The progress dialog is dismissed on both the result path
                                        // and the empty path.
                                        mainActivity_.ProgressDialog.Dismiss();
                                    };
                                    DataUtil.RunActionOnUiThread(Activity, action);
                                }
                                else
                                {
                                    // No network: an exception-level alert is shown instead of a
                                    // warning.
                                    Action action = delegate
                                    {
                                        RS_Notification.CreateAlertNotification(Activity, ClientEnums.Notification_State.Exception, GlobalConstants.Error_ConnectionToTheNetwork);
                                        mainActivity_.ProgressDialog.Dismiss();
                                    };
                                    DataUtil.RunActionOnUiThread(Activity, action);
                                }
                            }
                            else
                            {
                                // Webservice too old: an exception-level alert as well.
                                Action action = delegate
                                {
                                    RS_Notification.CreateAlertNotification(Activity, ClientEnums.Notification_State.Exception, GlobalConstants.Error_WrongWCFService);
                                    mainActivity_.ProgressDialog.Dismiss();
                                };
                                DataUtil.RunActionOnUiThread(Activity, action);
                            }
                        }
                        catch (System.Exception ex)
                        {
                            // The progress dialog is dismissed from the pool thread here, while
                            // the other branches dismiss it on the UI thread.
                            mainActivity_.ProgressDialog.Dismiss();
                            var message = "Error in SELDANOR.MobileApps.UI.Fragments.Bot.BotFragment.GetTransferQueuesFromService (ThreadPool): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
                        }
                    });
                }
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.InsertVesselSearch: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Runs the record search for objectType. It needs at least 3 characters and a network
        /// connection, and the search itself runs on a pool thread. Results and their type are
        /// stored only when something is found, so later dialogs of the same type start with them.
        /// </summary>
        void ObjectRec_OkButton_Click(object sender, EventArgs e, EditText editText, GridView gridView, ObjectType objectType)
        {
            try
            {
                // The search text is read on the UI thread, before the worker starts.
                string changedText_ = ((TextView)editText).Text;
                int textLenght_ = 0;

                // The search starts at 3 characters, as in the other server searches.
                if (DataUtil.ValidateLenghtFromString(changedText_, 3, null, out textLenght_))
                {
                    if (!WebService.IsConnectedToNetwork())
                    {
                        RS_Notification.CreateAlertNotification(Activity, ClientEnums.Notification_State.Warning, DataUtil.GetDescriptionFromEnum(ClientEnums.Notification_Message.No_Connected_To_An_Network));
                        return;
                    }

                    ((MainActivity)Activity).ProgressDialog.Show();

                    ThreadPool.QueueUserWorkItem(Editor_GetAddressIntoText =>
                    {
                        List<ObjectRec> objectRecords_ = null;
                        try
                        {
                            // The search text is stored even if the search fails, but the type is
                            // stored only on success.
                            EditorViewModel.PresetSearchTextMemberForRecords = changedText_;
                            objectRecords_ = EditorViewModel.GetObjects(objectType, changedText_);
                        }
                        catch (System.Exception ex)
                        {
                            var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.ObjectRec_OkButton_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
                        }
                        finally
                        {
                            if (Activity != null)
                            {
                                Activity.RunOnUiThread(() =>
                                {
                                    try
                                    {
                                        ((MainActivity)Activity).ProgressDialog.Dismiss();

                                        // A search with no results leaves the stored records and
                                        // type unchanged.
                                        if (objectRecords_ != null && objectRecords_.Count > 0)
                                        {
                                            // Records and type are stored together, so the check
                                            // made when the dialog opens can match them.
                                            EditorViewModel.PresetObjectRecords = objectRecords_;
                                            EditorViewModel.PresetSelectedObjectTypeForRecords = objectType;

                                            gridView.Adapter = new ObjectRecGridAdapter(this, objectRecords_);

                                            RS_KeyBoard.HideKeyboard(Activity, editText);
                                        }
                                        else
                                        {
                                            // The grid is emptied while the stored records are
                                            // kept.
                                            gridView.Adapter = null;
                                        }
                                    }
                                    catch (System.Exception ex)
                                    {
                                        var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.ObjectRec_OkButton_Click (RunOnUiThread): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                                        BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
                                    }
                                });
                            }
                        }
                    });
                }
                else
                {
                    // Too-short text: warning plus a red flash of the field.
                    RS_Notification.CreateAlertNotification(Activity, ClientEnums.Notification_State.Warning, DataUtil.GetDescriptionFromEnum(ClientEnums.Notification_Message.Text_To_Short));
                    VisualUtil.SetEditViewBackroundFlashAnimation(Activity, editText, Color.Red, Color.Transparent);
                }
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.ObjectRec_OkButton_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Fetches the detail text of the tapped record on a pool thread and inserts it into the
        /// message body at the cursor, with a line break before and after. The dialog closes only
        /// when text came back; an empty result shows a warning naming the type, and the dialog
        /// stays open.
        /// </summary>
        void ObjectRec_GridView_ItemClick(object sender, AdapterView.ItemClickEventArgs e, Dialog dialog, List<ObjectRec> objectRecords, ObjectType objectType, EditText editText)
        {
            try
            {
                ((MainActivity)Activity).ProgressDialog.Show();

                ThreadPool.QueueUserWorkItem(Editor_GetAddressIntoText2 =>
                {
                    string objectDetails_ = string.Empty;
                    try
                    {
                        // objectRecords is the stored list read at tap time, so the position
                        // matches the adapter on screen.
                        var objectRec_ = objectRecords[e.Position];
                        if (objectRec_ != null)
                        {
                            // Details are looked up by type and record ID; an empty string means
                            // nothing was found.
                            objectDetails_ = EditorViewModel.GetObjectDetails(objectType, objectRec_.Id);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.GridView_ItemClick (ThreadPool): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                        BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
                    }
                    finally
                    {
                        if (Activity != null)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                try
                                {
                                    ((MainActivity)Activity).ProgressDialog.Dismiss();

                                    // Insertion works as in InsertVesselSearch: split at the
                                    // cursor, add the text between two line breaks, and put the
                                    // cursor back where it was.
                                    if (!string.IsNullOrEmpty(objectDetails_))
                                    {
                                        var messageEditText = View.FindViewById<EditText>(Resource.Id.editText_message_EditorView);
                                        // SelectionStart is read on the UI thread, after the
                                        // fetch, so the cursor position at insertion time is used.
                                        var selectionStartAsInt = ((TextView)messageEditText).SelectionStart;

                                        var messageText = ((TextView)messageEditText).Text;
                                        // Text before the cursor; the remaining text follows the
                                        // inserted block.
                                        var messageFirstPart = messageText.Substring(0, selectionStartAsInt);
                                        var messageSecondPart = messageText.Substring(selectionStartAsInt);

                                        ((TextView)messageEditText).Text = messageFirstPart + System.Environment.NewLine + objectDetails_ + System.Environment.NewLine + messageSecondPart;
                                        //Set Curser Position
                                        messageEditText.SetSelection(selectionStartAsInt);

                                        // The keyboard is hidden and the picker closed only after
                                        // a successful insert.
                                        RS_KeyBoard.HideKeyboard(Activity, editText);
                                        dialog.Dismiss();
                                    }
                                    else
                                    {
                                        // The type name is put into the warning text.
                                        var objectTypeAsString = objectType.ToString();
                                        RS_Notification.CreateAlertNotification(Activity, ClientEnums.Notification_State.Warning, "Selected " + objectTypeAsString + " is epmty or a program exception has occurred!");
                                    }
                                }
                                catch (System.Exception ex)
                                {
                                    var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.GridView_ItemClick (RunOnUiThread): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
                                }
                            });
                        }
                    }
                });
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.GridView_ItemClick: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Rebuilds the recipient area from message.NewRcpt. All rows are removed, including the
        /// "delete all" button, and then one row is added per recipient. The row text is the
        /// Address, or the Name if the Address is empty, or nothing. If the list is empty, the area
        /// stays empty with no "delete all" button. message must not be null.
        /// </summary>
        void GetRcptsAndAddToComponent(NewMessage message)
        {
            try
            {
                // The recipient area is found by its fixed ID; if it is missing, no rows are
                // removed, but adding rows later would fail and be reported.
                LinearLayout linearLayout_ComponentRcpt_EditorView = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_rootView_EditorView);
                if (linearLayout_ComponentRcpt_EditorView != null) 
                {
                    linearLayout_ComponentRcpt_EditorView.RemoveAllViews(); 
                }

                // Recipients are drawn in list order.
                if (message.NewRcpt != null && message.NewRcpt.Count > 0)
                {
                   foreach (var newMessageRcpt in message.NewRcpt)
                   {
                        int rcptMode = newMessageRcpt.RcptMode;
                        // A recipient stored with the MsgRecipient.Sender value is shown with the
                        // label of the next value, because the label comes from Comm_SendModes.
                        if (rcptMode == (int)ClientEnums.MsgRecipient.Sender)
                        {
                            rcptMode++;
                        }
                        // Internal persons are added with an empty Address, so for them the Name
                        // is shown.
                        string address_ = string.Empty;
                        if (!string.IsNullOrEmpty(newMessageRcpt.Address))
                        {
                            address_ = newMessageRcpt.Address;
                        }
                        else if(!string.IsNullOrEmpty(newMessageRcpt.Name))
                        {
                            address_ = newMessageRcpt.Name;
                        }

                        // Each row keeps the recipient's ID in its Tag, so the delete icon can
                        // find the recipient.
                        Add_Rcpt_Component_ToView(rcptMode, address_, newMessageRcpt.ID.ToString()); 
                   }
                }
            }
            catch (System.Exception ex)
            {
                var errorMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.GetRcptsAndAddToComponent: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
        }        

        /// <summary>
        /// Filters the address cache on the UI thread for the search field's text. An address
        /// matches when any property named in AdressesViewModel.PropertiesToSearch contains the
        /// text, ignoring case, and it is added once at its first matching property. Matches
        /// replace both the grid adapter and FilteredAddressesForDialog. With no match the grid
        /// stays empty and the previous list stays in the field.
        /// </summary>
        void SearchAddress(EditText editText, GridView gridView)
        {
            // The lock is taken outside the try block, so the finally block only releases a lock
            // that was really taken.
            Monitor.Enter(EditorLockObject);

            try
            {
                // Whitespace-only text or an empty cache changes nothing, so the grid keeps what
                // it showed.
                if (!string.IsNullOrWhiteSpace(((TextView)editText).Text) && EditorViewModel.AdressessWithCommServiceEmail != null && EditorViewModel.AdressessWithCommServiceEmail.Count > 0)
                {
                    List<Address> filteredList_ = new System.Collections.Generic.List<Address>();
                    // The property names are read once per search.
                    List<string> filterProperties_ = AdressesViewModel.PropertiesToSearch; 
                    // The search text is lowercased once; each property value is lowercased inside
                    // the loop.
                    string searchTextAsLower = ((TextView)editText).Text.ToLower();

                    // The adapter is removed before filtering, so a search with no match leaves an
                    // empty grid.
                    gridView.Adapter = null;

                    // The cache is searched in its stored order, and matches keep that order.
                    foreach (Address address in EditorViewModel.AdressessWithCommServiceEmail)
                    {
                        // Property names are tried in list order until one matches.
                        foreach (var filterProperty in filterProperties_)
                        {
                            // Each name in PropertiesToSearch must be a readable property of
                            // Address, because the value is fetched by reflection and converted
                            // to text; a null value counts as empty text.
                            string addressPropertyAsLower = Convert.ToString(address.GetType().GetProperty(filterProperty).GetValue(address, null)).ToLower();

                            //Clean logic to set a beginning space in the name for filter
                            if (addressPropertyAsLower.Contains(searchTextAsLower) || addressPropertyAsLower.Contains(" " + searchTextAsLower))
                            {
                                filteredList_.Add(address);
                                break;
                            }
                        }
                    }

                    // Only a non-empty result replaces the list and the adapter, and they are
                    // replaced together.
                    if (filteredList_ != null && filteredList_.Count > 0)
                    {
                        FilteredAddressesForDialog = filteredList_;
                        gridView.Adapter = new AddressGridAdapter(this, filteredList_, null);
                    }
                }
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.SearchAddress: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            finally
            {
                // The lock is released in the finally block, so an exception while filtering does
                // not leave it held.
                Monitor.Exit(EditorLockObject);
            }
        }

        /// <summary>
        /// Shows MainActivity's task bar and clears its content by passing null for every argument.
        /// </summary>
        void SetInformationArea()
        {
            try
            {
                Activity activity = Activity;
                if(activity != null)
                {
                    // A direct cast throws InvalidCastException if the Activity is of another
                    // type, and the catch reports it.
                    MainActivity mainActivity = (MainActivity)activity;
                    if (mainActivity != null)
                    {
                        mainActivity.SetVisibilityOnTaskBar(true);

                        // All five arguments are null, so the task bar gets no actions while the
                        // editor is open.
                        mainActivity.UpdateTaskBarAndSetAction(null, null, null, null, null);
                    }
                }
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.SetInformationArea: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }
        #endregion

        #region Load and Safe Data

        /// <summary>
        /// Loads the current message into the screen, creating a new base message if none exists.
        /// It picks the sender group and may open the sender dialog, removes the sender from the
        /// recipients of a new message, and then fills text, subject, switch, recipient rows,
        /// attachment rows, the Paste button and the Send button. Last it records the message ID in
        /// LastMessageId, which the ConfirmSender check on the next load compares against.
        /// </summary>
        void LoadMessageData()
        {
            try
            {
                // A null message is created here, so every later path can rely on NewMessage,
                // unless creation itself fails.
                if (EditorViewModel.NewMessage == null)
                {
                    EditorViewModel.CreateNewBaseMessage();
                }

                // If CreateNewBaseMessage also leaves it null, nothing is drawn.
                if (EditorViewModel.NewMessage != null)
                {
                    DeviceConfig deviceConfig_ = BaseSystemData.DeviceData;
                    NewMessage newMessage_ = EditorViewModel.NewMessage;                    
                    
                    // Tracks whether a sender is settled; false at the end opens the sender
                    // dialog.
                    bool sendGroupIsSet_ = false;
                    Guid sendGroupId_ = Guid.Empty;

                    // Read without a null check on UserConfig; if it is null, the catch reports
                    // the error and the screen stays unfilled.
                    List<SendGroup> allSendGroups_ = UserConfigViewModel.UserConfig.SendGroups;
                    SystemMembersOnDB systemMembersOnDB_ = BaseSystemData.MemberDataOnDB;
                  
                    // First choice: the group last saved as selected on this device's member data.
                    if (systemMembersOnDB_ != null && systemMembersOnDB_.LastSelectedSendGroupID != Guid.Empty)
                    {
                        sendGroupId_ = systemMembersOnDB_.LastSelectedSendGroupID;
                        sendGroupIsSet_ = true;                        
                    }
                    else
                    {
                        // Otherwise the first of the user's send groups; with no groups, no sender
                        // is set.
                        SendGroup sendGroup_ = allSendGroups_.FirstOrDefault();
                        if (sendGroup_ != null)
                        {
                            sendGroupId_ = sendGroup_.ID;
                            sendGroupIsSet_ = true;
                        }
                    }

                    // The override and the confirmation rule apply only to the first load of a new
                    // message; IsNewMessage is cleared further down.
                    if (EditorViewModel.IsNewMessage && deviceConfig_ != null)
                    {
                        // A reply or edit that takes its sender from a recipient, or a draft, may
                        // carry its own send group.
                        if (EditorViewModel.IsReplyOrEditWithSenderFromRCPT || EditorViewModel.IsDraftMessage)
                        {
                            // PresetSender decides whether the message's own group wins over the
                            // last-used one.
                            if (deviceConfig_.PresetSender)
                            {
                                if (newMessage_.SendGroup != Guid.Empty)
                                {
                                    sendGroupId_ = newMessage_.SendGroup;
                                    sendGroupIsSet_ = true;
                                }
                            }
                        }

                        // With ConfirmSender on, a message other than the one loaded last opens
                        // the sender dialog even though a group was found. Example: opening a new
                        // reply applies the group but still asks; a second resume of the same
                        // message does not ask again.
                        if (deviceConfig_.ConfirmSender && newMessage_.ID != EditorViewModel.LastMessageId)
                        {
                            sendGroupIsSet_ = false;
                        }
                    }
                    //Set sender
                    if (allSendGroups_ != null && allSendGroups_.Count > 0)
                    {
                        // The chosen ID must belong to one of the user's current groups; a group
                        // that has gone away falls through to the dialog.
                        SendGroup selectedSendGroup = allSendGroups_.Find(i => i.ID == sendGroupId_);
                        if (selectedSendGroup != null)
                        {
                            //Sender
                            View.FindViewById<TextView>(Resource.Id.textView_DescriptionText_ComponentDialogDescriptionSelector).Text = selectedSendGroup.Address;
                            newMessage_.Address = selectedSendGroup.Address;
                            newMessage_.SendGroup = selectedSendGroup.ID;
                            //Save as last selected groupID
                            BaseSystemData.MemberDataOnDB.LastSelectedSendGroupID = selectedSendGroup.ID;
                        }
                        else
                        {
                            // The ID is unknown, so the user must pick a sender.
                            sendGroupIsSet_ = false;
                        }
                    }

                    // The dialog opens over the editor; SetSelectedSendGroup applies the pick when
                    // the user taps a group.
                    if (!sendGroupIsSet_)
                    {
                        //Show Sender Dialog
                        CreateDialogForSenderComponent();
                    }

                    //Remove Sender From Rcpt
                    if (EditorViewModel.IsNewMessage && newMessage_.NewRcpt != null && newMessage_.NewRcpt.Count > 0)
                    {
                        // Only for a new message, recipients that match the sender are dropped:
                        // RcptID or RootID equal to the send group ID, or an Address equal to the
                        // sender address ignoring case. A null Address on either side makes
                        // ToLower throw, and the catch reports it.
                        if (newMessage_.NewRcpt.Exists(i => i.RcptID == newMessage_.SendGroup || i.RootID == newMessage_.SendGroup || i.Address.ToLower() == newMessage_.Address.ToLower()))
                        {
                            //Remove Sender from Rcpt's
                            List<NewMessageRcpt> rcptsWithoutAddress_ = new List<NewMessageRcpt>();
                            // A new list is built without the matching entries instead of removing
                            // them from the list during the loop.
                            foreach (var rcpt_ in newMessage_.NewRcpt)
                            {
                                if (rcpt_.RcptID == newMessage_.SendGroup || rcpt_.RootID == newMessage_.SendGroup || rcpt_.Address.ToLower() == newMessage_.Address.ToLower())
                                { 
                                    continue;
                                }

                                rcptsWithoutAddress_.Add(rcpt_);
                            }

                            // The filtered list is assigned through the view model and through the
                            // local reference as well.
                            EditorViewModel.NewMessage.NewRcpt = rcptsWithoutAddress_;
                            newMessage_.NewRcpt = rcptsWithoutAddress_;
                        }
                    }

                    // Both flags are cleared, so later resumes keep the user's sender and do not
                    // filter the recipients again.
                    EditorViewModel.IsReplyOrEditWithSenderFromRCPT = false;
                    EditorViewModel.IsNewMessage = false;

                    // Text and subject come from the model on every resume; OnStop wrote them back
                    // there, so what the user typed survives.
                    View.FindViewById<TextView>(Resource.Id.editText_message_EditorView).Text = newMessage_.Text;

                    ((TextView)(View.FindViewById<EditText>(Resource.Id.editText_subject_EditorView))).Text = newMessage_.Subject;

                    // The switch is found by its XML ID inside the row built by
                    // Add_IndividualRcpt_Component_ToView.
                    Switch individualMessageSwitch = View.FindViewById<Switch>(Resource.Id.switch_Toggle_ComponentDialogSwitch);
                    SwitchDialogForIndividualRcptComponent(individualMessageSwitch);

                    //Fill Rcpt Component
                    GetRcptsAndAddToComponent(newMessage_);

                    //Get and Set Attachments
                    List<MessageAttachName> originalAttachments = AttachmentsViewModel.OriginalMessageAttachments;
                    List<NewMessageAttach> newAttachments = AttachmentsViewModel.NewMessageAttachments;

                    // The attachment area is shown only if there are original or new attachments;
                    // otherwise it is set to Gone.
                    if ((originalAttachments != null && originalAttachments.Count > 0) || (newAttachments != null && newAttachments.Count > 0))
                    {
                        View.FindViewById<LinearLayout>(Resource.Id.linearLayout_attachments_EditorView).Visibility = ViewStates.Visible;
                        LinearLayout linearLayout_ComponentAttachment = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_attachments_EditorView);
                        // Existing rows are cleared so repeated resumes do not duplicate them.
                        linearLayout_ComponentAttachment.RemoveAllViews();

                        // Original-message attachments are drawn first, then the new ones.
                        if (originalAttachments != null && originalAttachments.Count > 0)
                        {
                            foreach (MessageAttachName originalAttachment in originalAttachments)
                            {
                                Add_Attachment_Component_ToView(Resource.Drawable.icon__xaf, originalAttachment, null);
                            }
                        }

                        // New attachments follow the original ones.
                        if (newAttachments != null && newAttachments.Count > 0)
                        {
                            foreach (NewMessageAttach newAttachment in newAttachments)
                            {
                                Add_Attachment_Component_ToView(Resource.Drawable.icon__xaf, null, newAttachment);
                            }
                        }
                    }
                    else
                    {
                        View.FindViewById<LinearLayout>(Resource.Id.linearLayout_attachments_EditorView).Visibility = ViewStates.Gone;
                    }

                    // Get and Set - Clipboard Text
                    List<MessageAttachName> copiedMessageAttachments = AttachmentsViewModel.CopiedMessageAttachments;
                    // The Paste button is shown only while the clipboard holds attachments.
                    if (copiedMessageAttachments != null && copiedMessageAttachments.Count > 0)
                    {
                        View.FindViewById<Button>(Resource.Id.button_SelectClipboard_EditorView).Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        View.FindViewById<Button>(Resource.Id.button_SelectClipboard_EditorView).Visibility = ViewStates.Invisible;
                    }
                    // The Send button is updated after sender and recipients are final.
                    EnableActionButtons();

                    // Written last, so the ConfirmSender check during this load compared against
                    // the previous message.
                    EditorViewModel.LastMessageId = newMessage_.ID;

                    SetInformationArea();
                }
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.LoadMessageState: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Copies text and subject from the view into NewMessage. PreventOverrideMessage becomes
        /// true when the text, the subject or the recipient list has content, and false when all
        /// three are empty. Example: a message with no text and no subject but one recipient sets
        /// it to true.
        /// </summary>
        void GetDataFromView()
        {
            try
            {
                // Without a message nothing is copied and the flag keeps its value.
                if (EditorViewModel.NewMessage != null)
                {
                    //Fill Text and Subject in NewMessage object
                    EditorViewModel.NewMessage.Text = View.FindViewById<EditText>(Resource.Id.editText_message_EditorView).Text;
                    EditorViewModel.NewMessage.Subject = View.FindViewById<EditText>(Resource.Id.editText_subject_EditorView).Text;
                    //For fast back to Editor and Reopen and correct is empty
                    if (!string.IsNullOrEmpty(EditorViewModel.NewMessage.Text) || !string.IsNullOrEmpty(EditorViewModel.NewMessage.Subject) ||
                    (EditorViewModel.NewMessage.NewRcpt != null && EditorViewModel.NewMessage.NewRcpt.Count > 0))
                    {
                        // Any content counts; whitespace-only text also sets the flag, since
                        // IsNullOrEmpty does not trim.
                        EditorViewModel.PreventOverrideMessage = true;
                    }
                    else
                    {
                        // Entirely empty: the flag is cleared.
                        EditorViewModel.PreventOverrideMessage = false;
                    }
                }
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.GetDataFromView: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }
        #endregion

        #region Event and Other Methods        

        /// <summary>
        /// Hides the soft keyboard for the given view, with its own catch so a failure there does
        /// not stop the caller's work.
        /// </summary>
        void DisableKeyboard(Android.Views.View boundView)
        {
            try
            {
                // RS_KeyBoard gets the Activity and the view that holds focus.
                RS_KeyBoard.HideKeyboard(Activity, boundView);
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.DisableKeyboard: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Pastes clipboard attachments into the message; an empty clipboard does nothing.
        /// </summary>
        void Button_Paste_EditorView_Click(object sender, EventArgs e)
        {
            try
            {                
                // The clipboard list is read from the view model at tap time.
                var copiedMessageAttachmentsToClipboard = AttachmentsViewModel.CopiedMessageAttachments;
                if (copiedMessageAttachmentsToClipboard != null && copiedMessageAttachmentsToClipboard.Count > 0)
                {
                    AddAttachmentAndUpdateList(copiedMessageAttachmentsToClipboard);
                }
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.Button_Paste_EditorView_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Sends after a confirmation. If the text or the subject is empty, a second warning must
        /// be confirmed too. The text is checked first, so when both are empty only the empty-text
        /// warning appears.
        /// </summary>
        void Button_Send_EditorView_Click(object sender, EventArgs e)
        {
            try
            {
                // The whole send decision runs inside the confirmation callback; declining does
                // nothing.
                RS_YesNoCancel.CreateOKCancelDialogAndDoAction(Activity, GlobalConstants.ButtonText_Yes, GlobalConstants.ButtonText_No, ClientEnums.Notification_State.Warning, string.Empty, GlobalConstants.SecurityQuestion_SendMessage, () =>
                {
                    // The fields are read from the view at confirmation time, not from the model.
                    if (string.IsNullOrEmpty(View.FindViewById<EditText>(Resource.Id.editText_message_EditorView).Text) || string.IsNullOrEmpty(View.FindViewById<EditText>(Resource.Id.editText_subject_EditorView).Text))
                    {
                        string warningText = string.Empty;
                        // The order of the checks decides which warning is shown when both fields
                        // are empty.
                        if (string.IsNullOrEmpty(View.FindViewById<EditText>(Resource.Id.editText_message_EditorView).Text))
                        {
                            warningText = GlobalConstants.SecurityQuestion_TextIsEmpty;
                        }
                        else if (string.IsNullOrEmpty(View.FindViewById<EditText>(Resource.Id.editText_subject_EditorView).Text))
                        {
                            warningText = GlobalConstants.SecurityQuestion_SubjectIsEmpty;
                        }

                        // Confirming the second warning sends the message without text or subject.
                        RS_YesNoCancel.CreateOKCancelDialogAndDoAction(Activity, ClientEnums.Notification_State.Warning, warningText, () =>
                        {
                            MenuAction(ClientEnums.MenuActions_Editor.Send);
                        });
                    }
                    else
                    {
                        MenuAction(ClientEnums.MenuActions_Editor.Send);
                    }
                });
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.Button_Send_EditorView_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Saves a draft after confirmation, then resets the message, the temporary attachments and
        /// the clipboard attachments, and loads a new empty message into the view.
        /// </summary>
        void Button_Save_EditorView_Click(object sender, EventArgs e)
        {
            try
            {
                // Declining the confirmation leaves the editor unchanged.
                RS_YesNoCancel.CreateOKCancelDialogAndDoAction(Activity, GlobalConstants.ButtonText_Yes, GlobalConstants.ButtonText_No, ClientEnums.Notification_State.Warning, string.Empty, GlobalConstants.SecurityQuestion_SaveMessage, () =>
                {
                    // Saves the message with the text currently in the view, because MenuAction
                    // reads the view first.
                    MenuAction(ClientEnums.MenuActions_Editor.Save);
                    EditorViewModel.PreventOverrideMessage = false;
                    // With NewMessage cleared, LoadMessageData creates a new base message.
                    EditorViewModel.NewMessage = null;
                    AttachmentsViewModel.ResetAllTempAttachments();
                    AttachmentsViewModel.ResetCopiedAttachments();

                    // The editor is redrawn for the new message without leaving the fragment.
                    LoadMessageData();
                });
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.Button_Save_EditorView_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        void SelectSenderForComponentDialog_Click(object sender, EventArgs e)
        {
            try
            {
                CreateDialogForSenderComponent();
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.SelectSenderForComponentDialog_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Opens the address picker for a To recipient; the mode value goes with every dialog in
        /// the chain.
        /// </summary>
        void SelectRcptForComponentDialog_Click(object sender, EventArgs e)
        {
            try
            {
                // The enum value is passed as an int because the row builder and CreateNewBaseRcpt
                // take an int.
                int rcptMode = (int)Comm_SendModes.To;

                ValidateAddressWithCommNumberAndServiceEmail(rcptMode);
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.SelectRcptForComponentDialog_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Same chain as To, with Cc as the mode.
        /// </summary>
        void SelectCCRcptForComponentDialog_Click(object sender, EventArgs e)
        {
            try
            {
                int rcptMode = (int)Comm_SendModes.Cc;

                ValidateAddressWithCommNumberAndServiceEmail(rcptMode);
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.SelectCCRcptForComponentDialog_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Same chain as To, with Bcc as the mode.
        /// </summary>
        void SelectBCCRcptForComponentDialog_Click(object sender, EventArgs e)
        {
            try
            {
                int rcptMode = (int)Comm_SendModes.Bcc;

                ValidateAddressWithCommNumberAndServiceEmail(rcptMode);
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.SelectBCCRcptForComponentDialog_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Deletes the recipient of the row whose delete icon was tapped. The ID is read from the
        /// Tag of the row's address text view, found by its generated ID. The model entry is
        /// removed first and the row only if that succeeds. When the message has no recipients
        /// left, the whole area is cleared, including the "delete all" button, and the Send button
        /// is updated.
        /// </summary>
        void ImageView_RcptDelete_ComponentDialogEditorRcptPicker_Click(object sender, EventArgs e, int textViewComponentId)
        {
            try
            {
                // The sender is the tapped icon; its parent is the row's RelativeLayout.
                ImageView delete_ = (ImageView)sender;
                
                RelativeLayout linearLayout_ComponentRcpt_EditorView = null;
                // The parent is cast to RelativeLayout because recipient rows are built from a
                // RelativeLayout host.
                var relativeParent_ = delete_.Parent;
                if (relativeParent_ != null)
                {
                    linearLayout_ComponentRcpt_EditorView = (RelativeLayout)relativeParent_;
                }

                // The ID passed in is a generated ID, so this lookup finds this row's text view
                // and not one in another row.
                var selectedRcptId_ = View.FindViewById<TextView>(textViewComponentId).Tag;

                Guid messageRcptId = Guid.Empty;
                // A missing or unparsable Tag makes this false, and nothing is deleted.
                if(DataUtil.GetGuidFromJavaLangObject(selectedRcptId_, out messageRcptId))
                {
                    // The row is removed only if the model deletion reports success.
                    if (EditorViewModel.DeleteRcptFromMessage(EditorViewModel.SelectRcptFromMessageById(messageRcptId)))
                    {
                        View.FindViewById<LinearLayout>(Resource.Id.linearLayout_rootView_EditorView).RemoveView(linearLayout_ComponentRcpt_EditorView);
                    }

                    // After the last recipient is gone, the lone "delete all" button is removed
                    // too.
                    if(EditorViewModel.GetRcptCountInMessage() == 0)
                    {
                        View.FindViewById<LinearLayout>(Resource.Id.linearLayout_rootView_EditorView).RemoveAllViews();
                        EnableActionButtons();
                    }
                }
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.imageView_RcptDelete_ComponentDialogEditorRcptPicker_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Asks before removing all recipients. On Yes, the rows and the "delete all" button are
        /// removed only if the model deletion succeeds, and the dialog closes either way.
        /// </summary>
        void Button_Action_ComponentDialogButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The view is built with the same parameters as in CreateYesNoDialog, but here the
                // dialog is wired directly.
                View warningDeleteAllRcpt = RS_YesNoCancel.CreateYesNoCancelView(Activity, false, ClientEnums.Notification_State.Warning, GlobalConstants.SecurityQuestion_DeleteAllRcpt);
                Dialog yesNoDialog_ = RS_Dialog.CreateMainDialog(Activity, warningDeleteAllRcpt);
                yesNoDialog_.Show();

                Button button_no_ComponentDialogYesNoCancel_ = warningDeleteAllRcpt.FindViewById<Button>(Resource.Id.button_no_ComponentDialogYesNoCancel);
                button_no_ComponentDialogYesNoCancel_.Click += (buttonNoSender, buttonNoEventArgs) =>
                {
                    yesNoDialog_.Dismiss(); 

                };

                Button button_yes_ComponentDialogYesNoCancel_ = warningDeleteAllRcpt.FindViewById<Button>(Resource.Id.button_yes_ComponentDialogYesNoCancel);
                // The Yes handler does the deletion and then closes the dialog itself.
                button_yes_ComponentDialogYesNoCancel_.Click += (buttonYesSender, buttonYesEventArgs) =>
                {
                    // A false result leaves the rows on screen, matching the model.
                    if (EditorViewModel.DeleteAllRcptFromMessage())
                    {
                        View.FindViewById<LinearLayout>(Resource.Id.linearLayout_rootView_EditorView).RemoveAllViews();
                        EnableActionButtons();
                    }

                    // The dialog closes whether or not anything was deleted.
                    yesNoDialog_.Dismiss();
                };
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.Button_Action_ComponentDialogButton_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Stores the new switch state in the view model and recolours the switch.
        /// </summary>
        void Switch_Toggle_ComponentDialogSwitch_CheckedChange(object sender, EventArgs e)
        {
            try
            {
                Switch switchComponent = (Switch)sender;

                if (switchComponent != null)
                {
                    // The view model is updated before recolouring, because
                    // SwitchDialogForIndividualRcptComponent reads the flag from there.
                    EditorViewModel.IndividualRcpt = switchComponent.Checked;
                    SwitchDialogForIndividualRcptComponent(switchComponent);
                }
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.Switch_Toggle_ComponentDialogSwitch_CheckedChange: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }
        
        /// <summary>
        /// Second dialog of the address chain: lists the Email comms of the chosen address. If the
        /// address has no comms loaded, they are fetched by its ID and stored with
        /// InsertOrReplaceAddress. Tapping a comm marks it, attaches the address to it, and passes
        /// both dialogs to SetSelectedAddressComm, which closes them and adds the recipient.
        /// </summary>
        public void SelectAddressComm(Address selectedAddress, Dialog parentAlertDialog, int rcptMode)
        {
            try
            {
                Dialog recordSelectorDialog_ = null;
                View rootView_ = null;
                GridView gridView_ = null;

                // A null address shows no dialog.
                if (selectedAddress != null)
                {
                    // Built without a search field, like the sender picker.
                    rootView_ = RS_RecordPicker.CreateRecordSelectorView(Activity, false, true, false);
                    gridView_ = rootView_.FindViewById<GridView>(Resource.Id.gridView_records_RecordSelector);
                    Button cancelButton_ = rootView_.FindViewById<Button>(Resource.Id.button_cancel_RecordSelector);
                    rootView_.FindViewById<TextView>(Resource.Id.textView_gridHeader_RecordSelector).Text = GlobalConstants.RecordPickerDescription_SelectCommNumber;

                    //Create and Show
                    recordSelectorDialog_ = RS_Dialog.CreateMainDialog(Activity, rootView_);
                    recordSelectorDialog_.Show();

                    cancelButton_.Click += (cancelButtonSender, cancelButtonEventArgs) =>
                    {
                        recordSelectorDialog_.Dismiss();
                    };

                    if (rootView_ != null && gridView_ != null)
                    {
                        // Comms are loaded on demand, so addresses stored without their comm list
                        // still work.
                        if (selectedAddress.Comms == null || selectedAddress.Comms.Count == 0)
                        {
                            // The lookup runs on the UI thread, while the address dialog is still
                            // open.
                            selectedAddress.Comms = AdressesViewModel.GetCommNumberListFromAddressById(selectedAddress.ID);
                            if (selectedAddress.Comms != null && selectedAddress.Comms.Count > 0)
                            {
                                // The address is stored with its comms only when some were found.
                                AdressesViewModel.InsertOrReplaceAddress(selectedAddress, false);
                            }
                        }

                        // Only Email comms are offered, so a comm of another service never becomes
                        // a mail recipient.
                        List<AddressComm> addressCommEmailList_ = new List<AddressComm>();
                        if (selectedAddress.Comms != null && selectedAddress.Comms.Count > 0)
                        {
                            foreach (AddressComm addressComm_ in selectedAddress.Comms)
                            {
                                if (addressComm_.Service == (int)Comm_Services.Email)
                                {
                                    addressCommEmailList_.Add(addressComm_);
                                }
                            }
                        }

                        // The list may be empty, and then the dialog shows no entries.
                        gridView_.Adapter = new CommNummberListViewAdapter(this, addressCommEmailList_);
                        gridView_.ItemClick += (gridView_ItemClick, gridView_EventArgs) =>
                        {
                            // The position indexes the Email-only list the adapter was built from.
                            AddressComm selectedAdressComm_ = addressCommEmailList_[gridView_EventArgs.Position];
                            // The comm is given its owning address before it is handed on.
                            selectedAdressComm_.Address = selectedAddress;

                            // The scroll position is saved because the new adapter resets it.
                            int lastVisiblePosition_ = gridView_.FirstVisiblePosition;
                            gridView_.Adapter = new CommNummberListViewAdapter(this, addressCommEmailList_, selectedAdressComm_);

                            gridView_.SetSelection(lastVisiblePosition_);
                            // The address dialog, passed in as parentAlertDialog, reaches
                            // SetSelectedAddressComm as its rootAlertDialog argument.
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
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.OK_Button_SelectAddressComm: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Closes both pickers and adds the chosen comm as a recipient in rcptMode, unless a
        /// recipient already has that exact Address. The comparison here is case-sensitive, unlike
        /// manual entry. A duplicate is skipped without a message.
        /// </summary>
        public void SetSelectedAddressComm(AddressComm selectedAddressComm, Dialog rootAlertDialog, Dialog parentAlertDialog, int rcptMode)
        {
            try
            {
                // Both dialogs are closed together when the comm dialog is given.
                if (parentAlertDialog != null)
                {
                    rootAlertDialog.Dismiss();
                    parentAlertDialog.Dismiss();
                }

                // A null comm adds nothing.
                if (selectedAddressComm != null)
                {
                    //Check if Rcpt is an Duplication
                    bool checkAdd_ = true;
                    NewMessage newMessage_ = EditorViewModel.NewMessage;
                    // The duplicate check compares the existing Address with the comm's Number.
                    if (newMessage_ != null && newMessage_.NewRcpt != null && newMessage_.NewRcpt.Count > 0 && newMessage_.NewRcpt.Find(i => i.Address == selectedAddressComm.Number) != null)
                    {
                        checkAdd_ = false;
                    }

                    if (checkAdd_)
                    {
                        // CreateNewBaseRcpt builds the recipient from the comm and the mode.
                        NewMessageRcpt rcpt = EditorViewModel.CreateNewBaseRcpt(selectedAddressComm, rcptMode);
                        if (EditorViewModel.InsertRcptToMessage(rcpt, false))
                        {
                            // The row shows the recipient's Address and keeps its ID for deletion.
                            Add_Rcpt_Component_ToView(rcptMode, rcpt.Address, rcpt.ID.ToString());
                            EnableActionButtons();
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.OK_Button_SelectedAddressComm: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Closes the internal-person picker and adds the person as a To recipient with service
        /// Comm_Services.Personen. A person is added only once; the duplicate check compares RcptID
        /// with the person's ID.
        /// </summary>
        public void SetSelectedInternalUser(SystemConfig selectedSystemConfig, Dialog rootAlertDialog, EditText editText)
        {
            try
            {                
                if (editText != null)
                {
                    DisableKeyboard(editText);
                }

                if (rootAlertDialog != null)
                {
                    rootAlertDialog.Dismiss();
                }                

                if (selectedSystemConfig != null)
                {
                    //Check if Rcpt is an Duplication
                    bool checkAdd_ = true;
                    NewMessage newMessage_ = EditorViewModel.NewMessage;
                    // Persons are matched by ID, not by name.
                    if (newMessage_ != null && newMessage_.NewRcpt != null && newMessage_.NewRcpt.Count > 0 && newMessage_.NewRcpt.Find(i => i.RcptID == selectedSystemConfig.ID) != null)
                    {
                        checkAdd_ = false;
                    }

                    if (checkAdd_)
                    {
                        // The recipient gets the person's ID as RcptID, empty address fields and
                        // the person's Name.
                        NewMessageRcpt rcpt = EditorViewModel.CreateNewBaseRcpt(selectedSystemConfig.ID, Guid.Empty, string.Empty, string.Empty, selectedSystemConfig.Name, (int)Comm_Services.Personen, (int)Comm_SendModes.To);
                        if (EditorViewModel.InsertRcptToMessage(rcpt, false))
                        {
                            // The row shows the Name, because internal recipients have no address.
                            Add_Rcpt_Component_ToView((int)Comm_SendModes.To, rcpt.Name, rcpt.ID.ToString());
                            EnableActionButtons();
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.OK_Button_SelectedAddressComm: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Validates the typed email after removing all whitespace. Empty or invalid input shows a
        /// warning, flashes the field and keeps the dialog open. A valid address closes the dialog
        /// and is added in the chosen mode, unless a recipient with the same address in any letter
        /// case already exists.
        /// </summary>
        public void SetSelectedManualUser(Comm_SendModes selectedSendMode, EditText mailEditText, Dialog rootAlertDialog)
        {
            try
            {
                // Whitespace is removed, so an address pasted with spaces or line breaks is
                // checked without them.
                string mail_ = DataUtil.RemoveWhiteSpaceFromString(((TextView)mailEditText).Text);

                string executer_ = string.Empty;
                // Empty input gets its own message, before the format check.
                if (string.IsNullOrEmpty(mail_))
                {
                    executer_ = "Please set the address!";
                }
                else if (!DataUtil.IsValidEmail(mail_))
                {
                    executer_ = "Please set the valid mail address!";
                }

                // Input is rejected only when the field exists; the early return keeps the dialog
                // open for a correction.
                if(mailEditText != null && !string.IsNullOrEmpty(executer_))
                {
                    RS_Notification.CreateAlertNotification(Activity, ClientEnums.Notification_State.Warning, executer_);
                    VisualUtil.SetEditViewBackroundFlashAnimation(Activity, mailEditText, Color.Red, Color.White);
                    return;
                }

                // The dialog closes only for input that passed both checks.
                if (rootAlertDialog != null)
                {
                    rootAlertDialog.Dismiss();
                }

                if (!string.IsNullOrEmpty(mail_) && DataUtil.IsValidEmail(mail_))
                {
                    //Check if Rcpt is an Duplication
                    bool checkAdd_ = true;
                    NewMessage newMessage_ = EditorViewModel.NewMessage;
                    // The comparison ignores letter case, so the same address typed in other
                    // capitals is not added twice.
                    if (newMessage_ != null && newMessage_.NewRcpt != null && newMessage_.NewRcpt.Count > 0 && newMessage_.NewRcpt.Find(i => i.Address.ToLower() == mail_.ToLower()) != null)
                    {
                        checkAdd_ = false;
                    }

                    if (checkAdd_)
                    {
                        // A manual recipient has no RcptID or RootID, service Email, and the mode
                        // picked in the dialog.
                        NewMessageRcpt manualRecpt = EditorViewModel.CreateNewBaseRcpt(Guid.Empty, Guid.Empty, mail_, string.Empty, null, (int)Comm_Services.Email, (int)selectedSendMode);
                        if (EditorViewModel.InsertRcptToMessage(manualRecpt, false))
                        {
                            Add_Rcpt_Component_ToView((int)selectedSendMode, manualRecpt.Address, manualRecpt.ID.ToString());
                            EnableActionButtons();
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.SetSelectedManualUser: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Applies the chosen send group as sender: its ID and address go onto the message and the
        /// Send button is updated. When PreventAddMultipleRcpt is set, the recipient area is also
        /// rebuilt once from all recipients except those with the new sender address. If that
        /// leaves none, the first recipient of MessagesViewModel.SelectedMessage is copied into the
        /// list for display. The group is then saved as last used if the sender row exists.
        /// </summary>
        public void SetSelectedSendGroup(SendGroup selectedSendGroup, Dialog parentAlertDialog)
        {
            try
            {
                // The dialog is closed first, so the editor is visible while it updates.
                if (parentAlertDialog != null)
                {
                    parentAlertDialog.Dismiss();
                }

                if (selectedSendGroup != null)
                {
                    // Writes directly to NewMessage; it must not be null here.
                    EditorViewModel.NewMessage.SendGroup = selectedSendGroup.ID;
                    EditorViewModel.NewMessage.Address = selectedSendGroup.Address;
                    // The sender address is one of the two conditions for showing Send.
                    EnableActionButtons();

                    //Hinzufügen Alle Empfänger von der Orginal Message
                    if (EditorViewModel.PreventAddMultipleRcpt)
                    {
                        LinearLayout linearLayout_ComponentRcpt_EditorView = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_rootView_EditorView);
                        if (linearLayout_ComponentRcpt_EditorView != null)
                        {
                            linearLayout_ComponentRcpt_EditorView.RemoveAllViews();
                        }

                        // The recipients are read from the view model and filtered for display.
                        List<NewMessageRcpt> allRcptsFromMessage = EditorViewModel.SelectAllRcptFromMessage();
                        if (allRcptsFromMessage != null && allRcptsFromMessage.Count > 0)
                        {
                            // Entries whose address equals the sender address, ignoring case, are
                            // removed from this list.
                            allRcptsFromMessage.RemoveAll(i => i.Address.ToLower() == EditorViewModel.NewMessage.Address.ToLower());

                            if (allRcptsFromMessage == null)
                            {
                                allRcptsFromMessage = new List<NewMessageRcpt>();
                            }
                            else if (allRcptsFromMessage.Count == 0)
                            {
                                // Only reached when filtering removed every recipient.
                                SELDANOR.MobileData.DataObjects.Comm.Message originalMessage_ = MessagesViewModel.SelectedMessage;
                                if (originalMessage_ != null && originalMessage_.Rcpt != null && originalMessage_.Rcpt.Count > 0)
                                { 
                                    // Only the first recipient of the original message is taken
                                    // over.
                                    var rcptToAdd = EditorViewModel.CopyOriginalRcpt(originalMessage_.Rcpt.FirstOrDefault());
                                    if (rcptToAdd != null)
                                    {
                                        allRcptsFromMessage.Add(rcptToAdd);
                                    }
                                }                                   
                            }
                        }

                        // Each remaining recipient gets a row, with the same mode mapping as in
                        // GetRcptsAndAddToComponent.
                        foreach (NewMessageRcpt rcpt in allRcptsFromMessage)
                        {
                            int rcptMode = rcpt.RcptMode;
                            // The Sender value is shown with the label of the next mode.
                            if (rcptMode == (int)ClientEnums.MsgRecipient.Sender)
                            {
                                rcptMode++;
                            }

                            Add_Rcpt_Component_ToView(rcptMode, rcpt.Address, rcpt.ID.ToString());
                        }

                        // Cleared so the rebuild happens only for the first sender chosen.
                        EditorViewModel.PreventAddMultipleRcpt = false;
                    }                    

                    TextView descriptionText = View.FindViewById<TextView>(Resource.Id.textView_DescriptionText_ComponentDialogDescriptionSelector);
                    // The last-used group is saved only if the sender row was found.
                    if (descriptionText != null)
                    {
                        descriptionText.Text = selectedSendGroup.Address;
                        //Save as last selected groupID
                        BaseSystemData.MemberDataOnDB.LastSelectedSendGroupID = selectedSendGroup.ID;
                    }
                }
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.SetSelectedSendGroup: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }
        #endregion

        #region Menu Handler

        /// <summary>
        /// Opens the editor's main menu, built from ClientEnums.MainMenu_Editor.
        /// Original_Recipients is shown only for an outgoing message that is being edited or
        /// forwarded; Insert_Vessel_Search only when the webservice version is 2 or higher. Items
        /// are reached with GetItem by enum value, so the menu must list the enum in value order.
        /// </summary>
        void Button_Menu_EditorView_Click(object sender, EventArgs e)
        {
            try
            {
                Button menuButton_ = (Button)sender;

                // Define Menu Class
                Type menuClassType_ = typeof(ClientEnums.MainMenu_Editor);

                // The true flag is passed to the menu builder; the attachment menu uses the same
                // value.
                PopupMenu popUpMenu = RS_PopupMenu.CreatePopupMenu(new PopupMenu(Activity, menuButton_), menuClassType_, true);
                // Reads NewMessage without a null check; if it is null, the catch reports the
                // error and no menu opens.
                if (EditorViewModel.NewMessage.Inbound == false && 
                    (EditorViewModel.NewMessage.IsEdit == true || EditorViewModel.NewMessage.IsForward == true))
                {
                    popUpMenu.Menu.GetItem((int)ClientEnums.MainMenu_Editor.Original_Recipients).SetVisible(true);
                }
                else
                {
                    popUpMenu.Menu.GetItem((int)ClientEnums.MainMenu_Editor.Original_Recipients).SetVisible(false);
                }

                // The same version rule as the check in InsertVesselSearch.
                if (BaseSystemData.DeviceData.WebserviceVersion >= 2)
                {
                    popUpMenu.Menu.GetItem((int)ClientEnums.MainMenu_Editor.Insert_Vessel_Search).SetVisible(true);
                }
                else
                {
                    popUpMenu.Menu.GetItem((int)ClientEnums.MainMenu_Editor.Insert_Vessel_Search).SetVisible(false);
                }

                // The handler below turns item IDs back into menu actions.
                popUpMenu.MenuItemClick += ActionMessageDetailsPopupMenu_MenuItemClick;
                popUpMenu.Show();

            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.Button_Menu_EditorView_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Turns the tapped item into a MainMenu_Editor value by casting its ID, so item IDs must
        /// equal enum values; a negative ID is ignored. Each value opens its own flow.
        /// </summary>
        void ActionMessageDetailsPopupMenu_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs menuItemClickEventArgs)
        {
            try
            {
                PopupMenu popUpMenu = ((Android.Widget.PopupMenu)sender);

                ClientEnums.MainMenu_Editor? popupSelectedItem_ = null;
                // Item IDs are assigned by RS_PopupMenu when the menu is built.
                int itemId = menuItemClickEventArgs.Item.ItemId;
                if (itemId >= 0)
                {
                    // The cast does not check that the value is defined in the enum.
                    popupSelectedItem_ = (ClientEnums.MainMenu_Editor)itemId;
                }

                if (!popupSelectedItem_.HasValue) { return; }

                
                if (popupSelectedItem_.HasValue)
                {
                    // Add_Attachment opens a system chooser for a single file of any type.
                    if (popupSelectedItem_ == ClientEnums.MainMenu_Editor.Add_Attachment) 
                    {
                        Intent intent_new = new Intent();
                               
                        // On API 19 and higher the intent is built with the single-selection extra
                        // and the persistable-grant flag.
                        if ((int)Build.VERSION.SdkInt >= 19)
                        {
                            intent_new = new Intent(Intent.ActionOpenDocument);
                            intent_new.PutExtra(Intent.ExtraAllowMultiple, false);
                            intent_new.AddFlags(ActivityFlags.GrantPersistableUriPermission);
                        }
                        else
                        {
                            intent_new = new Intent(Intent.ActionGetContent);
                        }                       

                        intent_new.SetType("*/*");

                        // After this line the action is ActionGetContent on every API level, and
                        // the read and write grant flags are added.
                        intent_new.SetAction(Intent.ActionGetContent);
                        intent_new.AddFlags(ActivityFlags.GrantReadUriPermission);
                        intent_new.AddFlags(ActivityFlags.GrantWriteUriPermission);

                        // The chooser's result returns to OnActivityResult under PickImageId.
                        StartActivityForResult(Intent.CreateChooser(intent_new, "Select ..."), PickImageId);

                    }
                    else if (popupSelectedItem_ == ClientEnums.MainMenu_Editor.Original_Recipients)
                    {
                        // Copies every recipient of the selected original message as a new
                        // recipient with a new ID; InsertRcptToMessage decides which ones are
                        // accepted.
                        if (MessagesViewModel.SelectedMessage != null && MessagesViewModel.SelectedMessage.Rcpt != null && MessagesViewModel.SelectedMessage.Rcpt.Count > 0)
                        {
                            // Counts the accepted inserts so the area is rebuilt only if something
                            // changed.
                            int insertRcptCount = 0;
                            foreach (MessageRcpt messageRcpt in MessagesViewModel.SelectedMessage.Rcpt)
                            {
                                // All fields except the ID are copied from the original recipient.
                                if (EditorViewModel.InsertRcptToMessage(new NewMessageRcpt()
                                {
                                    ID = Guid.NewGuid(),
                                    Address = messageRcpt.Address,
                                    Key = messageRcpt.Key,
                                    Name = messageRcpt.Name,
                                    RcptID = messageRcpt.RcptID,
                                    RcptMode = messageRcpt.RcptMode,
                                    RootID = messageRcpt.RootID,
                                    Service = messageRcpt.Service
                                }, false))
                                {
                                    insertRcptCount++;
                                }
                            }

                            // Nothing inserted means no redraw.
                            if (insertRcptCount > 0)
                            {
                                // The whole recipient area is rebuilt from the message, not
                                // extended row by row.
                                GetRcptsAndAddToComponent(EditorViewModel.NewMessage);
                                EnableActionButtons();
                            }
                        }
                    }
                    else if (popupSelectedItem_ == ClientEnums.MainMenu_Editor.SendGroups)
                    {
                        GetSendGroups();
                    }
                    else if (popupSelectedItem_ == ClientEnums.MainMenu_Editor.Add_Vessel)
                    {
                        GetObjectRecords(ObjectType.Vessel);
                    }
                    else if (popupSelectedItem_ == ClientEnums.MainMenu_Editor.Insert_Vessel_Search)
                    {
                        InsertVesselSearch();
                    }
                    else if (popupSelectedItem_ == ClientEnums.MainMenu_Editor.Add_Auto_Text)
                    {
                        GetObjectRecords(ObjectType.Auto_Text);
                    }
                    else if (popupSelectedItem_ == ClientEnums.MainMenu_Editor.Add_Address)
                    {
                        GetObjectRecords(ObjectType.Address);
                    }
                    else if (popupSelectedItem_ == ClientEnums.MainMenu_Editor.Clear_Editor)
                    {
                        // Clear_Editor offers two ways out: save as a draft and then clear, or
                        // clear without saving. Both reset the message and the temporary
                        // attachments and load a new message. The clipboard attachments are kept
                        // on both paths.
                        Action afterSaveMessage = () =>
                        {
                            MenuAction(ClientEnums.MenuActions_Editor.Save);
                            EditorViewModel.PreventOverrideMessage = false;
                            EditorViewModel.NewMessage = null;
                            AttachmentsViewModel.ResetAllTempAttachments();

                            LoadMessageData();
                        };

                        // The same reset as above, without the save step.
                        Action notSave = () =>
                        {
                            EditorViewModel.PreventOverrideMessage = false;
                            EditorViewModel.NewMessage = null;
                            AttachmentsViewModel.ResetAllTempAttachments();

                            LoadMessageData();
                        };

                        // The dialog labels its two buttons with the draft and clear texts and
                        // runs the matching action.
                        RS_Menu.CreateMenuDialogAndDoAction(Activity, ClientEnums.Notification_State.Warning
                                                          , GlobalConstants.DialogText_CloseDialog, GlobalConstants.ButtonText_SaveAsDraft
                                                          , afterSaveMessage
                                                          , GlobalConstants.ButtonText_CrearMessage
                                                          , notSave);
                    }
                }

                popUpMenu.Dismiss();
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.ActionMessageDetailsPopupMenu_MenuItemClick: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Opens the popup menu of one attachment row. The row's menu-icon ID and its attachment
        /// objects are captured, so the action works on this attachment whatever other rows exist.
        /// </summary>
        void ImageView_ComponentMenu_ComponentDialogAttachments_Click(object sender, EventArgs e, int componentId, MessageAttachName messageAttachName, NewMessageAttach newMessageAttach)
        {
            try
            {
                ImageView imageView = (ImageView)sender;
                //Define Popupmenu Class
                Type enumType = typeof(ClientEnums.AttachmentsForComponent_Editor);

                // The menu is built from ClientEnums.AttachmentsForComponent_Editor.
                PopupMenu popup = RS_PopupMenu.CreatePopupMenu(new PopupMenu(Activity, imageView, global::Android.Views.GravityFlags.AxisClip), enumType, true);

                // The lambda passes the captured row data into the handler.
                popup.MenuItemClick += (popupMenuSender, popupMenuEventArgs) => ActionMessageAttachmentsPopupMenu_MenuItemClick(popupMenuSender, popupMenuEventArgs, componentId, messageAttachName, newMessageAttach);
                popup.Show();
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.ImageView_ComponentMenu_ComponentDialogAttachments_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Handles Open, Open With and Delete for one attachment. Unlike the other menus, the item
        /// is identified by comparing its title with each enum value's description, so those
        /// descriptions must match the titles the menu builder uses.
        /// </summary>
        void ActionMessageAttachmentsPopupMenu_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs menuItemClickEventArgs, int componentId, MessageAttachName messageAttachName, NewMessageAttach newMessageAttach)
        {
            try
            {
                PopupMenu popUpMenu = ((Android.Widget.PopupMenu)sender);                

                // TitleFormatted is a char sequence; ToString gives the plain title used in the
                // comparison.
                var popUpMenuItemTitle = menuItemClickEventArgs.Item.TitleFormatted.ToString();

                ClientEnums.AttachmentsForComponent_Editor? popupSelectedItem_ = null;

                // An empty title leaves the selection unset, and the handler returns.
                if (!string.IsNullOrWhiteSpace(popUpMenuItemTitle))
                {
                    if (popUpMenuItemTitle == DataUtil.GetDescriptionFromEnum(ClientEnums.AttachmentsForComponent_Editor.Open_Attachment))
                    { popupSelectedItem_ = ClientEnums.AttachmentsForComponent_Editor.Open_Attachment; }
                    else if (popUpMenuItemTitle == DataUtil.GetDescriptionFromEnum(ClientEnums.AttachmentsForComponent_Editor.Open_With_Attachment))
                    { popupSelectedItem_ = ClientEnums.AttachmentsForComponent_Editor.Open_With_Attachment; }
                    else if (popUpMenuItemTitle == DataUtil.GetDescriptionFromEnum(ClientEnums.AttachmentsForComponent_Editor.Delete_Attachment))
                    { popupSelectedItem_ = ClientEnums.AttachmentsForComponent_Editor.Delete_Attachment; }
                }

                // An unknown title ends the handler here.
                if (!popupSelectedItem_.HasValue) { return; }

                //Action
                if (popupSelectedItem_ == ClientEnums.AttachmentsForComponent_Editor.Open_Attachment || popupSelectedItem_ == ClientEnums.AttachmentsForComponent_Editor.Open_With_Attachment)
                {                    
                    byte[] attachDataOpen = null;
                    // Open With asks ExternalApp to show only the app picker; Open lets it choose
                    // directly.
                    bool showPickerOnly_ = (popupSelectedItem_ == ClientEnums.AttachmentsForComponent_Editor.Open_With_Attachment) ? true : false;

                    string attachmentName = string.Empty;

                    if (messageAttachName != null)
                    {
                        LocalAttach localAttachment = null;

                        // An original attachment is fetched by message ID and sequence. If it
                        // cannot be loaded, the transfer state decides which warning appears, and
                        // other states show nothing.
                        ClientEnums.Trannsfer_Service_State wcfResponseState = AttachmentsViewModel.GetLocalAttachment(messageAttachName.MessageId, messageAttachName.Sequence, out localAttachment);
                        if (localAttachment != null)
                        {
                            attachDataOpen = Convert.FromBase64String(localAttachment.Data);
                            attachmentName = messageAttachName.Name;
                        }
                        else
                        {
                            string warningText = string.Empty;

                            // WCFNotAviable and WCFNoData are the only states with a warning text.
                            if (wcfResponseState == ClientEnums.Trannsfer_Service_State.WCFNotAviable)
                            {
                                warningText = "Webserver is not aviable!";
                            }
                            else if (wcfResponseState == ClientEnums.Trannsfer_Service_State.WCFNoData)
                            {
                                warningText = "No data from Webserver!";
                            }

                            if (!string.IsNullOrEmpty(warningText))
                            {
                                RS_Notification.CreateAlertNotification(Activity, ClientEnums.Notification_State.Warning, warningText);
                            }
                        }
                    }
                    else if (newMessageAttach != null && !string.IsNullOrEmpty(newMessageAttach.Data))
                    {
                        // A new attachment holds its content as Base64 text in Data, which is
                        // decoded here.
                        attachDataOpen = Convert.FromBase64String(newMessageAttach.Data);
                        attachmentName = newMessageAttach.Name;
                    }

                    // Nothing is opened when no data was found.
                    if (attachDataOpen != null && attachDataOpen.Length > 0)
                    {                        
                        ExternalApp.StartExternalApp(this, showPickerOnly_, attachmentName, attachDataOpen);
                    }
                }
                else if (popupSelectedItem_ == ClientEnums.AttachmentsForComponent_Editor.Delete_Attachment)
                {
                    // The Yes button comes back through the out parameter; if the dialog could not
                    // be built, it is null and nothing is wired.
                    Dialog warningDeleteAttachmentDialog_ = CreateYesNoDialog(ClientEnums.Notification_State.Warning, GlobalConstants.SecurityQuestion_DeleteAttachment, out Button button_yes_ComponentDialogYesNoCancel);
                    if (button_yes_ComponentDialogYesNoCancel != null)
                    {
                        // The deletion runs only after Yes.
                        button_yes_ComponentDialogYesNoCancel.Click += (warningSendNewMessageSender, warningSendNewMessageEventArgs) =>
                        {
                            // Counts the entries removed from the model; a row is removed only if
                            // this is above 0.
                            int deletedElements = 0;

                            // The attachment is removed from whichever list it came from, matched
                            // by ID.
                            if (messageAttachName != null)
                            {
                                deletedElements = AttachmentsViewModel.OriginalMessageAttachments.RemoveAll(i => i.ID == messageAttachName.ID);
                            }
                            else if (newMessageAttach != null)
                            {
                                deletedElements = AttachmentsViewModel.NewMessageAttachments.RemoveAll(i => i.ID == newMessageAttach.ID);
                            }

                            // If nothing was removed from the model, the row stays on screen.
                            if (deletedElements > 0)
                            {
                                // The menu icon is found by the ID generated when its row was
                                // built.
                                ImageView imageView = View.FindViewById<ImageView>(componentId);

                                LinearLayout linearLayout_Attachment = null;
                                // The icon's grandparent is the row's host LinearLayout, the view
                                // added to the attachments container.
                                var imageParent_ = imageView.Parent;
                                if (imageParent_ != null)
                                {
                                    var relativeParent_ = imageParent_.Parent;
                                    if (relativeParent_ != null)
                                    {
                                        linearLayout_Attachment = (LinearLayout)relativeParent_;
                                    }
                                }

                                // The host row is removed from the attachments container; the
                                // container stays visible even when empty.
                                if (linearLayout_Attachment != null)
                                {
                                    View.FindViewById<LinearLayout>(Resource.Id.linearLayout_attachments_EditorView).RemoveView(linearLayout_Attachment);

                                    // The deletion count is written to the console for debugging.
                                    Console.ForegroundColor = ConsoleColor.Red;
                                    Console.WriteLine("Deleted Attachments : " + deletedElements + " in EditorFragment.actionMessageAttachmentsPopupMenu_MenuItemClick");
                                    Console.ResetColor();
                                }
                            }

                            // The confirmation closes after Yes whether or not anything was
                            // deleted.
                            warningDeleteAttachmentDialog_.Dismiss();
                        };
                    }
                }

                popUpMenu.Dismiss();
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.ActionMessageAttachmentsPopupMenu_MenuItemClick: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// The arrow on the sender row opens the send-group dialog.
        /// </summary>
        void ImageView_DropDown_ComponentDialogDescriptionTextSelector_Click(object sender, EventArgs e)
        {
            try
            {
                CreateDialogForSenderComponent();
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.ImageView_DropDown_ComponentDialogDescriptionTextSelector_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Offers two more kinds of recipient: an internal person or a manually typed address. If
        /// the internal-person list has not been loaded yet, a pool thread first reloads the email
        /// address cache and then waits up to about a minute for the person list, under the
        /// progress dialog. Without a user configuration the menu does not open.
        /// </summary>
        void Button_ExtraRcpt_EditorView_Click(object sender, EventArgs e)
        {
            try
            {
                // A null UserConfig means no dialog is shown.
                if (UserConfigViewModel.UserConfig != null)
                {
                    // The generic menu view gets a header, an icon and two function buttons here.
                    View rootView_ = RS_Menu.CreateMenuView(Activity);
                    Dialog menuDialog_ = RS_Dialog.CreateMainDialog(Activity, rootView_);
                    menuDialog_.Show();

                    rootView_.FindViewById<TextView>(Resource.Id.textView_gridHeader_Menu).Text = "Select ...";
                    rootView_.FindViewById<ImageView>(Resource.Id.imageView_icon_Menu).SetImageResource(Resource.Drawable.icon__circle_menu_server_color_send);

                    Button buttonNo_Component_ComponentDialogYesNoCancel = rootView_.FindViewById<Button>(Resource.Id.button_cancel_Menu);
                    buttonNo_Component_ComponentDialogYesNoCancel.Click += (buttonNoSender, buttonNoEventArgs) =>
                    {
                        menuDialog_.Dismiss();
                    };

                    Button function1_Button = rootView_.FindViewById<Button>(Resource.Id.button_function1_Menu);
                    // Both the host layout and the button are made visible; the menu view hides
                    // them by default.
                    rootView_.FindViewById<LinearLayout>(Resource.Id.linearLayout_hostLayout_ButtonFunction1_Menu).Visibility = ViewStates.Visible;
                    function1_Button.Visibility = ViewStates.Visible;
                    function1_Button.Text = GlobalConstants.ButtonText_InternalMessage;
                    // The menu is closed first, then the internal-person picker opens or its list
                    // is loaded.
                    function1_Button.Click += (buttonFunction1Sender, buttonFunction1EventArgs) =>
                    {
                        menuDialog_.Dismiss();

                        if(BaseSystemData.System5MobileBackroundServices != null)
                        {
                            if(BaseSystemData.System5MobileBackroundServices.GlobalConfigDataLayer != null)
                            {
                                // The person list is read from the global configuration data
                                // layer.
                                var systemPerson_ = BaseSystemData.System5MobileBackroundServices.GlobalConfigDataLayer.GlobalConfigPerson;
                                // An empty list means the picker must wait for the data.
                                if (systemPerson_ == null || systemPerson_.Count == 0)
                                {
                                    ((MainActivity)Activity).ProgressDialog.Show();
                                    // The waiting runs on a pool thread, so the UI keeps drawing
                                    // the progress dialog.
                                    ThreadPool.QueueUserWorkItem(oSF =>
                                    {
                                        try
                                        {
                                            // The address cache is reloaded from local storage as
                                            // part of this wait.
                                            EditorViewModel.AdressessWithCommServiceEmail = BaseSystemData.System5MobileBackroundServices.AddrDataLayer.GetAddressesFromLocalStorageWithCommServiceEmail();

                                            // Polls up to 61 times, for i from 0 to 60, with a
                                            // one-second sleep after each empty check, so the
                                            // longest wait is about 61 seconds.
                                            for (int i = 0; i <= 60; i++)
                                            {  
                                                systemPerson_ = BaseSystemData.System5MobileBackroundServices.GlobalConfigDataLayer.GlobalConfigPerson;
                                                if (systemPerson_ != null && systemPerson_.Count > 0)
                                                {
                                                    break;
                                                }
                                                Thread.Sleep(1000);
                                            }

                                            // Back on the UI thread the progress dialog is closed
                                            // in every case.
                                            Activity.RunOnUiThread(() =>
                                            {
                                                try
                                                {
                                                    ((MainActivity)Activity).ProgressDialog.Dismiss();
                                                    // The picker opens only if the list filled in time;
                                                    // otherwise the dialog just closes without a
                                                    // message.
                                                    if (systemPerson_ != null && systemPerson_.Count > 0)
                                                    {
                                                        CreateDialogForInternalRcptComponent();
                                                    }
                                                }
                                                catch (System.Exception ex)
                                                {
                                                    var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.SelectButton_Internal_EditorView_Click (RunOnUIThread): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                                                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
                                                }
                                            }
                                                                );
                                        }
                                        catch (System.Exception ex)
                                        {
                                            var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.SelectButton_Internal_EditorView_Click (Thread Pool): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
                                        }
                                    });
                                }
                                else
                                {
                                    // The list is already loaded, so the picker opens at once.
                                    CreateDialogForInternalRcptComponent();
                                }
                            }
                        }
                    };

                    // The second function opens the manual-address form.
                    Button function2_Button = rootView_.FindViewById<Button>(Resource.Id.button_function2_Menu);
                    rootView_.FindViewById<LinearLayout>(Resource.Id.linearLayout_hostLayout_ButtonFunction2_Menu).Visibility = ViewStates.Visible;
                    function2_Button.Visibility = ViewStates.Visible;
                    function2_Button.Text = GlobalConstants.ButtonText_ManualMessage;
                    // The menu closes before the form appears.
                    function2_Button.Click += (buttonFunction2Sender, buttonFunction2EventArgs) =>
                    {
                        menuDialog_.Dismiss();
                        CreateDialogForManualRcptComponent();
                    };
                }
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.Button_Extra_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Makes sure the email address cache is loaded before the recipient picker opens. An empty
        /// cache is loaded from local storage on a pool thread under the progress dialog, and the
        /// picker then opens on the UI thread even if the load found nothing, in which case it
        /// shows an empty grid. A filled cache opens the picker at once. This covers a tap that
        /// comes before the background fill in OnResume has finished.
        /// </summary>
        void ValidateAddressWithCommNumberAndServiceEmail(int rcptMode)
        {
            try
            {
                // The same empty-or-null test as the background fill in OnResume.
                if (EditorViewModel.AdressessWithCommServiceEmail == null || EditorViewModel.AdressessWithCommServiceEmail.Count == 0)
                {
                    ((MainActivity)Activity).ProgressDialog.Show();

                    // Loading from storage is kept off the UI thread.
                    ThreadPool.QueueUserWorkItem(oSF =>
                    {
                        try
                        {
                            if (BaseSystemData.System5MobileBackroundServices != null)
                            {
                                if (BaseSystemData.System5MobileBackroundServices.AddrDataLayer != null)
                                {
                                    // The load replaces the whole cache, whatever the OnResume
                                    // task may have put there.
                                    EditorViewModel.AdressessWithCommServiceEmail = BaseSystemData.System5MobileBackroundServices.AddrDataLayer.GetAddressesFromLocalStorageWithCommServiceEmail();
                                }
                            }

                            // The dialog must be built on the UI thread.
                            Activity.RunOnUiThread(() =>
                            {
                                try
                                {
                                    ((MainActivity)Activity).ProgressDialog.Dismiss();
                                    // The mode from the To, Cc or Bcc button goes on to the
                                    // picker.
                                    CreateDialogForRcptComponent(rcptMode);
                                }
                                catch (System.Exception ex)
                                {
                                    var message = "Error in EditorFragment.ValidateAddressWithCommNumberAndServiceEmail (RunOnUiThread): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
                                }
                            }
                            );
                        }
                        catch (System.Exception ex)
                        {
                            var message = "Error in EditorFragment.ValidateAddressWithCommNumberAndServiceEmail (ThreadPool): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
                        }
                    });
                }
                else
                {
                    // With a filled cache no thread is started.
                    CreateDialogForRcptComponent(rcptMode);
                }
            }
            catch (System.Exception ex)
            {
                var message = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.ValidateAddressWithCommNumberAndServiceEmail: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }
        #endregion
    }
}
