/*
 * Shows one address from the shared AdressesViewModel on a details screen, and can switch that
 * screen into an edit form that works on a cloned copy of the address. On each resume,
 * FillComponentsWithData loads the selected address, the clone or a newly created address into the
 * inflated layout. SetComponentsInDetailsMode or SetComponentsInEditMode then sets visibility,
 * enabled state and button handlers on top of that content. Callers set the four mode flags
 * through the Pre/After/Add methods before the fragment resumes, and every fill, copy and save
 * reads them. Edits stay in ClonedMainAdress until the save dialog copies the fields back, queues
 * the change and stores it; cancel, save and delete clear the clone. Communication numbers are
 * drawn as generated rows whose call, SMS, mail or delete icons depend on mode and service type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.ViewModel.Client;
using SELDANOR.MobileApps.Data.ViewModel.Editor;
using SELDANOR.MobileApps.Services.Hybrid;
using SELDANOR.MobileApps.UI.Adapter;
using SELDANOR.MobileApps.UI.Controls;
using SELDANOR.MobileApps.Utils;
using SELDANOR.MobileData.DataObjects.Client;
using SELDANOR.MobileData.DataObjects.Config;
using SELDANOR.MobileData.Enums;
using SELDANOR.MobileData.Base;

namespace SELDANOR.MobileApps.UI.Fragments.Address
{
    using Address = SELDANOR.MobileData.DataObjects.Client.Address;

    /// <summary>
    /// Keeps no address object of its own. The selected, company-structure and cloned addresses are
    /// read from and written to AdressesViewModel, so any other screen that changes those members
    /// changes what this fragment shows on its next fill.
    /// </summary>
    public class AddressDetailsFragment : Fragment
    {
        /// <summary>
        /// When true, fills and edits use SelectedCompanyStructureAddress instead of
        /// SelectedMainAdress. Details mode then keeps only the menu button, the popup hides the
        /// item at index 3, and a successful save writes back to the company-structure selection.
        /// </summary>
        private bool isCompanyStructureMode;
        /// <summary>
        /// True while the fields should be editable. OnResume only applies edit mode when the
        /// address may be changed, but FillComponentsWithData reads or creates ClonedMainAdress
        /// whenever this flag is set, even if details mode is shown afterwards.
        /// </summary>
        private bool isEditMode;
        /// <summary>
        /// True for a new root address started by PreStartInNewRootAddressMode. The fill then
        /// creates a Company-type address, the key field is unlocked, cancel leaves through
        /// GoToAddressMainView, and save queues an Insert.
        /// </summary>
        private bool isNewAddress;
        /// <summary>
        /// True for a child address created through AddAddress. Like isNewAddress, it unlocks the
        /// key field, skips the CanEditOrDelete check in OnResume and makes save queue an Insert.
        /// Unlike it, cancel returns to the details of the selected address.
        /// </summary>
        private bool isAddedAddress;

        public bool IsCompanyStructureMode
        {
            get { return isCompanyStructureMode; }
            set { isCompanyStructureMode = value; }
        }

        public bool IsEditMode
        {
            get { return isEditMode; }
            set { isEditMode = value; }
        }

        public bool IsAddedAddress
        {
            get { return isAddedAddress; }
            set { isAddedAddress = value; }
        }

        public bool IsNewAddress
        {
            get { return isNewAddress; }
            set { isNewAddress = value; }
        }

        /// <summary>
        /// Only inflates the layout and prepares the ActionBar; no data is loaded here. OnResume
        /// fills the views every time the fragment becomes visible, so the content is rebuilt after
        /// each return from another screen.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // After new Fragment is created, "show" the ActionBar.
            base.OnCreateView(inflater, container, savedInstanceState);

            // With a null root, the inflater ignores the layout attributes of the root element
            // itself, and the returned view is attached later by the fragment manager.
            var view = inflater.Inflate(Resource.Layout.Custom_AddressDetail, null);

            try
            {
                // Both ActionBar calls sit inside the try, so a missing ActionBar or tab only
                // raises a notification. The inflated view is still returned and the screen can
                // still be built.
                Activity.ActionBar.Show();
                RS_ActionBar.ReplaceActionTab(Activity.ActionBar.SelectedTab, this);
            }
            catch (Exception ex)
            {
                // Every catch block in this class works the same way: it builds one text from a
                // method label, the exception message and usually the stack trace, and passes it
                // to ExceptionLayer. The method then returns normally, so a failure leaves the
                // screen in whatever state the steps before it reached.
                var exception = "Error in SELDANOR.MobileApps.UI.Fragments.Address.AddressDetailsFragment.OnCreateView: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
            return view;
        }

        public override void OnStart()
        {
            base.OnStart();
        }

        /// <summary>
        /// Rebuilds the whole screen on every resume. It decides whether editing is allowed, fills
        /// the views, applies the mode and registers the fragment. Filling must come before the
        /// mode because details mode hides each field whose text is empty, so the text has to be
        /// loaded first.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            try
            {
                // allowChange starts false. With no clone and no selection for an existing
                // address, the screen therefore falls back to details mode even when IsEditMode is
                // set.
                bool allowChange = false;

                // A new or added address exists only on the device, so it is treated as editable
                // without the CanEditOrDelete check that stored addresses go through.
                if (IsNewAddress || IsAddedAddress)
                {
                    allowChange = true;
                }
                else
                {
                    var clonedAddress = AdressesViewModel.ClonedMainAdress;
                    var selectedAddress = AdressesViewModel.SelectedMainAdress;

                    // An edit in progress lives in the clone, so the clone is checked first and
                    // decides when both it and the selection exist. The selection is only
                    // consulted when no clone is present.
                    if (clonedAddress != null)
                    {
                        allowChange = DataUtil.CanEditOrDelete(clonedAddress);
                    }
                    else if (selectedAddress != null)
                    {
                        allowChange = DataUtil.CanEditOrDelete(selectedAddress);
                    }
                }

                // Because IsEditMode is read inside the fill, a clone may already be created here
                // even if the test below then chooses details mode.
                FillComponentsWithData();

                // Edit layout needs both the flag and the permission. If the flag is set but
                // allowChange is false, the flag stays true while the screen shows the read-only
                // layout.
                if (IsEditMode && allowChange)
                {
                    SetComponentsInEditMode();
                }
                else
                {
                    SetComponentsInDetailsMode();
                }

                // Runs last, after the views are filled and the mode is applied, so the fragment
                // is registered only once its screen is built.
                OnStartFragment();
            }
            catch (Exception ex)
            {
                var exception = "Error in SELDANOR.MobileApps.UI.Fragments.Address.AddressDetailsFragment.OnResume: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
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
        /// Makes this fragment the view model's MainFragment and passes it to
        /// ValidateAndAddToListOfVisitedFragments. When the background services can be reached, it
        /// also marks the foreground UI area as Default.
        /// </summary>
        public void OnStartFragment()
        {
            try
            {
                AdressesViewModel.MainFragment = this;
                AdressesViewModel.ValidateAndAddToListOfVisitedFragments(this);

                // ConnectToAndroidService is called once on its own and again inside the
                // condition. The UI area is only set when the second call returns true and the
                // services object is not null.
                BaseSystemData.ConnectToAndroidService();

                if (BaseSystemData.ConnectToAndroidService() && (BaseSystemData.System5MobileBackroundServices != null))
                {
                    BaseSystemData.System5MobileBackroundServices.Foreground_UI_Area = ClientEnums.UI_Area.Default;
                }
            }
            catch (Exception ex)
            {
                var exception = "Error in SELDANOR.MobileApps.UI.Fragments.Address.AddressDetailsFragment.OnStartFragment: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        /// <summary>
        /// Sets the flags for a new root address before the fragment is shown. On resume, the fill
        /// then creates a Company address, stores it as the clone and opens edit mode with an
        /// unlocked key field. IsCompanyStructureMode is left as it was.
        /// </summary>
        public void PreStartInNewRootAddressMode()
        {
            try
            {
                IsNewAddress = true;
                IsAddedAddress = false;
                IsEditMode = true;
            }
            catch (Exception ex)
            {
                var exception = "Error in SELDANOR.MobileApps.UI.Fragments.Address.AddressDetailsFragment.PreStartInNewRootAddressMode: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        /// <summary>
        /// Resets the three edit flags after save, cancel or delete, so the next fill reads the
        /// stored selection instead of the clone. IsCompanyStructureMode is not changed here; the
        /// delete handler clears it separately.
        /// </summary>
        public void AfterSaveCancelDeleteAddressMode()
        {
            try
            {
                IsNewAddress = false;
                IsAddedAddress = false;
                IsEditMode = false;
            }
            catch (Exception ex)
            {
                var exception = "Error in SELDANOR.MobileApps.UI.Fragments.Address.AddressDetailsFragment.AfterSaveCancelDeleteAddressMode: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        /// <summary>
        /// Switches to editing a new child address. Company-structure mode is cleared so that fill
        /// and save use SelectedMainAdress, the parent of the new address. Its error notification
        /// passes AddressFragment and the address error id, as SetComponentsInEditMode also does.
        /// </summary>
        public void AddChildAddressMode()
        {
            try
            {
                IsNewAddress = false;
                IsAddedAddress = true;
                IsEditMode = true;
                IsCompanyStructureMode = false;
            }
            catch (Exception ex)
            {
                var exception = "Error in SELDANOR.MobileApps.UI.Fragments.Address.AddressDetailsFragment.AddChildAddressMode: " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, typeof(AddressFragment), GlobalConstants.AddressErrorNotificationId, true);
            }
        }

        /// <summary>
        /// Sets the flags for adding a communication number: edit mode on and company-structure
        /// mode off. The new and added flags keep their values, so the key field keeps its current
        /// lock state.
        /// </summary>
        public void AddCommNumberMode()
        {
            try
            {
                IsEditMode = true;
                IsCompanyStructureMode = false;
            }
            catch (Exception ex)
            {
                var exception = "Error in SELDANOR.MobileApps.UI.Fragments.Address.AddressDetailsFragment.AddCommNumberMode: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        /// <summary>
        /// Appends one row for a communication number to linearLayout_Main_Component and then moves
        /// the single "delete all" button after it. Each call builds fresh views from
        /// RS_DescriptionText and RS_Button and gives them generated ids so that many rows can
        /// exist side by side. FillComponentsWithData clears the container and calls this once for
        /// each number.
        /// </summary>
        private void Add_CummNumber_Component_ToView(AddressComm commNumber)
        {
            try
            {
                //textview_CommNumberEdit_ComponentDialogDescriptionTextClear
                var componentDialogDescriptionTextClear = RS_DescriptionText.CreateTextActionsView(Activity);
                // A new button view is created on every call. Only the newest one stays in the
                // container, because the previous one is found by its unchanged resource id
                // further down and removed.
                var componentDialogButtonView = RS_Button.CreateButtonView(this);

                var linearLayout_Main_ComponentDialogTextActions_ = componentDialogDescriptionTextClear.FindViewById<LinearLayout>(Resource.Id.linearLayout_Main_ComponentDialogTextActions_);
                // The row root gets a generated id instead of the shared resource id. The delete
                // icon's handler receives this id and later finds exactly this row with it; with a
                // shared id, FindViewById would always return the first row.
                linearLayout_Main_ComponentDialogTextActions_.Id = View.GenerateViewId();

                var textview_CommNumberEdit_ComponentDialogDescriptionTextClear_ = componentDialogDescriptionTextClear.FindViewById<TextView>(Resource.Id.textview_CommNumberEdit_ComponentDialogDescriptionTextClear_);
                textview_CommNumberEdit_ComponentDialogDescriptionTextClear_.Id = View.GenerateViewId();
                // The label is the enum name of the int Service value, followed by the value that
                // DataUtil.GetService returns. A Service value with no matching enum member shows
                // as its number.
                textview_CommNumberEdit_ComponentDialogDescriptionTextClear_.Text = ((Client_CommServices)commNumber.Service).ToString() + ": " + DataUtil.GetService(commNumber);
                // The text size is given in Dip, so it scales with screen density rather than with
                // the user's font-size setting.
                textview_CommNumberEdit_ComponentDialogDescriptionTextClear_.SetTextSize(Android.Util.ComplexUnitType.Dip, 15);

                if (IsEditMode)
                {
                    // The anonymous delegate captures commNumber, so each row opens its own
                    // number. Only in edit mode is the label clickable.
                    textview_CommNumberEdit_ComponentDialogDescriptionTextClear_.Click += delegate (object textViewSender, EventArgs textViewEventArgs) { TextView_CommNumberEdit_ComponentDialogDescriptionTextClear_Click(textViewSender, textViewEventArgs, commNumber); };
                }

                var relativeLayout_Main_ComponentDialogDescriptionTextClear_ = componentDialogDescriptionTextClear.FindViewById<RelativeLayout>(Resource.Id.relativeLayout_Main_ComponentDialogDescriptionTextClear_);
                relativeLayout_Main_ComponentDialogDescriptionTextClear_.Id = View.GenerateViewId();

                // All four icons are created up front. Only those that match the mode and service
                // get an id and are added to the layout; the others are never attached.
                var imageview_CommNumberDelete_ComponentDialogDescriptionTextClear_ = new ImageView(Android.App.Application.Context);
                var imageview_CommNumberCall_ComponentDialogDescriptionTextClear_ = new ImageView(Android.App.Application.Context);
                var imageview_CommNumberMail_ComponentDialogDescriptionTextClear_ = new ImageView(Android.App.Application.Context);
                var imageview_CommNumberSMS_ComponentDialogDescriptionTextClear_ = new ImageView(Android.App.Application.Context);

                if (IsEditMode)
                {
                    // In edit mode only the delete icon is shown, 80 px wide and centred in the
                    // icon area. Its handler receives the row id so it can remove exactly this
                    // row.
                    imageview_CommNumberDelete_ComponentDialogDescriptionTextClear_.Id = View.GenerateViewId();
                    imageview_CommNumberDelete_ComponentDialogDescriptionTextClear_.SetImageResource(Resource.Drawable.ic_dialog_delete);
                    imageview_CommNumberDelete_ComponentDialogDescriptionTextClear_.Click += delegate (object imageViewSender, EventArgs imageViewEventArgs) { ImageView_CommNumberDelete_ComponentDialogDescriptionTextClear_Click(imageViewSender, imageViewEventArgs, commNumber, linearLayout_Main_ComponentDialogTextActions_.Id); };
                    var imageview_CommNumberDelete_ComponentDialogDescriptionTextClear_layoutParams = new RelativeLayout.LayoutParams(80, LinearLayout.LayoutParams.MatchParent);
                    imageview_CommNumberDelete_ComponentDialogDescriptionTextClear_layoutParams.AddRule(LayoutRules.CenterInParent);
                    imageview_CommNumberDelete_ComponentDialogDescriptionTextClear_.LayoutParameters = imageview_CommNumberDelete_ComponentDialogDescriptionTextClear_layoutParams;
                    relativeLayout_Main_ComponentDialogDescriptionTextClear_.AddView(imageview_CommNumberDelete_ComponentDialogDescriptionTextClear_);
                }
                else
                {
                    // In details mode the icons depend on the service. Phone, Mobile and
                    // DirectLine get a call icon on the left, Mobile also gets an SMS icon on the
                    // right, and Email gets a mail icon. Any other service gets no icon, so its
                    // icon area stays empty.
                    if ((commNumber.Service == (int)Client_CommServices.Phone) ||
                        (commNumber.Service == (int)Client_CommServices.Mobile) ||
                        (commNumber.Service == (int)Client_CommServices.DirectLine))
                    {
                        imageview_CommNumberCall_ComponentDialogDescriptionTextClear_.Id = View.GenerateViewId();
                        imageview_CommNumberCall_ComponentDialogDescriptionTextClear_.SetImageResource(Resource.Drawable.ic_dialog_call);
                        // The call handler resolves the number and asks for confirmation before
                        // dialling. Nothing is dialled just by building the row.
                        imageview_CommNumberCall_ComponentDialogDescriptionTextClear_.Click += delegate (object imageViewSender, EventArgs imageViewEventArgs) { CallNumber_Click(imageViewSender, imageViewEventArgs, commNumber); };
                        var imageview_CommNumberCall_ComponentDialogDescriptionTextClear_layoutParams = new RelativeLayout.LayoutParams(80, LinearLayout.LayoutParams.MatchParent);
                        imageview_CommNumberCall_ComponentDialogDescriptionTextClear_layoutParams.AddRule(LayoutRules.AlignParentLeft);
                        imageview_CommNumberCall_ComponentDialogDescriptionTextClear_layoutParams.RightMargin = 20;
                        imageview_CommNumberCall_ComponentDialogDescriptionTextClear_.LayoutParameters = imageview_CommNumberCall_ComponentDialogDescriptionTextClear_layoutParams;
                        relativeLayout_Main_ComponentDialogDescriptionTextClear_.AddView(imageview_CommNumberCall_ComponentDialogDescriptionTextClear_);

                        // Only Mobile numbers get the SMS icon. The 20 px margins on the call and
                        // SMS icons keep the two apart inside the 200 px area set further down.
                        if (commNumber.Service == (int)Client_CommServices.Mobile)
                        {
                            imageview_CommNumberSMS_ComponentDialogDescriptionTextClear_.Id = View.GenerateViewId();
                            imageview_CommNumberSMS_ComponentDialogDescriptionTextClear_.SetImageResource(Resource.Drawable.ic_dialog_mail);
                            imageview_CommNumberSMS_ComponentDialogDescriptionTextClear_.Click += delegate (object imageViewSender, EventArgs imageViewEventArgs) { SendMessage_Click(imageViewSender, imageViewEventArgs, commNumber); };
                            var imageview_CommNumberSMS_ComponentDialogDescriptionTextClear_layoutParams = new RelativeLayout.LayoutParams(80, LinearLayout.LayoutParams.MatchParent);
                            imageview_CommNumberSMS_ComponentDialogDescriptionTextClear_layoutParams.AddRule(LayoutRules.AlignParentRight);
                            imageview_CommNumberSMS_ComponentDialogDescriptionTextClear_layoutParams.LeftMargin = 20;
                            imageview_CommNumberSMS_ComponentDialogDescriptionTextClear_.LayoutParameters = imageview_CommNumberSMS_ComponentDialogDescriptionTextClear_layoutParams;
                            relativeLayout_Main_ComponentDialogDescriptionTextClear_.AddView(imageview_CommNumberSMS_ComponentDialogDescriptionTextClear_);
                        }
                    }

                    if (commNumber.Service == (int)Client_CommServices.Email)
                    {
                        imageview_CommNumberMail_ComponentDialogDescriptionTextClear_.Id = View.GenerateViewId();
                        imageview_CommNumberMail_ComponentDialogDescriptionTextClear_.SetImageResource(Resource.Drawable.ic_dialog_mail);
                        imageview_CommNumberMail_ComponentDialogDescriptionTextClear_.Click += delegate (object imageViewSender, EventArgs imageViewEventArgs) { SendMail_Click(imageViewSender, imageViewEventArgs, commNumber); };
                        // The mail icon is 75 px wide instead of 80, is aligned left, and has no
                        // margin because it never shares the area with another icon.
                        var imageview_CommNumberMail_ComponentDialogDescriptionTextClear_layoutParams = new RelativeLayout.LayoutParams(75, LinearLayout.LayoutParams.MatchParent);
                        imageview_CommNumberMail_ComponentDialogDescriptionTextClear_layoutParams.AddRule(LayoutRules.AlignParentLeft);
                        imageview_CommNumberMail_ComponentDialogDescriptionTextClear_.LayoutParameters = imageview_CommNumberMail_ComponentDialogDescriptionTextClear_layoutParams;
                        relativeLayout_Main_ComponentDialogDescriptionTextClear_.AddView(imageview_CommNumberMail_ComponentDialogDescriptionTextClear_);
                    }
                }

                // The button's container is taken from the new button view. It is shown or hidden
                // below depending on the mode.
                var linearLayout_Main_ComponentDialogButton_ = componentDialogButtonView.FindViewById<LinearLayout>(Resource.Id.linearLayout_Main_ComponentDialogButton_);
                var button_Action_ComponentDialogButton_ = componentDialogButtonView.FindViewById<Button>(Resource.Id.button_Action_ComponentDialogButton_);
                button_Action_ComponentDialogButton_.Text = GlobalConstants.ButtonText_DeleteAllCommNumbers;
                button_Action_ComponentDialogButton_.SetTextSize(Android.Util.ComplexUnitType.Dip, 15);
                // Each call wires the handler on its own new button. Because earlier buttons are
                // removed, only the last one stays reachable, and its handler clears all numbers
                // of the clone, not only this row.
                button_Action_ComponentDialogButton_.Click += Button_Action_ComponentDialogButton_Click;
                
                //Add layout params to the views
                var componentDialogDescriptionTextClear_LayoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                // Rows are stacked with a 10 px gap above each one.
                componentDialogDescriptionTextClear_LayoutParams.SetMargins(0, 10, 0, 0);
                linearLayout_Main_ComponentDialogTextActions_.LayoutParameters = componentDialogDescriptionTextClear_LayoutParams;

                // The label sits at the left with 15 px margins above and below and ends left of
                // the icon area, so long values wrap instead of running under the icons. The icon
                // area got its generated id above, which must happen before this LeftOf rule reads
                // it.
                var textview_CommNumberEdit_ComponentDialogDescriptionTextClear__LayoutParams = new RelativeLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
                textview_CommNumberEdit_ComponentDialogDescriptionTextClear__LayoutParams.SetMargins(0, 15, 0, 15);
                textview_CommNumberEdit_ComponentDialogDescriptionTextClear__LayoutParams.AddRule(LayoutRules.LeftOf, relativeLayout_Main_ComponentDialogDescriptionTextClear_.Id);
                textview_CommNumberEdit_ComponentDialogDescriptionTextClear__LayoutParams.AddRule(LayoutRules.AlignParentLeft);
                textview_CommNumberEdit_ComponentDialogDescriptionTextClear_.LayoutParameters = textview_CommNumberEdit_ComponentDialogDescriptionTextClear__LayoutParams;

                // The icon area is 100 px wide and is stretched to the label's top and bottom so
                // the icons line up with the text. Both rules use the label's generated id, which
                // was set earlier.
                var relativeLayout_Main_ComponentDialogDescriptionTextClear__LayoutParams = new RelativeLayout.LayoutParams(100, LinearLayout.LayoutParams.MatchParent);
                relativeLayout_Main_ComponentDialogDescriptionTextClear__LayoutParams.AddRule(LayoutRules.AlignTop, textview_CommNumberEdit_ComponentDialogDescriptionTextClear_.Id);
                relativeLayout_Main_ComponentDialogDescriptionTextClear__LayoutParams.AddRule(LayoutRules.AlignBottom, textview_CommNumberEdit_ComponentDialogDescriptionTextClear_.Id);
                relativeLayout_Main_ComponentDialogDescriptionTextClear__LayoutParams.AddRule(LayoutRules.AlignParentRight);

                // In edit mode the "delete all" button gets a 50 px gap above it. In details mode
                // it is hidden, and the icon area widens to 200 px so the call and SMS icons fit
                // side by side.
                if (IsEditMode)
                {
                    var linearLayout_Main_ComponentDialogButton__LayoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                    linearLayout_Main_ComponentDialogButton__LayoutParams.SetMargins(0, 50, 0, 0);
                    linearLayout_Main_ComponentDialogButton_.LayoutParameters = linearLayout_Main_ComponentDialogButton__LayoutParams;
                }
                else
                {
                    relativeLayout_Main_ComponentDialogDescriptionTextClear__LayoutParams.Width = 200;
                    linearLayout_Main_ComponentDialogButton_.Visibility = ViewStates.Gone;
                }

                relativeLayout_Main_ComponentDialogDescriptionTextClear_.LayoutParameters = relativeLayout_Main_ComponentDialogDescriptionTextClear__LayoutParams;

                // View is the fragment's inflated root, so this method only works after
                // OnCreateView. On a null View the lookup throws and the catch reports it.
                var linearLayout_Main_Component = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Main_Component);

                //Check, if the button is allready added and then if removed!
                var viewToRemove = linearLayout_Main_Component.FindViewById<LinearLayout>(Resource.Id.linearLayout_Main_ComponentDialogButton_);
                // Removing the previous button before adding the row keeps the order row, row, …,
                // button. For example, with two numbers the container ends as row1, row2, button
                // instead of row1, button, row2, button.
                if (viewToRemove != null)
                {
                    linearLayout_Main_Component.RemoveView(viewToRemove);
                }

                //Add the new CommNumber!
                linearLayout_Main_Component.AddView(linearLayout_Main_ComponentDialogTextActions_);
                (linearLayout_Main_ComponentDialogButton_.Parent as ViewGroup)?.RemoveView(linearLayout_Main_ComponentDialogButton_);
                // The new button was just detached from the layout it was inflated in, because
                // AddView throws when a view already has a parent.
                linearLayout_Main_Component.AddView(linearLayout_Main_ComponentDialogButton_);
                linearLayout_Main_Component.RefreshDrawableState();
            }
            catch (Exception ex)
            {
                var exception = "Error in SELDANOR.MobileApps.UI.Fragments.Address.AddressDetailsFragment.AddressDetailsFragment: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        /// <summary>
        /// Makes the screen read-only. It sets the navigation and menu buttons, hides the
        /// add-number icon, and applies one rule to each text field: show its row only when the
        /// field has text, then disable it and force a single line. Spinners are only disabled;
        /// FillComponentsWithData controls their rows.
        /// </summary>
        private void SetComponentsInDetailsMode()
        {
            try
            {
                //Menu
                var button_Back_AddrDetailsView = View.FindViewById<Button>(Resource.Id.button_Back_AddrDetailsView);
                var button_Next_AddrDetailsView = View.FindViewById<Button>(Resource.Id.button_Next_AddrDetailsView);
                var button_Menu_AddrDetailsView = View.FindViewById<Button>(Resource.Id.button_Menu_AddrDetailsView);
                var button_Edit_AddrDetailsView = View.FindViewById<Button>(Resource.Id.button_Edit_AddrDetailsView);
                var button_Save_AddrDetailsView = View.FindViewById<Button>(Resource.Id.button_Save_AddrDetailsView);

                // In company-structure mode only the menu button stays visible. Back, next, save
                // and edit are hidden, so there is no stepping through a list from here.
                if (IsCompanyStructureMode)
                {
                    button_Back_AddrDetailsView.Visibility = ViewStates.Gone;
                    button_Next_AddrDetailsView.Visibility = ViewStates.Gone;
                    button_Save_AddrDetailsView.Visibility = ViewStates.Gone;
                    button_Menu_AddrDetailsView.Visibility = ViewStates.Visible;
                    // Each handler is removed before it is added. This method runs after every
                    // resume, save, cancel and navigation step, and without the removal one tap
                    // would run the handler once per earlier call.
                    button_Menu_AddrDetailsView.Click -= Button_Menu_AddrDetailsView_Click;
                    button_Menu_AddrDetailsView.Click += Button_Menu_AddrDetailsView_Click;
                    button_Edit_AddrDetailsView.Visibility = ViewStates.Gone;
                }
                else
                {
                    button_Back_AddrDetailsView.Visibility = ViewStates.Visible;
                    // The back button runs Button_Next_AddrDetailsView_Click, which moves to the
                    // previous position. The next button runs
                    // Button_Previous_AddrDetailsView_Click, which moves forward.
                    button_Back_AddrDetailsView.Click -= Button_Next_AddrDetailsView_Click;
                    button_Back_AddrDetailsView.Click += Button_Next_AddrDetailsView_Click;
                    button_Next_AddrDetailsView.Visibility = ViewStates.Visible;
                    button_Next_AddrDetailsView.Click -= Button_Previous_AddrDetailsView_Click;
                    button_Next_AddrDetailsView.Click += Button_Previous_AddrDetailsView_Click;
                    button_Save_AddrDetailsView.Visibility = ViewStates.Gone;
                    button_Menu_AddrDetailsView.Visibility = ViewStates.Visible;
                    button_Menu_AddrDetailsView.Click -= Button_Menu_AddrDetailsView_Click;
                    button_Menu_AddrDetailsView.Click += Button_Menu_AddrDetailsView_Click;
                    button_Edit_AddrDetailsView.Visibility = ViewStates.Gone;
                }

                //CommNumber_Plus
                var imageView_AddCommNumber_AddrDetailsView_ = View.FindViewById<ImageView>(Resource.Id.imageView_AddCommNumber_AddrDetailsView_);
                // The add-number icon is hidden and unsubscribed. SetComponentsInEditMode shows it
                // and subscribes it again.
                imageView_AddCommNumber_AddrDetailsView_.Visibility = ViewStates.Gone;
                imageView_AddCommNumber_AddrDetailsView_.Click -= Button_AddCommNumber_Click;

                //textview_TitleBar_AddrDetailsView_
                var textview_TitleBar_AddrDetailsView_ = View.FindViewById<TextView>(Resource.Id.textview_TitleBar_AddrDetailsView_);
                // The title bar switches between this text and the edit-mode text set in
                // SetComponentsInEditMode.
                textview_TitleBar_AddrDetailsView_.Text = "Communication Numbers";

                //Key
                var linearLayout_Checkbox_Key_AddrDetailsView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Checkbox_Key_AddrDetailsView_);
                var edittext_Key_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_Key_AddrDetailsView_);
                // The same pattern repeats for each text field below. A non-empty field shows its
                // row, is disabled and becomes single-line. An empty field only hides its row, so
                // an empty field left enabled by edit mode stays enabled but is not visible.
                if (!string.IsNullOrEmpty(edittext_Key_AddrDetailsView_.Text))
                {
                    linearLayout_Checkbox_Key_AddrDetailsView_.Visibility = ViewStates.Visible;
                    edittext_Key_AddrDetailsView_.Enabled = false;
                    edittext_Key_AddrDetailsView_.SetSingleLine(true);
                }
                else
                {
                    linearLayout_Checkbox_Key_AddrDetailsView_.Visibility = ViewStates.Gone;
                }

                //Company
                var linearLayout_Checkbox_Address_DetailsAddrDetailsView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Checkbox_Address_DetailsAddrDetailsView_);
                var edittext_Company_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_Company_AddrDetailsView_);
                if (!string.IsNullOrEmpty(edittext_Company_AddrDetailsView_.Text))
                {
                    linearLayout_Checkbox_Address_DetailsAddrDetailsView_.Visibility = ViewStates.Visible;
                    edittext_Company_AddrDetailsView_.Enabled = false;
                    edittext_Company_AddrDetailsView_.SetSingleLine(true);
                }
                else
                {
                    linearLayout_Checkbox_Address_DetailsAddrDetailsView_.Visibility = ViewStates.Gone;
                }

                //Country
                var spinner_Country_AddrDetailsView_ = View.FindViewById<Spinner>(Resource.Id.spinner_Country_AddrDetailsView_);
                // The country spinner is never hidden, only disabled. The user still sees the
                // selection made during the fill.
                spinner_Country_AddrDetailsView_.Enabled = false;

                //Title
                var linearLayout_Checkbox_AddrTitle_DetailsAddrDetailsView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Checkbox_AddrTitle_DetailsAddrDetailsView_);
                var edittext_Title_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_Title_AddrDetailsView_);
                if (!string.IsNullOrEmpty(edittext_Title_AddrDetailsView_.Text))
                {
                    linearLayout_Checkbox_AddrTitle_DetailsAddrDetailsView_.Visibility = ViewStates.Visible;
                    edittext_Title_AddrDetailsView_.Enabled = false;
                    edittext_Title_AddrDetailsView_.SetSingleLine(true);
                }
                else
                {
                    linearLayout_Checkbox_AddrTitle_DetailsAddrDetailsView_.Visibility = ViewStates.Gone;
                }

                //FirstName
                var linearLayout_Checkbox_FirstName_AddrDetailsView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Checkbox_FirstName_AddrDetailsView_);
                var edittext_FirstName_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_FirstName_AddrDetailsView_);
                if (!string.IsNullOrEmpty(edittext_FirstName_AddrDetailsView_.Text))
                {
                    linearLayout_Checkbox_FirstName_AddrDetailsView_.Visibility = ViewStates.Visible;
                    edittext_FirstName_AddrDetailsView_.Enabled = false;
                    edittext_FirstName_AddrDetailsView_.SetSingleLine(true);
                }
                else
                {
                    linearLayout_Checkbox_FirstName_AddrDetailsView_.Visibility = ViewStates.Gone;
                }

                //MiddleName
                var linearLayout_Checkbox_MiddleName_AddrDetailsView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Checkbox_MiddleName_AddrDetailsView_);
                var edittext_MiddleName_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_MiddleName_AddrDetailsView_);
                if (!string.IsNullOrEmpty(edittext_MiddleName_AddrDetailsView_.Text))
                {
                    linearLayout_Checkbox_MiddleName_AddrDetailsView_.Visibility = ViewStates.Visible;
                    edittext_MiddleName_AddrDetailsView_.Enabled = false;
                    edittext_MiddleName_AddrDetailsView_.SetSingleLine(true);
                }
                else
                {
                    linearLayout_Checkbox_MiddleName_AddrDetailsView_.Visibility = ViewStates.Gone;
                }

                //LastName
                var linearLayout_Checkbox_LastName_AddrDetailsView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Checkbox_LastName_AddrDetailsView_);
                var edittext_LastName_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_LastName_AddrDetailsView_);
                if (!string.IsNullOrEmpty(edittext_LastName_AddrDetailsView_.Text))
                {
                    linearLayout_Checkbox_LastName_AddrDetailsView_.Visibility = ViewStates.Visible;
                    edittext_LastName_AddrDetailsView_.Enabled = false;
                    edittext_LastName_AddrDetailsView_.SetSingleLine(true);
                }
                else
                {
                    linearLayout_Checkbox_LastName_AddrDetailsView_.Visibility = ViewStates.Gone;
                }

                //Initials
                var linearLayout_Checkbox_Initials_AddrDetailsView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Checkbox_Initials_AddrDetailsView_);
                var edittext_Initials_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_Initials_AddrDetailsView_);
                if (!string.IsNullOrEmpty(edittext_Initials_AddrDetailsView_.Text))
                {
                    linearLayout_Checkbox_Initials_AddrDetailsView_.Visibility = ViewStates.Visible;
                    edittext_Initials_AddrDetailsView_.Enabled = false;
                    edittext_Initials_AddrDetailsView_.SetSingleLine(true);
                }
                else
                {
                    linearLayout_Checkbox_Initials_AddrDetailsView_.Visibility = ViewStates.Gone;
                }

                //spinner_Title_AddrDetailsView_
                var spinner_Title_AddrDetailsView_ = View.FindViewById<Spinner>(Resource.Id.spinner_Title_AddrDetailsView_);
                // The title, gender, position and nationality spinners are disabled here. Their
                // rows are hidden or shown by FillComponentsWithData according to the address
                // type, not by this method.
                spinner_Title_AddrDetailsView_.Enabled = false;

                //spinner_Gender_AddrDetailsView_
                var spinner_Gender_AddrDetailsView_ = View.FindViewById<Spinner>(Resource.Id.spinner_Gender_AddrDetailsView_);
                spinner_Gender_AddrDetailsView_.Enabled = false;

                //spinner_Position_AddrDetailsView_
                var spinner_Position_AddrDetailsView_ = View.FindViewById<Spinner>(Resource.Id.spinner_Position_AddrDetailsView_);
                spinner_Position_AddrDetailsView_.Enabled = false;

                //TextView_DateOfBirth_AddrDetailsView_
                var linearLayout_Checkbox_DateOfBirth_DetailsAddrDetailsView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Checkbox_DateOfBirth_DetailsAddrDetailsView_);
                var textview_DateOfBirth_AddrDetailsView_ = View.FindViewById<TextView>(Resource.Id.textview_DateOfBirth_AddrDetailsView_);
                // The birth date field is a TextView holding a local short date. Empty text means
                // there was no positive Birthday value or the conversion failed during the fill.
                if (!string.IsNullOrEmpty(textview_DateOfBirth_AddrDetailsView_.Text))
                {
                    linearLayout_Checkbox_DateOfBirth_DetailsAddrDetailsView_.Visibility = ViewStates.Visible;
                    textview_DateOfBirth_AddrDetailsView_.Enabled = false;
                    textview_DateOfBirth_AddrDetailsView_.SetSingleLine(true);
                }
                else
                {
                    linearLayout_Checkbox_DateOfBirth_DetailsAddrDetailsView_.Visibility = ViewStates.Gone;
                }

                //spinner_Nationality_AddrDetailsView_
                var spinner_Nationality_AddrDetailsView_ = View.FindViewById<Spinner>(Resource.Id.spinner_Nationality_AddrDetailsView_);
                spinner_Nationality_AddrDetailsView_.Enabled = false;

                //Comments
                var linearLayout_Checkbox_AddrComment_DetailsAddrDetailsView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Checkbox_AddrComment_DetailsAddrDetailsView_);
                var edittext_AddrComment_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_AddrComment_AddrDetailsView_);
                // The comment row follows the same rule: it is shown read-only when text is
                // present and hidden when empty.
                if (!string.IsNullOrEmpty(edittext_AddrComment_AddrDetailsView_.Text))
                {
                    linearLayout_Checkbox_AddrComment_DetailsAddrDetailsView_.Visibility = ViewStates.Visible;
                    edittext_AddrComment_AddrDetailsView_.Enabled = false;
                    edittext_AddrComment_AddrDetailsView_.SetSingleLine(true);
                }
                else
                {
                    linearLayout_Checkbox_AddrComment_DetailsAddrDetailsView_.Visibility = ViewStates.Gone;
                }

                //VisAddress
                var linearLayout_Checkbox_AddrVisitAddress_DetailsAddrDetailsView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Checkbox_AddrVisitAddress_DetailsAddrDetailsView_);
                var edittext_AddrVisitAddress_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_AddrVisitAddress_AddrDetailsView_);
                if (!string.IsNullOrEmpty(edittext_AddrVisitAddress_AddrDetailsView_.Text))
                {
                    linearLayout_Checkbox_AddrVisitAddress_DetailsAddrDetailsView_.Visibility = ViewStates.Visible;
                    edittext_AddrVisitAddress_AddrDetailsView_.Enabled = false;
                    edittext_AddrVisitAddress_AddrDetailsView_.SetSingleLine(true);
                }
                else
                {
                    linearLayout_Checkbox_AddrVisitAddress_DetailsAddrDetailsView_.Visibility = ViewStates.Gone;
                }

                //VisZipCode
                var linearLayout_Checkbox_AddrVisitZipCode_DetailsAddrDetailsView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Checkbox_AddrVisitZipCode_DetailsAddrDetailsView_);
                var edittext_AddrVisitZipCode_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_AddrVisitZipCode_AddrDetailsView_);
                if (!string.IsNullOrEmpty(edittext_AddrVisitZipCode_AddrDetailsView_.Text))
                {
                    linearLayout_Checkbox_AddrVisitZipCode_DetailsAddrDetailsView_.Visibility = ViewStates.Visible;
                    edittext_AddrVisitZipCode_AddrDetailsView_.Enabled = false;
                    edittext_AddrVisitZipCode_AddrDetailsView_.SetSingleLine(true);
                }
                else
                {
                    linearLayout_Checkbox_AddrVisitZipCode_DetailsAddrDetailsView_.Visibility = ViewStates.Gone;
                }

                //VisTown
                var linearLayout_Checkbox_AddrVisitTown_DetailsAddrDetailsView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Checkbox_AddrVisitTown_DetailsAddrDetailsView_);
                var edittext_AddrVisitTown_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_AddrVisitTown_AddrDetailsView_);
                if (!string.IsNullOrEmpty(edittext_AddrVisitTown_AddrDetailsView_.Text))
                {
                    linearLayout_Checkbox_AddrVisitTown_DetailsAddrDetailsView_.Visibility = ViewStates.Visible;
                    edittext_AddrVisitTown_AddrDetailsView_.Enabled = false;
                    edittext_AddrVisitTown_AddrDetailsView_.SetSingleLine(true);
                }
                else
                {
                    linearLayout_Checkbox_AddrVisitTown_DetailsAddrDetailsView_.Visibility = ViewStates.Gone;
                }

                //PoAddress
                var linearLayout_Checkbox_AddrPostAddress_DetailsAddrDetailsView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Checkbox_AddrPostAddress_DetailsAddrDetailsView_);
                var edittext_AddrPostAddress_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_AddrPostAddress_AddrDetailsView_);
                // The post-address rows inside the outer post block follow the same rule. The
                // outer block itself is hidden by the fill for Person and Location addresses.
                if (!string.IsNullOrEmpty(edittext_AddrPostAddress_AddrDetailsView_.Text))
                {
                    linearLayout_Checkbox_AddrPostAddress_DetailsAddrDetailsView_.Visibility = ViewStates.Visible;
                    edittext_AddrPostAddress_AddrDetailsView_.Enabled = false;
                    edittext_AddrPostAddress_AddrDetailsView_.SetSingleLine(true);
                }
                else
                {
                    linearLayout_Checkbox_AddrPostAddress_DetailsAddrDetailsView_.Visibility = ViewStates.Gone;
                }

                //PoZipCode
                var linearLayout_Checkbox_AddrPostZipCode_DetailsAddrDetailsView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Checkbox_AddrPostZipCode_DetailsAddrDetailsView_);
                var edittext_AddrPostZipCode_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_AddrPostZipCode_AddrDetailsView_);
                if (!string.IsNullOrEmpty(edittext_AddrPostZipCode_AddrDetailsView_.Text))
                {
                    linearLayout_Checkbox_AddrPostZipCode_DetailsAddrDetailsView_.Visibility = ViewStates.Visible;
                    edittext_AddrPostZipCode_AddrDetailsView_.Enabled = false;
                    edittext_AddrPostZipCode_AddrDetailsView_.SetSingleLine(true);
                }
                else
                {
                    linearLayout_Checkbox_AddrPostZipCode_DetailsAddrDetailsView_.Visibility = ViewStates.Gone;
                }

                //PoPostTown
                var linearLayout_Checkbox_AddrPostTown_DetailsAddrDetailsView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Checkbox_AddrPostTown_DetailsAddrDetailsView_);
                var edittext_AddrPostTown_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_AddrPostTown_AddrDetailsView_);
                if (!string.IsNullOrEmpty(edittext_AddrPostTown_AddrDetailsView_.Text))
                {
                    linearLayout_Checkbox_AddrPostTown_DetailsAddrDetailsView_.Visibility = ViewStates.Visible;
                    edittext_AddrPostTown_AddrDetailsView_.Enabled = false;
                    edittext_AddrPostTown_AddrDetailsView_.SetSingleLine(true);
                }
                else
                {
                    linearLayout_Checkbox_AddrPostTown_DetailsAddrDetailsView_.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                var exception = "Error in SELDANOR.MobileApps.UI.Fragments.Address.AddressDetailsFragment.SetComponentsInDetailsMode: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        /// <summary>
        /// Makes the form editable. Save and cancel replace navigation and menu, the add-number
        /// icon and the birthday picker are wired, every text row is shown, and most fields switch
        /// to multi-line. The key stays locked unless the address is new or added.
        /// </summary>
        private void SetComponentsInEditMode()
        {
            try
            {
                //Menu
                var button_Back_AddrDetailsView = View.FindViewById<Button>(Resource.Id.button_Back_AddrDetailsView);
                var button_Next_AddrDetailsView = View.FindViewById<Button>(Resource.Id.button_Next_AddrDetailsView);
                var button_Menu_AddrDetailsView = View.FindViewById<Button>(Resource.Id.button_Menu_AddrDetailsView);
                var button_Edit_AddrDetailsView = View.FindViewById<Button>(Resource.Id.button_Edit_AddrDetailsView);
                var button_Save_AddrDetailsView = View.FindViewById<Button>(Resource.Id.button_Save_AddrDetailsView);

                button_Back_AddrDetailsView.Visibility = ViewStates.Gone;
                button_Next_AddrDetailsView.Visibility = ViewStates.Gone;
                button_Save_AddrDetailsView.Visibility = ViewStates.Visible;
                button_Save_AddrDetailsView.Click -= Button_Save_AddrDetailsView_Click;
                button_Save_AddrDetailsView.Click += Button_Save_AddrDetailsView_Click;
                button_Menu_AddrDetailsView.Visibility = ViewStates.Gone;
                // The edit button doubles as cancel while editing: it is shown with
                // Button_Cancel_AddrDetailsView_Click as its handler, and details mode hides it
                // again.
                button_Edit_AddrDetailsView.Visibility = ViewStates.Visible;
                button_Edit_AddrDetailsView.Click -= Button_Cancel_AddrDetailsView_Click;
                button_Edit_AddrDetailsView.Click += Button_Cancel_AddrDetailsView_Click;

                //CommNumber_Plus
                var imageView_AddCommNumber_AddrDetailsView_ = View.FindViewById<ImageView>(Resource.Id.imageView_AddCommNumber_AddrDetailsView_);
                // The add-number icon becomes visible, and its subscription is reset in the same
                // remove-then-add way as the buttons so handlers do not pile up.
                imageView_AddCommNumber_AddrDetailsView_.Visibility = ViewStates.Visible;
                imageView_AddCommNumber_AddrDetailsView_.Click -= Button_AddCommNumber_Click;
                imageView_AddCommNumber_AddrDetailsView_.Click += Button_AddCommNumber_Click;

                //textview_TitleBar_AddrDetailsView_
                var textview_TitleBar_AddrDetailsView_ = View.FindViewById<TextView>(Resource.Id.textview_TitleBar_AddrDetailsView_);
                // Replaces the "Communication Numbers" title that details mode sets.
                textview_TitleBar_AddrDetailsView_.Text = "Add communication number";

                //Company
                var linearLayout_Checkbox_Address_DetailsAddrDetailsView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Checkbox_Address_DetailsAddrDetailsView_);
                // Rows are made visible regardless of their text, so fields that details mode hid
                // for being empty come back for input.
                linearLayout_Checkbox_Address_DetailsAddrDetailsView_.Visibility = ViewStates.Visible;
                var edittext_Company_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_Company_AddrDetailsView_);
                edittext_Company_AddrDetailsView_.Enabled = true;
                edittext_Company_AddrDetailsView_.SetSingleLine(false);

                //Country
                var spinner_Country_AddrDetailsView_ = View.FindViewById<Spinner>(Resource.Id.spinner_Country_AddrDetailsView_);
                spinner_Country_AddrDetailsView_.Enabled = true;

                //Title
                var linearLayout_Checkbox_AddrTitle_DetailsAddrDetailsView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Checkbox_AddrTitle_DetailsAddrDetailsView_);
                // Title, name, initials and date-of-birth rows are shown here for every address
                // type, including those that FillComponentsWithData hid for a Company. The order
                // of the two calls decides which setting wins: OnResume fills first, AddAddress
                // sets the mode first.
                linearLayout_Checkbox_AddrTitle_DetailsAddrDetailsView_.Visibility = ViewStates.Visible;
                var edittext_Title_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_Title_AddrDetailsView_);
                edittext_Title_AddrDetailsView_.Enabled = true;
                edittext_Title_AddrDetailsView_.SetSingleLine(false);

                //FirstName
                var linearLayout_Checkbox_FirstName_AddrDetailsView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Checkbox_FirstName_AddrDetailsView_);
                linearLayout_Checkbox_FirstName_AddrDetailsView_.Visibility = ViewStates.Visible;
                var edittext_FirstName_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_FirstName_AddrDetailsView_);
                edittext_FirstName_AddrDetailsView_.Enabled = true;
                edittext_FirstName_AddrDetailsView_.SetSingleLine(false);

                //MiddleName
                var linearLayout_Checkbox_MiddleName_AddrDetailsView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Checkbox_MiddleName_AddrDetailsView_);
                linearLayout_Checkbox_MiddleName_AddrDetailsView_.Visibility = ViewStates.Visible;
                var edittext_MiddleName_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_MiddleName_AddrDetailsView_);
                edittext_MiddleName_AddrDetailsView_.Enabled = true;
                edittext_MiddleName_AddrDetailsView_.SetSingleLine(false);

                //LastName
                var linearLayout_Checkbox_LastName_AddrDetailsView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Checkbox_LastName_AddrDetailsView_);
                linearLayout_Checkbox_LastName_AddrDetailsView_.Visibility = ViewStates.Visible;
                var edittext_LastName_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_LastName_AddrDetailsView_);
                edittext_LastName_AddrDetailsView_.Enabled = true;
                edittext_LastName_AddrDetailsView_.SetSingleLine(false);

                //Initials
                var linearLayout_Checkbox_Initials_AddrDetailsView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Checkbox_Initials_AddrDetailsView_);
                linearLayout_Checkbox_Initials_AddrDetailsView_.Visibility = ViewStates.Visible;
                var edittext_Initials_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_Initials_AddrDetailsView_);
                edittext_Initials_AddrDetailsView_.Enabled = true;
                edittext_Initials_AddrDetailsView_.SetSingleLine(false);

                //spinner_Title_AddrDetailsView_
                var spinner_Title_AddrDetailsView_ = View.FindViewById<Spinner>(Resource.Id.spinner_Title_AddrDetailsView_);
                // All spinners are enabled, including those whose rows the fill keeps hidden for
                // the current type.
                spinner_Title_AddrDetailsView_.Enabled = true;

                //spinner_Gender_AddrDetailsView_
                var spinner_Gender_AddrDetailsView_ = View.FindViewById<Spinner>(Resource.Id.spinner_Gender_AddrDetailsView_);
                spinner_Gender_AddrDetailsView_.Enabled = true;

                //spinner_Position_AddrDetailsView_
                var spinner_Position_AddrDetailsView_ = View.FindViewById<Spinner>(Resource.Id.spinner_Position_AddrDetailsView_);
                spinner_Position_AddrDetailsView_.Enabled = true;

                //TextView_DateOfBirth_AddrDetailsView_
                var linearLayout_Checkbox_DateOfBirth_DetailsAddrDetailsView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Checkbox_DateOfBirth_DetailsAddrDetailsView_);
                linearLayout_Checkbox_DateOfBirth_DetailsAddrDetailsView_.Visibility = ViewStates.Visible;
                var textview_DateOfBirth_AddrDetailsView_ = View.FindViewById<TextView>(Resource.Id.textview_DateOfBirth_AddrDetailsView_);
                textview_DateOfBirth_AddrDetailsView_.Enabled = true;
                textview_DateOfBirth_AddrDetailsView_.Click -= TextView_Birtday_AddrDetailsView_Click;
                // The birth date is a TextView, so input goes through the date-picker handler
                // instead of the keyboard. The subscription is reset to avoid duplicate handlers.
                textview_DateOfBirth_AddrDetailsView_.Click += TextView_Birtday_AddrDetailsView_Click;

                //spinner_Nationality_AddrDetailsView_
                var spinner_Nationality_AddrDetailsView_ = View.FindViewById<Spinner>(Resource.Id.spinner_Nationality_AddrDetailsView_);
                spinner_Nationality_AddrDetailsView_.Enabled = true;

                //VisAddress
                var linearLayout_Checkbox_AddrVisitAddress_DetailsAddrDetailsView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Checkbox_AddrVisitAddress_DetailsAddrDetailsView_);
                linearLayout_Checkbox_AddrVisitAddress_DetailsAddrDetailsView_.Visibility = ViewStates.Visible;
                var edittext_AddrVisitAddress_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_AddrVisitAddress_AddrDetailsView_);
                edittext_AddrVisitAddress_AddrDetailsView_.Enabled = true;
                edittext_AddrVisitAddress_AddrDetailsView_.SetSingleLine(false);

                //VisZipCode
                var linearLayout_Checkbox_AddrVisitZipCode_DetailsAddrDetailsView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Checkbox_AddrVisitZipCode_DetailsAddrDetailsView_);
                linearLayout_Checkbox_AddrVisitZipCode_DetailsAddrDetailsView_.Visibility = ViewStates.Visible;
                var edittext_AddrVisitZipCode_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_AddrVisitZipCode_AddrDetailsView_);
                edittext_AddrVisitZipCode_AddrDetailsView_.Enabled = true;
                edittext_AddrVisitZipCode_AddrDetailsView_.SetSingleLine(false);

                //VisTown
                var linearLayout_Checkbox_AddrVisitTown_DetailsAddrDetailsView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Checkbox_AddrVisitTown_DetailsAddrDetailsView_);
                linearLayout_Checkbox_AddrVisitTown_DetailsAddrDetailsView_.Visibility = ViewStates.Visible;
                var edittext_AddrVisitTown_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_AddrVisitTown_AddrDetailsView_);
                edittext_AddrVisitTown_AddrDetailsView_.Enabled = true;
                edittext_AddrVisitTown_AddrDetailsView_.SetSingleLine(false);

                //PoAddress
                var linearLayout_Checkbox_AddrPostAddress_DetailsAddrDetailsView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Checkbox_AddrPostAddress_DetailsAddrDetailsView_);
                linearLayout_Checkbox_AddrPostAddress_DetailsAddrDetailsView_.Visibility = ViewStates.Visible;
                var edittext_AddrPostAddress_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_AddrPostAddress_AddrDetailsView_);
                edittext_AddrPostAddress_AddrDetailsView_.Enabled = true;
                edittext_AddrPostAddress_AddrDetailsView_.SetSingleLine(false);

                //PoZipCode
                var linearLayout_Checkbox_AddrPostZipCode_DetailsAddrDetailsView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Checkbox_AddrPostZipCode_DetailsAddrDetailsView_);
                linearLayout_Checkbox_AddrPostZipCode_DetailsAddrDetailsView_.Visibility = ViewStates.Visible;
                var edittext_AddrPostZipCode_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_AddrPostZipCode_AddrDetailsView_);
                edittext_AddrPostZipCode_AddrDetailsView_.Enabled = true;
                edittext_AddrPostZipCode_AddrDetailsView_.SetSingleLine(false);

                //PoPostTown
                var linearLayout_Checkbox_AddrPostTown_DetailsAddrDetailsView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Checkbox_AddrPostTown_DetailsAddrDetailsView_);
                linearLayout_Checkbox_AddrPostTown_DetailsAddrDetailsView_.Visibility = ViewStates.Visible;
                var edittext_AddrPostTown_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_AddrPostTown_AddrDetailsView_);
                // Post town is enabled but SetSingleLine is not called, so it keeps the
                // single-line setting details mode may have given it. The comment field further
                // down behaves the same way.
                edittext_AddrPostTown_AddrDetailsView_.Enabled = true;

                //Checkbox_Key_AddrDetailsView_
                var linearLayout_Checkbox_Key_AddrDetailsView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Checkbox_Key_AddrDetailsView_);
                linearLayout_Checkbox_Key_AddrDetailsView_.Visibility = ViewStates.Visible;
                var textview_Key_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_Key_AddrDetailsView_);
                // Only a new or added address may change its key; for stored addresses the key
                // stays read-only even in edit mode. The red flash points at the key because save
                // checks it before anything else.
                if (IsNewAddress || IsAddedAddress)
                {
                    textview_Key_AddrDetailsView_.Enabled = true;
                    textview_Key_AddrDetailsView_.SetSingleLine(false);

                    //Flash edit-field red on if edit-mode is active!
                    VisualUtil.SetEditViewBackroundFlashAnimation(Activity, textview_Key_AddrDetailsView_, Android.Graphics.Color.Red, Android.Graphics.Color.White);
                }
                else
                {
                    textview_Key_AddrDetailsView_.Enabled = false;
                    textview_Key_AddrDetailsView_.SetSingleLine(true);
                }

                //Comments
                var linearLayout_Checkbox_AddrComment_DetailsAddrDetailsView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Checkbox_AddrComment_DetailsAddrDetailsView_);
                linearLayout_Checkbox_AddrComment_DetailsAddrDetailsView_.Visibility = ViewStates.Visible;
                var edittext_AddrComment_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_AddrComment_AddrDetailsView_);
                edittext_AddrComment_AddrDetailsView_.Enabled = true;
            }
            catch (Exception ex)
            {
                var exception = "Error in AddressDetailsFragment.SetComponentsInEditMode: " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, typeof(AddressFragment), GlobalConstants.AddressErrorNotificationId, true);
            }
        }

        /// <summary>
        /// Asks the hosting MainActivity to show and refresh its task bar; this runs at the end of
        /// every fill that found an address. The direct cast throws when the host is a different
        /// activity type, and the catch turns that into a notification.
        /// </summary>
        private void SetInformationArea()
        {
            try
            {
                var activity = Activity;

                if (activity != null)
                {
                    var mainActivity = (MainActivity)activity;

                    if (mainActivity != null)
                    {
                        //Update Taskbar!
                        mainActivity.SetVisibilityOnTaskBar(true);
                        mainActivity.UpdateTaskBarAndSetAction();
                    }
                }
            }
            catch (Exception ex)
            {
                var exception = "Error in SELDANOR.MobileApps.UI.Fragments.Address.AddressDetailsFragment.SetInformationArea: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        /// <summary>
        /// Chooses the address to show and copies it into the views. It starts from the
        /// company-structure or main selection. In edit mode the existing clone replaces it;
        /// without a clone, a new Company address is made for a new root, or the selection is
        /// cloned, and the result is stored as ClonedMainAdress. A null result skips everything and
        /// leaves the old values on screen.
        /// </summary>
        private void FillComponentsWithData()
        {
            try
            {
                Address selectedAddress_ = null;

                if (IsCompanyStructureMode)
                {
                    selectedAddress_ = AdressesViewModel.SelectedCompanyStructureAddress;
                }
                else
                {
                    selectedAddress_ = AdressesViewModel.SelectedMainAdress;
                }

                // Editing always works on ClonedMainAdress, so cancel only has to drop it. The
                // stored selection is not changed until a save succeeds.
                if (IsEditMode)
                {
                    var clonedAddress = AdressesViewModel.ClonedMainAdress;

                    if (clonedAddress != null)
                    {
                        selectedAddress_ = clonedAddress;
                    }
                    else
                    {
                        if (IsNewAddress)
                        {
                            // A new root address is always created as Company type.
                            // CreateNewAddress receives the current selection, which may be null
                            // here, and the result becomes the clone at once.
                            selectedAddress_ = AdressesViewModel.CreateNewAddress(IsNewAddress, selectedAddress_, AddressTypes.Company);
                            AdressesViewModel.ClonedMainAdress = selectedAddress_;
                        }
                        else
                        {
                            // The clone is stored only when cloning succeeded. A null result makes
                            // selectedAddress_ null, and the rest of the fill is skipped.
                            selectedAddress_ = AdressesViewModel.CloneAddress(selectedAddress_);

                            if (selectedAddress_ != null)
                            {
                                AdressesViewModel.ClonedMainAdress = selectedAddress_;
                            }
                        }
                    }
                }

                if (selectedAddress_ != null)
                {
                    //textview_Key_AddrDetailsView_
                    var textview_Key_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_Key_AddrDetailsView_);
                    // The key is always loaded, even when it is read-only. Save and
                    // FillDatafromComponents read it back only for new or added addresses.
                    textview_Key_AddrDetailsView_.Text = selectedAddress_.Key;

                    //Company
                    if (selectedAddress_.RootID == (selectedAddress_.ID))
                    {
                        // A root address, whose RootID equals its own ID, shows its own Name in
                        // the company field.
                        var edittext_Company_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_Company_AddrDetailsView_);
                        edittext_Company_AddrDetailsView_.Text = selectedAddress_.Name;
                    }
                    else
                    {
                        // Any other address shows the Name of its root, looked up by ID in
                        // AllAdressess. If that list is empty or does not contain the root, the
                        // company field keeps its previous text.
                        var addresses = AdressesViewModel.AllAdressess;

                        if (addresses != null && addresses.Count > 0)
                        {
                            var rootAddress = addresses.Find(i => i.ID == selectedAddress_.RootID);

                            if (rootAddress != null)
                            {
                                //Company
                                var edittext_Company_CompanyStructureAddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_Company_AddrDetailsView_);
                                edittext_Company_CompanyStructureAddrDetailsView_.Text = rootAddress.Name;
                            }
                        }
                    }

                    // The type name written here is parsed back with Enum.Parse on save and in
                    // FillDatafromComponents, so this text must remain the exact enum name.
                    var selectedAddrType = (AddressTypes)selectedAddress_.AddrType;

                    //Type
                    var textview_Type_AddrDetailsView_ = View.FindViewById<TextView>(Resource.Id.textview_Type_AddrDetailsView_);
                    textview_Type_AddrDetailsView_.Text = selectedAddrType.ToString();

                    //spinner_Country_AddrDetailsView_
                    var spinner_Country_AddrDetailsView_ = View.FindViewById<Spinner>(Resource.Id.spinner_Country_AddrDetailsView_);
                    // The empty list is only a starting value; it is replaced by the data layer's
                    // list. The adapter is set only when that list has items, so with no countries
                    // the spinner keeps whatever adapter it had.
                    var allCountries = new List<Country>();

                    if (BaseSystemData.System5MobileBackroundServices != null)
                    {
                        allCountries = BaseSystemData.System5MobileBackroundServices.CountrDataLayer.AllCountries;

                        if (allCountries != null && allCountries.Count > 0)
                        {
                            var countryAdapter = new SpinnerForCountryAdapter(this, allCountries);

                            if (countryAdapter != null)
                            {
                                spinner_Country_AddrDetailsView_.Adapter = countryAdapter;

                                // Picks the first country whose CountryCode contains the address's
                                // CountryID as a substring, finds its position by ID and selects
                                // it; with no match the new adapter stays on its first item. A
                                // null CountryID makes string.Contains throw, which ends the fill
                                // in the catch.
                                var selectedCountry_ = allCountries.Find(i => i.CountryCode.Contains(selectedAddress_.CountryID));

                                if (selectedCountry_ != null)
                                {
                                    var index = allCountries.FindIndex(i => i.ID == selectedCountry_.ID);

                                    if (index >= 0)
                                    {
                                        spinner_Country_AddrDetailsView_.SetSelection(index);
                                    }
                                }
                            }
                        }
                    }

                    //Hide Subaddress', Person fields!
                    var linearLayout_Checkbox_AddrTitle_DetailsAddrDetailsView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Checkbox_AddrTitle_DetailsAddrDetailsView_);
                    // Every person and sub-address row is hidden first, and the branch for the
                    // address type then shows its own. Without this reset, stepping from a Person
                    // to a Company would leave the person rows visible.
                    var linearLayout_Checkbox_FirstName_AddrDetailsView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Checkbox_FirstName_AddrDetailsView_);
                    var linearLayout_Checkbox_LastName_AddrDetailsView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Checkbox_LastName_AddrDetailsView_);
                    var linearLayout_Checkbox_MiddleName_AddrDetailsView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Checkbox_MiddleName_AddrDetailsView_);
                    var linearLayout_Checkbox_Initials_AddrDetailsView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Checkbox_Initials_AddrDetailsView_);
                    var linearLayout_Spinner_Title_AddrDetailsView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Spinner_Title_AddrDetailsView_);
                    var linearLayout_Spinner_Gender_AddrDetailsView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Spinner_Gender_AddrDetailsView_);
                    var linearLayout_Spinner_Position_AddrDetailsView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Spinner_Position_AddrDetailsView_);
                    var linearLayout_Checkbox_DateOfBirth_DetailsAddrDetailsView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Checkbox_DateOfBirth_DetailsAddrDetailsView_);
                    var linearLayout_Spinner_Nationality_AddrDetailsView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Spinner_Nationality_AddrDetailsView_);
                    linearLayout_Checkbox_AddrTitle_DetailsAddrDetailsView_.Visibility = ViewStates.Gone;
                    linearLayout_Checkbox_FirstName_AddrDetailsView_.Visibility = ViewStates.Gone;
                    linearLayout_Checkbox_MiddleName_AddrDetailsView_.Visibility = ViewStates.Gone;
                    linearLayout_Checkbox_LastName_AddrDetailsView_.Visibility = ViewStates.Gone;
                    linearLayout_Checkbox_Initials_AddrDetailsView_.Visibility = ViewStates.Gone;
                    linearLayout_Spinner_Title_AddrDetailsView_.Visibility = ViewStates.Gone;
                    linearLayout_Spinner_Gender_AddrDetailsView_.Visibility = ViewStates.Gone;
                    linearLayout_Spinner_Position_AddrDetailsView_.Visibility = ViewStates.Gone;
                    linearLayout_Checkbox_DateOfBirth_DetailsAddrDetailsView_.Visibility = ViewStates.Gone;
                    linearLayout_Spinner_Nationality_AddrDetailsView_.Visibility = ViewStates.Gone;
                    // Their text goes too (the details mode shows every field that has text); the branches below fill it again.
                    View.FindViewById<EditText>(Resource.Id.edittext_Title_AddrDetailsView_).Text = string.Empty;
                    View.FindViewById<EditText>(Resource.Id.edittext_FirstName_AddrDetailsView_).Text = string.Empty;
                    View.FindViewById<EditText>(Resource.Id.edittext_MiddleName_AddrDetailsView_).Text = string.Empty;
                    View.FindViewById<EditText>(Resource.Id.edittext_LastName_AddrDetailsView_).Text = string.Empty;
                    View.FindViewById<EditText>(Resource.Id.edittext_Initials_AddrDetailsView_).Text = string.Empty;
                    View.FindViewById<TextView>(Resource.Id.textview_DateOfBirth_AddrDetailsView_).Text = string.Empty;

                    //Company
                    if (selectedAddress_.AddrType == (int)AddressTypes.Department ||
                        selectedAddress_.AddrType == (int)AddressTypes.Location)
                    {
                        // Department and Location addresses keep their title in LastName and show
                        // it in the title field. The Name label is changed to the type name.
                        linearLayout_Checkbox_AddrTitle_DetailsAddrDetailsView_.Visibility = ViewStates.Visible;
                        var edittext_AddrTitle_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_Title_AddrDetailsView_);
                        edittext_AddrTitle_AddrDetailsView_.Text = selectedAddress_.LastName;

                        if (selectedAddress_.AddrType == (int)AddressTypes.Department)
                        {
                            var textview_Name_AddrDetailsView_ = View.FindViewById<TextView>(Resource.Id.textview_Name_AddrDetailsView_);
                            textview_Name_AddrDetailsView_.Text = AddressTypes.Department.ToString();
                        }
                        else if (selectedAddress_.AddrType == (int)AddressTypes.Location)
                        {
                            var textview_Name_AddrDetailsView_ = View.FindViewById<TextView>(Resource.Id.textview_Name_AddrDetailsView_);
                            textview_Name_AddrDetailsView_.Text = AddressTypes.Location.ToString();
                        }
                    }
                    //Person
                    else if (selectedAddress_.AddrType == (int)AddressTypes.Person)
                    {
                        // A Person shows all personal rows and fills its spinners. A Company
                        // matches neither branch and keeps these rows hidden.
                        linearLayout_Checkbox_FirstName_AddrDetailsView_.Visibility = ViewStates.Visible;
                        linearLayout_Checkbox_MiddleName_AddrDetailsView_.Visibility = ViewStates.Visible;
                        linearLayout_Checkbox_LastName_AddrDetailsView_.Visibility = ViewStates.Visible;
                        linearLayout_Checkbox_Initials_AddrDetailsView_.Visibility = ViewStates.Visible;
                        linearLayout_Spinner_Title_AddrDetailsView_.Visibility = ViewStates.Visible;
                        linearLayout_Spinner_Gender_AddrDetailsView_.Visibility = ViewStates.Visible;
                        linearLayout_Spinner_Position_AddrDetailsView_.Visibility = ViewStates.Visible;
                        linearLayout_Checkbox_DateOfBirth_DetailsAddrDetailsView_.Visibility = ViewStates.Visible;
                        linearLayout_Spinner_Nationality_AddrDetailsView_.Visibility = ViewStates.Visible;
                        //Fields for Person
                        var edittext_FirstName_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_FirstName_AddrDetailsView_);
                        edittext_FirstName_AddrDetailsView_.Text = selectedAddress_.FirstName;
                        var edittext_MiddleName_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_MiddleName_AddrDetailsView_);
                        edittext_MiddleName_AddrDetailsView_.Text = selectedAddress_.MiddleName;
                        var edittext_LastName_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_LastName_AddrDetailsView_);
                        edittext_LastName_AddrDetailsView_.Text = selectedAddress_.LastName;
                        var edittext_Initials_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_Initials_AddrDetailsView_);
                        edittext_Initials_AddrDetailsView_.Text = selectedAddress_.Initials;

                        //spinner_Title_AddrDetailsView_
                        var spinner_Title_AddrDetailsView_ = View.FindViewById<Spinner>(Resource.Id.spinner_Title_AddrDetailsView_);
                        // As with countries, the empty list is only a default. A missing services
                        // object or an empty titles list leaves the spinner's previous adapter in
                        // place.
                        var addrConfigTitles = new List<SystemConfig>();

                        if (BaseSystemData.System5MobileBackroundServices != null)
                        {
                            addrConfigTitles = BaseSystemData.System5MobileBackroundServices.GlobalConfigDataLayer.AddrConfigTitles;

                            if (addrConfigTitles != null && addrConfigTitles.Count > 0)
                            {
                                var titleAdapter = new SpinnerForSystemConfigAdapter(this, addrConfigTitles);

                                if (titleAdapter != null)
                                {
                                    spinner_Title_AddrDetailsView_.Adapter = titleAdapter;
                                    // The selection is found by config ID. For example, with Title
                                    // = 7 and titles holding IDs 3, 7 and 9, the entry with ID 7
                                    // is found and index 1 is selected. With no match the first
                                    // entry stays selected.
                                    var selectedAddrConfig_ = addrConfigTitles.Find(i => i.ID == selectedAddress_.Title);

                                    if (selectedAddrConfig_ != null)
                                    {
                                        var index = addrConfigTitles.FindIndex(i => i.ID == selectedAddrConfig_.ID);

                                        if (index >= 0)
                                        {
                                            spinner_Title_AddrDetailsView_.SetSelection(index);
                                        }
                                    }
                                }
                            }
                        }

                        //spinner_Gender_AddrDetailsView_
                        var spinner_Gender_AddrDetailsView_ = View.FindViewById<Spinner>(Resource.Id.spinner_Gender_AddrDetailsView_);
                        // The gender list is built from the Gender enum by DataUtil, so its
                        // entries come from the enum rather than from stored configuration.
                        var genderEnums = DataUtil.ConvertEnumsToStringList(typeof(Gender));

                        if (genderEnums != null && genderEnums.Count > 0)
                        {
                            var genderAdapter = new SpinnerAdapter(this, genderEnums);

                            if (genderAdapter != null)
                            {
                                spinner_Gender_AddrDetailsView_.Adapter = genderAdapter;
                                var defaultGenderEnum = (Gender)selectedAddress_.Gender;
                                var selectedEnumName_ = Enum.GetName(typeof(Gender), defaultGenderEnum);

                                if (!string.IsNullOrEmpty(selectedEnumName_))
                                {
                                    // Gender names are matched by prefix, so the first entry that
                                    // starts with the enum name is selected. An undefined Gender
                                    // value gives a null name from Enum.GetName, and the spinner
                                    // keeps its first entry.
                                    var index = genderEnums.FindIndex(i => i.StartsWith(selectedEnumName_));

                                    if (index >= 0)
                                    {
                                        spinner_Gender_AddrDetailsView_.SetSelection(index);
                                    }
                                }
                            }
                        }

                        //Combo Position
                        var spinner_Position_AddrDetailsView_ = View.FindViewById<Spinner>(Resource.Id.spinner_Position_AddrDetailsView_);
                        var addrConfigPositions = new List<SystemConfig>();

                        if (BaseSystemData.System5MobileBackroundServices != null)
                        {
                            addrConfigPositions = BaseSystemData.System5MobileBackroundServices.GlobalConfigDataLayer.AddrConfigPositions;

                            if (addrConfigPositions != null && addrConfigPositions.Count > 0)
                            {
                                var positionAdapter = new SpinnerForSystemConfigAdapter(this, addrConfigPositions);

                                if (positionAdapter != null)
                                {
                                    spinner_Position_AddrDetailsView_.Adapter = positionAdapter;

                                    // Position works like title: it looks up Position by config
                                    // ID, and with no match the first entry stays selected.
                                    var selectedAddrConfig_ = addrConfigPositions.Find(i => i.ID == selectedAddress_.Position);

                                    if (selectedAddrConfig_ != null)
                                    {
                                        var index = addrConfigPositions.FindIndex(i => i.ID == selectedAddrConfig_.ID);

                                        if (index >= 0)
                                        {
                                            spinner_Position_AddrDetailsView_.SetSelection(index);
                                        }
                                    }
                                }
                            }
                        }

                        // Birthday is stored as a number, and only values above zero are
                        // converted; zero or negative values leave the field empty. A failed
                        // conversion is swallowed, so one bad date does not stop the rest of the
                        // fill.
                        if (selectedAddress_.Birthday > 0)
                        {
                            DateTime? birthdayDateTime = null;

                            try
                            {
                                birthdayDateTime = DataUtil.ConvertLongToDateTime(selectedAddress_.Birthday);
                            }
                            catch
                            {
                            }

                            if (birthdayDateTime.HasValue)
                            {
                                var textview_DateOfBirth_AddrDetailsView_ = View.FindViewById<TextView>(Resource.Id.textview_DateOfBirth_AddrDetailsView_);
                                // ToLocalTime and ToShortDateString use the device's time zone and
                                // culture. Save parses this text back with
                                // DataUtil.ConvertStringToDateTime, so that method must accept
                                // this format.
                                textview_DateOfBirth_AddrDetailsView_.Text = birthdayDateTime.Value.ToLocalTime().ToShortDateString();
                            }
                        }

                        //Combo Nationality
                        var spinner_Nationality_AddrDetailsView_ = View.FindViewById<Spinner>(Resource.Id.spinner_Nationality_AddrDetailsView_);
                        var natCountries = new List<Country>();

                        if (BaseSystemData.System5MobileBackroundServices != null)
                        {
                            natCountries = BaseSystemData.System5MobileBackroundServices.CountrDataLayer.AllCountries;

                            if (natCountries != null && natCountries.Count > 0)
                            {
                                var natCountryAdapter = new SpinnerForCountryAdapter(this, natCountries);

                                if (natCountryAdapter != null)
                                {
                                    spinner_Nationality_AddrDetailsView_.Adapter = natCountryAdapter;
                                    // Nationality uses the same substring match as the country
                                    // spinner, but on NatID, and fails the same way when NatID is
                                    // null.
                                    var selectedNationality_ = natCountries.Find(i => i.CountryCode.Contains(selectedAddress_.NatID));

                                    if (selectedNationality_ != null)
                                    {
                                        var indexNat = natCountries.FindIndex(i => i.ID == selectedNationality_.ID);

                                        if (indexNat >= 0)
                                        {
                                            spinner_Nationality_AddrDetailsView_.SetSelection(indexNat);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    //Comment
                    var edittext_AddrComment_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_AddrComment_AddrDetailsView_);
                    // Comment and visit-address fields are filled for every type. Null values end
                    // up as empty text, and details mode then hides those rows.
                    edittext_AddrComment_AddrDetailsView_.Text = selectedAddress_.Comment;

                    //VisAddress
                    var edittext_AddrVisitAddress_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_AddrVisitAddress_AddrDetailsView_);
                    edittext_AddrVisitAddress_AddrDetailsView_.Text = selectedAddress_.VisAddress;

                    //VisZipCode
                    var edittext_AddrVisitZipCode_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_AddrVisitZipCode_AddrDetailsView_);
                    edittext_AddrVisitZipCode_AddrDetailsView_.Text = selectedAddress_.VisZip;

                    //VisTown
                    var edittext_AddrVisitTown_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_AddrVisitTown_AddrDetailsView_);
                    edittext_AddrVisitTown_AddrDetailsView_.Text = selectedAddress_.VisTown;

                    //PoAddress
                    var linearLayout_VisitPostAddress_DetailsAddrDetailsView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_VisitPostAddress_DetailsAddrDetailsView_);

                    if (selectedAddress_.AddrType == (int)AddressTypes.Company || selectedAddress_.AddrType == (int)AddressTypes.Department)
                    {
                        // Post-address fields exist only for Company and Department. For Person
                        // and Location the whole block is hidden, its texts are not refreshed, and
                        // save also skips them.
                        linearLayout_VisitPostAddress_DetailsAddrDetailsView_.Visibility = ViewStates.Visible;
                        var edittext_AddrPostAddress_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_AddrPostAddress_AddrDetailsView_);
                        edittext_AddrPostAddress_AddrDetailsView_.Text = selectedAddress_.PoAddress;

                        //PoZipCode
                        var edittext_AddrPostZipCode_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_AddrPostZipCode_AddrDetailsView_);
                        edittext_AddrPostZipCode_AddrDetailsView_.Text = selectedAddress_.PoZip;

                        //PoPostTown
                        var edittext_AddrPostTown_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_AddrPostTown_AddrDetailsView_);
                        edittext_AddrPostTown_AddrDetailsView_.Text = selectedAddress_.PoTown;
                    }
                    else
                    {
                        linearLayout_VisitPostAddress_DetailsAddrDetailsView_.Visibility = ViewStates.Gone;
                    }

                    //Add Communcation-Numbers in table + get single columns;
                    if (!IsEditMode && (selectedAddress_.Comms == null || selectedAddress_.Comms.Count == 0))
                    {
                        // Only in details mode, and only when the address has no numbers, are they
                        // loaded from the store by ID. If any are found, the address is written
                        // back with InsertOrReplaceAddress(…, false), so the next visit already
                        // has them. In edit mode the clone's own list is shown unchanged.
                        selectedAddress_.Comms = AdressesViewModel.GetCommNumberListFromAddressById(selectedAddress_.ID);

                        if (selectedAddress_.Comms != null && selectedAddress_.Comms.Count > 0)
                        {
                            AdressesViewModel.InsertOrReplaceAddress(selectedAddress_, false);
                        }
                    }

                    //***CommNumber***
                    var linearLayout_Main_Component = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Main_Component);

                    if (selectedAddress_.Comms != null && selectedAddress_.Comms.Count > 0)
                    {
                        // The container is cleared on both paths, so rows never pile up across
                        // fills. With no numbers, even the "delete all" button is removed.
                        linearLayout_Main_Component.RemoveAllViews();

                        foreach (var commNumber in selectedAddress_.Comms)
                        {
                            // The rows appear in list order, and each call moves the button behind
                            // the newest row.
                            Add_CummNumber_Component_ToView(commNumber);
                        }
                    }
                    else
                    {
                        linearLayout_Main_Component.RemoveAllViews();
                    }

                    // Runs only when an address was found, so a failed selection leaves the task
                    // bar untouched.
                    SetInformationArea();
                }
            }
            catch (Exception ex)
            {
                var exception = "Error in SELDANOR.MobileApps.UI.Fragments.Address.AddressDetailsFragment.FillComponentsWithData: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        /// <summary>
        /// Copies the screen into ClonedMainAdress without validating or saving, so typed values
        /// survive while the communication-number dialog is open; FillComponentsWithData reads the
        /// clone back in edit mode. The clone must exist, because a null clone throws on first use
        /// and the catch stops the copy.
        /// </summary>
        private void FillDatafromComponents()
        {
            try
            {
                var cloneAddress = AdressesViewModel.ClonedMainAdress;

                // Key and type are taken only for new or added addresses; stored addresses keep
                // both unchanged.
                if (IsNewAddress || IsAddedAddress)
                {
                    var textview_Key_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_Key_AddrDetailsView_);

                    //Key
                    cloneAddress.Key = textview_Key_AddrDetailsView_.Text;

                    //Address Type
                    var textview_Type_AddrDetailsView_ = View.FindViewById<TextView>(Resource.Id.textview_Type_AddrDetailsView_);
                    var selectedTypeName_ = textview_Type_AddrDetailsView_.Text;

                    if (!string.IsNullOrEmpty(selectedTypeName_))
                    {
                        // Enum.Parse accepts the name written by the fill, and a plain number if
                        // AddrType had no enum name. Any other text throws and stops the copy.
                        var addrTypeEnum = (AddressTypes)Enum.Parse(typeof(AddressTypes), selectedTypeName_);
                        cloneAddress.AddrType = (int)addrTypeEnum;
                    }
                }

                //Spinner_Country_AddrDetailsView_
                var spinner_Country_AddrDetailsView_ = View.FindViewById<Spinner>(Resource.Id.spinner_Country_AddrDetailsView_);
                var country_ = spinner_Country_AddrDetailsView_.SelectedItem;
                // The spinner items are wrappers, and the Country is read from their Instance
                // property by reflection. A null SelectedItem or an item without Instance throws;
                // a value that is not a Country gives null and leaves CountryID unchanged.
                var selectedCountry_ = country_.GetType().GetProperty("Instance").GetValue(country_, null) as Country;

                if (selectedCountry_ != null)
                {
                    cloneAddress.CountryID = selectedCountry_.CountryCode;
                }

                //Company
                var edittext_Company_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_Company_AddrDetailsView_);
                cloneAddress.Name = edittext_Company_AddrDetailsView_.Text;

                // The branch uses the type already stored on the clone; for new or added addresses
                // this is the type just parsed above.
                if (cloneAddress.AddrType == (int)AddressTypes.Department || cloneAddress.AddrType == (int)AddressTypes.Location)
                {
                    //Title
                    var edittext_Title_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_Title_AddrDetailsView_);
                    // Department and Location titles go into LastName, matching where the fill
                    // reads them from.
                    cloneAddress.LastName = edittext_Title_AddrDetailsView_.Text;
                }
                //Person
                else if (cloneAddress.AddrType == (int)AddressTypes.Person)
                {
                    //FirstName
                    var edittext_FirstName_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_FirstName_AddrDetailsView_);
                    cloneAddress.FirstName = edittext_FirstName_AddrDetailsView_.Text;

                    //MiddleName
                    var edittext_MiddleName_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_MiddleName_AddrDetailsView_);
                    cloneAddress.MiddleName = edittext_MiddleName_AddrDetailsView_.Text;

                    //LastName
                    var edittext_LastName_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_LastName_AddrDetailsView_);
                    cloneAddress.LastName = edittext_LastName_AddrDetailsView_.Text;

                    //Initials
                    var edittext_Initials_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_Initials_AddrDetailsView_);
                    cloneAddress.Initials = edittext_Initials_AddrDetailsView_.Text;

                    //Spinner_Title_AddrDetailsView_
                    var spinner_Title_AddrDetailsView_ = View.FindViewById<Spinner>(Resource.Id.spinner_Title_AddrDetailsView_);
                    var configTitle_ = spinner_Title_AddrDetailsView_.SelectedItem;
                    // Title and position use the same Instance reflection as the country spinner,
                    // cast to SystemConfig, and store the config ID.
                    var selectedConfigTitle_ = configTitle_.GetType().GetProperty("Instance").GetValue(configTitle_, null) as SystemConfig;

                    if (selectedConfigTitle_ != null)
                    {
                        cloneAddress.Title = selectedConfigTitle_.ID;
                    }

                    //spinner_Gender_AddrDetailsView_
                    var spinner_Gender_AddrDetailsView_ = View.FindViewById<Spinner>(Resource.Id.spinner_Gender_AddrDetailsView_);
                    var selectedGender_ = spinner_Gender_AddrDetailsView_.SelectedItem.ToString();

                    if (!string.IsNullOrEmpty(selectedGender_))
                    {
                        // Enum.Parse throws when the spinner text is neither a Gender name nor a
                        // number. The catch then ends the copy, and the fields after this point
                        // are not copied.
                        var gender_ = (Gender)Enum.Parse(typeof(Gender), selectedGender_);
                        cloneAddress.Gender = (int)gender_;
                    }

                    //Spinner_Position_AddrDetailsView_
                    var spinner_Position_AddrDetailsView_ = View.FindViewById<Spinner>(Resource.Id.spinner_Position_AddrDetailsView_);
                    var positionConfig_ = spinner_Position_AddrDetailsView_.SelectedItem;
                    var selectedPositionConfig_ = positionConfig_.GetType().GetProperty("Instance").GetValue(positionConfig_, null) as SystemConfig;

                    if (selectedPositionConfig_ != null)
                    {
                        cloneAddress.Position = selectedPositionConfig_.ID;
                    }

                    //TextView_DateOfBirth_AddrDetailsView_
                    var textview_DateOfBirth_AddrDetailsView_ = View.FindViewById<TextView>(Resource.Id.textview_DateOfBirth_AddrDetailsView_);
                    var birthdateString = textview_DateOfBirth_AddrDetailsView_.Text;

                    if (!string.IsNullOrEmpty(birthdateString))
                    {
                        // An empty or unparsable date leaves Birthday unchanged; a cleared date
                        // field does not reset a stored birthday.
                        var birthday = DataUtil.ConvertStringToDateTime(birthdateString);

                        if (birthday.HasValue)
                        {
                            var birthdayLong = DataUtil.ConvertDateToLong(birthday.Value);

                            if (birthdayLong.HasValue)
                            {
                                //Birthday
                                cloneAddress.Birthday = birthdayLong.Value;
                            }
                        }
                    }

                    //spinner_Nationality_AddrDetailsView_
                    var spinner_Nationality_AddrDetailsView_ = View.FindViewById<Spinner>(Resource.Id.spinner_Nationality_AddrDetailsView_);
                    var countryNat_ = spinner_Nationality_AddrDetailsView_.SelectedItem;
                    var selectedCountryNat_ = countryNat_.GetType().GetProperty("Instance").GetValue(countryNat_, null) as Country;

                    if (selectedCountryNat_ != null)
                    {
                        cloneAddress.NatID = selectedCountryNat_.CountryCode;
                    }
                }

                //VisAddress
                var edittext_AddrVisitAddress_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_AddrVisitAddress_AddrDetailsView_);
                // Visit-address fields and the comment are copied for every type; post-address
                // fields are copied only for Company and Department, mirroring the fill.
                cloneAddress.VisAddress = edittext_AddrVisitAddress_AddrDetailsView_.Text;

                //VisZipCode
                var edittext_AddrVisitZipCode_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_AddrVisitZipCode_AddrDetailsView_);
                cloneAddress.VisZip = edittext_AddrVisitZipCode_AddrDetailsView_.Text;

                //VisTown
                var edittext_AddrVisitTown_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_AddrVisitTown_AddrDetailsView_);
                cloneAddress.VisTown = edittext_AddrVisitTown_AddrDetailsView_.Text;

                if (cloneAddress.AddrType == (int)AddressTypes.Company || cloneAddress.AddrType == (int)AddressTypes.Department)
                {
                    //PoAddress
                    var edittext_AddrPostAddress_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_AddrPostAddress_AddrDetailsView_);
                    cloneAddress.PoAddress = edittext_AddrPostAddress_AddrDetailsView_.Text;

                    //PoZipCode
                    var edittext_AddrPostZipCode_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_AddrPostZipCode_AddrDetailsView_);
                    cloneAddress.PoZip = edittext_AddrPostZipCode_AddrDetailsView_.Text;

                    //PoPostTown
                    var edittext_AddrPostTown_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_AddrPostTown_AddrDetailsView_);
                    cloneAddress.PoTown = edittext_AddrPostTown_AddrDetailsView_.Text;
                }

                //Comment
                var edittext_AddrComment_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_AddrComment_AddrDetailsView_);
                cloneAddress.Comment = edittext_AddrComment_AddrDetailsView_.Text;

                AdressesViewModel.ClonedMainAdress = cloneAddress;
            }
            catch (Exception ex)
            {
                var exception = "Error in SELDANOR.MobileApps.UI.Fragments.Address.AddressDetailsFragment.FillDatafromComponents: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        /// <summary>
        /// Creates a child of the given type under the current main selection, stores it as the
        /// clone and opens it for editing. Edit mode is applied before the fill here, so the fill's
        /// type-based hiding wins over edit mode's showing of person rows. Because
        /// AddChildAddressMode sets IsEditMode, the fill reads the clone just stored.
        /// </summary>
        private void AddAddress(AddressTypes addressType)
        {
            try
            {
                var selectedAddress = AdressesViewModel.SelectedMainAdress;
                // CreateNewAddress receives the current IsNewAddress value, which is still the old
                // flag because AddChildAddressMode only runs afterwards.
                var newAddress_ = AdressesViewModel.CreateNewAddress(IsNewAddress, selectedAddress, addressType);

                if (newAddress_ != null)
                {
                    AdressesViewModel.ClonedMainAdress = newAddress_;

                    AddChildAddressMode();
                    SetComponentsInEditMode();
                    FillComponentsWithData();
                }
            }
            catch (Exception ex)
            {
                var exception = "Error in SELDANOR.MobileApps.UI.Fragments.Address.AddressDetailsFragment.AddAddress: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        /// <summary>
        /// Starts a new editor message with this number as recipient and switches to the tab whose
        /// Tag equals messageTabTagValue. The editor state is fully set before the tab switch.
        /// Without a matching tab, the message is prepared but the screen does not change.
        /// </summary>
        private void SendMail(AddressComm commNumber)
        {
            try
            {
                EditorViewModel.CreateNewBaseMessage();
                var newCommRcpt = EditorViewModel.CreateNewBaseRcpt(commNumber, 1);

                EditorViewModel.NewMessage.NewRcpt.Add(newCommRcpt);
                EditorViewModel.IndividualRcpt = BaseSystemData.DeviceData.IndividualMessages;
                EditorViewModel.IsNewMessage = true;

                if (Activity != null)
                {
                    // Raising PreventOverrideMessage makes SendMail_Click ask for confirmation
                    // before replacing this message on the next attempt.
                    EditorViewModel.PreventOverrideMessage = true;
                    EditorViewModel.CalledFragment = this;

                    Android.App.ActionBar.Tab messageTab_ = null;
                    var messageTabTagValue = 3;

                    // Tabs are searched in order, and the first match wins.
                    for (int i = 0; i < Activity.ActionBar.TabCount; i++)
                    {
                        var currenttab = Activity.ActionBar.GetTabAt(i);

                        if ((int)currenttab.Tag == messageTabTagValue)
                        {
                            messageTab_ = currenttab;
                            break;
                        }
                    }

                    if (messageTab_ != null)
                    {
                        Activity.ActionBar.SelectTab(messageTab_);
                    }
                }
            }
            catch (Exception ex)
            {
                var exception = "Error in SELDANOR.MobileApps.UI.Fragments.Address.AddressDetailsFragment.SendMail: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        /// <summary>
        /// Moves to the previous address in the current list: the filtered list when it has items,
        /// otherwise the selected list. For example, at SelectedAddressPosition 3 it shows item 2;
        /// at 0 the new position is -1 and nothing changes. Then it refills, re-applies details
        /// mode and scrolls to the top.
        /// </summary>
        private void Button_Next_AddrDetailsView_Click(object sender, System.EventArgs e)
        {
            try
            {
                var addresses = new List<Address>();
                var filteredAddresses = AdressesViewModel.FilteredAdresses;

                if (filteredAddresses != null && filteredAddresses.Count > 0)
                {
                    addresses = filteredAddresses;
                }
                else
                {
                    var selectedAddresses = AdressesViewModel.SelectedAdresses;

                    if (selectedAddresses != null && selectedAddresses.Count > 0)
                    {
                        addresses = selectedAddresses;
                    }
                }

                if (addresses != null && addresses.Count > 0)
                {
                    var newSelectePosition = AdressesViewModel.SelectedAddressPosition - 1;

                    if (newSelectePosition >= 0)
                    {
                        AdressesViewModel.SelectedMainAdress = addresses[newSelectePosition];
                        // The new index is stored as GridViewFirstVisiblePosition; this method
                        // does not write SelectedAddressPosition.
                        AdressesViewModel.GridViewFirstVisiblePosition = newSelectePosition;

                        // Fill runs before details mode here for the same reason as in OnResume:
                        // visibility depends on the loaded text.
                        FillComponentsWithData();

                        SetComponentsInDetailsMode();
                        View.FindViewById<ScrollView>(Resource.Id.scrollView_Main_AddrDetailsView_).ScrollTo(0, 0);
                    }
                }
            }
            catch (Exception ex)
            {
                var exception = "Error in SELDANOR.MobileApps.UI.Fragments.Address.AddressDetailsFragment.Button_Next_AddrDetailsView_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        /// <summary>
        /// Moves to the next address in the same list. For example, at position 3 in a list of 5 it
        /// shows item 4; at 4 the new position 5 exceeds Count − 1 = 4 and nothing happens. An
        /// empty list also does nothing.
        /// </summary>
        private void Button_Previous_AddrDetailsView_Click(object sender, System.EventArgs e)
        {
            try
            {
                var addresses = new List<Address>();
                var filteredAddresses = AdressesViewModel.FilteredAdresses;

                if (filteredAddresses != null && filteredAddresses.Count > 0)
                {
                    addresses = filteredAddresses;
                }
                else
                {
                    var selectedAddresses = AdressesViewModel.SelectedAdresses;

                    if (selectedAddresses != null && selectedAddresses.Count > 0)
                    {
                        addresses = selectedAddresses;
                    }
                }

                if (addresses != null && addresses.Count > 0)
                {
                    var newSelectePosition = AdressesViewModel.SelectedAddressPosition + 1;

                    if ((addresses.Count - 1) >= newSelectePosition)
                    {
                        AdressesViewModel.SelectedMainAdress = addresses[newSelectePosition];
                        AdressesViewModel.GridViewFirstVisiblePosition = newSelectePosition;

                        FillComponentsWithData();

                        SetComponentsInDetailsMode();
                        View.FindViewById<ScrollView>(Resource.Id.scrollView_Main_AddrDetailsView_).ScrollTo(0, 0);
                    }
                }
            }
            catch (Exception ex)
            {
                var exception = "Error in SELDANOR.MobileApps.UI.Fragments.Address.AddressDetailsFragment.Button_Previous_AddrDetailsView_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        private void Button_Menu_AddrDetailsView_Click(object sender, System.EventArgs e)
        {
            try
            {
                var button_Menu_AddrDetailsView = (Button)sender;
                var contextMenuEnum = typeof(ClientEnums.MainMenu_AddressDetails);
                // The popup is built from the MainMenu_AddressDetails enum each time the button is
                // tapped. Because its click handler is attached to this new popup only,
                // subscriptions never pile up.
                var detailsMenu_ = RS_PopupMenu.CreatePopupMenu(new PopupMenu(Activity, button_Menu_AddrDetailsView), contextMenuEnum, true);

                if (IsCompanyStructureMode)
                {
                    // The item at index 3 is hidden in company-structure mode and shown otherwise.
                    // Items are addressed by position here, while the click handler maps ItemId to
                    // the enum.
                    detailsMenu_.Menu.GetItem(3).SetVisible(false);
                }
                else
                {
                    detailsMenu_.Menu.GetItem(3).SetVisible(true);
                }

                detailsMenu_.MenuItemClick += ActionAddressDetailsPopupMenu_MenuItemClick;
                detailsMenu_.Show();
            }
            catch (Exception ex)
            {
                var exception = "Error in SELDANOR.MobileApps.UI.Fragments.Address.AddressDetailsFragment.Button_Menu_AddrDetailsView_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        /// <summary>
        /// Maps the clicked item's ItemId to MainMenu_AddressDetails and runs the matching case.
        /// Negative ids are ignored, and the popup then stays open. The add, edit and delete cases
        /// each check rights from SelectedAccessBook themselves; the company-structure case does
        /// not.
        /// </summary>
        private void ActionAddressDetailsPopupMenu_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs menuItemClickEventArgs)
        {
            try
            {
                var senderPopup = (PopupMenu)sender;
                ClientEnums.MainMenu_AddressDetails? addressenMenuEnum = null;
                Fragment companyStructureAddressFragment_ = null;

                int position = menuItemClickEventArgs.Item.ItemId;
                if (position >= 0)
                {
                    addressenMenuEnum = (ClientEnums.MainMenu_AddressDetails)position;
                }

                if (addressenMenuEnum != null)
                {
                    switch (addressenMenuEnum)
                    {
                        #region Add_Address

                        case ClientEnums.MainMenu_AddressDetails.Add_Address:

                            var accessBook = AdressesViewModel.SelectedAccessBook;
                            var checkAdress = AdressesViewModel.SelectedMainAdress;

                            // A sub-address needs insert rights and a parent that exists and is
                            // not a Person. The dialog always offers Person; Department and
                            // Location are offered only when the parent is neither Department nor
                            // Location.
                            if (accessBook.AllowInsert() && checkAdress != null && checkAdress.AddrType != (int)AddressTypes.Person)
                            {
                                var newAddrView_ = RS_Menu.CreateMenuView(Activity);
                                Dialog menuDialog_ = RS_Dialog.CreateMainDialog(Activity, newAddrView_);
                                menuDialog_.Show();

                                //Title
                                var componentDialogButtonView_Title_ = newAddrView_.FindViewById<TextView>(Resource.Id.textview_HeaderTitle_Menu_);
                                componentDialogButtonView_Title_.Text = "Add Address";

                                //Image
                                var componentDialogButtonView_Image_ = newAddrView_.FindViewById<ImageView>(Resource.Id.imageview_Menu_);
                                componentDialogButtonView_Image_.SetImageResource(Resource.Drawable.menu_factory_icon);

                                //Button_No
                                var menuButtonOn_ = newAddrView_.FindViewById<Button>(Resource.Id.button_Cancel_DialogMenu_);
                                // The cancel button only closes the dialog. The function buttons
                                // call AddAddress, which switches this fragment into edit mode for
                                // the new child, and then close it.
                                menuButtonOn_.Click += delegate (object buttonNoSender, EventArgs buttonNoEventArgs) { menuDialog_.Dismiss(); };

                                //Button_Yes
                                var menuButtonOff_ = newAddrView_.FindViewById<Button>(Resource.Id.button_Function1_DialogMenu_);

                                var linearLayoutButton_ = newAddrView_.FindViewById<LinearLayout>(Resource.Id.linearLayout_1Function_DialogMenu_1_);
                                menuButtonOff_.Visibility = ViewStates.Visible;
                                linearLayoutButton_.Visibility = ViewStates.Visible;
                                menuButtonOff_.Text = GlobalConstants.ButtonText_Person;
                                menuButtonOff_.Click += delegate (object buttonFunction1Sender, EventArgs buttonFunction1EventArgs)
                                {
                                    AddAddress(AddressTypes.Person);
                                    menuDialog_.Dismiss();
                                };

                                var menuButtonOff2_ = newAddrView_.FindViewById<Button>(Resource.Id.button_Function2_DialogMenu_);
                                var linearLayoutButton2_ = newAddrView_.FindViewById<LinearLayout>(Resource.Id.linearLayout_1Function_DialogMenu_2_);
                                var menuButtonOff3_ = newAddrView_.FindViewById<Button>(Resource.Id.button_Function3_DialogMenu_);
                                var linearLayoutButton3_ = newAddrView_.FindViewById<LinearLayout>(Resource.Id.linearLayout_1Function_DialogMenu_3_);

                                if (checkAdress.AddrType != (int)AddressTypes.Department && checkAdress.AddrType != (int)AddressTypes.Location)
                                {
                                    menuButtonOff2_.Text = GlobalConstants.ButtonText_Department;
                                    menuButtonOff2_.Visibility = ViewStates.Visible;
                                    linearLayoutButton2_.Visibility = ViewStates.Visible;
                                    menuButtonOff2_.Click += delegate (object buttonFunction2Sender, EventArgs buttonFunction2EventArgs)
                                    {
                                        AddAddress(AddressTypes.Department);
                                        menuDialog_.Dismiss();
                                    };

                                    menuButtonOff3_.Text = GlobalConstants.ButtonText_Location;
                                    menuButtonOff3_.Visibility = ViewStates.Visible;
                                    linearLayoutButton3_.Visibility = ViewStates.Visible;
                                    menuButtonOff3_.Click += delegate (object buttonFunction3Sender, EventArgs buttonFunction4EventArgs)
                                    {
                                        AddAddress(AddressTypes.Location);
                                        menuDialog_.Dismiss();
                                    };
                                }
                                else
                                {
                                    menuButtonOff2_.Visibility = ViewStates.Gone;
                                    menuButtonOff3_.Visibility = ViewStates.Gone;
                                }
                            }
                            else
                            {
                                string notifyContent = string.Empty;

                                // When insert rights are missing, that message takes precedence
                                // over the Person message.
                                if (!accessBook.AllowInsert())
                                {
                                    notifyContent = GlobalConstants.securityQuestion_NotPermission_Insert;
                                }
                                else
                                {
                                    if (checkAdress != null && checkAdress.AddrType == (int)AddressTypes.Person)
                                    {
                                        notifyContent = "You cannot add a sub address to a person!";
                                    }
                                }

                                RS_Notification.CreateAlertNotification(Activity, ClientEnums.Notification_State.Warning, notifyContent);
                            }

                            break;

                        #endregion Add_Address

                        #region Edit_Address

                        case ClientEnums.MainMenu_AddressDetails.Edit_Address:

                            var accessBookEdit = AdressesViewModel.SelectedAccessBook;
                            Address selectedEditAddress = null;

                            if (IsCompanyStructureMode)
                            {
                                selectedEditAddress = AdressesViewModel.SelectedCompanyStructureAddress;
                            }
                            else
                            {
                                selectedEditAddress = AdressesViewModel.SelectedMainAdress;
                            }

                            // Editing from the menu also needs CanEditOrDelete, the same check
                            // OnResume uses. When both checks fail, the permission message wins.
                            var canEditAddress = DataUtil.CanEditOrDelete(selectedEditAddress);

                            if (accessBookEdit.AllowEdit() && canEditAddress)
                            {
                                // IsEditMode is set before the fill, so the fill reuses or creates
                                // the clone that the edit form then shows.
                                IsEditMode = true;
                                FillComponentsWithData();
                                SetComponentsInEditMode();
                            }
                            else
                            {
                                string notifyContent = string.Empty;

                                if (!accessBookEdit.AllowEdit())
                                {
                                    notifyContent = GlobalConstants.securityQuestion_NotPermission_Edit;
                                }
                                else if (!canEditAddress)
                                {
                                    notifyContent = GlobalConstants.securityQuestion_WaitForConfirmWithServer_Edit;
                                }

                                RS_Notification.CreateAlertNotification(Activity, ClientEnums.Notification_State.Warning, notifyContent);
                            }

                            break;

                        #endregion Edit_Address

                        #region Delete_Address

                        case ClientEnums.MainMenu_AddressDetails.Delete_Address:

                            var yesNoLayout = RS_YesNoCancel.CreateYesNoCancelView(Activity, false, ClientEnums.Notification_State.Warning, GlobalConstants.SecurityQuestion_DeleteAddress);
                            Dialog yesNoDeleteDialog = RS_Dialog.CreateMainDialog(Activity, yesNoLayout);
                            yesNoDeleteDialog.Show();

                            //Button_MainMenu_No
                            var buttonNo = yesNoLayout.FindViewById<Button>(Resource.Id.button_No_DialogYesNoCancel_);
                            buttonNo.Click += delegate (object buttonNoSender, EventArgs buttonNoEventArgs) { yesNoDeleteDialog.Dismiss(); };

                            //Button_MainMenu_Yes
                            var buttonYes = yesNoLayout.FindViewById<Button>(Resource.Id.button_Yes_DialogYesNoCancel_);
                            // The delete itself runs only when Yes is tapped. At that moment it
                            // reads the selection and the access book again, so it uses their
                            // values at confirmation time.
                            buttonYes.Click += delegate (object buttonYesSender, EventArgs buttonYesEventArgs)
                            {
                                var accessBookDelete = AdressesViewModel.SelectedAccessBook;
                                Address selectedDeleteAddress = null;

                                if (IsCompanyStructureMode)
                                {
                                    selectedDeleteAddress = AdressesViewModel.SelectedCompanyStructureAddress;
                                }
                                else
                                {
                                    selectedDeleteAddress = AdressesViewModel.SelectedMainAdress;
                                }

                                // canDeleteAddress is fixed to true, so only AllowDelete decides
                                // here, and the second message below is not reached.
                                var canDeleteAddress = true;

                                if (accessBookDelete.AllowDelete() && canDeleteAddress)
                                {
                                    // The delete is first queued for transfer, and it is removed
                                    // locally only when queueing succeeds. When the local delete
                                    // fails, the warning text says "Address is not saved!".
                                    if (AdressesViewModel.SetModifiedAddressToTransferQueue(selectedDeleteAddress, SELDANOR.MobileData.Enums.Action.Delete))
                                    {
                                        if (AdressesViewModel.DeleteAddress(selectedDeleteAddress))
                                        {
                                            //Clear
                                            AdressesViewModel.ClonedMainAdress = null;
                                            // Both the clone and the main selection are cleared,
                                            // so nothing on screen still refers to the deleted
                                            // address before NavigateToNextFragment runs.
                                            AdressesViewModel.SelectedMainAdress = null;

                                            RS_Notification.CreateAlertNotification(Activity, ClientEnums.Notification_State.Information, "Address is deleted!");

                                            //Navigate
                                            AdressesViewModel.NavigateToNextFragment();
                                        }
                                        else
                                        {
                                            RS_Notification.CreateAlertNotification(Activity, ClientEnums.Notification_State.Warning, "Address is not saved!");
                                        }
                                    }

                                    // These steps run whenever delete rights exist, whether or not
                                    // the delete succeeded. They leave company-structure mode and
                                    // redraw with the edit layout. After a successful delete
                                    // SelectedMainAdress is null, so the fill finds nothing and
                                    // keeps the old texts.
                                    AfterSaveCancelDeleteAddressMode();
                                    IsCompanyStructureMode = false;
                                    FillComponentsWithData();
                                    SetComponentsInEditMode();
                                }
                                else
                                {
                                    string notifyContent = string.Empty;

                                    if (!accessBookDelete.AllowDelete())
                                    {
                                        notifyContent = GlobalConstants.securityQuestion_NotPermission_Delete;
                                    }
                                    else if (!canDeleteAddress)
                                    {
                                        notifyContent = GlobalConstants.securityQuestion_WaitForConfirmWithServer_Edit;
                                    }

                                    RS_Notification.CreateAlertNotification(Activity, ClientEnums.Notification_State.Warning, notifyContent);
                                }

                                yesNoDeleteDialog.Dismiss();
                            };

                            break;

                        #endregion Delete_Address

                        #region Company_Structure_Address

                        case ClientEnums.MainMenu_AddressDetails.Company_Structure_Address:

                            // A tree fragment already registered under this tag is reused; only
                            // otherwise is a new one built before navigating.
                            companyStructureAddressFragment_ = FragmentManager.FindFragmentByTag<Fragment>("AddressTreeViewFragment");

                            if (companyStructureAddressFragment_ == null)
                            {
                                companyStructureAddressFragment_ = new AddressTreeViewFragment();
                            }

                            NavFragment.NavigateToFragment(Activity, this, companyStructureAddressFragment_, "defaultFragment_");

                            break;

                            #endregion Company_Structure_Address
                    }

                    // The popup is closed for every recognised item, even when the item opened a
                    // dialog of its own.
                    senderPopup.Dismiss();
                }
            }
            catch (Exception ex)
            {
                var exception = "Error in SELDANOR.MobileApps.UI.Fragments.Address.AddressDetailsFragment.ActionAddressDetailsPopupMenu_MenuItemClick: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        /// <summary>
        /// Asks for confirmation and does all the work in the Yes handler. It validates key and
        /// company for new or added addresses and the last name for persons, copies the screen into
        /// the clone, queues an Insert or Update, stores it and returns to details mode. A failed
        /// check shows a notice, flashes the field and closes the dialog, staying in edit mode.
        /// </summary>
        private void Button_Save_AddrDetailsView_Click(object sender, System.EventArgs e)
        {
            try
            {
                var yesNoLayout = RS_YesNoCancel.CreateYesNoCancelView(Activity, false, ClientEnums.Notification_State.Warning, GlobalConstants.SecurityQuestion_SaveAddress);
                Dialog yesNoDialog = RS_Dialog.CreateMainDialog(Activity, yesNoLayout);
                yesNoDialog.Show();

                //Button_MainMenu_No
                var buttonNo = yesNoLayout.FindViewById<Button>(Resource.Id.button_No_DialogYesNoCancel_);
                buttonNo.Click += delegate (object buttonNoSender, EventArgs buttonNoEventArgs) { yesNoDialog.Dismiss(); };

                //Button_MainMenu_Yes
                var buttonYes = yesNoLayout.FindViewById<Button>(Resource.Id.button_Yes_DialogYesNoCancel_);
                // This handler runs after the method has returned, outside its try block, so
                // exceptions thrown inside it are not caught by the catch below.
                buttonYes.Click += delegate (object buttonYesSender, EventArgs buttonYesEventArgs)
                {
                    // newAddress is the clone filled while editing. A null clone throws on its
                    // first use in the copy below.
                    var newAddress = AdressesViewModel.ClonedMainAdress;

                    if (IsNewAddress || IsAddedAddress)
                    {
                        var textview_Key_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_Key_AddrDetailsView_);
                        var edittext_Company_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_Company_AddrDetailsView_);

                        // The key is checked before the company, so when both are empty only the
                        // key is reported and flashed.
                        if (string.IsNullOrEmpty(textview_Key_AddrDetailsView_.Text))
                        {
                            RS_Notification.CreateAlertNotification(Activity, ClientEnums.Notification_State.Information, "Please set the key!");
                            VisualUtil.SetEditViewBackroundFlashAnimation(Activity, textview_Key_AddrDetailsView_, Android.Graphics.Color.Red, Android.Graphics.Color.White);
                            yesNoDialog.Dismiss();
                            return;
                        }

                        if (string.IsNullOrEmpty(edittext_Company_AddrDetailsView_.Text))
                        {
                            RS_Notification.CreateAlertNotification(Activity, ClientEnums.Notification_State.Information, "Please set the company!");
                            //Flash edit-field red!
                            VisualUtil.SetEditViewBackroundFlashAnimation(Activity, edittext_Company_AddrDetailsView_, Android.Graphics.Color.Red, Android.Graphics.Color.White);
                            yesNoDialog.Dismiss();
                            return;
                        }

                        //Key
                        var textview_Key_AddrDetailsView_1 = View.FindViewById<EditText>(Resource.Id.edittext_Key_AddrDetailsView_);
                        newAddress.Key = textview_Key_AddrDetailsView_1.Text;

                        //Address Type
                        var textview_Type_AddrDetailsView_ = View.FindViewById<TextView>(Resource.Id.textview_Type_AddrDetailsView_);
                        var selectedTypeName_ = textview_Type_AddrDetailsView_.Text;

                        if (!string.IsNullOrEmpty(selectedTypeName_))
                        {
                            var addrTypeEnum = (AddressTypes)Enum.Parse(typeof(AddressTypes), selectedTypeName_);
                            newAddress.AddrType = (int)addrTypeEnum;
                        }
                    }

                    //Spinner_Country_AddrDetailsView_
                    var spinner_Country_AddrDetailsView_ = View.FindViewById<Spinner>(Resource.Id.spinner_Country_AddrDetailsView_);
                    var country_ = spinner_Country_AddrDetailsView_.SelectedItem;
                    var selectedCountry_ = country_.GetType().GetProperty("Instance").GetValue(country_, null) as Country;

                    if (selectedCountry_ != null)
                    {
                        newAddress.CountryID = selectedCountry_.CountryCode;
                    }

                    //Company
                    var edittext_Company_AddrDetailsView_2 = View.FindViewById<EditText>(Resource.Id.edittext_Company_AddrDetailsView_);
                    newAddress.Name = edittext_Company_AddrDetailsView_2.Text;

                    // The copy matches FillDatafromComponents, with one extra rule: a Person must
                    // have a last name. That check runs before any person field is copied, but
                    // key, type, country and name are already written to the clone by then.
                    if (newAddress.AddrType == (int)AddressTypes.Department || newAddress.AddrType == (int)AddressTypes.Location)
                    {
                        //Title
                        var edittext_Title_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_Title_AddrDetailsView_);
                        newAddress.LastName = edittext_Title_AddrDetailsView_.Text;
                    }
                    //Person
                    else if (newAddress.AddrType == (int)AddressTypes.Person)
                    {
                        //LastName
                        var edittext_LastName_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_LastName_AddrDetailsView_);

                        // When the last name is missing, the handler returns early; the clone
                        // keeps the fields already copied, and edit mode continues.
                        if (string.IsNullOrEmpty(edittext_LastName_AddrDetailsView_.Text))
                        {
                            RS_Notification.CreateAlertNotification(Activity, ClientEnums.Notification_State.Information, "Please set the last name of Person!");
                            //Flash edit-field red!
                            VisualUtil.SetEditViewBackroundFlashAnimation(Activity, edittext_LastName_AddrDetailsView_, Android.Graphics.Color.Red, Android.Graphics.Color.White);
                            yesNoDialog.Dismiss();
                            return;
                        }

                        //FirstName
                        var edittext_FirstName_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_FirstName_AddrDetailsView_);
                        newAddress.FirstName = edittext_FirstName_AddrDetailsView_.Text;

                        //MiddleName
                        var edittext_MiddleName_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_MiddleName_AddrDetailsView_);
                        newAddress.MiddleName = edittext_MiddleName_AddrDetailsView_.Text;

                        //LastName
                        var edittext_LastName_AddrDetailsView2_ = View.FindViewById<EditText>(Resource.Id.edittext_LastName_AddrDetailsView_);
                        newAddress.LastName = edittext_LastName_AddrDetailsView2_.Text;

                        //Initials
                        var edittext_Initials_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_Initials_AddrDetailsView_);
                        newAddress.Initials = edittext_Initials_AddrDetailsView_.Text;

                        //Spinner_Title_AddrDetailsView_
                        var spinner_Title_AddrDetailsView_ = View.FindViewById<Spinner>(Resource.Id.spinner_Title_AddrDetailsView_);
                        var configTitle_ = spinner_Title_AddrDetailsView_.SelectedItem;
                        var selectedConfigTitle_ = configTitle_.GetType().GetProperty("Instance").GetValue(configTitle_, null) as SystemConfig;

                        if (selectedConfigTitle_ != null)
                        {
                            newAddress.Title = selectedConfigTitle_.ID;
                        }

                        //spinner_Gender_AddrDetailsView_
                        var spinner_Gender_AddrDetailsView_ = View.FindViewById<Spinner>(Resource.Id.spinner_Gender_AddrDetailsView_);
                        var selectedGender_ = spinner_Gender_AddrDetailsView_.SelectedItem.ToString();

                        if (!string.IsNullOrEmpty(selectedGender_))
                        {
                            var gender_ = (Gender?)Enum.Parse(typeof(Gender), selectedGender_);

                            if (gender_.HasValue)
                            {
                                newAddress.Gender = (int)gender_.Value;
                            }
                        }

                        //Spinner_Position_AddrDetailsView_
                        var spinner_Position_AddrDetailsView_ = View.FindViewById<Spinner>(Resource.Id.spinner_Position_AddrDetailsView_);
                        var positionConfig_ = spinner_Position_AddrDetailsView_.SelectedItem;
                        var selectedPositionConfig_ = positionConfig_.GetType().GetProperty("Instance").GetValue(positionConfig_, null) as SystemConfig;

                        if (selectedPositionConfig_ != null)
                        {
                            newAddress.Position = selectedPositionConfig_.ID;
                        }

                        //TextView_DateOfBirth_AddrDetailsView_
                        var textview_DateOfBirth_AddrDetailsView_ = View.FindViewById<TextView>(Resource.Id.textview_DateOfBirth_AddrDetailsView_);
                        var birthdateString = textview_DateOfBirth_AddrDetailsView_.Text;

                        if (!string.IsNullOrEmpty(birthdateString))
                        {
                            var birthday = DataUtil.ConvertStringToDateTime(birthdateString);

                            if (birthday.HasValue)
                            {
                                var birthdayLong = DataUtil.ConvertDateToLong(birthday.Value);

                                if (birthdayLong.HasValue)
                                {
                                    //Birthday
                                    newAddress.Birthday = birthdayLong.Value;
                                }
                            }
                        }

                        //spinner_Nationality_AddrDetailsView_
                        var spinner_Nationality_AddrDetailsView_ = View.FindViewById<Spinner>(Resource.Id.spinner_Nationality_AddrDetailsView_);
                        var countryNat_ = spinner_Nationality_AddrDetailsView_.SelectedItem;
                        var selectedCountryNat_ = countryNat_.GetType().GetProperty("Instance").GetValue(countryNat_, null) as Country;

                        if (selectedCountryNat_ != null)
                        {
                            newAddress.NatID = selectedCountryNat_.CountryCode;
                        }
                    }

                    //VisAddress
                    var edittext_AddrVisitAddress_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_AddrVisitAddress_AddrDetailsView_);
                    newAddress.VisAddress = edittext_AddrVisitAddress_AddrDetailsView_.Text;

                    //VisZipCode
                    var edittext_AddrVisitZipCode_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_AddrVisitZipCode_AddrDetailsView_);
                    newAddress.VisZip = edittext_AddrVisitZipCode_AddrDetailsView_.Text;

                    //VisTown
                    var edittext_AddrVisitTown_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_AddrVisitTown_AddrDetailsView_);
                    newAddress.VisTown = edittext_AddrVisitTown_AddrDetailsView_.Text;

                    // Post fields are written only for Company and Department, so for other types
                    // the clone keeps whatever post values it already had.
                    if (newAddress.AddrType == (int)AddressTypes.Company || newAddress.AddrType == (int)AddressTypes.Department)
                    {
                        //PoAddress
                        var edittext_AddrPostAddress_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_AddrPostAddress_AddrDetailsView_);
                        newAddress.PoAddress = edittext_AddrPostAddress_AddrDetailsView_.Text;

                        //PoZipCode
                        var edittext_AddrPostZipCode_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_AddrPostZipCode_AddrDetailsView_);
                        newAddress.PoZip = edittext_AddrPostZipCode_AddrDetailsView_.Text;

                        //PoPostTown
                        var edittext_AddrPostTown_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_AddrPostTown_AddrDetailsView_);
                        newAddress.PoTown = edittext_AddrPostTown_AddrDetailsView_.Text;
                    }

                    //Comment
                    var edittext_AddrComment_AddrDetailsView_ = View.FindViewById<EditText>(Resource.Id.edittext_AddrComment_AddrDetailsView_);
                    newAddress.Comment = edittext_AddrComment_AddrDetailsView_.Text;

                    if (newAddress != null)
                    {
                        // None is only a starting value: the branch below always picks Insert for
                        // new or added addresses and Update for all others.
                        var action = SELDANOR.MobileData.Enums.Action.None;

                        if (IsNewAddress || IsAddedAddress)
                        {
                            action = SELDANOR.MobileData.Enums.Action.Insert;
                        }
                        else
                        {
                            action = SELDANOR.MobileData.Enums.Action.Update;
                        }

                        // The change is queued for transfer before the local write. Only when
                        // queueing succeeds is SYS_SYNC reset to Guid.Empty and the address
                        // stored. If either step fails, the clone and edit mode stay, so the user
                        // can try again.
                        if (AdressesViewModel.SetModifiedAddressToTransferQueue(newAddress, action))
                        {
                            newAddress.SYS_SYNC = Guid.Empty;

                            if (AdressesViewModel.InsertOrReplaceAddress(newAddress, true))
                            {
                                //if the address is in company structure, selected address is different than from the normal address
                                if (IsCompanyStructureMode)
                                {
                                    AdressesViewModel.SelectedCompanyStructureAddress = newAddress;
                                }
                                else
                                {
                                    AdressesViewModel.SelectedMainAdress = newAddress;
                                }

                                // The clone is dropped and the flags are reset before the refill,
                                // so the fill reads the saved selection and details mode is
                                // applied.
                                AdressesViewModel.ClonedMainAdress = null;
                                InterfaceService.ShowNotificationOnUI("Address is saved!");
                                AfterSaveCancelDeleteAddressMode();
                                FillComponentsWithData();
                                SetComponentsInDetailsMode();
                            }
                            else
                            {
                                RS_Notification.CreateAlertNotification(Activity, ClientEnums.Notification_State.Warning, "Address is not saved!");
                            }
                        }
                    }

                    yesNoDialog.Dismiss();
                };
            }
            catch (Exception ex)
            {
                var exception = "Error in SELDANOR.MobileApps.UI.Fragments.Address.AddressDetailsFragment.Button_Save_AddrDetailsView_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        /// <summary>
        /// For a new root address, cancel leaves for the address main view and the clone is not
        /// cleared on that path. For any other address, the clone is dropped, the flags are reset
        /// and the stored selection is shown again in details mode.
        /// </summary>
        private void Button_Cancel_AddrDetailsView_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (IsNewAddress)
                {
                    AdressesViewModel.GoToAddressMainView();
                }
                else
                {
                    AdressesViewModel.ClonedMainAdress = null;
                    AfterSaveCancelDeleteAddressMode();
                    FillComponentsWithData();
                    SetComponentsInDetailsMode();
                }
            }
            catch (Exception ex)
            {
                var exception = "Error in SELDANOR.MobileApps.UI.Fragments.Address.AddressDetailsFragment.Button_Cancel_AddrDetailsView_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        /// <summary>
        /// Enters edit mode when the access book allows editing. Unlike the menu's edit item it
        /// does not check CanEditOrDelete, although OnResume does on the next resume. A null access
        /// book does nothing and shows no message.
        /// </summary>
        private void Button_Edit_AddrDetailsView_Click(object sender, System.EventArgs e)
        {
            try
            {
                var accessBook = AdressesViewModel.SelectedAccessBook;

                if (accessBook != null)
                {
                    if (accessBook.AllowEdit())
                    {
                        IsEditMode = true;
                        FillComponentsWithData();
                        SetComponentsInEditMode();
                    }
                    else
                    {
                        RS_Notification.CreateAlertNotification(Activity, ClientEnums.Notification_State.Warning, GlobalConstants.securityQuestion_NotPermission_Edit);
                    }
                }
            }
            catch (Exception ex)
            {
                var exception = "Error in SELDANOR.MobileApps.UI.Fragments.Address.Button_Edit_AddrDetailsView_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        /// <summary>
        /// Opens RS_CommNumber on a clone of the tapped number, so the dialog works on a copy
        /// instead of the entry shown in the list. A null number or a failed clone opens nothing.
        /// </summary>
        private void TextView_CommNumberEdit_ComponentDialogDescriptionTextClear_Click(object sender, System.EventArgs e, AddressComm commNumber)
        {
            try
            {
                if (commNumber != null)
                {
                    var newCommNumber = AdressesViewModel.CloneCommunicationNumber(commNumber);

                    if (newCommNumber != null)
                    {
                        new RS_CommNumber(this, newCommNumber, IsEditMode);
                    }
                }
            }
            catch (Exception ex)
            {
                var exception = "Error in SELDANOR.MobileApps.UI.Fragments.Address.ImageView_CommNumberEdit_ComponentDialogDescriptionTextClear_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        /// <summary>
        /// When PreventOverrideMessage is set, the user must confirm before SendMail replaces the
        /// prepared message; cancelling keeps it. Otherwise the message is prepared right away.
        /// </summary>
        private void SendMail_Click(object sender, System.EventArgs e, AddressComm commNumber)
        {
            try
            {
                //Check if the message is already exists in the editor!
                if (EditorViewModel.PreventOverrideMessage)
                {
                    RS_YesNoCancel.CreateOKCancelDialogAndDoAction(Activity, ClientEnums.Notification_State.Warning, GlobalConstants.SecurityQuestion_EditMessageAlreadyExists, delegate
                    {
                        SendMail(commNumber);
                    }, null);
                }
                else
                {
                    SendMail(commNumber);
                }
            }
            catch (Exception ex)
            {
                var exception = "Error in SELDANOR.MobileApps.UI.Fragments.Address.SendMail_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        /// <summary>
        /// DataUtil.GetServiceForCall turns the entry into a number to dial; an empty result does
        /// nothing. The call starts only after the user confirms in the dialog, which shows the
        /// number.
        /// </summary>
        private void CallNumber_Click(object sender, System.EventArgs e, AddressComm commNumber)
        {
            try
            {
                var number_ = DataUtil.GetServiceForCall(Activity, commNumber);

                if (!string.IsNullOrEmpty(number_))
                {
                    RS_YesNoCancel.CreateOKCancelDialogAndDoAction(Activity, GlobalConstants.ButtonText_OK, GlobalConstants.ButtonText_Cancel, ClientEnums.Notification_State.Information, GlobalConstants.Info_Call, number_, delegate
                    {
                        Activity.CallNumber(number_);
                    }, null);
                }
            }
            catch (Exception ex)
            {
                var exception = "Error in SELDANOR.MobileApps.UI.Fragments.Address.CallNumber_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        /// <summary>
        /// Works like CallNumber_Click, but the confirmed action sends a text message to the
        /// resolved number instead of calling it.
        /// </summary>
        private void SendMessage_Click(object sender, System.EventArgs e, AddressComm commNumber)
        {
            try
            {
                var number_ = DataUtil.GetServiceForCall(Activity, commNumber);

                if (!string.IsNullOrEmpty(number_))
                {
                    RS_YesNoCancel.CreateOKCancelDialogAndDoAction(Activity, GlobalConstants.ButtonText_OK, GlobalConstants.ButtonText_Cancel, ClientEnums.Notification_State.Information, GlobalConstants.Info_SendSMS, number_, delegate
                    {
                        Activity.SendMessage(number_);
                    }, null);
                }
            }
            catch (Exception ex)
            {
                var exception = "Error in SELDANOR.MobileApps.UI.Fragments.Address.SendMessage_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        /// <summary>
        /// Deletes the number from the clone and removes its row, which is found by the generated
        /// id passed when the row was built. When the clone has no numbers left, the whole
        /// container is cleared, which also removes the "delete all" button. If the row is not
        /// found, nothing is deleted.
        /// </summary>
        private void ImageView_CommNumberDelete_ComponentDialogDescriptionTextClear_Click(object sender, System.EventArgs e, AddressComm commNumber, int rootViewId)
        {
            try
            {
                var componentDialogButtonView = View.FindViewById<LinearLayout>(rootViewId);

                if (componentDialogButtonView != null)
                {
                    // Deletion only touches ClonedMainAdress; the stored address is unchanged
                    // until save queues the clone.
                    if (AdressesViewModel.DeleteCommNumberFromAddress(AdressesViewModel.ClonedMainAdress, commNumber))
                    {
                        var linearLayout_Main_Component = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Main_Component);
                        linearLayout_Main_Component.RemoveView(componentDialogButtonView);

                        if (AdressesViewModel.GetCommNumberCountInAddress(AdressesViewModel.ClonedMainAdress) == 0)
                        {
                            linearLayout_Main_Component.RemoveAllViews();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var exception = "Error in SELDANOR.MobileApps.UI.Fragments.Address.ImageView_CommNumberDelete_ComponentDialogDescriptionTextClear_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        /// <summary>
        /// After confirmation, deletes every number from the clone and clears the container, button
        /// included. If the delete fails, the rows stay; either way the dialog closes.
        /// </summary>
        private void Button_Action_ComponentDialogButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                var yesNoLayout = RS_YesNoCancel.CreateYesNoCancelView(Activity, false, ClientEnums.Notification_State.Warning, GlobalConstants.SecurityQuestion_DeleteAllCommNumbers);
                var yesNoDialog_ = RS_Dialog.CreateMainDialog(Activity, yesNoLayout);
                yesNoDialog_.Show();

                //Button_MainMenu_No
                var buttonNo = yesNoLayout.FindViewById<Button>(Resource.Id.button_No_DialogYesNoCancel_);
                buttonNo.Click += delegate (object buttonNoSender, EventArgs buttonNoEventArgs) { yesNoDialog_.Dismiss(); };

                //Button_MainMenu_Yes
                var buttonYes = yesNoLayout.FindViewById<Button>(Resource.Id.button_Yes_DialogYesNoCancel_);
                buttonYes.Click += delegate (object buttonYesSender, EventArgs buttonYesEventArgs)
                {
                    if (AdressesViewModel.DeleteAllCommNumbersFromAddress(AdressesViewModel.ClonedMainAdress))
                    {
                        var linearLayout_Main_Component = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Main_Component);
                        linearLayout_Main_Component.RemoveAllViews();
                    }

                    yesNoDialog_.Dismiss();
                };
            }
            catch (Exception ex)
            {
                var exception = "Error in SELDANOR.MobileApps.UI.Fragments.Address.Button_Action_ComponentDialogButton_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        /// <summary>
        /// Opening the number dialog needs a clone: either an existing clone plus insert rights, or
        /// an edit-allowed, confirmed selection, which is cloned now. FillDatafromComponents then
        /// stores the typed fields in the clone before the dialog opens, so they are not lost when
        /// the screen is refilled.
        /// </summary>
        private void Button_AddCommNumber_Click(object sender, System.EventArgs e)
        {
            try
            {
                var isAllowed = false;
                var isConfirmed = DataUtil.CanEditOrDelete(AdressesViewModel.SelectedMainAdress);
                var accessBook = AdressesViewModel.SelectedAccessBook;

                if (AdressesViewModel.ClonedMainAdress != null && accessBook.AllowInsert())
                {
                    isAllowed = true;
                }
                else if (AdressesViewModel.SelectedMainAdress != null && accessBook.AllowEdit() && isConfirmed)
                {
                    AdressesViewModel.ClonedMainAdress = AdressesViewModel.CloneAddress(AdressesViewModel.SelectedMainAdress);
                    isAllowed = true;
                }

                if (isAllowed)
                {
                    // If the view model returns no new number, nothing opens and no message is
                    // shown.
                    var newCommNumber = AdressesViewModel.CreateCommunicationNumber();

                    if (newCommNumber != null)
                    {
                        FillDatafromComponents();
                        new RS_CommNumber(this, newCommNumber, IsEditMode);
                    }
                }
                else
                {
                    string notifyContent = string.Empty;

                    // The edit check is a separate if, not an else-if, so when both rights are
                    // missing the edit message is shown. For example, insert allowed but edit
                    // denied gives the edit message; both allowed with an unconfirmed selection
                    // gives the waiting-for-confirmation message.
                    if (!accessBook.AllowInsert())
                    {
                        notifyContent = GlobalConstants.securityQuestion_NotPermission_Insert;
                    }
                    if (!accessBook.AllowEdit())
                    {
                        notifyContent = GlobalConstants.securityQuestion_NotPermission_Edit;
                    }
                    else if (!isConfirmed)
                    {
                        notifyContent = GlobalConstants.securityQuestion_WaitForConfirmWithServer_Edit;
                    }

                    RS_Notification.CreateAlertNotification(Activity, ClientEnums.Notification_State.Warning, notifyContent);
                }
            }
            catch (Exception ex)
            {
                var exception = "Error in SELDANOR.MobileApps.UI.Fragments.Address.Button_AddCommNumber_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        /// <summary>
        /// Opens the date picker, preset from the current text when that text parses, and writes
        /// the chosen date back as a local short date. The value reaches the address only when the
        /// screen is copied or saved. PresetDateTime keeps its previous value when the text is
        /// empty or cannot be parsed.
        /// </summary>
        private void TextView_Birtday_AddrDetailsView_Click(object sender, System.EventArgs e)
        {
            try
            {
                var birthdayTextView_ = (TextView)sender;

                if (birthdayTextView_ != null)
                {
                    var dateTimeString = birthdayTextView_.Text;

                    if (!string.IsNullOrEmpty(dateTimeString))
                    {
                        DateTime? dateTime = DataUtil.ConvertStringToDateTime(dateTimeString);

                        if (dateTime.HasValue)
                        {
                            RS_DatePickerFragment.PresetDateTime = dateTime;
                        }
                    }

                    // The callback writes into the TextView captured here, so the chosen date goes
                    // to the field that was tapped.
                    var datePickerFragment = RS_DatePickerFragment.NewInstance(delegate (DateTime dateFromDatePicker)
                    {
                        birthdayTextView_.Text = dateFromDatePicker.ToLocalTime().ToShortDateString();
                    });

                    datePickerFragment.Show(FragmentManager, RS_DatePickerFragment.FragmentTAG);
                }
            }
            catch (Exception ex)
            {
                var exception = "Error in SELDANOR.MobileApps.UI.Fragments.Address.TextView_Birtday_AddrDetailsView_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }
    }
}
