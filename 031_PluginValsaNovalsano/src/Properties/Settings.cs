// The web reference's address setting. It is read from the program's configuration
// (applicationSettings, section PluginValsaNo.Properties.Settings); the default points at the
// channel service stand-in on this machine.
namespace PluginValsaNo.Properties {
    
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:8089/valsano/")]
        public string PluginValsaNo_pl_smcloud_valsano_fdev7_lordato_pl_valsano_baza_api_ota {
            get {
                return ((string)(this["PluginValsaNo_pl_smcloud_valsano_fdev7_lordato_pl_valsano_baza_api_ota"]));
            }
        }
    }
}
