using System;
using Environment = System.Environment;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using SELDANOR.MobileApps.Data.ViewModel.Client;
using SELDANOR.MobileData.DataObjects.Client;
using SELDANOR.MobileApps.UI.Adapter;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Utils;
using SELDANOR.MobileData.DataObjects.Config;
using SELDANOR.MobileData.Enums;

namespace SELDANOR.MobileApps.UI.Controls
{
    /// <summary>
    /// SELDANOR component CommNumber (Communication Number): create/edit Address information component
    /// </summary>
    public class RS_CommNumber
    {
        #region --- Members and Properties ---
        private Android.App.Fragment callerFragment;
        private AddressComm selectedCommNumber;
        private Guid selectedAddressId = Guid.Empty;
        private Guid selectedCommNumberId = Guid.Empty;
        private List<AddressComm> newCommNumbers = new List<AddressComm>();
        private List<string> listOfAreaCodes = new List<string>();

        private Android.App.Dialog commNumberDialog;
        private Android.Views.View commNumberView;
        private bool isEditMode = false;

        /// <summary>
        /// property callerFragment
        /// </summary>
        public Android.App.Fragment CallerFragment
        {
            get { return callerFragment; }
            set { callerFragment = value; }
        }

        /// <summary>
        /// property selectedAddressId
        /// </summary>
        public Guid SelectedAddressId
        {
            get { return selectedAddressId; }
            set { selectedAddressId = value; }
        }

        /// <summary>
        /// property selectedCommNumberId
        /// </summary>
        public Guid SelectedCommNumberId
        {
            get { return selectedCommNumberId; }
            set { selectedCommNumberId = value; }
        }

        /// <summary>
        /// property selectedCommNumber
        /// </summary>
        public AddressComm SelectedCommNumber
        {
            get { return selectedCommNumber; }
            set { selectedCommNumber = value; }
        }

        /// <summary>
        /// property newCommNumbers
        /// </summary>
        public List<AddressComm> NewCommNumbers
        {
            get { return newCommNumbers; }
            set { newCommNumbers = value; }
        }

        /// <summary>
        /// property ListOfAreaCodes
        /// </summary>
        public List<string> ListOfAreaCodes
        {
            get { return listOfAreaCodes; }
            set { listOfAreaCodes = value; }
        }
        /// <summary>
        /// Property CommNumberDialog
        /// </summary>
        public Dialog CommNumberDialog
        {
            get { return commNumberDialog; }
            set { commNumberDialog = value; }
        }
        /// <summary>
        /// Property commNumberView
        /// </summary>
        public View CommNumberView
        {
            get { return commNumberView; }
            set { commNumberView = value; }
        }

        /// <summary>
        /// property IsEditMode contain the  state of components: false - read, true - edit.
        /// </summary>
        public bool IsEditMode
        {
            get { return isEditMode; }
            set { isEditMode = value; }
        }
        #endregion

