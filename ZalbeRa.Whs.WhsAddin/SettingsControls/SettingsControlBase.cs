namespace ZalbeRa.Whs.WhsAddin.SettingsControls {
    using System.Windows.Forms;
    using log4net;
    using ZalbeRa.Whs.Contracts;
    using ZalbeRa.Whs.WhsAddin.Controls;

    /// <summary>
    /// Base of the settings tab's pages: a box (lineBox) that the page's designer code fills, the
    /// tab that shows the page, and a client of the background service, disposed with the page.
    /// </summary>
    public class SettingsControlBase : UserControl {
        protected readonly ILog _log;
        protected readonly ZalbeRaSettingsTab _tab;
        protected readonly SingletonServiceFactory _singletonService = new SingletonServiceFactory();
        protected DesignerLineBox lineBox;

        public SettingsControlBase(ZalbeRaSettingsTab tab) {
            // GetType() gives the page's own type, so log entries are named after the page.
            _log = LogManager.GetLogger(GetType());
            _tab = tab;

            this.lineBox = new DesignerLineBox();
            this.lineBox.Location = new System.Drawing.Point(0, 0);
            this.lineBox.Name = "lineBox";
            this.lineBox.Size = new System.Drawing.Size(355, 100);
            this.Controls.Add(this.lineBox);
            this.Size = new System.Drawing.Size(355, 100);
        }

        protected override void Dispose(bool disposing) {
            if (disposing)
                _singletonService.Dispose();
            base.Dispose(disposing);
        }
    }
}
