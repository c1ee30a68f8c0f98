/*
 * Shows one message from MessagesViewModel.SelectedMessage: sender, recipients, subject, date,
 * body and attachment rows, with previous/next buttons and a popup menu of message actions.
 * OnCreateView wires the fixed buttons. OnResume builds the sender, subject and date rows, whose
 * EditTexts take the ids held in the component-id fields, and then GetData fills every row from
 * the selected message. GetData loads recipients and attachment names from local tables when the
 * message object lacks them, and fetches the message from the server on a pool thread when
 * attachment names are still missing. Menu actions either open the editor through
 * GetBaseDataForNewMessage, SetNewMessage and NavigateToEditor, or run data-layer calls on pool
 * threads and return to the UI thread before touching views. Most methods catch their own
 * exceptions and report them through BaseSystemData.ExceptionLayer instead of rethrowing.
 */
using System;
using Action = System.Action;
using Environment = System.Environment;
using System.Collections.Generic;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.Layer.Comm;
using SELDANOR.MobileApps.Data.ViewModel.Editor;
using SELDANOR.MobileApps.UI.Controls;
using SELDANOR.MobileApps.Utils;
using System.Linq;
using Android.Graphics;
using SELDANOR.MobileData.DataObjects.Comm;
using System.ComponentModel;
using SELDANOR.MobileApps.Data.ViewModel.Comm;
using SELDANOR.MobileData.Enums;
using SELDANOR.MobileApps.Data.ViewModel.Config;
using SELDANOR.MobileApps.Data.ViewModel.Attributes;
using Android.Webkit;
using Android.Text;
using SELDANOR.MobileApps.Data.ViewModel.Filing;
using SELDANOR.MobileApps.Data.ViewModel.Storage;
using SELDANOR.MobileData.DataObjects.Workflow;

namespace SELDANOR.MobileApps.UI.Fragments.Message
{
    using Message = SELDANOR.MobileData.DataObjects.Comm.Message;

    /// <summary>
    /// The fragment holds little state of its own, only four view ids and a busy flag. The message
    /// being shown lives in MessagesViewModel, so whatever another screen stores in SelectedMessage
    /// is what these handlers render and act on.
    /// </summary>
    public class MessageDetailsFragment : Fragment
    {
        #region Properties

        /// <summary>
        /// The id is generated once, when the fragment object is constructed, and is reused on
        /// every OnResume. The sender EditText is rebuilt each time but gets the same id, so
        /// GetData and SetNewMessage can find it with FindViewById. View.GenerateViewId returns
        /// values that do not clash with the ids aapt generates for resources.
        /// </summary>
        private int senderComponentId = View.GenerateViewId();
        public int SenderComponentId
        {
            get { return senderComponentId; }
            set { senderComponentId = value; }
        }

        /// <summary>
        /// Same scheme as the sender id. SetNewMessage reads the subject EditText through this id
        /// to build a reply or edit header, so both the row builder and the readers must use this
        /// one property.
        /// </summary>
        private int subjectComponentId = View.GenerateViewId();
        public int SubjectComponentId
        {
            get { return subjectComponentId; }
            set { subjectComponentId = value; }
        }

        /// <summary>
        /// Same scheme as the sender id. GetData looks the date EditText up by this value after
        /// Add_Date_Component_ToView has assigned it.
        /// </summary>
        private int dateComponentId = View.GenerateViewId();
        public int DateComponentId
        {
            get { return dateComponentId; }
            set { dateComponentId = value; }
        }

        private int docNumComponentId = View.GenerateViewId();
        public int DocNumComponentId
        {
            get { return docNumComponentId; }
            set { docNumComponentId = value; }
        }

        /// <summary>
        /// Busy flag for the previous/next handlers. Each sets it on entry and clears it in
        /// finally, so a second click that arrives while one switch is still running is ignored
        /// instead of moving twice.
        /// </summary>
        private bool isFunctionInUse = false;
        public bool IsFunctionInUse
        {
            get { return isFunctionInUse; }
            set { isFunctionInUse = value; }
        }
        #endregion

        #region EventHandling
        /// <summary>
        /// Inflates MessageDetailsView with a null root, so layout parameters of the root come from
        /// the layout itself rather than from the container. Only the static buttons and the scroll
        /// view are handled here. The data rows are added later, in OnResume.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            //Create the Fragment View.
            View view = inflater.Inflate(Resource.Layout.MessageDetailsView, null);

            // An exception in any step below skips the remaining steps, is reported, and the
            // inflated view is still returned. In that case the fragment appears but some buttons
            // may have no click handler.
            try
            {
                //Show Actions Bar.
                Activity.ActionBar.Show();

                //Replace Actionbar Tab with new content.
                RS_ActionBar.ReplaceActionTab(Activity.ActionBar.SelectedTab, this);

                //Implement ClickEvent Next Button.
                Button button_Next_MsgDetailsView = (Button)view.FindViewById(Resource.Id.button_next_MsgDetailsView);
                // Handlers are attached to buttons of the freshly inflated view, so each created
                // view gets exactly one subscription per button.
                button_Next_MsgDetailsView.Click += new EventHandler(Button_Next_MsgDetailsView_Click);

                //Implement ClickEvent Previous Button.
                Button button_Previous_MsgDetailsView = (Button)view.FindViewById(Resource.Id.button_previous_MsgDetailsView);
                button_Previous_MsgDetailsView.Click += new EventHandler(Button_Previous_MsgDetailsView_Click);

                //Implement ClickEvent Menu Button.
                Button button_Menu_MsgDetailsView = (Button)view.FindViewById(Resource.Id.button_menu_MsgDetailsView);
                button_Menu_MsgDetailsView.Click += new EventHandler(Button_Menu_MsgDetailsView_Click);

                //Reset Scrollbar to top.
                ScrollView scrollView_MsgDetailsView = (ScrollView)view.FindViewById(Resource.Id.scrollView_msgDetailsView);
                // Puts the scroll position at the top each time the view is created, so a new
                // message does not open at the old offset.
                scrollView_MsgDetailsView.ScrollTo(0, 0);
            }
            catch (Exception ex)
            {
                string exceptionMsg_ = "Error in " + this.GetType().FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
            }

            //Return the Fragment View.
            return view;
        }