        #region -- Constructors --
        /// <summary>
        /// Constructor.<br />
        /// @param	fragment - caller SELDANOR fragment <br />
        /// @param	cloneOfCommNumber - clone of AddressList.ListProperty property <br /> 
        /// @param	isEditMode - contain the state of Address components: false - read, true - edit.
        /// </summary>
        public RS_CommNumber(Android.App.Fragment fragment, AddressComm cloneOfCommNumber, bool isEditMode)
        {
            // Any exception here, including a null fragment or a missing view, is reported through
            // the exception layer and the constructor returns normally, leaving a partly built
            // object whose dialog may never have been shown.
            try
            {
                // Sets properties.
                CallerFragment = fragment;
                SelectedCommNumber = cloneOfCommNumber;
                // The clone is the first entry of NewCommNumbers, so the list keeps one entry per
                // service the user visits and ValidateOldCommNumber always finds the starting
                // service in it.
                NewCommNumbers.Add(cloneOfCommNumber);
                IsEditMode = isEditMode;
                // Initializes components.
                CommNumberView = fragment.Activity.LayoutInflater.Inflate(Resource.Layout.RS_ComponentDialogCommNumber, null);
                // The dialog is created here but shown only after the spinner handlers are
                // attached, and the components are filled only after it is shown.
                CommNumberDialog = RS_Dialog.CreateMainDialog(fragment.Activity, CommNumberView);
                // An empty AddressId on the clone leaves SelectedAddressId at Guid.Empty, which
                // ValidateNewCommNumber then copies into every comm entry it creates.
                if (cloneOfCommNumber != null && cloneOfCommNumber.AddressId != Guid.Empty)
                    SelectedAddressId = cloneOfCommNumber.AddressId;
                if (cloneOfCommNumber != null)
                    SelectedCommNumberId = cloneOfCommNumber.ID;

                Spinner selectServiceSpinner = CommNumberView.FindViewById<Spinner>(Resource.Id.selectServiceSpinner_ComponentDialogCommNumber);
                // Removing the handler before adding it keeps one subscription if this code runs
                // again on the same spinner view.
                selectServiceSpinner.ItemSelected -= new EventHandler<AdapterView.ItemSelectedEventArgs>(ActionSelectServicePopupMenu_MenuItemClick);
                selectServiceSpinner.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(ActionSelectServicePopupMenu_MenuItemClick);

                List<Country> countries_ = new List<Country>();

                if (BaseSystemData.System5MobileBackroundServices != null)
                    countries_ = BaseSystemData.System5MobileBackroundServices.CountrDataLayer.AllCountries;

                // With no countries loaded, ListOfAreaCodes stays empty, the country spinner gets
                // no handler, and SetCountryCode leaves the spinner without an adapter.
                if (countries_ != null && countries_.Count > 0)
                {
                    List<string> areaCodes_ = new List<string>();
                    foreach (Country subCountry in countries_)
                    {
                        if (!string.IsNullOrEmpty(subCountry.PhonePrefix))
                            areaCodes_.Add(subCountry.PhonePrefix);
                    }
                    // The empty entry sorts to the front, so position 0 of the country spinner
                    // means no prefix; the country handler ignores it because of the empty-string
                    // check.
                    areaCodes_.Add(string.Empty);
                    // Sort is ordinal on the prefix text, so a list such as "+49", "+1", ""
                    // becomes "", "+1", "+49", and spinner positions follow this sorted order
                    // rather than the country list.
                    areaCodes_.Sort();

                    ListOfAreaCodes = areaCodes_;

                    Spinner countryCodeSpinner = CommNumberView.FindViewById<Spinner>(Resource.Id.countryCodeSpinner_ComponentDialogCommNumber);
                    // The local isEditMode parameter is used here, which matches the property only
                    // because it was assigned above.
                    countryCodeSpinner.Enabled = isEditMode;
                    countryCodeSpinner.ItemSelected -= new EventHandler<AdapterView.ItemSelectedEventArgs>(ActionSelectCountryCodePopupMenu_MenuItemClick);
                    countryCodeSpinner.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(ActionSelectCountryCodePopupMenu_MenuItemClick);
                }

                // Shows communication number dialog.
                CommNumberDialog.Show();
                // Creates communication number dialog and sets components.
                CreateCommNumberDialogAndSetComponents();
            }
            catch (Exception exception_)
            {
                string message_ = "Error in SELDANOR.MobileApps.UI.Controls.RS_CommNumber.RS_CommNumber: " + exception_.Message + Environment.NewLine + exception_.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message_, true);
            }
        }
        #endregion

