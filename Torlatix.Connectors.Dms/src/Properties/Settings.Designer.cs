namespace Torlatix.Connectors.Dms.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.8.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("XmlFolder")]
        public string RegistryValueNameSettingsFolder {
            get {
                return ((string)(this["RegistryValueNameSettingsFolder"]));
            }
            set {
                this["RegistryValueNameSettingsFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SOFTWARE\\TORLATIX\\FlexiCapture\\{0}\\Connectors")]
        public string RegistryKeyConnectors {
            get {
                return ((string)(this["RegistryKeyConnectors"]));
            }
            set {
                this["RegistryKeyConnectors"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Appian")]
        public string RegistryValueNameAppian {
            get {
                return ((string)(this["RegistryValueNameAppian"]));
            }
            set {
                this["RegistryValueNameAppian"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Laserfiche")]
        public string RegistryValueNameLaserfiche {
            get {
                return ((string)(this["RegistryValueNameLaserfiche"]));
            }
            set {
                this["RegistryValueNameLaserfiche"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SOFTWARE\\TORLATIX\\FlexiCapture\\{0}\\Connectors\\Laserfiche")]
        public string RegistryKeyConnectorsLaserfiche {
            get {
                return ((string)(this["RegistryKeyConnectorsLaserfiche"]));
            }
            set {
                this["RegistryKeyConnectorsLaserfiche"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SOFTWARE\\TORLATIX\\FlexiCapture\\{0}\\Connectors\\Appian")]
        public string RegistryKeyConnectorsAppian {
            get {
                return ((string)(this["RegistryKeyConnectorsAppian"]));
            }
            set {
                this["RegistryKeyConnectorsAppian"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SOFTWARE\\TORLATIX\\FlexiCapture\\{0}\\Connectors\\Xero")]
        public string RegistryKeyConnectorsXero {
            get {
                return ((string)(this["RegistryKeyConnectorsXero"]));
            }
            set {
                this["RegistryKeyConnectorsXero"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Xero")]
        public string RegistryValueNameXero {
            get {
                return ((string)(this["RegistryValueNameXero"]));
            }
            set {
                this["RegistryValueNameXero"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("MFiles")]
        public string RegistryValueNameMFiles {
            get {
                return ((string)(this["RegistryValueNameMFiles"]));
            }
            set {
                this["RegistryValueNameMFiles"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SOFTWARE\\TORLATIX\\FlexiCapture\\{0}\\Connectors\\MFiles")]
        public string RegistryKeyConnectorsMFiles {
            get {
                return ((string)(this["RegistryKeyConnectorsMFiles"]));
            }
            set {
                this["RegistryKeyConnectorsMFiles"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SOFTWARE\\TORLATIX\\FlexiCapture\\{0}\\Connectors\\Pega")]
        public string RegistryKeyConnectorsPega {
            get {
                return ((string)(this["RegistryKeyConnectorsPega"]));
            }
            set {
                this["RegistryKeyConnectorsPega"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Pega")]
        public string RegistryValueNamePega {
            get {
                return ((string)(this["RegistryValueNamePega"]));
            }
            set {
                this["RegistryValueNamePega"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SOFTWARE\\TORLATIX\\FlexiCapture\\{0}\\Connectors\\BluePrism")]
        public string RegistryKeyConnectorsBluePrism {
            get {
                return ((string)(this["RegistryKeyConnectorsBluePrism"]));
            }
            set {
                this["RegistryKeyConnectorsBluePrism"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("BluePrism")]
        public string RegistryValueNameBluePrism {
            get {
                return ((string)(this["RegistryValueNameBluePrism"]));
            }
            set {
                this["RegistryValueNameBluePrism"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SOFTWARE\\TORLATIX\\FlexiCapture\\{0}\\Connectors\\UiPath")]
        public string RegistryKeyConnectorsUiPath {
            get {
                return ((string)(this["RegistryKeyConnectorsUiPath"]));
            }
            set {
                this["RegistryKeyConnectorsUiPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("UiPath")]
        public string RegistryValueNameUiPath {
            get {
                return ((string)(this["RegistryValueNameUiPath"]));
            }
            set {
                this["RegistryValueNameUiPath"] = value;
            }
        }
    }
}
