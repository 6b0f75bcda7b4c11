/*
 * Caches the add-in settings that the settings tab edits, which for now is only the
 * error-reporting flag. LoadFromSettings reads all settings from the service through a short-lived
 * SingletonServiceFactory and copies the flag into EnableErrorReporting. SaveToSettings saves the
 * local application settings and writes the flag back to the service. Both methods skip the
 * service whenever it does not report Running. A load while the service is down keeps the current
 * value and still marks the cache as loaded.
 */
namespace ZalbeRa.Whs.WhsAddin
{
    #region Imports

    using System;
    using ZalbeRa.Whs.WhsAddin.Properties;
    using ZalbeRa.Whs.Logging;
    using log4net;
    using ZalbeRa.Whs.Contracts;

    #endregion

    public partial class ZalbeRaSettingsTab
    {
        #region Nested Classes (1) 

        internal class SettingsCache
        {
            #region Fields (3) 

            private readonly ILog _log = LogManager.GetLogger(typeof(ZalbeRaSettingsTab.SettingsCache));
            /// <summary>
            /// Stays false until a load completes without throwing. It is never reset.
            /// </summary>
            private bool _loaded;
            /// <summary>
            /// Defaults to false until a load with the service running copies the service's value.
            /// </summary>
            private bool _enableErrorReporting;

            #endregion Fields 

            #region Constructors (1) 

            public SettingsCache()
            {
            }

            #endregion Constructors 

            #region Properties (1) 

            public bool EnableErrorReporting
            {
                get { return _enableErrorReporting; }
                set { _enableErrorReporting = value; }
            }

            #endregion Properties 

            #region Methods (2) 

            // Public Methods (2) 

            public void LoadFromSettings()
            {
                try
                {
                    // A new factory is created and disposed on every call, so this class keeps no
                    // connection between calls.
                    using (var singletonService = new SingletonServiceFactory())
                    {
                        if (singletonService.IsWindowsServiceRunning() == SingletonServiceFactory.ServiceStatus.Running)
                        {
                            // Only ErrorReportsSubmissionEnabled is taken from the returned
                            // settings. The other members are not cached.
                            Whs.Contracts.SettingsAll all = singletonService.Channel.GetAllSettings();

                            this.EnableErrorReporting = all.ErrorReportsSubmissionEnabled;
                        }
                    }
                    // The cache counts as loaded only when loading did not throw, so a later save
                    // cannot write default values over the service's settings.
                    _loaded = true;
                }
                catch (Exception exc)
                {
                    _log.Fatal("Failed to load settings", exc);
                    throw;
                }
            }

            /// <summary>
            /// With saveSettings false, the method does nothing after the loaded check.
            /// </summary>
            public void SaveToSettings(bool saveSettings)
            {
                // A save before any successful load does nothing, so defaults cannot overwrite
                // the service's settings.
                if (!_loaded)
                {
                    return;
                }

                try
                {
                    if (saveSettings)
                    {
                        // The local settings are saved before the service is contacted, so they
                        // are already persisted even if the service call then throws.
                        Properties.Settings.Default.Save();

                        using (var singletonService = new SingletonServiceFactory())
                        {
                            if (singletonService.IsWindowsServiceRunning() == ZalbeRa.Whs.Contracts.SingletonServiceFactory.ServiceStatus.Running)
                            {
                                // The object sent carries only the cached flag. Any other member
                                // of SettingsAll keeps whatever its constructor gives it.
                                singletonService.Channel.SetAllSettings(new Whs.Contracts.SettingsAll
                                    {
                                        ErrorReportsSubmissionEnabled = this.EnableErrorReporting
                                    });
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    _log.Fatal("Failed to save settings", exc);
                    throw;
                }
            }

            #endregion Methods 
        }

        #endregion Nested Classes (1) 
    }
}
