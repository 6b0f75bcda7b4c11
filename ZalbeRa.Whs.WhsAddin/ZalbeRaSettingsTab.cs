/*
 * Hosts the add-in's settings page in the Home Server console as a strip of four tabs, each
 * holding a flow panel that is filled with settings controls according to the add-in state. On
 * Load, ResetState picks Ready or WindowsServiceNotRunning from the service's status and passes it
 * to AddinStateManager. The tab subscribes SetState to that manager's OnStateChanging event.
 * SetState reloads the shared SettingsCache, disposes and clears every panel's controls, and adds
 * the set that belongs to the new state. Commit saves the cache and raises OnSettingsCommitted.
 * Dispose removes the event subscription added in the constructor.
 */
namespace ZalbeRa.Whs.WhsAddin
{
    #region Imports

    using System;
    using System.Windows.Forms;
    using log4net;
    using Microsoft.HomeServer.Controls;
    using Microsoft.HomeServer.Extensibility;
    using Microsoft.HomeServer.SDK;
    using Microsoft.HomeServer.SDK.Interop.v1;
    using ZalbeRa.Whs.Contracts;
    using ZalbeRa.Whs.Logging;
    using ZalbeRa.Whs.Properties;
    using ZalbeRa.Whs.WhsAddin.Properties;
    using ZalbeRa.Whs.WhsAddin.SettingsControls;
    using Settings = ZalbeRa.Whs.WhsAddin.Properties.Settings;
    using Resources = ZalbeRa.Whs.WhsAddin.Properties.Resources;

    #endregion

    /// <summary>
    /// Windows Home Server settings page implementation
    /// </summary>
    public partial class ZalbeRaSettingsTab : UserControl, ISettingsTab, IConsoleTab
    {

        #region Declarations (1) 

        /// <summary>
        /// Listeners receive the same cache instance the tab holds, after it has been saved.
        /// </summary>
        internal delegate void OnSettingsCommittedDelegate(SettingsCache cache);

        #endregion Declarations (1) 


        #region Fields (9) 

        private readonly ILog _log = LogManager.GetLogger(typeof(ZalbeRaSettingsTab));
        /// <summary>
        /// Held for the lifetime of the tab and used by ResetState to ask whether the Windows
        /// service is running.
        /// </summary>
        private readonly SingletonServiceFactory _singletonService = new SingletonServiceFactory();
        /// <summary>
        /// One cache shared by the tab, the child controls reaching it through Settings, and
        /// OnSettingsCommitted listeners. It is refilled on each state change.
        /// </summary>
        private readonly SettingsCache _settings = new SettingsCache();
        /// <summary>
        /// Returned by SettingsGuid as the identity of this settings page.
        /// </summary>
        public static readonly Guid SettingsTabGuid = new Guid("{BBFC7235-3ED6-4CD1-939E-4A740CAEDA20}");
        internal event OnSettingsCommittedDelegate OnSettingsCommitted;
        private readonly IConsoleServices _services;
        private readonly WHSInfoClass _whsInfo;
        private System.Windows.Forms.Label versionLabel;
        private System.Windows.Forms.FlowLayoutPanel flowSharePoint;
        private System.Windows.Forms.FlowLayoutPanel flowAbout;
        private System.Windows.Forms.FlowLayoutPanel flowMaintaince;
        private System.Windows.Forms.FlowLayoutPanel flowFeatures;
        private Telerik.WinControls.UI.RadTabStrip radTabStrip;
        private Telerik.WinControls.RadThemeManager radThemeManager;
        private Telerik.WinControls.UI.TabItem tabSharePoint1;
        private Telerik.WinControls.UI.TabItem tabFeatures1;
        private Telerik.WinControls.UI.TabItem tabMaintaince1;
        private Telerik.WinControls.UI.TabItem tabAbout1;
        private System.ComponentModel.IContainer components = null;

        #endregion Fields (9) 

        #region Constructors (2) 

