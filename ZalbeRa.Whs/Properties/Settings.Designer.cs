namespace ZalbeRa.Whs.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("300")]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::ZalbeRa.Whs.Properties.ApplicationFolderSettingsProvider))]
        public int ErrorReportingSubmitIntervalSeconds {
            get {
                return ((int)(this["ErrorReportingSubmitIntervalSeconds"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::ZalbeRa.Whs.Properties.ApplicationFolderSettingsProvider))]
        public int ErrorReportingFilterIntervalSeconds {
            get {
                return ((int)(this["ErrorReportingFilterIntervalSeconds"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("120")]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::ZalbeRa.Whs.Properties.ApplicationFolderSettingsProvider))]
        public int ErrorReportingPersistIntervalSeconds {
            get {
                return ((int)(this["ErrorReportingPersistIntervalSeconds"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:03")]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::ZalbeRa.Whs.Properties.ApplicationFolderSettingsProvider))]
        public global::System.TimeSpan MinUserRecognizeSeconds {
            get {
                return ((global::System.TimeSpan)(this["MinUserRecognizeSeconds"]));
            }
        }
    }
}
