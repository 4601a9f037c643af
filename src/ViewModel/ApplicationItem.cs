using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Microsoft.Practices.Composite.Wpf.Commands;
using QBAppLaunchPad.Windows;

namespace QBAppLaunchPad.ViewModel
{
    /// <summary>
    /// This class defines the native data object for an individual app
    /// </summary>
    public class ApplicationItem : BaseItem
    {
        /// <summary>
        /// This constructor creates only the check and learn-more commands. OpenAppAction and
        /// SyncViewErrorDetails stay null on items built this way.
        /// </summary>
        public ApplicationItem()
        {
            _CheckCommand = new DelegateCommand<object>(OnCheckCommandExecuted);
            _LearnMoreCommand = new DelegateCommand<object>(OnLearnMoreClicked);
        }

        /**
         * constructor - Application Item
         * string realmID: realm ID of the company file where bundle apps were installed
         * string bizProfile: SBN or RTB
         * string appID: master app ID
         * string instanceAppID: instance of this application, this is the same id from the name space.
         * string appName: name of the app
         * string bundleName: name of the app (e.g. fraud, chargeback, financing)
         * bool isActivated: if bundle is activated or not
         * bool isChecked: if bundle is checked or not
         * bool isBundle: if app is a bundle or not
        **/
        public ApplicationItem(string realmID, string bizProfile, string masterAppId, string instanceAppId, string appName, string bundleName,
            bool isActivated, bool isChecked, bool isBundle)
        {
            RealmID = realmID;
            // The masterAppId argument is stored as ApplicationID; the instance id is kept
            // separately in InstanceAppID.
            ApplicationID = masterAppId;
            InstanceAppID = instanceAppId;
            ApplicationName = appName;
            BundleName = bundleName;
            IsActivated = isActivated;
            IsChecked = isChecked;
            IsBundle = isBundle;
            BizProfileName = bizProfile;

            // The commands are created after the properties are set, so none of them can run
            // against a half-built item.
            _CheckCommand = new DelegateCommand<object>(OnCheckCommandExecuted);
            _OpenAppAction = new DelegateCommand<object>(OnActionCommandExecuted);
            _SyncViewErrorDetails = new DelegateCommand<object>(OnSyncViewErrorDetailsClicked);
            _LearnMoreCommand = new DelegateCommand<object>(OnLearnMoreClicked);

        }

        #region command binders

        /// <summary>
        /// A command property to Open LearnMoreLink
        /// </summary>
        public ICommand LearnMoreCommand
        {
            get
            {
                return _LearnMoreCommand;
            }
        }

        /// <summary>
        /// A command property to open SyncManger error details
        /// </summary>
        public ICommand SyncViewErrorDetails
        {
            get
            {
                return _SyncViewErrorDetails;
            }
        }

        /// <summary>
        /// A command property that returns the command to open the application
        /// </summary>
        public ICommand OpenAppAction
        {
            get
            {
                return _OpenAppAction;
            }
        }

        /// <summary>
        /// A command property that returns the command to select or deselect an application
        /// </summary>
        public ICommand CheckCommand
        {
            get
            {
                return _CheckCommand;
            }
        }

        #endregion

        #region command delegates
        
        /// <summary>
        /// Action to take to open the learn more link
        /// </summary>
        private void OnLearnMoreClicked(object parameter)
        {
            // Items without a learn-more link do nothing when the command runs.
            if (!String.IsNullOrEmpty(LearnMoreLink))
            {
                LaunchPadViewModel.Instance.LaunchExternalLink(LearnMoreLink);
            }
        }

        /// <summary>
        /// Action to take to open ErrorDetailView
        /// </summary>
        private void OnSyncViewErrorDetailsClicked(object parameter)
        {
            SyncError syncError = new SyncError(this);
            // ShowDialog is modal, so this handler does not return until the error window is
            // closed.
            syncError.ShowDialog();
        }

        /// <summary>
        /// Action to take to open the app
        /// </summary>
        private void OnActionCommandExecuted(object parameter)
        {
            LaunchPadViewModel.Instance.OpenApp(this);
        }

