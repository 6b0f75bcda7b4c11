namespace ZalbeRa.Whs.WhsAddin.Controls {
    using System.Windows.Forms;
    using Microsoft.HomeServer.Controls;

    /// <summary>
    /// Base of the panels that WizardPageHost puts into a wizard page.
    /// </summary>
    public class WizardPageClientBase : UserControl {
        /// <summary>
        /// The page's title; null gives an empty title.
        /// </summary>
        public string TitleText { get; set; }

        /// <summary>
        /// The wizard that shows the page; set once the page is initialized.
        /// </summary>
        public Wizard ParentWizard { get; set; }

        /// <summary>
        /// The page that hosts this panel.
        /// </summary>
        protected WizardPage WizardPage { get; private set; }

        /// <summary>
        /// Called by the host page twice: before its Init (beforeInit true) and after it.
        /// </summary>
        public virtual void SetWizardPage(WizardPage page, bool beforeInit) {
            WizardPage = page;
        }

        /// <summary>
        /// The page's work, passed on by the host page's StartRealWork.
        /// </summary>
        public virtual void StartRealWork() {
        }
    }
}
