/*
 * Declares entry points into the native library FeaturesBridge.DLL so managed code can call into
 * it. The class holds no state, and every member is a static extern binding whose body lives in
 * the DLL. The library and each export are resolved on first call, so a missing DLL or export
 * fails at that call rather than at startup.
 */
using System.Windows.Controls;
using System.Windows;
using System.Runtime.InteropServices;

namespace QBAppLaunchPad.Utils
{
    class FEATURESBRIDGE
    {
        /// <summary>
        /// The ulong argument is passed as a 64-bit unsigned native integer.
        /// </summary>
        [DllImport("FeaturesBridge.DLL")]
        public static extern void TrackFormObjEvent(ulong code);

        /// <summary>
        /// No CharSet is set, so string arguments here and below are marshaled as ANSI by default.
        /// </summary>
        [DllImport("FeaturesBridge.DLL")]
        public static extern int StartWorksExecuteQBCommand(string cmd);

        [DllImport("FeaturesBridge.DLL")]
        public static extern int StartWorksWin();

        [DllImport("FeaturesBridge.DLL")]
        public static extern int StartWorksLaunchBrowser(string url);

        [DllImport("FeaturesBridge.DLL")]
        public static extern void LoadingLaunchPadStatus();
        
        /// <summary>
        /// The seven strings are passed positionally, so their order must match the native
        /// signature exactly.
        /// </summary>
        [DllImport("FeaturesBridge.DLL")]
        public static extern void QBPerformAuthenticatedSetup(string dbid, string consumerKey, string consumerSecret, string accessToken, string accessTokenSecret, string vendorUserToken, string vendorRequestToken);

        [DllImport("FeaturesBridge.DLL")]
        public static extern void SetRemindMeLaterFromUI();

        [DllImport("FeaturesBridge.DLL")]
        public static extern void QBAppLaunchPadLaunchUploadTemplate(string ippRealmId);

        [DllImport("FeaturesBridge.DLL")]
        public static extern void QBAppLaunchPadOneTimeMessage();

        [DllImport("FeaturesBridge.DLL")]
        public static extern void SaveOAuthTokenString(int type, string tokenString);

        [DllImport("FeaturesBridge.DLL")]
        public static extern void LaunchAppLaunchPadLandingPageUI();

        /// <summary>
        /// With no MarshalAs attribute, the bool return is read as a 4-byte Win32 BOOL.
        /// </summary>
        [DllImport("FeaturesBridge.DLL")]
        public static extern bool CheckSyncMgrStatus();
        
        /// <summary>
        /// The bool argument is likewise passed as a 4-byte BOOL.
        /// </summary>
        [DllImport("FeaturesBridge.DLL")]
        public static extern void SaveLaunchPadStatus(bool state);

        [DllImport("FeaturesBridge.DLL")]
        public static extern void QBStartSyncMgr(string oAuthData, string realmId);

        [DllImport("FeaturesBridge.DLL")]
        public static extern void ActivateDocMan();
    }
}
