// Settings of the OAuthHelper stand-in, in the form of generated settings: a host program
// sets them in its .config file (userSettings, OAuthHelper.Properties.Settings). The keys
// start empty; the server addresses point at this machine.
namespace OAuthHelper.Properties
{
    public sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CONSUMER_KEY
        {
            get { return ((string)(this["CONSUMER_KEY"])); }
            set { this["CONSUMER_KEY"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CONSUMER_SECRET
        {
            get { return ((string)(this["CONSUMER_SECRET"])); }
            set { this["CONSUMER_SECRET"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PARENT_CONSUMER_KEY
        {
            get { return ((string)(this["PARENT_CONSUMER_KEY"])); }
            set { this["PARENT_CONSUMER_KEY"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost:8090")]
        public string SERVER_URL_PROD
        {
            get { return ((string)(this["SERVER_URL_PROD"])); }
            set { this["SERVER_URL_PROD"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost:8091")]
        public string SERVER_URL_RTB
        {
            get { return ((string)(this["SERVER_URL_RTB"])); }
            set { this["SERVER_URL_RTB"] = value; }
        }
    }
}
