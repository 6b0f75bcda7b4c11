// Stand-in for the home-server SDK's Microsoft.HomeServer.Controls (Line, LineBox, QMessageBox,
// Wizard, WizardPage) and Microsoft.HomeServer.Common.Client (CommonImages, blank placeholders):
// plain WinForms controls with the members the add-in calls.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.HomeServer.Controls
{
    /// <summary>A one-pixel line in Color.</summary>
    public class Line : Control
    {
        public Color Color { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (Brush brush = new SolidBrush(Color))
                e.Graphics.FillRectangle(brush, ClientRectangle);
        }
    }

    /// <summary>A box with a header text over a horizontal line, LineHoriz pixels from the left.</summary>
    public class LineBox : Panel
    {
        public LineBox()
        {
            Header = new Label { Location = new Point(0, 0), AutoSize = true, Font = new Font(Font, FontStyle.Bold) };
            Controls.Add(Header);
        }

        public Label Header { get; private set; }

        public int LineHoriz { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int y = Header.Bottom + 2;
            e.Graphics.DrawLine(Pens.LightSteelBlue, LineHoriz, y, Width, y);
        }
    }

    /// <summary>The home server's message box: a plain dialog with the text and the buttons asked for.</summary>
    public class QMessageBox : Form
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            using (QMessageBox box = new QMessageBox { Text = caption, Width = 420, Height = 180, StartPosition = FormStartPosition.CenterScreen })
            {
                box.Controls.Add(new Label { Text = text, Location = new Point(12, 12), Size = new Size(390, 90) });
                DialogResult[] results = buttons == MessageBoxButtons.YesNo
                    ? new[] { DialogResult.Yes, DialogResult.No } : new[] { DialogResult.OK };
                for (int i = 0; i < results.Length; ++i)
                {
                    Button button = new Button { Text = results[i].ToString(), DialogResult = results[i], Location = new Point(240 + 85 * i - 85 * (results.Length - 1), 110) };
                    box.Controls.Add(button);
                    if (i == 0)
                        box.AcceptButton = button;
                }
                return box.ShowDialog();
            }
        }
    }

    /// <summary>A wizard window that shows one page and a button that starts the page's work.</summary>
    public class Wizard : Form
    {
        public void ShowPage(WizardPage page)
        {
            Text = page.TitleText;
            Size = new Size(520, 360);
            page.Dock = DockStyle.Fill;
            Button next = new Button { Text = "Next", Dock = DockStyle.Bottom };
            next.Click += (s, e) => page.StartRealWork();
            Controls.Add(page);
            Controls.Add(next);
        }
    }

    /// <summary>A wizard page: a title over ContentsControl.</summary>
    public class WizardPage : UserControl
    {
        public Wizard ParentWizard { get; set; }
        public string TitleText { get; set; }
        public bool HideTopBannerAndLines { get; set; }
        public bool HideLeftBanner { get; set; }
        public Control ContentsControl { get; set; }

        /// <summary>Lays out the page from its properties.</summary>
        public void Init()
        {
            Controls.Clear();
            ContentsControl.Dock = DockStyle.Fill;
            Controls.Add(ContentsControl);
            if (!HideTopBannerAndLines)
                Controls.Add(new Label { Text = TitleText, Dock = DockStyle.Top, Font = new Font(Font, FontStyle.Bold) });
        }

        public virtual void StartRealWork()
        {
            Console.WriteLine("[wizard] {0}: StartRealWork", TitleText);
        }
    }
}

namespace Microsoft.HomeServer.Common.Client
{
    public static class CommonImages
    {
        public static readonly Bitmap StatusHealthy24 = new Bitmap(24, 24);
        public static readonly Bitmap StatusAtRisk24 = new Bitmap(24, 24);
        public static readonly Bitmap StatusCritical24 = new Bitmap(24, 24);
    }
}

namespace Microsoft.HomeServer.Extensibility
{
    using Control = System.Windows.Forms.Control;

    /// <summary>A tab that the console shows.</summary>
    public interface IConsoleTab
    {
        bool GetHelp();
        Guid SettingsGuid { get; }
        Control TabControl { get; }
        Bitmap TabImage { get; }
        string TabText { get; }
    }

    /// <summary>A tab of the console's settings, with Apply, OK and Cancel.</summary>
    public interface ISettingsTab : IConsoleTab
    {
        bool Commit();
    }

    /// <summary>What the console does for its tabs.</summary>
    public interface IConsoleServices
    {
        void OpenUrl(string url);
        void EnableSettingsApply();
    }
}
