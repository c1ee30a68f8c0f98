/*
 * Shows one stored message, the SelectedMessage of FolderViewModel, as a read-only detail screen,
 * and runs the actions offered on it through popup menus. On every resume the fragment rebuilds
 * its sender, subject and date rows from the RS_DescriptionText template and then LoadMessageState
 * fills them. LoadMessageState loads AttachNames and Rcpt from the local database when they are
 * empty, shows the body as HTML or as plain text, and adds one card per attachment. The Rcpt area
 * switches between a collapsed form and an expanded form each time its expander icon is tapped.
 * The edit, forward and reply actions copy the message into EditorViewModel and switch to the
 * Editor tab; they may first wait on a worker thread for GlobalConfigPerson. Other actions fetch
 * HTML or message info on worker threads and post the results back to the UI thread, and
 * attachment menus copy entries into AttachmentsViewModel or open the local copy in another app.
 */
using System;
using Action = System.Action;
using Environment = System.Environment;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using SELDANOR.MobileData.DataObjects.Attachments;
using SELDANOR.MobileApps.Data;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.ViewModel.Attributes;
using SELDANOR.MobileApps.Data.ViewModel.Editor;
using SELDANOR.MobileApps.Data.ViewModel.Filing;
using SELDANOR.MobileApps.UI.Controls;
using SELDANOR.MobileApps.Utils;
using SELDANOR.MobileData.DataObjects.Comm;
using SELDANOR.MobileData.DataObjects.Config;
using SELDANOR.MobileData.DataObjects.Workflow;
using SELDANOR.MobileData.Enums;
using MainMenu_MessageDetails = SELDANOR.MobileApps.Data.Base.ClientEnums.MainMenu_MessageDetails;
using Notification_State = SELDANOR.MobileApps.Data.Base.ClientEnums.Notification_State;
using Notification_Message = SELDANOR.MobileApps.Data.Base.ClientEnums.Notification_Message;
using AttachmentsForComponent_MessageDetails = SELDANOR.MobileApps.Data.Base.ClientEnums.AttachmentsForComponent_MessageDetails;
using SelectTabToOpen = SELDANOR.MobileApps.Data.Base.ClientEnums.ActionBar_Tabs;

namespace SELDANOR.MobileApps.UI.Fragments.Filing
{
    using Message = SELDANOR.MobileData.DataObjects.Comm.Message;

    /// <summary>
    /// A Fragment whose data fields are found again by ids generated per instance rather than
    /// layout ids. Its state comes from the FolderViewModel singleton and from the statically
    /// accessed EditorViewModel and AttachmentsViewModel, so several screens can change what it
    /// shows.
    /// </summary>
    public class FolderEntrieDetailsFragment : Fragment
    {
        #region Var
        /// <summary>
        /// Generated once when the instance is constructed. Add_Sender_Component_ToView puts it on
        /// the sender EditText, and LoadMessageState uses it to find that field again, because the
        /// template's own data id is replaced there.
        /// </summary>
        private int senderComponentId = View.GenerateViewId();
        private int subjectComponentId = View.GenerateViewId();
        private int dateComponentId = View.GenerateViewId();
        private int docNumComponentId = View.GenerateViewId();
        #endregion

        #region Property
        /// <summary>
        /// The row builders and LoadMessageState both read these properties. If one is changed
        /// between building a row and filling it, the FindViewById lookup returns null and the fill
        /// step silently skips that field until the next resume rebuilds the rows.
        /// </summary>
        public int SenderComponentId { get => senderComponentId; set => senderComponentId = value; }
        public int SubjectComponentId { get => subjectComponentId; set => subjectComponentId = value; }
        public int DateComponentId { get => dateComponentId; set => dateComponentId = value; }
        public int DocNumComponentId { get => docNumComponentId; set => docNumComponentId = value; }
        #endregion

        #region Main
        /// <summary>
        /// Inflates the layout, shows the action bar, binds this fragment to the selected tab,
        /// wires the menu button and scrolls to the top. Filling the fields with data is left to
        /// OnResume, because it must run again each time the screen comes back.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base result is not used; the view inflated below is the one returned.
            base.OnCreateView(inflater, container, savedInstanceState);

            // With a null root, the layout params declared on the layout's root element are not
            // applied, and the view is not attached here. The framework attaches the returned view
            // itself.
            View mainView = inflater.Inflate(Resource.Layout.FolderEntrieDetails, null);

            // If any step in this block fails, the rest of the block is skipped, but the inflated
            // view is still returned, so the screen appears without the handler or the scroll
            // reset.
            try
            {
                Activity.ActionBar.Show();

                // Passes the currently selected tab and this fragment to RS_ActionBar, so the tab
                // and the fragment shown for it stay together.
                RS_ActionBar.ReplaceActionTab(Activity.ActionBar.SelectedTab, this);

                // The handler is attached to the button of the newly inflated view, so a recreated
                // view gets exactly one subscription.
                mainView.FindViewById<Button>(Resource.Id.button_Menu_FolderEntrieDetailsView).Click += Button_Menu_FolderEntrieDetailsView_Click;

                // Resets the scroll position so a newly created view starts at the header rows and
                // not where an earlier view was left.
                mainView.FindViewById<ScrollView>(Resource.Id.scrollView_FolderEntrieDetails).ScrollTo(0, 0);
            }
            catch (Exception ex)
            {
                // Every catch in this class builds the same kind of text: the method label, the
                // exception message and the stack trace. It passes that text to
                // ExceptionLayer.CreateExceptionNotification and does not rethrow, so a failure
                // leaves the screen partly filled and does not end the app.
                string executeProblemDescription = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderEntrieDetailsFragment.OnCreateView: " + ex.Message + Environment.NewLine + ex.StackTrace;
                SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(executeProblemDescription);
            }

            return mainView;
        }