        /// <summary>
        /// Action to take to refresh when a bundle is selected or unselected
        /// object parameter is the bundle (which has the refresh command defined
        /// </summary>
        private void OnCheckCommandExecuted(object parameter)
        {
            // Refreshes the shared ready-to-activate view so that it picks up this item's new
            // IsChecked value. The parameter is not used.
            LaunchPadViewModel.Instance.AppsReadyToBeActivated.Refresh();
        }
        #endregion
        #region properties

        string _realmID = "";
        /// <summary>
        /// Represents the realm ID of app, this will be used when making API calls for 
        /// SBN companies to track which company the app belongs to
        /// </summary>
        public string RealmID
        {
            get { return _realmID; }
            // Like the other setters here, this raises PropertyChanged even when the value has not
            // changed.
            set { _realmID = value; NotifyPropertyChanged("RealmID"); }
        }

        string _bizProfileName = "";
        /// <summary>
        /// Represents whether this is a SBN or RTB app
        /// </summary>
        public string BizProfileName
        {
            get { return _bizProfileName; }
            set { _bizProfileName = value; NotifyPropertyChanged("BizProfileName"); }
        }

        string _appID = "";
        /// <summary>
        /// Represents the id for the application. In LPPostWeb, this is the GUID for the referenced application
        /// </summary>
        public string ApplicationID
        {
            get { return _appID; }
            set { _appID = value; NotifyPropertyChanged("ApplicationID"); }
        }

        string _instanceAppID = "";
        /// <summary>
        /// Represents the id for instance of application
        /// </summary>
        public string InstanceAppID
        {
            get { return _instanceAppID; }
            set { _instanceAppID = value; NotifyPropertyChanged("InstanceAppID"); }
        }

        string _applicationName = "";
        /// <summary>
        /// The display name of the application (the bundle as the user sees it)
        /// </summary>
        public string ApplicationName
        {
            get
            {
                return _applicationName;
            }
            set
            {
                _applicationName = value;
                NotifyPropertyChanged("ApplicationName");

            }
        }

        string _IconName = "";
        /// <summary>
        /// Unlike the other properties, this setter raises no change notification. A binding reads
        /// the icon once and does not see later changes.
        /// </summary>
        public string IconName
        {
            get
            {
                return _IconName;
            }
            set
            {
                _IconName = value;
            }
        }

        string _bundleName = "";
        /// <summary>
        /// Indicates the bundle this application belongs to (most products are their own bundle)
        /// Clients use this name to open apps via QBCommand
        /// </summary>
        public string BundleName
        {
            get
            {
                return _bundleName;
            }
            set
            {
                _bundleName = value;
                NotifyPropertyChanged("BundleName");
            }
        }

