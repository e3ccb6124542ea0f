/*
 * A ribbon label bound to an ICommand that mirrors the command's enabled and visible state, text,
 * image, quick access key and tooltip, and measures itself from its text and content. Setting
 * Command subscribes to Updated and syncs at once; disposal clears Command to unsubscribe.
 * Measurement places text and content side by side or stacked, depending on TextContentRelation.
 * Collapsed drops the text from the size, design mode enforces a minimum size, and FixedWidth can
 * override the final width. Text size comes from a GDI measurement rather than from the supplied
 * text format.
 */
using System;
using System.Drawing;

namespace Zaldaren.Windows.Forms.Ribbon
{
    using Zaldaren.Ribbon;
    using Zaldaren.Ribbon.Items;
    using Zaldaren.Ribbon.ToolTips;
    using Zaldaren.Ribbon.Rendering;

    /// <summary>
    /// Represents a ribbon label control that can bound to an <see cref="T:Zaldaren.Ribbon.ICommand"/>.
    /// </summary>
    public sealed class RibbonLabel : Label, ICommandControl
    {
        private ICommand _command;

        [System.ComponentModel.Browsable(false)]
        public ICommand Command
        {
            get
            {
                return _command;
            }
            set
            {
                // Assigning the same command again causes neither a resubscription nor a resync.
                if (_command != value)
                {
                    if (_command != null)
                        _command.Updated -= command_Updated;
                    _command = value;
                    if (_command != null)
                    {
                        _command.Updated += command_Updated;
                        // Syncs the label at once with the command's present state.
                        command_Updated(_command, new CommandEventArgs(_command));
                    }
                }
            }
        }

        public override SuperToolTip ToolTip
        {
            get
            {
                var toolTip = base.ToolTip;
                // Creates the tooltip only once the command reports non-empty tooltip text, and
                // stores it in the base so later reads reuse it.
                if (toolTip == null
                    && _command != null
                    && !String.IsNullOrEmpty(_command.GetTooltip(this)))
                {
                    toolTip = new SuperToolTip(String.Empty);
                    base.ToolTip = toolTip;
                }
                if (toolTip != null
                    && _command != null
                    && !String.IsNullOrEmpty(_command.GetTooltip(this)))
                {
                    string tip = _command.GetTooltip(this);
                    // Splits at the first '|' only. The text before it becomes the indented
                    // feature name, and the rest, which may still contain '|', becomes the
                    // description. Without a '|' the whole text is the feature name.
                    string[] parts = tip.Split(new char[] { '|' }, 2);
                    if (parts.Length > 1)
                    {
                        toolTip.FeatureName = SuperToolTipHelper.IndentFeatureName(parts[0]);
                        toolTip.Description = parts[1];
                    }
                    else
                    {
                        toolTip.FeatureName = SuperToolTipHelper.IndentFeatureName(tip);
                        toolTip.Description = String.Empty;
                    }
                    toolTip.ShowHelp = _command.ShowF1;
                }
                return toolTip;
            }
            set
            {
                base.ToolTip = value;
            }
        }