        /// <summary>
        /// Initializes a new instance of the <see cref="ZalbeRaSettingsTab"/> class
        /// </summary>
        /// <param name="width">Number of horizontal pixels for the width and thus tell us the size</param>
        /// <param name="height">Number of vertical pixels for the height and thus tell us the size</param>
        /// <param name="consoleServices">interface we can talk back to the console for certain things</param>
        public ZalbeRaSettingsTab(int width, int height, IConsoleServices consoleServices)
        {
            if (_log.IsDebugEnabled) _log.Debug("Initialization start");

            try
            {
                _services = consoleServices;
                _whsInfo = new WHSInfoClass();
                _whsInfo.Init(Constants.ApplicationName);

                // The designer code later sets MinimumSize and MaximumSize to 390 by 410. Because
                // WinForms clamps Size to those limits, the control takes that size whatever width
                // and height are passed in.
                this.Size = new System.Drawing.Size(width, height);
                InitializeComponent();
                // Overrides whatever text the designer resources gave the label.
                versionLabel.Text = "CTP1 r9";
                // Every state change of the add-in rebuilds the tab contents through SetState,
                // which can happen long after Load, until the tab is disposed.
                AddinStateManager.Instance.OnStateChanging += SetState;

                if (_log.IsDebugEnabled) _log.Debug("Initialization done");
            }
            catch (Exception exc)
            {
                _log.Fatal("Failed to initialize", exc);
                throw;
            }
        }

        /// <summary>
        /// Initializes static members of the <see cref="ZalbeRaSettingsTab" /> class.
        /// </summary>
        static ZalbeRaSettingsTab()
        {
            // Runs once before the first instance is created, so logging is configured before any
            // instance logger writes.
            LogFactory.Configure("Addin");
        }

        #endregion Constructors (2)

        #region Properties (3) 

        /// <summary>
        /// Gets a reference to the console services object
        /// </summary>
        /// <value>The services.</value>
        public IConsoleServices Services
        {
            get { return _services; }
        }

        /// <summary>
        /// Child controls receive the tab in their constructors and can reach the shared cache
        /// through this property.
        /// </summary>
        internal SettingsCache Settings
        {
            get { return _settings; }
        }

        #endregion Properties (3)

        #region Methods (15) 

        // Public Methods (8) 

        /// <summary>
        /// Commits the changes to our settings screen
        /// </summary>
        public bool Commit()
        {
            if (_log.IsDebugEnabled) _log.Debug("Committing settings...");

            try
            {
                // When no load has succeeded, SaveToSettings returns without writing. Listeners
                // are still raised and Commit still returns true.
                _settings.SaveToSettings(true);
                if (OnSettingsCommitted != null)
                {
                    OnSettingsCommitted(_settings);
                }
            }
            catch (Exception exc)
            {
                _log.Error("Failed to commit settings", exc);
                throw;
            }

            // True is returned whenever saving did not throw. Errors are logged and rethrown to
            // the console.
            return true;
        }

        /// <summary>
        /// Displays the help file
        /// </summary>
        /// <returns>It is always false because we do not keep a help file.</returns>
        public bool GetHelp()
        {
            return false;
        }

        /// <summary>
        /// Gets the settings class ID
        /// </summary>
        /// <value>The settings GUID.</value>
        public Guid SettingsGuid
        {
            get { return SettingsTabGuid; }
        }

        /// <summary>
        /// Gets the anchor to our control
        /// </summary>
        /// <value>The tab control.</value>
        public Control TabControl
        {
            get { return this; }
        }

        /// <summary>
        /// Gets the tab image.
        /// </summary>
        /// <value>The tab image.</value>
        public System.Drawing.Bitmap TabImage
        {
            get { return Resources.imgSettingsLogo; }
        }

        /// <summary>
        /// Gets the tab text.
        /// </summary>
        /// <value>The tab text.</value>
        public string TabText
        {
            get { return Resources.txtSettingsTabTitle; }
        }

        /// <summary>
        /// Called when the window is being loaded.
        /// </summary>
        /// <param name="sender">The <see cref="ZalbeRaSettingsTab"/> window.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ZalbeRaSettingsTab_Load(object sender, EventArgs e)
        {
            if (_log.IsDebugEnabled) _log.Debug("Loading start");

            try
            {
                // The panels are not filled here. They are built by SetState when
                // AddinStateManager raises OnStateChanging for the state set in ResetState.
                ResetState();

                // Makes the first tab the visible one each time the page loads.
                tabSharePoint1.Select();

                if (_log.IsDebugEnabled) _log.Debug("Loading done");
            }
            catch (Exception exc)
            {
                _log.Fatal("Loading failed", exc);
                throw;
            }
        }

