/*
 * Maps plan ids to descriptions in two dictionaries, one for the Rtb ids and one for the
 * production ids. Both are filled in the private constructor of a lazily created singleton. The
 * static classifiers isCCPP and isAlaCarteIDP do not read these dictionaries. They test the plan
 * id against fixed literals, choosing the set by the isRTB flag, and isAutoDetect combines the
 * two. CleanUp drops the instance, so the next access to Instance builds and refills a fresh one.
 */
using System;
using System.Collections.Generic;

namespace QBAppLaunchPad.Utils
{
    /// <summary>
    /// This is a Singleton class.  It exposes dictionaries of planId/PlanDescription pairs and 
    /// provides a set of helper utilities.
    /// </summary>
    public class BillingPlan
    {
        private static BillingPlan _instance;

        /// <summary>
        /// The field initializers run before the constructor body, so the Adds made through the
        /// properties never see null dictionaries.
        /// </summary>
        private Dictionary<String, String> RtbPlanIdsDict = new Dictionary<string, string>();
        private Dictionary<String, String> ProductionPlanIdsDict = new Dictionary<string, string>();

        /// <summary>
        /// Each Add throws on a repeated key, so every id may appear only once per dictionary.
        /// </summary>
        private BillingPlan()
        {

            //stage - plan ids

            RtbPlanIds.Add("200", "IDP Company Data");
            RtbPlanIds.Add("201", "IDP Entire PC");
            RtbPlanIds.Add("202", "IDP CCPP");
            RtbPlanIds.Add("203", "IDP FSP");
            RtbPlanIds.Add("204", "IDP ANNUAL PAP");
            RtbPlanIds.Add("249", "IDP QBPro");
            RtbPlanIds.Add("250", "IDP QBPremier");
            RtbPlanIds.Add("251", "IDP QBConnect");
            RtbPlanIds.Add("293", "INTUIT DATA PROTECT SERVICE MONTHLY SINGLE PC - CARE PROTECTION");
            RtbPlanIds.Add("455", "Intuit Data protect Annual Entire PC PAP");
            
            // Production plan ids

            ProductionPlanIds.Add("675", "IDP Company Data");
            ProductionPlanIds.Add("629", "IDP Entire PC");
            ProductionPlanIds.Add("747", "IDP CCPP");
            ProductionPlanIds.Add("748", "IDP FSP");
            ProductionPlanIds.Add("749", "IDP ANNUAL PAP");
            ProductionPlanIds.Add("798", "IDP QBPro");
            ProductionPlanIds.Add("799", "IDP QBPremier");
            ProductionPlanIds.Add("800", "IDP QBConnect");
            ProductionPlanIds.Add("813", "INTUIT DATA PROTECT SERVICE MONTHLY SINGLE PC - CARE PROTECTION");
            
        }

        /// <summary>
        /// Created lazily on first read, with no locking. The setter is private and is used by
        /// CleanUp to drop the instance.
        /// </summary>
        private static BillingPlan Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new BillingPlan();
                }
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }

        public static void CleanUp()
        {
            Instance = null;
        }

        public Dictionary<String,String> RtbPlanIds { get { return RtbPlanIdsDict; } }
        public Dictionary<String, String> ProductionPlanIds { get { return ProductionPlanIdsDict; } }

        /// <summary>
        /// True when either classifier matches. For example, "747" with isRTB false matches isCCPP
        /// and gives true, while "798" matches neither and gives false.
        /// </summary>
        public static bool isAutoDetect(String planId, bool isRTB)
        {
            bool autoDetect = false;

            if (isCCPP(planId, isRTB) || isAlaCarteIDP(planId, isRTB))
            {
                autoDetect = true;
            }

            return autoDetect;
        }

        /// <summary>
        /// Null or empty gives false. Comparisons are exact and case-sensitive, and the two id sets
        /// differ, so "202" is CCPP only when isRTB is true.
        /// </summary>
        public static bool isCCPP(String planId, bool isRTB)
        {
            if (String.IsNullOrEmpty(planId))
            {
                return false;
            }

            if (isRTB)
            {
                if (planId.Equals("202") || planId.Equals("293") || planId == "30")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                if (planId.Equals("747") || planId.Equals("813"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            

        }

        /// <summary>
        /// Same null and empty rule. The Rtb ids "200" and "201" and the production ids "675" and
        /// "629" are the only ones accepted.
        /// </summary>
        public static bool isAlaCarteIDP(String planId, bool isRTB)
        {
            if (String.IsNullOrEmpty(planId))
            {
                return false;
            }

            if (isRTB)
            {
                if (planId.Equals("200") || planId.Equals("201"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                if (planId.Equals("675") || planId.Equals("629"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            

        }
    }
}
