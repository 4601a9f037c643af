using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace QBAppLaunchPad.Utils
{
    /// <summary>
    /// InProductSetupResponse is a class that will get InProductSetupResponse
    /// </summary>
    [Serializable]
    [XmlRoot(Namespace = "http://platform.intuit.com")]
    public class InProductSetupResponse
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create instances while
        /// deserializing.
        /// </summary>
        public InProductSetupResponse()
        {
        }

        /// <summary>
        /// Sets only the app and the error fields; Applications stays null and ServerTime stays
        /// DateTime.MinValue.
        /// </summary>
        public InProductSetupResponse(Application app, string errorCode, string errorMessage)
        {
            this.CurrentApp = app;
            this.ErrorCode = errorCode;
            this.ErrorMessage = errorMessage;
        }
        
        /// <summary>
        /// CurrentApp is the application that AppLaunchPad is running in.
        /// </summary>
        public Application CurrentApp { get; set; }

        /// <summary>
        /// ErrorCode indicates if AppLaunchPad was successful loading
        /// </summary>
        public string ErrorCode { get; set; }

        /// <summary>
        /// ErrorMessage is anything we wish to return to the AppLaunchPad application
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// A DateTime is not nullable, so a response without this element leaves it at
        /// DateTime.MinValue.
        /// </summary>
        public DateTime ServerTime { get; set; }

        /// <summary>
        /// Applications List
        /// </summary>
        public List<Application> Applications { get; set; }
    }

    /// <summary>
    /// Application is the information about an application
    /// </summary>
    [Serializable]
    [XmlRoot(Namespace = "http://platform.intuit.com")]
    public class Application
    {

        /// <summary>
        /// Needed by XmlSerializer for deserialization, the same as for InProductSetupResponse.
        /// </summary>
        public Application()
        {
        }

        /// <summary>
        /// The arguments map to properties in the order written here. Swapping appId and
        /// masterAppId in a call would compile without error, because both are strings.
        /// </summary>
        public Application(string appId, string appName, string masterAppId, string realmId, bool isAdmin, string companyFileName, string companyName, bool subscriptionActive,string planId)
        {
            this.AppId = appId;
            this.AppName = appName;
            this.MasterAppId = masterAppId;
            this.RealmId = realmId;
            this.IsAdmin = isAdmin;
            this.CompanyFileName = companyFileName;
            this.CompanyName = companyName;
            this.SubscriptionActive = subscriptionActive;
            this.PlanId = planId;
        }
        
        /// <summary>
        /// AppId is the unique ID that represent an application
        /// </summary>
        public string AppId { get; set; }

        /// <summary>
        /// AppName is the name of an application
        /// </summary>
        public string AppName { get; set; }

        /// <summary>
        /// MasterAppId is application id for master account
        /// </summary>
        public string MasterAppId { get; set; }

        /// <summary>
        /// RealmId is the ID in QB where the application was installed in
        /// </summary>
        public string RealmId { get; set; }


        /// <summary>
        /// IsAdmin indicates is the application instance was activated by an admin
        /// </summary>
        public bool IsAdmin { get; set; }

        /// <summary>
        /// CompanyFileName indicates the filename where the application was installed in
        /// </summary>
        public string CompanyFileName { get; set; }

        /// <summary>
        /// CompanyName indicates the company name in active QuickBooks company file 
        /// </summary>
        public string CompanyName { get; set; }

        /// <summary>
        /// SubscriptionActive indicates the status (active vs. inActive) of QuickBooks company file 
        /// </summary>
        public bool SubscriptionActive { get; set; }

        /// <summary>
        /// PlanId represents the Plan Id in QB/LP
        /// </summary>
        public string PlanId { get; set; }
    }
}