        /// <summary>
        /// Resets state of control.
        /// </summary>
        public void ResetState()
        {
            // A status of Running gives AddinState.Ready. Any other status, for example a stopped
            // service, gives WindowsServiceNotRunning.
            AddinStateManager.Instance.SetState(
                _singletonService.IsWindowsServiceRunning() == SingletonServiceFactory.ServiceStatus.Running ? AddinState.Ready : AddinState.WindowsServiceNotRunning);
        }

        /// <summary>
        /// Sets the control state.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="AddinStateTransitionEventArgs" /> instance containing the event data.</param>
        private void SetState(object sender, AddinStateTransitionEventArgs args)
        {
            if (_log.IsDebugEnabled) _log.Debug("Changing state start: " + args.Previous + " to " + args.Next);
            // This call sits outside the try block, so a load failure is logged by the cache and
            // rethrown without the state-change log entry below.
            _settings.LoadFromSettings();

            try
            {
                // Layout is suspended so that removing and adding several child controls triggers
                // one layout pass instead of one per change.
                this.SuspendLayout();
                // All four panels are emptied before filling, so controls from the previous state
                // do not remain next to the new ones.
                CleanupFlowLayoutPanel(flowSharePoint);
                CleanupFlowLayoutPanel(flowFeatures);
                CleanupFlowLayoutPanel(flowMaintaince);
                CleanupFlowLayoutPanel(flowAbout);
                InitializeState(args.Next);
                this.ResumeLayout();

                if (_log.IsDebugEnabled) _log.Debug("Changing state done: " + args.Next);
            }
            catch (Exception exc)
            {
                _log.Fatal("Failed to change state from " + args.Previous + " to " + args.Next, exc);
                throw;
            }
        }

        // Protected Methods (1) 

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Runs whether disposing is true or false, so the manager no longer calls SetState on
            // this disposed control.
            AddinStateManager.Instance.OnStateChanging -= SetState;
            base.Dispose(disposing);
        }

        // Private Methods (4) 

        /// <summary>
        /// Initializes the state of the UI.
        /// </summary>
        /// <param name="state">The state.</param>
        private void InitializeState(AddinState state)
        {
            // Ready adds five controls across three panels. WindowsServiceNotRunning adds three,
            // to the first and last panels. The features panel stays empty in both states. Any
            // other state only logs an error, and the panels stay empty after cleanup.
            switch (state)
            {
                case AddinState.WindowsServiceNotRunning:
                    flowSharePoint.Controls.Add(new ServiceNotRunning(this));
                    flowAbout.Controls.Add(new AboutTelerik(this));
                    flowAbout.Controls.Add(new About(this));
                    break;
                case AddinState.Ready:
                    flowSharePoint.Controls.Add(new Ready(this));
                    flowMaintaince.Controls.Add(new ErrorReporting(this));
                    // Its own Load starts its five-second refresh timer, and disposing it in a
                    // later cleanup stops that timer.
                    flowAbout.Controls.Add(new UpdateStatus(this));
                    flowAbout.Controls.Add(new AboutTelerik(this));
                    flowAbout.Controls.Add(new About(this));
                    break;
                default:
                    _log.Error("state is not valid for console screen: " + state);
                    break;
            }
        }

        /// <summary>
        /// Cleanups the FlowLayoutPanel object.
        /// </summary>
        /// <param name="panel">The <see cref="FlowLayoutPanel"/> object to cleanup.</param>
        /// <exception cref="ArgumentNullException">Thrown when panel is null.</exception>
        private void CleanupFlowLayoutPanel(FlowLayoutPanel panel)
        {
            if (panel == null)
            {
                throw new ArgumentNullException("panel");
            }

            // The controls are copied out first because disposing a control removes it from its
            // parent's Controls collection, and enumerating that collection directly would fail as
            // it shrinks.
            var controls = new Control[panel.Controls.Count];
            panel.Controls.CopyTo(controls, 0);

            // The foreach casts each control to SettingsControlBase, so every control placed in
            // these panels must derive from it, or the cast throws InvalidCastException.
            foreach (SettingsControlBase control in controls)
            {
                try
                {
                    // Each dispose is guarded on its own, so one failing control is logged and the
                    // remaining ones are still disposed.
                    control.Dispose();
                }
                catch (Exception exc)
                {
                    _log.Warn("Failed to dispose control", exc);
                }
            }

            // Removes any controls still attached after disposal, so the panel is empty before
            // InitializeState refills it.
            panel.Controls.Clear();
        }

