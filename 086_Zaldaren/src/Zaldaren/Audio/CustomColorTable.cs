using System;
using System.Drawing;

using Zaldaren.Windows.Forms.Metro;

using Zaldaren.Drawing;
using Zaldaren.Ribbon.Rendering;

namespace Zaldaren.Audio
{
	using DrawingRectangle = Rectangle;

    /// <summary>
    /// Class defining the ribbon color table for view output project.
    /// </summary>
    sealed class CustomColorTable : SilverColorTable
    {
        /// <summary>
        /// False by default, so color-change notifications are held back until a caller enables
        /// them.
        /// </summary>
        public bool CanRaiseEvents { get; set; }

        protected override void OnColorsChanged(EventArgs e)
        {
            if (this.CanRaiseEvents)
                base.OnColorsChanged(e);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomColorTable"/> class.
        /// </summary>
        public CustomColorTable()
        {
            // Ribbon and popup text both use the same dark gray, replacing the inherited colors.
            base.RibbonText = Color.FromArgb(70, 70, 70);
            base.PopupText = Color.FromArgb(70, 70, 70);
        }
    }
}
