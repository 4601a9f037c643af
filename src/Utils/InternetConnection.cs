/*
 * Wraps HttpWebRequest for three jobs. The first is a blocking GET that returns the body only on
 * status 200; the second is a GET started asynchronously whose completion reaches a
 * caller-supplied callback. The third is a connectivity probe that maps the result of a GET on a
 * fixed HTTPS address to a ConnectionError value. ConnectTo and IsConnected both cap the request
 * at 3000 ms and turn failures into a return value instead of an exception. A separate method
 * turns off three urlmon feature controls for the whole process.
 */
using System;
using System.IO;
using System.Net;

namespace QBAppLaunchPad.Utils
{
    public class InternetConnection
    {
        /// <summary>
        /// IsConnected starts from kNoConnection and moves to another member only once a response
        /// arrives.
        /// </summary>
        public enum ConnectionError
        {
            kNoError,

            kNoConnection,

            /// <summary>
            /// Set only for statuses 400, 404, 408, 500 and 504; any other non-200 status leaves
            /// kNoConnection.
            /// </summary>
            k400500Error
        }

        public delegate void DelegateRespCallback(IAsyncResult asynchronousResult);

        // default 3 minutes
        private const int kDefaultTimeout = 180000;

        /// <param name="url"></param>
        /// <param name="oAuthHeader"></param>
        /// <param name="responseString"></param>
        /// <returns></returns>
        public static bool ConnectTo(string url, string oAuthHeader, ref string responseString)
        {
            try
            {
                var uriAddress = new Uri(url);
                var request = (HttpWebRequest)WebRequest.Create(uriAddress);
                // A non-empty header is sent as-is; otherwise the current Windows credentials go
                // with the request.
                if (!string.IsNullOrEmpty(oAuthHeader))
                {
                    request.Headers["Authorization"] = oAuthHeader;
                }
                else
                {
                    request.Credentials = CredentialCache.DefaultNetworkCredentials;
                }

                // Timeout is in milliseconds; a request that runs over throws WebException, which
                // the catch below turns into false.
                request.Timeout = 3000;

                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    // GetResponse throws WebException for 4xx and 5xx statuses, so only other
                    // non-200 statuses reach the false return below. responseString is assigned
                    // only on success; on false, the caller's string is left unchanged.
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        StreamReader reader = new StreamReader(response.GetResponseStream());
                        responseString = reader.ReadToEnd();
                        response.Close();
                        return true;
                    }
                    return false;
                }
            }
            catch (Exception) {
            }
            return false;
        }

        /// <summary>
        /// Has the WaitOrTimerCallback shape. When the wait timed out, it aborts the HttpWebRequest
        /// passed as state, which makes a pending BeginGetResponse complete with a WebException.
        /// </summary>
        private static void TimeoutCallback(object state, bool timedOut)
        {
            if (timedOut)
            {
                var request = state as HttpWebRequest;
                if (request != null)
                {
                    request.Abort();
                }
            }
        }
        /// <summary>
        /// Control will come back through the delegate.
        /// </summary>
        /// <param name="url"></param>
        /// <param name="oAuthHeader"></param>
        /// <param name="respCallback"></param>
        /// <returns></returns>
        public static bool ASyncConnectTo(string url, string oAuthHeader, DelegateRespCallback respCallback)
        {
            // A true result only means the request was started; network and HTTP errors surface
            // later, when the callback calls EndGetResponse on the request passed as AsyncState.
            try
            {
                var uriAddress = new Uri(url);
                var request = (HttpWebRequest)WebRequest.Create(uriAddress);
                // Unlike ConnectTo, no default credentials are attached when the header is empty,
                // and no timeout is set.
                if (!string.IsNullOrEmpty(oAuthHeader))
                {
                    request.Headers["Authorization"] = oAuthHeader;
                }
                // Begin the Asynchronous operation
                request.BeginGetResponse(new AsyncCallback(respCallback), request);
            }
            catch (WebException)
            {
                return false;
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        /// <returns></returns>
        public static ConnectionError IsConnected()
        {
            var cError = ConnectionError.kNoConnection;

            try
            {
                var request = (HttpWebRequest)WebRequest.Create("https://workplace.intuit.com/");

                request.Timeout = 3000;

                HttpWebResponse response;
                try
                {
                    response = (HttpWebResponse)request.GetResponse();
                }
                catch (WebException ex) when (ex.Response is HttpWebResponse)
                {
                    // A 4xx or 5xx status arrives as a WebException that still carries the response.
                    response = (HttpWebResponse)ex.Response;
                }

                // if this response comes back without issue, it means there is a connection.
                if (HttpStatusCode.OK == response.StatusCode)
                {
                    cError = ConnectionError.kNoError;
                }
                else if (HttpStatusCode.BadRequest == response.StatusCode ||
                         HttpStatusCode.NotFound == response.StatusCode ||
                         HttpStatusCode.InternalServerError == response.StatusCode ||
                         HttpStatusCode.RequestTimeout == response.StatusCode ||
                         HttpStatusCode.GatewayTimeout == response.StatusCode)
                {
                    cError = ConnectionError.k400500Error;
                }
                // The response is closed on both the success path and the caught-error path. A
                // WebException with no response, such as a DNS failure or timeout, skips to the
                // catch and returns kNoConnection.
                response.Close();
            }
            catch (WebException)
            {
            }
            return cError;
        }

        // This call needs to be performed only when WebBrowser control scripts
        // will run inside EXCEL and WORD
        public static void allowAddonsToRunOnWebBrowserControl()
        {
            // Each call disables one feature for the current process only
            // (SET_FEATURE_ON_PROCESS); the return value is ignored.
            NativeMethods.CoInternetSetFeatureEnabled(NativeMethods.FEATURE_ADDON_MANAGEMENT, NativeMethods.SET_FEATURE_ON_PROCESS, false);
            NativeMethods.CoInternetSetFeatureEnabled(NativeMethods.FEATURE_RESTRICT_ACTIVEXINSTALL, NativeMethods.SET_FEATURE_ON_PROCESS, false);
            NativeMethods.CoInternetSetFeatureEnabled(NativeMethods.FEATURE_VALIDATE_NAVIGATE_URL, NativeMethods.SET_FEATURE_ON_PROCESS, false);
        }

        internal static class NativeMethods
        {
            internal const int FEATURE_RESTRICT_ACTIVEXINSTALL = 10;
            internal const int FEATURE_VALIDATE_NAVIGATE_URL = 11;
            internal const int FEATURE_ADDON_MANAGEMENT = 13;
            internal const int SET_FEATURE_ON_PROCESS = 2;

            /// <summary>
            /// P/Invoke into urlmon; ExactSpelling binds the export name as written, without an A
            /// or W suffix.
            /// </summary>
            [System.Runtime.InteropServices.DllImport("urlmon.dll",
               EntryPoint = "CoInternetSetFeatureEnabled"
              , ExactSpelling = true)]
            [System.Security.SecurityCritical]
            [System.Security.SuppressUnmanagedCodeSecurity]
            internal static extern int CoInternetSetFeatureEnabled(
            int featureEntry,
            int dwFlags,
                bool fEnable);
        }
    }
}
