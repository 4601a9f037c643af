/*
 * Builds the launch pad's static lookup tables once, in the static constructor, and defines the
 * numeric tracking codes for link and button clicks. Three single-app entries go into
 * autoDetectedApps under the keys "QBC", "IDP" and "QAD". Each bundle entry goes into
 * appDictionary under an ID read from LaunchPadViewModel.Instance, and the same ID keys
 * bundleAppListDictionary to the list of single apps that bundle contains. The single-app entries
 * must be added first, because every bundle list is built by looking them up by key. The remaining
 * constants are fixed folder-name strings and an error code.
 */
namespace QBAppLaunchPad.Utils
{
    using System.Collections.Generic;

    using QBAppLaunchPad.ViewModel;

    /// <summary>
    /// All members are static and public, and the three dictionaries are mutable, so any code that
    /// adds to or removes from them changes what every other reader sees for the rest of the
    /// process.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Each member has an explicit value, and together they run without gaps from 37 to 78
        /// (AddPeopleLinkClick through QuickStartLearnCenterTutorials); the ulong base type fixes
        /// the width of the value a cast yields. A new member should take an unused number such as
        /// 79, since two members sharing a value would compare equal and Enum.ToString would return
        /// only one of their names.
        /// </summary>
        public enum TrackingCode : ulong
        {
            /// <summary>
            /// Individual
            /// </summary>
            AddPeopleLinkClick = 37,
            /// <summary>
            /// Link and video codes alternate per task: people 37/38, items 39/40, bank accounts
            /// 41/42, with the even number being the video link.
            /// </summary>
            SeeHowAddPeopleVideoLinkClick = 38,
            AddItemsLinkClick = 39,
            SeeHowAddItemsVideoLinkClick = 40,
            AddBankAcctsLinkClick = 41,
            SeeHowAddBanksAcctsVideoLinkClick = 42,

            /// <summary>
            /// Pipeline
            /// </summary>
            StartWorkLinkClick = 43,

            /// <summary>
            /// Empowerment
            /// </summary>
            SeeHowEasyLinkClick = 44,

            /// <summary>
            ///Import Address Overlay
            /// </summary>
            ImportContactsFromOutlook = 45,
            /// <summary>
            /// The four import sources take 45 to 48, followed by the overlay's continue (49) and
            /// cancel (50) buttons.
            /// </summary>
            ImportContactsFromYahoo = 46,
            ImportContactsFromGmail = 47,
            ImportContactsFromExcelOrManual = 48,
            ImportContactsContinueClick = 49,
            ImportContactsCancelClick = 50,

            /// <summary>
            ///Add Products and services 
            /// </summary>
            AddItemsService = 51,
            /// <summary>
            /// Three item kinds take 51 to 53, then continue 54 and cancel 55.
            /// </summary>
            AddItemsNonInventoryPart = 52,
            AddItemsInventory = 53,
            AddItemsContinue = 54,
            AddItemsCancel = 55,

            /// <summary>
            ///Add Bank Account
            /// </summary>
            AddBankAcctOrderChecksRemindMe = 56,
            /// <summary>
            /// The check-ordering choices (56 to 58) come before the dialog's continue 59 and
            /// cancel 60, the same trailing pattern as the two groups above.
            /// </summary>
            AddBankAcctOrderChecksNotNow = 57,
            AddBankAcctOrderNow = 58,
            AddBankAcctContinue = 59,
            AddBankAcctCancel = 60,

            /// <summary>
            /// QuickstartLinks
            /// </summary>
            QuickStartGoToSetup = 61,
            /// <summary>
            /// QuickStart codes continue the sequence from 61 at QuickStartGoToSetup to 78 at the
            /// last member.
            /// </summary>
            QuickStartTrackMoneyInVideoLinkClick = 62,
            QuickStartTrackMoneyOutVideoLinkClick = 63,
            QuickStartCreateInvoicesLinkClick = 64,
            QuickStartEnterSalesReceiptsLinkClick = 65,
            QuickStartViewCustomersLinkClick = 66,
            QuickStartEnterBillsLinkClick = 67,
            QuickStartWriteChecksLinkClick = 68,
            QuickStartGetStartedRightLinkClick = 69,
            QuickStartNewUserResourceCenterLinkClick = 70,
            QuickStartTopMistakesToAvoidLinkClick = 71,
            QuickStartDownloadTxnLinkClick = 72,
            QuickStartRunReportLinkClick = 73,
            QuickStartBackupLinkClick = 74,
            QuickStartGetAroundQuickBooksLinkClick = 75,
            QuickStartCheckRegisterLinkClick = 76,
            QuickStartViewVendorsLinkClick = 77,
            /// <summary>
            /// This is the last member and has no trailing comma, so a new entry appended after it
            /// needs a comma added here.
            /// </summary>
            QuickStartLearnCenterTutorials = 78
        }