        #region -- Methods --
        /// <summary>
        /// Creates communication number dialog view and sets clone of clientCommNumber for edit.<br />
        /// For updating data : sets current clone of cloneOfCommNumber to selectedCommNumber and fill it with entry data.
        /// </summary>
        private void CreateCommNumberDialogAndSetComponents()
        {
            try
            {
                // This method runs again after each service change, so the Cancel and OK click
                // handlers below are added once more on every call.
                if (CallerFragment != null && NewCommNumbers != null && NewCommNumbers.Count > 0 && CommNumberDialog != null && CommNumberView != null)
                {
                    // Gets a reference to the Button
                    Android.Widget.Button buttonCancel = CommNumberView.FindViewById<Android.Widget.Button>(Resource.Id.cancelButton_ComponentDialogCommNumber);
                    // Sets click event handler for button.  
                    buttonCancel.Click += delegate (object buttonCancelSender, EventArgs buttonCancelEventArgs)
                    {
                        CommNumberDialog.Dismiss();
                    };
                    Android.Widget.Button buttonOK = CommNumberView.FindViewById<Android.Widget.Button>(Resource.Id.OKButton_ComponentDialogCommNumber);
                    buttonOK.Click += Button_OK_ComponentDialogCommNumber;

                    #region --- Sets data properties to components ---
                    // Sets Spinner service visibility field component for edit.
                    Spinner selectServiceSpinner = CommNumberView.FindViewById<Spinner>(Resource.Id.selectServiceSpinner_ComponentDialogCommNumber);
                    selectServiceSpinner.Enabled = isEditMode;
                    // Sets EditText areaCode visibility field component for edit.
                    Android.Widget.EditText areaCodeEditText = CommNumberView.FindViewById<Android.Widget.EditText>(Resource.Id.areaCodeEditText_ComponentDialogCommNumber);
                    areaCodeEditText.Enabled = isEditMode;
                    // Single-line mode is turned on when editing is off and turned off when
                    // editing is on.
                    areaCodeEditText.SetSingleLine(!isEditMode);
                    // Sets TextView type with the name of the selected service.
                    TextView linkedValueTextView = CommNumberView.FindViewById<TextView>(Resource.Id.typeTextView_ComponentDialogCommNumber);
                    // The cast to Client_CommServices means an out-of-range Service value shows as
                    // its number rather than a name.
                    linkedValueTextView.Text = Convert.ToString((Client_CommServices)SelectedCommNumber.Service);
                    // Sets EditText number visibility field component for edit.
                    Android.Widget.EditText numberEditText = CommNumberView.FindViewById<Android.Widget.EditText>(Resource.Id.numberEditText_ComponentDialogCommNumber);
                    numberEditText.Enabled = isEditMode;
                    numberEditText.SetSingleLine(!isEditMode);
                    // Sets CheckBox afterOfficeCheckBox visibility field component for edit.
                    CheckBox afterOfficeCheckBox = CommNumberView.FindViewById<CheckBox>(Resource.Id.afterOfficeCheckBox_ComponentDialogCommNumber);
                    afterOfficeCheckBox.Enabled = isEditMode;
                    // Sets CheckBox asDefaultCheckBox visibility field component for edit.
                    CheckBox asDefaultCheckBox = CommNumberView.FindViewById<CheckBox>(Resource.Id.asDefaultCheckBox_ComponentDialogCommNumber);
                    asDefaultCheckBox.Enabled = isEditMode;
                    // Sets EditText comment visibility field component for edit.
                    Android.Widget.EditText commentEditText = CommNumberView.FindViewById<Android.Widget.EditText>(Resource.Id.commentEditText_ComponentDialogCommNumber);
                    commentEditText.Enabled = isEditMode;

                    List<string> selectedCommServices_ = DataUtil.ConvertEnumsToStringList(typeof(Client_CommServices));
                    if (selectedCommServices_ != null && selectedCommServices_.Count > 0)
                    {
                        SpinnerAdapter selectServiceSpinnerAdapter = new SpinnerAdapter(CallerFragment, selectedCommServices_);
                        if (selectServiceSpinnerAdapter != null)
                        {
                            selectServiceSpinner.Adapter = selectServiceSpinnerAdapter;
                            // Gets currentEnumPosition for SpinnerItemAdapter for Enum values.
                            Client_CommServices selectedEnum_ = (Client_CommServices)SelectedCommNumber.Service;
                            string selectedEnumName_ = Enum.GetName(typeof(Client_CommServices), selectedEnum_);
                            if (!string.IsNullOrEmpty(selectedEnumName_))
                            {
                                // StartsWith matches by prefix, so if one enum name begins with
                                // another, the first one in list order is selected.
                                int selectedEnumPosition_ = selectedCommServices_.FindIndex(i => i.StartsWith(selectedEnumName_));
                                if (selectedEnumPosition_ >= 0)
                                    selectServiceSpinner.SetSelection(selectedEnumPosition_);
                            }
                        }
                    }
                    // Phone, mobile and fax show the country, area code and number rows; e-mail
                    // shows country and number; every other service shows only the number row.
                    if ((SelectedCommNumber.Service == (int)Client_CommServices.Mobile || SelectedCommNumber.Service == (int)Client_CommServices.Phone || SelectedCommNumber.Service == (int)Client_CommServices.Fax)
                    )
                    {
                        // Sets countryCodeLinearLayout visibility of components to SELDANOR component dialog.
                        CommNumberView.FindViewById<LinearLayout>(Resource.Id.countryCodeLinearLayout_ComponentDialogCommNumber).Visibility = ViewStates.Visible;
                        //Sets country code spinner
                        SetCountryCode();

                        // Sets areaCodeLinearLayout visibility of components to SELDANOR component dialog.
                        CommNumberView.FindViewById<LinearLayout>(Resource.Id.areaCodeLinearLayout_ComponentDialogCommNumber).Visibility = ViewStates.Visible;
                        // Sets data reading properties to components. 
                        areaCodeEditText.Text = SelectedCommNumber.AreaCode;
                        // Sets numberLinearLayout visibility of components to SELDANOR component dialog.
                        CommNumberView.FindViewById<LinearLayout>(Resource.Id.numberLinearLayout_ComponentDialogCommNumber).Visibility = ViewStates.Visible;
                        // Sets data reading properties to components. 
                        numberEditText.Text = SelectedCommNumber.Number;
                    }
                    else if (SelectedCommNumber.Service == (int)Client_CommServices.Email)
                    {
                        // Sets countryCodeLinearLayout visibility of components to SELDANOR component dialog.
                        CommNumberView.FindViewById<LinearLayout>(Resource.Id.countryCodeLinearLayout_ComponentDialogCommNumber).Visibility = ViewStates.Visible;
                        //Sets country code spinner
                        SetCountryCode();

                        // Sets areaCodeLinearLayout visibility of components to SELDANOR component dialog.
                        CommNumberView.FindViewById<LinearLayout>(Resource.Id.areaCodeLinearLayout_ComponentDialogCommNumber).Visibility = ViewStates.Gone;
                        // Sets numberLinearLayout visibility of components to SELDANOR component dialog.
                        CommNumberView.FindViewById<LinearLayout>(Resource.Id.numberLinearLayout_ComponentDialogCommNumber).Visibility = ViewStates.Visible;
                        // Sets data reading properties to components. 
                        numberEditText.Text = SelectedCommNumber.Number;
                    }
                    else
                    {
                        // Sets countryCodeLinearLayout visibility of components to SELDANOR component dialog.
                        CommNumberView.FindViewById<LinearLayout>(Resource.Id.countryCodeLinearLayout_ComponentDialogCommNumber).Visibility = ViewStates.Gone;
                        // Sets areaCodeLinearLayout visibility of components to SELDANOR component dialog.
                        CommNumberView.FindViewById<LinearLayout>(Resource.Id.areaCodeLinearLayout_ComponentDialogCommNumber).Visibility = ViewStates.Gone;
                        // Sets numberLinearLayout visibility of components to SELDANOR component dialog.
                        CommNumberView.FindViewById<LinearLayout>(Resource.Id.numberLinearLayout_ComponentDialogCommNumber).Visibility = ViewStates.Visible;
                        
                        // Sets data reading properties to components. 
                        numberEditText.Text = SelectedCommNumber.Number;
                    }
                    // These three fields are set for every service, so the checkboxes and comment
                    // always show the values of the current SelectedCommNumber.
                    afterOfficeCheckBox.Checked = SelectedCommNumber.AfterOffice;
                    asDefaultCheckBox.Checked = SelectedCommNumber.AsDefault;
                    commentEditText.Text = SelectedCommNumber.Comment;
                    #endregion
                }
            }
            catch (Exception exception)
            {
                string message_ = "Error in SELDANOR.MobileApps.UI.Controls.RS_CommNumber.CreateCommNumberDialogAndSetComponents: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message_, true);
            }
        }

