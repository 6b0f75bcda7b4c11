namespace ZalbeRa.Whs.Contracts.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "" +
        "10.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.SettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("net.tcp://localhost:8792/ZalbeRa/SingletonService")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string SingletonServiceEndpoint {
            get {
                return ((string)(this["SingletonServiceEndpoint"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost:8793/ZalbeRa/ZalbeRaService")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ZalbeRaServiceEndpoint {
            get {
                return ((string)(this["ZalbeRaServiceEndpoint"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:01:00")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.TimeSpan SingeltonServiceStartStopTimeout {
            get {
                return ((global::System.TimeSpan)(this["SingeltonServiceStartStopTimeout"]));
            }
        }
    }
}
