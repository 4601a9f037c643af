/*
 * Plain stand-in for LP_FeaturesBridge.DLL, the native bridge that the host accounting
 * program supplies. It exports every function that LP_FEATURESBRIDGE
 * (src/Utils/LP_FeaturesBridge.cs) imports, with the same signatures, writes each call and its
 * arguments to the standard error, and answers as a host that accepted the call would.
 * Strings arrive as ANSI char pointers and bool as a 4-byte Win32 BOOL.
 *
 * Windows (64-bit, beside examples/HostExample):
 *     cl /LD LP_FeaturesBridge.c /Fe:LP_FeaturesBridge.DLL
 * Check build elsewhere:
 *     gcc -shared -fPIC -o LP_FeaturesBridge.so LP_FeaturesBridge.c
 */
#include <stdio.h>
#include <stdint.h>

#ifdef _WIN32
#define BRIDGE_API __declspec(dllexport)
#else
#define BRIDGE_API __attribute__((visibility("default")))
#endif

typedef int BOOL;

static const char *text(const char *s)
{
    return s ? s : "(null)";
}

BRIDGE_API void TrackFormObjEvent(uint64_t code)
{
    fprintf(stderr, "TrackFormObjEvent(%llu)\n", (unsigned long long)code);
}

BRIDGE_API void CloseLaunchpad(void *ptr)
{
    fprintf(stderr, "CloseLaunchpad(%p)\n", ptr);
}

BRIDGE_API int ExecuteQBCommand(const char *cmd)
{
    fprintf(stderr, "ExecuteQBCommand(\"%s\")\n", text(cmd));
    return 0;
}

BRIDGE_API int QBAppLaunchPadLaunchBrowser(const char *url)
{
    fprintf(stderr, "QBAppLaunchPadLaunchBrowser(\"%s\")\n", text(url));
    return 0;
}

BRIDGE_API void LoadingLaunchPadStatus(void)
{
    fprintf(stderr, "LoadingLaunchPadStatus()\n");
}

BRIDGE_API void QBPerformAuthenticatedSetup(const char *dbid, const char *consumerKey, const char *consumerSecret,
    const char *accessToken, const char *accessTokenSecret, const char *vendorUserToken, const char *vendorRequestToken)
{
    fprintf(stderr, "QBPerformAuthenticatedSetup(\"%s\", \"%s\", \"%s\", \"%s\", \"%s\", \"%s\", \"%s\")\n",
        text(dbid), text(consumerKey), text(consumerSecret), text(accessToken), text(accessTokenSecret),
        text(vendorUserToken), text(vendorRequestToken));
}

BRIDGE_API void QBAppLaunchPadLaunchUploadTemplate(const char *ippRealmId)
{
    fprintf(stderr, "QBAppLaunchPadLaunchUploadTemplate(\"%s\")\n", text(ippRealmId));
}

BRIDGE_API void QBAppLaunchPadOneTimeMessage(void)
{
    fprintf(stderr, "QBAppLaunchPadOneTimeMessage()\n");
}

BRIDGE_API void SaveOAuthTokenString(int type, const char *tokenString)
{
    fprintf(stderr, "SaveOAuthTokenString(%d, \"%s\")\n", type, text(tokenString));
}

BRIDGE_API void LaunchAppLaunchPadLandingPageUI(void)
{
    fprintf(stderr, "LaunchAppLaunchPadLandingPageUI()\n");
}

BRIDGE_API void TrackPage(const char *pageName, const char *productName)
{
    fprintf(stderr, "TrackPage(\"%s\", \"%s\")\n", text(pageName), text(productName));
}

BRIDGE_API BOOL CheckSyncMgrStatus(void)
{
    fprintf(stderr, "CheckSyncMgrStatus()\n");
    return 0;
}

BRIDGE_API void SaveLaunchPadStatus(BOOL state, BOOL hasError, const char *lastTimeCheckedServerTime, BOOL neverCheck)
{
    fprintf(stderr, "SaveLaunchPadStatus(%d, %d, \"%s\", %d)\n", state, hasError, text(lastTimeCheckedServerTime), neverCheck);
}

BRIDGE_API void PopulateAppInfoMap(BOOL isRTB)
{
    fprintf(stderr, "PopulateAppInfoMap(%d)\n", isRTB);
}

BRIDGE_API void AllAppsSetUp(BOOL isRTB)
{
    fprintf(stderr, "AllAppsSetUp(%d)\n", isRTB);
}

BRIDGE_API void QBStartSyncMgr(const char *oAuthData, const char *realmId)
{
    fprintf(stderr, "QBStartSyncMgr(\"%s\", \"%s\")\n", text(oAuthData), text(realmId));
}

BRIDGE_API void ActivateDocMan(void)
{
    fprintf(stderr, "ActivateDocMan()\n");
}

BRIDGE_API void GetQBVersion(void)
{
    fprintf(stderr, "GetQBVersion()\n");
}