        string _description = "";
        /// <summary>
        /// The application description
        /// </summary>
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
                NotifyPropertyChanged("Description");
            }
        }

        /// <summary>
        /// Items show this plan name until a caller sets another one.
        /// </summary>
        string _planName = "QuickBooks software plan";
        /// <summary>
        /// Represents the name of the plan
        /// </summary>
        public string PlanName
        {
            get
            {
                return _planName;
            }
            set
            {
                _planName = value;
                NotifyPropertyChanged("PlanName");
            }
        }
        
        string _learnMoreLink = "";
        /// <summary>
        /// LearnMoreLink represents the learn more link
        /// </summary>
        public string LearnMoreLink
        {
            get { return _learnMoreLink; }
            set
            {
                _learnMoreLink = value;
                // The value assigned to IsLearnMoreAvail is only a trigger for its change
                // notification. Its getter derives the flag from _learnMoreLink, which has already
                // been updated at this point.
                IsLearnMoreAvail = !String.IsNullOrEmpty(value);
                NotifyPropertyChanged("LearnMoreLink");
            }
        }

        /// <summary>
        /// IsLearnMoreAvail represents the flag if there's a learn more link
        /// </summary>
        public bool IsLearnMoreAvail 
        {
            // Always follows LearnMoreLink; a value assigned through the setter is ignored.
            get { return !String.IsNullOrEmpty(LearnMoreLink); }
            set
            {
                NotifyPropertyChanged("IsLearnMoreAvail");
            } 
        }

        bool _isActivated;
        /// <summary>
        /// Indicates if the application is activated (not requiring credit information)
        /// </summary>
        public bool IsActivated
        {
            get
            {
                return _isActivated;
            }
            set
            {
                _isActivated = value;
                NotifyPropertyChanged("IsActivated");
            }
        }

        string _action = "";
        /// <summary>
        /// Action to perform on the app to get more details
        /// </summary>
        public string Action
        {
            get { return _action; }
            set { _action = value; NotifyPropertyChanged("Action"); }
        }

        bool _isBundle;
        /// <summary>
        /// Indicates if the app is also a bundle
        /// </summary>
        public bool IsBundle
        {
            get
            {
                return _isBundle;
            }
            set
            {
                _isBundle = value;
                NotifyPropertyChanged("IsBundle");
            }
        }

        bool _isChecked = false;
        /// <summary>
        /// Indicates if the code is currently marked or selected by default. This is used to identify default user bundle options.
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                _isChecked = value;
                NotifyPropertyChanged("IsChecked");
            }
        }

        /// <summary>
        /// New items start in the NewApp state until a caller sets another one.
        /// </summary>
        ApplicationStates _AppState = ApplicationStates.NewApp;
        /// <summary>
        /// Indicates the current state of the application
        /// </summary>
        public ApplicationStates AppState
        {
            get
            {
                return _AppState;
            }
            set
            {
                _AppState = value;
                NotifyPropertyChanged("AppState");
            }
        }

        bool _isReadyToBeSetup = false;
        /// <summary>
        /// Indicates if the application is ready to be set up
        /// </summary>
        public bool IsReadyToBeSetup
        {
            get
            {
                return _isReadyToBeSetup;
            }
            set
            {
                _isReadyToBeSetup = value;
                NotifyPropertyChanged("IsReadyToBeSetup");
            }
        }

        private string _ErrorText = "";
        /// <summary>
        /// The error text to display for the application
        /// </summary>
        public string ErrorText
        {
            get
            {
                return _ErrorText;
            }
            set
            {
                _ErrorText = value;
                NotifyPropertyChanged("ErrorText");
            }
        }

        private string _AppActiveButton = "";
        /// <summary>
        /// The button text shown when the application is active
        /// </summary>
        public string AppActiveButton
        {
            get
            {
                return _AppActiveButton;
            }
            set
            {
                _AppActiveButton = value;
                NotifyPropertyChanged("AppActiveButton");
            }
        }

        private string _AppInactiveButton = "";
        /// <summary>
        /// The button text shown when the application is inactive
        /// </summary>
        public string AppInactiveButton
        {
            get
            {
                return _AppInactiveButton;
            }
            set
            {
                _AppInactiveButton = value;
                NotifyPropertyChanged("AppInactiveButton");
            }
        }



        /// <summary>
        /// Null until assigned. Only replacing the whole list raises a notification; adding to or
        /// removing from the list does not.
        /// </summary>
        List<ApplicationItem> _bundleItems;
        /// <summary>
        /// In the case the app is a bundle, it will have child applications that also need to be considered.
        /// </summary>
        public List<ApplicationItem> BundleItems
        {
            get
            {
                return _bundleItems;
            }
            set
            {
                _bundleItems = value;
                NotifyPropertyChanged("BundleItems");
            }
        }

        /// <summary>
        /// Zero until a caller provides an estimate.
        /// </summary>
        int _estimateTime = 0;
        /// <summary>
        /// Indicates estimate install time after clicking button, bundle app might need this time value.
        /// </summary>
        public int EstimateTime
        {
            get
            {
                return _estimateTime;
            }
            set
            {
                _estimateTime = value;
                NotifyPropertyChanged("EstimateTime");
            }
        }
        #endregion

        #region local variables
        ICommand _CheckCommand;
        ICommand _OpenAppAction;
        ICommand _SyncViewErrorDetails;
        ICommand _LearnMoreCommand;
        #endregion

    }
}
