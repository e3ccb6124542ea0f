/*
 * A drop-down entry holding one video display mode. Its Text always returns the description
 * VideoDisplayModeInfo gives for that mode, so a value written to Text reaches the base but is not
 * what the getter returns. It reserves at least 150 by 13.
 */
using System.Drawing;
using Zaldaren;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Drawing;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;

namespace Zaldaren.Design.UI.Ribbon.Widgets
{
    /// <summary>
    /// RibbonMovieDisplayModeComboItem class.
    /// </summary>
    /// <seealso cref="Zaldaren.Ribbon.Items.GalleryButton" />
    public sealed class RibbonMovieDisplayModeComboItem : GalleryButton
    {
        private Enums.VideoDisplayMode displaymode;

        public RibbonMovieDisplayModeComboItem(Enums.VideoDisplayMode displayMode)
        {
            MinimumSize = new Size(150, 13);
            Padding = new WidgetEdges(2, 1, 2, 1);
            displaymode = displayMode;
        }

        public Enums.VideoDisplayMode MovieDisplayMode
        {
            get => displaymode;
            set => displaymode = value;
        }

        public override string Text
        {
            get => VideoDisplayModeInfo.GetDescription(MovieDisplayMode);
            set => base.Text = value;
        }
    }
}
