/*
 * Keeps one shared tracking object that turns Launch Pad events into page-tracking calls through
 * ProxyToQB.TrackPage. Callers get it through Instance, which builds a new object when none exists
 * or when a different non-null domain is passed, and Clearup drops it. An AccessPoint value is
 * looked up in a dictionary that the constructor fills, which gives the page name to send. A plain
 * page name can also be sent directly. Both track overloads send the product name as "Launchpad_"
 * followed by the bundle name.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace QBAppLaunchPad.Utils
{
    /// <summary>
    /// This class contains the tracking codes for pages we have in LaunchPad app
    /// </summary>
    public class OmnitureTracking
    {
        #region constants

        /// <summary>
        /// Each value is a key into AccessPointDict. A new member needs an entry in the
        /// constructor, otherwise tracking it sends nothing, because the lookup failure is
        /// swallowed.
        /// </summary>
        public enum AccessPoint
        {
            ChooseAnotherCompanyFile,
            CloseLogin,
            ConfirmationCancel,
            ConfirmationContinue,
            DocumentManagementSetup,
            DocumentManagementSetupFail,
            DocumentManagementSetupSucceed,
            FinishFirstTry,
            IntuitDataProtectSetup,
            IntuitDataProtectSetupFail,
            IntuitDataProtectSetupSucceed,
            SyncMgrSetup,
            SyncMgrSetupFail,
            SyncMgrSetupCancelled,
            SyncMgrSetupSucceed,
            ShowConfirmation,
            ShowLandingPage,
            QBConnectAlreadyActivated,
            IntuitDataProtectAlreadyActivated,
            DocumentManagementAlreadyActivated,
            SuccessfulCloseLandingPage,
            CloseLandingPageIDPNotActivated,
            CloseLandingPageIDPInProgress,
            CloseLandingPageDocManNotActivated,
            CloseLandingPageDocManInProgress,
            CloseLandingPageQBConnectNotActivated,
            CloseLandingPageQBConnectInProgress,
            CloseLandingPageSyncInProgress,
            CloseLandingPageSyncWasCancelled,
            CloseLandingPageSyncError,
            SignIn,
            TemplateUploadStart,
            TemplateUploadFail,
            TemplateUploadSucceed
        };

        #endregion
        
        #region singleton

        /// <summary>
        /// this is the private constructor
        /// </summary>
        private OmnitureTracking(string domain)
        {
            // Each AccessPoint member gets exactly one entry. Dictionary.Add throws on a repeated
            // key, so a duplicate line would make construction, and therefore Instance, throw.
            // Most page names match the member name, but two are shortened to IDPAlreadyActivated
            // and DocManAlreadyActivated.
            AccessPointDict.Add(AccessPoint.SignIn                                        , "SignIn");
            AccessPointDict.Add(AccessPoint.CloseLogin                                    , "CloseLogin");
            AccessPointDict.Add(AccessPoint.ShowConfirmation                              , "ShowConfirmation");
            AccessPointDict.Add(AccessPoint.ConfirmationCancel                            , "ConfirmationCancel");
            AccessPointDict.Add(AccessPoint.ConfirmationContinue                          , "ConfirmationContinue");
            AccessPointDict.Add(AccessPoint.ChooseAnotherCompanyFile                      , "ChooseAnotherCompanyFile");
            AccessPointDict.Add(AccessPoint.FinishFirstTry                                , "FinishFirstTry");
            AccessPointDict.Add(AccessPoint.ShowLandingPage                               , "ShowLandingPage");
            AccessPointDict.Add(AccessPoint.QBConnectAlreadyActivated                     , "QBConnectAlreadyActivated");
            AccessPointDict.Add(AccessPoint.IntuitDataProtectAlreadyActivated             , "IDPAlreadyActivated");
            AccessPointDict.Add(AccessPoint.DocumentManagementAlreadyActivated            , "DocManAlreadyActivated");
            AccessPointDict.Add(AccessPoint.SuccessfulCloseLandingPage                    , "SuccessfulCloseLandingPage");
            AccessPointDict.Add(AccessPoint.CloseLandingPageIDPNotActivated               , "CloseLandingPageIDPNotActivated");
            AccessPointDict.Add(AccessPoint.CloseLandingPageIDPInProgress                 , "CloseLandingPageIDPInProgress");
            AccessPointDict.Add(AccessPoint.CloseLandingPageDocManNotActivated            , "CloseLandingPageDocManNotActivated");
            AccessPointDict.Add(AccessPoint.CloseLandingPageDocManInProgress              , "CloseLandingPageDocManInProgress");
            AccessPointDict.Add(AccessPoint.CloseLandingPageQBConnectNotActivated         , "CloseLandingPageQBConnectNotActivated");
            AccessPointDict.Add(AccessPoint.CloseLandingPageQBConnectInProgress           , "CloseLandingPageQBConnectInProgress");
            AccessPointDict.Add(AccessPoint.CloseLandingPageSyncInProgress                , "CloseLandingPageSyncInProgress");
            AccessPointDict.Add(AccessPoint.CloseLandingPageSyncWasCancelled              , "CloseLandingPageSyncWasCancelled");
            AccessPointDict.Add(AccessPoint.CloseLandingPageSyncError                     , "CloseLandingPageSyncError");
            AccessPointDict.Add(AccessPoint.SyncMgrSetup                                  , "SyncMgrSetup");
            AccessPointDict.Add(AccessPoint.SyncMgrSetupFail                              , "SyncMgrSetupFail");
            AccessPointDict.Add(AccessPoint.SyncMgrSetupCancelled                         , "SyncMgrSetupCancelled");
            AccessPointDict.Add(AccessPoint.SyncMgrSetupSucceed                           , "SyncMgrSetupSucceed");
            AccessPointDict.Add(AccessPoint.DocumentManagementSetup                       , "DocumentManagementSetup");
            AccessPointDict.Add(AccessPoint.DocumentManagementSetupFail                   , "DocumentManagementSetupFail");
            AccessPointDict.Add(AccessPoint.DocumentManagementSetupSucceed                , "DocumentManagementSetupSucceed");
            AccessPointDict.Add(AccessPoint.IntuitDataProtectSetup                        , "IntuitDataProtectSetup");
            AccessPointDict.Add(AccessPoint.IntuitDataProtectSetupFail                    , "IntuitDataProtectSetupFail");
            AccessPointDict.Add(AccessPoint.IntuitDataProtectSetupSucceed                 , "IntuitDataProtectSetupSucceed");
            AccessPointDict.Add(AccessPoint.TemplateUploadStart                           , "TemplateUploadStart");
            AccessPointDict.Add(AccessPoint.TemplateUploadFail                            , "TemplateUploadFail");
            AccessPointDict.Add(AccessPoint.TemplateUploadSucceed                         , "TemplateUploadSucceed");
        }

        /// <summary>
        /// Nothing in this class reads or sets the flag. Because it belongs to the instance, a
        /// fresh object made by Instance starts it at false again.
        /// </summary>
        private bool _isWaitingResponse = false;/// This flag is to indicate whether the track method is waiting for response.

        public bool IsWaitingResponse
        {
            get { return _isWaitingResponse; }
            set { _isWaitingResponse = value; }
        }
        /// <summary>
        /// There is no setter, so callers enqueue and dequeue on this same queue object. The queue
        /// belongs to the instance, so its items do not carry over when Instance replaces the
        /// singleton.
        /// </summary>
        private Queue<AccessPoint> _trackingQueue = new Queue<AccessPoint>();    /// The queue to hold all request
        public Queue<AccessPoint> TrackingQueue
        {
            get { return _trackingQueue; }
        }

        /// <summary>
        /// Null until the first Instance call, and null again after Clearup.
        /// </summary>
        static OmnitureTracking _OmnitureTrackingInstance;

        /// <summary>
        /// Instance()
        /// You should call this function instead of constructor every time you use this class.
        /// </summary>
        public static OmnitureTracking Instance(string domain) 
        {
            // && binds tighter than ||, so a new object is made when none exists or when a
            // non-null domain differs from the stored one. For example, Instance("a") creates an
            // object, then Instance(null) or Instance("a") returns that same object, and
            // Instance("b") replaces it.
            if (_OmnitureTrackingInstance == null || domain != null && domain != _domain) 
            {
                // The domain is recorded before construction, so later calls compare against it.
                _domain = domain;
                _OmnitureTrackingInstance = null;
                _OmnitureTrackingInstance = new OmnitureTracking(domain);
            }
            
            return _OmnitureTrackingInstance;
        }

        /// <summary>
        /// Static and left unchanged by Clearup. After Clearup the next Instance call creates a new
        /// object whatever domain it gets, because the null check comes first.
        /// </summary>
        private static string _domain = null;

        #endregion

        #region methods

        Dictionary<object, string> trackingDictionary = new Dictionary<object, string>();
        /// <summary>
        /// Filled once per instance by the constructor and only read afterwards by track.
        /// </summary>
        Dictionary<OmnitureTracking.AccessPoint, string> AccessPointDict = new Dictionary<OmnitureTracking.AccessPoint, string>();

        public void track(String pageName, String bundleName)
        {
            // A null or empty page name sends nothing. bundleName is not checked, and
            // concatenating a null gives the product name "Launchpad_".
            if (!String.IsNullOrEmpty(pageName))
            {
                // For example, pageName "ShowLandingPage" with bundleName "Fraud" sends product
                // "Launchpad_Fraud".
                ProxyToQB.TrackPage(pageName, "Launchpad_" + bundleName);
            }
        }

        public void track(AccessPoint accessPoint, String bundleName)
        {
            try
            {
                // The indexer throws KeyNotFoundException for an unmapped value, and the empty
                // catch turns that, or any other exception, into no tracking call. The constructor
                // stores no null names, so every mapped value passes the null check.
                if (AccessPointDict != null && AccessPointDict[accessPoint] != null)
                {
                    // For example, AccessPoint.IntuitDataProtectAlreadyActivated sends the page
                    // name "IDPAlreadyActivated" rather than the enum name.
                    ProxyToQB.TrackPage(AccessPointDict[accessPoint], "Launchpad_" + bundleName);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Clear Up
        /// </summary>
        public static void Clearup()
        {
            // Only the static reference is cleared, and a caller still holding the old object can
            // keep using it.
            _OmnitureTrackingInstance = null;
        }

        #endregion
    }
}