        #endregion Methods (15)
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Microsoft.HomeServer.Controls.Line line1;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ZalbeRaSettingsTab));
            Telerik.WinControls.ThemeSource themeSource1 = new Telerik.WinControls.ThemeSource();
            this.tabSharePoint1 = new Telerik.WinControls.UI.TabItem();
            this.flowSharePoint = new System.Windows.Forms.FlowLayoutPanel();
            this.tabFeatures1 = new Telerik.WinControls.UI.TabItem();
            this.flowFeatures = new System.Windows.Forms.FlowLayoutPanel();
            this.tabMaintaince1 = new Telerik.WinControls.UI.TabItem();
            this.flowMaintaince = new System.Windows.Forms.FlowLayoutPanel();
            this.tabAbout1 = new Telerik.WinControls.UI.TabItem();
            this.flowAbout = new System.Windows.Forms.FlowLayoutPanel();
            this.versionLabel = new System.Windows.Forms.Label();
            this.radTabStrip = new Telerik.WinControls.UI.RadTabStrip();
            this.radThemeManager = new Telerik.WinControls.RadThemeManager();
            line1 = new Microsoft.HomeServer.Controls.Line();
            this.tabSharePoint1.ContentPanel.SuspendLayout();
            this.tabFeatures1.ContentPanel.SuspendLayout();
            this.tabMaintaince1.ContentPanel.SuspendLayout();
            this.tabAbout1.ContentPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radTabStrip)).BeginInit();
            this.radTabStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // line1
            // 
            line1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(190)))), ((int)(((byte)(213)))), ((int)(((byte)(232)))));
            line1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(190)))), ((int)(((byte)(213)))), ((int)(((byte)(232)))));
            resources.ApplyResources(line1, "line1");
            line1.Name = "line1";
            // 
            // tabSharePoint1
            // 
            resources.ApplyResources(this.tabSharePoint1, "tabSharePoint1");
            // 
            // 
            // 
            this.tabSharePoint1.ContentPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(236)))), ((int)(((byte)(239)))), ((int)(((byte)(244)))));
            this.tabSharePoint1.ContentPanel.CausesValidation = true;
            this.tabSharePoint1.ContentPanel.Controls.Add(this.flowSharePoint);
            resources.ApplyResources(this.tabSharePoint1.ContentPanel, "tabSharePoint1.ContentPanel");
            this.tabSharePoint1.ContentPanel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tabSharePoint1.Image = global::ZalbeRa.Whs.WhsAddin.Properties.Resources.imgLogo16;
            this.tabSharePoint1.IsSelected = true;
            this.tabSharePoint1.Name = "tabSharePoint1";
            this.tabSharePoint1.StretchHorizontally = false;
            // 
            // flowSharePoint
            // 
            resources.ApplyResources(this.flowSharePoint, "flowSharePoint");
            this.flowSharePoint.BackColor = System.Drawing.Color.White;
            this.flowSharePoint.Name = "flowSharePoint";
            // 
            // tabFeatures1
            // 
            resources.ApplyResources(this.tabFeatures1, "tabFeatures1");
            // 
            // 
            // 
            this.tabFeatures1.ContentPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(236)))), ((int)(((byte)(239)))), ((int)(((byte)(244)))));
            this.tabFeatures1.ContentPanel.CausesValidation = true;
            this.tabFeatures1.ContentPanel.Controls.Add(this.flowFeatures);
            resources.ApplyResources(this.tabFeatures1.ContentPanel, "tabFeatures1.ContentPanel");
            this.tabFeatures1.ContentPanel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tabFeatures1.Image = global::ZalbeRa.Whs.WhsAddin.Properties.Resources.imgFeatures16;
            this.tabFeatures1.Name = "tabFeatures1";
            this.tabFeatures1.StretchHorizontally = false;
            // 
            // flowFeatures
            // 
            resources.ApplyResources(this.flowFeatures, "flowFeatures");
            this.flowFeatures.BackColor = System.Drawing.Color.White;
            this.flowFeatures.Name = "flowFeatures";
            // 
            // tabMaintaince1
            // 
            resources.ApplyResources(this.tabMaintaince1, "tabMaintaince1");
            // 
            // 
            // 
            this.tabMaintaince1.ContentPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(236)))), ((int)(((byte)(239)))), ((int)(((byte)(244)))));
            this.tabMaintaince1.ContentPanel.CausesValidation = true;
            this.tabMaintaince1.ContentPanel.Controls.Add(this.flowMaintaince);
            resources.ApplyResources(this.tabMaintaince1.ContentPanel, "tabMaintaince1.ContentPanel");
            this.tabMaintaince1.ContentPanel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tabMaintaince1.Image = global::ZalbeRa.Whs.WhsAddin.Properties.Resources.imgMaintaince16;
            this.tabMaintaince1.Name = "tabMaintaince1";
            this.tabMaintaince1.StretchHorizontally = false;
            // 
            // flowMaintaince
            // 
            resources.ApplyResources(this.flowMaintaince, "flowMaintaince");
            this.flowMaintaince.BackColor = System.Drawing.Color.White;
            this.flowMaintaince.Name = "flowMaintaince";
            // 
            // tabAbout1
            // 
            resources.ApplyResources(this.tabAbout1, "tabAbout1");
            // 
            // 
            // 
            this.tabAbout1.ContentPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(236)))), ((int)(((byte)(239)))), ((int)(((byte)(244)))));
            this.tabAbout1.ContentPanel.CausesValidation = true;
            this.tabAbout1.ContentPanel.Controls.Add(this.flowAbout);
            resources.ApplyResources(this.tabAbout1.ContentPanel, "tabAbout1.ContentPanel");
            this.tabAbout1.ContentPanel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tabAbout1.Image = global::ZalbeRa.Whs.WhsAddin.Properties.Resources.imgAbout16;
            this.tabAbout1.Name = "tabAbout1";
            this.tabAbout1.StretchHorizontally = false;
            // 
            // flowAbout
            // 
            resources.ApplyResources(this.flowAbout, "flowAbout");
            this.flowAbout.BackColor = System.Drawing.Color.White;
            this.flowAbout.Name = "flowAbout";
            // 
            // versionLabel
            // 
            resources.ApplyResources(this.versionLabel, "versionLabel");
            this.versionLabel.Name = "versionLabel";
            // 
            // radTabStrip
            // 
            resources.ApplyResources(this.radTabStrip, "radTabStrip");
            this.radTabStrip.BackColor = System.Drawing.Color.White;
            this.radTabStrip.Items.AddRange(new Telerik.WinControls.RadItem[] {
            this.tabSharePoint1,
            this.tabFeatures1,
            this.tabMaintaince1,
            this.tabAbout1});
            this.radTabStrip.Name = "radTabStrip";
            this.radTabStrip.ScrollOffsetStep = 5;
            this.radTabStrip.TabScrollButtonsPosition = Telerik.WinControls.UI.TabScrollButtonsPosition.BothEnds;
            this.radTabStrip.ThemeName = "TelerikWhsTheme";
            // 
            // radThemeManager
            // 
            themeSource1.StorageType = Telerik.WinControls.ThemeStorageType.Resource;
            themeSource1.ThemeLocation = "ZalbeRa.Whs.WhsAddin.Themes.TelerikWhsTheme.xml";
            this.radThemeManager.LoadedThemes.AddRange(new Telerik.WinControls.ThemeSource[] {
            themeSource1});
            // 
            // ZalbeRaSettingsTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.radTabStrip);
            this.Controls.Add(this.versionLabel);
            this.Controls.Add(line1);
            this.MaximumSize = new System.Drawing.Size(390, 410);
            this.MinimumSize = new System.Drawing.Size(390, 410);
            this.Name = "ZalbeRaSettingsTab";
            this.Load += new System.EventHandler(this.ZalbeRaSettingsTab_Load);
            this.tabSharePoint1.ContentPanel.ResumeLayout(false);
            this.tabFeatures1.ContentPanel.ResumeLayout(false);
            this.tabMaintaince1.ContentPanel.ResumeLayout(false);
            this.tabAbout1.ContentPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radTabStrip)).EndInit();
            this.radTabStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