        // Add Constant for Root Folder
        public const string PUBLIC_FOLDERS = "Public Folders";

        // Add Constant for Search Folder
        public const string SEARCH_FOLDERS = "Search Folders";

        // Add Constant for Sync Folder
        public const string SYNCH_ISSUES = "Sync Issues";

        // Add Constant for Deleted Items
        public const string DELETED_ITEMS = "Deleted Items";

        // Add constant for error code of Cancel
        public const int ERRORCODE_PASSWORD_CANCEL = -2147221229;

        /// <summary>
        /// Bundle entries keyed by their ApplicationID; the static constructor adds 16 of them,
        /// each ID coming from LaunchPadViewModel.Instance. Keys use the default ordinal,
        /// case-sensitive string comparer, so a lookup must match the ID exactly.
        /// </summary>
        public static Dictionary<string, ApplicationItem> appDictionary = new Dictionary<string, ApplicationItem>();

        /// <summary>
        /// Single apps keyed by the short codes "QBC", "IDP" and "QAD". The bundle lists below look
        /// up these keys, not ApplicationID, so renaming a key here means renaming every lookup
        /// too.
        /// </summary>
        public static Dictionary<string, ApplicationItem> autoDetectedApps =
            new Dictionary<string, ApplicationItem>();

        // The Key should be same as ApplicationID of application added to the appDictionary, Value is a list of ApplicationItem pojos.
        public static Dictionary<string, List<ApplicationItem>> bundleAppListDictionary =
            new Dictionary<string, List<ApplicationItem>>();