        /// <summary>
        /// Called when user selects value in popup menu Select Service Spinner.<br />
        /// @param	sender - object occurs event<br />
        /// @param	eventArgs - contains data from event.
        /// </summary>
        private void ActionSelectServicePopupMenu_MenuItemClick(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                Spinner serviceSpinner = (Spinner)sender;
                // Spinner items are enum names, so Enum.Parse turns the item back into the service
                // value; text that is not a Client_CommServices name throws and is reported below.
                string selectedAction_ = serviceSpinner.GetItemAtPosition(e.Position).ToString();
                if (!string.IsNullOrEmpty(selectedAction_))
                {
                    int selectedAction = (int)(Client_CommServices)Enum.Parse(typeof(Client_CommServices), selectedAction_);
                    // Changing service first writes the on-screen data into the current entry,
                    // then switches to the stored or a new entry for the chosen service, and
                    // redraws the dialog.
                    if (SelectedCommNumber.Service != selectedAction)
                    {
                        // Validates and set data to comm number or email.
                        ValidateOldCommNumber();
                        // Validates and sets data to new comm number or email.
                        if (ValidateNewCommNumber(selectedAction))
                        { 
                            // Refreshes create communication number dialog and sets components.
                            CreateCommNumberDialogAndSetComponents();   
                        }
                    }
                }
            }
            catch (Exception exception_)
            {
                string message_ = "Error in SELDANOR.MobileApps.UI.Controls.RS_CommNumber.ActionSelectServicePopupMenu_MenuItemClick: " + exception_.Message + Environment.NewLine + exception_.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message_, true);
            }
        }

        /// <summary>
        /// Called when user selects value in popup menu Country Code Spinner.<br />
        /// @param	sender - object occurs event<br />
        /// @param	eventArgs - contains data from event.
        /// </summary>
        private void ActionSelectCountryCodePopupMenu_MenuItemClick(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                Spinner countryCodeSpinner = (Spinner)sender;
                string selectedAction_ = countryCodeSpinner.GetItemAtPosition(e.Position).ToString();
                // The empty first entry is skipped, so picking it leaves CountryID unchanged
                // rather than clearing it.
                if (!string.IsNullOrEmpty(selectedAction_))
                {
                    List<Country> countries_ = new List<Country>();
                    if (BaseSystemData.System5MobileBackroundServices != null)
                        countries_ = BaseSystemData.System5MobileBackroundServices.CountrDataLayer.AllCountries;

                    // If two countries share a prefix, Find picks the first, so CountryID may
                    // point to a different country than the one the user meant.
                    Country selectedCountry_ = countries_.Find(i => i.PhonePrefix == selectedAction_);
                    if (selectedCountry_ != null)
                    {
                        SelectedCommNumber.CountryID = selectedCountry_.CountryCode;
                    }
                }
            }
            catch (Exception exception_)
            {
                string message_ = "Error in SELDANOR.MobileApps.UI.Controls.RS_CommNumber.ActionSelectCountryCodePopupMenu_MenuItemClick: " + exception_.Message + Environment.NewLine + exception_.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message_, true);
            }
        }
        
        /// <summary>
        /// Called when user selects OK Button in SELDANOR component dialog Comm Number.<br />
        /// Updates comm number from model if data validate successfully. <br />
        /// @param	sender - object occurs event<br />
        /// @param	e - contains data from event.<br />
        /// </summary>
        private void Button_OK_ComponentDialogCommNumber(object sender, EventArgs e)
        {
            try
            {
                // Validates CommNumber fields.
                if (ValidateOldCommNumber())
                {
                    // Sets id value to CommNumber.
                    SelectedCommNumber.ID = SelectedCommNumberId;
                    
                    // Sets address comm numbers.
                    Address commNumberAddress_ = AdressesViewModel.ClonedMainAdress;
                    // When ClonedMainAdress is null, nothing is saved but the caller is still
                    // refreshed and the dialog closes.
                    if (commNumberAddress_ != null)
                    {
                        // If current Adress Comm Number list is empty initializes it and add current SelectedCommNumber item.
                        if (commNumberAddress_.Comms == null || commNumberAddress_.Comms.Count == 0)
                        {
                            // A null or empty list is replaced by a new list holding only this
                            // entry.
                            commNumberAddress_.Comms = new List<AddressComm>();
                            commNumberAddress_.Comms.Add(SelectedCommNumber);
                        }
                        else
                        {
                            // Searches item by id if containment then sets current SelectedCommNumber at itemIndex position or add it.
                            int itemIndex_ = commNumberAddress_.Comms.FindIndex(i => i.ID == SelectedCommNumber.ID);
                            if (itemIndex_ >= 0)
                                commNumberAddress_.Comms[itemIndex_] = SelectedCommNumber;
                            else
                                commNumberAddress_.Comms.Add(SelectedCommNumber);
                        }
                    }              
                    // Calls method OnResume on the caller fragment.
                    System.Reflection.MethodInfo method_ = CallerFragment.GetType().GetMethod("OnResume");
                    if (method_ != null)
                    {
                        method_.Invoke(CallerFragment, null);
                    }
                    // Closes dialog.
                    CommNumberDialog.Dismiss();
                }
            }
            catch (Exception exception)
            {
                string message_ = "Error in SELDANOR.MobileApps.UI.Controls.RS_CommNumber.Button_OK_ComponentDialogCommNumber: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message_, true);
            }
        }

        /// <summary>
        /// Validates and set current data to communication number or email.
        /// </summary>
        private bool ValidateOldCommNumber()
        {
            bool validated_ = false;
            try
            {
                if (ReadDataFromComponents())
                {
                    // Validates and sets current data to comm number or email.
                    AddressComm selectedCommNumber_ = null;
                    if (NewCommNumbers.Count > 0)
                        selectedCommNumber_ = NewCommNumbers.Find(i => i.Service == SelectedCommNumber.Service);
                    if (selectedCommNumber_ != null)
                    {
                        int selectedItemIndex_ = NewCommNumbers.IndexOf(selectedCommNumber_);
                        if (selectedItemIndex_ >= 0)
                        {
                            NewCommNumbers[selectedItemIndex_] = SelectedCommNumber;
                            validated_ = true;
                        }
                    }
                    else
                    {
                        // Reached only if the current service has no stored entry; with the
                        // constructor's seed and ValidateNewCommNumber this should not happen, but
                        // the entry is added.
                        NewCommNumbers.Add(SelectedCommNumber);
                        validated_ = true;
                    }
                }
            }
            catch (Exception exception)
            {
                string message_ = "Error in SELDANOR.MobileApps.UI.Controls.RS_CommNumber.ValidateOldCommNumber: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message_, true);
            }
            return validated_;
        }

        /// <summary>
        /// Validates and set new data to communication number or email.
        /// </summary>
        /// <param name="selectedEnumPosition">contain the current index of enum attachment type.</param>
        private bool ValidateNewCommNumber(int selectedEnumPosition)
        {
            bool validated_ = false;
            try
            {
                // Validates and sets new data to comm number or email.
                AddressComm selectedCommNumber_ = null;
                if (NewCommNumbers.Count > 0)
                    selectedCommNumber_ = NewCommNumbers.Find(i => i.Service == selectedEnumPosition);
                if (selectedCommNumber_ != null)
                {
                    SelectedCommNumber = selectedCommNumber_;
                }
                else
                {
                    // A service with no stored entry gets a fresh comm entry from the view model,
                    // tied to the same address, so switching back later restores what was typed
                    // for it.
                    selectedCommNumber_ = AdressesViewModel.CreateCommunicationNumber();
                    selectedCommNumber_.Service = selectedEnumPosition;
                    selectedCommNumber_.AddressId = SelectedAddressId;
                    NewCommNumbers.Add(selectedCommNumber_);

                    SelectedCommNumber = selectedCommNumber_;
                }
                validated_ = true;
            }
            catch (Exception exception)
            {
                string message_ = "Error in SELDANOR.MobileApps.UI.Controls.RS_CommNumber.ValidateNewCommNumber: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message_, true);
            }
            return validated_;
        }

        /// <summary>
        /// Reads a current data from component dialog CommNumber fields to selected CommNumber.
        /// </summary>
        private bool ReadDataFromComponents()
        {
            bool isReaded = false;
            try
            {
                // Returns false only if SelectedCommNumber is null or a lookup throws; empty text
                // fields are copied as they are and still count as read.
                if (SelectedCommNumber != null)
                {
                    // Gets data from SELDANOR component dialog CommNumber to selected CommNumber.
                    SelectedCommNumber.AreaCode = CommNumberView.FindViewById<Android.Widget.EditText>(Resource.Id.areaCodeEditText_ComponentDialogCommNumber).Text;
                    SelectedCommNumber.Number = CommNumberView.FindViewById<Android.Widget.EditText>(Resource.Id.numberEditText_ComponentDialogCommNumber).Text;
                    SelectedCommNumber.AfterOffice = CommNumberView.FindViewById<CheckBox>(Resource.Id.afterOfficeCheckBox_ComponentDialogCommNumber).Checked;
                    SelectedCommNumber.AsDefault = CommNumberView.FindViewById<CheckBox>(Resource.Id.asDefaultCheckBox_ComponentDialogCommNumber).Checked;
                    SelectedCommNumber.Comment = CommNumberView.FindViewById<Android.Widget.EditText>(Resource.Id.commentEditText_ComponentDialogCommNumber).Text; ;
                    isReaded = true;
                }
            }
            catch (Exception exception)
            {
                string message_ = "Error in SELDANOR.MobileApps.UI.Controls.RS_CommNumber.ReadDataFromComponents: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message_, true);
            }
            return isReaded;
        }

        /// <summary>
        /// Sets current data to country code field component dialog CommNumber or email.
        /// </summary>
        private bool SetCountryCode()
        {
            bool isSeted = false;
            try
            {
                Spinner countryCodeSpinner = CommNumberView.FindViewById<Spinner>(Resource.Id.countryCodeSpinner_ComponentDialogCommNumber);
                // The spinner adapter is rebuilt on every call, which resets the selection to
                // position 0 unless a country match is found below.
                if (ListOfAreaCodes != null && ListOfAreaCodes.Count > 0)
                 {
                    SpinnerAdapter countryCodeSpinnerAdapter = new SpinnerAdapter(CallerFragment, ListOfAreaCodes);
                    if (countryCodeSpinnerAdapter != null)
                    {
                        countryCodeSpinner.Adapter = countryCodeSpinnerAdapter;

                        List<Country> countries_ = new List<Country>();

                        if (BaseSystemData.System5MobileBackroundServices != null)
                            countries_ = BaseSystemData.System5MobileBackroundServices.CountrDataLayer.AllCountries;

                        if (countries_ != null && countries_.Count > 0)
                        {
                            Country countrie_ = countries_.Find(i => i.CountryCode == SelectedCommNumber.CountryID);
                            if (countrie_ != null)
                            {
                                // This is a prefix match on the sorted list, so a shorter prefix
                                // such as "+1" can match an entry "+1x" that sorts first.
                                int selectedEnumPosition_ = ListOfAreaCodes.FindIndex(i => i.StartsWith(countrie_.PhonePrefix));
                                if (selectedEnumPosition_ >= 0)
                                    countryCodeSpinner.SetSelection(selectedEnumPosition_);
                            }
                        }
                    }
                 }
            }
            catch (Exception exception)
            {
                string message_ = "Error in SELDANOR.MobileApps.UI.Controls.RS_CommNumber.SetCountryCode: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message_, true);
            }
            // isSeted is never set to true, so callers always get false whatever happened.
            return isSeted;
        }
        #endregion
    }
}
