/*
 * Keeps one shared view model for the launch pad. It asks the server which apps the user is
 * entitled to, picks which realm and items to show, and starts activation of three kinds of app
 * through ProxyToQB calls. Entitlement text goes through LoadResponseXML into FoundNewApp and the
 * alert dialogs, while sign-up text goes through FindNewAppFromIPSU, FindAllAppItems and
 * ChooseNewApp into LaunchpadApplicationItems. OAuth requests are chained by the Is...Done
 * setters, a true value on one starting the next. Completion flags set from outside move items
 * between the filtered views, and hosts and ids follow IsQALAB, then IsRTB, read at each access.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using System.Web;
using System.IO;
using System.Text;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Data;
using System.Windows.Interop;
using Microsoft.Practices.Composite.Wpf.Commands;
using QBAppLaunchPad.Utils;
using QBAppLaunchPad.Properties;
using System.Windows.Navigation;
using QBAppLaunchPad.Windows;
using QBAppLaunchPad.Commands;
using System.Linq;
using QBAppLaunchPad.Utils.IPPResponseV1;
using System.Windows.Input;
using System.Diagnostics;
namespace QBAppLaunchPad.ViewModel
{
    // This class implements a simple view-model that wraps the Model.
    public class LaunchPadViewModel : BaseItem
    {
        #region Constants

        // omniture tracking domain string
        private const string kUrlIPPHostProd = "https://workplace.intuit.com";
        /// <summary>
        /// Server hosts chosen at read time by URLIPPServer, SignOutURL and AppCenterHost, with
        /// QALAB checked before RTB and production as the fallback; AppCenterHost falls back to
        /// kUrlAppCenterUrl rather than to the production host here.
        /// </summary>
        private const string kUrlIPPHostRTB = "https://ipp-rtb1.workplace.intuit.com";
        private const string kUrlIPPHostQALAB = "https://qa-appcenter.intuit.com";

        //app center host url
        private const string kUrlAppCenterUrl = "https://appcenter.intuit.com";

        //ipp base database id
        private const string kProDbIdInProd = "YOUR_PRO_DBID_PROD";
        /// <summary>
        /// Each id in this region comes in three variants, one per server, and a matching property
        /// below returns the QALAB one, else the RTB one, else the production one, so adding an id
        /// means adding all three constants and a property in the same pattern.
        /// </summary>
        private const string kPremierDbIdInProd = "YOUR_PREMIER_DBID_PROD";
        private const string kQBConnectDbIdInProd = "YOUR_QBCONNECT_DBID_PROD";

        private const string kProDbIdInRTB = "YOUR_PRO_DBID_RTB";
        private const string kPremierDbIdInRTB = "YOUR_PREMIER_DBID_RTB";
        private const string kQBConnectDbIdInRTB = "YOUR_QBCONNECT_DBID_RTB";

        private const string kProDbIdInQALAB = "YOUR_PRO_DBID_QALAB";
        private const string kPremierDbIdInQALAB = "YOUR_PREMIER_DBID_QALAB";
        private const string kQBConnectDbIdInQALAB = "YOUR_QBCONNECT_DBID_QALAB";

        //ipp app id
        private const string kPAPMasterDbidQALAB = "YOUR_PAP_MASTER_DBID_QALAB";
        private const string kPAPMasterDbidRTB = "YOUR_PAP_MASTER_DBID_RTB";
        private const string kPAPMasterDbidProd = "YOUR_PAP_MASTER_DBID_PROD";

        private const string kProPlusAnnMasterDbidQALAB = "YOUR_PROPLUS_ANN_MASTER_DBID_QALAB";
        private const string kProPlusAnnMasterDbidRTB = "YOUR_PROPLUS_ANN_MASTER_DBID_RTB";
        private const string kProPlusAnnMasterDbidProd = "YOUR_PROPLUS_ANN_MASTER_DBID_PROD";

        private const string kPrePlusAnnMasterDbidQALAB = "YOUR_PREPLUS_ANN_MASTER_DBID_QALAB";
        private const string kPrePlusAnnMasterDbidRTB = "YOUR_PREPLUS_ANN_MASTER_DBID_RTB";
        private const string kPrePlusAnnMasterDbidProd = "YOUR_PREPLUS_ANN_MASTER_DBID_PROD";

        private const string kCarePlusMonMasterDbidQALAB = "YOUR_CAREPLUS_MON_MASTER_DBID_QALAB";
        private const string kCarePlusMonMasterDbidRTB = "YOUR_CAREPLUS_MON_MASTER_DBID_RTB";
        private const string kCarePlusMonMasterDbidProd = "YOUR_CAREPLUS_MON_MASTER_DBID_PROD";

        private const string kCarePlusAnnMasterDbidQALAB = "YOUR_CAREPLUS_ANN_MASTER_DBID_QALAB";
        private const string kCarePlusAnnMasterDbidRTB = "YOUR_CAREPLUS_ANN_MASTER_DBID_RTB";
        private const string kCarePlusAnnMasterDbidProd = "YOUR_CAREPLUS_ANN_MASTER_DBID_PROD";
        
        private const string kMobilePlusAnnMasterDbidQALAB = "YOUR_MOBILEPLUS_ANN_MASTER_DBID_QALAB";
        private const string kMobilePlusAnnMasterDbidRTB = "YOUR_MOBILEPLUS_ANN_MASTER_DBID_RTB";
        private const string kMobilePlusAnnMasterDbidProd = "YOUR_MOBILEPLUS_ANN_MASTER_DBID_PROD"; 
        
        private const string kMobilePlusMonMasterDbidQALAB = "YOUR_MOBILEPLUS_MON_MASTER_DBID_QALAB";
        private const string kMobilePlusMonMasterDbidRTB = "YOUR_MOBILEPLUS_MON_MASTER_DBID_RTB";
        private const string kMobilePlusMonMasterDbidProd = "YOUR_MOBILEPLUS_MON_MASTER_DBID_PROD"; 
        
        private const string kBlazeProPlusAnnMasterDbidQALAB = "YOUR_BLAZE_PROPLUS_ANN_MASTER_DBID_QALAB";
        private const string kBlazeProPlusAnnMasterDbidRTB = "YOUR_BLAZE_PROPLUS_ANN_MASTER_DBID_RTB";
        private const string kBlazeProPlusAnnMasterDbidProd = "YOUR_BLAZE_PROPLUS_ANN_MASTER_DBID_PROD";
        
        private const string kBlazePrePlusAnnMasterDbidQALAB = "YOUR_BLAZE_PREPLUS_ANN_MASTER_DBID_QALAB";
        private const string kBlazePrePlusAnnMasterDbidRTB = "YOUR_BLAZE_PREPLUS_ANN_MASTER_DBID_RTB";
        private const string kBlazePrePlusAnnMasterDbidProd = "YOUR_BLAZE_PREPLUS_ANN_MASTER_DBID_PROD";
        
        private const string kBlazeProPlusMonMasterDbidQALAB = "YOUR_BLAZE_PROPLUS_MON_MASTER_DBID_QALAB";
        private const string kBlazeProPlusMonMasterDbidRTB = "YOUR_BLAZE_PROPLUS_MON_MASTER_DBID_RTB";
        private const string kBlazeProPlusMonMasterDbidProd = "YOUR_BLAZE_PROPLUS_MON_MASTER_DBID_PROD";
        
        private const string kBlazePrePlusMonMasterDbidQALAB = "YOUR_BLAZE_PREPLUS_MON_MASTER_DBID_QALAB";
        private const string kBlazePrePlusMonMasterDbidRTB = "YOUR_BLAZE_PREPLUS_MON_MASTER_DBID_RTB";
        private const string kBlazePrePlusMonMasterDbidProd = "YOUR_BLAZE_PREPLUS_MON_MASTER_DBID_PROD";
        
        private const string kCarePlusPAMasterDbidQALAB = "YOUR_CAREPLUS_PA_MASTER_DBID_QALAB";
        private const string kCarePlusPAMasterDbidRTB = "YOUR_CAREPLUS_PA_MASTER_DBID_RTB";
        private const string kCarePlusPAMasterDbidProd = "YOUR_CAREPLUS_PA_MASTER_DBID_PROD";
        
        /// <summary>
        /// Unlike the ids around it this one has a single value; CCPPDBId returns it whatever the
        /// server flags say, and FoundNewApp and IsCCPPOrIDPInFirstApp compare against it.
        /// </summary>
        private const string kCCPPMasterDbid = "abcdefghi";
                                 
        private const string kIDPMasterDbidQALAB = "YOUR_IDP_MASTER_DBID_QALAB";
        private const string kIDPMasterDbidRTB = "YOUR_IDP_MASTER_DBID_RTB";
        private const string kIDPMasterDbidProd = "YOUR_IDP_MASTER_DBID_PROD";
                                                     
        private const string kQADMasterDbidQALAB = "YOUR_QAD_MASTER_DBID_QALAB";
        private const string kQADMasterDbidRTB = "YOUR_QAD_MASTER_DBID_RTB";
        private const string kQADMasterDbidProd = "YOUR_QAD_MASTER_DBID_PROD";
                                                     
        private const string kQBCMasterDbidQALAB = "YOUR_QBC_MASTER_DBID_QALAB";
        private const string kQBCMasterDbidRTB = "YOUR_QBC_MASTER_DBID_RTB";
        private const string kQBCMasterDbidProd = "YOUR_QBC_MASTER_DBID_PROD";
                                                     
        // oauth

        private const string kIDSAppToken = "YOUR_IDS_APP_TOKEN";
        /// <summary>
        /// App tokens handed to IPPOAuthUtils.SetupOAuth by the OAuth setup methods through the
        /// token properties, or returned by GetAppTokenFromMasterAppId to build the billing-status
        /// call in GetSubScriptionDate.
        /// </summary>
        private const string kSyncMgrAppToken = "YOUR_SYNCMGR_APP_TOKEN";
        private const string kQBConnectAppToken = "YOUR_QBCONNECT_APP_TOKEN";
        private const string kQBDocManAppToken = "YOUR_QBDOCMAN_APP_TOKEN";
        private const string kIDPAppToken = "YOUR_IDP_APP_TOKEN";
        private const string kTimeAndBillingAppToken = "YOUR_TIME_AND_BILLING_APP_TOKEN";
        private const string kCommManAppToken = "YOUR_COMMMAN_APP_TOKEN";
        /// <summary>
        /// These two tokens start the OAuth chain: SetupLPEntCheckerOAuth requests the checker
        /// token, and a true IsLPEntCheckerDone then requests the login token through
        /// SetupLPLoginOAuth.
        /// </summary>
        private const string kLPEntitlementCheckerToken = "YOUR_LP_ENTITLEMENT_CHECKER_TOKEN";
        private const string kLPLoginToken = "YOUR_LP_LOGIN_TOKEN";

        // url to direct customer to sign up for a subscription
        private const string kUrlWithNoSubscription = "https://workplace.intuit.com/db/YOUR_NO_SUBSCRIPTION_DBID";
         
        // api to check entitlement with Oauth
        private const string kAPIToCheckEntitlementWithOAuth = "api/v1/Account/Entitlements";
        // api to check entitlement with license key
        private const string kAPIToCheckEntitlementWithLicense = "api/v1/Account/EntitlementsByLicense";

        // api for pulse check
        private const string kAPIToPulseCheck = "api/v1/Account/PulseCheck";

        // api to ping check
        private const string kAPIToPingCheck = "api/v1/PingSecure";

        // ipp tracking string
        private const string kIPPTrackingAutoDetectStr = "utm_source=quickbooks&utm_medium=autodetect&utm_campaign=qblaunchpad";
        /// <summary>
        /// GetIPPTrackingStr returns the autodetect string while IsAutoDetect is true and this one
        /// otherwise; LoginUrl and LoginUrlWithAppId add the result after an ampersand.
        /// </summary>
        private const string kIPPTrackingMenuAccessStr = "utm_source=quickbooks&utm_medium=menuaccess&utm_campaign=qblaunchpad";


        // set the idp complete timer to 240 seconds
        private const double kIDPTimeOut = 240.0;

        // sync manager check event time
        private const double kSyncCheckTickInSecond = 5.0;

        // Number of unique OAuth tokens needed for LP.
        private const int NumOAuthTokens = 3;

        #endregion

        #region Definitions
        public enum ProcessStatus
        {
            kRunning,
            kCompletedSuccess,
            kCompletedFailure,
            kNotStarted
        }

        /// <summary>
        /// SetSKU casts a plain integer into this enum, so declaration order fixes the numbers: 0
        /// is kProPlus, 1 kPremierPlus, 2 kQBConnect and 3 kPAP. Reordering the members would
        /// change which master id IPPAppDBId returns for a given SKU number.
        /// </summary>
        public enum QBSKU
        {
            kProPlus,
            kPremierPlus,
            kQBConnect,
            kPAP
        }

        /// <summary>
        /// Stored in CurrentState; within this class it only changes when IsIDPDone becomes true,
        /// which sets kFisishedLogin.
        /// </summary>
        public enum LaunchPadState
        {
            kStarting,
            kFisishedLogin,
            kConfirmedContinue,
            kConfirmedOtherCompanyFile,
            kShowLaunchPad,
            kCloseLaunchPad
        };

        public enum IDPPLANIDMAP
        {
            kIDPCCPP = 0,
            kIDPFSP = 1,
            kIDPALACARTE = 2
        };

        /// <summary>
        /// GetAPPDBID turns these members into the server-specific master id through the properties
        /// of the same name.
        /// </summary>
        public enum APPDBIDMAP
        {
            kPAPDBId,
            kPremierPlusDBId,
            kProPlusDBId,
            kProPlusAnnDBId,
            kPremierPlusAnnDBId,
            kQBConnetDBId,
            kCarePlusAnnDBId,
            kCarePlusMonDBId,
            kMobilePlusAnnDBId,
            kMobilePlusMonDBId,
            kIDPMasterDBId
        };

        #endregion //Definitions
        
        //tracking info
        private const int NumOfNewBundleDisplayInNewAppsDialog = 1;

        /// <summary>
        /// IDSTemplateUploadURL returns the first URL when IsRTB is true and the second otherwise,
        /// QALAB included; the realm is appended to either to form both the upload target and the
        /// URL signed for the OAuth header.
        /// </summary>
        private static string kIDSTemplateUploadURLInRTB = "https://data-services-1.intuit.com/sb/templateUpload/v2/";
        private static string kIDSTemplateUploadURLInInProd = "https://services.intuit.com/sb/templateUpload/v2/";

        //public variables
        public InProductSetupResponse SignInResponse { get; set; }
        /// <summary>
        /// Filled by LoadResponseXML with isEntitlement true and read by FoundNewApp and
        /// GetBundleMasterAppId; SignInResponse above is filled with isEntitlement false and walked
        /// by FindNewAppFromIPSU and FindAllAppItems.
        /// </summary>
        public EntitlementsResponse CheckEntitlementResponse { get; set; }
        /// <summary>
        /// While this is null the OAuth setup methods and SignOut do nothing; Cleanup sets it back
        /// to null.
        /// </summary>
        public QBAppSignIn SignInBrowserWindow { get; set; }

        // Instance
        private static LaunchPadViewModel _ViewModel = null;
        public static LaunchPadViewModel Instance
        {
            get
            {
                // Created on first read. Cleanup sets the backing field to null, so the next read
                // builds a fresh instance with empty collections and every field back at its
                // declared initial value.
                if (_ViewModel == null)
                {
                    _ViewModel = new LaunchPadViewModel();
                }
                return _ViewModel;
            }
        }
        
        //private variables
        private Queue<ApplicationItem> ToBeRefreshedAppItems = new Queue<ApplicationItem>(); 
        private int _startX = 0;
        private int _startY = 0;
        private int _swidth = 0;
        private int _sheight = 0;
        /// <summary>
        /// Window handle of the host, used as owner for the dialogs opened by LaunchAlert and
        /// showModalDialog so they open in front of it; zero leaves them without an owner.
        /// </summary>
        private IntPtr _qbParent = new IntPtr(0);
        private IntPtr _wpfWindow = new IntPtr(0);
        /// <summary>
        /// True when the matching service is already turned on; the property setters for these
        /// three also finish an activation that is in progress and queue its item for the activated
        /// view.
        /// </summary>
        private bool _hasQBConnect = false;
        private bool _hasQBDocMan = false;
        private bool _hasDataProtect = false;
        private bool _hasIDPScheduled = false;
        /// <summary>
        /// Set when an activation or sync starts. Completions call TrackFirstTry only after
        /// checking that the other setups are no longer in progress, so the first-try event is sent
        /// by whichever completion finds the rest clear.
        /// </summary>
        private bool _isSyncInProgress = false;
        private bool _isQBDocManInProgress = false;
        private bool _isDataProtectInProgress = false;
        private bool _isTemplateUploadInProgress = false;
        private bool _hasIDPError = false;
        /// <summary>
        /// Backs HasIDSOAuthError; SetUpIDSOAuth is not the reader, but UploadWATemplate and
        /// EndProgressMessage read it through that property.
        /// </summary>
        private bool _hasQBConnectError = false;
        private bool _hasQBDocManError = false;
        /// <summary>
        /// Backs HasSyncMgrOAuthError; a true value stops the OAuth chain at IsSyncMgrCheckDone and
        /// lets EndProgressMessage close the confirmation window.
        /// </summary>
        private bool _hasSyncMgrCheckError = false;
        private bool _hasNotProvisioned = false;
        private bool _hasAssociatedWithOtherCompanyFile = false;
        private bool _hasDiffRealmId = false;
        private bool _hasSetUpError = false;
        /// <summary>
        /// _realm comes from the host company file and starts empty; _ippRealm is taken from the
        /// last item chosen by ChooseNewApp and starts null, and sync, template upload and IDS
        /// OAuth all wait for it.
        /// </summary>
        private string _ippRealm = null;
        private string _realm = "";
        /// <summary>
        /// Instance id of the IDP app, set by ChooseNewApp and passed to
        /// QBPerformAuthenticatedSetup; InvokeIDPSetup does nothing while it is empty.
        /// </summary>
        private string _idpDBId = null;

        private string _appId = null;
        private string _companyName = null;
        private string _bizProfileName = null;
        private string _licenseInfo = null;
        /// <summary>
        /// Step flags for the OAuth chain; StopProgressMessage closes the progress windows once the
        /// LP checker, LP login, sync manager and IDP flags are all true.
        /// </summary>
        private bool _isIDPDone = false;
        private bool _isIDSDone = false;
        private bool _isSyncMgrCheckDone = false;
        private bool _isLPEntCheckerDone = false;
        private bool _isLPLoginDone = false;
        private bool _isSyncCancelled = false;
        private bool _isSyncCompleted = false;
        private bool _isSyncCompletedWithError = false;
        /// <summary>
        /// Zero means the host gave no error id; IsSyncCompletedWithError then tracks a fixed label
        /// instead of the id and message.
        /// </summary>
        private long _syncErrorId = 0;
        private string _syncErrorMessage = "";

        private DetailMessageBox.LPErrorTypes _respErrorType = DetailMessageBox.LPErrorTypes.kNoErrorType;
        private string _errorMessage = null;
        /// <summary>
        /// Becomes true the first time TrackFirstTry runs, so the first-try event is sent once per
        /// instance; the fresh instance made after Cleanup starts over.
        /// </summary>
        private bool _isFirstTry = false;
        /// <summary>
        /// Counts sync timer ticks since StartSyncMgrInternal; SyncTimerTicked polls the host only
        /// after this passes 5.
        /// </summary>
        private int _syncTickCount = 0;
        private string _bundleName = "";
        private string _bundleRealm = "";

        private OAuthKeys _syncMgrKeys = null;
        private OAuthKeys _idsKeys = null;
        private OAuthKeys _idpKeys = null;
        private OAuthKeys _lpEntCheckerKeys = null;
        private OAuthKeys _lpLoginKeys = null;
        /// <summary>
        /// When true the sync manager, IDS and IDP OAuth requests are skipped; IDS and IDP are then
        /// marked done directly by their setup methods.
        /// </summary>
        private bool _loginOAuthOnly = false;

        private bool _isRTB = false;
        private bool _isQALAB = false;
        /// <summary>
        /// Starts as kQBConnect, which IPPAppDBId maps to CarePlusMonDBId, until SetSKU is called.
        /// </summary>
        private QBSKU _currentQBSKU = QBSKU.kQBConnect;
        private LaunchPadState _launchPadState = LaunchPadState.kStarting;
        private bool _isAutoDetect = false;

        /// <summary>
        /// LastCheckServerTime comes from the sign-up response and is sent back as startTime in the
        /// entitlement URL; the FromServer value comes from the entitlement response and is passed
        /// to SaveLaunchPadStatus. Both setters ignore empty values.
        /// </summary>
        private string _lastCheckServerTime = "";
        private string _lastCheckServerTimeFromServer = "";
        /// <summary>
        /// The user's choice from the new-app alert, saved with the launch pad status; it starts
        /// true.
        /// </summary>
        private bool _reminderMe = true;
        private string _planName = "";
        private string _newAppMsgTitle = "";
        private string _newAppMsgSubTitle = "";

        private ProgressMessage _pMessage = null;
        private GetOAuthTokenProgressMessage _oAuthPMessage = null;
        private Confirmation _confirmationWindow = null;
        /// <summary>
        /// _timerIDP is replaced each time InvokeIDPSetupInternal runs, while _timerSync is created
        /// once and restarted by later syncs; Cleanup stops both.
        /// </summary>
        private DispatcherTimer _timerIDP = null;
        private DispatcherTimer _timerSync = null;
        /// <summary>
        /// Realm of the sign-up response's current app; ChooseNewApp prefers it when more than one
        /// realm is listed.
        /// </summary>
        private string _currentSelectRealm = null;
        private string _qbVersion = "";
        private string _emailAddress = "";
        /// <summary>
        /// Last item set through SubApp; the setter ignores null, so the value stays until another
        /// item replaces it.
        /// </summary>
        private ApplicationItem _subapp = null;

        /// <summary>
        /// Apps from the sign-up response grouped by realm id, with apps that have no realm kept
        /// apart in _EmptyRealmList; ChooseNewApp reads the groups by position through ElementAt.
        /// </summary>
        private Dictionary<string, List<ApplicationItem>> _NameListOfAppItemsDictionary = new Dictionary<string, List<ApplicationItem>>();
        private List<ApplicationItem> _EmptyRealmList = new List<ApplicationItem>();
        /// <summary>
        /// Master id to autodetect flag, filled once by SetupDefaultSupportedApp and read by
        /// IsSupportedApp.
        /// </summary>
        private Dictionary<string, bool> _ListOfSupporedAppItemsDictionary = new Dictionary<string, bool>();
        /// <summary>
        /// Worker whose DoWork handler polls the host until IsSyncCompleted; ActivateApplication
        /// sets its options and handlers on the QBC path.
        /// </summary>
        private BackgroundWorker _bw = new BackgroundWorker();

        /// <summary>
        /// LaunchpadApplicationItems holds the items of the chosen realm; LaunchpadNewApps holds
        /// what FoundNewApp detected, LaunchpadNewAppsUI the first entries of it shown in the
        /// alert, and LaunchpadAutoDetectedApps the single apps inside those bundles.
        /// </summary>
        private ObservableCollection<ApplicationItem> _LaunchpadApplicationItems = null;
        private ObservableCollection<ApplicationItem> _LaunchpadNewApps = null;
        private ObservableCollection<ApplicationItem> _LaunchpadNewAppsUI = null;
        private ObservableCollection<ApplicationItem> _LaunchpadAutoDetectedApps = null;
        /// <summary>
        /// Views built in the constructor; the first three filter LaunchpadApplicationItems by
        /// IsActivated and IsChecked, so after those flags change on an item a Refresh is needed
        /// for the views to regroup.
        /// </summary>
        private ListCollectionView _GroupedNotActivatedItemsView = null;
        private ListCollectionView _GroupedActivatedItemsView = null;
        private ListCollectionView _AppsReadyToBeActivated = null;
        private ListCollectionView _LaunchpadNewAppsView = null;
        private ListCollectionView _LaunchpadAutoDetectedAppsView = null;
        private bool _ToBeActivated = false;
        private ICommand _ActivateAppsCommand = null;
        private ICommand _RetrySyncCommand = null;
        /// <summary>
        /// Set by SetTestType from the last digit of LicenseKey; it starts at 1.
        /// </summary>
        private int _testType = 1;
        private string _licenseKey = null;

        #region Properties
        /// <summary>
        /// The current realm from QB
        /// </summary>
        public string Realm
        {
            // Empty means no company realm is known; DoesAppNeedsQBPostProcess,
            // verifyRealmAndCoName, FindAllAppItems, ChooseNewApp and the URL builders all branch
            // on that.
            get { return _realm; }
            set { _realm = value; }
        }

        /// <summary>
        /// The realm from IPP IPSU
        /// </summary>
        public string IPPRealm
        {
            // Set by ChooseNewApp from the last item it keeps; StartSyncMgrInternal, SetUpIDSOAuth
            // and UploadWATemplate do nothing while it is null or empty.
            get { return _ippRealm; }
            set { _ippRealm = value; }
        }

        // server properties
        public bool IsRTB
        {
            // When IsQALAB and IsRTB are both true, the id and host properties return the QALAB
            // values, while IDSTemplateUploadURL reads only this flag.
            get
            {
                return _isRTB;
            }

            set
            {
                _isRTB = value;
            }
        }

        public bool IsQALAB
        {
            get
            {
                return _isQALAB;
            }

            set
            {
                _isQALAB = value;
            }
        }
        
        public bool IsLPEntCheckerDone
        {
            get
            {
                return _isLPEntCheckerDone;
            }

            // True requests the LP login token next; false closes the progress windows.
            // StopProgressMessage then closes them only if the other step flags it checks are also
            // true.
            set
            {
                _isLPEntCheckerDone = value;
                if (_isLPEntCheckerDone)
                {
                    SetupLPLoginOAuth();
                }
                else
                {
                    EndProgressMessage();
                }
                StopProgressMessage();
                
                NotifyPropertyChanged("IsLPEntCheckerDone");
            }
        }

        public bool IsLPLoginDone
        {
            get
            {
                return _isLPLoginDone;
            }

            // True moves the chain on to the sync manager token; false closes the progress
            // windows.
            set
            {
                _isLPLoginDone = value;
                if (_isLPLoginDone)
                {
                    SetUpSyncMgrOAuth();
                }
                else
                {
                    EndProgressMessage();
                }
                StopProgressMessage();
                
                NotifyPropertyChanged("IsLPLoginDone");
            }
        }

        public bool IsSyncMgrCheckDone
        {
            get
            {
                return _isSyncMgrCheckDone;
            }

            // The IDS token is requested only when the check succeeded and HasSyncMgrOAuthError is
            // already true-free, so an error flag set after this call is not seen here; either
            // failure closes the progress windows.
            set
            {
                _isSyncMgrCheckDone = value;
                if (_isSyncMgrCheckDone && !HasSyncMgrOAuthError)
                {
                    SetUpIDSOAuth();
                }
                else
                {
                    EndProgressMessage();
                }
                StopProgressMessage();
                
                NotifyPropertyChanged("IsSyncMgrCheckDone");
            }
        }

        public bool IsIDPDone
        {
            get
            {
                return _isIDPDone;
            }

            // A true value sets CurrentState to kFisishedLogin; the progress windows are closed
            // for false as well.
            set
            {
                _isIDPDone = value;
                if (_isIDPDone)
                {
                    CurrentState = LaunchPadState.kFisishedLogin;
                }
                // could be stopped before IsIDSDone, so stop progress here
                EndProgressMessage();

                NotifyPropertyChanged("IsIDPDone");
            }
        }

        /// <summary>
        /// Closes the windows once the four step flags named here are all true; IsIDSDone is not
        /// among them.
        /// </summary>
        public void StopProgressMessage()
        {
            if (_isLPEntCheckerDone && _isLPLoginDone && _isSyncMgrCheckDone && _isIDPDone)
            {
                EndProgressMessage();
            }
        }

        /// <summary>
        /// Closes and drops both progress windows when open. The confirmation window is closed only
        /// when one of the three OAuth error flags is set, and its reference is kept, so
        /// ConfirmationWindow may still point to a closed window.
        /// </summary>
        public void EndProgressMessage()
        {
            if (PMessage != null)
            {
                PMessage.closeWindow();
                PMessage = null;
            }
            if (OAuthPMessage != null)
            {
                OAuthPMessage.closeWindow();
                OAuthPMessage = null;
            }
            if (HasSyncMgrOAuthError || HasIDPOAuthError || HasIDSOAuthError)
            {
                if (ConfirmationWindow != null)
                {
                    ConfirmationWindow.Close();
                }
            }
        }

        public ProgressMessage PMessage
        {
            get { return _pMessage; }
            set { _pMessage = value; }
        }

        public GetOAuthTokenProgressMessage OAuthPMessage
        {
            get { return _oAuthPMessage; }
            set { _oAuthPMessage = value; }
        }

        public Confirmation ConfirmationWindow
        {
            get { return _confirmationWindow; }
            set { _confirmationWindow = value; }
        }

        public bool IsIDSDone
        {
            get
            {
                return _isIDSDone;
            }

            // Acts only when the value changes: setting true twice requests the IDP token once,
            // and setting false when already false does not close the windows. The change notice
            // is raised either way.
            set
            {
                if (_isIDSDone != value)
                {
                    _isIDSDone = value;
                    if (_isIDSDone)
                    {
                        SetUpIDPOAuth();
                    }
                    else
                    {
                        EndProgressMessage();
                    }
                }
                
                NotifyPropertyChanged("IsIDSDone");
            }
        }

        public bool IsSyncCancelled
        {
            get
            {
                return _isSyncCancelled;
            }

            set
            {
                _isSyncCancelled = value;

                NotifyPropertyChanged("IsSyncCancelled");
            }
        }


        public bool IsSyncCompleted
        {
            get
            {
                return _isSyncCompleted;
            }

            // Cleared by OnRetrySyncCommandExecuted and StartSyncMgrInternal before a sync; once
            // true, SyncTimerTicked stops its timer on the next tick and the bw_DoWork loop ends.
            set
            {
                _isSyncCompleted = value;

                NotifyPropertyChanged("IsSyncCompleted");
            }
        }


        public bool IsTemplateUploadInProgress
        {
            get
            {
                return _isTemplateUploadInProgress;
            }

            set
            {
                _isTemplateUploadInProgress = value;

                NotifyPropertyChanged("IsTemplateUploadInProgress");
            }
        }

        public long SyncErrorId
        {
            get
            {
                return _syncErrorId;
            }

            set
            {
                _syncErrorId = value;

                NotifyPropertyChanged("SyncErrorId");
            }
        }

        public string SyncErrorMessage
        {
            get
            {
                return _syncErrorMessage;
            }

            set
            {
                _syncErrorMessage = value;
            }
        }

        public bool IsSyncCompletedWithError
        {
            get
            {
                return _isSyncCompletedWithError;
            }

            set
            {
                _isSyncCompletedWithError = value;

                // The outcome is handled only while a sync is in progress and IsSyncCompleted is
                // already true, so the host must set IsSyncCompleted first; the reset to false in
                // StartSyncMgrInternal does nothing here because IsSyncCompleted was cleared just
                // before it.
                if (_isSyncInProgress && _isSyncCompleted)
                {
                    if (_isSyncCompletedWithError)
                    {
                        string debugStr = "";
                        HasSetUpError = true;
                        // A cancelled sync gets the cancel label and tracking; any other failure
                        // gets the error label.
                        if (_isSyncCancelled)
                        {
                            debugStr = "Sync Cancelled";
                            DoTracking(OmnitureTracking.AccessPoint.SyncMgrSetupCancelled);
                        }
                        else
                        {
                            debugStr = "Sync error";
                            DoTracking(OmnitureTracking.AccessPoint.SyncMgrSetupFail);
                            // A non-zero SyncErrorId means the host reported an id, so the id and
                            // message are tracked; zero means it gave none and a fixed label is
                            // tracked instead.
                            if (SyncErrorId != 0)
                            {
                                DoTracking("SyncManagerErrorId_" + SyncErrorId);
                                DoTracking("SyncManagerErrorMessage_" + SyncErrorMessage);
                            }
                            else
                            {//sync manager not responding

                                DoTracking("SyncManagerErrorId_" + "SyncDisabledOrOtherReasons");
                            }
                        }

                        // Marks only the first not-activated item that passes isQBC and refreshes
                        // both views so it shows the error; items already in the activated view
                        // are not touched.
                        foreach (ApplicationItem appItem in GroupedNotActivatedItemsView)
                        {
                            if (isQBC(appItem))
                            {
                                appItem.AppState = ApplicationStates.SyncError;
                                appItem.ErrorText = debugStr;
                                GroupedNotActivatedItemsView.Refresh();
                                GroupedActivatedItemsView.Refresh();
                                break;
                            }
                        }

                    }
                    else
                    {
                        DoTracking(OmnitureTracking.AccessPoint.SyncMgrSetupSucceed);
                        // Success marks the item complete here only when template upload is not in
                        // progress and HasQBConnect is already true; when the upload is still
                        // running, the item is left as it is by this setter.
                        if (!IsTemplateUploadInProgress && HasQBConnect)
                        {
                            foreach (ApplicationItem appItem in GroupedNotActivatedItemsView)
                            {
                                if (isQBC(appItem))
                                {
                                    appItem.AppState = ApplicationStates.SetupComplete;
                                    // The item is queued and a one-shot three-second timer started
                                    // for it; each refreshTimer_Tick dequeues one item, so every
                                    // enqueue needs its own timer, and the item reaches the
                                    // activated view about three seconds later.
                                    ToBeRefreshedAppItems.Enqueue(appItem);
                                    DispatcherTimer refreshTimer = new DispatcherTimer();
                                    refreshTimer.Interval = TimeSpan.FromSeconds(3);
                                    refreshTimer.Tick += new EventHandler(refreshTimer_Tick);
                                    refreshTimer.Start();
                                    appItem.IsReadyToBeSetup = true;
                                    break;
                                }
                            }
                        }
                    }
                    //for Sync mgr tracking
                    if (!_isDataProtectInProgress && !_isTemplateUploadInProgress && !_isQBDocManInProgress)
                    {
                        TrackFirstTry();
                    }
                }

                NotifyPropertyChanged("IsSyncCompletedWithError");
            }
        }


        public bool HasIDPOAuthError
        {
            get
            {
                return _hasIDPError;
            }

            set
            {
                _hasIDPError = value;

                NotifyPropertyChanged("HasIDPOAuthError");
            }
        }


        public bool HasIDSOAuthError
        {
            get
            {
                // Reads _hasQBConnectError; there is no separate IDS field.
                return _hasQBConnectError;
            }

            set
            {
                _hasQBConnectError = value;

                NotifyPropertyChanged("HasIDSOAuthError");
            }
        }


        public bool HasQBDocManError
        {
            get
            {
                return _hasQBDocManError;
            }

            set
            {
                _hasQBDocManError = value;

                NotifyPropertyChanged("HasQBDocManError");
            }
        }

        public bool HasSyncMgrOAuthError
        {
            get
            {
                return _hasSyncMgrCheckError;
            }

            set
            {
                _hasSyncMgrCheckError = value;

                NotifyPropertyChanged("HasSyncMgrOAuthError");
            }
        }

        public bool HasAssociatedWithOtherCompanyFile
        {
            get
            {
                return _hasAssociatedWithOtherCompanyFile;
            }

            set
            {
                _hasAssociatedWithOtherCompanyFile = value;

                NotifyPropertyChanged("HasAssociatedWithOtherCompanyFile");
            }
        }

        public bool HasSetUpError
        {
            get
            {
                return _hasSetUpError;
            }

            set
            {
                // Set true by each failing setup path in this class, and nothing here sets it back
                // to false; unlike most flags it raises no change notice.
                _hasSetUpError = value;
            }
        }

        public bool HasNotProvisioned
        {
            get
            {
                return _hasNotProvisioned;
            }

            set
            {
                _hasNotProvisioned = value;

                NotifyPropertyChanged("HasNotProvisioned");
            }
        }

        public bool HasDiffRealmId
        {
            get
            {
                return _hasDiffRealmId;
            }

            set
            {
                _hasDiffRealmId = value;

                NotifyPropertyChanged("HasDiffRealmId");
            }
        }

        /// <summary>
        /// The information we need to call the API to login to the IPP service
        /// for a subscription app
        /// </summary>
        public string IDPDBId
        {
            get
            {
                // Taken by ChooseNewApp from the InstanceAppID of the item whose ApplicationID
                // equals IDPMasterDBId; InvokeIDPSetup needs it non-empty.
                return _idpDBId;
            }

            set
            {
                _idpDBId = value;
            }
        }


        /// <summary>
        /// The tokens for syncmgr.exe url
        /// </summary>
        public OAuthKeys SyncMgrKeys
        {
            // Set through SetUpOAuthTokens with type 2 and saved under the same number;
            // StartSyncMgrInternal needs it non-null and hands its name-value pairs to the host.
            get
            {
                return _syncMgrKeys;
            }

            set
            {
                _syncMgrKeys = value;
            }
        }


        /// <summary>
        /// The tokens for IDS to upload templates
        /// </summary>
        public OAuthKeys IDSKeys
        {
            // Type 3 in SetUpOAuthTokens; used to sign the template upload header for
            // IDSTemplateUploadURL plus IPPRealm.
            get
            {
                return _idsKeys;
            }

            set
            {
                _idsKeys = value;
            }
        }


        /// <summary>
        /// The tokens for IDP API 
        /// </summary>
        public OAuthKeys IDPKeys
        {
            // Type 4 in SetUpOAuthTokens; InvokeIDPSetup needs it non-null, and its six parts are
            // passed one by one to QBPerformAuthenticatedSetup.
            get
            {
                return _idpKeys;
            }

            set
            {
                _idpKeys = value;
            }
        }

        /// <summary>
        /// key to access lp entitlement checker
        /// </summary>
        public OAuthKeys LpEntCheckerKeys
        {
            // Type 0; when present, HasCheckerOAuth is true and entitlement checks use the OAuth
            // URL signed with these keys instead of the license URL.
            get
            {
                return _lpEntCheckerKeys;
            }

            set
            {
                _lpEntCheckerKeys = value;
            }
        }

        /// <summary>
        /// key to access login lp
        /// </summary>
        public OAuthKeys LpLoginKeys
        {
            // Type 1; when present, GetSubScriptionDate signs its billing-status request with
            // these keys.
            get
            {
                return _lpLoginKeys;
            }

            set
            {
                _lpLoginKeys = value;
            }
        }

        /// <summary>
        /// For launch pad initial setup, we need to get user's attention window focus
        /// we may not need to set parent if we are figuring another way to do this
        /// </summary>
        public IntPtr QBParent
        {
            // Used as owner handle for dialogs through WindowInteropHelper so they stay in front
            // of the host window.
            get { return _qbParent; }
            set { _qbParent = value; }
        }

        public IntPtr WpfWindow
        {
            get { return _wpfWindow; }
            set { _wpfWindow = value; }
        }


        public LaunchPadState CurrentState
        {
            get { return _launchPadState; }
            set { _launchPadState = value; }
        }

        #endregion
        #region Additional event handler signatures

        /// <summary>
        /// Declares the Completed event handler types.
        /// </summary>
        public event EventHandler<ExecutedCommandEventArgs> QBAppLaunchPadCommandExecuted;

        public event RoutedEventHandler QBAppLaunchPadLoadDataExecuted;

        public event RoutedEventHandler QBAppLaunchPadInitPositionExecuted;

        #endregion

        #region Additional Methods
        internal void RaiseLoadData()
        {
            // Each raise helper checks for subscribers first, because invoking an event with no
            // handlers would throw a null reference exception.
            if( QBAppLaunchPadLoadDataExecuted != null )
                QBAppLaunchPadLoadDataExecuted(this, new RoutedEventArgs());
        }

        internal void RaiseSetupPosition()
        {
            if (QBAppLaunchPadInitPositionExecuted != null)
                QBAppLaunchPadInitPositionExecuted(this, new RoutedEventArgs());
        }

        internal void RaiseCommandExecuted(object item, CommandKind command)
        {
            // The item, not the view model, is passed as sender, with the command kind carried in
            // the event arguments.
            if (QBAppLaunchPadCommandExecuted != null)
                QBAppLaunchPadCommandExecuted(item, new ExecutedCommandEventArgs(command));
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { _errorMessage = value; }

        }

        public string AppId
        {
            get { return _appId; }
            set { _appId = value; }

        }
        public QBSKU CurrentQBSKU
        {
            get { return _currentQBSKU; }
        }

        public void SetSKU(int skuID)
        {
            // Any int is accepted: SetSKU(3) gives kPAP, while 2 (kQBConnect) or a value outside 0
            // to 3 leaves IPPAppDBId on its CarePlusMonDBId fallback.
            _currentQBSKU = (QBSKU)skuID;
        }

        /// <summary>
        /// Callback to return asynchronous response from AppCenter
        /// </summary>
        /// <param name="a"></param>
        public void RespCallback(IAsyncResult a)
        {
            // Completion callback for an asynchronous request whose AsyncState is the
            // HttpWebRequest itself; it reads the whole body as text and then follows the
            // synchronous CheckEntitlement path with the alert allowed.
            HttpWebRequest Req = (HttpWebRequest)a.AsyncState;

            HttpWebResponse Resp = (HttpWebResponse)Req.EndGetResponse(a);
            string output = "";
            bool bRes = false;

            if (Req != null && Resp != null)
            {
                using (Stream sData = Resp.GetResponseStream())
                {
                    StreamReader s = new StreamReader(sData);
                    output = s.ReadToEnd();
                    bRes = true;
                }
            }

            // lp server is responsible for returing null response
            if (bRes && !string.IsNullOrEmpty(output))
            {
                // An empty body or text that does not deserialize means nothing is reported, so
                // the status is not saved and Cleanup is not run.
                bRes = LoadResponseXML(true, output);

                if (bRes)
                {
                    bool somethingNew = false;
                    
                    // When the user continues from the alert the launch pad window stays open, so
                    // status saving and Cleanup are skipped and the singleton's collections stay
                    // in place.
                    if (FoundNewApp())
                    {
                        IsAutoDetect = false;
                       somethingNew = LaunchAndHandleAlert();
                    }
                    if (!somethingNew)
                    {
                        // Saves the server time from the response and the reminder choice, then
                        // resets the singleton so the next check starts from a new instance.
                        ProxyToQB.SaveLaunchPadStatus(false, true, LastCheckServerTimeFromServer, ReminderMe);
                        Cleanup();
                    }
                }
            }

            DebugTiming("End check entitlement: ");

            DebugTiming("response: " + output);
        }

        public bool HasLoginOAuth
        {
            get
            {
                // Presence of the login keys is the only test; their contents are not checked.
                if (LpLoginKeys == null)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// indicate we have lp entitlement checker key 
        /// </summary>
        public bool HasCheckerOAuth
        {
            get
            {
                if (LpEntCheckerKeys == null)
                {
                    return false;
                }
                return true;
            }
        }


        public string BundleRealm
        {
            get
            {
                return _bundleRealm;
            }
        }

        public bool IsAutoDetect
        {
            get
            {
                return _isAutoDetect;
            }

            set
            {
                _isAutoDetect = value;
            }
        }

        public string GetIPPTrackingStr()
        {
            string result = "";
                
            if (IsAutoDetect)
            {
                result = kIPPTrackingAutoDetectStr;
            }
            else
            {
                result = kIPPTrackingMenuAccessStr;
            }

            return result;
        }

        /// <summary>
        /// can run puluse check
        /// </summary>
        /// <returns></returns>
        public bool CanRunPulseCheck()
        {
            // True only when the pulse-check endpoint answers with XML that deserializes to
            // PulseCheckResponse with PulseCheckEnabled set; no answer, an empty body or bad XML
            // give false, and CheckEntitlement then stops before sending any entitlement request.
            string response = "";
            bool bRes = InternetConnection.ConnectTo(UrlToPulseCheck, null, ref response);
            if ( !bRes || string.IsNullOrEmpty(response))
            {
                return false;
            }

            try
            {
                System.IO.TextReader reader = new System.IO.StringReader(response);
                XmlSerializer ser = new XmlSerializer(typeof(PulseCheckResponse));
                PulseCheckResponse checkResp = (PulseCheckResponse)ser.Deserialize(reader);

                if (checkResp != null && checkResp.PulseCheckEnabled)
                {
                    return true;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        public void CheckEntitlement(bool isAsync)
        {
            // Shorthand that keeps the autodetect alert enabled.
            CheckEntitlement(isAsync, true);
        }

        public string GetSubScriptionDate(ApplicationItem app)
        {
            // Asks the IPP server for the billing status of the item's instance and returns the
            // subscription start date as yyyyMMdd, or an empty string for a null item, no answer,
            // a missing element or a value that is not a number.
            string result = "";

            if (app == null)
            {
                return result;
            }

            // The URL carries the host, the item's InstanceAppID and the app token for its master
            // id; GetAppTokenFromMasterAppId gives an empty token for ids that are not IDP, QAD or
            // QBC.
            string apifmt = "{0}/db/{1}?act=API_GetBillingStatus&apptoken={2}";
            string getBillingStatusApi = string.Format(apifmt, URLIPPServer, app.InstanceAppID, GetAppTokenFromMasterAppId(app.ApplicationID));
            // Signed with the login keys when they exist; otherwise the request goes out unsigned
            // and result is filled through the ref parameter.
            if (LpLoginKeys != null)
            {
                result = IPPOAuthUtils.HttpGetWithOAuthFromKey(Instance.LpLoginKeys, getBillingStatusApi);
            }
            else
            {
                InternetConnection.ConnectTo(getBillingStatusApi, null, ref result);
            }

            if (!string.IsNullOrEmpty(result))
            {                
                try
                {
                    XmlDocument responseXML = new XmlDocument();
                    // A null XmlResolver stops the document from fetching external resources while
                    // the response is loaded.
                    responseXML.XmlResolver = null;
                    responseXML.LoadXml(result);

                    XmlNodeList startDateElement = responseXML.GetElementsByTagName("subscriptionStartDate");
                    // An empty element list makes index 0 throw, which the catch turns into an
                    // empty result.
                    string startDateInMillionSec = startDateElement[0].InnerText;

                    // The value counts milliseconds from the Unix epoch at UTC: 0 formats as the
                    // epoch day itself, and 86400000 as the day after it.
                    DateTime originUtcDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                    // ToUniversalTime leaves a value already marked Utc unchanged, so the epoch
                    // stays at midnight UTC.
                    originUtcDateTime = originUtcDateTime.ToUniversalTime();
                    originUtcDateTime = originUtcDateTime.AddMilliseconds(Convert.ToDouble(startDateInMillionSec));
                    
                    result = originUtcDateTime.ToString("yyyyMMdd");
                }
                catch (Exception)
                {
                    result = "";
                }
            }
            return result;
        }

        public void CheckEntitlement(bool isASync, bool showAutoDetectDialog)
        {
            // This call comes before the pulse check, so it happens even when the method returns
            // right after.
            ProxyToQB.LoadingLaunchPadStatus();

            if (!CanRunPulseCheck())
            {
                return;
            }
            // Fills the supported-app map on the first call; FoundNewApp depends on it through
            // IsSupportedApp and finds no supported ids while it is empty.
            SetupDefaultSupportedApp();
            DebugTiming("Begin check entitlement: ");
            // The URL is fixed here from the current keys, Realm, LicenseInfo, EmailAddress and
            // LastCheckServerTime.
            string checkUrl = CheckAccountEntitlementsUrl;
            try
            {
                if (isASync)
                {
                    MessageBox.Show("not finished yet!!!");
                }
                else
                {
                    string response = "";
                    bool bRes = false;
                    try
                    {
                        // With checker keys the OAuth URL is fetched signed; otherwise the license
                        // URL is fetched plainly. Which path was used is tracked only when the
                        // alert may be shown.
                        if (HasCheckerOAuth)
                        {
                            response = IPPOAuthUtils.HttpGetWithOAuthFromKey(LpEntCheckerKeys, checkUrl);
                            if (showAutoDetectDialog)
                            {
                                DoTracking("CheckEntitlementWithOAuth");
                            }
                        }
                        else
                        {
                            InternetConnection.ConnectTo(checkUrl, null, ref response);
                            if (showAutoDetectDialog)
                            {
                                DoTracking("CheckEntitlementWithNoOAuth");
                            }
                        }

                        // Bad or empty text leaves CheckEntitlementResponse at its previous value
                        // and skips the rest, status saving included.
                        bRes = LoadResponseXML(true, response);
                        if (bRes)
                        {
                            bool somethingNew = false;

                            // somethingNew decides whether status is saved and the singleton
                            // cleared. With showAutoDetectDialog false it is set true on both
                            // branches, so that path never saves or cleans up; with it true, it is
                            // true only when the user continues from the alert.
                            if (FoundNewApp())
                            {
                                IsAutoDetect = false;
                                if (showAutoDetectDialog)
                                {
                                    somethingNew = LaunchAndHandleAlert();
                                }
                                else
                                {
                                    somethingNew = true;
                                }
                            }
                            else if (!showAutoDetectDialog)
                            {
                                somethingNew = true;
                            }

                            if (!somethingNew)
                            {
                                ProxyToQB.SaveLaunchPadStatus(false, true, LastCheckServerTimeFromServer, ReminderMe);
                                Cleanup();
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Errors from the request or from the alert flow are shown in a message
                        // box and end the check without saving status.
                        MessageBox.Show(e.Message);
                    }
                }
            }
            catch (Exception)
            {

            }
            DebugTiming("End check entitlement: ");

        }

        public bool LoadResponseXML(bool isEntitlement, string respStr)
        {
            // Deserializes into CheckEntitlementResponse when isEntitlement is true and into
            // SignInResponse otherwise. Any failure, null text included, returns false, and the
            // target keeps its previous value because assignment happens only after Deserialize
            // returns.
            bool bResult = false;
            try
            {
                System.IO.TextReader reader = new System.IO.StringReader(respStr);
                if (isEntitlement)
                {
                    XmlSerializer ser = new XmlSerializer(typeof(EntitlementsResponse));
                    CheckEntitlementResponse = (EntitlementsResponse)ser.Deserialize(reader);
                }
                else
                {
                    XmlSerializer ser = new XmlSerializer(typeof(InProductSetupResponse));
                    SignInResponse = (InProductSetupResponse)ser.Deserialize(reader);
                }
                bResult = true;
            }
            catch (Exception)
            {

            }

            return bResult;
        }

        public bool HasNewBundle(Utils.IPPResponseV1.Application app)
        {
            // True only for an active subscription to PremierPlusDBId, ProPlusDBId or QBConnetDBId
            // that has no company file name yet.
            bool bHasBundle = false;

            if (app == null || !app.SubscriptionActive)
            {
                return bHasBundle;
            }

            if (app.MasterAppId == PremierPlusDBId || app.MasterAppId == ProPlusDBId || app.MasterAppId == QBConnetDBId)
            {
                if (string.IsNullOrEmpty(app.CompanyFileName))
                {
                    bHasBundle = true;
                }
            }
            return bHasBundle;
        }

        public bool DoesAppNeedsQBPostProcess(Utils.IPPResponseV1.Application app)
        {
            // Looks up AppInfoMap by app.AppId. Bundles give false; an app needing sync gives true
            // whenever Realm is empty, while with Realm known a sync-only app gives false and a
            // setup app goes to the per-kind checks below. Apps that are null, inactive or missing
            // from the map give false.
            bool bPostProcess = false;

            if (app == null || !app.SubscriptionActive)
            {
                return bPostProcess;
            }

            // check if app is in the map, if so, use its properties
            AppInfo currAppInfo = AppInfoMap.getApp(app.AppId);
            if (currAppInfo != null)
            {
                if (currAppInfo.IsBundle)
                {
                    return bPostProcess;
                }
                else if (currAppInfo.NeedsSync && !currAppInfo.NeedsSetup && !string.IsNullOrEmpty(Realm))
                {
                    bPostProcess = false;
                    return bPostProcess;
                }
                else if (currAppInfo.NeedsSync && string.IsNullOrEmpty(Realm))
                {
                    bPostProcess = true;
                    return bPostProcess;
                }
                else if (currAppInfo.NeedsSetup)
                {
                    if (isQAD(app.MasterAppId))
                    {
                        // A new QAD subscription counts only when it shares a realm with an
                        // entitlement entry that AppInfoMap marks as a bundle; with no such entry
                        // it gives false.
                        if (string.IsNullOrEmpty(app.CompanyFileName) && !HasQBDocMan)
                        {
                            // This is newly subscribed app, need to check if this app is bundled with QBConnect or DataProtect
                            // if bundled, already activated ,no other post proccess;
                            string appId = GetBundleMasterAppId(app);
                            if (!string.IsNullOrEmpty(appId))
                            {
                                AppInfo bundleAppInfo = AppInfoMap.getApp(appId);
                                if (bundleAppInfo != null && bundleAppInfo.IsBundle)
                                {
                                    bPostProcess = true;
                                }
                            }                            
                        }
                    }
                    else if (isIDP(app.MasterAppId))
                    {
                        if (string.IsNullOrEmpty(app.CompanyFileName) && !HasDataProtect)
                        {
                            // This is newly subscribed app, need to check if this app is bundled with QBConnect or DataProtect
                            // if bundled, already activated ,no other post proccess;
                            string appId = GetBundleMasterAppId(app);
                            // Unlike the QAD and QBC branches, an IDP subscription with no
                            // matching bundle entry still needs post-processing.
                            if (string.IsNullOrEmpty(appId))
                            {
                                bPostProcess = true;
                            }
                            else
                            {
                                AppInfo bundleAppInfo = AppInfoMap.getApp(appId);
                                if (bundleAppInfo != null && bundleAppInfo.IsBundle)
                                {
                                    bPostProcess = true;
                                }
                            }
                        }
                    }
                    else if (isQBC(app.MasterAppId))
                    {
                        if (string.IsNullOrEmpty(app.CompanyFileName) && !HasQBConnect)
                        {
                            // This is newly subscribed app, need to check if this app is bundled with QBConnect or DataProtect
                            // if bundled, already activated ,no other post proccess;
                            string appId = GetBundleMasterAppId(app);
                            if (!string.IsNullOrEmpty(appId))
                            {
                                AppInfo bundleAppInfo = AppInfoMap.getApp(appId);
                                if (bundleAppInfo != null && bundleAppInfo.IsBundle)
                                {
                                    bPostProcess = true;
                                }
                            }                           
                        }
                    }
                }
            }

            return bPostProcess;
        }

        public string GetBundleMasterAppId(Utils.IPPResponseV1.Application currApp)
        {
            string appId = "";
            // Needs CheckEntitlementResponse already loaded. Returns the master id of the first
            // entry on the same non-empty realm whose name contains the case-sensitive text
            // Bundle, or an empty string when none does.
            foreach (Utils.IPPResponseV1.Application app in CheckEntitlementResponse.Applications)
            {
                // company file might be not the same
                if (!string.IsNullOrEmpty(app.RealmId) && app.RealmId == currApp.RealmId && app.AppName.Contains("Bundle"))
                {
                    appId = app.MasterAppId;
                    break;
                }
            }
            return appId;
        }

        public bool DoesAppNeedsQBPostProcess(ApplicationItem app, ref bool isBundle, ref string bundleName)
        {
            // Same map lookup as the overload above but by ApplicationID, with bundles reported
            // through the ref parameters. For setup apps the answer is just whether that kind's
            // service is still off, with no bundle lookup; ChooseNewApp stores the negation in
            // IsActivated.
            bool bPostProcess = false;
            
            isBundle = false;
            bundleName = "";

            if (app == null)
            {
                return bPostProcess;
            }

            // check if app is in the map, if so, use its properties
            AppInfo currAppInfo = AppInfoMap.getApp(app.ApplicationID);
            if (currAppInfo != null) 
            {
                if (currAppInfo.IsBundle)
                {
                    isBundle = true;
                    bundleName = app.ApplicationName;
                    return bPostProcess;
                }
                else if (currAppInfo.NeedsSync && !currAppInfo.NeedsSetup && !string.IsNullOrEmpty(Realm))
                {
                    bPostProcess = false;
                    return bPostProcess;
                }
                else if (currAppInfo.NeedsSync && string.IsNullOrEmpty(Realm))
                {
                    bPostProcess = true;
                    return bPostProcess;
                }
                else if (currAppInfo.NeedsSetup)
                {
                    if (isQAD(app.ApplicationID) && !HasQBDocMan)
                    {
                        bPostProcess = true;
                        return bPostProcess;
                    }
                    else if (isIDP(app.ApplicationID) && !HasDataProtect)
                    {
                        bPostProcess = true;
                        return bPostProcess;
                    }
                    else if (isQBC(app.ApplicationID) && !HasQBConnect)
                    {
                        bPostProcess = true;
                    }
                }
            }
            return bPostProcess;
        }

        /// <summary>
        /// Check if the master app id is one of the supported apps
        /// </summary>
        public bool IsAppSupported(string masterAppId)
        {
            // Accepts 15 master ids for the current server flags; IDPMasterDBId and CCPPDBId are
            // not among them, whereas SetupDefaultSupportedApp also registers IDPMasterDBId.
            bool bSupported = false;

            if (masterAppId == PAPDBId || masterAppId == PremierPlusDBId || masterAppId == ProPlusDBId ||
                masterAppId == QBConnetDBId || masterAppId == ProPlusAnnDBId || masterAppId == PremierPlusAnnDBId ||
                masterAppId == CarePlusAnnDBId || masterAppId == CarePlusMonDBId || masterAppId == MobilePlusAnnDBId ||
                masterAppId == MobilePlusMonDBId || masterAppId == BlazeProPlusAnnMasterDbId || masterAppId == BlazeProPlusMonMasterDbId ||
                masterAppId == BlazePrePlusAnnMasterDbId || masterAppId == BlazePrePlusMonMasterDbId || masterAppId == CarePlusPAMasterDbId)
            {
                bSupported = true;
            }
            return bSupported;
        }

        /// <summary>
        /// Look through the entitlement response for newly subscribed apps
        /// </summary>
        public bool FoundNewApp()
        {
            // Walks active entitlements with no company file yet, adding detected bundles to
            // LaunchpadNewApps and their member apps to LaunchpadAutoDetectedApps, skipping
            // entries already present. Supported ids count as found directly; IDP entries count
            // only when BillingPlan marks the plan for autodetect.
            bool bFound = false;

            if (CheckEntitlementResponse == null)
            {
                return bFound;
            }

            try
            {
                // Format s gives a sortable yyyy-MM-ddTHH:mm:ss string; the setter ignores an
                // empty value, and a failure here leaves the earlier time.
                LastCheckServerTimeFromServer = CheckEntitlementResponse.ServerTime.ToString("s");
            }
            catch (Exception)
            {
            }

            foreach (Utils.IPPResponseV1.Application app in CheckEntitlementResponse.Applications)
            {
                if (app.SubscriptionActive)
                {
                    bool isNewApp = false;
                    bool checkPlan = true;

                    // An entitlement that already names a company file is taken as set up and
                    // skipped.
                    if (string.IsNullOrEmpty(app.CompanyFileName))
                    {
                        // An IDP entitlement is only flagged as new here; whether it counts as
                        // found is left to the plan checks below.
                        if (isIDP(app.MasterAppId) && IsSupportedApp(app.MasterAppId) && !HasDataProtect)
                        {
                            isNewApp = true;
                        }
                        else if (!HasDataProtect || !HasQBConnect || !HasQBDocMan)
                        {
                            // Reached when any of the three services is still off; a supported id
                            // is counted as found at once and skips the plan checks.
                            string masterAppId = app.MasterAppId;
                            if (IsSupportedApp(masterAppId))
                            {
                                checkPlan = false;
                                isNewApp = true;
                                bFound = true;

                                // The bundle is added only if the dictionary knows the id and it
                                // is not already listed, so repeated checks do not duplicate it.
                                // Its BundleItems come from bundleAppListDictionary under the same
                                // key, and IsBundle is true when that list is non-empty.
                                if (Constants.appDictionary.ContainsKey(masterAppId) && !LaunchpadNewApps.Contains(Constants.appDictionary[masterAppId]))
                                {
                                    ApplicationItem bundleItem = Constants.appDictionary[masterAppId];
                                    bundleItem.BundleItems = Constants.bundleAppListDictionary[masterAppId];
                                    bundleItem.IsBundle = bundleItem.BundleItems.Count > 0;
                                    LaunchpadNewApps.Add(bundleItem);

                                    // Member apps already listed are skipped, and so is any member
                                    // whose name equals the fixed name tested against a service
                                    // that is already on; for example, with HasQBDocMan true the
                                    // member matching the name tested with it is left out while
                                    // the other two are still added.
                                    foreach (ApplicationItem item in Constants.bundleAppListDictionary[masterAppId])
                                    {
                                        if (LaunchpadAutoDetectedApps.Contains(item))
                                        {
                                            continue;
                                        }

                                        // skip the apps that are already turned on
                                        if ((!item.ApplicationName.Equals("QuickBooks Connect") || !HasQBConnect) &&
                                            (!item.ApplicationName.Equals("QuickBooks Attached Documents") || !HasQBDocMan) &&
                                            (!item.ApplicationName.Equals("Intuit Data Protect") || !HasDataProtect))
                                        {
                                            // Each kept member records the name of the bundle it
                                            // came from.
                                            item.BundleName = Constants.appDictionary[masterAppId].ApplicationName;
                                            LaunchpadAutoDetectedApps.Add(item);
                                        }
                                    }
                                }
                            }
                        }

                        // checkPlan is still true only on the IDP path, so the plan checks run
                        // only for IDP entitlements.
                        if (isNewApp && checkPlan)
                        {
                            if (BillingPlan.isAlaCarteIDP(app.PlanId, IsRTB) || BillingPlan.isCCPP(app.PlanId, IsRTB))
                            {
                                // A CCPP or a la carte IDP plan counts only when BillingPlan also
                                // marks it for autodetect on the current server.
                                if (BillingPlan.isAutoDetect(app.PlanId, IsRTB))
                                {
                                    bFound = true;

                                    // A CCPP plan adds the fixed CCPP bundle and all its members;
                                    // an a la carte IDP plan adds a new item that wraps the shared
                                    // IDP entry as a one-member bundle, with ApplicationID set to
                                    // the subscribed master id, and puts the shared entry in the
                                    // auto-detected list.
                                    if (BillingPlan.isCCPP(app.PlanId, IsRTB) && Constants.appDictionary.ContainsKey(CCPPDBId) && !LaunchpadNewApps.Contains(Constants.appDictionary[CCPPDBId]))
                                    {
                                        LaunchpadNewApps.Add(Constants.appDictionary[CCPPDBId]);
                                        foreach (ApplicationItem item in Constants.bundleAppListDictionary[CCPPDBId])
                                        {
                                            if (!LaunchpadAutoDetectedApps.Contains(item))
                                            {
                                                LaunchpadAutoDetectedApps.Add(item);
                                            }
                                        }
                                    }
                                    else if (BillingPlan.isAlaCarteIDP(app.PlanId, IsRTB) && Constants.autoDetectedApps.ContainsKey("IDP") && !LaunchpadNewApps.Contains(Constants.autoDetectedApps["IDP"]))
                                    {
                                        ApplicationItem idpItem = Constants.autoDetectedApps["IDP"];
                                        ApplicationItem newAppItem = new ApplicationItem(idpItem.RealmID, idpItem.BizProfileName, idpItem.ApplicationID, idpItem.InstanceAppID, idpItem.ApplicationName, idpItem.BundleName, idpItem.IsActivated, idpItem.IsChecked, false);
                                        newAppItem.EstimateTime = idpItem.EstimateTime;
                                        List<ApplicationItem> bundleItems = new List<ApplicationItem>();
                                        bundleItems.Add(idpItem);
                                        newAppItem.BundleItems = bundleItems;
                                        newAppItem.ApplicationID = app.MasterAppId;
                                        LaunchpadNewApps.Add(newAppItem);

                                        if (!LaunchpadAutoDetectedApps.Contains(idpItem))
                                        {
                                            LaunchpadAutoDetectedApps.Add(idpItem);
                                        }
                                    }
                                }
                            }

                            // On QALAB an entitlement that did not count yet may still count when
                            // BillingPlan.isAutoDetect accepts its plan with the RTB argument
                            // forced to true.
                            if (!bFound && IsQALAB)
                            {
                                bFound = BillingPlan.isAutoDetect(app.PlanId, true);
                            }
                        }
                    }
                }
            }

            // The final answer follows LaunchpadNewApps: empty forces false, and a non-empty list,
            // which may hold items from earlier calls, refreshes the alert list even when this
            // call returns false.
            if (LaunchpadNewApps.Count == 0)
            {
                bFound = false;
            }
            else
            {
                UpdateNewAppsUIToBeDisplay(NumOfNewBundleDisplayInNewAppsDialog);
            }
            return bFound;
        }

        /// <summary>
        /// Show the new app alert and return the button the user selected
        /// </summary>
        public NewAppMessageBox.ButtonSelectedType LaunchAlert()
        {
            // Tracks the page and then each new app by name, and sets IsAutoDetect so later login
            // URLs carry the autodetect tracking string.
            string pageName = "AutoDetectedApps";
            DoTracking(pageName);
            IsAutoDetect = true;

            foreach (ApplicationItem appItem in LaunchpadNewApps)
            {
                DoTracking(pageName, appItem.ApplicationName);
            }

            NewAppMessageBox.ButtonSelectedType buttonSelected = NewAppMessageBox.ButtonSelectedType.kNone;
            // SetPlanName fills the bound text before the dialog opens; the dialog type is then
            // picked from the first displayed item.
            SetPlanName();

            if (IsCCPPOrIDPInFirstApp())
            {
                NewAppMessageBoxIDP idpMsgBox = new NewAppMessageBoxIDP();
                WindowInteropHelper helper = new WindowInteropHelper(idpMsgBox);
                helper.Owner = QBParent;
                idpMsgBox.ShowDialog();
                buttonSelected = idpMsgBox.ButtonSelected;
            }
            else
            {
                NewAppMessageBoxBundle bundleMsgBox = new NewAppMessageBoxBundle();
                WindowInteropHelper helper = new WindowInteropHelper(bundleMsgBox);
                helper.Owner = QBParent;
                bundleMsgBox.ShowDialog();
                buttonSelected = bundleMsgBox.ButtonSelected;
            }

            return buttonSelected;
        }

        /// <summary>
        /// Show the new app alert and open the launch pad if the user continues
        /// </summary>
        public bool LaunchAndHandleAlert()
        {
            // Continue opens the launch pad without waiting for it and returns true, which tells
            // callers to skip status saving and Cleanup; no thanks clears ReminderMe, remind me
            // sets it, and kNone leaves it unchanged.
            bool bLaunched = false;
            NewAppMessageBox.ButtonSelectedType buttonSelected = LaunchAlert();

            switch (buttonSelected)
            {
                case NewAppMessageBox.ButtonSelectedType.kContinue:
                    LaunchPadMain launchPad = new LaunchPadMain();
                    launchPad.QBParent = QBParent;
                    launchPad.ShowPreActivationWindow = false;
                    launchPad.Show();
                    ReminderMe = true;
                    bLaunched = true;
                    break;
                case NewAppMessageBox.ButtonSelectedType.kNoThanks:
                    ReminderMe = false;
                    break;
                case NewAppMessageBox.ButtonSelectedType.kReminderMe:
                    ReminderMe = true;
                    break;
            }

            return bLaunched;
        }

        private DetailMessageBox.LPErrorTypes verifyRealmAndCoName(bool isSubscribed, string bundleRealm, string bundleCompanyName)
        {
            // Checks in order: inactive subscription, missing realm, realm mismatch when Realm is
            // known, then company name when Realm is empty. Realm A with bundle realm B gives
            // kMismatchProfile; with Realm empty, bundle company X and CompanyName Y give
            // kAssociateWithOtherCompany. A matching realm skips the name check.
            DetailMessageBox.LPErrorTypes errorType = DetailMessageBox.LPErrorTypes.kNoErrorType;

            if (!isSubscribed)
            {
                return DetailMessageBox.LPErrorTypes.kInactiveSubscription;
            }

            if (string.IsNullOrEmpty(bundleRealm))
            {
                errorType = DetailMessageBox.LPErrorTypes.kNotProvisioned;
            }
            else if (!string.IsNullOrEmpty(Realm))
            {
                if (Realm != bundleRealm)
                {
                    errorType = DetailMessageBox.LPErrorTypes.kMismatchProfile;
                }
            }
            else if (!string.IsNullOrEmpty(bundleCompanyName) && !string.Equals(bundleCompanyName, CompanyName))
            {
                errorType = DetailMessageBox.LPErrorTypes.kAssociateWithOtherCompany;
            }

            return errorType;
        }

        private bool FindAllAppItems(ref string bundleRealm, ref string bundleCompanyName)
        {
            // The ref outputs are reset to null first, so any value the caller seeded is replaced
            // by values from the apps examined here, or left null.
            bundleRealm = null;
            bundleCompanyName = null;
            bool bMatched = false;
            bool bFound = false;
            RespErrorType = DetailMessageBox.LPErrorTypes.kNoErrorType;

            // SignInResponse itself must be non-null; FindNewAppFromIPSU checks that before
            // calling.
            if (SignInResponse.Applications == null)
            {
                return bFound;
            }

            foreach (Utils.Application app in SignInResponse.Applications)
            {
                bMatched = false;
                if (!app.SubscriptionActive)
                {
                    continue;
                }

                // With Realm known, only apps on that realm are verified; others keep bMatched
                // false and can still be added below if they have no realm.
                if (!string.IsNullOrEmpty(Realm))
                {
                    if (Realm == app.RealmId)
                    {
                        bundleRealm = app.RealmId;
                        bundleCompanyName = app.CompanyFileName;
                        RespErrorType = verifyRealmAndCoName(app.SubscriptionActive, bundleRealm, bundleCompanyName);
                        if (RespErrorType == DetailMessageBox.LPErrorTypes.kNoErrorType)
                        {
                            bMatched = true;
                        }
                    }
                }
                else
                {
                    // With no Realm, every active app is verified and overwrites the outputs and
                    // AppId, so the last active app in the list decides them and RespErrorType
                    // holds its result.
                    bundleRealm = app.RealmId;
                    bundleCompanyName = app.CompanyFileName;
                    AppId = app.AppId;
                    RespErrorType = verifyRealmAndCoName(app.SubscriptionActive, bundleRealm, bundleCompanyName);
                    if (RespErrorType == DetailMessageBox.LPErrorTypes.kNoErrorType)
                    {
                        bMatched = true;
                    }
                }

                // An app with no realm is kept even though verification reports kNotProvisioned
                // for it, provided AppInfoMap lists its master id as offered; kept apps go to
                // their realm group or to the empty-realm list.
                if ((bMatched || string.IsNullOrEmpty(app.RealmId)) && AppInfoMap.IsOfferedApp(app.MasterAppId))
                {
                    bool isBundle = AppInfoMap.IsBundle(app.MasterAppId);
                    ApplicationItem appItem = new ApplicationItem(app.RealmId, app.CompanyName, app.MasterAppId, app.AppId, app.AppName, "", false, false, isBundle);
                    AddApplicationItemToDict(appItem);
                    bFound = true;
                }
            }
            return bFound;
        }

        /// <summary>
        /// Find the apps to be set up from the in product sign up response
        /// </summary>
        public bool FindNewAppFromIPSU()
        {
            // Rebuilds the realm groups from SignInResponse and hands over to ChooseNewApp;
            // returns false with RespErrorType set when the current app is inactive or no item
            // qualifies.
            bool bResult = false;
            string companyFileName = null;

            if (SignInResponse != null)
            {
                try
                {
                    LastCheckServerTime = SignInResponse.ServerTime.ToString("s");
                }
                catch (Exception)
                {
                }

                // Groups and realms from an earlier response are cleared so a second sign-in does
                // not mix in old items.
                _NameListOfAppItemsDictionary.Clear();
                _EmptyRealmList.Clear();
                _bundleRealm = "";
                _currentSelectRealm = "";

                if (SignInResponse.CurrentApp != null)
                {
                    if (!SignInResponse.CurrentApp.SubscriptionActive)
                    {
                        RespErrorType = DetailMessageBox.LPErrorTypes.kInactiveSubscription;
                        return false;
                    }
                    // FindAllAppItems resets both ref values to null on entry, so of these seeds
                    // only _currentSelectRealm is sure to last past that call.
                    _bundleRealm = SignInResponse.CurrentApp.RealmId;
                    _currentSelectRealm = SignInResponse.CurrentApp.RealmId;
                    companyFileName = SignInResponse.CurrentApp.CompanyFileName;
                    AppId = SignInResponse.CurrentApp.AppId;
                }

                bResult = FindAllAppItems(ref _bundleRealm, ref companyFileName);
                if (!bResult)
                {
                    // When nothing qualified and no verification error was recorded, the error
                    // becomes kNoAppService for an empty or missing list and
                    // kUsesOneOrMoreAppsTitle otherwise.
                    if (RespErrorType == DetailMessageBox.LPErrorTypes.kNoErrorType)
                    {
                        if (SignInResponse.Applications == null || SignInResponse.Applications.Count == 0)
                        {
                            RespErrorType = DetailMessageBox.LPErrorTypes.kNoAppService;
                        }
                        else
                        {
                            RespErrorType = DetailMessageBox.LPErrorTypes.kUsesOneOrMoreAppsTitle;
                        }
                    }
                    return bResult;
                }

                bResult = ChooseNewApp();
            }
            return bResult;
        }

        private void AddApplicationItemToDict(ApplicationItem appItem)
        {
            // Null items are ignored; items without a realm go to _EmptyRealmList, and the rest
            // are appended to their realm's list, which is created on first use.
            if (appItem == null)
            {
                return;
            }

            string realmId = appItem.RealmID;
            if (string.IsNullOrEmpty(realmId))
            {
                _EmptyRealmList.Add(appItem);
                return;
            }

            if (_NameListOfAppItemsDictionary.ContainsKey(realmId))
            {
                _NameListOfAppItemsDictionary[realmId].Add(appItem);
                return;
            }

            List<ApplicationItem> appItems = new List<ApplicationItem>();
            appItems.Add(appItem);
            _NameListOfAppItemsDictionary.Add(realmId, appItems);
        }

        public List<ApplicationItem> EmptyRealmList
        {
            get { return _EmptyRealmList; }
        }

        public Dictionary<string, List<ApplicationItem>> NameListOfAppItemsDictionary
        {
            get { return _NameListOfAppItemsDictionary; }
        }

        /// <summary>
        /// Pick the realm to set up and fill the launch pad list with its apps
        /// </summary>
        public bool ChooseNewApp()
        {
            // Picks one realm group, adds its items except bundles to LaunchpadApplicationItems
            // with display details and activation state, and returns true when the group has
            // entries. A known Realm that differs from the chosen group returns false without
            // adding anything.
            bool bResult = false;
            int count = _NameListOfAppItemsDictionary.Count();
            if (count == 0)
            {
                return false;
            }

            int selectedIndex = 0;
            // With one group index 0 is used. With several, the current app's realm wins; failing
            // that, the last group holding an item with no business profile name, since the break
            // only leaves the inner loop. For groups R1 and R2 that both have such an item, R2 is
            // chosen; with none, R1.
            if (count > 1)
            {
                bool bFound = false;
                for (int index = 0; index < count; index++)
                {
                    if (!string.IsNullOrEmpty(_currentSelectRealm) &&
                        _currentSelectRealm == _NameListOfAppItemsDictionary.ElementAt(index).Key)
                    {
                        selectedIndex = index;
                        bFound = true;
                        break;
                    }
                }

                if (!bFound)
                {
                    for (int index = 0; index < count; index++)
                    {
                        List<ApplicationItem> realmItems = _NameListOfAppItemsDictionary.ElementAt(index).Value;
                        foreach (ApplicationItem appItem in realmItems)
                        {
                            if (appItem != null && string.IsNullOrEmpty(appItem.BizProfileName))
                            {
                                selectedIndex = index;
                                break;
                            }
                        }
                    }
                }
            }

            if (selectedIndex < count)
            {
                string selectedRealm = _NameListOfAppItemsDictionary.ElementAt(selectedIndex).Key;
                if (!string.IsNullOrEmpty(Realm) && selectedRealm != Realm)
                {
                    return bResult;
                }

                List<ApplicationItem> appItems = _NameListOfAppItemsDictionary.ElementAt(selectedIndex).Value;

                string bundleAppName = "";
                // The first bundle item with a non-empty name gives the bundle name recorded on
                // each member app.
                foreach (ApplicationItem appItem in appItems)
                {
                    if (appItem != null && appItem.IsBundle)
                    {
                        bundleAppName = appItem.ApplicationName;
                        if (!string.IsNullOrEmpty(bundleAppName))
                        {
                            break;
                        }
                    }
                }

                foreach (ApplicationItem appItem in appItems)
                {
                    bool isBundle = false;
                    bResult = true;
                    if (appItem == null)
                    {
                        continue;
                    }

                    string itemBundleName = "";
                    // IsActivated is the opposite of needing post-processing; for a bundle the
                    // call also sets isBundle, and the bundle is then left out of the list.
                    appItem.IsActivated = !DoesAppNeedsQBPostProcess(appItem, ref isBundle, ref itemBundleName);
                    if (isPartOfBundle(appItem))
                    {
                        appItem.BundleName = bundleAppName;
                    }

                    if (isBundle)
                    {
                        continue;
                    }

                    LaunchpadApplicationItems.Add(appItem);
                    // BizProfileName and BundleName are overwritten per item, so the last item
                    // added decides them.
                    BizProfileName = appItem.BizProfileName;
                    BundleName = appItem.BundleName;

                    // Items of the three setup kinds get a fixed display name, description, icon,
                    // button images and link, plus a tracking event telling whether the service
                    // was already on.
                    if (isQAD(appItem.ApplicationID))
                    {
                        appItem.ApplicationName = "QuickBooks Attached Documents";
                        appItem.Description = "Organize your documents by attaching them in QuickBooks.";
                        appItem.IconName = "/QBAppLaunchPad;Component/Resources/Images/assets/logo-IAD.png";
                        appItem.AppActiveButton = "/QBAppLaunchPad;Component/Resources/Images/assets/Button/btn-seeHowWorks-active.png";
                        appItem.AppInactiveButton = "/QBAppLaunchPad;Component/Resources/Images/assets/Button/btn-seeHowWorks-hover.png";
                        appItem.LearnMoreLink = "";
                        if (HasQBDocMan)
                        {
                            DoTracking("DocManAlreadyActivated");
                        }
                        else
                        {
                            DoTracking("DocManAvailableForSetup");
                        }
                    }
                    if (isIDP(appItem.ApplicationID))
                    {
                        appItem.ApplicationName = "Intuit Data Protect";
                        appItem.Description = "Automatically back up your data online.";
                        appItem.IconName = "/QBAppLaunchPad;Component/Resources/Images/assets/logo-IDP.png";
                        appItem.AppActiveButton = "/QBAppLaunchPad;Component/Resources/Images/assets/Button/btn-editSettings-active.png";
                        appItem.AppInactiveButton = "/QBAppLaunchPad;Component/Resources/Images/assets/Button/btn-editSettings-hover.png";
                        appItem.LearnMoreLink = "https://workplace.intuit.com/intuitdataprotect";
                        if (HasDataProtect)
                        {
                            DoTracking("IDPAlreadyActivated");
                        }
                        else
                        {
                            DoTracking("IDPAvailableForSetup");
                        }
                    }
                    if (isQBC(appItem.ApplicationID))
                    {
                        appItem.ApplicationName = "QuickBooks Connect";
                        appItem.Description = "Access your customer and transaction data online or on your mobile phone.";
                        appItem.IconName = "/QBAppLaunchPad;Component/Resources/Images/assets/logo-QBC.png";
                        appItem.AppActiveButton = "/QBAppLaunchPad;Component/Resources/Images/assets/Button/btn-openApp-active.png";
                        appItem.AppInactiveButton = "/QBAppLaunchPad;Component/Resources/Images/assets/Button/btn-openApp-hover.png";
                        appItem.LearnMoreLink = "https://workplace.intuit.com/quickbooksconnect";
                        if (HasQBConnect)
                        {
                            DoTracking("QBCAlreadyActivated");
                        }
                        else
                        {
                            DoTracking("QBCAvailableForSetup");
                        }
                    }

                    // Checked and not activated makes the item pass the AppsReadyToBeActivated
                    // filter.
                    appItem.IsChecked = true;
                    // IPPRealm and SubApp end up from the last item added; IDPDBId comes from the
                    // item with the IDP master id.
                    IPPRealm = appItem.RealmID;
                    if (appItem.ApplicationID == IDPMasterDBId)
                    {
                        IDPDBId = appItem.InstanceAppID;
                    }
                    SubApp = appItem;
                }

                // The views filter on item flags that were changed in place, so they must be
                // refreshed to regroup.
                GroupedActivatedItemsView.Refresh();
                GroupedNotActivatedItemsView.Refresh();
                AppsReadyToBeActivated.Refresh();
            }
            return bResult;
        }

        private bool isPartOfBundle(ApplicationItem app)
        {
            if (app == null)
            {
                return false;
            }

            bool bResult = false;
            // Only the three setup kinds count as members of a bundle.
            if (isQAD(app.ApplicationID) || isIDP(app.ApplicationID) || isQBC(app.ApplicationID))
            {
                bResult = true;
            }
            return bResult;
        }

        /// <summary>
        /// Set up the mapping between supported appId and if it supports autodetect
        /// </summary>
        public void SetupDefaultSupportedApp()
        {
            // Runs once per instance: a non-empty map returns at once. The ids are read now, so
            // server flags changed later are not reflected until Cleanup makes a new instance.
            if (_ListOfSupporedAppItemsDictionary.Count > 0)
            {
                return;
            }

            try
            {
                SetupSupportedApp(PAPDBId, true);
                SetupSupportedApp(PremierPlusDBId, true);
                SetupSupportedApp(ProPlusDBId, true);
                SetupSupportedApp(ProPlusAnnDBId, true);
                SetupSupportedApp(PremierPlusAnnDBId, true);
                SetupSupportedApp(QBConnetDBId, true);
                SetupSupportedApp(CarePlusAnnDBId, true);
                SetupSupportedApp(CarePlusMonDBId, true);
                SetupSupportedApp(MobilePlusAnnDBId, true);
                SetupSupportedApp(MobilePlusMonDBId, true);
                SetupSupportedApp(IDPMasterDBId, true);
                SetupSupportedApp(BlazeProPlusAnnMasterDbId, true);
                SetupSupportedApp(BlazeProPlusMonMasterDbId, true);
                SetupSupportedApp(BlazePrePlusAnnMasterDbId, true);
                SetupSupportedApp(BlazePrePlusMonMasterDbId, true);
                SetupSupportedApp(CarePlusPAMasterDbId, true);
            }
            catch (Exception)
            {
                // swallow this 
                return;
            }
        }

        /// <summary>
        /// Convert from app enum to dbId
        /// </summary>
        /// <param name="appenum"></param>
        /// <returns></returns>
        private string GetAPPDBID(APPDBIDMAP appenum)
        {
            // Maps an enum member to its id for the current server; a value outside the enum gives
            // an empty string.
            string appDBId = "";
            string msg = "";
            switch (appenum)
            {
                case APPDBIDMAP.kPAPDBId:
                    appDBId = PAPDBId;
                    break;
                case APPDBIDMAP.kPremierPlusDBId:
                    appDBId = PremierPlusDBId;
                    break;
                case APPDBIDMAP.kProPlusDBId:
                    appDBId = ProPlusDBId;
                    break;
                case APPDBIDMAP.kProPlusAnnDBId:
                    appDBId = ProPlusAnnDBId;
                    break;
                case APPDBIDMAP.kPremierPlusAnnDBId:
                    appDBId = PremierPlusAnnDBId;
                    break;
                case APPDBIDMAP.kQBConnetDBId:
                    appDBId = QBConnetDBId;
                    break;
                case APPDBIDMAP.kCarePlusAnnDBId:
                    appDBId = CarePlusAnnDBId;
                    break;
                case APPDBIDMAP.kCarePlusMonDBId:
                    appDBId = CarePlusMonDBId;
                    break;
                case APPDBIDMAP.kMobilePlusAnnDBId:
                    appDBId = MobilePlusAnnDBId;
                    break;
                case APPDBIDMAP.kMobilePlusMonDBId:
                    appDBId = MobilePlusMonDBId;
                    break;
                case APPDBIDMAP.kIDPMasterDBId:
                    appDBId = IDPMasterDBId;
                    break;
                default:
                    msg = "not valid appenum: ";
                    msg += appenum;
                    break;
            }

            return appDBId;
        }

        /// <summary>
        /// setup supported app id
        /// </summary>
        /// <param name="appId"></param>
        /// <param name="flag"></param>
        public void SetupSupportedApp(string appId, bool flag)
        {
            // A duplicate id makes Add throw; the exception is swallowed, so the first flag
            // registered stays.
            try
            {
                _ListOfSupporedAppItemsDictionary.Add(appId, flag);
            }
            catch (Exception)
            {
                // could fail if it already has the app defined
            }
        }

        /// <summary>
        /// check to see if the app is supported by autodetect
        /// </summary>
        /// <param name="masterDBId"></param>
        /// <returns></returns>
        private bool IsSupportedApp(string masterDBId)
        {
            // False when the map is empty or the id is absent; otherwise the stored flag.
            bool bResult = false;

            if (_ListOfSupporedAppItemsDictionary.Count() == 0)
            {
                return bResult;
            }

            bool flagResult = false;
            if ( _ListOfSupporedAppItemsDictionary.TryGetValue(masterDBId, out flagResult) )
            {
                bResult = flagResult;
            }

            return bResult;
        }

        private void OnRetrySyncCommandExecuted(object parameter)
        {
            ApplicationItem item = parameter as ApplicationItem;

            // Clearing IsSyncCompleted first makes ActivateApplication start the sync again
            // instead of skipping it.
            IsSyncCompleted = false;

            ActivateApplication(item);
        }

        /// <summary>
        /// Activates or verifies the activation of an application.
        /// </summary>
        /// <param name="item">The ApplicationItem containing the application used to
        /// handle the activation.</param>
        private void ActivateApplication(ApplicationItem item)
        {
            // The three kind checks are independent, so an id matching none does nothing. The QAD
            // and IDP paths mark the item and defer the work to the dispatcher; the QBC path
            // starts a sync if none has completed, then the template upload.
            if (isQAD(item.ApplicationID))
            {
                item.AppState = ApplicationStates.PreActivation;

                ActivateDocMan(item);
            }
            if (isIDP(item.ApplicationID))
            {
                item.AppState = ApplicationStates.PreActivation;

                InvokeIDPSetup(item);
            }
            if (isQBC(item.ApplicationID))
            {
                // this part is for listening to the sync mgr progress status
                _bw.WorkerReportsProgress = true;
                _bw.WorkerSupportsCancellation = true;

                _bw.DoWork += new DoWorkEventHandler(bw_DoWork);
                _bw.ProgressChanged += new ProgressChangedEventHandler(bw_ProgressChanged);
                _bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);

                // A sync already completed is not started again; a retry clears IsSyncCompleted
                // beforehand.
                if (!IsSyncCompleted)
                {
                    item.AppState = ApplicationStates.Syncing;

                    IsSyncInProgress = true;
                    StartSyncMgr();
                }

                // The template upload starts right away, alongside the sync, and does nothing when
                // HasIDSOAuthError or HasQBConnect is set or IPPRealm is empty.
                UploadWATemplate();
            }
        }

        /// <summary>
        /// Handler for the activate applications button click.  It gathers a list of
        /// selected apps, calls ActivateApplicaiton for each and culminated with
        /// refreshing the ICollectionViews associated with the ListViews in the
        /// LaunchPadView window
        /// </summary>
        /// <param name="parameter"></param>
        private void OnActivateAppsCommandExecuted(object parameter)
        {
            // The view's items are copied into a list first, so the loop walks a fixed snapshot
            // even if the view is refreshed while items are activated; only checked items are
            // activated, and the three views are refreshed at the end.
            DoTracking("ActivatingApps");
            List<ApplicationItem> applicationList = new List<ApplicationItem>();

            foreach (ApplicationItem item in GroupedNotActivatedItemsView)
            {
                applicationList.Add(item);
            }

            foreach (ApplicationItem item in applicationList)
            {
                if (item.IsChecked)
                {
                    ActivateApplication(item);
                }
            }

            GroupedNotActivatedItemsView.Refresh();
            GroupedActivatedItemsView.Refresh();
            AppsReadyToBeActivated.Refresh();            
        }

        internal void OpenApp(ApplicationItem app)
        {
            // Each kind opens its own follow-up: an IDP item runs a host command, a QAD item shows
            // a modal help window, and a QBC item opens a web page.
            if (isIDP(app))
            {
                ProxyToQB.ExecQBCommand("qbw:olbu_setup");
            }
            if (isQAD(app))
            {
                HowToAccess_QBAD HowToAccess = new HowToAccess_QBAD();
                showModalDialog(HowToAccess);
            }
            if (isQBC(app))
            {
                Instance.LaunchExternalLink("https://qbconnect.intuit.com");
            }
        }

           
        /// <summary>
        /// For Win7, need a way to focus on modle dialog, now let a owner to modal dialog window
        /// </summary>
        /// <param name="modelWin"></param>
        private bool? showModalDialog(Window modelWin)
        {
            // The owner is set through WindowInteropHelper because the host parent is a raw window
            // handle, and the dialog is centered on it; the result is ShowDialog's nullable
            // answer.
            bool? dialogResult = false;
            WindowInteropHelper helper = new WindowInteropHelper(modelWin);
            helper.Owner = Instance.QBParent;
            modelWin.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                
            dialogResult = modelWin.ShowDialog();

            return dialogResult;
        }

        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;

            // Waits 20 seconds, then asks the host for sync status every 3 seconds until
            // IsSyncCompleted; a cancellation request is honoured only after a check, so stopping
            // can take up to about 3 seconds.
            Thread.Sleep(20000);
            while (!Instance.IsSyncCompleted)
            {
                Thread.Sleep(3000);
                ProxyToQB.CheckSyncMgrStatus();
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
            }
        }

        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        private void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        public bool isQAD(string masterAppId)
        {
            // Plain string comparison with the master id for the current server flags; the
            // ApplicationItem overloads need a non-null item.
            if (masterAppId == QADMasterDBId)
            {
                return true;
            }
            return false;
        }
        public bool isQAD(ApplicationItem item)
        {
            return isQAD(item.ApplicationID);
        }
        public bool isIDP(ApplicationItem item)
        {
            return isIDP(item.ApplicationID);
        }
        public bool isIDP(string masterAppId)
        {
            if (masterAppId == IDPMasterDBId)
            {
                return true;
            }
            return false;
        }

        public bool isQBC(string masterAppId)
        {
            if (masterAppId == QBCMasterDBId)
            {
                return true;
            }
            return false;
        }
        public bool isQBC(ApplicationItem item)
        {
            return isQBC(item.ApplicationID);
        }
        
        public void UpdateNewAppsUIToBeDisplay(int numOfItemsToBeDisplay)
        {
            // An empty source returns without clearing the display list, so earlier entries stay.
            // Otherwise the display list is rebuilt with the first entries: with 3 new apps and a
            // limit of 1, only the first is shown.
            if ( LaunchpadNewApps.Count == 0)
            {
                return;
            }
            _LaunchpadNewAppsUI.Clear();
            int index = numOfItemsToBeDisplay;
            if (LaunchpadNewApps.Count < numOfItemsToBeDisplay)
            {
                index = LaunchpadNewApps.Count;
            }

            for (int i = 0; i < index; i++)
            {
                _LaunchpadNewAppsUI.Add(LaunchpadNewApps[i]);
            }
        }

        public int getNumOfAppsInFirstBundle()
        {
            // Member count of the first displayed item, or 0 when nothing is displayed or it has
            // no member list.
            if (_LaunchpadNewAppsUI.Count > 0)
            {
                ApplicationItem appItem = _LaunchpadNewAppsUI.First();
                if (appItem != null && appItem.BundleItems != null)
                {
                    return appItem.BundleItems.Count;
                }
            }
            return 0;
        }

        public bool IsCCPPOrIDPInFirstApp()
        {
            // True when the first displayed item has the IDP master id or the CCPP id; LaunchAlert
            // and SetPlanName use this to choose their dialog and text.
            bool bResult = false;

            if (_LaunchpadNewAppsUI.Count > 0)
            {
                ApplicationItem appItem = _LaunchpadNewAppsUI.First();
                if (appItem != null)
                {
                    if (appItem.ApplicationID == IDPMasterDBId ||
                            appItem.ApplicationID == CCPPDBId)
                    {
                        bResult = true;
                    }
                }
            }
            return bResult;
        }

        public string PlanName
        {
            get { return _planName; }
            set 
            {
                _planName = value;
                NotifyPropertyChanged("PlanName");
            }
        }

        public string NewAppMsgTitle
        {
            get { return _newAppMsgTitle; }

            set
            {
                _newAppMsgTitle = value;
                NotifyPropertyChanged("NewAppMsgTitle");
            }
        }


        public string NewAppMsgSubTitle
        {
            get { return _newAppMsgSubTitle; }

            set
            {
                _newAppMsgSubTitle = value;
                NotifyPropertyChanged("NewAppMsgSubTitle");
            }
        }

        public void SetPlanName()
        {
            // For a CCPP or IDP first item only PlanName is set, to the plan name plus a period.
            // Otherwise the title and subtitle are built from the plan and app names and PlanName
            // is left unchanged; with nothing displayed no text changes.
            string planName = "";
            string appName = "";
            if (_LaunchpadNewAppsUI.Count > 0)
            {
                ApplicationItem appItem = _LaunchpadNewAppsUI.First();
                if (appItem != null)
                {
                    // CCPP and IPD alacarte
                    if(IsCCPPOrIDPInFirstApp())
                    {
                        planName = appItem.PlanName;
                        planName += ".";

                        PlanName = planName;
                        return;
                    }

                    planName = appItem.PlanName;
                    appName = appItem.ApplicationName;

                    string tmpMsgTitle = "Automatic backups. Invoicing anywhere. All with your ";
                    tmpMsgTitle += planName;
                    tmpMsgTitle += ".";

                    // there are new apps were been turned on!
                    string tmpMsgSubTitle = "Intuit Data Protect and QuickBooks Mobile are already included in your ";
                    tmpMsgSubTitle += appName;
                    tmpMsgSubTitle += ".";
                    tmpMsgSubTitle += " Sign in and activate in a few clicks.";

                    NewAppMsgTitle = tmpMsgTitle;
                    NewAppMsgSubTitle = tmpMsgSubTitle;
                }
            }
        }
        
        // get the app token to call IPP web api for the app specified with corresponding
        // params
        public string GetAppTokenFromMasterAppId(string masterAppId)
        {
            // Empty string for any id that is none of the three setup kinds; the QBC kind gets the
            // IDS token.
            string thisAppToken = "";
            if (isIDP(masterAppId))
            {
                thisAppToken = kIDPAppToken;
            }
            else if (isQAD(masterAppId))
            {
                thisAppToken = kQBDocManAppToken;
            }
            else if (isQBC(masterAppId))
            {
                thisAppToken = kIDSAppToken;
            }
            return thisAppToken;
        }
        
        #endregion

        public ICommand RetrySyncCommand
        {
            get
            {
                return this._RetrySyncCommand;
            }
        }

        public ICommand ActivateAppsCommand
        {
            get
            {
                return this._ActivateAppsCommand;
            }
        }


        public CollectionView AppsReadyToBeActivated
        {
            get
            {
                return this._AppsReadyToBeActivated;
            }
        }

        public CollectionView LaunchpadNewAppsView
        {
            get
            {
                return _LaunchpadNewAppsView;
            }
        }

        public CollectionView LaunchpadAutoDetectedAppsView
        {
            get
            {
                return _LaunchpadAutoDetectedAppsView;
            }
        }
        
        private bool IsReadyToBeActivated(object data)
        {
            // Filter for AppsReadyToBeActivated: an item passes when it is checked but not yet
            // activated; objects of other types are excluded.
            bool bResult = false;
            if (data is ApplicationItem)
            {
                ApplicationItem item = (ApplicationItem)data;
                if (item.IsActivated == false && item.IsChecked)
                {
                    bResult = true;
                }
                else
                {
                    bResult = false;
                }
            }
            return bResult;
        } // private bool IsReadyToBeActivated

        /// <summary>
        /// Indicator to determine if a particular application is not yet activated.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private bool IsNotActivated(object data)
        {
            // Opposite of IsActivated for ApplicationItem values; both exclude any other object,
            // so together they split the items into two views with none in both.
            bool bResult = false;
            if (data is ApplicationItem)
            {
                ApplicationItem item = (ApplicationItem)data;
                if (item.IsActivated == true)
                {
                    bResult = false;
                }
                else
                {
                    bResult = true;
                }
            }
            return bResult;
        } // private bool IsNotActivated

        /// <summary>
        /// Indicator to determine if a particular application has been activated.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private bool IsActivated(object data)
        {
            bool bResult = false;
            if (data is ApplicationItem)
            {
                ApplicationItem item = (ApplicationItem)data;
                if (item.IsActivated == true)
                {
                    bResult = true;
                }
                else
                {
                    bResult = false;
                }
            }
            return bResult;
        } // private bool IsActivated

        #region Public Properties
        public ObservableCollection<ApplicationItem> LaunchpadApplicationItems
        {
            get
            {
                return this._LaunchpadApplicationItems;
            }
        }
        
        public ObservableCollection<ApplicationItem> LaunchpadAutoDetectedApps
        {
            get
            {
                return _LaunchpadAutoDetectedApps;
            }
        }

        public ObservableCollection<ApplicationItem> LaunchpadNewApps
        {
            get
            {
                return _LaunchpadNewApps;
            }
        }

        public ObservableCollection<ApplicationItem> LaunchpadNewAppsUI
        {
            get
            {
                return _LaunchpadNewAppsUI;
            }
        }

        public CollectionView GroupedNotActivatedItemsView
        {
            get
            {
                return this._GroupedNotActivatedItemsView;
            }
        }

        public CollectionView GroupedActivatedItemsView
        {
            get
            {
                return this._GroupedActivatedItemsView;
            }
        }

        public bool ToBeActivated
        {
            get
            {
                return this._ToBeActivated;
            }
            set
            {
                this._ToBeActivated = value;

                NotifyPropertyChanged("ToBeActivated");
            }
        } // public bool ToBeActivated

        #endregion

        #region Singleton Constructor

        /// <summary>
        /// Initializes a new instance of the LaunchPadViewModel class.
        /// </summary>
        private LaunchPadViewModel()
        {
            // Assigns to the read-write collection.
            this._LaunchpadApplicationItems = new ObservableCollection<ApplicationItem>();
            this._LaunchpadNewApps = new ObservableCollection<ApplicationItem>();
            this._LaunchpadNewAppsUI = new ObservableCollection<ApplicationItem>();
            this._LaunchpadAutoDetectedApps = new ObservableCollection<ApplicationItem>();
            // Assigns to the read-only collection.
            this._GroupedNotActivatedItemsView = new ListCollectionView(this._LaunchpadApplicationItems);
            // The three views share LaunchpadApplicationItems and differ only by filter, so an
            // item moves between the activated and not-activated views when its IsActivated
            // changes and the views are refreshed.
            this._GroupedNotActivatedItemsView.Filter = IsNotActivated;

            this._GroupedActivatedItemsView = new ListCollectionView(this._LaunchpadApplicationItems);
            this._GroupedActivatedItemsView.Filter = IsActivated;

            this._AppsReadyToBeActivated = new ListCollectionView(this._LaunchpadApplicationItems);
            this._AppsReadyToBeActivated.Filter = IsReadyToBeActivated;

            // Initializes commands.
            this._ActivateAppsCommand = new DelegateCommand<object>(this.OnActivateAppsCommandExecuted);
            // ActivateAppsCommand activates every checked item in the not-activated view;
            // RetrySyncCommand reruns activation for the single item passed as parameter.
            this._RetrySyncCommand = new DelegateCommand<object>(this.OnRetrySyncCommandExecuted);

            // Assigns to the read-only collection.
            this._LaunchpadNewAppsView = new ListCollectionView(this._LaunchpadNewAppsUI);
            // Assigns to the read-only collection.
            this._LaunchpadAutoDetectedAppsView = new ListCollectionView(this._LaunchpadAutoDetectedApps);
        }

        #endregion

        /// <summary>
        /// Track the setups that are still running when the landing page is closed
        /// </summary>
        public static void CloseDown()
        {
            // Tracks each setup still running when the landing page closes, plus a sync that ended
            // with an error or a cancel; a service that is already on is not reported as in
            // progress.
            if (!Instance.HasQBConnect && Instance.IsTemplateUploadInProgress)
            {
                Instance.DoTracking(OmnitureTracking.AccessPoint.CloseLandingPageQBConnectInProgress);
            }
            if (!Instance.HasQBDocMan && Instance.IsQBDocManInProgress)
            {
                Instance.DoTracking(OmnitureTracking.AccessPoint.CloseLandingPageDocManInProgress);
            }
            if (!Instance.HasDataProtect && Instance.IsDataProtectInProgress)
            {
                Instance.DoTracking(OmnitureTracking.AccessPoint.CloseLandingPageIDPInProgress);
            }
            if (Instance.IsSyncInProgress)
            {
                Instance.DoTracking(OmnitureTracking.AccessPoint.CloseLandingPageSyncInProgress);
            }
            if (Instance.IsSyncCompleted && Instance.IsSyncCompletedWithError)
            {
                if (Instance.IsSyncCancelled)
                {
                    Instance.DoTracking(OmnitureTracking.AccessPoint.CloseLandingPageSyncWasCancelled);
                }
                else
                {
                    Instance.DoTracking(OmnitureTracking.AccessPoint.CloseLandingPageSyncError);
                }
            }
        }

        /// <summary>
        /// Release the view model and stop its timers
        /// </summary>
        public static void Cleanup()
        {
            // Order matters: CloseDown reads the in-progress flags before the collections are
            // emptied and the timers stopped, and the field is set to null last so the next
            // Instance read creates a new object.
            CloseDown();
            OmnitureTracking.Clearup();
            Instance._LaunchpadApplicationItems.Clear();
            Instance._LaunchpadNewApps.Clear();
            Instance._LaunchpadNewAppsUI.Clear();
            Instance._LaunchpadAutoDetectedApps.Clear();
            Instance.SignInBrowserWindow = null;

            if (_ViewModel != null)
            {
                if (_ViewModel._timerSync != null)
                {
                    _ViewModel._timerSync.Stop();
                }
                if (_ViewModel._timerIDP != null)
                {
                    _ViewModel._timerIDP.Stop();
                }
            }
            _ViewModel = null;
        }

        public void SetUpOAuthTokens(int type, string tokenString)
        {
            // Type codes: 0 checker, 1 login, 2 sync manager, 3 IDS, 4 IDP; any other value is
            // ignored. The same numbers are used when saving through ProxyToQB.
            if (type == 0)
            {
                LpEntCheckerKeys = new OAuthKeys(tokenString);
            }
            else if (type == 1)
            {
                LpLoginKeys = new OAuthKeys(tokenString);
            }
            else if (type == 2)
            {
                SyncMgrKeys = new OAuthKeys(tokenString);
            }
            else if (type == 3)
            {
                IDSKeys = new OAuthKeys(tokenString);
            }
            else if (type == 4)
            {
                IDPKeys = new OAuthKeys(tokenString);
            }
        }

        public void SetUpOAuthTokens(int type, string consumerKey, string consumerSecret, string accessToken, string accessTokenSecret, string solutionUserToken, string solutionRequestToken)
        {
            // Same type codes as the string overload, with the six parts passed straight to
            // OAuthKeys.
            if (type == 0)
            {
                LpEntCheckerKeys = new OAuthKeys(consumerKey, consumerSecret, accessToken, accessTokenSecret, solutionUserToken, solutionRequestToken);
            }
            else if (type == 1)
            {
                LpLoginKeys = new OAuthKeys(consumerKey, consumerSecret, accessToken, accessTokenSecret, solutionUserToken, solutionRequestToken);
            }
            else if (type == 2)
            {
                SyncMgrKeys = new OAuthKeys(consumerKey, consumerSecret, accessToken, accessTokenSecret, solutionUserToken, solutionRequestToken);
            }
            else if (type == 3)
            {
                IDSKeys = new OAuthKeys(consumerKey, consumerSecret, accessToken, accessTokenSecret, solutionUserToken, solutionRequestToken);
            }
            else if (type == 4)
            {
                IDPKeys = new OAuthKeys(consumerKey, consumerSecret, accessToken, accessTokenSecret, solutionUserToken, solutionRequestToken);
            }
        }

        public void SaveOAuthTokenString()
        {
            // Saves sync manager, checker and login keys under codes 2, 0 and 1; IDS and IDP keys
            // are not saved, and a null key is skipped rather than overwriting the stored string.
            OAuthKeys keys = SyncMgrKeys;
            if (keys != null)
            {
                ProxyToQB.SaveOAuthTokenString(2, keys.CreateTokenString());
            }

            keys = LpEntCheckerKeys;
            if (keys != null)
            {
                ProxyToQB.SaveOAuthTokenString(0, keys.CreateTokenString());
            }

            keys = LpLoginKeys;
            if (keys != null)
            {
                ProxyToQB.SaveOAuthTokenString(1, keys.CreateTokenString());
            }
        }

        public void ClearOAuthTokenString()
        {
            // Overwrites codes 0 to 3 with empty strings.
            for (int type = 0; type <= 3; type++)
            {
                ProxyToQB.SaveOAuthTokenString(type, "");
            }
        }

        public void SignOut()
        {
            // The sign-out completion handler is added before navigating, so it is in place when
            // the page finishes loading.
            if (SignInBrowserWindow != null)
            {
                SignInBrowserWindow.AddLoadCompletedEventHandler(new LoadCompletedEventHandler(SignInBrowserWindow.oAuthWebBrowser_SignOutCompleted));
                SignInBrowserWindow.Navigate(SignOutURL);
            }
        }

        public void SetupLPEntCheckerOAuth()
        {
            // First link of the OAuth chain; nothing happens without a sign-in browser window.
            if (SignInBrowserWindow != null)
            {
                IPPOAuthUtils oauthUtils = new IPPOAuthUtils();
                oauthUtils.SetupOAuth(LPEntitlementCheckerToken);
            }
        }

        public void SetupLPLoginOAuth()
        {
            if (SignInBrowserWindow != null)
            {
                IPPOAuthUtils oauthUtils = new IPPOAuthUtils();
                oauthUtils.SetupOAuth(LPLoginToken);
            }
        }

        public void SetUpSyncMgrOAuth()
        {
            // Skipped when LoginOAuthOnly is set or no browser window exists.
            if (SignInBrowserWindow != null && !LoginOAuthOnly)
            {
                IPPOAuthUtils oauthUtils = new IPPOAuthUtils();
                oauthUtils.SetupOAuth(SyncMgrAppToken);
            }
        }

        public void SetUpIDPOAuth()
        {
            // When IDP is already on, no browser window exists or LoginOAuthOnly is set, no token
            // is requested and IsIDPDone is set directly, which ends the chain.
            if (!HasDataProtect && SignInBrowserWindow != null && !LoginOAuthOnly)
            {
                IPPOAuthUtils oauthUtils = new IPPOAuthUtils();
                oauthUtils.SetupOAuth(global::OAuthHelper.Properties.Settings.Default.PARENT_CONSUMER_KEY);
                return;
            }
            IsIDPDone = true;
        }

        public void SetUpIDSOAuth()
        {
            // Needs IPPRealm, a browser window, HasQBConnect false and LoginOAuthOnly clear;
            // otherwise IsIDSDone is set directly, which moves the chain on to IDP.
            if (!HasQBConnect && !string.IsNullOrEmpty(IPPRealm) && SignInBrowserWindow != null && !LoginOAuthOnly)
            {
                IPPOAuthUtils oauthUtils = new IPPOAuthUtils();
                oauthUtils.SetupOAuth(IDSAppToken);
                return;
            }
            IsIDSDone = true;
        }

        public void StartSyncMgr()
        {
            // Queued at background priority on the calling thread's dispatcher, so the caller
            // returns first and the sync starts after pending higher-priority work such as
            // rendering.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(StartSyncMgrInternal));
        }

        private void StartSyncMgrInternal()
        {
            // Needs IPPRealm and SyncMgrKeys; otherwise nothing happens and no flag changes. The
            // completion flags are cleared before the host is started so a result from an earlier
            // sync is not read as this one's.
            if (!string.IsNullOrEmpty(IPPRealm) && SyncMgrKeys != null)
            {
                IsSyncCompleted = false;
                IsSyncCompletedWithError = false;
                IsSyncInProgress = true;
                DoTracking(OmnitureTracking.AccessPoint.SyncMgrSetup);
                ProxyToQB.QBStartSyncMgr(SyncMgrKeys.CreateTokenNameValuePair(), IPPRealm);

                // The tick counter restarts so each sync gets the same grace period; an existing
                // timer is stopped and started to restart its interval.
                _syncTickCount = 0;
                if (_timerSync != null)
                {
                    _timerSync.Stop();
                    _timerSync.Start();
                }
                else
                {
                    _timerSync = new DispatcherTimer();
                    _timerSync.Interval = TimeSpan.FromSeconds(kSyncCheckTickInSecond);
                    _timerSync.Tick += new EventHandler(SyncTimerTicked);
                    _timerSync.Start();
                }
            }
        }

        private void IDPTimerTicked(object sender, EventArgs args)
        {
            // Fires once, 240 seconds after the IDP setup starts, and clears the in-progress flag
            // whatever the outcome; after that a late HasDataProtect change no longer updates the
            // item.
            IsDataProtectInProgress = false;
            _timerIDP.Stop();
        }

        private void SyncTimerTicked(object sender, EventArgs args)
        {
            // Ticks come every 5 seconds. The first six only count from 0 up to 6, so the first
            // status poll happens on the seventh tick, about 35 seconds after start, and then on
            // every tick until IsSyncCompleted stops the timer.
            if (!IsSyncCompleted)
            {
                if (_syncTickCount > 5)
                {
                    DebugTiming("CheckSyncMgrStatus: ");
                    ProxyToQB.CheckSyncMgrStatus();
                }
                else
                {
                    _syncTickCount++;
                }
            }
            else
            {
                _timerSync.Stop();
            }
        }

        public void InvokeIDPSetup(ApplicationItem item)
        {
            // Needs IDPKeys, IDPDBId and IDP not yet on; otherwise the item keeps its state and
            // nothing is started.
            if (IDPKeys != null && !string.IsNullOrEmpty(IDPDBId) && !HasDataProtect)
            {
                if (item != null)
                {
                    item.AppState = ApplicationStates.Activating;
                }
                IsDataProtectInProgress = true;
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(InvokeIDPSetupInternal));
            }
        }

        private void InvokeIDPSetupInternal()
        {
            // Starts the 240-second timer that clears IsDataProtectInProgress, then hands the
            // instance id and the six key parts to the host.
            _timerIDP = new DispatcherTimer();
            _timerIDP.Interval = TimeSpan.FromSeconds(kIDPTimeOut);
            _timerIDP.Tick += new EventHandler(IDPTimerTicked);
            _timerIDP.Start();

            DoTracking(OmnitureTracking.AccessPoint.IntuitDataProtectSetup);
            ProxyToQB.QBPerformAuthenticatedSetup(IDPDBId, IDPKeys.ConsumerKey, IDPKeys.ConsumerSecret, IDPKeys.AccessToken, IDPKeys.AccessTokenSecret, IDPKeys.SolutionUserToken, IDPKeys.SolutionRequestToken);
        }

        public void ActivateDocMan(ApplicationItem app)
        {
            // The flag is checked again in ActivateDocManInternal because it may change between
            // queuing and running.
            if (!HasQBDocMan)
            {
                if (app != null)
                {
                    app.AppState = ApplicationStates.Activating;
                }
                IsQBDocManInProgress = true;
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(ActivateDocManInternal));
            }
        }

        private void ActivateDocManInternal()
        {
            if (!HasQBDocMan)
            {
                DoTracking(OmnitureTracking.AccessPoint.DocumentManagementSetup);
                ProxyToQB.ActivateDocMan();
            }
        }

        public string GenerateOAuthHeaderForTemplateUpload()
        {
            string header = "";
            try
            {
                // Signs the same URL the upload targets, IDSTemplateUploadURL plus IPPRealm; a
                // non-empty header ends with a newline, and any exception returns an empty string.
                header = IPPOAuthUtils.GenerateOAuthAuthorizationHeaderFromKey(IDSKeys, IDSTemplateUploadURL + IPPRealm);
                if (header.Length > 0)
                {
                    header += "\n";
                }
            }
            catch (Exception)
            {
                header = "";
            }
            return header;
        }

        public void UploadWATemplate()
        {
            // Runs only without an IDS OAuth error, with HasQBConnect false and a non-empty
            // IPPRealm; the outcome arrives later through the HasQBConnect setter, which acts
            // while IsTemplateUploadInProgress is true.
            if (!HasIDSOAuthError && !HasQBConnect && !string.IsNullOrEmpty(IPPRealm))
            {
                DoTracking(OmnitureTracking.AccessPoint.TemplateUploadStart);
                IsTemplateUploadInProgress = true;
                ProxyToQB.UploadTemplate(IPPRealm);
            }
        }

        public void TestAuthHeader()
        {
            // Posts a fixed short text body with an OAuth header for the upload URL and shows the
            // reply or the error message in a message box.
            string uploadUrl = IDSTemplateUploadURL;
            string requestUrl = uploadUrl + IPPRealm;
            string authHeader = IPPOAuthUtils.GenerateOAuthAuthorizationHeaderFromKey(IDSKeys, requestUrl);
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(requestUrl);
                request.Method = "POST";
                request.ContentType = "text/xml";
                request.Headers.Add("Authorization", authHeader);

                string content = "HelloIDS";
                // No byte order mark, and invalid characters throw instead of being replaced.
                UTF8Encoding encoding = new UTF8Encoding(false, true);
                byte[] contentBytes = encoding.GetBytes(content);
                request.ContentLength = contentBytes.Length;
                using (Stream requestStream = request.GetRequestStream())
                {
                    requestStream.Write(contentBytes, 0, contentBytes.Length);
                }

                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    string responseText = reader.ReadToEnd();
                    MessageBox.Show(responseText);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        public void DoTracking(OmnitureTracking.AccessPoint accPoint)
        {
            // TrackingDomain is null while AppId is empty; tracking is skipped when Instance
            // returns null.
            OmnitureTracking tracking = OmnitureTracking.Instance(TrackingDomain);
            if (tracking != null)
            {
                tracking.track(accPoint, BundleName);
            }
        }

        public void DoTracking(string pageName)
        {
            // Uses the current BundleName as the second argument.
            DoTracking(pageName, BundleName);
        }

        public void DoTracking(string pageName, string bundleName)
        {
            OmnitureTracking tracking = OmnitureTracking.Instance(TrackingDomain);
            if (tracking != null)
            {
                tracking.track(pageName, bundleName);
            }
        }

        public void DoTrackingWithWaitingResponse(OmnitureTracking.AccessPoint accPoint)
        {
            // In this class the body matches DoTracking with an access point.
            OmnitureTracking tracking = OmnitureTracking.Instance(TrackingDomain);
            if (tracking != null)
            {
                tracking.track(accPoint, BundleName);
            }
        }

        private void TrackFirstTry()
        {
            // Sends the event once per instance.
            if (!_isFirstTry)
            {
                _isFirstTry = true;
                DoTracking(OmnitureTracking.AccessPoint.FinishFirstTry);
            }
        }

        public void LaunchExternalLink(string url)
        {
            try
            {
                // Hands the URL to the shell; any failure is swallowed, so the caller gets no sign
                // that nothing opened.
                Process.Start(url);
            }
            catch (Exception)
            {
            }
        }

        public void DebugTiming(string stepName)
        {
        }

        public bool AddAppInfo(string appName, string dbId, bool needsSync, bool needsSetup, bool isBundle)
        {
            // Forwards to AppInfoMap, whose entries decide bundle, sync and setup handling in
            // DoesAppNeedsQBPostProcess and FindAllAppItems.
            return AppInfoMap.insertItem(appName, dbId, needsSync, needsSetup, isBundle);
        }

        public bool AddAppInfo(string appInfoString)
        {
            return AppInfoMap.insertItem(appInfoString);
        }

        public bool ClearAppInfo()
        {
            return AppInfoMap.clearMap();
        }

        public int StartX
        {
            // Position and size values are only stored here.
            get { return _startX; }
            set { _startX = value; }
        }

        public int StartY
        {
            get { return _startY; }
            set { _startY = value; }
        }

        public int SWidth
        {
            get { return _swidth; }
            set { _swidth = value; }
        }

        public int SHeight
        {
            get { return _sheight; }
            set { _sheight = value; }
        }

        public string CompanyName
        {
            get { return _companyName; }
            set
            {
                // Compared with the bundle company name in verifyRealmAndCoName when Realm is
                // empty; no change notice is raised.
                _companyName = value;
            }
        }
        public string BizProfileName
        {
            get { return _bizProfileName; }
            set {
                _bizProfileName = value;
                NotifyPropertyChanged("BizProfileName");
            }
        }

        public string BundleName
        {
            get { return _bundleName; }
            set
            {
                // Passed as the second argument of most tracking calls, so events follow the last
                // value ChooseNewApp stored.
                _bundleName = value;
                NotifyPropertyChanged("BundleName");
            }
        }

        public string IDSAppToken
        {
            get { return kIDSAppToken; }
        }

        public string SyncMgrAppToken
        {
            get { return kSyncMgrAppToken; }
        }

        public string LPEntitlementCheckerToken
        {
            get { return kLPEntitlementCheckerToken; }
        }

        public string LPLoginToken
        {
            get { return kLPLoginToken; }
        }

        public string SignOutURL
        {
            get
            {
                // Host by the same flag order as URLIPPServer, then the sign-out action and the
                // millisecond part of the current time as timestamp.
                string url = "";
                if (IsQALAB)
                {
                    url = kUrlIPPHostQALAB + "/db/main?a=API_SignOut";
                }
                else if (IsRTB)
                {
                    url = kUrlIPPHostRTB + "/db/main?a=API_SignOut";
                }
                else
                {
                    url = kUrlIPPHostProd + "/db/main?a=API_SignOut";
                }
                url = url + "&timestamp=" + DateTime.Now.Millisecond;
                return url;
            }
        }

        public string URLIPPServer
        {
            get
            {
                if (IsQALAB)
                {
                    return kUrlIPPHostQALAB;
                }
                else if (IsRTB)
                {
                    return kUrlIPPHostRTB;
                }
                else
                {
                    return kUrlIPPHostProd;
                }

            }

        }

        public string TrackingDomain
        {
            get
            {
                // Null when AppId is empty; otherwise, for an AppId of abc, the result is the IPP
                // host followed by /db/abc/gl/tracking/.
                if (string.IsNullOrEmpty(AppId))
                {
                    // you would end up with http://workplace.intuit.com/db/gl/tracking/  
                    // which is wrong.  The urlipp server handles this appropriately
                    // along with the realm if no appid is supplied
                    return null;
                }
                return URLIPPServer + "/db/" + AppId + "/gl/tracking/";
            }
        }

        /// <summary>
        /// to indicate the QBConnect has been turned on
        /// </summary>
        public bool HasQBConnect
        {
            get
            {
                return _hasQBConnect;
            }

            set
            {
                // Completion handling runs only while a template upload is in progress; otherwise
                // only the flag and its notice change.
                _hasQBConnect = value;
                if (_isTemplateUploadInProgress)
                {
                    // if activation failed
                    if (!_hasQBConnect)
                    {
                        foreach (ApplicationItem appItem in GroupedNotActivatedItemsView)
                        {
                            if (isQBC(appItem))
                            {
                                // A sync error already shown on the item is kept rather than
                                // replaced by the activation error.
                                if (appItem.AppState != ApplicationStates.SyncError)
                                {
                                    appItem.AppState = ApplicationStates.Error;
                                    appItem.ErrorText = "Activation failed";
                                }
                                GroupedNotActivatedItemsView.Refresh();
                                GroupedActivatedItemsView.Refresh();
                                break;
                            }
                        }

                        HasSetUpError = true;
                        DoTracking(OmnitureTracking.AccessPoint.TemplateUploadFail);
                    }
                    //if activation succeeded
                    else
                    {
                        foreach (ApplicationItem appItem in GroupedNotActivatedItemsView)
                        {
                            // Success marks the item complete only if no sync is in progress and
                            // none ended with an error; otherwise the item stays as it is and only
                            // tracking happens.
                            if (isQBC(appItem) && appItem.AppState != ApplicationStates.SyncError && !IsSyncInProgress && !IsSyncCompletedWithError)
                            {
                                appItem.AppState = ApplicationStates.SetupComplete;
                                ToBeRefreshedAppItems.Enqueue(appItem);
                                DispatcherTimer refreshTimer = new DispatcherTimer();
                                refreshTimer.Interval = TimeSpan.FromSeconds(3);
                                refreshTimer.Tick += new EventHandler(refreshTimer_Tick);
                                refreshTimer.Start();
                                appItem.IsReadyToBeSetup = true;
                                break;
                            }
                        }

                        DoTracking(OmnitureTracking.AccessPoint.TemplateUploadSucceed);
                    }
                    if (!_isDataProtectInProgress && !_isSyncInProgress && !_isQBDocManInProgress)
                    {
                        TrackFirstTry();
                    }
                }

                NotifyPropertyChanged("HasQBConnect");
            }
        }

        public bool HasQBDocMan
        {
            get
            {
                return _hasQBDocMan;
            }

            set
            {
                _hasQBDocMan = value;
                // Handled only while a document activation is in progress; failure marks the QAD
                // item with an error, success queues it for the activated view after three
                // seconds.
                if (_isQBDocManInProgress)
                {
                    if (!_hasQBDocMan)
                    {
                        HasSetUpError = true;
                        foreach (ApplicationItem appItem in GroupedNotActivatedItemsView)
                        {
                            if (isQAD(appItem))
                            {
                                appItem.AppState = ApplicationStates.Error;
                                appItem.ErrorText = "Error Activating";
                                GroupedNotActivatedItemsView.Refresh();
                                GroupedActivatedItemsView.Refresh();
                                break;
                            }
                        }

                        DoTracking(OmnitureTracking.AccessPoint.DocumentManagementSetupFail);
                    }
                    else
                    {
                        foreach (ApplicationItem appItem in GroupedNotActivatedItemsView)
                        {
                            if (isQAD(appItem))
                            {
                                appItem.AppState = ApplicationStates.SetupComplete;
                                ToBeRefreshedAppItems.Enqueue(appItem);
                                DispatcherTimer refreshTimer = new DispatcherTimer();
                                refreshTimer.Interval = TimeSpan.FromSeconds(3);
                                refreshTimer.Tick += new EventHandler(refreshTimer_Tick);
                                refreshTimer.Start();
                                appItem.IsReadyToBeSetup = true;
                                break;
                            }
                        }

                        DoTracking(OmnitureTracking.AccessPoint.DocumentManagementSetupSucceed);
                    }
                    if (!_isDataProtectInProgress && !_isSyncInProgress && !_isTemplateUploadInProgress)
                    {
                        TrackFirstTry();
                    }
                }

                NotifyPropertyChanged("HasQBDocMan");
            }
        }


        public bool HasDataProtect
        {
            get
            {
                return _hasDataProtect;
            }

            set
            {
                _hasDataProtect = value;
                if (_isDataProtectInProgress)
                {
                    // Handled only while IsDataProtectInProgress is true, which IDPTimerTicked
                    // clears after 240 seconds; failure marks the IDP item with an error, success
                    // queues it for the activated view.
                    if (!_hasDataProtect)
                    {
                        foreach (ApplicationItem appItem in GroupedNotActivatedItemsView)
                        {
                            if (isIDP(appItem))
                            {
                                appItem.AppState = ApplicationStates.Error;
                                appItem.ErrorText = "Error Activating";
                                GroupedNotActivatedItemsView.Refresh();
                                GroupedActivatedItemsView.Refresh();
                                break;
                            }
                        }

                        HasSetUpError = true;
                        DoTracking(OmnitureTracking.AccessPoint.IntuitDataProtectSetupFail);
                    }
                    else
                    {
                        foreach (ApplicationItem appItem in GroupedNotActivatedItemsView)
                        {
                            if (isIDP(appItem))
                            {
                                appItem.AppState = ApplicationStates.SetupComplete;
                                ToBeRefreshedAppItems.Enqueue(appItem);
                                DispatcherTimer refreshTimer = new DispatcherTimer();
                                refreshTimer.Interval = TimeSpan.FromSeconds(3);
                                refreshTimer.Tick += new EventHandler(refreshTimer_Tick);
                                refreshTimer.Start();
                                appItem.IsReadyToBeSetup = true;
                                break;
                            }
                        }

                        DoTracking(OmnitureTracking.AccessPoint.IntuitDataProtectSetupSucceed);
                    }
                    if (!_isQBDocManInProgress && !_isSyncInProgress && !_isTemplateUploadInProgress)
                    {
                        TrackFirstTry();
                    }
                }

                NotifyPropertyChanged("HasDataProtect");
            }
        }        

        private void timer_tick(object sender)
        {
        }

        

        private void refreshTimer_Tick(object sender, EventArgs e)
        {
            (sender as DispatcherTimer).Stop(); //ticks only once
            // Pairs one tick with one queued item in arrival order; activating it and refreshing
            // both views moves it from the not-activated to the activated list.
            ToBeRefreshedAppItems.Dequeue().IsActivated = true;
            GroupedNotActivatedItemsView.Refresh();
            GroupedActivatedItemsView.Refresh();
        }

        public bool HasIDPScheduled
        {
            get
            {
                return _hasIDPScheduled;
            }

            set
            {
                _hasIDPScheduled = value;

                NotifyPropertyChanged("HasIDPScheduled");
            }
        }

        public bool IsSyncInProgress
        {
            get
            {
                return _isSyncInProgress;
            }

            set
            {
                _isSyncInProgress = value;

                NotifyPropertyChanged("IsSyncInProgress");
            }
        }


        public bool IsQBDocManInProgress
        {
            get
            {
                return _isQBDocManInProgress;
            }

            set
            {
                _isQBDocManInProgress = value;

                NotifyPropertyChanged("IsQBDocManInProgress");
            }
        }


        public bool IsDataProtectInProgress
        {
            get
            {
                return _isDataProtectInProgress;
            }

            set
            {
                _isDataProtectInProgress = value;

                NotifyPropertyChanged("IsDataProtectInProgress");
            }
        }

        public string IDPMasterDBId
        {
            get
            {
                // Each id property reads the server flags on every access, so changing the flags
                // changes which id is compared from then on.
                if (IsQALAB)
                {
                    return kIDPMasterDbidQALAB;
                }
                else if (IsRTB)
                {
                    return kIDPMasterDbidRTB;
                }

                return kIDPMasterDbidProd;               
            }
        }

        public string QADMasterDBId
        {
            get
            {
                if (IsQALAB)
                {
                    return kQADMasterDbidQALAB;
                }
                else if (IsRTB)
                {
                    return kQADMasterDbidRTB;
                }

                return kQADMasterDbidProd;             
            }
        }

        public string QBCMasterDBId
        {
            get
            {
                if (IsQALAB)
                {
                    return kQBCMasterDbidQALAB;
                }
                else if (IsRTB)
                {
                    return kQBCMasterDbidRTB;
                }

                return kQBCMasterDbidProd;          
            }
        }

        public string QBConnetDBId
        {
            get
            {
                if (IsQALAB)
                {
                    return kQBConnectDbIdInQALAB;
                }
                else if (IsRTB)
                {
                    return kQBConnectDbIdInRTB;
                }

                return kQBConnectDbIdInProd;
            }
        }

        public string ProPlusDBId
        {
            get
            {
                if (IsQALAB)
                {
                    return kProDbIdInQALAB;
                }
                else if (IsRTB)
                {
                    return kProDbIdInRTB;
                }

                return kProDbIdInProd;
            }
        }

        public string PremierPlusDBId
        {
            get
            {
                if (IsQALAB)
                {
                    return kPremierDbIdInQALAB;
                }
                else if (IsRTB)
                {
                    return kPremierDbIdInRTB;
                }

                return kPremierDbIdInProd;
            }
        }

        public string ProPlusAnnDBId
        {
            get
            {
                if (IsQALAB)
                {
                    return kProPlusAnnMasterDbidQALAB;
                }
                else if (IsRTB)
                {
                    return kProPlusAnnMasterDbidRTB;
                }

                return kProPlusAnnMasterDbidProd;
            }
        }

        public string PremierPlusAnnDBId
        {
            get
            {
                if (IsQALAB)
                {
                    return kPrePlusAnnMasterDbidQALAB;
                }
                else if (IsRTB)
                {
                    return kPrePlusAnnMasterDbidRTB;
                }

                return kPrePlusAnnMasterDbidProd;
            }
        }

        public string CarePlusAnnDBId
        {
            get
            {
                if (IsQALAB)
                {
                    return kCarePlusAnnMasterDbidQALAB;
                }
                else if (IsRTB)
                {
                    return kCarePlusAnnMasterDbidRTB;
                }

                return kCarePlusAnnMasterDbidProd;
            }
        }

        public string CarePlusMonDBId
        {
            get
            {
                if (IsQALAB)
                {
                    return kCarePlusMonMasterDbidQALAB;
                }
                else if (IsRTB)
                {
                    return kCarePlusMonMasterDbidRTB;
                }

                return kCarePlusMonMasterDbidProd;
            }
        }

        public string MobilePlusAnnDBId
        {
            get
            {
                if (IsQALAB)
                {
                    return kMobilePlusAnnMasterDbidQALAB;
                }
                else if (IsRTB)
                {
                    return kMobilePlusAnnMasterDbidRTB;
                }

                return kMobilePlusAnnMasterDbidProd;
            }
        }

        public string MobilePlusMonDBId
        {
            get
            {
                if (IsQALAB)
                {
                    return kMobilePlusMonMasterDbidQALAB;
                }
                else if (IsRTB)
                {
                    return kMobilePlusMonMasterDbidRTB;
                }

                return kMobilePlusMonMasterDbidProd;
            }
        }

        public string BlazeProPlusAnnMasterDbId
        {
            get
            {
                if (IsQALAB)
                {
                    return kBlazeProPlusAnnMasterDbidQALAB;
                }
                else if (IsRTB)
                {
                    return kBlazeProPlusAnnMasterDbidRTB;
                }

                return kBlazeProPlusAnnMasterDbidProd;
            }
        }

        public string BlazePrePlusAnnMasterDbId
        {
            get
            {
                if (IsQALAB)
                {
                    return kBlazePrePlusAnnMasterDbidQALAB;
                }
                else if (IsRTB)
                {
                    return kBlazePrePlusAnnMasterDbidRTB;
                }

                return kBlazePrePlusAnnMasterDbidProd;
            }
        }

        public string BlazeProPlusMonMasterDbId
        {
            get
            {
                if (IsQALAB)
                {
                    return kBlazeProPlusMonMasterDbidQALAB;
                }
                else if (IsRTB)
                {
                    return kBlazeProPlusMonMasterDbidRTB;
                }

                return kBlazeProPlusMonMasterDbidProd;
            }
        }

        public string BlazePrePlusMonMasterDbId
        {
            get
            {
                if (IsQALAB)
                {
                    return kBlazePrePlusMonMasterDbidQALAB;
                }
                else if (IsRTB)
                {
                    return kBlazePrePlusMonMasterDbidRTB;
                }

                return kBlazePrePlusMonMasterDbidProd;
            }
        }

        public string CarePlusPAMasterDbId
        {
            get
            {
                if (IsQALAB)
                {
                    return kCarePlusPAMasterDbidQALAB;
                }
                else if (IsRTB)
                {
                    return kCarePlusPAMasterDbidRTB;
                }

                return kCarePlusPAMasterDbidProd;
            }
        }
        
        public string PAPDBId
        {
            get
            {
                if (IsQALAB)
                {
                    return kPAPMasterDbidQALAB;
                }
                else if (IsRTB)
                {
                    return kPAPMasterDbidRTB;
                }

                return kPAPMasterDbidProd;
            }
        }


        public string CCPPDBId
        {
            get
            {
                return kCCPPMasterDbid;
            }
        }


        public string IPPAppDBId
        {
            get
            {
                // Maps the SKU to the master id for the sign-up page: kProPlus to
                // BlazeProPlusMonMasterDbId, kPremierPlus to BlazePrePlusMonMasterDbId, kPAP to
                // CarePlusPAMasterDbId, and anything else, kQBConnect included, to
                // CarePlusMonDBId.
                if (CurrentQBSKU == QBSKU.kProPlus)
                {
                    return BlazeProPlusMonMasterDbId;
                }
                else if (CurrentQBSKU == QBSKU.kPremierPlus)
                {
                    return BlazePrePlusMonMasterDbId;
                }
                else if (CurrentQBSKU == QBSKU.kPAP)
                {
                    return CarePlusPAMasterDbId;
                }
                
                return CarePlusMonDBId;
            }
        }

        public string UrlHasSubscription
        {
            get
            {
                // Sign-up page on the current server for IPPAppDBId; LoginUrl and
                // LoginUrlWithoutLic start from it.
                if (IsQALAB)
                {
                    return "https://qa-appcenter.intuit.com/app/ipsu/" + IPPAppDBId;
                }
                else if (IsRTB)
                {
                    return "https://ipp-rtb1.workplace.intuit.com/app/ipsu/" + IPPAppDBId;
                }

                return "https://workplace.intuit.com/app/ipsu/" + IPPAppDBId;
            }
        }

        public string GetIPSUUrl(string appId)
        {
            // Same pattern as UrlHasSubscription but for the given app id.
            if (IsQALAB)
            {
                return "https://qa-appcenter.intuit.com/app/ipsu/" + appId;
            }
            else if (IsRTB)
            {
                return "https://ipp-rtb1.workplace.intuit.com/app/ipsu/" + appId;
            }

            return "https://workplace.intuit.com/app/ipsu/" + appId;
        }

        public string UrlToCheckEntitlementWithOAuth
        {
            get
            {
                // The four API URLs join AppCenterHost and the relative path with a slash.
                return AppCenterHost + "/" + kAPIToCheckEntitlementWithOAuth;
            }
        }

        public string UrlToCheckEntitlementWithLicense
        {
            get
            {
                return AppCenterHost + "/" + kAPIToCheckEntitlementWithLicense;
            }
        }

        public string UrlToPulseCheck
        {
            get
            {
                return AppCenterHost + "/" + kAPIToPulseCheck;
            }
        }

        public string UrlToPingCheck
        {
            get
            {
                return AppCenterHost + "/" + kAPIToPingCheck;
            }
        }

        /// <summary>
        /// return the host url with the current server specified
        /// </summary>
        public string AppCenterHost
        {
            get
            {                
                // QALAB and RTB use their IPP hosts; production uses the separate app center host.
                if(IsQALAB)
                {
                    return kUrlIPPHostQALAB;
                }
                if (IsRTB)
                {
                    return kUrlIPPHostRTB;
                }
                return kUrlAppCenterUrl;
            }
        }

        public string IDSTemplateUploadURL
        {
            get
            {
                if (IsRTB)
                {
                    return kIDSTemplateUploadURLInRTB;
                }
                return kIDSTemplateUploadURLInInProd;
            }
        }

        public string LicenseInfo
        {
            get
            {
                return _licenseInfo;
            }

            set
            {
                _licenseInfo = value;
            }
        }


        public string LicenseKey
        {
            get { return _licenseKey; }
            set { _licenseKey = value; }
        }

        public string LoginUrl
        {
            get
            {
                // LicenseInfo is appended as is and the parameters after it begin with an
                // ampersand, so it has to open the query string itself. With Realm 123 the tail is
                // &realmId=123&timestamp= plus the millisecond part of the time, then an ampersand
                // and the tracking string.
                string url = UrlHasSubscription + LicenseInfo;
                //Note:  need to pass realmId=x in a previous MSP session
                // to avoid MSP jump to Settings
                if (!string.IsNullOrEmpty(Realm))
                {
                    url += "&realmId=";
                    url += Realm;
                }

                url = url + "&timestamp=" + DateTime.Now.Millisecond;

                url = url + "&" + GetIPPTrackingStr();

                return url;
            }
        }

        public string LoginUrlWithAppId(string appId)
        {
            // Same layout as LoginUrl, for the sign-up page of the given app id.
            string url = GetIPSUUrl(appId) + LicenseInfo;
            //Note:  need to pass realmId=x in a previous MSP session
            // to avoid MSP jump to Settings
            if (!string.IsNullOrEmpty(Realm))
            {
                url += "&realmId=";
                url += Realm;
            }

            url = url + "&timestamp=" + DateTime.Now.Millisecond;

            url = url + "&" + GetIPPTrackingStr();

            return url;
        }

        public string LoginUrlWithoutLic
        {
            get
            {
                // Without LicenseInfo the realm opens the query with a question mark; with Realm
                // empty the sign-up page URL is returned bare.
                string url = UrlHasSubscription;
                //Note:  need to pass realmId=x in a previous MSP session
                // to avoid MSP jump to Settings
                if (!string.IsNullOrEmpty(Realm))
                {
                    url += "?realmId=";
                    url += Realm;
                }

                return url;
            }
        }

        public string CheckAccountEntitlementsUrl
        {
            get
            {
                // user entitlement checker to check instead of lp login token
                string url = "";
                // With checker keys, realmId and startTime are added, the first one present
                // opening with a question mark: Realm 123 and last time T give
                // ?realmId=123&startTime=T. Without them the license path appends LicenseInfo,
                // then realm, the encoded email and startTime, each after an ampersand.
                if (HasCheckerOAuth)
                {
                    url = UrlToCheckEntitlementWithOAuth;
                    if (!string.IsNullOrEmpty(Realm))
                    {
                        url += "?realmId=";
                        url += Realm;
                        if( !string.IsNullOrEmpty(LastCheckServerTime) )
                        {
                            url += "&startTime=";
                            url += LastCheckServerTime;
                        }
                    }
                    else if( !string.IsNullOrEmpty(LastCheckServerTime) )
                    {
                        url += "?startTime=";
                        url += LastCheckServerTime;
                    }

                }
                else
                {
                    url = UrlToCheckEntitlementWithLicense;
                    url += LicenseInfo;
                    if (!string.IsNullOrEmpty(Realm))
                    {
                        url += "&realmId=";
                        url += Realm;
                    }
                    if (!string.IsNullOrEmpty(EmailAddress))
                    {
                        url += "&EmailAddress=";
                        // UrlEncode escapes characters such as @ and + so the address stays one
                        // query value.
                        url += HttpUtility.UrlEncode(EmailAddress);
                    }
                    if (!string.IsNullOrEmpty(LastCheckServerTime))
                    {
                        url += "&startTime=";
                        url += LastCheckServerTime;
                    }
                }
                return url;
            }
        }

        /// <summary>
        /// Set this if we have OAuth already and don't want to bring anything up, used for setup
        /// </summary>
        public bool LoginOAuthOnly
        {
            get
            {
                return _loginOAuthOnly;
            }

            set
            {
                _loginOAuthOnly = value;
            }
        }

        public string LastCheckServerTime
        {
            get { return _lastCheckServerTime; }
            set
            {
                // Empty values are ignored, so a response without a server time keeps the previous
                // one.
                if (!string.IsNullOrEmpty(value))
                {
                    _lastCheckServerTime = value;
                }
            }
        }

        public string LastCheckServerTimeFromServer
        {
            get { return _lastCheckServerTimeFromServer; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    _lastCheckServerTimeFromServer = value;
                }
            }
        }

        public bool ReminderMe
        {
            get { return _reminderMe; }
            set { _reminderMe = value; }
        }

        public DetailMessageBox.LPErrorTypes RespErrorType
        {
            get { return _respErrorType; }
            set { _respErrorType = value; }
        }

        public ApplicationItem SubApp
        {
            get { return _subapp; }
            set {
                // Null is ignored, so SubApp keeps the last non-null item.
                if (value != null)
                {
                    _subapp = value;
                }
            }
        }

        public string QBVersion
        {
            get { return _qbVersion; }
            set {
                // Empty values are ignored.
                if (!string.IsNullOrEmpty(value))
                {
                    _qbVersion = value;
                }
            }
        }

        public string EmailAddress
        {
            get
            {
                return _emailAddress;
            }
            set
            {
                _emailAddress = value;
            }
        }

        public int TestType
        {
            get { return _testType; }
            set { _testType = value; }
        }

        public void SetTestType()
        {
            // Defaults to 1 and returns there when LicenseKey is empty. Otherwise the last
            // character is parsed: a key ending in 7 gives 1, one ending in 4 gives 0, and a
            // non-digit fails to parse, leaves 0 and gives 0.
            TestType = 1;
            if (string.IsNullOrEmpty(LicenseKey))
            {
                return;
            }

            string N = LicenseKey.Substring(LicenseKey.Length - 1);
            int  i = 0;
            try
            {
                i = Convert.ToInt32(N);
            }
            catch (Exception)
            {
            }
            TestType = i % 2;
        }

        public int EstimateTimeToActivateApps
        {
            get
            {
                // Estimate of the first new app, or 15 when there is none; the setter ignores its
                // value and only raises the change notice so bindings read the getter again.
                if (LaunchpadNewApps.Count > 0)
                {
                    ApplicationItem appItem = LaunchpadNewApps.First();
                    if (appItem != null)
                    {
                        return appItem.EstimateTime;
                    }
                }
                return 15;
            }

            set
            { 
                NotifyPropertyChanged("EstimateTimeToActivateApps");
            }
        }
    }
} // namespace QBAppLaunchPad.ViewModel