        /// <summary>
        /// Forwards to the base class only; all the data work happens in OnResume, so it also runs
        /// when the user returns from another tab.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();
        }

        /// <summary>
        /// The order matters. The fragment registers itself with FolderViewModel, then the three
        /// rows are created, and only then does LoadMessageState fill them. LoadMessageState finds
        /// the EditTexts by the generated ids, which exist only after the builders have run.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            try
            {
                // The Foreground_UI_Area is set only when the service connection succeeds and the
                // service object is not null; otherwise this step is skipped and the rest of
                // OnResume still runs.
                if (SELDANOR.MobileApps.Data.Base.BaseSystemData.ConnectToAndroidService())
                {
                    if (SELDANOR.MobileApps.Data.Base.BaseSystemData.System5MobileBackroundServices != null)
                    {
                        SELDANOR.MobileApps.Data.Base.BaseSystemData.System5MobileBackroundServices.Foreground_UI_Area = SELDANOR.MobileApps.Data.Base.ClientEnums.UI_Area.Default;
                    }
                }

                // Makes this instance the MainFragment of the shared view model on every resume,
                // so the most recently resumed instance is the one registered.
                FolderViewModel.getInstance().MainFragment = this;

                FolderViewModel.getInstance().ValidateAndAddToListOfVisitedFragments(this);

                // Each builder clears its target container before adding a row, so repeated
                // resumes replace the rows and do not stack copies of them.
                Add_Sender_Component_ToView();
                Add_Subject_Component_ToView();
                Add_Date_Component_ToView();

                // Must come after the three builders, because it sets the text of the EditTexts
                // that they create and tag with SenderComponentId, SubjectComponentId and
                // DateComponentId.
                LoadMessageState();
            }
            catch (Exception ex)
            {
                string executeProblemDescription = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderEntrieDetailsFragment.OnResume: " + ex.Message + Environment.NewLine + ex.StackTrace;
                SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(executeProblemDescription);
            }
        }

        /// <summary>
        /// Forwards to the base class only; no state is saved or released when the fragment pauses.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
        }

        /// <summary>
        /// Forwards to the base class only.
        /// </summary>
        public override void OnStop()
        {
            base.OnStop();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Creates the sender row from the shared description template, labels it with
        /// GlobalConstants.Label_From, and places it as the only child of the sender container. The
        /// text stays empty until LoadMessageState sets it.
        /// </summary>
        private void Add_Sender_Component_ToView()
        {
            try
            {
                View view = SELDANOR.MobileApps.UI.Controls.RS_DescriptionText.CreateDescriptionTextView(this);

                LinearLayout viewLayout = view.FindViewById<LinearLayout>(Resource.Id.linearLayout_DescriptionText_Main);
                // Template ids are replaced with generated ones. Without this, several inflated
                // copies of the same template would carry the same Resource.Id values in one
                // hierarchy, and FindViewById would return only the first copy.
                viewLayout.Id = View.GenerateViewId();

                TextView viewText = view.FindViewById<TextView>(Resource.Id.textView_DescriptionText_Description);
                viewText.Id = View.GenerateViewId();
                viewText.Text = GlobalConstants.Label_From;

                EditText viewData = view.FindViewById<EditText>(Resource.Id.editText_DescriptionText_Data);
                // The data field gets the stable per-instance id instead of a fresh one, so
                // LoadMessageState can look up this exact EditText later.
                viewData.Id = SenderComponentId;
                // Single-line keeps a long sender text on one line, and selectable text lets the
                // user copy it.
                viewData.SetSingleLine(true);
                viewData.SetTextIsSelectable(true);

                LinearLayout.LayoutParams linearLayout_Params = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                // The margin values are raw pixels: a 10 px gap above the row and no side margins.
                linearLayout_Params.SetMargins(0, 10, 0, 0);
                viewLayout.LayoutParameters = linearLayout_Params;

                // View here is the fragment's root view, which exists only after OnCreateView has
                // returned; that holds because this method is called from OnResume.
                LinearLayout linearLayout_MessageDetailsSenderInfo = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_MessageDetailsSenderInfo);
                // Removes the row left from the previous resume, so the container always holds a
                // single sender row.
                linearLayout_MessageDetailsSenderInfo.RemoveAllViews();
                (viewLayout.Parent as ViewGroup)?.RemoveView(viewLayout);
                // AddView throws when a view still has a parent, so the line above first detaches
                // the row from the template root it was inflated into.
                linearLayout_MessageDetailsSenderInfo.AddView(viewLayout);
            }
            catch (Exception ex)
            {
                string executeProblemDescription = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderEntrieDetailsFragment.Add_Sender_Component_ToView: " + ex.Message + Environment.NewLine + ex.StackTrace;
                SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(executeProblemDescription);
            }
        }

        /// <summary>
        /// Works like the sender builder but uses GlobalConstants.Label_Subject and
        /// SubjectComponentId. Single-line is not set, so a long subject can wrap over several
        /// lines.
        /// </summary>
        private void Add_Subject_Component_ToView()
        {
            try
            {
                View view = SELDANOR.MobileApps.UI.Controls.RS_DescriptionText.CreateDescriptionTextView(this);

                LinearLayout viewLayout = view.FindViewById<LinearLayout>(Resource.Id.linearLayout_DescriptionText_Main);
                viewLayout.Id = View.GenerateViewId();

                TextView viewText = view.FindViewById<TextView>(Resource.Id.textView_DescriptionText_Description);
                viewText.Id = View.GenerateViewId();
                viewText.Text = GlobalConstants.Label_Subject;

                EditText viewData = view.FindViewById<EditText>(Resource.Id.editText_DescriptionText_Data);
                // This id lets LoadMessageState find the field later; it must stay the same
                // between building the row and filling it.
                viewData.Id = SubjectComponentId;
                viewData.SetTextIsSelectable(true);

                LinearLayout.LayoutParams linearLayout_Params = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                linearLayout_Params.SetMargins(0, 10, 0, 0);
                viewLayout.LayoutParameters = linearLayout_Params;

                LinearLayout linearLayout_MessageDetailsSubjectInfo = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_MessageDetailsSubjectInfo);
                // Clears the previous subject row before the new one is added.
                linearLayout_MessageDetailsSubjectInfo.RemoveAllViews();
                (viewLayout.Parent as ViewGroup)?.RemoveView(viewLayout);
                linearLayout_MessageDetailsSubjectInfo.AddView(viewLayout);
            }
            catch (Exception ex)
            {
                string executeProblemDescription = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderEntrieDetailsFragment.Add_Subject_Component_ToView: " + ex.Message + Environment.NewLine + ex.StackTrace;
                SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(executeProblemDescription);
            }
        }

        /// <summary>
        /// Appends one plain Rcpt row to the Rcpt container and returns true if it was added, or
        /// false if any step threw. It does not clear the container, so ExpandRcpt calls it only
        /// after Add_Rcpt_ComponentSingleMode_ToView has placed the first row.
        /// </summary>
        private bool Add_Rcpt_ComponentMultiMode_ToView(int rcptMode, string address, string messageRcptId)
        {
            bool result = false;

            try
            {
                View view = SELDANOR.MobileApps.UI.Controls.RS_DescriptionText.CreateDescriptionTextView(this);
                View persionPickerButton = SELDANOR.MobileApps.UI.Controls.RS_Button.CreateButtonView(this);

                LinearLayout viewLayout = view.FindViewById<LinearLayout>(Resource.Id.linearLayout_DescriptionText_Main);
                viewLayout.Id = View.GenerateViewId();

                TextView viewText = view.FindViewById<TextView>(Resource.Id.textView_DescriptionText_Description);
                viewText.Id = View.GenerateViewId();
                // The int is cast to Comm_SendModes and the enum name is used as the label. A
                // value with no matching member prints as its number, so an undefined mode of 99
                // would show "99".
                viewText.Text = ((Comm_SendModes)rcptMode).ToString();

                EditText viewData = view.FindViewById<EditText>(Resource.Id.editText_DescriptionText_Data);
                // A fresh id with no stored reference, because these rows are never looked up
                // later; ExpandRcpt rebuilds them from the data instead.
                viewData.Id = View.GenerateViewId();
                viewData.SetTextIsSelectable(true);

                // A null or empty address leaves the template's default text in place.
                if (!string.IsNullOrEmpty(address))
                {
                    viewData.Text = address;
                }

                LinearLayout.LayoutParams componentLayoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                componentLayoutParams.SetMargins(0, 10, 0, 0);
                viewLayout.LayoutParameters = componentLayoutParams;

                // No RemoveAllViews here, unlike the single-mode builder, so each call adds one
                // more row under the rows already in the container.
                LinearLayout linearLayout_MessageDetailsRcptInfo = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_MessageDetailsRcptInfo);
                (viewLayout.Parent as ViewGroup)?.RemoveView(viewLayout);
                linearLayout_MessageDetailsRcptInfo.AddView(viewLayout);

                // Asks the container to refresh its drawable state after the row is added.
                linearLayout_MessageDetailsRcptInfo.RefreshDrawableState();

                result = true;
            }
            catch (Exception ex)
            {
                string executeProblemDescription = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderEntrieDetailsFragment.Add_Rcpt_ComponentMultiMode_ToView: " + ex.Message + Environment.NewLine + ex.StackTrace;
                SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(executeProblemDescription);
            }

            return result;
        }

        /// <summary>
        /// Builds the Rcpt row that has an expander icon and makes it the only child of the Rcpt
        /// container, returning true if it was added. Because it clears the container, ExpandRcpt
        /// must call it before any plain rows; calling it later would remove those rows.
        /// </summary>
        private bool Add_Rcpt_ComponentSingleMode_ToView(int rcptMode, string address, string messageRcptId, bool isExpanded)
        {
            bool result = false;

            try
            {
                View view = SELDANOR.MobileApps.UI.Controls.RS_DescriptionText.CreateDescriptionTextWithExpanderView(this);
                View persionPickerButton = SELDANOR.MobileApps.UI.Controls.RS_Button.CreateButtonView(this);

                LinearLayout viewLayout = view.FindViewById<LinearLayout>(Resource.Id.linearLayout_DescriptionText_WithExpander_Main);
                viewLayout.Id = View.GenerateViewId();

                TextView viewText = view.FindViewById<TextView>(Resource.Id.textView_DescriptionText_WithExpander_Description);
                viewText.Id = View.GenerateViewId();
                // Same label rule as the plain row: the Comm_SendModes name for the mode, or the
                // bare number if the value is not defined.
                viewText.Text = ((Comm_SendModes)rcptMode).ToString();

                EditText viewData = view.FindViewById<EditText>(Resource.Id.editText_DescriptionText_WithExpander_Data);
                viewData.Id = View.GenerateViewId();
                viewData.SetTextIsSelectable(true);

                if (!string.IsNullOrEmpty(address))
                {
                    viewData.Text = address;
                }

                ImageView viewIcon = view.FindViewById<ImageView>(Resource.Id.imageView_DescriptionText_WithExpander_Expander);
                viewIcon.Id = View.GenerateViewId();
                // The lambda captures the isExpanded value the row was built with, and the handler
                // rebuilds the list with its negation. A collapsed build (false) leads to
                // ExpandRcpt(..., true) on a click; that builds a new row holding true, so the
                // next click collapses the list again.
                viewIcon.Click += (imageViewSender, imageViewEventArgs) => ImageView_Expander_ComponentDialogDescriptionTextWithExpander_Click(imageViewSender, imageViewEventArgs, isExpanded);

                if (!string.IsNullOrEmpty(address))
                {
                    viewData.Text = address;
                }

                LinearLayout.LayoutParams componentLayoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                componentLayoutParams.SetMargins(0, 10, 0, 0);
                // Same layout as the other rows: full width, wrapped height and a 10 px top
                // margin.
                viewLayout.LayoutParameters = componentLayoutParams;

                LinearLayout linearLayout_MessageDetailsRcptInfo = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_MessageDetailsRcptInfo);
                // The whole Rcpt area is emptied here, which is why this row is always the first
                // one added.
                linearLayout_MessageDetailsRcptInfo.RemoveAllViews();

                (viewLayout.Parent as ViewGroup)?.RemoveView(viewLayout);
                linearLayout_MessageDetailsRcptInfo.AddView(viewLayout);

                linearLayout_MessageDetailsRcptInfo.RefreshDrawableState();

                result = true;
            }
            catch (Exception ex)
            {
                string executeProblemDescription = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderEntrieDetailsFragment.Add_Rcpt_ComponentSingleMode_ToView: " + ex.Message + Environment.NewLine + ex.StackTrace;
                SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(executeProblemDescription);
            }

            return result;
        }

        /// <summary>
        /// Works like the sender builder but uses GlobalConstants.Label_Date and DateComponentId,
        /// and shows the date in a single line. LoadMessageState writes the local send time into
        /// it.
        /// </summary>
        private void Add_Date_Component_ToView()
        {
            try
            {
                View view = SELDANOR.MobileApps.UI.Controls.RS_DescriptionText.CreateDescriptionTextView(this);

                LinearLayout viewLayout = view.FindViewById<LinearLayout>(Resource.Id.linearLayout_DescriptionText_Main);
                viewLayout.Id = View.GenerateViewId();

                TextView viewText = view.FindViewById<TextView>(Resource.Id.textView_DescriptionText_Description);
                viewText.Id = View.GenerateViewId();
                viewText.Text = GlobalConstants.Label_Date;

                EditText viewData = view.FindViewById<EditText>(Resource.Id.editText_DescriptionText_Data);
                // Stable id so that LoadMessageState can find this field and write the formatted
                // date.
                viewData.Id = DateComponentId;
                viewData.SetSingleLine(true);
                viewData.SetTextIsSelectable(true);

                LinearLayout.LayoutParams linearLayout_Params = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                linearLayout_Params.SetMargins(0, 10, 0, 0);
                viewLayout.LayoutParameters = linearLayout_Params;

                LinearLayout linearLayout_MessageDetailsSendTimeInfo = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_MessageDetailsSendTimeInfo);
                // Clears the earlier date row so that each resume leaves exactly one row.
                linearLayout_MessageDetailsSendTimeInfo.RemoveAllViews();
                (viewLayout.Parent as ViewGroup)?.RemoveView(viewLayout);
                linearLayout_MessageDetailsSendTimeInfo.AddView(viewLayout);
            }
            catch (Exception ex)
            {
                string executeProblemDescription = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderEntrieDetailsFragment.Add_Date_Component_ToView: " + ex.Message + Environment.NewLine + ex.StackTrace;
                SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(executeProblemDescription);
            }
        }

        /// <summary>
        /// Builds one attachment card: an icon, the name, the size in megabytes and a menu icon,
        /// arranged with RelativeLayout rules. The card is appended, so the caller must clear the
        /// attachment container before adding a set of cards.
        /// </summary>
        private void Add_Attachment_Component_ToView(int imageRecource, MessageAttachName messageAttachName)
        {
            try
            {
                View attachmentLayout = SELDANOR.MobileApps.UI.Controls.RS_Attachment.CreateAttachmentView(this);

                LinearLayout linearLayoutComponent_MessageAttachment = attachmentLayout.FindViewById<LinearLayout>(Resource.Id.linearLayout_RS_Attachement);
                linearLayoutComponent_MessageAttachment.Id = View.GenerateViewId();

                ImageView imageViewComponentMessageAttachment_Icon = attachmentLayout.FindViewById<Android.Widget.ImageView>(Resource.Id.imageView_Attachment_Icon);
                // The generated ids of the icon and the menu icon must be set before the rules
                // below are built, because AddRule reads each anchor's Id at that moment.
                imageViewComponentMessageAttachment_Icon.Id = View.GenerateViewId();
                // imageRecource is a drawable resource id; LoadMessageState passes the same
                // attachments drawable for every card.
                imageViewComponentMessageAttachment_Icon.SetImageResource(imageRecource);

                LinearLayout linearLayoutComponent_MessageAttachment_NameSize = attachmentLayout.FindViewById<LinearLayout>(Resource.Id.linearLayout_Attachment_NameSize);
                linearLayoutComponent_MessageAttachment_NameSize.Id = View.GenerateViewId();

                TextView textViewComponent_MessageAttachment_Name = attachmentLayout.FindViewById<TextView>(Resource.Id.textView_Attachment_Name);
                textViewComponent_MessageAttachment_Name.Id = View.GenerateViewId();
                textViewComponent_MessageAttachment_Name.Text = messageAttachName.Name;

                TextView textViewComponent_MessageAttachment_Size = attachmentLayout.FindViewById<TextView>(Resource.Id.textView_Attachment_Size);
                textViewComponent_MessageAttachment_Size.Id = View.GenerateViewId();
                // The byte count from MessageAttachName.Size is turned into display text by
                // DataUtil.ConvertByteToMegabyteAsStringWithUnits.
                textViewComponent_MessageAttachment_Size.Text = DataUtil.ConvertByteToMegabyteAsStringWithUnits(messageAttachName.Size);

                ImageView imageView_componentMenu_ComponentDialogAttachments = attachmentLayout.FindViewById<ImageView>(Resource.Id.imageView_Attachment_Menu);
                imageView_componentMenu_ComponentDialogAttachments.Id = View.GenerateViewId();
                // The lambda captures this card's MessageAttachName, so each card's menu acts on
                // its own attachment. The menu icon's Id is read only when the click happens, and
                // by then it holds the generated value.
                imageView_componentMenu_ComponentDialogAttachments.Click += (imageViewSender, imageViewEventArgs) => ImageView_ComponentMenu_ComponentDialogAttachments_Click(imageViewSender, imageViewEventArgs, imageView_componentMenu_ComponentDialogAttachments.Id, messageAttachName);

                LinearLayout.LayoutParams linearLayout_Params = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                // A 50 px top gap separates the cards, wider than the 10 px used for the text
                // rows.
                linearLayout_Params.SetMargins(0, 50, 0, 0);
                linearLayoutComponent_MessageAttachment.LayoutParameters = linearLayout_Params;

                // The icon is fixed at 150 by 150 px and pinned to the left edge of the card.
                RelativeLayout.LayoutParams imageViewComponentMessageAttachment_Icon_Params = new RelativeLayout.LayoutParams(150, 150);
                imageViewComponentMessageAttachment_Icon_Params.AddRule(LayoutRules.AlignParentLeft);
                imageViewComponentMessageAttachment_Icon.LayoutParameters = imageViewComponentMessageAttachment_Icon_Params;

                // The name and size block sits between the icon and the menu icon. Its top and
                // bottom are aligned with the icon, so the block is exactly as tall as the icon.
                RelativeLayout.LayoutParams linearLayoutComponent_MessageAttachment_NameSize_Params = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                linearLayoutComponent_MessageAttachment_NameSize_Params.AddRule(LayoutRules.LeftOf, imageView_componentMenu_ComponentDialogAttachments.Id);
                linearLayoutComponent_MessageAttachment_NameSize_Params.AddRule(LayoutRules.RightOf, imageViewComponentMessageAttachment_Icon.Id);
                linearLayoutComponent_MessageAttachment_NameSize_Params.AddRule(LayoutRules.AlignTop, imageViewComponentMessageAttachment_Icon.Id);
                linearLayoutComponent_MessageAttachment_NameSize_Params.AddRule(LayoutRules.AlignBottom, imageViewComponentMessageAttachment_Icon.Id);
                linearLayoutComponent_MessageAttachment_NameSize.LayoutParameters = linearLayoutComponent_MessageAttachment_NameSize_Params;

                // The menu icon is 100 by 100 px and pinned to the right edge. Its top and bottom
                // are aligned with the large icon, so it is centred against the large icon's
                // height.
                RelativeLayout.LayoutParams imageViewComponentMessageAttachment_Icon_Menu_Params = new RelativeLayout.LayoutParams(100, 100);
                imageViewComponentMessageAttachment_Icon_Menu_Params.AddRule(LayoutRules.AlignParentRight);
                imageViewComponentMessageAttachment_Icon_Menu_Params.AddRule(LayoutRules.AlignTop, imageViewComponentMessageAttachment_Icon.Id);
                imageViewComponentMessageAttachment_Icon_Menu_Params.AddRule(LayoutRules.AlignBottom, imageViewComponentMessageAttachment_Icon.Id);
                imageView_componentMenu_ComponentDialogAttachments.LayoutParameters = imageViewComponentMessageAttachment_Icon_Menu_Params;

                LinearLayout linearLayout_MessageDetailsAttachments = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_MessageDetailsAttachments);
                (linearLayoutComponent_MessageAttachment.Parent as ViewGroup)?.RemoveView(linearLayoutComponent_MessageAttachment);
                // The parent check on the line above detaches the card root from its inflated
                // template first, because AddView rejects a view that already has a parent.
                linearLayout_MessageDetailsAttachments.AddView(linearLayoutComponent_MessageAttachment);
            }
            catch (Exception ex)
            {
                string executeProblemDescription = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderEntrieDetailsFragment.Add_Attachment_Component_ToView: " + ex.Message + Environment.NewLine + ex.StackTrace;
                SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(executeProblemDescription);
            }
        }

        /// <summary>
        /// Shows the task bar of MainActivity and puts the document number of the selected message
        /// into it. With no selected message the text is empty, but the task bar is still shown and
        /// updated.
        /// </summary>
        private void SetInformationArea()
        {
            try
            {
                Activity mainActivity = Activity;

                if (mainActivity != null)
                {
                    // A direct cast: if the host activity is not a MainActivity it throws
                    // InvalidCastException, which the catch below reports, and the task bar is
                    // left as it was.
                    MainActivity activity = (MainActivity)mainActivity;

                    if (activity != null)
                    {
                        Message folderViewModel_SelectedMessage = FolderViewModel.getInstance().SelectedMessage;

                        string menuKVP = string.Empty;

                        if (folderViewModel_SelectedMessage != null)
                        {
                            // For a selected message whose ReferencenNo is 1234, menuKVP becomes
                            // "Document-No. 1234".
                            menuKVP = menuKVP + "Document-No. " + folderViewModel_SelectedMessage.ReferencenNo.ToString(); 
                        }

                        activity.SetVisibilityOnTaskBar(true);
                        // The text is built before this call so it can be passed as a single
                        // string.
                        activity.UpdateTaskBarAndSetAction(menuKVP);
                    }
                }
            }
            catch (Exception ex)
            {
                string executeProblemDescription = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderEntrieDetailsFragment.SetInformationArea: " + ex.Message + Environment.NewLine + ex.StackTrace;
                SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(executeProblemDescription);
            }
        }

        /// <summary>
        /// Fills the screen from FolderViewModel's SelectedMessage. It loads child records when
        /// needed, sets the sender, Rcpt, subject, date, body and attachment areas in that order,
        /// and finally updates the task bar. With no selected message, nothing is changed,
        /// including the task bar.
        /// </summary>
        private void LoadMessageState()
        {
            try
            {
                Message message = FolderViewModel.getInstance().SelectedMessage;

                if (message != null)
                {
                    // Attachment names are queried only when the message says it has attachments
                    // and none are loaded yet. The result is stored on the message, so later
                    // resumes use it and do not query again.
                    if (message.Attachments)
                    {
                        if (message.AttachNames == null || message.AttachNames.Count == 0)
                        {
                            // The table name is the type name MessageAttachName and the filter is
                            // its MessageId column. For a message whose ID is X, the query is
                            // SELECT * FROM MessageAttachName WHERE MessageId='X'.
                            string sqlStatement = string.Format("SELECT * FROM {0} WHERE {1}='{2}'", typeof(MessageAttachName).Name, "MessageId", message.ID);
                            message.AttachNames = new SELDANOR.MobileApps.Data.Base.BaseLayer<MessageAttachName>().GetRecordsBySQLQuery(sqlStatement);
                        }
                    }

                    #region Sender
                    // SenderName takes priority over Sender, and a whitespace-only value counts as
                    // missing. For example, SenderName "  " with Sender "x" gives "x"; if both are
                    // blank, the sender area is hidden.
                    string senderInfo = string.Empty;

                    if (!string.IsNullOrWhiteSpace(message.SenderName))
                    {
                        senderInfo = message.SenderName;
                    }
                    else if (!string.IsNullOrWhiteSpace(message.Sender))
                    {
                        senderInfo = message.Sender;
                    }

                    if (!string.IsNullOrWhiteSpace(senderInfo))
                    {
                        View.FindViewById<LinearLayout>(Resource.Id.linearLayout_MessageDetailsSenderInfo).Visibility = ViewStates.Visible;

                        // The pattern test skips the assignment when the row was not built, for
                        // example if Add_Sender_Component_ToView failed and reported its
                        // exception.
                        if (View.FindViewById<EditText>(SenderComponentId) is EditText editText_Sender)
                        {
                            editText_Sender.Text = senderInfo;
                        }
                    }
                    else
                    {
                        View.FindViewById<LinearLayout>(Resource.Id.linearLayout_MessageDetailsSenderInfo).Visibility = ViewStates.Gone;
                    }
                    #endregion

                    #region Rcpt
                    // Rcpt is queried whenever it is empty, whatever the attachment flag says. A
                    // message with no Rcpt records is therefore queried again on every resume.
                    if (message.Rcpt == null || message.Rcpt.Count == 0)
                    {
                        string sqlStatement = string.Format("SELECT * FROM {0} WHERE {1}='{2}'", typeof(MessageRcpt).Name, "MessageId", message.ID);
                        message.Rcpt = new SELDANOR.MobileApps.Data.Base.BaseLayer<MessageRcpt>().GetRecordsBySQLQuery(sqlStatement);
                    }

                    // The Rcpt area always starts collapsed after a load, whatever state the
                    // expander was in before.
                    ExpandRcpt(message.Rcpt, false);
                    #endregion

                    #region Subject
                    // A whitespace-only subject hides the subject area in the same way a missing
                    // one does.
                    if (!string.IsNullOrWhiteSpace(message.Subject))
                    {
                        View.FindViewById<LinearLayout>(Resource.Id.linearLayout_MessageDetailsSubjectInfo).Visibility = ViewStates.Visible;

                        if (View.FindViewById<EditText>(SubjectComponentId) is EditText editText_Subject)
                        {
                            editText_Subject.Text = message.Subject;
                        }
                    }
                    else
                    {
                        View.FindViewById<LinearLayout>(Resource.Id.linearLayout_MessageDetailsSubjectInfo).Visibility = ViewStates.Gone;
                    }
                    #endregion

                    #region Date
                    // The date area is always shown, unlike sender and subject, because a date
                    // value is always there to display.
                    View.FindViewById<LinearLayout>(Resource.Id.linearLayout_MessageDetailsSendTimeInfo).Visibility = ViewStates.Visible;

                    if (View.FindViewById<EditText>(DateComponentId) is EditText editText_DateLocal)
                    {
                        // The stored Date is converted to device local time, and its short date
                        // and short time are joined with a space, using the current culture's
                        // formats.
                        editText_DateLocal.Text = message.Date.ToLocalTime().ToShortDateString() + " " + message.Date.ToLocalTime().ToShortTimeString();
                    }
                    #endregion

                    #region Message HTML
                    // Exactly one of the two body views ends up visible: the WebView when HtmlText
                    // is not empty, otherwise the TextView with the plain Text.
                    WebView webView = View.FindViewById<Android.Webkit.WebView>(Resource.Id.webView_MessageDetails_MessageContent);
                    TextView viewMessageContent_Text = View.FindViewById<TextView>(Resource.Id.textView_MessageDetails_MessageContent);

                    if (!string.IsNullOrEmpty(message.HtmlText))
                    {
                        // JavaScript is switched off before the HTML is loaded, so any scripts in
                        // the message body do not run.
                        webView.Settings.JavaScriptEnabled = false;

                        // The HTML is loaded from the string itself, with an empty base URL and an
                        // empty history URL.
                        webView.LoadDataWithBaseURL("", message.HtmlText, "text/html", "UTF-8", "");

                        webView.Visibility = ViewStates.Visible;
                        viewMessageContent_Text.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        viewMessageContent_Text.Text = message.Text;

                        viewMessageContent_Text.Visibility = ViewStates.Visible;
                        webView.Visibility = ViewStates.Gone;
                    }

                    #endregion

                    #region Attachment
                    // The attachment area is shown only when the flag is set and at least one name
                    // was loaded. A flagged message with no rows in the database therefore shows
                    // no area.
                    if (message.Attachments && message.AttachNames != null && message.AttachNames.Count > 0)
                    {
                        View.FindViewById<LinearLayout>(Resource.Id.linearLayout_MessageDetailsAttachments).Visibility = ViewStates.Visible;
                        // Cleared before the loop, because Add_Attachment_Component_ToView appends
                        // cards; without this, each resume would add a duplicate set.
                        View.FindViewById<LinearLayout>(Resource.Id.linearLayout_MessageDetailsAttachments).RemoveAllViews();

                        foreach (MessageAttachName messageAttachName in message.AttachNames)
                        {
                            Add_Attachment_Component_ToView(Resource.Drawable.attachments, messageAttachName);
                        }
                    }
                    else
                    {
                        View.FindViewById<LinearLayout>(Resource.Id.linearLayout_MessageDetailsAttachments).Visibility = ViewStates.Gone;
                    }
                    #endregion

                    // Runs last, so the task bar shows the number of the message just displayed.
                    SetInformationArea();
                }
            }
            catch (Exception ex)
            {
                string executeProblemDescription = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderEntrieDetailsFragment.LoadMessageState: " + ex.Message + Environment.NewLine + ex.StackTrace;
                SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(executeProblemDescription);
            }
        }

        /// <summary>
        /// Rebuilds the Rcpt area from the list. A null or empty list hides the area. When
        /// expanded, the first entry gets the row with the expander and every later entry gets a
        /// plain row, in list order; when collapsed, only the first entry is shown. With three
        /// entries, expanded gives one expander row and two plain rows, and collapsed gives one
        /// expander row.
        /// </summary>
        private void ExpandRcpt(List<MessageRcpt> rcpt, bool isExpanded)
        {
            try
            {
                LinearLayout linearLayout_MessageDetailsRcptInfo = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_MessageDetailsRcptInfo);
                // Cleared up front, so an empty list also leaves no stale rows behind while the
                // area is hidden.
                linearLayout_MessageDetailsRcptInfo.RemoveAllViews();

                if (rcpt != null && rcpt.Count > 0)
                {
                    linearLayout_MessageDetailsRcptInfo.Visibility = ViewStates.Visible;

                    if (isExpanded)
                    {
                        bool isFirst = true;

                        foreach (MessageRcpt messageRcpt in rcpt)
                        {
                            // The first entry must go through single mode, because that builder
                            // clears the container and carries the expander that toggles the list.
                            if (isFirst)
                            {
                                Add_Rcpt_ComponentSingleMode_ToView(messageRcpt.RcptMode, messageRcpt.Address, messageRcpt.ID.ToString(), isExpanded);

                                isFirst = false;
                            }
                            else
                            {
                                Add_Rcpt_ComponentMultiMode_ToView(messageRcpt.RcptMode, messageRcpt.Address, messageRcpt.ID.ToString());
                            }
                        }
                    }
                    else
                    {
                        // The list has at least one element here, but that element may itself be
                        // null; then the area stays visible with no row.
                        MessageRcpt messageRcpt = rcpt.FirstOrDefault();

                        if (messageRcpt != null)
                        {
                            Add_Rcpt_ComponentSingleMode_ToView(messageRcpt.RcptMode, messageRcpt.Address, messageRcpt.ID.ToString(), isExpanded);
                        }
                    }
                }
                else
                {
                    linearLayout_MessageDetailsRcptInfo.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                string executeProblemDescription = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderEntrieDetailsFragment.ExpandRcpt: " + ex.Message + Environment.NewLine + ex.StackTrace;
                SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(executeProblemDescription);
            }
        }

        /// <summary>
        /// Reply actions need GlobalConfigPerson to tell internal senders from others. If that list
        /// is empty, a progress dialog is shown and a pool thread checks it once a second, at most
        /// 61 times, about a minute. SetNewMessage then runs on the UI thread only if the list
        /// arrived; on timeout the dialog just closes.
        /// </summary>
        private void GetBaseDataForNewMessage(MainMenu_MessageDetails? selectedAction)
        {
            try
            {
                List<SystemConfig> globalConfigPerson_ = BaseSystemData.System5MobileBackroundServices.GlobalConfigDataLayer.GlobalConfigPerson;

                if (globalConfigPerson_ == null || globalConfigPerson_.Count == 0)
                {
                    ((MainActivity)Activity).ProgressDialog.Show();

                    ThreadPool.QueueUserWorkItem(oSF =>
                    {
                        try
                        {
                            // i runs from 0 to 60 inclusive, which gives 61 checks. If the list
                            // appears on the fourth check (i = 3), the loop breaks after about
                            // three seconds of sleeping.
                            for (int i = 0; i <= 60; i++)
                            {
                                // The lambda assigns the captured local, so the UI callback below
                                // sees the last value that was read.
                                globalConfigPerson_ = BaseSystemData.System5MobileBackroundServices.GlobalConfigDataLayer.GlobalConfigPerson;

                                if (globalConfigPerson_ != null && globalConfigPerson_.Count > 0)
                                    break;
                                else
                                    Thread.Sleep(1000);
                            }

                            // Closing the dialog and the editor work must happen on the UI thread,
                            // so the result is posted back through the Activity.
                            Activity.RunOnUiThread(() =>
                            {
                                try
                                {
                                    ((MainActivity)Activity).ProgressDialog.Dismiss();

                                    // The list is checked again, because the loop also ends after
                                    // the last attempt without data; in that case no editor is
                                    // opened.
                                    if (globalConfigPerson_ != null && globalConfigPerson_.Count > 0)
                                    {
                                        SetNewMessage(selectedAction);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    string executeProblemDescription = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderEntrieDetailsFragment.IsInternalUser (RunOnUIThread): " + ex.Message + Environment.NewLine + ex.StackTrace;
                                    SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(executeProblemDescription);
                                }
                            });
                        }
                        catch (Exception ex)
                        {
                            string executeProblemDescription = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderEntrieDetailsFragment.IsInternalUser (Thread Pool): " + ex.Message + Environment.NewLine + ex.StackTrace;
                            SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(executeProblemDescription);
                        }
                    });
                }
                else
                {
                    SetNewMessage(selectedAction);
                }
            }
            catch (Exception ex)
            {
                string executeProblemDescription = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderEntrieDetailsFragment.GetBaseDataForNewMessage: " + ex.Message + Environment.NewLine + ex.StackTrace;
                SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(executeProblemDescription);
            }
        }

        /// <summary>
        /// A null action does nothing. If CopyMessageForEditing returns false, the editor opens
        /// without any of the reply steps. Forward, Reply and Reply_All add the footer; the two
        /// reply actions also change the subject and add the sender as an Rcpt, and Reply_All adds
        /// the other entries. After that, attachments are offered for a message that has them. Any
        /// other action goes straight to the editor after the copy.
        /// </summary>
        private void SetNewMessage(MainMenu_MessageDetails? selectedAction)
        {
            try
            {
                if (selectedAction != null)
                {
                    if (EditorViewModel.CopyMessageForEditing(FolderViewModel.getInstance().SelectedMessage, selectedAction))
                    {
                        if (selectedAction == MainMenu_MessageDetails.Forward_Message ||
                            selectedAction == MainMenu_MessageDetails.Reply_All_Message ||
                            selectedAction == MainMenu_MessageDetails.Reply_Message)
                        {
                            // Applied to all three actions; the reply-only steps follow inside the
                            // nested check.
                            EditorViewModel.UpdateMessageTextWithFooter();

                            if (selectedAction == MainMenu_MessageDetails.Reply_All_Message ||
                                selectedAction == MainMenu_MessageDetails.Reply_Message)
                            {
                                EditorViewModel.UpdateSubjectForReply();

                                // SenderID is looked up in GlobalConfigPerson to decide which kind
                                // of entry is built for the sender.
                                Guid senderId = FolderViewModel.getInstance().SelectedMessage.SenderID;
                                int intern = 0;
                                string address = string.Empty;
                                bool isInternalUser = IsInternalUser(senderId);

                                // A sender found in GlobalConfigPerson gets the value 5 and an
                                // empty address; any other sender gets 1 and the message's Sender
                                // text as its address.
                                if (IsInternalUser(senderId))
                                {
                                    intern = 5;
                                }
                                else
                                {
                                    intern = 1;
                                    address = FolderViewModel.getInstance().SelectedMessage.Sender;
                                }

                                // The new entry for the sender is inserted first. Its RcptID and
                                // Address are the values the Reply_All filter below compares each
                                // original entry against.
                                var rcpt = EditorViewModel.CreateNewBaseRcpt(senderId, Guid.Empty, address, FolderViewModel.getInstance().SelectedMessage.SenderKey, FolderViewModel.getInstance().SelectedMessage.SenderName, intern, 1);
                                EditorViewModel.InsertRcptToMessage(rcpt, false);

                                if (selectedAction == MainMenu_MessageDetails.Reply_All_Message)
                                {
                                    // Walks the Rcpt list that LoadMessageState loaded for the
                                    // selected message.
                                    foreach (MessageRcpt messageRcpt in FolderViewModel.getInstance().SelectedMessage.Rcpt)
                                    {
                                        // For an internal sender a recipient is copied unless it
                                        // has the sender's RcptID; for any other sender, unless
                                        // its address equals the sender's (ignoring case). For
                                        // example, an internal sender at RcptID A: a recipient
                                        // with A is skipped, one with RcptID B is kept.
                                        if ((isInternalUser && messageRcpt.RcptID != rcpt.RcptID) || (!isInternalUser && !string.Equals(messageRcpt.Address, rcpt.Address, StringComparison.CurrentCultureIgnoreCase)))
                                        {
                                            // Each kept entry is copied into a NewMessageRcpt with
                                            // a new Guid as ID, so the editor's entry is a
                                            // separate record; the other fields are taken over
                                            // unchanged.
                                            EditorViewModel.InsertRcptToMessage(new NewMessageRcpt()
                                            {
                                                Address = messageRcpt.Address,
                                                ID = Guid.NewGuid(),
                                                Key = messageRcpt.Key,
                                                Name = messageRcpt.Name,
                                                RcptID = messageRcpt.RcptID,
                                                RcptMode = messageRcpt.RcptMode,
                                                RootID = messageRcpt.RootID,
                                                Service = messageRcpt.Service,

                                            }, false);
                                        }
                                    }
                                }
                            }

                            // Temporary attachments are cleared before the originals may be added,
                            // so attachments from an earlier editing session do not carry over
                            // into this one.
                            SELDANOR.MobileApps.Data.ViewModel.Attributes.AttachmentsViewModel.ResetAllTempAttachments();

                            if (FolderViewModel.getInstance().SelectedMessage != null && FolderViewModel.getInstance().SelectedMessage.Attachments)
                            {
                                // For a message with attachments, the user is asked whether to
                                // include them. Both buttons open the editor, and only Yes adds
                                // the original AttachNames to OriginalMessageAttachments first.
                                View view = SELDANOR.MobileApps.UI.Controls.RS_YesNoCancel.CreateYesNoCancelView(Activity, false, Notification_State.Information, GlobalConstants.SecurityQuestion_WithAttachments);
                                Dialog yesNoDialog_ = SELDANOR.MobileApps.UI.Controls.RS_Dialog.CreateMainDialog(Activity, view);
                                yesNoDialog_.Show();

                                view.FindViewById<Button>(Resource.Id.button_YesNoCancel_No).Click += (buttonNoSender, buttonNoEventArgs) =>
                                {
                                    NavigateToEditor();
                                    yesNoDialog_.Dismiss();
                                };

                                view.FindViewById<Button>(Resource.Id.button_YesNoCancel_Yes).Click += (buttonYesSender, buttonYesEventArgs) =>
                                {
                                    // Uses the AttachNames loaded in LoadMessageState for the same
                                    // selected message.
                                    SELDANOR.MobileApps.Data.ViewModel.Attributes.AttachmentsViewModel.OriginalMessageAttachments.AddRange(FolderViewModel.getInstance().SelectedMessage.AttachNames);

                                    NavigateToEditor();
                                    yesNoDialog_.Dismiss();
                                };
                            }
                            else
                            {
                                // A message without attachments goes to the editor without asking.
                                NavigateToEditor();
                            }
                        }
                        else
                        {
                            NavigateToEditor();
                        }
                    }
                    else
                    {
                        NavigateToEditor();
                    }
                }
            }
            catch (Exception ex)
            {
                string executeProblemDescription = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderEntrieDetailsFragment.SetNewMessage: " + ex.Message + Environment.NewLine + ex.StackTrace;
                SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(executeProblemDescription);
            }
        }

        /// <summary>
        /// Marks the editor as holding a copied message, records this fragment as the caller, and
        /// selects the action-bar tab whose Tag equals the Editor value of ActionBar_Tabs. If no
        /// tab matches, nothing else happens.
        /// </summary>
        private void NavigateToEditor()
        {
            try
            {
                // Setting PreventOverrideMessage is what makes a later edit, forward or reply
                // action ask for confirmation before replacing the message already in the editor.
                EditorViewModel.PreventOverrideMessage = true;
                EditorViewModel.CalledFragment = this;

                ActionBar.Tab askForFirstDirectoryTab = null;
                // SelectTabToOpen is an alias for ActionBar_Tabs; its Editor value cast to int is
                // compared with each tab's Tag.
                int index = (int)SelectTabToOpen.Editor;

                // A linear scan that stops at the first tab with a matching tag.
                for (int i = 0; i < Activity.ActionBar.TabCount; i++)
                {
                    ActionBar.Tab tab = Activity.ActionBar.GetTabAt(i);

                    if ((int)tab.Tag == index)
                    {
                        askForFirstDirectoryTab = tab;
                        break;
                    }
                }

                if (askForFirstDirectoryTab != null)
                {
                    Activity.ActionBar.SelectTab(askForFirstDirectoryTab);
                }
            }
            catch (Exception ex)
            {
                string executeProblemDescription = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderEntrieDetailsFragment.NavigateToEditor: " + ex.Message + Environment.NewLine + ex.StackTrace;
                SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(executeProblemDescription);
            }
        }

        /// <summary>
        /// Returns true only when GlobalConfigPerson is non-empty and contains an entry whose ID
        /// equals senderId. An empty list, a missing entry or an exception all give false. For
        /// example, a senderId with no matching config entry returns false.
        /// </summary>
        public bool IsInternalUser(Guid senderId)
        {
            bool result = false;

            try
            {
                List<SystemConfig> globalConfigPerson_ = BaseSystemData.System5MobileBackroundServices.GlobalConfigDataLayer.GlobalConfigPerson;

                if (globalConfigPerson_ != null && globalConfigPerson_.Count > 0)
                {
                    // List.Find returns null when no element matches, so the comparison turns the
                    // search into a yes or no answer.
                    result = globalConfigPerson_.Find(i => i.ID == senderId) != null;
                }
            }
            catch (Exception ex)
            {
                string executeProblemDescription = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderEntrieDetailsFragment.IsInternalUser: " + ex.Message + Environment.NewLine + ex.StackTrace;
                SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(executeProblemDescription);
            }

            return result;
        }
        #endregion

        #region Button
        /// <summary>
        /// Builds the action menu from the MainMenu_MessageDetails enum through RS_PopupMenu and
        /// hides entries by position. Positions 2 and 3 are hidden for a message that is not
        /// inbound, 4 to 6 are always hidden, and 9 is hidden once HtmlText is present.
        /// </summary>
        private void Button_Menu_FolderEntrieDetailsView_Click(object sender, EventArgs e)
        {
            try
            {
                Button viewButton = (Android.Widget.Button)sender;

                Type enumType = typeof(MainMenu_MessageDetails);
                PopupMenu popupMenu = SELDANOR.MobileApps.UI.Controls.RS_PopupMenu.CreatePopupMenu(new PopupMenu(Activity, viewButton), enumType);

                Message message = FolderViewModel.getInstance().SelectedMessage;
                if (message != null)
                {
                    if (!message.Inbound)
                    {
                        // GetItem works by position, so these indexes depend on the order in which
                        // the menu entries are built; inserting or reordering entries changes
                        // which actions get hidden.
                        popupMenu.Menu.GetItem(2).SetVisible(false);
                        popupMenu.Menu.GetItem(3).SetVisible(false);
                    }
                }

                popupMenu.Menu.GetItem(4).SetVisible(false);
                popupMenu.Menu.GetItem(5).SetVisible(false);
                popupMenu.Menu.GetItem(6).SetVisible(false);

                // Position 9 is hidden only when the selected message already has HTML text.
                if (!string.IsNullOrEmpty(message.HtmlText))
                {
                    popupMenu.Menu.GetItem(9).SetVisible(false);
                }

                // The handler is attached to each new PopupMenu, so every menu shown gets exactly
                // one subscription.
                popupMenu.MenuItemClick += ActionMessageDetailsPopupMenu_MenuItemClick;
                popupMenu.Show();
            }
            catch (Exception ex)
            {
                string executeProblemDescription = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderEntrieDetailsFragment.Button_Menu_FolderEntrieDetailsView_Click: " + ex.Message + Environment.NewLine + ex.StackTrace;
                SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(executeProblemDescription);
            }
        }

        /// <summary>
        /// Sends the chosen menu item to its action. Editing actions go through an overwrite check,
        /// Scroll_To_Attachments scrolls, Loadt_HTML and MessageInfo fetch data on worker threads
        /// and post the results back to the UI thread, and the popup is closed at the end.
        /// </summary>
        private void ActionMessageDetailsPopupMenu_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs menuItemClickEventArgs)
        {
            try
            {
                PopupMenu popupMenu = (PopupMenu)sender;
                MainMenu_MessageDetails? selectedAction_ = null;

                int itemId = menuItemClickEventArgs.Item.ItemId;

                // ItemId is read as a MainMenu_MessageDetails value; a negative id leaves the
                // action null. For example, ItemId 3 becomes (MainMenu_MessageDetails)3.
                if (itemId >= 0) { selectedAction_ = (MainMenu_MessageDetails?)(itemId); }

                if (selectedAction_ == null)
                {
                    // Returning here also skips the popupMenu.Dismiss call at the end.
                    return;
                }

                if (selectedAction_ == MainMenu_MessageDetails.Edit_Message || selectedAction_ == MainMenu_MessageDetails.Forward_Message ||
                    selectedAction_ == MainMenu_MessageDetails.Reply_All_Message || selectedAction_ == MainMenu_MessageDetails.Reply_Message)
                {
                    // True after NavigateToEditor has already handed a message to the editor. The
                    // user must then confirm before a new copy replaces it; No only closes the
                    // dialog.
                    if (EditorViewModel.PreventOverrideMessage)
                    {
                        View view = SELDANOR.MobileApps.UI.Controls.RS_YesNoCancel.CreateYesNoCancelView(Activity, false, Notification_State.Warning, GlobalConstants.SecurityQuestion_EditMessageAlreadyExists);
                        Dialog yesNoDialog_ = SELDANOR.MobileApps.UI.Controls.RS_Dialog.CreateMainDialog(Activity, view);
                        yesNoDialog_.Show();

                        view.FindViewById<Button>(Resource.Id.button_YesNoCancel_No).Click += (buttonNoSender, buttonNoEventArgs) =>
                        {
                            yesNoDialog_.Dismiss();
                        };

                        view.FindViewById<Button>(Resource.Id.button_YesNoCancel_Yes).Click += (buttonYesSender, buttonYesEventArgs) =>
                        {
                            GetBaseDataForNewMessage(selectedAction_);
                            yesNoDialog_.Dismiss();
                        };
                    }
                    else
                    {
                        GetBaseDataForNewMessage(selectedAction_);
                    }
                }
                else if (selectedAction_ == MainMenu_MessageDetails.Scroll_To_Attachments)
                {
                    // FullScroll(Down) moves the ScrollView to the bottom of its content.
                    View.FindViewById<ScrollView>(Resource.Id.scrollView_FolderEntrieDetails).FullScroll(FocusSearchDirection.Down);
                }
                else if (selectedAction_ == MainMenu_MessageDetails.Loadt_HTML)
                {
                    ((MainActivity)Activity).ProgressDialog.Show();

                    // The progress dialog is shown before the work starts. The worker fetches the
                    // message again with the second argument true, and either path ends by closing
                    // the dialog on the UI thread.
                    DataUtil.RunActionInThread(() => {

                        Message htmlMessage_ = null;

                        try
                        {
                            // Failures are reported here and leave htmlMessage_ null, so the code
                            // below takes the branch that only closes the dialog.
                            htmlMessage_ = FolderViewModel.getInstance().GetMessage(FolderViewModel.getInstance().SelectedMessage.ID, true);
                        }
                        catch (Exception ex)
                        {
                            string executeProblemDescription = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderEntrieDetailsFragment.ActionMessageDetailsPopupMenu_MenuItemClick (Thread): " + ex.Message + Environment.NewLine + ex.StackTrace;
                            SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(executeProblemDescription);
                        }

                        if (htmlMessage_ != null)
                        {
                            // The fetched message replaces SelectedMessage. If it arrives without
                            // AttachNames or Rcpt, the next LoadMessageState queries them again,
                            // because it treats empty lists as not loaded.
                            FolderViewModel.getInstance().SelectedMessage = htmlMessage_;

                            // Uses the same body display rule as LoadMessageState. The finally
                            // block closes the progress dialog even if updating the views throws.
                            Action action = () =>
                            {
                                try
                                {
                                    WebView webView = View.FindViewById<Android.Webkit.WebView>(Resource.Id.webView_MessageDetails_MessageContent);
                                    TextView viewMessageContent_Text = View.FindViewById<TextView>(Resource.Id.textView_MessageDetails_MessageContent);

                                    if (!string.IsNullOrEmpty(htmlMessage_.HtmlText))
                                    {
                                        webView.Settings.JavaScriptEnabled = false;

                                        webView.LoadDataWithBaseURL("", htmlMessage_.HtmlText, "text/html", "UTF-8", "");

                                        webView.Visibility = ViewStates.Visible;
                                        viewMessageContent_Text.Visibility = ViewStates.Gone;
                                    }
                                    else
                                    {
                                        viewMessageContent_Text.Text = htmlMessage_.Text;

                                        viewMessageContent_Text.Visibility = ViewStates.Visible;
                                        webView.Visibility = ViewStates.Gone;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    string executeProblemDescription = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderEntrieDetailsFragment.ActionMessageDetailsPopupMenu_MenuItemClick (Action): " + ex.Message + Environment.NewLine + ex.StackTrace;
                                    SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(executeProblemDescription);
                                }
                                finally
                                {
                                    ((MainActivity)Activity).ProgressDialog.Dismiss();
                                }
                            };

                            DataUtil.RunActionOnUiThread(Activity, action);
                        }
                        else
                        {
                            // The fetch produced nothing, so only the progress dialog is closed
                            // and the displayed body stays unchanged.
                            DataUtil.RunActionOnUiThread(Activity, () => ((MainActivity)Activity).ProgressDialog.Dismiss());
                        }
                    });
                }
                else if (selectedAction_ == MainMenu_MessageDetails.MessageInfo)
                {
                    ((MainActivity)Activity).ProgressDialog.Show();

                    // Declared outside the worker so that the worker sets it and the UI callback
                    // reads it afterwards.
                    DocInfo messageInfo_ = null;

                    ThreadPool.QueueUserWorkItem(StorageFragment_SetGridView =>
                    {
                        try
                        {
                            // Runs on a pool thread; a failure is reported and leaves messageInfo_
                            // null, which the UI callback turns into a warning.
                            messageInfo_ = FolderViewModel.getInstance().GetMessageInfo(FolderViewModel.getInstance().SelectedMessage.ID);
                        }
                        catch (Exception ex)
                        {
                            string executeProblemDescription = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderEntrieDetailsFragment.ActionMessageDetailsPopupMenu_MenuItemClick (ThreadPool): " + ex.Message + Environment.NewLine + ex.StackTrace;
                            SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(executeProblemDescription);
                        }
                        finally
                        {
                            // The finally block runs after both success and failure. The null
                            // check skips the UI callback when the fragment is no longer attached
                            // to an activity.
                            if (Activity != null)
                            {
                                Activity.RunOnUiThread(() =>
                                {
                                    try
                                    {
                                        ((MainActivity)Activity).ProgressDialog.Dismiss();

                                        if (messageInfo_ != null)
                                        {
                                            string info = string.Empty;

                                            // Builds four headed sections, each heading and value
                                            // on its own line. ReadBy "A" and RepliedBy "B" give
                                            // "Read by:", "A", "Replied by:", "B", and so on,
                                            // ending with the comments without a trailing line
                                            // break.
                                            info = info + "Read by:" + Environment.NewLine;
                                            info = info + messageInfo_.ReadBy + Environment.NewLine;
                                            info = info + "Replied by:" + Environment.NewLine;
                                            info = info + messageInfo_.RepliedBy + Environment.NewLine;
                                            info = info + "Edited by:" + Environment.NewLine;
                                            info = info + messageInfo_.EditedBy  + Environment.NewLine;
                                            info = info + "Comments:" + Environment.NewLine;
                                            info = info + messageInfo_.Comments;

                                            SELDANOR.MobileApps.UI.Controls.RS_Notification.CreateAlertNotification(Activity, Notification_State.Information, "Message Info", info);
                                        }
                                        else
                                        {
                                            // With no info data, a warning is shown instead of the
                                            // info dialog.
                                            SELDANOR.MobileApps.UI.Controls.RS_Notification.CreateAlertNotification(Activity, Notification_State.Warning, "No message info data!");
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        string executeProblemDescription = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderEntrieDetailsFragment.ActionMessageDetailsPopupMenu_MenuItemClick (RunOnUiThread): " + ex.Message + Environment.NewLine + ex.StackTrace;
                                        SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(executeProblemDescription);
                                    }
                                });
                            }
                        }
                    });
                }

                // Runs right after the work is started, so the popup closes while the background
                // actions are still running.
                popupMenu.Dismiss();
            }
            catch (Exception ex)
            {
                string executeProblemDescription = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderEntrieDetailsFragment.ActionMessageDetailsPopupMenu_MenuItemClick: " + ex.Message + Environment.NewLine + ex.StackTrace;
                SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(executeProblemDescription);
            }
        }
        #endregion

        #region ImageView
        /// <summary>
        /// Rebuilds the Rcpt area from the current SelectedMessage, reversing the isExpanded value
        /// captured when the clicked row was built. A message with no Rcpt entries leaves the area
        /// unchanged.
        /// </summary>
        private void ImageView_Expander_ComponentDialogDescriptionTextWithExpander_Click(object sender, EventArgs e, bool isExpanded)
        {
            try              
            {
                Message message = FolderViewModel.getInstance().SelectedMessage;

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
                string executeProblemDescription = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderEntrieDetailsFragment.imageView_Expander_ComponentDialogDescriptionTextWithExpander_Click: " + ex.Message + Environment.NewLine + ex.StackTrace;
                SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(executeProblemDescription);
            }
        }

        /// <summary>
        /// Opens the attachment menu, built from the AttachmentsForComponent_MessageDetails enum,
        /// next to the tapped icon. The lambda passes this card's id and MessageAttachName on to
        /// the item handler.
        /// </summary>
        private void ImageView_ComponentMenu_ComponentDialogAttachments_Click(object sender, EventArgs e, int componentId, MessageAttachName messageAttachName)
        {
            try
            {
                Android.Widget.ImageView imageView = (Android.Widget.ImageView)sender;

                Type enumType = typeof(AttachmentsForComponent_MessageDetails);
                PopupMenu popupMenu = SELDANOR.MobileApps.UI.Controls.RS_PopupMenu.CreatePopupMenu(new PopupMenu(Activity, imageView), enumType);
                popupMenu.MenuItemClick += (popupMenuSender, popupMenuEventArgs) => ActionMessageAttachmentsPopupMenu_MenuItemClick(popupMenuSender, popupMenuEventArgs, componentId, messageAttachName);
                popupMenu.Show();
            }
            catch (Exception ex)
            {
                string executeProblemDescription = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderEntrieDetailsFragment.imageView_componentMenu_ComponentDialogAttachments_Click: " + ex.Message + Environment.NewLine + ex.StackTrace;
                SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(executeProblemDescription);
            }
        }

        /// <summary>
        /// Identifies the chosen action by comparing the item's title with each enum member's
        /// description text, not by ItemId. A title that matches none of the four descriptions
        /// returns early, without dismissing the popup.
        /// </summary>
        private void ActionMessageAttachmentsPopupMenu_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs menuItemClickEventArgs, int componentId, MessageAttachName messageAttachName)
        {
            try
            {
                PopupMenu popupMenu = (PopupMenu)sender;

                // TitleFormatted is turned into plain text so it can be compared with the strings
                // from DataUtil.GetDescriptionFromEnum.
                string menuItemText = menuItemClickEventArgs.Item.TitleFormatted.ToString();
                AttachmentsForComponent_MessageDetails? selectedAction_ = null;

                if (!string.IsNullOrWhiteSpace(menuItemText))
                {
                    if (menuItemText == DataUtil.GetDescriptionFromEnum(AttachmentsForComponent_MessageDetails.Copy_Attachment)) { selectedAction_ = AttachmentsForComponent_MessageDetails.Copy_Attachment; }
                    else if (menuItemText == DataUtil.GetDescriptionFromEnum(AttachmentsForComponent_MessageDetails.Copy_Attachment_ToClipboard)) { selectedAction_ = AttachmentsForComponent_MessageDetails.Copy_Attachment_ToClipboard; }
                    else if (menuItemText == DataUtil.GetDescriptionFromEnum(AttachmentsForComponent_MessageDetails.Open_Attachment)) { selectedAction_ = AttachmentsForComponent_MessageDetails.Open_Attachment; }
                    else if (menuItemText == DataUtil.GetDescriptionFromEnum(AttachmentsForComponent_MessageDetails.Open_With_Attachment)) { selectedAction_ = AttachmentsForComponent_MessageDetails.Open_With_Attachment; }
                }

                if (selectedAction_ == null)
                {
                    return;
                }

                if (selectedAction_ == AttachmentsForComponent_MessageDetails.Copy_Attachment ||
                    selectedAction_ == AttachmentsForComponent_MessageDetails.Copy_Attachment_ToClipboard)
                {
                    // Copy_Attachment starts a new list with only this attachment, while
                    // Copy_Attachment_ToClipboard appends to the current list. Copying A, then
                    // adding B to the clipboard, gives [A, B]; adding A again gives the
                    // Record_Is_Exists warning.
                    if (selectedAction_ == AttachmentsForComponent_MessageDetails.Copy_Attachment)
                    {
                        AttachmentsViewModel.CopiedMessageAttachments = new List<MessageAttachName>();
                    }

                    // Entries are compared by ID, so the same attachment is never stored twice.
                    if (!AttachmentsViewModel.CopiedMessageAttachments.Exists(i => i.ID == messageAttachName.ID))
                    {
                        AttachmentsViewModel.CopiedMessageAttachments.Add(messageAttachName);
                    }
                    else
                    {
                        RS_Notification.CreateAlertNotification(Activity, Notification_State.Warning, DataUtil.GetDescriptionFromEnum(Notification_Message.Record_Is_Exists));
                    }
                }
                else if (selectedAction_ == AttachmentsForComponent_MessageDetails.Open_Attachment ||
                        selectedAction_ == AttachmentsForComponent_MessageDetails.Open_With_Attachment)
                {
                    // Both open actions share this path; openWith only tells the external app call
                    // whether to use the open-with form.
                    byte[] byteFile = null;

                    bool openWith = selectedAction_ == AttachmentsForComponent_MessageDetails.Open_With_Attachment;
                    string id = string.Empty;

                    if (messageAttachName != null)
                    {
                        ((MainActivity)Activity).ProgressDialog.Show();

                        LocalAttach localAttach = null;
                        // Looks up the local copy by MessageId and Sequence. The returned state is
                        // used only when no local copy comes back, to choose an error text.
                        SELDANOR.MobileApps.Data.Base.ClientEnums.Trannsfer_Service_State transferState = AttachmentsViewModel.GetLocalAttachment(messageAttachName.MessageId, messageAttachName.Sequence, out localAttach);

                        if (localAttach != null)
                        {
                            // The local copy stores its content as Base64 text, which is decoded
                            // here into the bytes handed to the external app.
                            byteFile = Convert.FromBase64String(localAttach.Data);
                            id = messageAttachName.Name;

                            // An empty decoded file starts no app and shows no message.
                            if (byteFile != null && byteFile.Length != 0)
                            {
                                // Intent in Attachments ///////////////////////////////////////////////////////////////////////////////////////
                                ExternalApp.StartExternalApp(this, openWith, id, byteFile);
                            }
                        }
                        else
                        {
                            // Only the WCFNotAviable and WCFNoData states produce a warning; any
                            // other state without a local copy closes the dialog silently.
                            string errorText = string.Empty;

                            if (transferState == Data.Base.ClientEnums.Trannsfer_Service_State.WCFNotAviable)
                            {
                                errorText = "Webserver is not aviable!";
                            }
                            else if (transferState == Data.Base.ClientEnums.Trannsfer_Service_State.WCFNoData)
                            {
                                errorText = "No data from Webserver!";
                            }

                            if (!string.IsNullOrEmpty(errorText))
                            {
                                SELDANOR.MobileApps.UI.Controls.RS_Notification.CreateAlertNotification(Activity, Notification_State.Warning, errorText);
                            }
                        }

                        // In both branches the progress dialog is closed by queuing a pool task
                        // that posts the dismissal back to the UI thread.
                        ThreadPool.QueueUserWorkItem(oSF =>
                        {
                            try
                            {
                                Activity.RunOnUiThread(() =>
                                {
                                    try
                                    {
                                        ((MainActivity)Activity).ProgressDialog.Dismiss();
                                    }
                                    catch (Exception ex)
                                    {
                                        string executeProblemDescription = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderEntrieDetailsFragment.ActionMessageAttachmentsPopupMenu_MenuItemClick (RunOnUiThread): " + ex.Message + Environment.NewLine + ex.StackTrace;
                                        SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(executeProblemDescription);
                                    }
                                });
                            }
                            catch (Exception ex)
                            {
                                string executeProblemDescription = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderEntrieDetailsFragment.ActionMessageAttachmentsPopupMenu_MenuItemClick (ThreadPool): " + ex.Message + Environment.NewLine + ex.StackTrace;
                                SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(executeProblemDescription);
                            }
                        });
                    }
                }

                // Not reached when the title matched no action, because of the early return above.
                popupMenu.Dismiss();
            }
            catch (Exception ex)
            {
                string executeProblemDescription = "Error in SELDANOR.MobileApps.UI.Fragments.Message.FolderEntrieDetailsFragment.ActionMessageAttachmentsPopupMenu_MenuItemClick: " + ex.Message + Environment.NewLine + ex.StackTrace;
                SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(executeProblemDescription);
            }
        }
        #endregion
    }
}