        /// <summary>
        /// Runs once, before the first access to any static member of Constants, and fills the
        /// three dictionaries in order. It reads the ID properties of LaunchPadViewModel.Instance,
        /// so that instance must be reachable and hold distinct, non-null IDs by then. A null key
        /// or a repeated ID makes Dictionary.Add throw; the runtime wraps that in
        /// TypeInitializationException, and every later use of Constants then fails with it.
        /// </summary>
        static Constants()
        {
            // Stored only under the key "QBC"; unlike the IDP entry, it is given no ApplicationID
            // here.
            var qbconnectApp = new ApplicationItem();
            qbconnectApp.ApplicationName = "QuickBooks Connect";
            qbconnectApp.Description = "Access your customer and transaction data online or on your mobile phone.";
            // Image paths are WPF pack-style resource paths into the QBAppLaunchPad assembly, so
            // the files must be built as resources there.
            qbconnectApp.IconName = "/QBAppLaunchPad;Component/Resources/Images/assets/logo-QBC.png";
            qbconnectApp.AppActiveButton = "/QBAppLaunchPad;Component/Resources/Images/assets/Button/btn-openApp-active.png";
            qbconnectApp.AppInactiveButton = "/QBAppLaunchPad;Component/Resources/Images/assets/Button/btn-openApp-hover.png";
            qbconnectApp.LearnMoreLink = "https://workplace.intuit.com/quickbooksconnect";
            // Each of the three single apps gets 5; the bundles get 10, except the one-app
            // careProtect bundle, which gets 5.
            qbconnectApp.EstimateTime = 5;
            // This key must match the autoDetectedApps["QBC"] lookups in the bundle lists below; a
            // mismatch makes the indexer throw KeyNotFoundException inside the static constructor.
            autoDetectedApps.Add("QBC", qbconnectApp);

            var idpApp = new ApplicationItem();
            idpApp.ApplicationName = "Intuit Data Protect";
            idpApp.Description = "Automatically back up your data online.";
            // This is the only single-app entry with ApplicationID assigned, and its value matches
            // its dictionary key.
            idpApp.ApplicationID = "IDP";
            idpApp.IconName = "/QBAppLaunchPad;Component/Resources/Images/assets/logo-IDP.png";
            idpApp.AppActiveButton = "/QBAppLaunchPad;Component/Resources/Images/assets/Button/btn-editSettings-active.png";
            idpApp.AppInactiveButton = "/QBAppLaunchPad;Component/Resources/Images/assets/Button/btn-editSettings-hover.png";

            idpApp.LearnMoreLink = "https://workplace.intuit.com/intuitdataprotect";
            idpApp.EstimateTime = 5;
            autoDetectedApps.Add("IDP", idpApp);

            var iadApp = new ApplicationItem();
            iadApp.ApplicationName = "QuickBooks Attached Documents";
            iadApp.Description = "Organize your documents by attaching them in QuickBooks.";
            iadApp.IconName = "/QBAppLaunchPad;Component/Resources/Images/assets/logo-IAD.png";
            iadApp.AppActiveButton = "/QBAppLaunchPad;Component/Resources/Images/assets/Button/btn-seeHowWorks-active.png";
            iadApp.AppInactiveButton = "/QBAppLaunchPad;Component/Resources/Images/assets/Button/btn-seeHowWorks-hover.png";
            iadApp.LearnMoreLink = "";
            iadApp.EstimateTime = 5;
            // Stored under "QAD" even though the variable is iadApp; the bundle lists look it up
            // by "QAD".
            autoDetectedApps.Add("QAD", iadApp);

            var papd = new ApplicationItem();
            papd.ApplicationName = "QuickBooks ProAdvisor Connect Bundle";
            // This ID is the bundle's key in both appDictionary and bundleAppListDictionary; it is
            // read from the view model rather than written here.
            papd.ApplicationID = LaunchPadViewModel.Instance.PAPDBId;
            // Bundle descriptions start with a lowercase "which includes" clause and name the apps
            // held in the bundle's list; keep the text and the list below in step when either
            // changes.
            papd.Description =
                "which includes QuickBooks Connect, Intuit Data Protect, and QuickBooks Attached Documents.";
            papd.EstimateTime = 10;
            // The entry is added before its app list and under the same key, so each appDictionary
            // key has a bundleAppListDictionary entry once the constructor finishes.
            appDictionary.Add(papd.ApplicationID, papd);

            // Three-app bundles list the apps in the order QBC, IDP, QAD; the list order is the
            // only order the dictionary value carries.
            var papdAppsList = new List<ApplicationItem>();
            papdAppsList.Add(autoDetectedApps["QBC"]);
            papdAppsList.Add(autoDetectedApps["IDP"]);
            papdAppsList.Add(autoDetectedApps["QAD"]);
            // Pairs this list with the bundle entry added above; per the comment on
            // bundleAppListDictionary, its key must equal that entry's ApplicationID.
            bundleAppListDictionary.Add(papd.ApplicationID, papdAppsList);

            // Unlike papd, this entry sets LearnMoreLink and PlanName.
            var pro = new ApplicationItem();
            pro.ApplicationName = "QuickBooks Pro Plus Bundle";
            pro.ApplicationID = LaunchPadViewModel.Instance.ProPlusDBId;
            pro.Description =
                "which includes QuickBooks Connect, Intuit Data Protect, and QuickBooks Attached Documents.";
            pro.LearnMoreLink = "http://quickbooks.intuit.com/pro-apps/";
            pro.EstimateTime = 10;
            pro.PlanName = "QuickBooks software plan";
            appDictionary.Add(pro.ApplicationID, pro);

            var proAppsList = new List<ApplicationItem>();
            proAppsList.Add(autoDetectedApps["QBC"]);
            proAppsList.Add(autoDetectedApps["IDP"]);
            proAppsList.Add(autoDetectedApps["QAD"]);
            bundleAppListDictionary.Add(pro.ApplicationID, proAppsList);

            var premier = new ApplicationItem();
            premier.ApplicationName = "QuickBooks Premier Plus Bundle";
            premier.ApplicationID = LaunchPadViewModel.Instance.PremierPlusDBId;
            premier.Description =
                "which includes QuickBooks Connect, Intuit Data Protect, and QuickBooks Attached Documents.";
            premier.LearnMoreLink = "http://quickbooks.intuit.com/premier-apps/";
            premier.EstimateTime = 10;
            premier.PlanName = "QuickBooks software plan";
            appDictionary.Add(premier.ApplicationID, premier);

            var premierAppsList = new List<ApplicationItem>();
            premierAppsList.Add(autoDetectedApps["QBC"]);
            premierAppsList.Add(autoDetectedApps["IDP"]);
            premierAppsList.Add(autoDetectedApps["QAD"]);
            bundleAppListDictionary.Add(premier.ApplicationID, premierAppsList);

            // Same ApplicationName, LearnMoreLink and app list as pro but a different ID, so
            // ApplicationName cannot serve as a unique key; only ApplicationID tells the two
            // apart.
            var proP = new ApplicationItem();
            proP.ApplicationName = "QuickBooks Pro Plus Bundle";
            proP.ApplicationID = LaunchPadViewModel.Instance.ProPlusAnnDBId;
            proP.Description =
                "which includes QuickBooks Connect, Intuit Data Protect, and QuickBooks Attached Documents.";
            proP.LearnMoreLink = "http://quickbooks.intuit.com/pro-apps/";
            proP.EstimateTime = 10;
            proP.PlanName = "QuickBooks software plan";
            appDictionary.Add(proP.ApplicationID, proP);

            var proPAppsList = new List<ApplicationItem>();
            proPAppsList.Add(autoDetectedApps["QBC"]);
            proPAppsList.Add(autoDetectedApps["IDP"]);
            proPAppsList.Add(autoDetectedApps["QAD"]);
            bundleAppListDictionary.Add(proP.ApplicationID, proPAppsList);

            // Counterpart of premier with its own ID, built the same way.
            var premierP = new ApplicationItem();
            premierP.ApplicationName = "QuickBooks Premier Plus Bundle";
            premierP.ApplicationID = LaunchPadViewModel.Instance.PremierPlusAnnDBId;
            premierP.Description =
                "which includes QuickBooks Connect, Intuit Data Protect, and QuickBooks Attached Documents.";
            premierP.LearnMoreLink = "http://quickbooks.intuit.com/premier-apps/";
            premierP.EstimateTime = 10;
            premierP.PlanName = "QuickBooks software plan";
            appDictionary.Add(premierP.ApplicationID, premierP);

            var premierPAppsList = new List<ApplicationItem>();
            premierPAppsList.Add(autoDetectedApps["QBC"]);
            premierPAppsList.Add(autoDetectedApps["IDP"]);
            premierPAppsList.Add(autoDetectedApps["QAD"]);
            bundleAppListDictionary.Add(premierP.ApplicationID, premierPAppsList);

            // Although its name refers to a single app, it bundles all three, like the other
            // three-app entries.
            var qbc = new ApplicationItem();
            qbc.ApplicationName = "QuickBooks Connect Bundle";
            qbc.ApplicationID = LaunchPadViewModel.Instance.QBConnetDBId;
            qbc.Description =
                "which includes QuickBooks Connect, Intuit Data Protect, and QuickBooks Attached Documents.";
            qbc.LearnMoreLink = "";
            qbc.EstimateTime = 10;
            qbc.PlanName = "QuickBooks software plan";
            appDictionary.Add(qbc.ApplicationID, qbc);

            var qbcAppsList = new List<ApplicationItem>();
            qbcAppsList.Add(autoDetectedApps["QBC"]);
            qbcAppsList.Add(autoDetectedApps["IDP"]);
            qbcAppsList.Add(autoDetectedApps["QAD"]);
            bundleAppListDictionary.Add(qbc.ApplicationID, qbcAppsList);

            // The only bundle with a single app, IDP, and the only one with an EstimateTime of 5
            // rather than 10.
            var careProtect = new ApplicationItem();
            careProtect.ApplicationName = "Customer Care Protection Plan Bundle";
            careProtect.ApplicationID = LaunchPadViewModel.Instance.CCPPDBId;
            careProtect.Description = "which includes Intuit Data Protect.";
            careProtect.LearnMoreLink =
                "http://quickbooks.intuit.com/product/support/monthly_plan_financial_software.jsp";
            careProtect.EstimateTime = 5;
            careProtect.PlanName = "technical support plan";
            appDictionary.Add(careProtect.ApplicationID, careProtect);

            // One-element list, so code that reads bundle lists cannot assume two or three apps.
            var careProtectAppsList = new List<ApplicationItem>();
            careProtectAppsList.Add(autoDetectedApps["IDP"]);
            bundleAppListDictionary.Add(careProtect.ApplicationID, careProtectAppsList);

            // The Care Plus and Mobile Plus entries bundle two apps, QBC then IDP, without QAD.
            var carePlus = new ApplicationItem();
            carePlus.ApplicationName = "QuickBooks Care Plus";
            carePlus.ApplicationID = LaunchPadViewModel.Instance.CarePlusMonDBId;
            carePlus.Description = "which includes QuickBooks mobile and online access and Intuit Data Protect.";
            carePlus.LearnMoreLink = "";
            carePlus.EstimateTime = 10;
            carePlus.PlanName = "technical support plan";
            appDictionary.Add(carePlus.ApplicationID, carePlus);

            var carePlusAppsList = new List<ApplicationItem>();
            carePlusAppsList.Add(autoDetectedApps["QBC"]);
            carePlusAppsList.Add(autoDetectedApps["IDP"]);
            bundleAppListDictionary.Add(carePlus.ApplicationID, carePlusAppsList);

            // Same name and values as carePlus; only the ID read from the view model differs.
            var carePlusAnn = new ApplicationItem();
            carePlusAnn.ApplicationName = "QuickBooks Care Plus";
            carePlusAnn.ApplicationID = LaunchPadViewModel.Instance.CarePlusAnnDBId;
            carePlusAnn.Description = "which includes QuickBooks mobile and online access and Intuit Data Protect.";
            carePlusAnn.LearnMoreLink = "";
            carePlusAnn.EstimateTime = 10;
            carePlusAnn.PlanName = "technical support plan";
            appDictionary.Add(carePlusAnn.ApplicationID, carePlusAnn);

            var carePlusAnnAppsList = new List<ApplicationItem>();
            carePlusAnnAppsList.Add(autoDetectedApps["QBC"]);
            carePlusAnnAppsList.Add(autoDetectedApps["IDP"]);
            bundleAppListDictionary.Add(carePlusAnn.ApplicationID, carePlusAnnAppsList);

            // Differs from the Care Plus pair only in name, ID and PlanName.
            var mobilePlus = new ApplicationItem();
            mobilePlus.ApplicationName = "QuickBooks Mobile Plus";
            mobilePlus.ApplicationID = LaunchPadViewModel.Instance.MobilePlusMonDBId;
            mobilePlus.Description = "which includes QuickBooks mobile and online access and Intuit Data Protect.";
            mobilePlus.LearnMoreLink = "";
            mobilePlus.EstimateTime = 10;
            mobilePlus.PlanName = "mobile plan";
            appDictionary.Add(mobilePlus.ApplicationID, mobilePlus);

            var mobilePlusAppsList = new List<ApplicationItem>();
            mobilePlusAppsList.Add(autoDetectedApps["QBC"]);
            mobilePlusAppsList.Add(autoDetectedApps["IDP"]);
            bundleAppListDictionary.Add(mobilePlus.ApplicationID, mobilePlusAppsList);

            var mobilePlusAnn = new ApplicationItem();
            mobilePlusAnn.ApplicationName = "QuickBooks Mobile Plus";
            mobilePlusAnn.ApplicationID = LaunchPadViewModel.Instance.MobilePlusAnnDBId;
            mobilePlusAnn.Description = "which includes QuickBooks mobile and online access and Intuit Data Protect.";
            mobilePlusAnn.LearnMoreLink = "";
            mobilePlusAnn.EstimateTime = 10;
            mobilePlusAnn.PlanName = "mobile plan";
            appDictionary.Add(mobilePlusAnn.ApplicationID, mobilePlusAnn);

            var mobilePlusAnnAppsList = new List<ApplicationItem>();
            mobilePlusAnnAppsList.Add(autoDetectedApps["QBC"]);
            mobilePlusAnnAppsList.Add(autoDetectedApps["IDP"]);
            bundleAppListDictionary.Add(mobilePlusAnn.ApplicationID, mobilePlusAnnAppsList);

            // These four entries bundle QBC and IDP and set LearnMoreLink, but PlanName is not
            // assigned for them, as for papd.
            var blazeProPlus = new ApplicationItem();
            blazeProPlus.ApplicationName = "QuickBooks Pro Plus Bundle";
            blazeProPlus.ApplicationID = LaunchPadViewModel.Instance.BlazeProPlusMonMasterDbId;
            blazeProPlus.Description =
                "which includes QuickBooks Connect, Intuit Data Protect.";
            blazeProPlus.LearnMoreLink = "http://quickbooks.intuit.com/pro-apps/";
            blazeProPlus.EstimateTime = 10;
            appDictionary.Add(blazeProPlus.ApplicationID, blazeProPlus);

            var blazeProPlusAppsList = new List<ApplicationItem>();
            blazeProPlusAppsList.Add(autoDetectedApps["QBC"]);
            blazeProPlusAppsList.Add(autoDetectedApps["IDP"]);
            bundleAppListDictionary.Add(blazeProPlus.ApplicationID, blazeProPlusAppsList);

            var blazeProPlusAnn = new ApplicationItem();
            blazeProPlusAnn.ApplicationName = "QuickBooks Pro Plus Bundle";
            blazeProPlusAnn.ApplicationID = LaunchPadViewModel.Instance.BlazeProPlusAnnMasterDbId;
            blazeProPlusAnn.Description =
                "which includes QuickBooks Connect, Intuit Data Protect.";
            blazeProPlusAnn.LearnMoreLink = "http://quickbooks.intuit.com/pro-apps/";
            blazeProPlusAnn.EstimateTime = 10;
            appDictionary.Add(blazeProPlusAnn.ApplicationID, blazeProPlusAnn);

            var blazeProPlusAnnAppsList = new List<ApplicationItem>();
            blazeProPlusAnnAppsList.Add(autoDetectedApps["QBC"]);
            blazeProPlusAnnAppsList.Add(autoDetectedApps["IDP"]);
            bundleAppListDictionary.Add(blazeProPlusAnn.ApplicationID, blazeProPlusAnnAppsList);

            // This entry is added before blazePrePlus, the reverse of the Pro pair's order;
            // insertion order has no effect on keyed lookups.
            var blazePrePlusAnn = new ApplicationItem();
            blazePrePlusAnn.ApplicationName = "QuickBooks Premier Plus Bundle";
            blazePrePlusAnn.ApplicationID = LaunchPadViewModel.Instance.BlazePrePlusAnnMasterDbId;
            blazePrePlusAnn.Description =
                "which includes QuickBooks Connect, Intuit Data Protect.";
            blazePrePlusAnn.LearnMoreLink = "http://quickbooks.intuit.com/premier-apps/";
            blazePrePlusAnn.EstimateTime = 10;
            appDictionary.Add(blazePrePlusAnn.ApplicationID, blazePrePlusAnn);

            var blazePrePlusAnnAppsList = new List<ApplicationItem>();
            blazePrePlusAnnAppsList.Add(autoDetectedApps["QBC"]);
            blazePrePlusAnnAppsList.Add(autoDetectedApps["IDP"]);
            bundleAppListDictionary.Add(blazePrePlusAnn.ApplicationID, blazePrePlusAnnAppsList);

            var blazePrePlus = new ApplicationItem();
            blazePrePlus.ApplicationName = "QuickBooks Premier Plus Bundle";
            blazePrePlus.ApplicationID = LaunchPadViewModel.Instance.BlazePrePlusMonMasterDbId;
            blazePrePlus.Description =
                "which includes QuickBooks Connect, Intuit Data Protect.";
            blazePrePlus.LearnMoreLink = "http://quickbooks.intuit.com/premier-apps/";
            blazePrePlus.EstimateTime = 10;
            appDictionary.Add(blazePrePlus.ApplicationID, blazePrePlus);

            var blazePrePlusAppsList = new List<ApplicationItem>();
            blazePrePlusAppsList.Add(autoDetectedApps["QBC"]);
            blazePrePlusAppsList.Add(autoDetectedApps["IDP"]);
            bundleAppListDictionary.Add(blazePrePlus.ApplicationID, blazePrePlusAppsList);

            // Last entry added; after it, appDictionary and bundleAppListDictionary each hold 16
            // keys from this constructor.
            var carePlusPAMaster = new ApplicationItem();
            carePlusPAMaster.ApplicationName = "QuickBooks Care Plus Bundle for ProAdvisors";
            carePlusPAMaster.ApplicationID = LaunchPadViewModel.Instance.CarePlusPAMasterDbId;
            carePlusPAMaster.Description = "which includes QuickBooks mobile and online access and Intuit Data Protect.";
            carePlusPAMaster.LearnMoreLink = "";
            carePlusPAMaster.EstimateTime = 10;
            carePlusPAMaster.PlanName = "technical support plan";
            appDictionary.Add(carePlusPAMaster.ApplicationID, carePlusPAMaster);

            var carePlusPAMasterAppsList = new List<ApplicationItem>();
            carePlusPAMasterAppsList.Add(autoDetectedApps["QBC"]);
            carePlusPAMasterAppsList.Add(autoDetectedApps["IDP"]);
            bundleAppListDictionary.Add(carePlusPAMaster.ApplicationID, carePlusPAMasterAppsList);
        }
    }
}