        /// <summary>
        /// OnStart, OnPause and OnStop only forward to the base class. All per-display work happens
        /// in OnResume.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();
        }

        /// <summary>
        /// Runs each time the fragment becomes visible, including the return from another tab, so
        /// the rows are rebuilt and refilled from the current SelectedMessage every time.
        /// </summary>
        public override void OnResume()
        {
            //Start the FragmentInstance.
            base.OnResume();

            // The UI area is reset only when ConnectToAndroidService returns true and the service
            // object is not null. Otherwise it keeps its old value and the rest of OnResume still
            // runs.
            try
            {
                //Set UIArea to default - unload specific handlers.
                if (BaseSystemData.ConnectToAndroidService() && BaseSystemData.System5MobileBackroundServices != null)
                {
                    //Set UI area to default
                    BaseSystemData.System5MobileBackroundServices.Foreground_UI_Area = ClientEnums.UI_Area.Default;
                }

                // Registers this instance with the view model before the rows are built and
                // filled.
                MessagesViewModel.MainFragment = this;

                //Insert Fragment in Fragmentversion history stack.
                MessagesViewModel.ValidateAndAddToListOfVisitedFragments(this);

                //Create Subject and Date Components
                Add_Sender_Component_ToView();
                // The sender, subject and date rows must exist before GetData runs, because
                // GetData finds their EditTexts by the component-id fields. If a row is missing,
                // GetData's null checks leave its text unset. Each Add_ method clears its
                // container first, so repeated resumes do not stack duplicate rows.
                Add_Subject_Component_ToView();
                Add_Date_Component_ToView();

                //Check for Missing LocalData, and reset fragments.
                GetData();
            }
            catch (Exception ex)
            {
                string exceptionMsg_ = "Error in " + this.GetType().FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
            }
        }

        public override void OnPause()
        {
            //Stop the FragmentInstance.
            base.OnPause();
        }

        public override void OnStop()
        {
            //Stop the FragmentInstance.
            base.OnStop();
        }

        #endregion

        #region Methods
        // SENDER COMPONENT
        private void Add_Sender_Component_ToView()
        {
            // Builds one label/value row from the RS_DescriptionText template and makes it the
            // only child of the sender container. The label reads GlobalConstants.Label_From. The
            // value EditText is single-line and selectable, and it receives SenderComponentId so
            // GetData can fill it later.
            try
            {
                //Create CombinationComponent for Sender.
                View view_Sender_ComponentDialogDescriptionText = RS_DescriptionText.CreateDescriptionTextView(this);
                // The item layout and label get fresh ids because the sender, subject, date and
                // recipient rows all come from the same template. Left with the template ids,
                // FindViewById on those resource ids would return only the first matching row in
                // the hierarchy.
                LinearLayout linearLayout_Item_ComponentDialogDescriptionText = view_Sender_ComponentDialogDescriptionText.FindViewById<LinearLayout>(Resource.Id.linearLayout_item_ComponentDialogDescriptionText);
                linearLayout_Item_ComponentDialogDescriptionText.Id = View.GenerateViewId();
                TextView textView_Description_ComponentDialogDescriptionText = view_Sender_ComponentDialogDescriptionText.FindViewById<TextView>(Resource.Id.textView_description_ComponentDialogDescriptionText);
                textView_Description_ComponentDialogDescriptionText.Id = View.GenerateViewId();
                textView_Description_ComponentDialogDescriptionText.Text = GlobalConstants.Label_From;
                EditText editText_Description_ComponentDialogDescriptionText = view_Sender_ComponentDialogDescriptionText.FindViewById<EditText>(Resource.Id.editText_description_ComponentDialogDescriptionText);
                // This EditText receives the fixed SenderComponentId instead of a fresh id, since
                // GetData and SetNewMessage look it up by exactly this value.
                editText_Description_ComponentDialogDescriptionText.Id = SenderComponentId;
                editText_Description_ComponentDialogDescriptionText.SetSingleLine(true);
                editText_Description_ComponentDialogDescriptionText.SetTextIsSelectable(true);

                // Set Layout for dynamicLinearLayout
                LinearLayout.LayoutParams linearLayout_Senders_Layout_Rcpt = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                // SetMargins takes pixels, so this is a 10 px top gap regardless of screen
                // density.
                linearLayout_Senders_Layout_Rcpt.SetMargins(0, 10, 0, 0);
                // Asign Layout to dynamicLinearLayout
                linearLayout_Item_ComponentDialogDescriptionText.LayoutParameters = linearLayout_Senders_Layout_Rcpt;

                // Get LinearLayout of the senders
                LinearLayout linearLayout_MsgDetails_Senders = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_MsgDetails_Senders);
                // Clearing first makes the method repeatable: after any number of calls the sender
                // container holds exactly one row.
                linearLayout_MsgDetails_Senders.RemoveAllViews();

                // Add new Component to LinearLayout.
                (linearLayout_Item_ComponentDialogDescriptionText.Parent as ViewGroup)?.RemoveView(linearLayout_Item_ComponentDialogDescriptionText);
                // The line above detaches the item from the template root returned by
                // CreateDescriptionTextView. Android throws IllegalStateException when a view that
                // still has a parent is added elsewhere. The ?. skips the removal when there is no
                // parent.
                linearLayout_MsgDetails_Senders.AddView(linearLayout_Item_ComponentDialogDescriptionText);

            }
            catch (Exception e)
            {
                string exceptionMsg_ = "Error in " + this.GetType().FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
            }
        }


        // SUBJECT COMPONENT
        private void Add_Subject_Component_ToView()
        {
            // Same pattern as the sender row, labelled with GlobalConstants.Label_Subject. No
            // SetSingleLine call is made here, so a long subject can wrap onto several lines.
            try
            {
                //Create CombinationComponent for Subject.
                View view_Subject_ComponentDialogDescriptionText = RS_DescriptionText.CreateDescriptionTextView(this);
                LinearLayout linearLayout_Item_ComponentDialogDescriptionText = view_Subject_ComponentDialogDescriptionText.FindViewById<LinearLayout>(Resource.Id.linearLayout_item_ComponentDialogDescriptionText);
                linearLayout_Item_ComponentDialogDescriptionText.Id = View.GenerateViewId();
                TextView textView_Description_ComponentDialogDescriptionText = view_Subject_ComponentDialogDescriptionText.FindViewById<TextView>(Resource.Id.textView_description_ComponentDialogDescriptionText);
                textView_Description_ComponentDialogDescriptionText.Id = View.GenerateViewId();
                textView_Description_ComponentDialogDescriptionText.Text = GlobalConstants.Label_Subject;
                EditText editText_Description_ComponentDialogDescriptionText = view_Subject_ComponentDialogDescriptionText.FindViewById<EditText>(Resource.Id.editText_description_ComponentDialogDescriptionText);
                // This EditText gets the fixed SubjectComponentId. SetNewMessage later reads its
                // displayed text for the reply header.
                editText_Description_ComponentDialogDescriptionText.Id = SubjectComponentId;
                editText_Description_ComponentDialogDescriptionText.SetTextIsSelectable(true);

                // Set Layout for dynamicLinearLayout
                LinearLayout.LayoutParams linearLayout_Subject_Layout_ = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                linearLayout_Subject_Layout_.SetMargins(0, 10, 0, 0);
                // Asign Layout to dynamicLinearLayout
                linearLayout_Item_ComponentDialogDescriptionText.LayoutParameters = linearLayout_Subject_Layout_;

                // Get LinearLayout of the subject
                LinearLayout linearLayout_MsgDetails_Subject = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_MsgDetails_Subject);
                // Clears the subject container so that repeated OnResume calls leave a single
                // subject row.
                linearLayout_MsgDetails_Subject.RemoveAllViews();

                // Add new Component to LinearLayout.
                (linearLayout_Item_ComponentDialogDescriptionText.Parent as ViewGroup)?.RemoveView(linearLayout_Item_ComponentDialogDescriptionText);
                linearLayout_MsgDetails_Subject.AddView(linearLayout_Item_ComponentDialogDescriptionText);

            }
            catch (Exception e)
            {
                string exceptionMsg_ = "Error in " + this.GetType().FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
            }
        }

        /// <summary>
        /// Appends one recipient row without clearing the container. ExpandRcpt uses it for the
        /// second and later recipients in expanded mode. It returns true when the row was added and
        /// false after a caught exception.
        /// </summary>
        private bool Add_Rcpt_ComponentMultiMode_ToView(int rcptMode, string address, string messageRcptId)
        {
            bool returnVal_ = false;

            try
            {
                //Create CombinationComponent for Rcpt.
                View view_Rcpt_ComponentDialogDescriptionText = RS_DescriptionText.CreateDescriptionTextView(this);
                LinearLayout linearLayout_Item_ComponentDialogDescriptionText = view_Rcpt_ComponentDialogDescriptionText.FindViewById<LinearLayout>(Resource.Id.linearLayout_item_ComponentDialogDescriptionText);
                linearLayout_Item_ComponentDialogDescriptionText.Id = View.GenerateViewId();
                TextView textView_Description_ComponentDialogDescriptionText = view_Rcpt_ComponentDialogDescriptionText.FindViewById<TextView>(Resource.Id.textView_description_ComponentDialogDescriptionText);
                textView_Description_ComponentDialogDescriptionText.Id = View.GenerateViewId();
                // The label is the name of the Comm_SendModes member whose value equals rcptMode.
                // An integer with no matching member prints as the number itself.
                textView_Description_ComponentDialogDescriptionText.Text = ((Comm_SendModes)rcptMode).ToString();
                EditText editText_Description_ComponentDialogDescriptionText = view_Rcpt_ComponentDialogDescriptionText.FindViewById<EditText>(Resource.Id.editText_description_ComponentDialogDescriptionText);
                // Recipient value fields get fresh ids, unlike sender, subject and date, because
                // several recipient rows exist at once. No code here looks a recipient EditText up
                // by id.
                editText_Description_ComponentDialogDescriptionText.Id = View.GenerateViewId();
                editText_Description_ComponentDialogDescriptionText.SetTextIsSelectable(true);
                // A null or empty address leaves the field with whatever text the template
                // supplies.
                if (!string.IsNullOrEmpty(address))
                {
                    editText_Description_ComponentDialogDescriptionText.Text = address;
                }

                // Set Layout for dynamicLinearLayout
                LinearLayout.LayoutParams linearLayout_Rcpt_Layout_ = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                linearLayout_Rcpt_Layout_.SetMargins(0, 10, 0, 0);
                // Asign Layout to dynamicLinearLayout
                linearLayout_Item_ComponentDialogDescriptionText.LayoutParameters = linearLayout_Rcpt_Layout_;

                // Get LinearLayout of the recipients
                LinearLayout linearLayout_MsgDetails_Recipients = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_MsgDetails_Recipients);
                (linearLayout_Item_ComponentDialogDescriptionText.Parent as ViewGroup)?.RemoveView(linearLayout_Item_ComponentDialogDescriptionText);
                linearLayout_MsgDetails_Recipients.AddView(linearLayout_Item_ComponentDialogDescriptionText);
                linearLayout_MsgDetails_Recipients.RefreshDrawableState();

                // The flag is reached only when every step above ran without throwing.
                returnVal_ = true;
            }
            catch (Exception e)
            {
                string exceptionMsg_ = "Error in " + this.GetType().FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
            }

            return returnVal_;
        }

        /// <summary>
        /// Builds the first recipient row, with an expander icon, and makes it the only row in the
        /// recipients container because RemoveAllViews runs before AddView. ExpandRcpt relies on
        /// this order: it calls this method first and only then appends further rows with the
        /// multi-mode method. Reversing the calls would wipe the rows appended before it.
        /// </summary>
        private bool Add_Rcpt_ComponentSingleMode_ToView(int rcptMode, string address, string messageRcptId, bool isExpanded)
        {
            bool returnVal_ = false;

            try
            {
                //Create CombinationComponent for Rcpt.
                View view_Rcpt_ComponentDialogDescriptionTextWithExpander = RS_DescriptionText.CreateDescriptionTextWithExpanderView(this);
                View view_RcptImageView = RS_Button.CreateButtonView(this);
                LinearLayout linearLayout_Item_ComponentDialogDescriptionTextWithExpander = view_Rcpt_ComponentDialogDescriptionTextWithExpander.FindViewById<LinearLayout>(Resource.Id.linearLayout_item_ComponentDialogDescriptionTextWithExpander);
                linearLayout_Item_ComponentDialogDescriptionTextWithExpander.Id = View.GenerateViewId();
                TextView textView_Description_ComponentDialogDescriptionTextWithExpander = view_Rcpt_ComponentDialogDescriptionTextWithExpander.FindViewById<TextView>(Resource.Id.textView_description_ComponentDialogDescriptionTextWithExpander);
                textView_Description_ComponentDialogDescriptionTextWithExpander.Id = View.GenerateViewId();
                textView_Description_ComponentDialogDescriptionTextWithExpander.Text = ((Comm_SendModes)rcptMode).ToString();
                EditText editText_Description_ComponentDialogDescriptionTextWithExpander = view_Rcpt_ComponentDialogDescriptionTextWithExpander.FindViewById<EditText>(Resource.Id.editText_description_ComponentDialogDescriptionTextWithExpander);
                editText_Description_ComponentDialogDescriptionTextWithExpander.Id = View.GenerateViewId();
                editText_Description_ComponentDialogDescriptionTextWithExpander.SetTextIsSelectable(true);
                if (!string.IsNullOrEmpty(address))
                {
                    editText_Description_ComponentDialogDescriptionTextWithExpander.Text = address;
                }
                ImageView imageView_Expander_ComponentDialogDescriptionTextWithExpander = view_Rcpt_ComponentDialogDescriptionTextWithExpander.FindViewById<ImageView>(Resource.Id.imageView_expander_ComponentDialogDescriptionTextWithExpander);

                imageView_Expander_ComponentDialogDescriptionTextWithExpander.Id = View.GenerateViewId();
                // The lambda captures isExpanded as it was when the row was built. A click hands
                // that value to the expander handler, which calls ExpandRcpt with the opposite
                // value. Example: a row built collapsed (false) rebuilds the list expanded (true)
                // on click, and the new first row carries true, so the next click collapses it
                // again.
                imageView_Expander_ComponentDialogDescriptionTextWithExpander.Click += (imageViewSender, imageViewEventArgs) => ImageView_Expander_ComponentDialogDescriptionTextWithExpander_Click(imageViewSender, imageViewEventArgs, isExpanded);

                // Set Data to created Component.
                if (!string.IsNullOrEmpty(address))
                {
                    editText_Description_ComponentDialogDescriptionTextWithExpander.Text = address;
                }


                // Set Layout for dynamicLinearLayout - Layout of the Messagedescription with Text option.
                LinearLayout.LayoutParams linearLayout_Msg_Description_Layout_Rcpt = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                // 10 px top margin, the same as the other text rows.
                linearLayout_Msg_Description_Layout_Rcpt.SetMargins(0, 10, 0, 0);
                // Asign Layout to dynamicLinearLayout - Layout of the Messagedescription with Text option.
                linearLayout_Item_ComponentDialogDescriptionTextWithExpander.LayoutParameters = linearLayout_Msg_Description_Layout_Rcpt;
                // Get LinearLayout of the recipients - Layout with which you work.
                LinearLayout linearLayout_MsgDetails_Recipients = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_MsgDetails_Recipients);
                // Clearing here is what makes this row the first and only one before any
                // multi-mode rows are appended.
                linearLayout_MsgDetails_Recipients.RemoveAllViews();
                // Add new Component to LinearLayout.
                (linearLayout_Item_ComponentDialogDescriptionTextWithExpander.Parent as ViewGroup)?.RemoveView(linearLayout_Item_ComponentDialogDescriptionTextWithExpander);
                linearLayout_MsgDetails_Recipients.AddView(linearLayout_Item_ComponentDialogDescriptionTextWithExpander);
                linearLayout_MsgDetails_Recipients.RefreshDrawableState();

                returnVal_ = true;
            }
            catch (Exception e)
            {
                string exceptionMsg_ = "Error in " + this.GetType().FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
            }

            return returnVal_;
        }

        /// <summary>
        /// Same pattern as the sender row, labelled GlobalConstants.Label_Date and kept on one
        /// line. The value is written by GetData, which also forces the date container visible.
        /// </summary>
        private void Add_Date_Component_ToView()
        {
            try
            {
                //Create CombinationComponent for Date.
                View view_Date_ComponentDialogDescriptionText = RS_DescriptionText.CreateDescriptionTextView(this);
                LinearLayout linearLayout_Item_ComponentDialogDescriptionText = view_Date_ComponentDialogDescriptionText.FindViewById<LinearLayout>(Resource.Id.linearLayout_item_ComponentDialogDescriptionText);
                linearLayout_Item_ComponentDialogDescriptionText.Id = View.GenerateViewId();
                TextView textView_Description_ComponentDialogDescriptionText = view_Date_ComponentDialogDescriptionText.FindViewById<TextView>(Resource.Id.textView_description_ComponentDialogDescriptionText);
                textView_Description_ComponentDialogDescriptionText.Id = View.GenerateViewId();
                textView_Description_ComponentDialogDescriptionText.Text = GlobalConstants.Label_Date;
                EditText editText_Description_ComponentDialogDescriptionText = view_Date_ComponentDialogDescriptionText.FindViewById<EditText>(Resource.Id.editText_description_ComponentDialogDescriptionText);
                // The fixed DateComponentId is what GetData uses to find and fill this field.
                editText_Description_ComponentDialogDescriptionText.Id = DateComponentId;
                editText_Description_ComponentDialogDescriptionText.SetSingleLine(true);
                editText_Description_ComponentDialogDescriptionText.SetTextIsSelectable(true);

                // Set Layout for dynamicLinearLayout
                LinearLayout.LayoutParams linearLayout_Date_Layout_ = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                linearLayout_Date_Layout_.SetMargins(0, 10, 0, 0);
                // Asign Layout to dynamicLinearLayout
                linearLayout_Item_ComponentDialogDescriptionText.LayoutParameters = linearLayout_Date_Layout_;

                // Get LinearLayout of the date
                LinearLayout linearLayout_MsgDetails_Date = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_MsgDetails_Date);
                linearLayout_MsgDetails_Date.RemoveAllViews();

                // Add new Component to LinearLayout.
                (linearLayout_Item_ComponentDialogDescriptionText.Parent as ViewGroup)?.RemoveView(linearLayout_Item_ComponentDialogDescriptionText);
                linearLayout_MsgDetails_Date.AddView(linearLayout_Item_ComponentDialogDescriptionText);

            }
            catch (Exception e)
            {
                string exceptionMsg_ = "Error in " + this.GetType().FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
            }
        }

        /// <summary>
        /// Appends one attachment row to the attachments container without clearing it; GetData
        /// clears the container before its loop. The row shows the imageRecource drawable as
        /// preview, plus the attachment's Name and its Size as formatted by
        /// DataUtil.ConvertByteToMegabyteAsStringWithUnits. Its menu icon opens the per-attachment
        /// popup.
        /// </summary>
        private void Add_Attachment_Component_ToView(int imageRecource, MessageAttachName messageAttachName)
        {
            try
            {
                View view_Attachment_ComponentDialogAttachments = RS_Attachment.CreateAttachmentView(this);
                LinearLayout linearLayout_Item_ComponentDialogAttachments = view_Attachment_ComponentDialogAttachments.FindViewById<LinearLayout>(Resource.Id.linearLayout_item_ComponentDialogAttachments);
                linearLayout_Item_ComponentDialogAttachments.Id = View.GenerateViewId();
                ImageView imageView_Preview_ComponentDialogAttachments = view_Attachment_ComponentDialogAttachments.FindViewById<ImageView>(Resource.Id.imageView_preview_ComponentDialogAttachments);
                // The preview and menu image views must have their new ids before the
                // RelativeLayout rules below are built. AddRule stores the id value at the moment
                // it is called, so a later id change would leave the rules pointing at the old id.
                imageView_Preview_ComponentDialogAttachments.Id = View.GenerateViewId();
                imageView_Preview_ComponentDialogAttachments.SetImageResource(imageRecource);
                LinearLayout linearLayout_AttachInfo_ComponentDialogAttachments = view_Attachment_ComponentDialogAttachments.FindViewById<LinearLayout>(Resource.Id.linearLayout_attachInfo_ComponentDialogAttachments);
                linearLayout_AttachInfo_ComponentDialogAttachments.Id = View.GenerateViewId();
                TextView textView_AttachFileName_ComponentDialogAttachments = view_Attachment_ComponentDialogAttachments.FindViewById<TextView>(Resource.Id.textView_attachFileName_ComponentDialogAttachments);
                textView_AttachFileName_ComponentDialogAttachments.Id = View.GenerateViewId();
                textView_AttachFileName_ComponentDialogAttachments.Text = messageAttachName.Name;
                TextView textView_AttachFileSize_ComponentDialogAttachments = view_Attachment_ComponentDialogAttachments.FindViewById<TextView>(Resource.Id.textView_attachFileSize_ComponentDialogAttachments);
                textView_AttachFileSize_ComponentDialogAttachments.Id = View.GenerateViewId();
                textView_AttachFileSize_ComponentDialogAttachments.Text = DataUtil.ConvertByteToMegabyteAsStringWithUnits(messageAttachName.Size);
                ImageView imageView_componentMenu_ComponentDialogAttachments = view_Attachment_ComponentDialogAttachments.FindViewById<ImageView>(Resource.Id.imageView_componentMenu_ComponentDialogAttachments);
                imageView_componentMenu_ComponentDialogAttachments.Id = View.GenerateViewId();
                imageView_componentMenu_ComponentDialogAttachments.Click += (imageViewSender, imageViewEventArgs) => ImageView_ComponentMenu_ComponentDialogAttachments_Click(imageViewSender, imageViewEventArgs, imageView_componentMenu_ComponentDialogAttachments.Id, messageAttachName);

                //Set Layout Parameters

                LinearLayout.LayoutParams layoutParams_linearLayout_item_ComponentDialogAttachments = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                // 50 px gap between attachment rows, larger than the 10 px used for the text rows.
                layoutParams_linearLayout_item_ComponentDialogAttachments.SetMargins(0, 50, 0, 0);
                linearLayout_Item_ComponentDialogAttachments.LayoutParameters = layoutParams_linearLayout_item_ComponentDialogAttachments;

                // The preview is fixed at 150 by 150 px and pinned to the left edge of its
                // RelativeLayout parent.
                RelativeLayout.LayoutParams layoutParams_imageView_preview_ComponentDialogAttachments = new RelativeLayout.LayoutParams(150, 150);
                layoutParams_imageView_preview_ComponentDialogAttachments.AddRule(LayoutRules.AlignParentLeft);
                imageView_Preview_ComponentDialogAttachments.LayoutParameters = layoutParams_imageView_preview_ComponentDialogAttachments;

                // The name/size block sits between the preview and the menu icon and is stretched
                // to the preview's top and bottom edges, so the text stays within the preview's
                // 150 px height.
                RelativeLayout.LayoutParams layoutParams_linearLayout_attachInfo_ComponentDialogAttachments = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                layoutParams_linearLayout_attachInfo_ComponentDialogAttachments.AddRule(LayoutRules.LeftOf, imageView_componentMenu_ComponentDialogAttachments.Id);
                layoutParams_linearLayout_attachInfo_ComponentDialogAttachments.AddRule(LayoutRules.RightOf, imageView_Preview_ComponentDialogAttachments.Id);
                layoutParams_linearLayout_attachInfo_ComponentDialogAttachments.AddRule(LayoutRules.AlignBottom, imageView_Preview_ComponentDialogAttachments.Id);
                layoutParams_linearLayout_attachInfo_ComponentDialogAttachments.AddRule(LayoutRules.AlignTop, imageView_Preview_ComponentDialogAttachments.Id);
                linearLayout_AttachInfo_ComponentDialogAttachments.LayoutParameters = layoutParams_linearLayout_attachInfo_ComponentDialogAttachments;

                // The menu icon is 100 by 100 px on the right edge and aligned top and bottom to
                // the preview. Since the preview is taller, both alignments together stretch the
                // icon's box to 150 px.
                RelativeLayout.LayoutParams layoutParams_imageView_componentMenu_ComponentDialogAttachments = new RelativeLayout.LayoutParams(100, 100);
                layoutParams_imageView_componentMenu_ComponentDialogAttachments.AddRule(LayoutRules.AlignParentRight);
                layoutParams_imageView_componentMenu_ComponentDialogAttachments.AddRule(LayoutRules.AlignBottom, imageView_Preview_ComponentDialogAttachments.Id);
                layoutParams_imageView_componentMenu_ComponentDialogAttachments.AddRule(LayoutRules.AlignTop, imageView_Preview_ComponentDialogAttachments.Id);
                imageView_componentMenu_ComponentDialogAttachments.LayoutParameters = layoutParams_imageView_componentMenu_ComponentDialogAttachments;

                // Get LinearLayout of the attachments
                LinearLayout linearLayout_MsgDetails_Attachments = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_MsgDetails_Attachments);
                (linearLayout_Item_ComponentDialogAttachments.Parent as ViewGroup)?.RemoveView(linearLayout_Item_ComponentDialogAttachments);
                // No RemoveAllViews here, so every call adds one more row. Calling it twice for
                // the same attachment without clearing shows that attachment twice.
                linearLayout_MsgDetails_Attachments.AddView(linearLayout_Item_ComponentDialogAttachments);
            }
            catch (Exception e)
            {
                string exceptionMsg_ = "Error in " + this.GetType().FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
            }
        }

        /// <summary>
        /// Shows MainActivity's task bar and sets its text to "Document-No. " followed by the
        /// selected message's ReferencenNo, for example "Document-No. 1234" for reference 1234.
        /// With no selected message the text is the empty string. The four other task bar arguments
        /// are passed as null.
        /// </summary>
        private void SetInformationArea()
        {
            try
            {
                // Activity is null while the fragment is detached, and then nothing is done. The
                // cast throws InvalidCastException if the host is another activity type, and the
                // catch below reports it.
                Activity activity_ = Activity;

                if (activity_ != null)
                {
                    MainActivity mainActivity_ = (MainActivity)activity_;

                    if (mainActivity_ != null)
                    {
                        Message selectedMessage_ = MessagesViewModel.SelectedMessage;
                        string taskBarInformation_ = string.Empty;

                        if (selectedMessage_ != null)
                        {
                            taskBarInformation_ += ("Document-No. " + selectedMessage_.ReferencenNo.ToString());
                        }

                        // The task bar is made visible before its text and action are set.
                        mainActivity_.SetVisibilityOnTaskBar(true);
                        mainActivity_.UpdateTaskBarAndSetAction(taskBarInformation_, null, null, null, null);
                    }
                }
            }
            catch (Exception ex)
            {
                string exceptionMsg_ = "Error in " + this.GetType().FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
            }
        }

        /// <summary>
        /// GetData - get Information from to the current Message object.
        /// </summary>
        private void GetData()
        {
            // Renders MessagesViewModel.SelectedMessage into the rows built by OnResume, reading
            // it once at entry. With no selected message nothing changes and the previous content
            // stays. The order is: attachment names, sender, recipients, subject, date, body,
            // attachment rows, read state, cache update, task bar.
            Message selectedMessage_;

            try
            {
                selectedMessage_ = MessagesViewModel.SelectedMessage;

                if (selectedMessage_ != null)
                {
                    string sqlQuery_ = null;

                    //Try LocalData first
                    if (selectedMessage_.Attachments)
                    {
                        // Only messages flagged with Attachments are checked. If AttachNames is
                        // already filled, both the local query and the server fetch are skipped.
                        if (selectedMessage_.AttachNames == null || selectedMessage_.AttachNames.Count == 0)
                        {
                            // The query names its table and column with nameof, so they follow the
                            // MessageAttachName class and its MessageId property. The message ID
                            // is inserted between quotes. The result is stored on the message
                            // object, so later calls find the list filled.
                            sqlQuery_ = string.Format("SELECT * FROM {0} WHERE {1}='{2}'", nameof(MessageAttachName), nameof(MessageAttachName.MessageId), selectedMessage_.ID);
                            selectedMessage_.AttachNames = MessagesViewModel.MessageAttachNameLayer.GetRecordsBySQLQuery(sqlQuery_);

                            // An empty local result starts a server fetch on a pool thread.
                            // GetData does not wait for it: the code below renders the message now
                            // with the attachments section hidden, and the callback re-renders
                            // when data arrives.
                            if ((selectedMessage_.AttachNames == null || selectedMessage_.AttachNames.Count == 0))
                            {
                                try
                                {
                                    // The lambda's parameter receives the work item's state object
                                    // and is not used.
                                    ThreadPool.QueueUserWorkItem(MessageDetailsFragment_GetData_RunActionInThread =>
                                    {
                                        try
                                        {
                                            // HTML text is requested only when the device setting
                                            // IsHtmlTextEnabled is on. A null result leaves the
                                            // screen as first rendered.
                                            Message newMessage_ = MessageDataLayer.getInstance().GetMessage(BaseSystemData.DeviceData.DeviceID, selectedMessage_.ID, BaseSystemData.DeviceData.IsHtmlTextEnabled);

                                            if (newMessage_ != null)
                                            {
                                                //Update UI - Update may blocks thread, so call it from UI Thread.
                                                Action action_Insert = (() =>
                                                {
                                                    try
                                                    {
                                                        // The insert and the swap of the selected message
                                                        // run on the UI thread, as the comment above says.
                                                        // The recursive GetData runs only when the server
                                                        // returned attachment names, so it finds them filled.
                                                        MessageDataLayer.getInstance().InsertOrReplaceMessage(newMessage_, true);
                                                        // After this assignment, later reads of
                                                        // SelectedMessage in this fragment see the fetched
                                                        // object, not the one captured at the start of the
                                                        // outer GetData.
                                                        MessagesViewModel.SelectedMessage = newMessage_;
                                                        // Refresh the view with the new message.
                                                        if (newMessage_.AttachNames != null && newMessage_.AttachNames.Count > 0)
                                                        {
                                                            // The nested call does not fetch again, since it
                                                            // finds AttachNames filled, skips the fetch branch
                                                            // and draws the attachment rows.
                                                            GetData();
                                                        }
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        string exceptionMsg_ = "Error in " + this.GetType().FullName + ".FillComponentsWithData (Action): " + ex.Message + Environment.NewLine + ex.StackTrace;
                                                        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
                                                    }
                                                }
                                                );

                                                // The action touches views and the selected message
                                                // that UI code reads, so it is posted to the UI
                                                // thread instead of running on the pool thread.
                                                DataUtil.RunActionOnUiThread(Activity, action_Insert);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            string exceptionMsg_ = "Error in " + this.GetType().FullName + ".FillComponentsWithData (ThreadPool inside): " + ex.Message + Environment.NewLine + ex.StackTrace;
                                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
                                        }
                                    }
                                    );
                                }
                                catch (Exception ex)
                                {
                                    // This catch only covers queueing the work item. Exceptions
                                    // inside the work item are handled by its own catch and never
                                    // reach this point.
                                    string exceptionMsg_ = "Error in " + this.GetType().FullName + ".FillComponentsWithData (ThreadPool outside): " + ex.Message + Environment.NewLine + ex.StackTrace;
                                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
                                }
                            }
                        }
                    }

                    //Show or hide the sender component, when "sender name" is empty or null

                    string messageSenderInformations_ = string.Empty;

                    // SenderName wins and Sender is the fallback, and text of only spaces counts
                    // as empty. Example: SenderName "  " with a non-empty Sender displays Sender.
                    if (!string.IsNullOrWhiteSpace(selectedMessage_.SenderName))
                    {
                        messageSenderInformations_ = selectedMessage_.SenderName;
                    }
                    else if (!string.IsNullOrWhiteSpace(selectedMessage_.Sender))
                    {
                        messageSenderInformations_ = selectedMessage_.Sender;
                    }

                    // When both sender fields are blank the whole sender container is hidden
                    // instead of showing an empty row.
                    if (!string.IsNullOrWhiteSpace(messageSenderInformations_))
                    {
                        View.FindViewById<LinearLayout>(Resource.Id.linearLayout_MsgDetails_Senders).Visibility = ViewStates.Visible;

                        // The lookup returns null if OnResume failed to build the row, and then
                        // the container is shown without text being written.
                        EditText editText_Description_ComponentDialogDescriptionText = View.FindViewById<EditText>(SenderComponentId);
                        if (editText_Description_ComponentDialogDescriptionText != null)
                        {
                            editText_Description_ComponentDialogDescriptionText.Text = messageSenderInformations_;
                        }
                    }
                    else
                    {
                        View.FindViewById<LinearLayout>(Resource.Id.linearLayout_MsgDetails_Senders).Visibility = ViewStates.Gone;
                    }

                    // Recipients come from the local table only when the object has none. The list
                    // is stored on the message, so the expander, the menu and the reply-all path
                    // reuse it.
                    if (selectedMessage_.Rcpt == null || selectedMessage_.Rcpt.Count == 0)
                    {
                        sqlQuery_ = string.Format("SELECT * FROM {0} WHERE {1}='{2}'", nameof(MessageRcpt), nameof(MessageRcpt.MessageId), selectedMessage_.ID);
                        selectedMessage_.Rcpt = MessagesViewModel.MessageRcptLayer.GetRecordsBySQLQuery(sqlQuery_);
                    }

                    //Add new to LinearLayout.
                    ExpandRcpt(selectedMessage_.Rcpt, false);

                    // A blank subject hides the subject container. Otherwise its text goes into
                    // the row found by SubjectComponentId.
                    if (!string.IsNullOrWhiteSpace(selectedMessage_.Subject))
                    {
                        View.FindViewById<LinearLayout>(Resource.Id.linearLayout_MsgDetails_Subject).Visibility = ViewStates.Visible;

                        EditText editText_Description_ComponentDialogDescriptionText = View.FindViewById<EditText>(SubjectComponentId);
                        if (editText_Description_ComponentDialogDescriptionText != null)
                        {
                            editText_Description_ComponentDialogDescriptionText.Text = selectedMessage_.Subject;
                        }
                    }
                    else
                    {
                        View.FindViewById<LinearLayout>(Resource.Id.linearLayout_MsgDetails_Subject).Visibility = ViewStates.Gone;
                    }

                    // The date container is always shown, unlike sender and subject.
                    View.FindViewById<LinearLayout>(Resource.Id.linearLayout_MsgDetails_Date).Visibility = ViewStates.Visible;
                    EditText editText_Date_ComponentDialogDescriptionText = View.FindViewById<EditText>(DateComponentId);
                    if (editText_Date_ComponentDialogDescriptionText != null)
                    {
                        // DateTime.ToLocalTime treats a value of Unspecified kind as UTC. The
                        // short date and short time patterns come from the current culture and are
                        // joined with one space.
                        editText_Date_ComponentDialogDescriptionText.Text = selectedMessage_.Date.ToLocalTime().ToShortDateString() + " " + selectedMessage_.Date.ToLocalTime().ToShortTimeString();
                    }


                    // WEB VIEW DATA
                    WebView webView_MsgWebView = View.FindViewById<WebView>(Resource.Id.webView_msgWebView_MsgDetailsView);
                    // Exactly one of the two body views is visible. Non-empty HtmlText goes to the
                    // WebView and otherwise Text goes to the TextView.
                    TextView messageText_MsgWebView = View.FindViewById<TextView>(Resource.Id.textView_messageText_MsgDetailsView);
                    if (!String.IsNullOrEmpty(selectedMessage_.HtmlText))
                    {
                        // ClearView drops the previous message's page before loading. JavaScript
                        // is switched off before the HTML is loaded, and the empty base URL means
                        // relative links in the HTML have no base to resolve against.
                        webView_MsgWebView.ClearView();
                        webView_MsgWebView.Settings.JavaScriptEnabled = false;
                        webView_MsgWebView.LoadDataWithBaseURL("", selectedMessage_.HtmlText, "text/html", "UTF-8", "");
                        webView_MsgWebView.Visibility = ViewStates.Visible;
                        messageText_MsgWebView.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        // The plain-text branch also hides the WebView, so a message without HTML
                        // never shows the page of the previous message.
                        messageText_MsgWebView.Text = selectedMessage_.Text;
                        messageText_MsgWebView.Visibility = ViewStates.Visible;
                        webView_MsgWebView.Visibility = ViewStates.Gone;
                    }

                    // The rows are rebuilt only when the flag is set and names are present. The
                    // container is cleared first, and every attachment gets the same generic
                    // attachment icon.
                    if (selectedMessage_.Attachments && selectedMessage_.AttachNames != null && selectedMessage_.AttachNames.Count > 0)
                    {
                        View.FindViewById<LinearLayout>(Resource.Id.linearLayout_MsgDetails_Attachments).Visibility = ViewStates.Visible;

                        View.FindViewById<LinearLayout>(Resource.Id.linearLayout_MsgDetails_Attachments).RemoveAllViews();
                        foreach (MessageAttachName messageAttachName in selectedMessage_.AttachNames)
                        {
                            Add_Attachment_Component_ToView(Resource.Drawable.ic_action_attachment_black_hdpi, messageAttachName);
                        }
                    }
                    else
                    {
                        View.FindViewById<LinearLayout>(Resource.Id.linearLayout_MsgDetails_Attachments).Visibility = ViewStates.Gone;
                    }
                    // Reached each time GetData renders a message, which includes each
                    // previous/next move and each re-render after the background fetch.
                    MessagesViewModel.SetMessageReadStateToTransferQueue();
                    // The condition holds whenever either list is non-empty, not only when this
                    // call loaded it, so the replacement can run on every render of such a
                    // message.
                    if ((selectedMessage_.AttachNames != null && selectedMessage_.AttachNames.Count > 0) || (selectedMessage_.Rcpt != null && selectedMessage_.Rcpt.Count > 0))
                    {
                        //Replace and "cache" message in SelectedMessages and FilteredMessages
                        MessagesViewModel.ReplaceMessage(selectedMessage_, false);
                    }
                    //Set title/info on taskbar
                    SetInformationArea();
                }
            }
            catch (Exception ex)
            {
                string exceptionMsg_ = "Error in " + this.GetType().FullName + ".FillComponentsWithData: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
            }
        }

        /// <summary>
        /// Rebuilds the recipients container from scratch. Collapsed, only the first recipient is
        /// shown, as the row with the expander. Expanded, the first recipient takes that row and
        /// each further recipient gets a plain row. Example: three recipients give three rows
        /// expanded and one row collapsed. A null or empty list hides the container.
        /// </summary>
        private void ExpandRcpt(List<MessageRcpt> rcpt, bool isExpanded)
        {
            try
            {
                LinearLayout linearLayout_MsgDetails_Recipients = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_MsgDetails_Recipients);
                // The container is cleared here as well as inside the single-mode builder, so
                // stale rows are removed even when the list turns out to be empty.
                linearLayout_MsgDetails_Recipients.RemoveAllViews();

                if (rcpt != null && rcpt.Count > 0)
                {
                    linearLayout_MsgDetails_Recipients.Visibility = ViewStates.Visible;

                    //Add new to LinearLayout.

                    if (isExpanded)
                    {
                        // isFirst_ makes sure the single-mode builder, which clears the container,
                        // runs before any multi-mode row is appended.
                        bool isFirst_ = true;
                        foreach (MessageRcpt messageRcpt_i in rcpt)
                        {
                            if (isFirst_)
                            {
                                Add_Rcpt_ComponentSingleMode_ToView(messageRcpt_i.RcptMode, messageRcpt_i.Address, messageRcpt_i.ID.ToString(), isExpanded);
                                isFirst_ = false;
                            }
                            else
                            {
                                Add_Rcpt_ComponentMultiMode_ToView(messageRcpt_i.RcptMode, messageRcpt_i.Address, messageRcpt_i.ID.ToString());
                            }
                        }
                    }
                    else
                    {
                        // FirstOrDefault cannot return null for lack of items, since Count > 0 was
                        // checked above. It returns null only when the list's first element is
                        // itself null.
                        MessageRcpt firstMessageRcpt_ = rcpt.FirstOrDefault();
                        if (firstMessageRcpt_ != null)
                        {
                            Add_Rcpt_ComponentSingleMode_ToView(firstMessageRcpt_.RcptMode, firstMessageRcpt_.Address, firstMessageRcpt_.ID.ToString(), isExpanded);
                        }
                    }
                }
                else
                {
                    linearLayout_MsgDetails_Recipients.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                string exceptionMsg_ = "Error in " + this.GetType().FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
            }
        }

     

        /// <summary>
        /// Holds back the editor until the person configuration is loaded. If GlobalConfigPerson
        /// already has entries, SetNewMessage runs at once. Otherwise RS_ProgressDialog receives a
        /// polling action and a completion action.
        /// </summary>
        private void GetBaseDataForNewMessage(ClientEnums.MainMenu_MessageDetails? selectedAction)
        {
            List<SELDANOR.MobileData.DataObjects.Config.SystemConfig> globalConfigPerson_;

            try
            {
                // Check if db has finishest copy Person Datas to local db
                globalConfigPerson_ = BaseSystemData.System5MobileBackroundServices.GlobalConfigDataLayer.GlobalConfigPerson;
                // Null and empty are treated alike: both start the wait.
                if (globalConfigPerson_ == null || globalConfigPerson_.Count == 0)
                {
                    RS_ProgressDialog.CreateProgressDialogAndRepeatActionUntilConditionsSuccessful(Activity,
                          new Action(() =>
                          {
                              // Polls up to 61 times, for i from 0 to 60 inclusive, sleeping 1000
                              // ms after each failed check, so it gives up after roughly 61
                              // seconds. Each check writes the captured variable, and the
                              // completion action reads that value.
                              for (int i = 0; i <= 60; i++)
                              {
                                  globalConfigPerson_ = BaseSystemData.System5MobileBackroundServices.GlobalConfigDataLayer.GlobalConfigPerson;
                                  if (globalConfigPerson_ != null && globalConfigPerson_.Count > 0)
                                  {
                                      break;
                                  }
                                  Thread.Sleep(1000);
                              }
                          }),
                          new Action(() =>
                          {
                              // If the list is still empty when polling ends, the action is
                              // dropped silently and no editor opens.
                              if (globalConfigPerson_ != null && globalConfigPerson_.Count > 0)
                              {
                                  SetNewMessage(selectedAction);
                              }
                          })
                    );
                }
                else
                {
                    SetNewMessage(selectedAction);
                }
            }
            catch (Exception ex)
            {
                string exceptionMsg_ = "Error in " + this.GetType().FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
            }
        }

        //SetEditMessage
        private void SetNewMessage(ClientEnums.MainMenu_MessageDetails? selectedAction)
        {
            // Copies the selected message into the editor for the chosen action, then adjusts
            // sender, header, footer, subject, recipients and attachments, and finally navigates.
            // A null action, or a false result from CopyMessageForEditing, leaves everything
            // unchanged.
            try
            {
                if (selectedAction != null)
                {

                    bool isCopy_ = EditorViewModel.CopyMessageForEditing(MessagesViewModel.SelectedMessage, selectedAction);

                    if (isCopy_)
                    {
                        MobileApps.Data.DataObjects.DeviceSystem.DeviceConfig deviceData_ = BaseSystemData.DeviceData;
                        // The original sender's id is read once and used both for the
                        // internal-user check and as the person id of the reply recipient.
                        Guid senderPersonId_ = MessagesViewModel.SelectedMessage.SenderID;

                        // Holds the result of UserConfigViewModel.IsInternalUser for the original
                        // sender. The preset-sender condition below and both reply branches depend
                        // on this value.
                        bool checkHasExternalUsers_ = UserConfigViewModel.IsInternalUser(senderPersonId_);
                        // User an own Email should email only the use the Internal Email aktive EmailAdress
                        if (deviceData_ != null && deviceData_.PresetSender && !checkHasExternalUsers_)
                        {
                            // The sender is preselected from the recipients only when the device
                            // has PresetSender on and the check above returned false.
                            EditorViewModel.SelectSenderFromRcpt(MessagesViewModel.SelectedMessage);
                        }

                        if (deviceData_.ReplyOrEditWithHeader)
                        {
                            // The header takes sender and subject from the EditTexts as GetData
                            // displayed them, not from the message object. The sender part
                            // therefore matches the shown text, which is SenderName or, failing
                            // that, Sender.
                            EditorViewModel.ReplyOrEditWithHeader(((EditText)View.FindViewById(SenderComponentId)).Text, MessagesViewModel.SelectedMessage.Rcpt, ((EditText)View.FindViewById(SubjectComponentId)).Text, MessagesViewModel.SelectedMessage.Date);
                        }

                        //Check if Message should be editet or replied.
                        if (selectedAction != ClientEnums.MainMenu_MessageDetails.Edit_Message)
                        {
                            // The footer is added for every action except Edit_Message, so
                            // forward, reply and reply-all get it.
                            EditorViewModel.UpdateMessageTextWithFooter();
                        }

                        if (selectedAction == ClientEnums.MainMenu_MessageDetails.Reply_All_Message || selectedAction == ClientEnums.MainMenu_MessageDetails.Reply_Message)
                        {
                            // Reply and reply-all adjust the subject and add the original sender
                            // as a To recipient. Forward and edit skip this whole block.
                            EditorViewModel.UpdateSubjectForReply();

                            //Add Sender (as rcpt).
                            int rcptMode = 0;
                            string name = string.Empty;
                            // Branch reads as internal sender: service Internal with no name. Otherwise
                            // it is service Email with the Sender address as name. The value goes into
                            // the recipient's Service, the send mode is To.
                            if (checkHasExternalUsers_)
                            {
                                rcptMode = (int)Client_CommServices.Internal;
                            }
                            else
                            {
                                rcptMode = (int)Client_CommServices.Email;
                                name = MessagesViewModel.SelectedMessage.Sender;
                            }

                            // The recipient is built with Guid.Empty as its second id, the
                            // sender's key and name, the service chosen above and the To send
                            // mode.
                            NewMessageRcpt newRcpt_1_ = EditorViewModel.CreateNewBaseRcpt(senderPersonId_, Guid.Empty, name, MessagesViewModel.SelectedMessage.SenderKey, MessagesViewModel.SelectedMessage.SenderName, rcptMode, (int)Comm_SendModes.To);
                            EditorViewModel.InsertRcptToMessage(newRcpt_1_, false);

                            if (selectedAction == ClientEnums.MainMenu_MessageDetails.Reply_All_Message)
                            {
                                // Each original recipient that passes the filter below is copied
                                // into the editor message. The list comes from SelectedMessage,
                                // which GetData filled from the local table when needed.
                                foreach (MessageRcpt currentRcpt_i in MessagesViewModel.SelectedMessage.Rcpt)
                                {
                                    // Skips the original sender so they are not added twice. When
                                    // the first branch is taken it matches by id. Otherwise it
                                    // matches by address, ignoring case; a recipient without an
                                    // address is kept.
                                    if ((checkHasExternalUsers_ && currentRcpt_i.RcptID != newRcpt_1_.RcptID)
                                        || (!checkHasExternalUsers_ && !string.Equals(currentRcpt_i.Address, newRcpt_1_.Address, StringComparison.CurrentCultureIgnoreCase))
                                        )
                                    {
                                        // Each copy gets a new ID, while RcptID, Key, Name,
                                        // Address, RcptMode, RootID and Service are carried over,
                                        // so the copy keeps the original addressing.
                                        EditorViewModel.InsertRcptToMessage(new NewMessageRcpt() { Address = currentRcpt_i.Address, ID = Guid.NewGuid(), Key = currentRcpt_i.Key, Name = currentRcpt_i.Name, RcptID = currentRcpt_i.RcptID, RcptMode = currentRcpt_i.RcptMode, RootID = currentRcpt_i.RootID, Service = currentRcpt_i.Service }, false);
                                    }
                                }
                            }
                        }

                        //Update ViewModel
                        EditorViewModel.IndividualRcpt = BaseSystemData.DeviceData.IndividualMessages;
                        // IsNewMessage is set and temporary attachments are reset before the
                        // attachment question, so either answer starts from an empty temporary
                        // set.
                        EditorViewModel.IsNewMessage = true;
                        AttachmentsViewModel.ResetAllTempAttachments();

                        // With attachments, the user is asked whether to carry them over. OK first
                        // adds the original AttachNames to OriginalMessageAttachments and then
                        // navigates. Cancel navigates without them. Both answers open the editor.
                        if (MessagesViewModel.SelectedMessage != null && MessagesViewModel.SelectedMessage.Attachments)
                        {
                            // Show Message with Input
                            SELDANOR.MobileApps.UI.Controls.RS_YesNoCancel.CreateOKCancelDialogAndDoAction(Activity, ClientEnums.Notification_State.Information, GlobalConstants.SecurityQuestion_WithAttachments, new Action(() => {
                                AttachmentsViewModel.OriginalMessageAttachments.AddRange(MessagesViewModel.SelectedMessage.AttachNames);
                                NavigateToEditor();
                            }), new Action(() => NavigateToEditor()));
                        }
                        else
                        {
                            NavigateToEditor();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string exceptionMsg_ = "Error in " + this.GetType().FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
            }
        }

        /// <summary>
        /// Sets the editor flags, then selects the action bar tab whose Tag equals 3. If no tab
        /// matches, nothing is selected, but PreventOverrideMessage and CalledFragment stay set.
        /// </summary>
        private void NavigateToEditor()
        {
            try
            {
                if (Activity != null)
                {
                    //Has to be called before SelectTab
                    EditorViewModel.PreventOverrideMessage = true;
                    EditorViewModel.CalledFragment = this;

                    #region Navigate to Editor
                    Android.App.ActionBar.Tab editorTab = null;

                    // The editor tab is found by its Tag value, not by its position, so the lookup
                    // still works after tabs are reordered as long as the tag stays 3.
                    int indexOfEditorActionTab = 3;

                    // Iterrate through all Actionbartabs to find the EditorTab.
                    for (int i = 0; i < Activity.ActionBar.TabCount; i++)
                    {
                        Android.App.ActionBar.Tab tab = Activity.ActionBar.GetTabAt(i);
                        // The Tag is unboxed straight to int, so every tab inspected before a
                        // match needs an integer tag.
                        if ((int)tab.Tag == indexOfEditorActionTab)
                        {
                            editorTab = tab;
                            break;
                        }
                    }

                    if (editorTab != null)
                    {
                        Activity.ActionBar.SelectTab(editorTab);
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                string exceptionMsg_ = "Error in " + this.GetType().FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
            }
        }

        #endregion

        #region ClickEvents
        /// <summary>
        ///  Button_Next_MsgDetailsView_Click - Select Next Message in Messagelist.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Next_MsgDetailsView_Click(object sender, EventArgs e)
        {
            // Next selects the entry at MessagePosition - 1 in the current list. Example:
            // MessagePosition 4 shows index 3; at MessagePosition 0 the index is -1 and nothing
            // happens. This handler does not assign MessagePosition itself, only SelectedMessage
            // and GridViewFirstVisiblePosition.
            if (!IsFunctionInUse)
            {
                IsFunctionInUse = true;
                try
                {
                    // The list defaults to empty. It becomes FilteredMessages if that is
                    // non-empty, otherwise SelectedMessages if that is non-empty, and only when a
                    // message is currently selected. With no selection the handler does nothing.
                    List<Message> currentMessages_ = new List<Message>();
                    List<Message> filteredMessages_ = MessagesViewModel.FilteredMessages;
                    List<Message> selectedMessages_ = MessagesViewModel.SelectedMessages;

                    //Which dataset should be shown?
                    if (MessagesViewModel.SelectedMessage != null)
                    {
                        //Preferr Filtered over Selected if exists
                        if (filteredMessages_ != null && filteredMessages_.Count > 0)
                        {
                            currentMessages_ = filteredMessages_;
                        }
                        else if (selectedMessages_ != null && selectedMessages_.Count > 0)
                        {
                            currentMessages_ = selectedMessages_;
                        }
                    }

                    if (currentMessages_ != null && currentMessages_.Count > 0)
                    {
                        int position_ = MessagesViewModel.MessagePosition - 1;

                        // The lower bound is the only check here. The upper end cannot be exceeded
                        // by subtracting 1 from a position that was already inside the list.
                        if (position_ >= 0)
                        {
                            //Change Data
                            MessagesViewModel.SelectedMessage = currentMessages_[position_];
                            //Change GridViewPosition
                            MessagesViewModel.GridViewFirstVisiblePosition = position_;
                            //Refresh View
                            GetData();
                            // Scroll the ScrollViev to the top.
                            ScrollView view_ScrollView = View.FindViewById<ScrollView>(Resource.Id.scrollView_msgDetailsView);
                            // The scroll view is reset after GetData has filled the new content,
                            // so the new message opens at its top.
                            view_ScrollView.ScrollTo(0, 0);
                        }
                    }
                }
                catch (Exception ex)
                {
                    string exceptionMsg_ = "Error in " + this.GetType().FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine + ex.StackTrace;
                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
                }
                finally
                {
                    // The flag is cleared in finally, so an exception during the switch still lets
                    // later clicks through.
                    IsFunctionInUse = false;
                }
            }
        }

        /// <summary>
        ///  Button_Previous_MsgDetailsView_Click -  Select Previous Message in Messagelist.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Previous_MsgDetailsView_Click(object sender, EventArgs e)
        {
            // Previous selects the entry at MessagePosition + 1, bounded by the list's last index.
            // Example: with 5 messages, MessagePosition 3 shows index 4, while MessagePosition 4
            // gives 5, which exceeds 4, so nothing happens. The list is chosen as in the Next
            // handler.
            if (!IsFunctionInUse)
            {
                IsFunctionInUse = true;
                try
                {
                    List<Message> currentMessages_ = new List<Message>();
                    List<Message> filteredMessages_ = MessagesViewModel.FilteredMessages;
                    List<Message> selectedMessages_ = MessagesViewModel.SelectedMessages;

                    //Which dataset should be shown?
                    if (MessagesViewModel.SelectedMessage != null)
                    {
                        //Preferr Filtered over Selected if exists
                        if (filteredMessages_ != null && filteredMessages_.Count > 0)
                        {
                            currentMessages_ = filteredMessages_;
                        }
                        else if (selectedMessages_ != null && selectedMessages_.Count > 0)
                        {
                            currentMessages_ = selectedMessages_;
                        }
                    }

                    if (currentMessages_ != null && currentMessages_.Count > 0)
                    {
                        int position_ = MessagesViewModel.MessagePosition + 1;

                        // Negative positions are not checked here. Adding 1 to a position of at
                        // least -1 can only reach the lower bound, so the upper bound is the one
                        // that matters.
                        if (currentMessages_.Count - 1 >= position_)
                        {
                            //Change Data
                            MessagesViewModel.SelectedMessage = currentMessages_[position_];
                            //Change GridViewPosition
                            MessagesViewModel.GridViewFirstVisiblePosition = position_;
                            //Refresh View
                            GetData();
                            // Scroll the ScrollViev to the top.
                            ScrollView view_ScrollView = View.FindViewById<ScrollView>(Resource.Id.scrollView_msgDetailsView);
                            view_ScrollView.ScrollTo(0, 0);
                        }
                    }
                }
                catch (Exception ex)
                {
                    string exceptionMsg_ = "Error in " + this.GetType().FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine + ex.StackTrace;
                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
                }
                finally
                {
                    IsFunctionInUse = false;
                }
            }
        }

        /// <summary>
        /// Button_Menu_MsgDetailsView_Click - Create PopUpMenu for Context Actions.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Menu_MsgDetailsView_Click(object sender, EventArgs e)
        {
            // A new popup is built on every click from ClientEnums.MainMenu_MessageDetails through
            // RS_PopupMenu, and some entries are then hidden for the selected message. The
            // item-click handler is attached to each new popup.
            try
            {
                //Cast sender
                Button button_MenuView_MsgDetailsView = (Button)sender;
                //Method attribute contains Submethods.
                Type type = typeof(ClientEnums.MainMenu_MessageDetails);
                //Create PopupMenu
                PopupMenu popup_MsgDetailsView = RS_PopupMenu.CreatePopupMenu(new PopupMenu(Activity, button_MenuView_MsgDetailsView), type, true);

                //Hide "Respond to", if not an inbound message.
                Message message = MessagesViewModel.SelectedMessage;
                if (message != null)
                {
                    if (!message.Inbound)
                    {
                        // GetItem takes a position in the menu, not an item id, so these indices
                        // follow the order in which RS_PopupMenu created the items. Positions 2
                        // and 3 are hidden for messages that are not inbound.
                        popup_MsgDetailsView.Menu.GetItem(2).SetVisible(false);
                        popup_MsgDetailsView.Menu.GetItem(3).SetVisible(false);
                    }
                    if (!message.Attachments)
                    {
                        // Position 8 is hidden when the message has no attachments.
                        popup_MsgDetailsView.Menu.GetItem(8).SetVisible(false);
                    }

                    //Hide all edit relevant information if a recipient uses service 2
                    if (message.Rcpt.Exists((MessageRcpt i) => i.Service == 2))
                    {
                        // Positions 0 to 3 are hidden when any recipient has Service equal to 2.
                        // This check runs after the inbound check, so both can hide 2 and 3.
                        popup_MsgDetailsView.Menu.GetItem(2).SetVisible(false);
                        popup_MsgDetailsView.Menu.GetItem(3).SetVisible(false);
                        popup_MsgDetailsView.Menu.GetItem(0).SetVisible(false);
                        popup_MsgDetailsView.Menu.GetItem(1).SetVisible(false);
                    }

                    if (!string.IsNullOrEmpty(message.HtmlText))
                    {
                        // Position 9 is hidden when the message already carries HtmlText.
                        popup_MsgDetailsView.Menu.GetItem(9).SetVisible(false);
                    }
                }



                //Manage Event.
                popup_MsgDetailsView.MenuItemClick += new EventHandler<PopupMenu.MenuItemClickEventArgs>(ActionMessageDetailsPopupMenu_MenuItemClick);

                //Show popup.
                popup_MsgDetailsView.Show();

            }
            catch (Exception ex)
            {
                string exceptionMsg_ = "Error in " + this.GetType().FullName + ".button_menu_MsgDetailsView_Click: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
            }
        }

        /// <summary>
        /// ActionMessageDetailsPopupMenu_MenuItemClick - Execute Action from PopupMenu.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="menuItemClickEventArgs"></param>
        private void ActionMessageDetailsPopupMenu_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs menuItemClickEventArgs)
        {
            // Turns the clicked item into a MainMenu_MessageDetails action and runs it. The four
            // editor actions share one path. The other actions show dialogs, toasts or run
            // background work. The popup is dismissed at the end.
            try
            {
                //Cast sender
                PopupMenu popup_MsgDetailsView = (PopupMenu)sender;

                ClientEnums.MainMenu_MessageDetails? selectedAction_ = null;
                int itemId = menuItemClickEventArgs.Item.ItemId;

                if (itemId >= 0)
                {
                    // The item id is cast straight to the enum, so the ids must equal the enum
                    // values. A non-negative id with no matching member still becomes a value,
                    // matches none of the branches below, and only dismisses the popup.
                    selectedAction_ = (ClientEnums.MainMenu_MessageDetails)itemId;
                }

                if (selectedAction_ == null)
                {
                    return;
                }

                // Edit, forward, reply and reply-all all go through GetBaseDataForNewMessage,
                // which waits for person configuration and then fills the editor.
                if (selectedAction_ == ClientEnums.MainMenu_MessageDetails.Edit_Message ||
                    selectedAction_ == ClientEnums.MainMenu_MessageDetails.Forward_Message ||
                    selectedAction_ == ClientEnums.MainMenu_MessageDetails.Reply_All_Message ||
                    selectedAction_ == ClientEnums.MainMenu_MessageDetails.Reply_Message
                    )
                {
                    // PreventOverrideMessage is set by NavigateToEditor, so a message already in
                    // the editor triggers a warning first. Only OK continues; the cancel action is
                    // null.
                    if (EditorViewModel.PreventOverrideMessage)
                    {
                        SELDANOR.MobileApps.UI.Controls.RS_YesNoCancel.CreateOKCancelDialogAndDoAction(Activity, ClientEnums.Notification_State.Warning, GlobalConstants.SecurityQuestion_EditMessageAlreadyExists, new Action(() =>
                        {
                            GetBaseDataForNewMessage(selectedAction_);

                        }), null);
                    }
                    else
                    {
                        GetBaseDataForNewMessage(selectedAction_);
                    }
                }
                else if (selectedAction_ == ClientEnums.MainMenu_MessageDetails.Delete)
                {
                    //Security Question - "Delete" or "Delete only on this device"
                    Action securityAction = new Action(() =>
                    {
                        // Queues the deletion for the server (WS DeleteObject), then deletes it from the device too.
                        bool isDeleted_ = MessagesViewModel.SetMessageToTransferQueue(MessagesViewModel.SelectedMessage, SELDANOR.MobileData.Enums.Action.DocumentDelete) && MessageDataLayer.getInstance().DeleteMessage(MessagesViewModel.SelectedMessage);
                        // The && short-circuits: if queueing for the server fails, DeleteMessage
                        // is not called and the not-deleted toast is shown. Only full success
                        // navigates away from this fragment.
                        Toast.MakeText(Context, isDeleted_ ? GlobalConstants.Info_MessageIsDeleted : GlobalConstants.Info_MessageIsNotDeleted, ToastLength.Long).Show();
                        if (isDeleted_)
                        {
                            MessagesViewModel.NavigateToNextFragment();
                        }
                    });
                    // The question includes the selected message's ReferencenNo, for example
                    // "Delete Message (1234) ?" for reference 1234.
                    string securityQuestion = "Delete Message (" + MessagesViewModel.SelectedMessage.ReferencenNo.ToString() + ") ?";

                    // The dialog offers two actions: the first runs securityAction (server queue
                    // plus local delete), the second deletes only from the local database.
                    SELDANOR.MobileApps.UI.Controls.RS_Menu.CreateMenuDialogAndDoAction(Activity, ClientEnums.Notification_State.Warning, securityQuestion, GlobalConstants.ButtonText_Delete, securityAction, GlobalConstants.ButtonText_DeleteOnlyOnDevice, new Action(() =>

                    {
                        // The device-only path never queues anything for the server. It navigates
                        // away only when the local delete succeeds.
                        if (MessageDataLayer.getInstance().DeleteMessage(MessagesViewModel.SelectedMessage))
                        {
                            Toast.MakeText(Context, GlobalConstants.Info_MessageIsDeletedOnLocalDB, ToastLength.Long).Show();
                            MessagesViewModel.NavigateToNextFragment();
                        }
                        else
                        {
                            Toast.MakeText(Context, GlobalConstants.Info_MessageIsNotDeletedOnLocalDB, ToastLength.Long).Show();
                        }
                    }));
                }
                else if (selectedAction_ == ClientEnums.MainMenu_MessageDetails.Place_In_Folder)
                {
                    // do the actions in theard environment, so he app will dos not crashe later.
                    ThreadPool.QueueUserWorkItem((MessageDetailsFragment_Place_In_Folder) =>
                    {
                        // The filing call runs on a pool thread. SelectedMessage is read when the
                        // work item runs, not when the menu was clicked.
                        bool result_;

                        try
                        {
                            result_ = FolderViewModel.getInstance().CreateNewFilingContent(MessagesViewModel.SelectedMessage.ID, SELDANOR.MobileData.Enums.BusinessObjectTypes.MessageFolderEntry);

                            #region Check ResultReturn and Navigate to Fragment
                            // On the UI thread, success opens MessageFolderFragment. A false
                            // result closes nothing and shows nothing.
                            Activity.RunOnUiThread(() =>
                            {
                                try
                                {
                                    if (result_)
                                    {
                                        NavFragment.NavigateToFragment(Activity, new MobileApps.UI.Fragments.Message.MessageFolderFragment(), "MessageFolderFragment");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    string exceptionMsg_ = "Error in " + this.GetType().FullName + ".ActionMessageDetailsPopupMenu_MenuItemClick (Place_In_Folder/RunOnUiThread): " + ex.Message + Environment.NewLine + ex.StackTrace;
                                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
                                }
                            }
                            );
                            #endregion
                        }
                        catch (Exception ex)
                        {
                            string exceptionMsg_ = "Error in " + this.GetType().FullName + ".ActionMessageDetailsPopupMenu_MenuItemClick (Place_In_Folder/ThreadPool): " + ex.Message + Environment.NewLine + ex.StackTrace;
                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
                        }
                    }
                    );
                }
                else if (selectedAction_ == ClientEnums.MainMenu_MessageDetails.Add_To_Storage)
                {
                    // do the actions in theard environment, so he app will dos not crashe later.
                    ThreadPool.QueueUserWorkItem((MessageDetailsFragment_Add_To_Storage) =>
                    {
                        // CopyIntoStorage receives the MessageFolderEntry business object type as
                        // an int. On failure an alert is shown on the UI thread; success shows
                        // nothing.
                        try
                        {
                            //SAVE AS COPY
                            bool result_ = StorageViewModel.getInstance().CopyIntoStorage(MessagesViewModel.SelectedMessage.ID, (int)SELDANOR.MobileData.Enums.BusinessObjectTypes.MessageFolderEntry);

                            #region Check ResultReturn and Navigate to Fragment
                            Activity.RunOnUiThread(() =>
                            {
                                try
                                {
                                    if (!result_)
                                    {
                                        SELDANOR.MobileApps.UI.Controls.RS_Notification.CreateAlertNotification(Activity, ClientEnums.Notification_State.Warning, "Cannot add to storage!");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    string exceptionMsg_ = "Error in " + this.GetType().FullName + ".ActionMessageDetailsPopupMenu_MenuItemClick (Add_To_Storage/RunOnUiThread): " + ex.Message + Environment.NewLine + ex.StackTrace;
                                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
                                }
                            }
                            );
                            #endregion
                        }
                        catch (Exception ex)
                        {
                            string exceptionMsg_ = "Error in " + this.GetType().FullName + ".ActionMessageDetailsPopupMenu_MenuItemClick (Add_To_Storage/ThreadPool): " + ex.Message + Environment.NewLine + ex.StackTrace;
                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
                        }
                    }
                    );
                }
                else if (selectedAction_ == ClientEnums.MainMenu_MessageDetails.Set_Comment)
                {
                    ((MainActivity)Activity).ProgressDialog.Show();

                    // Set_Comment shows the progress dialog, reads the current comment with
                    // GetSetMessageComment mode 1 on a pool thread, then always switches to the UI
                    // thread in finally. There it closes the progress dialog and opens the input
                    // dialog filled with the value read, so a failed read still opens the dialog
                    // with an empty field.
                    string existingValue_ = string.Empty;
                    ThreadPool.QueueUserWorkItem((StorageFragment_SetGridView) =>
                    {
                        try
                        {
                            // get comment first time.
                            existingValue_ = MessagesViewModel.GetSetMessageComment(1, MessagesViewModel.SelectedMessage.ID, null);
                        }
                        catch (Exception ex)
                        {
                            string exceptionMsg_ = "Error in RS.MobileApps.UI.Fragments.Message.FolderEntrieDetailsFragment.ActionMessageDetailsPopupMenu_MenuItemClick (ThreadPool1): " + ex.Message + Environment.NewLine + ex.StackTrace;
                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
                        }
                        finally
                        {
                            //To avoid app crash use the main thread for UI
                            Activity.RunOnUiThread(() =>
                            {
                                try
                                {
                                    // close daialogs to switch to the new dialog witout a crash
                                    ((MainActivity)Activity).ProgressDialog.Dismiss();


                                    #region define Dialog
                                    // These locals are captured by the button handlers below.
                                    // dialog_ is assigned after the cancel handler is attached,
                                    // which works because the handlers can only fire after Show.
                                    Android.App.Dialog dialog_ = null;
                                    TextView titleTxt_ = null;
                                    TextView titleCapt_ = null;
                                    Button button_apply = null;
                                    EditText searchText_ = null;

                                    // The input dialog reuses the document-number layout and
                                    // retitles it as a comment dialog.
                                    View View_Set_Comment_Messages = MobileApps.UI.Controls.RS_Input.CreateDocomentNumberDialog(this);
                                    if (View_Set_Comment_Messages != null)
                                    {
                                        /** Matching Views AND Members. **/
                                        titleTxt_ = View_Set_Comment_Messages.FindViewById<TextView>(Resource.Id.textView_titelText_InputWithDocNum);
                                        titleCapt_ = View_Set_Comment_Messages.FindViewById<TextView>(Resource.Id.textView_description_ComponentDialogInput);
                                        searchText_ = View_Set_Comment_Messages.FindViewById<EditText>(Resource.Id.editText_actionsText_ComponentDialogInput);


                                        // Apply button
                                        button_apply = View_Set_Comment_Messages.FindViewById<Button>(Resource.Id.button_accept_InputWithDocNum);
                                        /** Initializing Views. **/
                                        titleTxt_.Text = "Set Comment...";
                                        titleCapt_.Text = "Comment";
                                        // 
                                        searchText_.Hint = string.Empty;
                                        searchText_.Text = !string.IsNullOrEmpty(existingValue_) ? existingValue_ : string.Empty;
                                        searchText_.InputType = Android.Text.InputTypes.TextVariationPassword;

                                        /** Set Cancel Button Behavior. **/
                                        Button btnCancel_YesNo = (Button)View_Set_Comment_Messages.FindViewById(Resource.Id.button_cancel_InputWithDocNum);
                                        // Cancel hides the keyboard and closes the dialog without
                                        // writing anything.
                                        btnCancel_YesNo.Click += new EventHandler((cancelSender, cancelEventArgs) =>
                                        {
                                            SELDANOR.MobileApps.UI.Controls.RS_KeyBoard.HideKeyboard(Activity, searchText_);
                                            dialog_.Dismiss();

                                        });

                                        // Show a cursor in the edit field.
                                        SELDANOR.MobileApps.UI.Controls.RS_KeyBoard.ShowKeyboard(Activity, searchText_);

                                        /** Create Dialog. **/
                                        dialog_ = SELDANOR.MobileApps.UI.Controls.RS_Dialog.CreateMainDialog(Activity, View_Set_Comment_Messages);

                                        /** Show Dialog. **/
                                        dialog_.Show();

                                        #region Create Dialog Input

                                        // The apply handler is attached after Show, while the
                                        // dialog is already visible.
                                        if (dialog_ != null)
                                        {
                                            button_apply.Click += new EventHandler((buttonSender, buttonSenderEventArgs) =>
                                            {
                                                // Empty text is not saved: the field flashes red and
                                                // the dialog stays open. Non-empty text is written
                                                // with mode 2 and the dialog closes. The write's
                                                // return value is not checked.
                                                if (!string.IsNullOrEmpty(searchText_.Text))
                                                {
                                                    MessagesViewModel.GetSetMessageComment(2, MessagesViewModel.SelectedMessage.ID, searchText_.Text);
                                                    SELDANOR.MobileApps.UI.Controls.RS_KeyBoard.HideKeyboard(Activity, searchText_);
                                                    dialog_.Dismiss();
                                                }
                                                else
                                                {
                                                    SELDANOR.MobileApps.Utils.VisualUtil.SetEditViewBackroundFlashAnimation(Activity, searchText_, Android.Graphics.Color.Red, Android.Graphics.Color.Transparent);
                                                }
                                            });
                                        }
                                        #endregion

                                    }
                                    #endregion
                                }
                                catch (Exception ex)
                                {
                                    string exceptionMsg_ = "Error in RS.MobileApps.UI.Fragments.Message.FolderEntrieDetailsFragment.ActionMessageDetailsPopupMenu_MenuItemClick (RunOnUiThread1): " + ex.Message + Environment.NewLine + ex.StackTrace;
                                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
                                }
                            });

                        }
                    });
                }
                else if (selectedAction_ == ClientEnums.MainMenu_MessageDetails.Scroll_To_Attachments)
                {
                    // FullScroll with Down moves the scroll view to the end of its content.
                    ScrollView scrollView_MessageDetails = View.FindViewById<ScrollView>(Resource.Id.scrollView_msgDetailsView);
                    scrollView_MessageDetails.FullScroll(FocusSearchDirection.Down);
                }
                else if (selectedAction_ == ClientEnums.MainMenu_MessageDetails.Loadt_HTML)
                {
                    ((MainActivity)Activity).ProgressDialog.Show();
                    // Fetches the message again with HTML requested. If the server returns null
                    // or the fetch fails, the progress dialog shown above is dismissed.
                    MobileApps.Utils.DataUtil.RunActionInThread(() =>
                    {
                        Message htmlMessage_ = null;
                        try
                        {
                            htmlMessage_ = MessageDataLayer.getInstance().GetMessage(BaseSystemData.DeviceData.DeviceID, MessagesViewModel.SelectedMessage.ID, true);
                        }
                        catch (Exception ex)
                        {
                            string exceptionMsg_ = "Error in " + this.GetType().FullName + ".ActionMessageDetailsPopupMenu_MenuItemClick (RunActionInThread): " + ex.Message + Environment.NewLine + ex.StackTrace;
                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
                        }

                        // On success the data layer and view model are updated on this worker
                        // thread, then only the body views are refreshed on the UI thread. Sender,
                        // recipient, subject and attachment rows are not re-rendered. The progress
                        // dialog is closed in the action's finally.
                        if (htmlMessage_ != null)
                        {
                            MessageDataLayer.getInstance().InsertOrReplaceMessage(htmlMessage_, true);
                            MessagesViewModel.SelectedMessage = htmlMessage_;
                            // The new object also replaces the old one in the selected or filtered
                            // lists, so the previous/next buttons later find it there.
                            MessagesViewModel.ReplaceMessageInSelectedOrFilteredMessages(htmlMessage_);

                            Action action_Update = (() =>
                            {
                                try
                                {
                                    WebView webView_MsgWebView = View.FindViewById<WebView>(Resource.Id.webView_msgWebView_MsgDetailsView);
                                    TextView messageText_MsgWebView = View.FindViewById<TextView>(Resource.Id.textView_messageText_MsgDetailsView);
                                    // If the server still returns no HTML, the body falls back to
                                    // plain text, the same as in GetData.
                                    if (!String.IsNullOrEmpty(htmlMessage_.HtmlText))
                                    {
                                        webView_MsgWebView.Settings.JavaScriptEnabled = false;
                                        webView_MsgWebView.LoadDataWithBaseURL("", htmlMessage_.HtmlText, "text/html", "UTF-8", "");
                                        webView_MsgWebView.Visibility = ViewStates.Visible;
                                        messageText_MsgWebView.Visibility = ViewStates.Gone;
                                    }
                                    else
                                    {
                                        messageText_MsgWebView.Text = htmlMessage_.Text;
                                        messageText_MsgWebView.Visibility = ViewStates.Visible;
                                        webView_MsgWebView.Visibility = ViewStates.Gone;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    string exceptionMsg_ = "Error in " + this.GetType().FullName + ".ActionMessageDetailsPopupMenu_MenuItemClick (Action): " + ex.Message + Environment.NewLine + ex.StackTrace;
                                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
                                }
                                finally
                                {
                                    ((MainActivity)Activity).ProgressDialog.Dismiss();
                                }
                            });

                            MobileApps.Utils.DataUtil.RunActionOnUiThread(Activity, action_Update);
                        }
                        else
                        {
                            // Without a message the body stays as it was and only the progress
                            // dialog is closed, on the UI thread.
                            MobileApps.Utils.DataUtil.RunActionOnUiThread(Activity, new Action(StopProgressDialog));
                        }
                    });
                }

                else if (selectedAction_ == ClientEnums.MainMenu_MessageDetails.MessageInfo)
                {
                    ((MainActivity)Activity).ProgressDialog.Show();

                    // Same pattern as Set_Comment: GetMessageInfo runs on a pool thread, and
                    // finally closes the progress dialog on the UI thread and shows either the
                    // info or a warning when the result is null.
                    DocInfo messageInfo_ = null;
                    ThreadPool.QueueUserWorkItem((StorageFragment_SetGridView) =>
                    {
                        try
                        {
                            messageInfo_ = MessagesViewModel.GetMessageInfo(MessagesViewModel.SelectedMessage.ID);
                        }
                        catch (Exception ex)
                        {
                            string exceptionMsg_ = "Error in RS.MobileApps.UI.Fragments.Message.FolderEntrieDetailsFragment.ActionMessageDetailsPopupMenu_MenuItemClick (ThreadPool): " + ex.Message + Environment.NewLine + ex.StackTrace;
                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
                        }
                        finally
                        {
                            //To avoid app crash use the main thread for UI
                            Activity.RunOnUiThread(() =>
                            {
                                try
                                {
                                    // close daialogs to switch to the new dialog witout a crash
                                    ((MainActivity)Activity).ProgressDialog.Dismiss();



                                    #region define Dialog
                                    if (messageInfo_ != null)
                                    {
                                        string message_Info = string.Empty;
                                        // The text has four headings, each followed on its own
                                        // line by its value: read by, replied by, edited by and
                                        // comments. The comments value ends the text with no
                                        // trailing newline.
                                        message_Info += "Read by:" + System.Environment.NewLine;
                                        message_Info += messageInfo_.ReadBy + System.Environment.NewLine;
                                        message_Info += "Replied by:" + System.Environment.NewLine;
                                        message_Info += messageInfo_.RepliedBy + System.Environment.NewLine;
                                        message_Info += "Edited by:" + System.Environment.NewLine;
                                        message_Info += messageInfo_.EditedBy + System.Environment.NewLine;
                                        message_Info += "Comments:" + System.Environment.NewLine;
                                        message_Info += messageInfo_.Comments;
                                        RS_Notification.CreateAlertNotification(Activity, ClientEnums.Notification_State.Information, "Message Info", message_Info);
                                    }
                                    else
                                    {
                                        RS_Notification.CreateAlertNotification(Activity, ClientEnums.Notification_State.Warning, "No message info data!");
                                    }
                                    #endregion
                                }
                                catch (Exception ex)
                                {
                                    string exceptionMsg_ = "Error in RS.MobileApps.UI.Fragments.Message.FolderEntrieDetailsFragment.ActionMessageDetailsPopupMenu_MenuItemClick (RunOnUiThread): " + ex.Message + Environment.NewLine + ex.StackTrace;
                                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
                                }
                            }
                            );
                        }
                    }
                    );
                }

                //shutdown the popupmenu
                popup_MsgDetailsView.Dismiss();
            }
            catch (Exception ex)
            {
                string exceptionMsg_ = "Error in " + this.GetType().FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
            }
        }

        #endregion

        #region ClickEvents ComponentDialogDescriptionText
        /// <summary>
        /// Rebuilds the recipient list in the state opposite to the one the clicked row was built
        /// with. Nothing changes when no message is selected or it has no recipients.
        /// </summary>
        private void ImageView_Expander_ComponentDialogDescriptionTextWithExpander_Click(object sender, EventArgs e, bool isExpanded)
        {
            try
            {
                Message message = MessagesViewModel.SelectedMessage;
                if (message != null)
                {
                    if (message.Rcpt != null && message.Rcpt.Count > 0)
                    {
                        ExpandRcpt(message.Rcpt, !isExpanded);
                    }
                }
            }
            catch (Exception ex)
            {
                string exceptionMsg_ = "Error in " + this.GetType().FullName + ".imageView_Expander_ComponentDialogDescriptionTextWithExpander_Click: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
            }
        }
        #endregion

        #region ClickEvents ComponentDialogAttachments
        /// <summary>
        /// A new popup is built per click from ClientEnums.AttachmentsForComponent_MessageDetails.
        /// The lambda hands on componentId and the attachment, so the handler acts on the row that
        /// was clicked.
        /// </summary>
        private void ImageView_ComponentMenu_ComponentDialogAttachments_Click(object sender, EventArgs e, int componentId, MessageAttachName messageAttachName)
        {
            try
            {
                //Cast menu.
                ImageView imageView_Menu_ComponentDialogAttachments = (ImageView)sender;

                //Method attribute contains Submethods.
                Type type = typeof(ClientEnums.AttachmentsForComponent_MessageDetails);

                //Populate popup menu.
                PopupMenu popup_ComponentDialogAttachments = SELDANOR.MobileApps.UI.Controls.RS_PopupMenu.CreatePopupMenu(new PopupMenu(Activity, imageView_Menu_ComponentDialogAttachments), type, true);

                //Manage Event.
                popup_ComponentDialogAttachments.MenuItemClick += (popupMenuSender, popupMenuEventArgs) => ActionMessageAttachmentsPopupMenu_MenuItemClick(popupMenuSender, popupMenuEventArgs, componentId, messageAttachName);

                //Show popup.
                popup_ComponentDialogAttachments.Show();
            }
            catch (Exception ex)
            {
                string exceptionMsg_ = "Error in " + this.GetType().FullName + ".imageView_componentMenu_ComponentDialogAttachments_Click: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
            }
        }

        /// <summary>
        /// The clicked item is identified by its title text compared with each enum member's
        /// description, not by ItemId. A title that matches none of the four returns early without
        /// calling Dismiss on the popup.
        /// </summary>
        private void ActionMessageAttachmentsPopupMenu_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs menuItemClickEventArgs, int componentId, MessageAttachName messageAttachName)
        {
            try
            {
                PopupMenu popup_ComponentDialogAttachments = (PopupMenu)sender;

                // TitleFormatted is converted to plain text, so any styling spans on the title do
                // not affect the comparison.
                string selectedAction_ = menuItemClickEventArgs.Item.TitleFormatted.ToString();

                ClientEnums.AttachmentsForComponent_MessageDetails? attachmentsForComponent = null;

                if (!string.IsNullOrWhiteSpace(selectedAction_))
                {
                    if (selectedAction_ == DataUtil.GetDescriptionFromEnum(ClientEnums.AttachmentsForComponent_MessageDetails.Copy_Attachment))
                    {
                        attachmentsForComponent = ClientEnums.AttachmentsForComponent_MessageDetails.Copy_Attachment;
                    }
                    else if (selectedAction_ == DataUtil.GetDescriptionFromEnum(ClientEnums.AttachmentsForComponent_MessageDetails.Copy_Attachment_ToClipboard))
                    {
                        attachmentsForComponent = ClientEnums.AttachmentsForComponent_MessageDetails.Copy_Attachment_ToClipboard;
                    }
                    else if (selectedAction_ == DataUtil.GetDescriptionFromEnum(ClientEnums.AttachmentsForComponent_MessageDetails.Open_Attachment))
                    {
                        attachmentsForComponent = ClientEnums.AttachmentsForComponent_MessageDetails.Open_Attachment;
                    }
                    else if (selectedAction_ == DataUtil.GetDescriptionFromEnum(ClientEnums.AttachmentsForComponent_MessageDetails.Open_With_Attachment))
                    {
                        attachmentsForComponent = ClientEnums.AttachmentsForComponent_MessageDetails.Open_With_Attachment;
                    }
                }

                if (attachmentsForComponent == null)
                {
                    return;
                }

                //Copy or Copy ToClipboard.
                if (attachmentsForComponent == ClientEnums.AttachmentsForComponent_MessageDetails.Copy_Attachment || attachmentsForComponent == ClientEnums.AttachmentsForComponent_MessageDetails.Copy_Attachment_ToClipboard)
                {
                    // Copy_Attachment starts a new list and drops earlier copies, while
                    // Copy_Attachment_ToClipboard appends to the existing list. Example: copy A,
                    // then clipboard-copy B, gives [A, B]; a later copy of C gives [C].
                    if (attachmentsForComponent == ClientEnums.AttachmentsForComponent_MessageDetails.Copy_Attachment)
                    {
                        AttachmentsViewModel.CopiedMessageAttachments = new List<MessageAttachName>();
                    }

                    // Attachments are compared by ID. A repeat adds nothing and shows the
                    // Record_Is_Exists warning.
                    if (!AttachmentsViewModel.CopiedMessageAttachments.Exists(i => i.ID == messageAttachName.ID))
                    {
                        AttachmentsViewModel.CopiedMessageAttachments.Add(messageAttachName);
                    }
                    else
                    {
                        SELDANOR.MobileApps.UI.Controls.RS_Notification.CreateAlertNotification(Activity, ClientEnums.Notification_State.Warning, DataUtil.GetDescriptionFromEnum(ClientEnums.Notification_Message.Record_Is_Exists));
                    }
                }
                else if (attachmentsForComponent == ClientEnums.AttachmentsForComponent_MessageDetails.Open_Attachment || attachmentsForComponent == ClientEnums.AttachmentsForComponent_MessageDetails.Open_With_Attachment)
                {
                    byte[] bytes_ = null;
                    // Open and Open With differ only in this flag, which
                    // ExternalApp.StartExternalApp receives.
                    bool openAttachWith_ = (attachmentsForComponent == ClientEnums.AttachmentsForComponent_MessageDetails.Open_With_Attachment);
                    string fileName_ = string.Empty;

                    // With a null attachment nothing is started and the popup is just dismissed.
                    if (messageAttachName != null)
                    {
                        ShowProgressDialog();

                        ThreadPool.QueueUserWorkItem((object oSF) =>
                        {
                            try
                            {
                                SELDANOR.MobileData.DataObjects.Attachments.LocalAttach localAttach_ = null;
                                // GetLocalAttachment runs off the UI thread and returns a transfer
                                // state together with the local attachment through the out
                                // parameter. The state is used only when no attachment comes back.
                                SELDANOR.MobileApps.Data.Base.ClientEnums.Trannsfer_Service_State trannsferServiceState_ = AttachmentsViewModel.GetLocalAttachment(messageAttachName.MessageId, messageAttachName.Sequence, out localAttach_);

                                //Decode AttachmentData

                                if (localAttach_ != null)
                                {
                                    // FromBase64String throws on bad Base64. That goes to the
                                    // outer catch, which closes the progress dialog on the UI
                                    // thread.
                                    bytes_ = System.Convert.FromBase64String(localAttach_.Data);
                                    // The file name handed to the external app is the row's Name,
                                    // not anything stored with the local attachment.
                                    fileName_ = messageAttachName.Name;
                                }

                                //To avoid app crash use the main thread for UI
                                Activity.RunOnUiThread(() =>
                                {
                                    try
                                    {
                                        // The progress dialog is closed first, in every path that
                                        // reaches the UI-thread action.
                                        StopProgressDialog();

                                        if (localAttach_ != null)
                                        {
                                            // A decoded payload of zero bytes opens nothing and
                                            // shows no message.
                                            if (bytes_ != null && bytes_.Length > 0)
                                            {
                                                //Start external app
                                                MobileApps.Utils.ExternalApp.StartExternalApp(this, openAttachWith_, fileName_, bytes_);
                                            }
                                        }
                                        else
                                        {
                                            string errorMessage_ = string.Empty;

                                            // Only WCFNotAviable and WCFNoData produce an alert.
                                            // Any other state without a local attachment just
                                            // closes the progress dialog.
                                            if (trannsferServiceState_ == ClientEnums.Trannsfer_Service_State.WCFNotAviable)
                                            {
                                                errorMessage_ = "Webserver is not aviable!";
                                            }
                                            else if (trannsferServiceState_ == ClientEnums.Trannsfer_Service_State.WCFNoData)
                                            {
                                                errorMessage_ = "No data from Webserver!";
                                            }

                                            if (!String.IsNullOrEmpty(errorMessage_))
                                            {
                                                SELDANOR.MobileApps.UI.Controls.RS_Notification.CreateAlertNotification(Activity, ClientEnums.Notification_State.Warning, errorMessage_);
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        string exceptionMsg_ = "Error in " + this.GetType().FullName + ".ActionMessageAttachmentsPopupMenu_MenuItemClick (RunOnUiThread): " + ex.Message + Environment.NewLine + ex.StackTrace;
                                        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
                                    }
                                }
                                );
                            }
                            catch (Exception ex)
                            {
                                string exceptionMsg_ = "Error in " + this.GetType().FullName + ".ActionMessageAttachmentsPopupMenu_MenuItemClick (ThreadPool): " + ex.Message + Environment.NewLine + ex.StackTrace;
                                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
                                // After a failure on the worker thread the progress dialog is
                                // closed through the UI thread, because Dismiss touches views.
                                MobileApps.Utils.DataUtil.RunActionOnUiThread(Activity, new Action(StopProgressDialog));
                            }
                        }
                        );
                    }
                }
                //shutdown the popupmenu
                popup_ComponentDialogAttachments.Dismiss();
            }
            catch (Exception ex)
            {
                string exceptionMsg_ = "Error in " + this.GetType().FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
            }
        }

        /// <summary>
        /// Shows MainActivity's progress dialog and is paired with StopProgressDialog. A null
        /// Activity does nothing; a host of another type throws at the cast, and the catch reports
        /// it.
        /// </summary>
        public void ShowProgressDialog()
        {
            try
            {
                Activity activity_ = Activity;

                if (activity_ != null)
                {
                    MainActivity mainActivity_ = (MainActivity)activity_;

                    if (mainActivity_ != null)
                    {
                        //Show Dialog and disable Window everywhere besides MainActivity.
                        mainActivity_.ProgressDialog.Show();
                    }
                }
            }
            catch (Exception ex)
            {
                string exceptionMsg_ = "Error in " + this.GetType().FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
            }
        }

        /// <summary>
        /// Closes MainActivity's progress dialog. Worker threads pass it as an Action to
        /// DataUtil.RunActionOnUiThread, so the Dismiss itself runs on the UI thread.
        /// </summary>
        public void StopProgressDialog()
        {
            try
            {
                Activity activity_ = Activity;
                if (activity_ != null)
                {
                    MainActivity mainActivity_ = (MainActivity)activity_;

                    if (mainActivity_ != null)
                    {
                        //Dismiss Dialog and reactivate Windows.
                        mainActivity_.ProgressDialog.Dismiss();
                    }
                }
            }
            catch (Exception ex)
            {
                string exceptionMsg_ = "Error in " + this.GetType().FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
            }
        }
        #endregion
    }
}
