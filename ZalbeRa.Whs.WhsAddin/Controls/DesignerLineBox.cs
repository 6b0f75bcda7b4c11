namespace ZalbeRa.Whs.WhsAddin.Controls {
    using System;
    using System.Windows.Forms;
    using System.Drawing;
    using Microsoft.HomeServer.Controls;

    /// <summary>
    /// Exposes the header's text, font and colour and the line margin as plain properties so the
    /// designer can set them. Nothing is stored here; every value lives on Header or LineHoriz.
    /// </summary>
    public class DesignerLineBox : LineBox {
        /// <summary>
        /// Gets or sets the title of the linebox display in the header.
        /// </summary>
        public String Title {
            get { return this.Header.Text; }
            set { this.Header.Text = value; }
        }

        /// <summary>
        /// Gets or sets the displayed title font.
        /// </summary>
        public Font TitleFont {
            get { return this.Header.Font; }
            set { this.Header.Font = value; }
        }

        /// <summary>
        /// Gets or sets the displayed title color.
        /// </summary>
        public Color TitleColor {
            get { return this.Header.ForeColor; }
            set { this.Header.ForeColor = value; }
        }
        

        /// <summary>
        /// Gets or sets the linebox's LineMargin.
        /// </summary>
        /// <value>The linebox's LineMargin.</value>
        public int LineMargin {
           get { return this.LineHoriz; }
           set { this.LineHoriz = value; }
        }

    }
}
