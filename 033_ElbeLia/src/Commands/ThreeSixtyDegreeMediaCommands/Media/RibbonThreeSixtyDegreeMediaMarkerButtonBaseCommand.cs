namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Media
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Threading.Tasks;
    using Zaldaren.Design;
    using Zaldaren.Design.ThreeSixtyDegreeMedia;
    using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
    using Zaldaren.Drawing;
    using Zaldaren.Windows.Forms.Metro;
    using Properties;
    using Zaldaren.Design.Properties;

    /// <summary>
    /// Base for the marker button shape commands; each shape has a corner radius and a 64 by 48
    /// preview image drawn once at construction.
    /// </summary>
    public abstract class RibbonThreeSixtyDegreeMediaMarkerButtonBaseCommand : ThreeSixtyDegreeMediaEditorAsyncCommand
    {
        #region Constants

        private const int ButtonWidth = 50;
        private const int ButtonHeight = 26;
        private const int ButtonXPadding = 7;
        private const int ButtonYPadding = 11;
        private const float DefaultFontSize = 11f;
        private const float GermanFontSize = 8f;

        #endregion

        #region Protected

        protected abstract int BorderRadius { get; }

        #endregion

        #region ThreeSixtyDegreeMediaEditorCommand

        protected override async Task OnExecuteAsync(params object[] values)
        {
            // The shape is applied to the marker panel by its corner radius, so each subclass
            // needs a distinct radius for the checked state to mark one style.
            await Editor.SetMarkerPanelButtonAsync(BorderRadius).ConfigureAwait(true);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            Enabled = CommandConditions.HasPanel;
            // The command is checked when the selected button's radius equals this style's; with
            // no marker or button it is unchecked.
            Checked = (Editor?.SelectedMarker?.Button?.BorderRadius == BorderRadius);
        }

        #endregion

        public override string Text
        {
            get { return ToolTipTitle; }
        }

        protected Rectangle ButtonRect { get; }

        internal RibbonThreeSixtyDegreeMediaMarkerButtonBaseCommand()
        {
            // The button sits at (7, 11) with size 50 by 26 inside the 64 by 48 preview, leaving 7
            // pixels at the right and 11 at the bottom.
            ButtonRect = new Rectangle(ButtonXPadding, ButtonYPadding, ButtonWidth, ButtonHeight);
            // The path comes from the abstract GetButtonPath, so subclasses must not depend on
            // their own constructors having run.
            Image = GetImage();
        }

        private Image GetImage()
        {
            Bitmap image = new Bitmap(64, 48);
            using (var graphics = Graphics.FromImage(image))
            {
                using (var path = GetButtonPath())
                {
                    using (var font = new DeviceIndependentFont(MetroTheme.Fontname, GetFontSize()))
                    {
                        using (var brush = new SolidBrush(MetroTheme.ColorTable.ButtonDefaultColor))
                        {
                            graphics.SmoothingMode = SmoothingMode.AntiAlias;
                            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

                            string text = Zaldaren.Design.Properties.Resources.Button;
                            var size = graphics.MeasureString(text, font);

                            Rectangle fillRect = new Rectangle(0, 0, image.Width, image.Height);
                            using (var fill = new SolidBrush(System.Drawing.Color.FromArgb(244, 247, 248)))
                            {
                                graphics.FillRectangle(fill, fillRect);
                                graphics.FillPath(brush, path);

                                // The label is centred in the button; text 30 wide gives x = 7 +
                                // (50 - 30) / 2 = 17.
                                graphics.DrawString(text, font, Brushes.White,
                                    ButtonRect.Left + (ButtonRect.Width - size.Width) / 2,
                                    ButtonRect.Top + (ButtonRect.Height - size.Height) / 2);
                                
                                return image;
                            }
                        }
                    }
                }
            }
        }

        private float GetFontSize()
        {
            // German uses a smaller font size, 8 instead of 11, for the preview label.
            if (Workspace.ZaldarenCulture == Windows.Forms.ZaldarenCultureCode.German)
            {
                return GermanFontSize;

            }

            return DefaultFontSize;
        }

        protected abstract GraphicsPath GetButtonPath();
    }
}
