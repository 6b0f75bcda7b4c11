using System;
using Microsoft.HomeServer.Controls;

namespace ZalbeRa.Whs.WhsAddin.Controls
{
    /// <summary>
    /// Page that wraps a panel of type T_Panel, created through its parameterless constructor.
    /// </summary>
    public class WizardPageHost<T_Panel> : WizardPage where T_Panel : WizardPageClientBase, new()
    {
        private WizardPageClientBase _child;

        // ----

        public override void StartRealWork()
        {
            // Base work runs first, then the work is passed on to the panel.
            base.StartRealWork();

            if (_child != null)
                _child.StartRealWork();
        }

        // ----

        public WizardPageHost(Wizard parentWizard, object currentSubject, object currentParameter1)
        {
            if (parentWizard == null) throw new ArgumentNullException("parentWizard");

            // define how ourselve-as-page contact our parent the wizard
            ParentWizard = parentWizard;

            // what is our main settings panel?
            _child = new T_Panel();

            // define how ourselve-as-page show ourselve
            TitleText = _child.TitleText ?? String.Empty;
            HideTopBannerAndLines = false;
            HideLeftBanner = true;

            // put the actual panel in our container
            ContentsControl = _child;

            // define how our panel contact us
            _child.SetWizardPage(this, true);

            // Init runs between the two SetWizardPage calls. Its parent wizard is set before the
            // second call, so keep this order.
            Init();

            // time to get some data
            _child.ParentWizard = parentWizard;
            _child.SetWizardPage(this, false);
        }
    }
}
