namespace ZalbeRa.Whs.Service.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10" +
        ".0.0.0")]
    internal sealed class States : global::System.Configuration.ApplicationSettingsBase {
        
        private static States defaultInstance = ((States)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new States())));
        
        public static States Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::ZalbeRa.Whs.Properties.ApplicationFolderSettingsProvider))]
        public global::System.DateTime CheckUpdateLastCheck {
            get {
                return ((global::System.DateTime)(this["CheckUpdateLastCheck"]));
            }
            set {
                this["CheckUpdateLastCheck"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::ZalbeRa.Whs.Properties.ApplicationFolderSettingsProvider))]
        public int SubmittedErrors {
            get {
                return ((int)(this["SubmittedErrors"]));
            }
            set {
                this["SubmittedErrors"] = value;
            }
        }
    }
}
