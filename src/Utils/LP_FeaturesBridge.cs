/*
 * Routes calls from the managed Launch Pad UI into the native LP_FeaturesBridge.DLL.
 * LP_FEATURESBRIDGE declares the P/Invoke entry points. ProxyToQB wraps each one in a static
 * method that catches any exception, shows its full text in a WPF message box and returns
 * normally, so callers never see the exception. Wrappers that return a result map the native int
 * status or bool to a bool, and fall back to false when the call throws. The DLL is bound lazily
 * at the first call of an entry point, so a missing DLL or export shows up as a message box at
 * that call rather than at startup.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

/// <summary>
/// Contains functions to call from QB into Launch Pad UI and vice versa (c++ dll)
/// </summary>
namespace QBAppLaunchPad.Utils
{
    /// <summary>
    /// Each extern binds by its C# name to an export of the same name, using default marshaling:
    /// string arguments go out as ANSI char pointers and bool as a 4-byte Win32 BOOL. A change to a
    /// native signature needs the matching change here.
    /// </summary>
    class LP_FEATURESBRIDGE
    {
        /// <summary>
        /// Receives the tracking code already cast to a 64-bit unsigned value by
        /// ProxyToQB.TrackFormObjEvent.
        /// </summary>
        [DllImport("LP_FeaturesBridge.DLL")]
        public static extern void TrackFormObjEvent(UInt64 code); // TrackFormObjEvent

        /// <summary>
        /// Takes the window handle (HWND) of the Launch Pad UI.
        /// </summary>
        [DllImport("LP_FeaturesBridge.DLL")]
        public static extern void CloseLaunchpad(IntPtr ptr); // CloseLandingPage

        /// <summary>
        /// Returns an int status, where ExecQBCommand treats 0 as success and any other value as
        /// failure.
        /// </summary>
        [DllImport("LP_FeaturesBridge.DLL")]
        public static extern int ExecuteQBCommand(string cmd); // ExecQBCommand

        [DllImport("LP_FeaturesBridge.DLL")]
        public static extern int QBAppLaunchPadLaunchBrowser(string url); // LaunchBrowser

        [DllImport("LP_FeaturesBridge.DLL")]
        public static extern void LoadingLaunchPadStatus(); // LoadingLaunchPadStatus

        /// <summary>
        /// All seven parameters are strings passed by position, so a swapped order would still
        /// compile but send each value to the wrong native parameter.
        /// </summary>
        [DllImport("LP_FeaturesBridge.DLL")]
        public static extern void QBPerformAuthenticatedSetup(string dbid, string consumerKey, string consumerSecret,
            string accessToken, string accessTokenSecret, string vendorUserToken, string vendorRequestToken); // QBPerformAuthenticatedSetup

        [DllImport("LP_FeaturesBridge.DLL")]
        public static extern void QBAppLaunchPadLaunchUploadTemplate(string ippRealmId); // LaunchUploadTemplate

        [DllImport("LP_FeaturesBridge.DLL")]
        public static extern void QBAppLaunchPadOneTimeMessage(); // ShowOneTimeMessage

        [DllImport("LP_FeaturesBridge.DLL")]
        public static extern void SaveOAuthTokenString(int type, String tokenString); // SaveOAuthTokenString

        [DllImport("LP_FeaturesBridge.DLL")]
        public static extern void LaunchAppLaunchPadLandingPageUI(); // LaunchAppLaunchPadLandingPageUI

        [DllImport("LP_FeaturesBridge.DLL")]
        public static extern void TrackPage(string pageName, string productName); // TrackPage

        /// <summary>
        /// The native result comes back as a 4-byte BOOL marshaled to a C# bool.
        /// </summary>
        [DllImport("LP_FeaturesBridge.DLL")]
        public static extern bool CheckSyncMgrStatus(); // CheckSyncMgrStatus

        /// <summary>
        /// The last parameter is neverCheck, and the wrapper passes the inverse of its own
        /// reminderMe argument.
        /// </summary>
        [DllImport("LP_FeaturesBridge.DLL")]
        public static extern void SaveLaunchPadStatus(bool state, bool hasError, string lastTimeCheckedServerTime, bool neverCheck);  // SaveLaunchPadStatus

        [DllImport("LP_FeaturesBridge.DLL")]
        public static extern void PopulateAppInfoMap(bool isRTB);  // PopulateAppInfoMap

        [DllImport("LP_FeaturesBridge.DLL")]
        public static extern void AllAppsSetUp(bool isRTB);  // AllAppsSetUp

        [DllImport("LP_FeaturesBridge.DLL")]
        public static extern void QBStartSyncMgr(string oAuthData, string realmId); // StartSyncMgr

        [DllImport("LP_FeaturesBridge.DLL")]
        public static extern void ActivateDocMan(); // DocMan

        [DllImport("LP_FeaturesBridge.DLL")]
        public static extern void GetQBVersion(); // QBVersion
    }

    /// <summary>
    /// This class provides methods to call into c++ library for external functions
    /// </summary>
    internal static class ProxyToQB
    {
        #region methods

        /// <summary>
        /// Close the Launch Pad UI by passing HWND handle to c++ library
        /// </summary>
        public static void CloseLandingPage(IntPtr ptr)
        {
            // Any exception, including a missing DLL or export, is shown and swallowed, so the
            // caller gets no sign that the window was not closed.
            try
            {
                LP_FEATURESBRIDGE.CloseLaunchpad(ptr);
            }
            catch (System.Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Track the designated page for the given product
        /// </summary>
        public static void TrackPage(string pageName, string productName)
        {
            try
            {
                LP_FEATURESBRIDGE.TrackPage(pageName, productName);
            }
            catch (System.Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// This function is added to execute when LoadingLaunchPadStatus occured
        /// </summary>
        public static void LoadingLaunchPadStatus()
        {
            try
            {
                LP_FEATURESBRIDGE.LoadingLaunchPadStatus();
            }
            catch (System.Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// This function is added to execute when QBPerformAuthenticatedSetup occured
        /// </summary>
        public static void QBPerformAuthenticatedSetup(String dbid, String consumerKey, String consumerSecret, String accessToken, String accessTokenSecret, String vendorUserToken, String vendorRequestToken)
        {
            try
            {
                // The seven values are forwarded unchanged and in the same order as the extern
                // declaration.
                LP_FEATURESBRIDGE.QBPerformAuthenticatedSetup(dbid, consumerKey, consumerSecret,
                    accessToken, accessTokenSecret, vendorUserToken, vendorRequestToken);
            }
            catch (System.Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }


        /// <summary>
        /// To invoke external function to track Form Object event codes
        /// </summary>
        public static void TrackFormObjEvent(Constants.TrackingCode code)
        {
            try
            {
                // The enum is cast to its numeric value, so the native side receives the number
                // and not the name. Renumbering Constants.TrackingCode therefore changes what gets
                // tracked.
                LP_FEATURESBRIDGE.TrackFormObjEvent((UInt64)code);
            }
            catch (System.Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// To invoke external function to execute QBCommands
        /// </summary>
        public static bool ExecQBCommand(String cmd)
        {
            // The default is false, so a thrown exception also yields false.
            bool isSuccessful = false;
            try
            {
                int res = LP_FEATURESBRIDGE.ExecuteQBCommand(cmd);
                // Only a native result of exactly 0 counts as success. For example, 1 and -1 both
                // return false.
                if (res == 0) {
                    isSuccessful = true;
                } else {
                    isSuccessful = false;
                }

            }
            catch (System.Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
            return isSuccessful;
        }

        /// <summary>
        /// To call QB function and launch UI (default browser)
        /// </summary>
        public static bool LaunchBrowser(String url)
        {
            bool isSuccessful = false;
            try
            {
                // Uses the same status convention as ExecQBCommand: 0 means success, while any
                // other result or an exception gives false.
                int res = LP_FEATURESBRIDGE.QBAppLaunchPadLaunchBrowser(url);

                if (res == 0) {
                    isSuccessful = true;
                } else {
                    isSuccessful = false;
                }
            }
            catch (System.Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
            return isSuccessful;
        }

        /// <summary>
        /// To call then launch the Upload Template UI flow
        /// </summary>
        public static void UploadTemplate(string ippRealmId)
        {
            try
            {
                LP_FEATURESBRIDGE.QBAppLaunchPadLaunchUploadTemplate(ippRealmId);
            }
            catch (System.Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// To display the One-Time message
        /// </summary>
        public static void ShowOneTimeMessage()
        {
            try
            {
                LP_FEATURESBRIDGE.QBAppLaunchPadOneTimeMessage();
            }
            catch (System.Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// To save oauth token string for later use in launchpad
        /// </summary>
        public static void SaveOAuthTokenString(int type, String tokenString)
        {
            try
            {
                LP_FEATURESBRIDGE.SaveOAuthTokenString(type, tokenString);
            }
            catch (System.Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Forwards to the native landing page launcher, and reports failures only through the
        /// message box.
        /// </summary>
        public static void LaunchAppLaunchPadLandingPageUI()
        {
            try
            {
                LP_FEATURESBRIDGE.LaunchAppLaunchPadLandingPageUI();
            }
            catch (System.Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Returns if the Sync Manager is installed
        /// </summary>
        public static bool CheckSyncMgrStatus()
        {
            try
            {
                // The native answer is returned directly. The false at the end is reached only
                // when the call throws, so a failure to reach the DLL looks the same to the caller
                // as a native false.
                return LP_FEATURESBRIDGE.CheckSyncMgrStatus();
            }
            catch (System.Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
            return false;
        }

        /// <summary>
        /// Store if the Launch Pad has been initiated once
        /// </summary>
        public static void SaveLaunchPadStatus(bool state, bool hasError, String lastTimeCheckedServerTime, bool reminderMe)
        {
            try
            {
                // The flag is inverted here: reminderMe true sends neverCheck false, and
                // reminderMe false sends neverCheck true.
                bool neverCheck = !reminderMe;
                LP_FEATURESBRIDGE.SaveLaunchPadStatus(state, hasError, lastTimeCheckedServerTime, neverCheck);
            }
            catch (System.Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());

            }
        }

        /// <summary>
        /// Call into UIHelper and populate AppInfoMap
        /// </summary>
        public static void PopulateAppInfoMap(bool isRTB)
        {
            try
            {
                // isRTB is forwarded unchanged.
                LP_FEATURESBRIDGE.PopulateAppInfoMap(isRTB);
            }
            catch (System.Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Forwards isRTB unchanged to the native AllAppsSetUp export, and reports failures only
        /// through the message box.
        /// </summary>
        public static void AllAppsSetUp(bool isRTB)
        {
            try
            {
                LP_FEATURESBRIDGE.AllAppsSetUp(isRTB);
            }
            catch (System.Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());

            }
        }

        /// <summary>
        /// oAuthData and realmId are passed through as given, with no null or empty check in this
        /// wrapper.
        /// </summary>
        public static void QBStartSyncMgr(String oAuthData, String realmId)
        {
            try
            {
                LP_FEATURESBRIDGE.QBStartSyncMgr(oAuthData, realmId);
            }
            catch (System.Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Has no arguments and no result, so a failure is visible only as the message box.
        /// </summary>
        public static void ActivateDocMan()
        {
            try
            {
                LP_FEATURESBRIDGE.ActivateDocMan();
            }
            catch (System.Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// The native call returns nothing, so this wrapper gives no version back to its caller.
        /// </summary>
        public static void GetQBVersion()
        {
            try
            {
                LP_FEATURESBRIDGE.GetQBVersion();
            }
            catch (System.Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        #endregion



    }
}
