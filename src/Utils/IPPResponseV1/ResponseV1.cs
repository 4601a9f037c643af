using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace QBAppLaunchPad.Utils.IPPResponseV1
{
    /// <summary>
    /// Every response type shares this XML namespace, so serialized elements must carry it to
    /// deserialize.
    /// </summary>
    [Serializable, XmlRoot(Namespace = "http://platform.intuit.com/api/v1")]
    public class IPPResponse
    {
        public string ErrorMessage { get; set; }
        public int ErrorCode { get; set; }
        public DateTime ServerTime { get; set; }
    }

    /// <summary>
    /// Needs the parameterless constructor because XmlSerializer can only create types that have
    /// one.
    /// </summary>
    [Serializable, XmlRoot(Namespace = "http://platform.intuit.com/api/v1")]
    public class PulseCheckResponse : IPPResponse
    {
        public bool PulseCheckEnabled { get; set; }
        public PulseCheckResponse()
        {
        }
        public PulseCheckResponse(bool pulseCheckEnabled)
        {
            this.PulseCheckEnabled = pulseCheckEnabled;
        }
    }

    /// <summary>
    /// Represents the response from the system for an Entitlements request.
    /// </summary>
    [Serializable, XmlRoot(Namespace = "http://platform.intuit.com/api/v1")]
    public class EntitlementsResponse:IPPResponse
    {
        /// <summary>
        /// Initialized in the constructor so a response with no applications yields an empty list
        /// rather than null.
        /// </summary>
        public List<Application> Applications { get; set; }

        /// <summary>
        /// Creates an EntitlementsResponse object.  
        /// </summary>
        public EntitlementsResponse()
        {
            Applications = new List<Application>();
        }
    }

    /// <summary>
    /// Represents an Intuit Application
    /// </summary>
    [Serializable, XmlRoot(Namespace = "http://platform.intuit.com/api/v1")]
    public class Application
    {
        /// <summary>
        /// A unique identifier of the application
        /// </summary>
        public string AppId { get; set; }

        /// <summary>
        /// The name of the application.
        /// </summary>
        public string AppName { get; set; }

        /// <summary>
        /// The identifier for the master application in a bundle.
        /// This identifier can be different than the AppId if the application requested is part of a bundle
        /// with another application.
        /// </summary>
        public string MasterAppId { get; set; }

        /// <summary>
        /// The identifier for the realm in which the application is installed.
        /// </summary>
        public string RealmId { get; set; }

        /// <summary>
        /// Is the user an admin in the context of the application currently open in QuickBooks.
        /// Note, the user and the application are related by the realmID.  The user sends us a request for the entitlements
        /// of the current user, then we provide information about the admin status of the application related to the realmId
        /// sent on the request. 
        /// </summary>
        public bool IsAdmin { get; set; }

        /// <summary>
        /// The name of the currently open company file within the context of our entitlement request.
        /// </summary>
        public string CompanyFileName { get; set; }

        public string CompanyName { get; set; }

        /// <summary>
        /// A bool indicating whether or not there is an active subscription with this application.
        /// </summary>
        public bool SubscriptionActive { get; set; }
        /// <summary>
        /// The number of days until the subscription expires. This includes trial subscriptions.
        /// </summary>
        public int SubscriptionExpirationDays { get; set; }

        /// <summary>
        /// The date the subscription expires. This includes the date trial subscriptions expire.
        /// </summary>
        public DateTime SubscriptionExpirationDate { get; set; }

        /// <summary>
        /// The identifier for the QBO Online Plan associated with this subscription.
        /// </summary>
        public string PlanId { get; set; }

        /// <summary>
        /// Creates an Application object
        /// </summary>
        public Application()
        {
        }
        /// <summary>
        /// SubscriptionExpirationDays, SubscriptionExpirationDate and CompanyName are not set here
        /// and keep their defaults.
        /// </summary>
        public Application(string appId, string appName, string masterAppId, string realmId, bool isAdmin, 
                           string companyFileName, bool subscriptionActive, string planId)
        {
            this.AppId = appId;
            this.AppName = appName;
            this.MasterAppId = masterAppId;
            this.RealmId = realmId;
            this.IsAdmin = isAdmin;
            this.CompanyFileName = companyFileName;
            this.SubscriptionActive = subscriptionActive;
            this.PlanId = planId;
        }
    }
}