        private void Update(ICommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));
            this.Enabled = command.Enabled;
            this.Visible = command.Visible;
            this.Text = command.Text;
            Image image = command.Image;
            if (this.Image != image)
            {
                this.Image = null;
                this.Image = image;
            }
            string quickAccessKey = command.QuickAccessKey;
            // An empty key from the command keeps whatever quick access key the label already had.
            if (!String.IsNullOrEmpty(quickAccessKey))
                this.QuickAccessKey = quickAccessKey;
        }

        private void command_Updated(object sender, CommandEventArgs e)
        {
            Update(e.Command);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            Command = null;
        }

        public RibbonLabel(ICommand command)
          : this()
        {
            Command = command;
        }

        public RibbonLabel()
            : base()
        {
        }

        /// <summary>
        /// Gets or sets the width override for this element.
        /// </summary>
        public int FixedWidth { get; set; }

        bool collapsed;

        public bool Collapsed
        {
            get
            {
                return collapsed;
            }
            set
            {
                if (collapsed != value)
                {
                    collapsed = value;
                    // Forces a new measurement, because Collapsed decides whether the text counts
                    // toward the size.
                    InvalidateMeasure();
                }
            }
        }

        /// <summary>
        /// Measures the dimensions of the widget.
        /// </summary>
        /// <param name="context">A <see cref="T:Zaldaren.Ribbon.Rendering.RenderingContext"/> object containing information used for rendering purposes.</param>
        /// <returns>A <see cref="T:System.Drawing.Size"/> containing the height and width of the item.</returns>
        protected override Size MeasureCore(Zaldaren.Ribbon.Rendering.RenderingContext context)
        {
            // perform the measurement
            Zaldaren.Ribbon.Rendering.TextFormattingInformation textFormat = TextContentRelation == Zaldaren.Ribbon.TextContentRelation.BesideContent ? context.StandardNearsideText : context.StandardCenteredText;
            Size textSize = Size.Empty;
            // When ShowText is false or the label is collapsed, the text size stays empty and only
            // the content contributes.
            if (this.ShowText && !this.Collapsed)
                textSize = MeasureText(context.Graphics, this.Text, this.Font, textFormat);

            if (this.ShowText && !this.Collapsed)
            {
                // Text width is never below TextSpace, so short text still reserves that width.
                textSize.Width = Math.Max(textSize.Width, this.TextSpace);
            }

            Size contentSize = Size.Empty;
            if (this.ShowContent)
                contentSize = MeasureContent();

            Size measureSize = Size.Empty;
            if (TextContentRelation == Zaldaren.Ribbon.TextContentRelation.BesideContent)
            {
                // Beside content, the widths add up, with ContentTextPadding between them only
                // when both are non-zero, and the height is the larger of the two. For example,
                // text 40x15, content 16x16 and padding 3 give 59x16.
                if (textSize.Width != 0 && contentSize.Width != 0)
                    measureSize.Width = textSize.Width + this.ContentTextPadding + contentSize.Width;
                else if (textSize.Width != 0)
                    measureSize.Width = textSize.Width;
                else if (contentSize.Width != 0)
                    measureSize.Width = contentSize.Width;

                measureSize.Height = Math.Max(textSize.Height, contentSize.Height);
            }
            else
            {
                // Stacked, the heights add up with padding when both are non-zero, and the width
                // is the larger of the two. For example, text 40x15, content 16x16 and padding 3
                // give 40x34.
                if (textSize.Height != 0 && contentSize.Height != 0)
                    measureSize.Height = textSize.Height + this.ContentTextPadding + contentSize.Height;
                else if (textSize.Height != 0)
                    measureSize.Height = textSize.Height;
                else if (contentSize.Height != 0)
                    measureSize.Height = contentSize.Height;

                measureSize.Width = Math.Max(textSize.Width, contentSize.Width);
            }

            // In design mode, a label with neither text nor content still measures at least 16x16.
            if (this.DesignMode && textSize == Size.Empty && contentSize == Size.Empty)
            {
                measureSize.Width = Math.Max(measureSize.Width, 16);
                measureSize.Height = Math.Max(measureSize.Height, 16);
            }

            // Zero keeps the measured width; any other value replaces it outright, even when the
            // text or content would need more.
            if (FixedWidth != 0)
                measureSize.Width = FixedWidth;

            // give back the measurement
            return measureSize;
        }

        /// <summary>
        /// Measures the amount of space required to display a string using the current text painting preferences.
        /// </summary>
        /// <param name="graphics">The <see cref="T:System.Drawing.Graphics"/> with which to paint the text.</param>
        /// <param name="text">The string to be measured.</param>
        /// <param name="font">The font to use on the string.</param>
        /// <param name="textFormat">Text formatting information for the string.</param>
        /// <returns>A <see cref="T:System.Drawing.Size"/> object containing the width an height of the string.</returns>
        protected override Size MeasureText(System.Drawing.Graphics graphics, string text, Font font, Zaldaren.Ribbon.Rendering.TextFormattingInformation textFormat)
        {
            // Empty text measures as Size.Empty. Otherwise the size comes from GDI, and the
            // textFormat argument plays no part.
            if (text.Length > 0)
            {
                return Zaldaren.Runtime.InteropServices.gdi32.CalcTextSize(graphics, text, font);
            }
            else
                return Size.Empty;
        }
    }
}
