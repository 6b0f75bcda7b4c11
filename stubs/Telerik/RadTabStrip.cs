// Stand-in for Telerik WinControls: the members the settings tab's designer code calls. RadTabStrip
// shows a button for each TabItem and, under them, the chosen item's ContentPanel. Themes are
// taken and not applied.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls
{
    public class RadItem
    {
        public string Name { get; set; }
    }

    public enum ThemeStorageType
    {
        File,
        Resource
    }

    public class ThemeSource
    {
        public ThemeStorageType StorageType { get; set; }
        public string ThemeLocation { get; set; }
    }

    public class RadThemeManager : Component
    {
        private readonly Collection<ThemeSource> _loadedThemes = new Collection<ThemeSource>();

        public ThemeSourceCollection LoadedThemes
        {
            get { return new ThemeSourceCollection(_loadedThemes); }
        }

        public class ThemeSourceCollection
        {
            private readonly Collection<ThemeSource> _themes;

            internal ThemeSourceCollection(Collection<ThemeSource> themes)
            {
                _themes = themes;
            }

            public void AddRange(ThemeSource[] themes)
            {
                foreach (ThemeSource theme in themes)
                    _themes.Add(theme);
            }
        }
    }
}

namespace Telerik.WinControls.UI
{
    public enum TabScrollButtonsPosition
    {
        BothEnds,
        RightBottom,
        LeftTop
    }

    public class TabItem : RadItem
    {
        private readonly Button _button = new Button { AutoSize = true, TextImageRelation = TextImageRelation.ImageBeforeText, FlatStyle = FlatStyle.Flat };
        private readonly Panel _contentPanel = new Panel { Dock = DockStyle.Fill };
        private RadTabStrip _strip;
        private bool _isSelected;

        public TabItem()
        {
            _button.Click += (s, e) => Select();
        }

        public Panel ContentPanel
        {
            get { return _contentPanel; }
        }

        public Image Image
        {
            get { return _button.Image; }
            set { _button.Image = value; }
        }

        public string Text
        {
            get { return _button.Text; }
            set { _button.Text = value; }
        }

        public bool StretchHorizontally { get; set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (value)
                    Select();
                else
                    _isSelected = false;
            }
        }

        public void Select()
        {
            _isSelected = true;
            if (_strip != null)
                _strip.Show(this);
        }

        internal Button Button
        {
            get { return _button; }
        }

        internal void Deselect()
        {
            _isSelected = false;
            _button.BackColor = SystemColors.Control;
        }

        internal void Attach(RadTabStrip strip)
        {
            _strip = strip;
        }
    }

    public class RadTabStrip : UserControl, ISupportInitialize
    {
        private readonly FlowLayoutPanel _buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
        private readonly Panel _content = new Panel { Dock = DockStyle.Fill };

        public RadTabStrip()
        {
            Items = new RadItemCollection(this);
            Controls.Add(_content);
            Controls.Add(_buttons);
        }

        public RadItemCollection Items { get; private set; }
        /// <summary>
        /// ScrollOffsetStep and TabScrollButtonsPosition are only stored here, since this strip has
        /// no scroll buttons, whereas Telerik's RadTabStrip uses them to place and step its scroll
        /// buttons when the tabs overflow.
        /// </summary>
        public int ScrollOffsetStep { get; set; }
        public TabScrollButtonsPosition TabScrollButtonsPosition { get; set; }
        public string ThemeName { get; set; }

        public void BeginInit()
        {
        }

        /// <summary>Shows the item selected while the designer code ran, else the first.</summary>
        public void EndInit()
        {
            foreach (RadItem item in Items)
            {
                TabItem tab = item as TabItem;
                if (tab != null && (tab.IsSelected || _content.Controls.Count == 0))
                    Show(tab);
            }
        }

        internal void Show(TabItem tab)
        {
            foreach (RadItem item in Items)
            {
                if (item is TabItem && item != tab)
                    ((TabItem)item).Deselect();
            }
            tab.Button.BackColor = Color.White;
            _content.Controls.Clear();
            _content.Controls.Add(tab.ContentPanel);
        }

        internal void Add(RadItem item)
        {
            TabItem tab = item as TabItem;
            if (tab != null)
            {
                tab.Attach(this);
                _buttons.Controls.Add(tab.Button);
            }
        }

        public class RadItemCollection : Collection<RadItem>
        {
            private readonly RadTabStrip _strip;

            internal RadItemCollection(RadTabStrip strip)
            {
                _strip = strip;
            }

            public void AddRange(RadItem[] items)
            {
                foreach (RadItem item in items)
                    Add(item);
            }

            protected override void InsertItem(int index, RadItem item)
            {
                base.InsertItem(index, item);
                _strip.Add(item);
            }
        }
    }
}
