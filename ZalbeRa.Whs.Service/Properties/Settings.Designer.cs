namespace ZalbeRa.Whs.Service.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10" +
        ".0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1440")]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::ZalbeRa.Whs.Properties.ApplicationFolderSettingsProvider))]
        public int CheckUpdateIntervalMinutes {
            get {
                return ((int)(this["CheckUpdateIntervalMinutes"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::ZalbeRa.Whs.Properties.ApplicationFolderSettingsProvider))]
        public bool EnableErrorReportsSubmission {
            get {
                return ((bool)(this["EnableErrorReportsSubmission"]));
            }
            set {
                this["EnableErrorReportsSubmission"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("01:00:00")]
        public global::System.TimeSpan MaxWorkflowTimeout {
            get {
                return ((global::System.TimeSpan)(this["MaxWorkflowTimeout"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1440")]
        public int SubmitInfoIntervalMinutes {
            get {
                return ((int)(this["SubmitInfoIntervalMinutes"]));
            }
        }
    }
}
