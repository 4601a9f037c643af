/*
 * AppInfo holds one app's name, database id and sync, setup and bundle flags. AppInfoMap keeps a
 * single static dictionary of these, keyed by dbId and shared by every caller in the process. It
 * is filled field by field or from pipe-delimited strings, emptied with clearMap and queried by
 * id. The dictionary has no locking.
 */
using System;
using System.Collections.Generic;

namespace QBAppLaunchPad.Utils
{
    public class AppInfo
    {
        /// <summary>
        /// Empty-string defaults keep the parameterless constructor from leaving the name or id
        /// null.
        /// </summary>
        private string _appName = "";
        private string _dbId = "";
        private bool _needsSync;
        private bool _needsSetup;
        private bool _isBundle;

        public AppInfo() { }

        public AppInfo(String appName, String dbId, bool needsSync, bool needsSetup, bool isBundle)
        {
            _appName = appName;
            _dbId = dbId;
            _needsSync = needsSync;
            _needsSetup = needsSetup;
            _isBundle = isBundle;
        }

        public String AppName
        {
            get
            {
                return _appName;
            }
            set
            {
                _appName = value;
            }
        }

        public String DbId
        {
            get
            {
                return _dbId;
            }
            set
            {
                _dbId = value;
            }
        }

        public bool NeedsSync
        {
            get
            {
                return _needsSync;
            }
            set
            {
                _needsSync = value;
            }
        }

        public bool NeedsSetup
        {
            get
            {
                return _needsSetup;
            }
            set
            {
                _needsSetup = value;
            }
        }

        public bool IsBundle
        {
            get
            {
                return _isBundle;
            }
            set
            {
                _isBundle = value;
            }
        }

    }


    public class AppInfoMap
    {
        private static Dictionary<String, AppInfo> appInfoMap = new Dictionary<string, AppInfo>();


        /// <summary>
        /// Dictionary.Add throws on a duplicate or null dbId, so true is returned only after a
        /// successful insert.
        /// </summary>
        public static bool insertItem(String appName, String dbId, bool needsSync, bool needsSetup, bool isBundle)
        {
            AppInfo tmpAI = new AppInfo(appName, dbId, needsSync, needsSetup, isBundle);
            appInfoMap.Add(dbId, tmpAI);

            return true;
        }

        /// <summary>
        /// Needs exactly five '|'-separated fields: name, dbId, sync, setup, bundle. Each flag is
        /// true only for a case-insensitive "true", so "App|42|True|false|yes" stores sync true,
        /// setup false and bundle false. Any other field count returns false and changes nothing. A
        /// duplicate dbId still throws.
        /// </summary>
        public static bool insertItem(String appInfoString)
        {
            bool added = false;
            String[] aiArray = appInfoString.Split('|');
            if (aiArray.Length == 5 )
            {
                String appName = aiArray[0];
                String dbId = aiArray[1];
                bool needsSync = (aiArray[2].ToLower().Equals("true"));
                bool needsSetup = (aiArray[3].ToLower().Equals("true"));
                bool isBundle = (aiArray[4].ToLower().Equals("true"));
        
                insertItem(appName, dbId, needsSync, needsSetup,isBundle);
                added = true;
            }
            return added;
        }

        public static bool clearMap()
        {
            appInfoMap.Clear();
            return true;
        }

        /// <summary>
        /// Returns the live dictionary, so callers' changes affect every later lookup.
        /// </summary>
        public static Dictionary<String, AppInfo> getMap()
        {
            return appInfoMap;
        }

        /// <summary>
        /// Returns null when dbId is not present.
        /// </summary>
        public static AppInfo getApp(String dbId)
        {
            AppInfo tmpAI = null;
            if ( appInfoMap.ContainsKey(dbId) )
            {
                tmpAI = appInfoMap[dbId];
            }
            return tmpAI;
        }

        /// <summary>
        /// Returns false both for an absent dbId and for an app that is not a bundle.
        /// </summary>
        public static bool IsBundle(String dbId)
        {
            bool isBundle = false;
            AppInfo tmpAI = null;
            if (appInfoMap.ContainsKey(dbId))
            {
                tmpAI = appInfoMap[dbId];
            }
            if (tmpAI != null)
            {
                isBundle = tmpAI.IsBundle;
            }

            return isBundle;
        }

        /// <summary>
        /// An app counts as offered simply by being present in the map.
        /// </summary>
        public static bool IsOfferedApp(String dbId)
        {
            return appInfoMap.ContainsKey( dbId );
        }
    }
}
