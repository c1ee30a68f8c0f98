/*
 * Shows one stored message read-only (sender, recipients, subject, date, body and attachments) and
 * offers the actions of its popup menus. OnResume builds empty label/value rows in fixed
 * containers and then fills them from the StorageViewModel singleton's SelectedMessage. Row
 * EditTexts get known ids so the fill step can find them again, which is why the rows must be
 * built before LoadMessageState runs. Menu actions either open the editor tab after preparing a
 * copy, delete the storage entry, or load extra data on a background thread and update the UI on
 * the UI thread. Every method catches its own exceptions and hands a text with the stack trace to
 * the shared exception layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.App;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Webkit;
using SELDANOR.MobileApps.UI.Controls;
using SELDANOR.MobileData.DataObjects.Comm;


namespace SELDANOR.MobileApps.UI.Fragments.Storage
{
    using Message = SELDANOR.MobileData.DataObjects.Comm.Message;

    /// <summary>
    /// Fragment that works only with the shared StorageViewModel and EditorViewModel singletons, so
    /// its content always reflects whichever message is currently selected there, not state passed
    /// to it.
    /// </summary>
    public class StorageEntrieDetailsFragment : Android.App.Fragment
    {
        /// <summary>
        /// Ids are generated once per fragment instance, when the field initialisers run, and stay
        /// fixed for its lifetime. The Add_*_Component methods give them to the value EditTexts,
        /// and LoadMessageState later looks the same EditTexts up by these ids. A setter that
        /// changes an id after the rows were built makes that later lookup return null, so the row
        /// keeps its old text.
        /// </summary>
        private int senderComponentId = View.GenerateViewId();
        public int SenderComponentId { get { return this.senderComponentId; } set { this.senderComponentId = value; } }

        /// <summary>
        /// Read back by LoadMessageState to find the subject value field.
        /// </summary>
        private int subjectComponentId = View.GenerateViewId();
        public int SubjectComponentId { get { return this.subjectComponentId; } set { this.subjectComponentId = value; } }

        /// <summary>
        /// Read back by LoadMessageState to find the date value field.
        /// </summary>
        private int dateComponentId = View.GenerateViewId();
        public int DateComponentId { get { return this.dateComponentId; } set { this.dateComponentId = value; } }

        private int docNumComponentId = View.GenerateViewId();
        public int DocNumComponentId { get { return this.docNumComponentId; } set { this.docNumComponentId = value; } }

        /// <summary>
        /// Builds the view tree and wires the menu button only. The value rows are not built here
        /// because they are found through the fragment's View property, which has no value until
        /// this method has returned.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // Inflating with a null root returns the layout's top view without attaching it. The
            // framework attaches the returned view to the fragment's container itself.
            View view = inflater.Inflate(Resource.Layout.FolderMessageDetailsFragment, null);

            try
            {
                Activity.ActionBar.Show();

                // Passes the currently selected action bar tab and this fragment to the shared
                // action bar helper. This needs Activity and its ActionBar to be present, and any
                // exception here skips the menu wiring below.
                RS_ActionBar.ReplaceActionTab(Activity.ActionBar.SelectedTab, this);

                //--Set Events
                var buttonMenuComponentEntriesDetailsMenu = view.FindViewById<Button>(Resource.Id.button_menu_FolderMessageDetailsView);
                // One handler is added per created view. A later OnCreateView inflates a new
                // button, so handlers do not pile up on the same instance.
                buttonMenuComponentEntriesDetailsMenu.Click += Button_Menu_StorageEntrieDetailsView_Click;

                var scrollView_main = view.FindViewById<ScrollView>(Resource.Id.scrollView_main);
                // Puts the scroll position at the top of the freshly inflated content.
                scrollView_main.ScrollTo(0, 0);
            }
            catch (Exception ex)
            {
                //--Exception
                string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Storage.FolderMessageDetailsFragment.OnCreateView: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                // The message text names a class and method, followed by the exception message and
                // stack trace. The view is still returned, so a failure here leaves a page whose
                // menu button or scroll position was not set up.
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return view;
        }

        public override void OnStart()
        {

            base.OnStart();
        }

        /// <summary>
        /// Runs on every return to the foreground. It refreshes the service's UI area, registers
        /// this fragment with the view model, rebuilds the fixed rows and fills them again from
        /// SelectedMessage, so edits made elsewhere show up after resuming.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            try
            {

                // The UI area is updated only when the service connection succeeds and the service
                // object exists. Otherwise the fragment still loads its content.
                if (Data.Base.BaseSystemData.ConnectToAndroidService())
                {
                    if (Data.Base.BaseSystemData.System5MobileBackroundServices != null)
                    {
                        Data.Base.BaseSystemData.System5MobileBackroundServices.Foreground_UI_Area = Data.Base.ClientEnums.UI_Area.Default;
                    }
                }

                //--Viewmodel
                Data.ViewModel.Storage.StorageViewModel.getInstance().MainFragment = this;
                // The fragment becomes the view model's MainFragment and is added to its visited
                // list on each resume. Whether a repeated add creates a duplicate entry depends on
                // ValidateAndAddToListOfVisitedFragments.
                Data.ViewModel.Storage.StorageViewModel.getInstance().ValidateAndAddToListOfVisitedFragments(this);
                //--Viewmodel



                //--View
                Add_Sender_Component_ToView();
                Add_Subject_Component_ToView();
                Add_Date_Component_ToView();
                // Must stay after the three Add_* calls. LoadMessageState finds the value
                // EditTexts by the ids those calls assign, and it skips filling any row it cannot
                // find.
                LoadMessageState();
                //--View
            }
            catch (Exception ex)
            {
                //--Exception
                string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderMessageDetailsFragment.OnResume: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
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

        /// <summary>
        /// Builds the sender row from the shared description-text template and puts it, as the only
        /// child, into the sender container. It assigns SenderComponentId to the value field so
        /// LoadMessageState can fill it. It does not set any text itself.
        /// </summary>
        private void Add_Sender_Component_ToView()
        {
            try
            {
                //--Deklare variables
                View descriptionTextView = null;

                LinearLayout linearLayout_descriptionTextMode = null;
                TextView textView_DescriptionText = null;
                EditText editText_Description = null;
                //--Deklare variables

                //--Create View
                descriptionTextView = Controls.RS_DescriptionText.CreateDescriptionTextView(this);
                linearLayout_descriptionTextMode = descriptionTextView.FindViewById<LinearLayout>(Resource.Id.linearLayout_descriptionTextMode);
                // Every template carries the same resource ids, so each inflated part gets a fresh
                // generated id. Then several rows from the same template can sit in one view tree
                // without FindViewById returning the wrong one.
                linearLayout_descriptionTextMode.Id = View.GenerateViewId();
                textView_DescriptionText = descriptionTextView.FindViewById<TextView>(Resource.Id.textview_descriptionText);
                textView_DescriptionText.Id = View.GenerateViewId();
                textView_DescriptionText.Text = Data.Base.GlobalConstants.Label_From;

                editText_Description = descriptionTextView.FindViewById<EditText>(Resource.Id.edittext_description);
                // The one id that is not freshly generated. Its value must match SenderComponentId
                // at the time LoadMessageState runs.
                editText_Description.Id = SenderComponentId;
                editText_Description.SetSingleLine(true);
                editText_Description.SetTextIsSelectable(true);
                //--Create View

                //--Add to main view
                var layoutParams = new LinearLayout.LayoutParams(-1, -2);
                // -1 and -2 are Android's MATCH_PARENT and WRAP_CONTENT, so the row fills the
                // width and takes only the height it needs. The top margin is 10 pixels, as
                // SetMargins works in pixels.
                layoutParams.SetMargins(0, 10, 0, 0);
                linearLayout_descriptionTextMode.LayoutParameters = layoutParams;

                LinearLayout linearLayout_dialogMain = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Dialog_SenderEntrieDetails);
                // Clearing the container first keeps repeated OnResume calls from stacking a
                // second sender row under the first.
                linearLayout_dialogMain.RemoveAllViews();
                (linearLayout_descriptionTextMode.Parent as ViewGroup)?.RemoveView(linearLayout_descriptionTextMode);
                // The row is first taken out of any parent it came with, because Android refuses
                // to add a view that already has a parent.
                linearLayout_dialogMain.AddView(linearLayout_descriptionTextMode);
                //--Add to main view
            }
            catch (Exception ex)
            {
                //--Exception
                string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderMessageDetailsFragment.Add_Sender_Component_ToView: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Same steps as the sender row, labelled with the subject constant. The value field has no
        /// single-line setting, so a long subject can wrap over several lines.
        /// </summary>
        private void Add_Subject_Component_ToView()
        {
            try
            {
                //--Deklare variables
                View descriptionTextView = null;

                LinearLayout linearLayout_descriptionTextMode = null;
                TextView textView_DescriptionText = null;
                EditText editText_Description = null;
                //--Deklare variables

                //--Create View
                descriptionTextView = Controls.RS_DescriptionText.CreateDescriptionTextView(this);
                linearLayout_descriptionTextMode = descriptionTextView.FindViewById<LinearLayout>(Resource.Id.linearLayout_descriptionTextMode);
                linearLayout_descriptionTextMode.Id = View.GenerateViewId();
                textView_DescriptionText = descriptionTextView.FindViewById<TextView>(Resource.Id.textview_descriptionText);
                textView_DescriptionText.Id = View.GenerateViewId();
                textView_DescriptionText.Text = Data.Base.GlobalConstants.Label_Subject;

                editText_Description = descriptionTextView.FindViewById<EditText>(Resource.Id.edittext_description);
                editText_Description.Id = SubjectComponentId;
                // The text is selectable so the user can copy it, while the field is filled only
                // by code.
                editText_Description.SetTextIsSelectable(true);
                //--Create View

                //--Add to main view
                var layoutParams = new LinearLayout.LayoutParams(-1, -2);
                layoutParams.SetMargins(0, 10, 0, 0);
                linearLayout_descriptionTextMode.LayoutParameters = layoutParams;

                // Clearing this container before adding keeps the subject row unique across
                // resumes.
                LinearLayout linearLayout_dialogMain = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Dialog_SubjectEntrieDetails);
                linearLayout_dialogMain.RemoveAllViews();
                (linearLayout_descriptionTextMode.Parent as ViewGroup)?.RemoveView(linearLayout_descriptionTextMode);
                linearLayout_dialogMain.AddView(linearLayout_descriptionTextMode);
                //--Add to main view
            }
            catch (Exception ex)
            {
                //--Exception
                string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderMessageDetailsFragment.Add_Subject_Component_ToView: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Appends one more recipient row under the rows already in the recipient container and
        /// never clears it. So it must be called after Add_Rcpt_ComponentSingleMode_ToView, which
        /// clears the container and adds the first row. It returns true only when no exception
        /// occurred.
        /// </summary>
        private bool Add_Rcpt_ComponentMultiMode_ToView(int rcptMode, string address, string messageRcptId)
        {
            bool isSave = false;
            try
            {
                //--Deklare variables
                View descriptionTextView = null;
                View buttonView = null;

                LinearLayout linearLayout_descriptionTextMode = null;
                TextView textView_DescriptionText = null;
                EditText editText_Description = null;
                //--Deklare variables

                //--Create View
                descriptionTextView = Controls.RS_DescriptionText.CreateDescriptionTextView(this);
                buttonView = Controls.RS_Button.CreateButtonView(this);

                linearLayout_descriptionTextMode = descriptionTextView.FindViewById<LinearLayout>(Resource.Id.linearLayout_descriptionTextMode);
                linearLayout_descriptionTextMode.Id = View.GenerateViewId();
                textView_DescriptionText = descriptionTextView.FindViewById<TextView>(Resource.Id.textview_descriptionText);
                textView_DescriptionText.Id = View.GenerateViewId();
                // The label is the name of the Comm_SendModes member whose number equals rcptMode.
                // For a number that no member has, enum ToString returns the number itself as
                // text.
                textView_DescriptionText.Text = ((MobileData.Enums.Comm_SendModes)rcptMode).ToString(); ;

                editText_Description = descriptionTextView.FindViewById<EditText>(Resource.Id.edittext_description);
                editText_Description.Id = View.GenerateViewId();
                editText_Description.SetTextIsSelectable(true);
                // A null or empty address leaves the value field at whatever text the template
                // has.
                if (!string.IsNullOrEmpty(address))
                {
                    editText_Description.Text = address;
                }
                //--Create View

                //--Add to main view
                var layoutParams = new LinearLayout.LayoutParams(-1, -2);
                layoutParams.SetMargins(0, 10, 0, 0);
                linearLayout_descriptionTextMode.LayoutParameters = layoutParams;

                // No RemoveAllViews here, unlike the other row builders. Each call adds one row to
                // the recipient list in order.
                LinearLayout linear_main = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Dialog_RcptEntrieDetails_Value);
                (linearLayout_descriptionTextMode.Parent as ViewGroup)?.RemoveView(linearLayout_descriptionTextMode);
                linear_main.AddView(linearLayout_descriptionTextMode);
                linear_main.RefreshDrawableState();
                //--Add to main view
                isSave = true;
            }
            catch (Exception ex)
            {
                //--Exception
                string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderMessageDetailsFragment.Add_Rcpt_ComponentMultiMode_ToView: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            // false means an exception was reported and the row may be missing or half built.
            return isSave;
        }

        /// <summary>
        /// Builds the first recipient row from the template that has an expander icon. It replaces
        /// everything in the recipient container, so this row always stands alone or first.
        /// isExpanded is the state the list is in now, and a tap asks for the opposite state.
        /// </summary>
        private bool Add_Rcpt_ComponentSingleMode_ToView(int rcptMode, string address, string messageRcptId, bool isExpanded)
        {
            bool isAdded = false;
            try
            {
                //--Deklare variables
                View descriptionTextView = null;
                View buttonView = null;

                LinearLayout linearLayout_descriptionTextMode = null;
                TextView textView_DescriptionText = null;
                EditText editText_Description = null;
                ImageView imageView_Expander = null;
                //--Deklare variables

                //--Create View
                descriptionTextView = Controls.RS_DescriptionText.CreateDescriptionTextWithExpanderView(this);
                buttonView = Controls.RS_Button.CreateButtonView(this);

                // The expander template uses its own resource ids (the toggle variants), so the
                // lookups differ from the plain description template even though the steps match.
                linearLayout_descriptionTextMode = descriptionTextView.FindViewById<LinearLayout>(Resource.Id.linearLayout_descriptionTextToggleMode);
                linearLayout_descriptionTextMode.Id = View.GenerateViewId();
                textView_DescriptionText = descriptionTextView.FindViewById<TextView>(Resource.Id.textview_toggleText);
                textView_DescriptionText.Id = View.GenerateViewId();
                textView_DescriptionText.Text = ((MobileData.Enums.Comm_SendModes)rcptMode).ToString(); ;

                editText_Description = descriptionTextView.FindViewById<EditText>(Resource.Id.edittext_toggle_description);
                editText_Description.Id = View.GenerateViewId();
                editText_Description.SetTextIsSelectable(true);
                if (!string.IsNullOrEmpty(address))
                {
                    editText_Description.Text = address;
                }

                imageView_Expander = descriptionTextView.FindViewById<ImageView>(Resource.Id.imageView_expander);
                imageView_Expander.Id = View.GenerateViewId();
                // The handler captures this call's isExpanded value. Each ExpandRcpt rebuild
                // creates a new row with a new closure, so the toggle keeps alternating. For
                // example, false on first load, then a tap rebuilds with true, then the next tap
                // rebuilds with false.
                imageView_Expander.Click += delegate (object imageViewSender, EventArgs imageViewEventArgs)
                {
                    ImageView_Expander_ComponentDialogDescriptionTextWithExpander_Click(imageViewSender, imageViewEventArgs, isExpanded);
                };
                if (!string.IsNullOrEmpty(address))
                {
                    editText_Description.Text = address;
                }
                //--Create View

                //--Add to main view
                var imagevParams = new LinearLayout.LayoutParams(-1, -2);
                imagevParams.SetMargins(0, 10, 0, 0);
                linearLayout_descriptionTextMode.LayoutParameters = imagevParams;

                LinearLayout linear_main = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Dialog_RcptEntrieDetails_Value);
                // Clears all recipient rows, including those added earlier in multi mode, so this
                // row always starts a new list.
                linear_main.RemoveAllViews();
                (linearLayout_descriptionTextMode.Parent as ViewGroup)?.RemoveView(linearLayout_descriptionTextMode);
                linear_main.AddView(linearLayout_descriptionTextMode);
                linear_main.RefreshDrawableState();
                //--Add to main view
                isAdded = true;
            }
            catch (Exception ex)
            {
                //--Exception
                string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderMessageDetailsFragment.Add_Rcpt_ComponentSingleMode_ToView: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return isAdded;
        }



        /// <summary>
        /// Builds the date row the same way as the sender row, single-line, with DateComponentId on
        /// the value field and its own container cleared first.
        /// </summary>
        private void Add_Date_Component_ToView()
        {
            try
            {
                //--Deklare variables
                View descriptionTextView = null;

                LinearLayout linearLayout_descriptionTextMode = null;
                TextView textView_DescriptionText = null;
                EditText editText_Description = null;
                //--Deklare variables

                //--Create View
                descriptionTextView = Controls.RS_DescriptionText.CreateDescriptionTextView(this);
                linearLayout_descriptionTextMode = descriptionTextView.FindViewById<LinearLayout>(Resource.Id.linearLayout_descriptionTextMode);
                linearLayout_descriptionTextMode.Id = View.GenerateViewId();
                textView_DescriptionText = descriptionTextView.FindViewById<TextView>(Resource.Id.textview_descriptionText);
                textView_DescriptionText.Id = View.GenerateViewId();
                textView_DescriptionText.Text = Data.Base.GlobalConstants.Label_Date;

                editText_Description = descriptionTextView.FindViewById<EditText>(Resource.Id.edittext_description);
                // LoadMessageState finds this field by DateComponentId and writes the formatted
                // local date and time into it.
                editText_Description.Id = DateComponentId;
                editText_Description.SetSingleLine(true);
                editText_Description.SetTextIsSelectable(true);
                //--Create View

                //--Add to main view
                var layoutParams = new LinearLayout.LayoutParams(-1, -2);
                layoutParams.SetMargins(0, 10, 0, 0);
                linearLayout_descriptionTextMode.LayoutParameters = layoutParams;

                LinearLayout linearLayout_dialogMain = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Dialog_DateEntrieDetails);
                linearLayout_dialogMain.RemoveAllViews();
                (linearLayout_descriptionTextMode.Parent as ViewGroup)?.RemoveView(linearLayout_descriptionTextMode);
                linearLayout_dialogMain.AddView(linearLayout_descriptionTextMode);
                //--Add to main view
            }
            catch (Exception ex)
            {
                //--Exception
                string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderMessageDetailsFragment.Add_Date_Component_ToView: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Adds one attachment row (icon, name, size, menu icon) to the attachment container
        /// without clearing it. LoadMessageState clears the container once before calling this for
        /// each attachment. The row's menu passes the given attachment to the attachment menu
        /// handler.
        /// </summary>
        private void Add_Attachment_Component_ToView(int imageRecource, MessageAttachName messageAttachName)
        {
            try
            {
                //--Deklare variables
                View attachmentView = null;

                LinearLayout linearLayout_attachmentMain_ComponentDialogAttachments = null;
                ImageView imageView_attachment_Icon_ComponentDialogAttachments = null;
                LinearLayout linearLayout_attachment_Description_ComponentDialogAttachments = null;
                TextView textView_attachment_Description_ComponentDialogAttachments = null;
                TextView textView_attachment_Extra_ComponentDialogAttachments = null;
                ImageView imageView_componentMenu_ComponentDialogAttachments = null;

                RelativeLayout.LayoutParams relParams_imageView_attachment_Icon = null;
                //--Deklare variables

                //--Init variables
                attachmentView = Controls.RS_Attachment.CreateAttachmentView(this);

                linearLayout_attachmentMain_ComponentDialogAttachments = attachmentView.FindViewById<LinearLayout>(Resource.Id.linearLayout_attachmentMain_ComponentDialogAttachments);
                // All parts get their new ids before the RelativeLayout rules below are built. The
                // rules copy the Id values at the moment AddRule is called, so assigning ids later
                // would point the rules at stale ids.
                linearLayout_attachmentMain_ComponentDialogAttachments.Id = View.GenerateViewId();
                imageView_attachment_Icon_ComponentDialogAttachments = attachmentView.FindViewById<ImageView>(Resource.Id.imageView_attachment_Icon);
                imageView_attachment_Icon_ComponentDialogAttachments.Id = View.GenerateViewId();
                imageView_attachment_Icon_ComponentDialogAttachments.SetImageResource(imageRecource);
                linearLayout_attachment_Description_ComponentDialogAttachments = attachmentView.FindViewById<LinearLayout>(Resource.Id.linearLayout_attachment_Description);
                linearLayout_attachment_Description_ComponentDialogAttachments.Id = View.GenerateViewId();
                textView_attachment_Description_ComponentDialogAttachments = attachmentView.FindViewById<TextView>(Resource.Id.textview_attachment_Description);
                textView_attachment_Description_ComponentDialogAttachments.Id = View.GenerateViewId();
                textView_attachment_Description_ComponentDialogAttachments.Text = messageAttachName.Name;
                textView_attachment_Extra_ComponentDialogAttachments = attachmentView.FindViewById<TextView>(Resource.Id.textView_attachment_Extra);
                textView_attachment_Extra_ComponentDialogAttachments.Id = View.GenerateViewId();
                // The byte count from messageAttachName.Size is turned into display text by the
                // shared DataUtil helper.
                textView_attachment_Extra_ComponentDialogAttachments.Text = Utils.DataUtil.ConvertByteToMegabyteAsStringWithUnits(messageAttachName.Size);
                imageView_componentMenu_ComponentDialogAttachments = attachmentView.FindViewById<ImageView>(Resource.Id.imageView_componentMenu_ComponentDialogAttachments);
                imageView_componentMenu_ComponentDialogAttachments.Id = View.GenerateViewId();
                // The closure carries the menu icon's generated id and this row's attachment
                // object. Each row's menu therefore acts on its own attachment even though all
                // rows share one handler method.
                imageView_componentMenu_ComponentDialogAttachments.Click += delegate (object imageViewSender, EventArgs imageViewEventArgs)
                {
                    ImageView_ComponentMenu_ComponentDialogAttachments_Click(imageViewSender, imageViewEventArgs, imageView_componentMenu_ComponentDialogAttachments.Id, messageAttachName);
                };
                //--Init variables

                //--Create layout
                var layoutParams = new LinearLayout.LayoutParams(-1, -2);
                // A 50-pixel top margin, larger than the 10 pixels used for text rows, separates
                // the attachment rows from each other.
                layoutParams.SetMargins(0, 50, 0, 0);
                linearLayout_attachmentMain_ComponentDialogAttachments.LayoutParameters = layoutParams;

                // The icon is a fixed 150 by 150 pixel square at the left edge, and the other two
                // parts align their top and bottom to it.
                relParams_imageView_attachment_Icon = new RelativeLayout.LayoutParams(150, 150);
                relParams_imageView_attachment_Icon.AddRule(LayoutRules.AlignParentLeft);
                imageView_attachment_Icon_ComponentDialogAttachments.LayoutParameters = relParams_imageView_attachment_Icon;

                var relParams_linearLayout_attachment_Description = new RelativeLayout.LayoutParams(-2, -2);
                // The name and size block sits between the icon and the menu icon and takes the
                // icon's height. LeftOf and RightOf refer to the ids assigned above.
                relParams_linearLayout_attachment_Description.AddRule(LayoutRules.LeftOf, imageView_componentMenu_ComponentDialogAttachments.Id);
                relParams_linearLayout_attachment_Description.AddRule(LayoutRules.RightOf, imageView_attachment_Icon_ComponentDialogAttachments.Id);
                relParams_linearLayout_attachment_Description.AddRule(LayoutRules.AlignTop, imageView_attachment_Icon_ComponentDialogAttachments.Id);
                relParams_linearLayout_attachment_Description.AddRule(LayoutRules.AlignBottom, imageView_attachment_Icon_ComponentDialogAttachments.Id);
                linearLayout_attachment_Description_ComponentDialogAttachments.LayoutParameters = relParams_linearLayout_attachment_Description;

                // The menu icon is a fixed 100 by 100 pixel square at the right edge, vertically
                // aligned with the icon.
                var rel_imageView_componentMenu_ComponentDialogAttachments = new RelativeLayout.LayoutParams(100, 100);
                rel_imageView_componentMenu_ComponentDialogAttachments.AddRule(LayoutRules.AlignParentRight);
                rel_imageView_componentMenu_ComponentDialogAttachments.AddRule(LayoutRules.AlignTop, imageView_attachment_Icon_ComponentDialogAttachments.Id);
                rel_imageView_componentMenu_ComponentDialogAttachments.AddRule(LayoutRules.AlignBottom, imageView_attachment_Icon_ComponentDialogAttachments.Id);
                imageView_componentMenu_ComponentDialogAttachments.LayoutParameters = rel_imageView_componentMenu_ComponentDialogAttachments;
                //--Create layout

                //--Add to main view
                LinearLayout linearLayout_main_Attach = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Dialog_AttachEntrieDetails_ValueComponent);
                (linearLayout_attachmentMain_ComponentDialogAttachments.Parent as ViewGroup)?.RemoveView(linearLayout_attachmentMain_ComponentDialogAttachments);
                // Rows appear in the order of the calls, which follows the order of
                // message.AttachNames.
                linearLayout_main_Attach.AddView(linearLayout_attachmentMain_ComponentDialogAttachments);
                //--Add to main view
            }
            catch (Exception ex)
            {
                //--Exception
                string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderMessageDetailsFragment.Add_Attachment_Component_ToView: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Shows the activity's task bar and sets its text from the selected message. Example:
        /// ReferencenNo 4711 gives "Document-No. 4711", and with no selected message the text is an
        /// empty string.
        /// </summary>
        private void SetInformationArea()
        {
            try
            {
                Activity activity = this.Activity;
                if (activity != null)
                {
                    // This is a direct cast, so a host activity of another type throws and ends in
                    // the catch block, not in the null check below.
                    MainActivity mainActivity = (MainActivity)activity;
                    if (mainActivity != null)
                    {
                        Message message = Data.ViewModel.Storage.StorageViewModel.getInstance().SelectedMessage;

                        string mandantenNr = string.Empty;

                        if (message != null)
                        {
                            // ReferencenNo is turned into text with ToString, with no formatting
                            // applied.
                            mandantenNr += "Document-No. " + message.ReferencenNo.ToString();
                        }

                        // The task bar is made visible even when no message is selected, and then
                        // shows the empty text.
                        mainActivity.SetVisibilityOnTaskBar(true);
                        mainActivity.UpdateTaskBarAndSetAction(mandantenNr);
                    }
                }
            }
            catch (Exception ex)
            {
                //--Exception
                string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderEntriesFragment.SetInformationArea: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Fills the rows built by the Add_* methods from StorageViewModel.SelectedMessage. It
        /// hides sections that have no data, loads the recipients from local storage when the
        /// message has none, and picks HTML or plain text for the body. With no selected message
        /// nothing is filled and the task bar is not updated.
        /// </summary>
        private void LoadMessageState()
        {
            try
            {
                // The message is read from the shared view model on each call, so it reflects any
                // later replacement such as the one made by the HTML load action.
                Message message = Data.ViewModel.Storage.StorageViewModel.getInstance().SelectedMessage;

                if (message != null)
                {
                    //--Sender / To / Cc / Bcc
                    string senderName = string.Empty;
                    // The display name is preferred, with the raw Sender value as fallback.
                    // Whitespace-only values count as missing, and when both are missing the
                    // sender section is hidden.
                    if (!string.IsNullOrWhiteSpace(message.SenderName))
                    {
                        senderName = message.SenderName;
                    }
                    else if (!string.IsNullOrWhiteSpace(message.Sender))
                    {
                        senderName = message.Sender;
                    }
                    if (!string.IsNullOrWhiteSpace(senderName))
                    {
                        View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Dialog_SenderEntrieDetails).Visibility = ViewStates.Visible;
                        // Found by the id assigned in Add_Sender_Component_ToView. A null result,
                        // for example after the id property was changed, leaves the field empty
                        // without an error.
                        EditText editText_auftragsNr = View.FindViewById<EditText>(SenderComponentId);
                        if (editText_auftragsNr != null)
                        {
                            editText_auftragsNr.Text = senderName;
                        }
                    }
                    else
                    {
                        View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Dialog_SenderEntrieDetails).Visibility = ViewStates.Gone;
                    }

                    // Recipients are read lazily from the local MessageRcpt table by the message's
                    // ID and stored back on the message object. The expander and reply-all later
                    // reuse this list without another query.
                    if (message.Rcpt == null || message.Rcpt.Count == 0)
                    {
                        string query = string.Format("SELECT * FROM {0} WHERE {1}='{2}'", "MessageRcpt", "MessageId", message.ID);
                        message.Rcpt = new Data.Base.BaseLayer<MessageRcpt>().GetRecordsBySQLQuery(query); ;
                    }
                    // The first display is always collapsed, showing only the first recipient. The
                    // expander on that row switches to the full list.
                    ExpandRcpt(message.Rcpt, false);

                    //--Subject
                    if (!string.IsNullOrWhiteSpace(message.Subject))
                    {
                        // The section is shown only for a subject with visible characters.
                        // Otherwise the whole subject container is hidden.
                        View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Dialog_SubjectEntrieDetails).Visibility = ViewStates.Visible;
                        EditText editText = View.FindViewById<EditText>(SubjectComponentId);
                        if (editText != null)
                        {
                            editText.Text = message.Subject;
                        }
                    }
                    else
                    {
                        View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Dialog_SubjectEntrieDetails).Visibility = ViewStates.Gone;
                    }
                    //--Subject


                    //--Date
                    View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Dialog_DateEntrieDetails).Visibility = ViewStates.Visible;
                    // The date section is always shown. Its value is not checked, so a default
                    // date is displayed as it stands.
                    EditText editText_Date = View.FindViewById<EditText>(DateComponentId);
                    if (editText_Date != null)
                    {
                        // Converts to device local time before formatting with the current
                        // culture's short date and short time patterns. A DateTime whose Kind is
                        // Unspecified is treated as UTC by ToLocalTime, so such a value is shifted
                        // by the device's UTC offset.
                        editText_Date.Text = message.Date.ToLocalTime().ToShortDateString() + " " + message.Date.ToLocalTime().ToShortTimeString();
                    }
                    //--Date

                    //--Text
                    WebView webView_text_main = View.FindViewById<WebView>(Resource.Id.webView_text_main);
                    TextView textView_plainText_main = View.FindViewById<TextView>(Resource.Id.textView_plainText_main);


                    // HTML text wins whenever it is non-empty, even if plain text exists as well.
                    // Exactly one of the two body views stays visible.
                    if (!string.IsNullOrEmpty(message.HtmlText))
                    {
                        // JavaScript is switched off before any content is loaded, so script in
                        // the message HTML does not run.
                        if (webView_text_main.Settings.JavaScriptEnabled)
                        {
                            webView_text_main.Settings.JavaScriptEnabled = false;
                        }
                        // Empty base URL and empty history URL, so relative links in the HTML have
                        // no base to resolve against.
                        webView_text_main.LoadDataWithBaseURL("", message.HtmlText, "text/html", "UTF-8", "");

                        webView_text_main.Visibility = ViewStates.Visible;
                        textView_plainText_main.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        // Plain text is used when HtmlText is null or empty. A null Text simply
                        // shows an empty body.
                        textView_plainText_main.Text = message.Text;

                        textView_plainText_main.Visibility = ViewStates.Visible;
                        webView_text_main.Visibility = ViewStates.Gone;

                    }
                    //--Text

                    if (message.Attachments && message.AttachNames != null && message.AttachNames.Count > 0)
                    {
                        // The section needs both the Attachments flag and a non-empty AttachNames
                        // list. The flag alone, without names, hides the section.
                        View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Dialog_AttachEntrieDetails).Visibility = ViewStates.Visible;
                        View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Dialog_AttachEntrieDetails_ValueComponent).RemoveAllViews();
                        foreach (MessageAttachName attach in message.AttachNames)
                        {
                            // Every row gets the same attach icon resource, whatever the file
                            // type.
                            Add_Attachment_Component_ToView(Resource.Drawable.ic_attach_2, attach);
                        }
                    }
                    else
                    {
                        View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Dialog_AttachEntrieDetails).Visibility = ViewStates.Gone;
                    }

                    // Runs last, after all sections are filled, and only when a message was
                    // selected.
                    SetInformationArea();
                }
            }
            catch (Exception ex)
            {
                //--Exception
                string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderMessageDetailsFragment.LoadMessageState: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Rebuilds the whole recipient list in the chosen state. Collapsed shows only the first
        /// recipient, while expanded shows all of them in list order. The first row always carries
        /// the expander, so this is the one place that switches between the two states.
        /// </summary>
        private void ExpandRcpt(List<MessageRcpt> rcpt, bool isExpanded)
        {
            try
            {
                //--Remove all items in main 
                LinearLayout linearLayout_main_Rcpt = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Dialog_RcptEntrieDetails_Value);
                // Clearing here and again inside the single-mode builder means no old row survives
                // a state change.
                linearLayout_main_Rcpt.RemoveAllViews();

                if (rcpt != null && rcpt.Count > 0)
                {
                    linearLayout_main_Rcpt.Visibility = ViewStates.Visible;
                    // Example with recipients A, B and C: A is built in single mode (clearing the
                    // container, with an expander), then B and C are appended in multi mode as
                    // plain rows.
                    if (isExpanded)
                    {
                        bool isFirst = true;
                        foreach (MessageRcpt item in rcpt)
                        {
                            if (isFirst)
                            {
                                Add_Rcpt_ComponentSingleMode_ToView(item.RcptMode, item.Address, item.ID.ToString(), isExpanded);
                                isFirst = false;
                            }
                            else
                            {
                                Add_Rcpt_ComponentMultiMode_ToView(item.RcptMode, item.Address, item.ID.ToString());
                            }
                        }
                    }
                    else
                    {
                        // Only the first recipient is shown. A list holding only null entries
                        // shows nothing but keeps the container visible.
                        MessageRcpt rcptSingle = rcpt.FirstOrDefault();
                        if (rcptSingle != null)
                        {
                            Add_Rcpt_ComponentSingleMode_ToView(rcptSingle.RcptMode, rcptSingle.Address, rcptSingle.ID.ToString(), isExpanded);
                        }
                    }
                }
                else
                {
                    // A null or empty list hides the whole recipient container instead of leaving
                    // an empty gap.
                    linearLayout_main_Rcpt.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                //--Exception
                string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderMessageDetailsFragment.ExpandRcpt: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Makes sure the person configuration is loaded before SetNewMessage runs, because reply
        /// handling asks IsInternalUser, which looks senders up in that list. If the list is
        /// already filled, SetNewMessage runs at once on the calling thread. Otherwise a progress
        /// dialog stays up while a pool thread waits for the list.
        /// </summary>
        private void GetBaseDataForNewMessage(Data.Base.ClientEnums.MainMenu_MessageDetails? selectedAction)
        {
            try
            {
                // This reads through System5MobileBackroundServices without a null check, so a
                // missing service ends in the catch block below.
                List<MobileData.DataObjects.Config.SystemConfig> systemConfig = Data.Base.BaseSystemData.System5MobileBackroundServices.GlobalConfigDataLayer.GlobalConfigPerson;
                if (systemConfig == null || systemConfig.Count == 0)
                {
                    ((MainActivity)this.Activity).ProgressDialog.Show();
                    System.Threading.ThreadPool.QueueUserWorkItem(oSF =>
                    {
                        try
                        {
                            // The loop checks up to 61 times (secPassed 0 through 60) and sleeps
                            // one second after each miss. So it gives up after about 61 seconds,
                            // or stops early as soon as the list has entries.
                            for (int secPassed = 0; secPassed <= 60; secPassed++)
                            {
                                systemConfig = Data.Base.BaseSystemData.System5MobileBackroundServices.GlobalConfigDataLayer.GlobalConfigPerson;
                                if (systemConfig != null && systemConfig.Count > 0)
                                {
                                    break;
                                }
                                else
                                {
                                    System.Threading.Thread.Sleep(1000);
                                }
                            }

                            // The dialog and navigation must run on the UI thread. This depends on
                            // Activity still being attached when the wait ends.
                            this.Activity.RunOnUiThread(() =>
                            {
                                try
                                {
                                    ((MainActivity)this.Activity).ProgressDialog.Dismiss();
                                    // When the configuration never arrived, the dialog closes and
                                    // nothing else happens: no editor and no message to the user.
                                    if (systemConfig != null && systemConfig.Count > 0)
                                    {
                                        SetNewMessage(selectedAction);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    //--Exception
                                    string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderMessageDetailsFragment.IsInternalUser (RunOnUIThread): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                                    Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
                                }
                            });
                        }
                        catch (Exception ex)
                        {
                            //--Exception
                            string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderMessageDetailsFragment.IsInternalUser (Thread Pool): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                            Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
                        }
                    });
                }
                else
                {
                    // The fast path, with no dialog and no thread, when the configuration is
                    // already present.
                    SetNewMessage(selectedAction);
                }

            }
            catch (Exception ex)
            {
                //--Exception
                string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderMessageDetailsFragment.GetBaseDataForNewMessage: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Prepares the editor for the chosen action and then opens the editor tab. Nothing happens
        /// when the action is null. Forward and both replies get a footer, and the replies also get
        /// a reply subject plus recipients built from the original. Edit opens the editor right
        /// after the copy.
        /// </summary>
        private void SetNewMessage(Data.Base.ClientEnums.MainMenu_MessageDetails? selectedAction)
        {
            try
            {
                //--Copy old message
                if (selectedAction.HasValue)
                {
                    // Copies the selected message into the editor's state. A false result still
                    // opens the editor, without the reply or forward steps.
                    if (Data.ViewModel.Editor.EditorViewModel.CopyMessageForEditing(Data.ViewModel.Storage.StorageViewModel.getInstance().SelectedMessage, selectedAction))
                    {
                        if (selectedAction == Data.Base.ClientEnums.MainMenu_MessageDetails.Forward_Message || selectedAction == Data.Base.ClientEnums.MainMenu_MessageDetails.Reply_All_Message || selectedAction == Data.Base.ClientEnums.MainMenu_MessageDetails.Reply_Message)
                        {
                            // Runs for forward and both replies, before the reply-only steps
                            // below.
                            Data.ViewModel.Editor.EditorViewModel.UpdateMessageTextWithFooter();

                            if (selectedAction == Data.Base.ClientEnums.MainMenu_MessageDetails.Reply_All_Message || selectedAction == Data.Base.ClientEnums.MainMenu_MessageDetails.Reply_Message)
                            {
                                // Only the two reply actions change the subject. Forward keeps it
                                // as copied.
                                Data.ViewModel.Editor.EditorViewModel.UpdateSubjectForReply();

                                //--ADD Sender TO ReceiveList (Internaluser from config, ExternalUser from Sender-e-mail-address)
                                Guid internaluser = Data.ViewModel.Storage.StorageViewModel.getInstance().SelectedMessage.SenderID;
                                int rcptRcptMode = 0;
                                string address = string.Empty;
                                //--get the externall eMail and check it again the senderId
                                bool isInternalSender = IsInternalUser(internaluser);
                                // A sender counts as internal only if the loaded person
                                // configuration has an entry with the same ID. Internal senders
                                // are added through the internal service with an empty address,
                                // and external ones through email with the original Sender text as
                                // address.
                                if (IsInternalUser(internaluser))
                                {
                                    rcptRcptMode = (int)MobileData.Enums.Client_CommServices.Internal;
                                }
                                else
                                {
                                    rcptRcptMode = (int)MobileData.Enums.Client_CommServices.Email;
                                    address = Data.ViewModel.Storage.StorageViewModel.getInstance().SelectedMessage.Sender;
                                }
                                // The original sender always becomes a To recipient of the reply,
                                // carrying the sender's ID, key and name.
                                MobileData.DataObjects.Comm.NewMessageRcpt baseRcpt_Sender = Data.ViewModel.Editor.EditorViewModel.CreateNewBaseRcpt(internaluser, Guid.Empty, address, Data.ViewModel.Storage.StorageViewModel.getInstance().SelectedMessage.SenderKey, Data.ViewModel.Storage.StorageViewModel.getInstance().SelectedMessage.SenderName, rcptRcptMode, (int)MobileData.Enums.Comm_SendModes.To);
                                Data.ViewModel.Editor.EditorViewModel.InsertRcptToMessage(baseRcpt_Sender, false);

                                //--Check for all receivers if it is not the same like the sender
                                if (selectedAction == Data.Base.ClientEnums.MainMenu_MessageDetails.Reply_All_Message)
                                {
                                    foreach (MobileData.DataObjects.Comm.MessageRcpt item in Data.ViewModel.Storage.StorageViewModel.getInstance().SelectedMessage.Rcpt)
                                    {
                                        if ((isInternalSender == true && item.RcptID != baseRcpt_Sender.RcptID) || (isInternalSender == false && !string.Equals(item.Address, baseRcpt_Sender.Address, StringComparison.CurrentCultureIgnoreCase)))
                                        {
                                            MobileData.DataObjects.Comm.NewMessageRcpt baseRcpt_tmp = new MobileData.DataObjects.Comm.NewMessageRcpt();
                                            baseRcpt_tmp.Address = item.Address;
                                            // Each copied recipient gets a new ID. The other
                                            // fields, including RcptMode, come unchanged from the
                                            // original.
                                            baseRcpt_tmp.ID = Guid.NewGuid();
                                            baseRcpt_tmp.Key = item.Key;
                                            baseRcpt_tmp.Name = item.Name;
                                            baseRcpt_tmp.RcptID = item.RcptID;
                                            baseRcpt_tmp.RcptMode = item.RcptMode;
                                            baseRcpt_tmp.RootID = item.RootID;
                                            baseRcpt_tmp.Service = item.Service;
                                            Data.ViewModel.Editor.EditorViewModel.InsertRcptToMessage(baseRcpt_tmp, false);
                                        }
                                    }
                                }
                            }

                            //--Reply actions
                            Data.ViewModel.Attributes.AttachmentsViewModel.ResetAllTempAttachments();
                            // Temporary attachments are reset first. If the original has
                            // attachments the user is asked whether to take them along, and the
                            // editor opens only after an answer, from the button handlers.
                            if (Data.ViewModel.Storage.StorageViewModel.getInstance().SelectedMessage != null && Data.ViewModel.Storage.StorageViewModel.getInstance().SelectedMessage.Attachments)
                            {
                                View yesNoView = RS_YesNoCancel.CreateYesNoCancelView(this.Activity, false, Data.Base.ClientEnums.Notification_State.Information, Data.Base.GlobalConstants.SecurityQuestion_WithAttachments);
                                var alertYesNoDialog = Controls.RS_Dialog.CreateMainDialog(this.Activity, yesNoView);
                                alertYesNoDialog.Show();

                                Button buttonNo = yesNoView.FindViewById<Button>(Resource.Id.btn_dismiss);
                                buttonNo.Click += delegate (object buttonNoSender, EventArgs buttonNoEventArgs)
                                {
                                    NavigateToEditor();
                                    alertYesNoDialog.Dismiss();
                                };
                                Button buttonYes = yesNoView.FindViewById<Button>(Resource.Id.btn_yes);
                                buttonYes.Click += delegate (object buttonYesSender, EventArgs buttonYesEventArgs)
                                {
                                    // Yes appends the original attachment names to
                                    // OriginalMessageAttachments. No opens the editor without
                                    // them.
                                    Data.ViewModel.Attributes.AttachmentsViewModel.OriginalMessageAttachments.AddRange(Data.ViewModel.Storage.StorageViewModel.getInstance().SelectedMessage.AttachNames);

                                    NavigateToEditor();
                                    alertYesNoDialog.Dismiss();
                                };
                            }
                            else
                            {
                                // Without attachments the editor opens at once.
                                NavigateToEditor();
                            }
                            //--Reply actions
                        }
                        else
                        {
                            //--Edit message
                            NavigateToEditor();
                        }
                    }
                    else
                    {
                        //--No data, so create a new message (old message is dirty)
                        NavigateToEditor();
                    }
                }
            }
            catch (Exception ex)
            {
                //--Exception
                string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderMessageDetailsFragment.SetNewMessage: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Marks the editor as holding a message that should not be silently replaced and records
        /// this fragment as the caller. Then it selects the action bar tab whose Tag equals the
        /// Editor tab value. If no tab matches, the flags are set anyway and the tab does not
        /// change.
        /// </summary>
        private void NavigateToEditor()
        {
            try
            {
                // The menu handler reads this flag before the next edit, forward or reply, and
                // asks for confirmation while it is true.
                Data.ViewModel.Editor.EditorViewModel.PreventOverrideMessage = true;

                //--hack to check if new message is created from this fragment and reload this fragment
                Data.ViewModel.Editor.EditorViewModel.CalledFragment = this;

                //--Reply actions
                ActionBar.Tab targetTab = null;
                int index = (int)Data.Base.ClientEnums.MainMenu_TabItems.Editor;
                // Tabs are searched in order and the first one whose Tag matches is used.
                for (int accPos = 0; accPos < Activity.ActionBar.TabCount; accPos++)
                {
                    ActionBar.Tab tab = Activity.ActionBar.GetTabAt(accPos);
                    // Each tab's Tag must hold a boxed int. Any other Tag type throws on this
                    // unboxing cast and ends in the catch block.
                    if ((int)tab.Tag == index)
                    {
                        targetTab = tab;
                        break;
                    }
                }

                if (targetTab != null)
                {
                    // Selecting the tab lets the action bar's tab handling show the editor.
                    Activity.ActionBar.SelectTab(targetTab);
                }
                //--Reply actions
            }
            catch (Exception ex)
            {
                //--Exception
                string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderMessageDetailsFragment.NavigateToEditor: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Method chechs if the SenderID is a internaluserId or not
        /// </summary>
        /// <returns></returns>
        public bool IsInternalUser(Guid senderId)
        {
            // Defaults to false, so an empty configuration list, a missing ID or an exception all
            // report an external sender.
            bool retval = false;
            try
            {
                List<MobileData.DataObjects.Config.SystemConfig> systemConfig = Data.Base.BaseSystemData.System5MobileBackroundServices.GlobalConfigDataLayer.GlobalConfigPerson;
                if (systemConfig != null && systemConfig.Count > 0)
                {
                    // A linear search by ID. The first matching entry decides, and its contents
                    // are not read.
                    var userConfig = systemConfig.Find(i => i.ID == senderId);
                    retval = userConfig != null ? true : false;
                }
            }
            catch (Exception ex)
            {
                //--Exception
                string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderMessageDetailsFragment.IsInternalUser: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return retval;
        }

        #region Events
        /// <summary>
        /// Opens the message actions menu under the menu button, built from the
        /// MainMenu_MessageDetails enum. It hides some items by position depending on the message
        /// before showing the menu.
        /// </summary>
        private void Button_Menu_StorageEntrieDetailsView_Click(object sender, EventArgs e)
        {
            try
            {
                var buttonMenu = (Button)sender;

                //--Create menu
                var menuType = typeof(Data.Base.ClientEnums.MainMenu_MessageDetails);
                // The shared helper fills the menu from the enum. The positions used below depend
                // on the order in which it adds the items, so changing that order changes which
                // items are hidden.
                PopupMenu popupMenu = RS_PopupMenu.CreatePopupMenu(new PopupMenu(this.Activity, buttonMenu), menuType, true);

                Message message = Data.ViewModel.Storage.StorageViewModel.getInstance().SelectedMessage;

                // Items at positions 2 and 3 are hidden for messages that are not inbound.
                if (message != null && !message.Inbound)
                {
                    popupMenu.Menu.GetItem(2).SetVisible(false);
                    popupMenu.Menu.GetItem(3).SetVisible(false);
                }

                if (!message.Attachments)
                {
                    popupMenu.Menu.GetItem(8).SetVisible(false);
                }

                // Positions 4 and 5 are hidden for every message.
                popupMenu.Menu.GetItem(4).SetVisible(false);
                popupMenu.Menu.GetItem(5).SetVisible(false);

                // Position 9 is hidden once the message already has HTML text.
                if (!string.IsNullOrEmpty(message.HtmlText))
                {
                    popupMenu.Menu.GetItem(9).SetVisible(false);
                }

                // Each tap creates a new PopupMenu, so the click handler is attached to a new
                // instance each time.
                popupMenu.MenuItemClick += ActionMessageDetailsPopupMenu_MenuItemClick;
                popupMenu.Show();

            }
            catch (Exception ex)
            {
                //--Exception
                string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderMessageDetailsFragment.Button_Menu_StorageEntrieDetailsView_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Maps the tapped item to a MainMenu_MessageDetails value through its ItemId and runs the
        /// matching action. Editor actions may ask for confirmation first, delete always asks, and
        /// the HTML and info actions run on background threads. The menu is dismissed right away,
        /// before any dialog is answered or background work ends.
        /// </summary>
        private void ActionMessageDetailsPopupMenu_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs menuItemClickEventArgs)
        {
            try
            {
                //--Click events
                PopupMenu popupMenu = (PopupMenu)sender;

                //--Get selected action menu
                //--Context menu
                Data.Base.ClientEnums.MainMenu_MessageDetails? selectedAction_ = null;
                var indexSelectedAction = menuItemClickEventArgs.Item.ItemId;
                if (indexSelectedAction >= 0)
                {
                    // The ItemId is treated as the enum's numeric value, and negative ids are
                    // ignored. Enum.ToObject accepts numbers that no member has, so such an item
                    // matches no branch and only closes the menu.
                    selectedAction_ = (Data.Base.ClientEnums.MainMenu_MessageDetails)Enum.ToObject(typeof(Data.Base.ClientEnums.MainMenu_MessageDetails), indexSelectedAction);
                }
                // Returning here skips the Dismiss call at the end of the method.
                if (selectedAction_ == null)
                {
                    return;
                }

                // Edit, forward, reply and reply-all all go through GetBaseDataForNewMessage and
                // so on to the editor.
                if (selectedAction_ == Data.Base.ClientEnums.MainMenu_MessageDetails.Edit_Message || selectedAction_ == Data.Base.ClientEnums.MainMenu_MessageDetails.Forward_Message || selectedAction_ == Data.Base.ClientEnums.MainMenu_MessageDetails.Reply_All_Message || selectedAction_ == Data.Base.ClientEnums.MainMenu_MessageDetails.Reply_Message)
                {
                    // True after an earlier NavigateToEditor from this screen. The user must then
                    // confirm replacing the message already in the editor.
                    if (Data.ViewModel.Editor.EditorViewModel.PreventOverrideMessage)
                    {
                        View yesNoView = RS_YesNoCancel.CreateYesNoCancelView(this.Activity, false, Data.Base.ClientEnums.Notification_State.Warning, Data.Base.GlobalConstants.SecurityQuestion_EditMessageAlreadyExists);
                        var alertYesNoDialog = Controls.RS_Dialog.CreateMainDialog(this.Activity, yesNoView);
                        alertYesNoDialog.Show();

                        Button buttonNo = yesNoView.FindViewById<Button>(Resource.Id.btn_dismiss);
                        buttonNo.Click += delegate (object buttonNoSender, EventArgs buttonNoEventArgs)
                        {
                            alertYesNoDialog.Dismiss();
                        };
                        Button buttonYes = yesNoView.FindViewById<Button>(Resource.Id.btn_yes);
                        buttonYes.Click += delegate (object buttonYesSender, EventArgs buttonYesEventArgs)
                        {
                            // Only the Yes button goes on to prepare the editor. No just closes
                            // the dialog.
                            GetBaseDataForNewMessage(selectedAction_);

                            alertYesNoDialog.Dismiss();
                        };

                    }
                    else
                    {
                        GetBaseDataForNewMessage(selectedAction_);
                    }
                }
                else if (selectedAction_ == Data.Base.ClientEnums.MainMenu_MessageDetails.Delete)
                {
                    // Deletion always asks first. The ID passed comes from SelectedStorageEntrie,
                    // not from the selected message.
                    View yesNoView = RS_YesNoCancel.CreateYesNoCancelView(this.Activity, false, Data.Base.ClientEnums.Notification_State.Warning, Data.Base.GlobalConstants.SecurityQuestion_DeleteEntrie);
                    var alertYesNoDialog = Controls.RS_Dialog.CreateMainDialog(this.Activity, yesNoView);
                    alertYesNoDialog.Show();

                    Button buttonNo = yesNoView.FindViewById<Button>(Resource.Id.btn_dismiss);
                    buttonNo.Click += delegate (object buttonNoSender, EventArgs buttonNoEventArgs)
                    {
                        alertYesNoDialog.Dismiss();
                    };
                    Button buttonYes = yesNoView.FindViewById<Button>(Resource.Id.btn_yes);
                    buttonYes.Click += delegate (object buttonYesSender, EventArgs buttonYesEventArgs)
                    {
                        // The dialog closes before the delete call, so the failure alert below
                        // does not appear on top of it.
                        alertYesNoDialog.Dismiss();
                        // On success the storage list is flagged for a forced refresh and the view
                        // model moves to the next fragment. On failure a warning is shown and the
                        // user stays here.
                        if (Data.ViewModel.Storage.StorageViewModel.getInstance().DeleteStorageEntry(Data.ViewModel.Storage.StorageViewModel.getInstance().SelectedStorageEntrie.ID))
                        {
                            Data.ViewModel.Storage.StorageViewModel.getInstance().ForceToRefreshStorageFragment = true;
                            Data.ViewModel.Storage.StorageViewModel.getInstance().NavigateToNextFragment();
                        }
                        else
                        {
                            Controls.RS_Notification.CreateAlertNotification(this.Activity, Data.Base.ClientEnums.Notification_State.Warning, "Cannot delete this entry!");
                        }
                    };
                }
                else if (selectedAction_ == Data.Base.ClientEnums.MainMenu_MessageDetails.Scroll_To_Attachments)
                {
                    // Scrolls the main scroll view to its bottom.
                    View.FindViewById<ScrollView>(Resource.Id.scrollView_main).FullScroll(FocusSearchDirection.Down);
                }
                else if (selectedAction_ == Data.Base.ClientEnums.MainMenu_MessageDetails.Loadt_HTML)
                {
                    ((MainActivity)this.Activity).ProgressDialog.Show();
                    // Reloads the message on a background thread and then shows its body on the UI
                    // thread. The progress dialog is closed on the UI thread on every path that
                    // runs to the end, whether or not a message came back.
                    Utils.DataUtil.RunActionInThread(new Action(() =>
                    {
                        // The second argument true is passed to GetMessage together with the
                        // selected message's ID.
                        Message htmlMessage_ = Data.ViewModel.Storage.StorageViewModel.getInstance().GetMessage(Data.ViewModel.Storage.StorageViewModel.getInstance().SelectedMessage.ID, true);
                        if (htmlMessage_ != null)
                        {
                            // The new object replaces SelectedMessage for all users of the view
                            // model. Later resumes and menu checks see the reloaded data.
                            Data.ViewModel.Storage.StorageViewModel.getInstance().SelectedMessage = htmlMessage_;

                            // Repeats the body step of LoadMessageState for the reloaded message.
                            // Other sections keep what was shown before.
                            Action action = new Action(() =>
                            {
                                try
                                {
                                    WebView webView_text_main = View.FindViewById<WebView>(Resource.Id.webView_text_main);
                                    TextView textView_plainText_main = View.FindViewById<TextView>(Resource.Id.textView_plainText_main);

                                    if (!string.IsNullOrEmpty(htmlMessage_.HtmlText))
                                    {
                                        if (webView_text_main.Settings.JavaScriptEnabled)
                                        {
                                            webView_text_main.Settings.JavaScriptEnabled = false;
                                        }
                                        webView_text_main.LoadDataWithBaseURL("", htmlMessage_.HtmlText, "text/html", "UTF-8", "");

                                        webView_text_main.Visibility = ViewStates.Visible;
                                        textView_plainText_main.Visibility = ViewStates.Gone;
                                    }
                                    else
                                    {
                                        textView_plainText_main.Text = htmlMessage_.Text;

                                        textView_plainText_main.Visibility = ViewStates.Visible;
                                        webView_text_main.Visibility = ViewStates.Gone;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    //--Exception
                                    string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Message.StorageEntrieDetailsFragment.ActionMessageDetailsPopupMenu_MenuItemClick (Action): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                                    Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
                                }
                                finally
                                {
                                    ((MainActivity)this.Activity).ProgressDialog.Dismiss();
                                }
                            });
                            // Widgets may only be touched on the UI thread, so the update is
                            // handed to it.
                            Utils.DataUtil.RunActionOnUiThread(this.Activity, action);
                        }
                        else
                        {
                            // A null result only closes the progress dialog, and the body shown
                            // before stays as it is.
                            Utils.DataUtil.RunActionOnUiThread(this.Activity, () => ((MainActivity)this.Activity).ProgressDialog.Dismiss());
                        }
                    }));
                }
                else if (selectedAction_ == Data.Base.ClientEnums.MainMenu_MessageDetails.MessageInfo)
                {
                    ((MainActivity)this.Activity).ProgressDialog.Show();
                    // Filled by the pool thread and read later by the UI callback. The finally
                    // block below posts that callback only after the fetch has ended.
                    MobileData.DataObjects.Workflow.DocInfo messageInfo_ = null;
                    //--Check for new
                    System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback((StorageFragment_SetGridView) =>
                    {
                        try
                        {
                            messageInfo_ = Data.ViewModel.Storage.StorageViewModel.getInstance().GetMessageInfo(Data.ViewModel.Storage.StorageViewModel.getInstance().SelectedMessage.ID);
                        }
                        catch (Exception ex)
                        {
                            //--Exception
                            string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderEntrieDetailsFragment.ActionMessageDetailsPopupMenu_MenuItemClick (ThreadPool): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                            Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
                        }
                        finally
                        {
                            // A detached fragment has no Activity. The UI step, including closing
                            // the dialog, is then skipped.
                            if (this.Activity != null)
                            {
                                this.Activity.RunOnUiThread(() =>
                                {
                                    try
                                    {
                                        ((MainActivity)this.Activity).ProgressDialog.Dismiss();
                                        // The text lists four labelled sections, read by, replied
                                        // by, edited by and comments, each value on the line after
                                        // its label.
                                        if (messageInfo_ != null)
                                        {
                                            string messageText = string.Empty;
                                            messageText += "Read by:" + System.Environment.NewLine;
                                            messageText += messageInfo_.ReadBy + System.Environment.NewLine;
                                            messageText += "Replied by:" + System.Environment.NewLine;
                                            messageText += messageInfo_.RepliedBy + System.Environment.NewLine;
                                            messageText += "Edited by:" + System.Environment.NewLine;
                                            messageText += messageInfo_.EditedBy + System.Environment.NewLine;
                                            messageText += "Comments:" + System.Environment.NewLine;
                                            messageText += messageInfo_.Comments;
                                            Controls.RS_Notification.CreateAlertNotification(this.Activity, Data.Base.ClientEnums.Notification_State.Information, "Message Info", messageText);
                                        }
                                        else
                                        {
                                            Controls.RS_Notification.CreateAlertNotification(this.Activity, Data.Base.ClientEnums.Notification_State.Warning, "No message info data!");
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        //--Exception
                                        string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderEntrieDetailsFragment.ActionMessageDetailsPopupMenu_MenuItemClick (RunOnUiThread): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                                        Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
                                    }
                                });
                            }
                        }
                    }));
                }
                // Runs while any dialog or background task started above is still open.
                popupMenu.Dismiss();
            }
            catch (Exception ex)
            {
                //--Exception
                string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Message.StorageEntrieDetailsFragment.ActionMessageDetailsPopupMenu_MenuItemClick: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Rebuilds the recipient list in the opposite state to the one captured when the tapped
        /// row was made. It rereads the message from the view model and does nothing when it has no
        /// recipients.
        /// </summary>
        private void ImageView_Expander_ComponentDialogDescriptionTextWithExpander_Click(object sender, EventArgs e, bool isExpanded)
        {
            try
            {
                Message message = Data.ViewModel.Storage.StorageViewModel.getInstance().SelectedMessage;
                if (message != null && message.Rcpt != null && message.Rcpt.Count > 0)
                {
                    // Passing !isExpanded is what switches the state. The rebuild makes a new
                    // first row whose handler captures the new state.
                    ExpandRcpt(message.Rcpt, !isExpanded);
                }
            }
            catch (Exception ex)
            {
                //--Exception
                string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderMessageDetailsFragment.imageView_Expander_ComponentDialogDescriptionTextWithExpander_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Opens the per-attachment menu next to the tapped menu icon and passes on the row's id
        /// and attachment.
        /// </summary>
        private void ImageView_ComponentMenu_ComponentDialogAttachments_Click(object sender, EventArgs e, int componentId, MessageAttachName messageAttachName)
        {
            try
            {
                ImageView imageView_componentMenu = (ImageView)sender;

                //--Create menu
                var menuType = typeof(Data.Base.ClientEnums.AttachmentsForComponent_MessageDetails);
                PopupMenu popupMenu = RS_PopupMenu.CreatePopupMenu(new PopupMenu(this.Activity, imageView_componentMenu), menuType, true);
                // The closure carries this row's id and attachment into the handler, since the
                // menu event itself only carries the tapped item.
                popupMenu.MenuItemClick += new EventHandler<PopupMenu.MenuItemClickEventArgs>(delegate (object popupMenuSender, PopupMenu.MenuItemClickEventArgs popupMenuEventArgs)
                {
                    ActionMessageAttachmentsPopupMenu_MenuItemClick(popupMenuSender, popupMenuEventArgs, componentId, messageAttachName);
                });
                popupMenu.Show();
            }
            catch (Exception ex)
            {
                //--Exception
                string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderMessageDetailsFragment.imageView_componentMenu_ComponentDialogAttachments_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Handles the attachment menu. Copy starts a new copy list holding only this attachment,
        /// and Copy to clipboard adds it to the existing list. Open and Open with fetch the local
        /// data and pass it to an external app.
        /// </summary>
        private void ActionMessageAttachmentsPopupMenu_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs menuItemClickEventArgs, int componentId, MessageAttachName messageAttachName)
        {
            try
            {
                //--Click events
                PopupMenu popupMenu = (PopupMenu)sender;

                //--Get selected action menu
                //--Context menu
                string actionTitle = menuItemClickEventArgs.Item.TitleFormatted.ToString();
                // Items are matched by title text against each enum value's description, unlike
                // the main menu, which matches by ItemId. A title that matches no description
                // leaves the action null.
                Data.Base.ClientEnums.AttachmentsForComponent_MessageDetails? selectedAction_ = null;
                if (!string.IsNullOrWhiteSpace(actionTitle))
                {
                    if (actionTitle == Utils.DataUtil.GetDescriptionFromEnum(Data.Base.ClientEnums.AttachmentsForComponent_MessageDetails.Copy_Attachment))
                    {
                        selectedAction_ = Data.Base.ClientEnums.AttachmentsForComponent_MessageDetails.Copy_Attachment;
                    }
                    else if (actionTitle == Utils.DataUtil.GetDescriptionFromEnum(Data.Base.ClientEnums.AttachmentsForComponent_MessageDetails.Copy_Attachment_ToClipboard))
                    {
                        selectedAction_ = Data.Base.ClientEnums.AttachmentsForComponent_MessageDetails.Copy_Attachment_ToClipboard;
                    }
                    else if (actionTitle == Utils.DataUtil.GetDescriptionFromEnum(Data.Base.ClientEnums.AttachmentsForComponent_MessageDetails.Open_Attachment))
                    {
                        selectedAction_ = Data.Base.ClientEnums.AttachmentsForComponent_MessageDetails.Open_Attachment;
                    }
                    else if (actionTitle == Utils.DataUtil.GetDescriptionFromEnum(Data.Base.ClientEnums.AttachmentsForComponent_MessageDetails.Open_With_Attachment))
                    {
                        selectedAction_ = Data.Base.ClientEnums.AttachmentsForComponent_MessageDetails.Open_With_Attachment;
                    }
                }
                // Unmatched titles return here without the Dismiss call below.
                if (selectedAction_ == null)
                {
                    return;
                }

                //--Copy Attachment
                if (selectedAction_ == Data.Base.ClientEnums.AttachmentsForComponent_MessageDetails.Copy_Attachment || selectedAction_ == Data.Base.ClientEnums.AttachmentsForComponent_MessageDetails.Copy_Attachment_ToClipboard)
                {
                    // Example: Copy A gives [A], then Copy to clipboard B gives [A, B], then Copy
                    // to clipboard A shows the exists warning, then Copy B gives [B].
                    if (selectedAction_ == Data.Base.ClientEnums.AttachmentsForComponent_MessageDetails.Copy_Attachment)
                    {
                        Data.ViewModel.Attributes.AttachmentsViewModel.CopiedMessageAttachments = new List<MessageAttachName>();
                    }
                    // Duplicates are judged by attachment ID only, and a duplicate shows a warning
                    // instead of being added again.
                    if (!Data.ViewModel.Attributes.AttachmentsViewModel.CopiedMessageAttachments.Exists(i => i.ID == messageAttachName.ID))
                    {
                        Data.ViewModel.Attributes.AttachmentsViewModel.CopiedMessageAttachments.Add(messageAttachName);
                    }
                    else
                    {
                        Controls.RS_Notification.CreateAlertNotification(this.Activity, Data.Base.ClientEnums.Notification_State.Warning, Utils.DataUtil.GetDescriptionFromEnum(Data.Base.ClientEnums.Notification_Message.Record_Is_Exists));
                    }
                }
                //--Open Attachment
                else if (selectedAction_ == Data.Base.ClientEnums.AttachmentsForComponent_MessageDetails.Open_Attachment || selectedAction_ == Data.Base.ClientEnums.AttachmentsForComponent_MessageDetails.Open_With_Attachment)
                {
                    byte[] localAttachmentData = null;
                    // Open with asks the external app helper to offer an app choice. Plain open
                    // does not.
                    bool chooseApp = (selectedAction_ == Data.Base.ClientEnums.AttachmentsForComponent_MessageDetails.Open_With_Attachment) ? true : false;
                    string fileName = string.Empty;

                    if (messageAttachName != null)
                    {
                        ((MainActivity)this.Activity).ProgressDialog.Show();

                        MobileData.DataObjects.Attachments.LocalAttach localAttachment = null;
                        // The lookup uses the attachment's MessageId and Sequence. The returned
                        // state is read only when no local attachment came back.
                        Data.Base.ClientEnums.Trannsfer_Service_State? state = Data.ViewModel.Attributes.AttachmentsViewModel.GetLocalAttachment(messageAttachName.MessageId, messageAttachName.Sequence, out localAttachment);
                        if (localAttachment != null)
                        {
                            // The stored data is Base64 text, decoded to bytes here. An empty
                            // result starts no app, and no message is shown.
                            localAttachmentData = Convert.FromBase64String(localAttachment.Data);
                            fileName = messageAttachName.Name;
                            if (localAttachmentData != null && localAttachmentData.Length > 0)
                            {
                                Utils.ExternalApp.StartExternalApp(this, chooseApp, fileName, localAttachmentData);
                            }
                        }
                        else
                        {
                            string message = string.Empty;

                            // Only these two states produce a warning. Any other state without
                            // data fails silently.
                            if (state == Data.Base.ClientEnums.Trannsfer_Service_State.WCFNotAviable)
                            {
                                message = "Webserver is not aviable!";
                            }
                            else if (state == Data.Base.ClientEnums.Trannsfer_Service_State.WCFNoData)
                            {
                                message = "No data from Webserver!";
                            }

                            if (!string.IsNullOrEmpty(message))
                            {
                                Controls.RS_Notification.CreateAlertNotification(this.Activity, Data.Base.ClientEnums.Notification_State.Warning, message);
                            }
                        }

                        // The fetch and app start above run on the calling UI thread. Dismissing
                        // is posted back to the UI thread through a pool thread, so it runs only
                        // after this handler has finished.
                        System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback((oSF) =>
                        {
                            try
                            {
                                this.Activity.RunOnUiThread(() =>
                                {
                                    try
                                    {
                                        ((MainActivity)this.Activity).ProgressDialog.Dismiss();
                                    }
                                    catch (Exception ex)
                                    {
                                        //--Exception
                                        string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderMessageDetailsFragment.ActionMessageAttachmentsPopupMenu_MenuItemClick (RunOnUiThread): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                                        Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
                                    }
                                });
                            }
                            catch (Exception ex)
                            {
                                //--Exception
                                string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderMessageDetailsFragment.ActionMessageAttachmentsPopupMenu_MenuItemClick (ThreadPool): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
                            }
                        }));
                    }
                }
                // Reached for all copy and open paths, including when messageAttachName is null
                // and nothing was opened.
                popupMenu.Dismiss();
            }
            catch (Exception ex)
            {
                //--Exception
                string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderMessageDetailsFragment.ActionMessageAttachmentsPopupMenu_MenuItemClick: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }
        #endregion
    }
}
