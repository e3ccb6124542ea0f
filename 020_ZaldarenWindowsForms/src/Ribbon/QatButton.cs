namespace Zaldaren.Windows.Forms.Ribbon;

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zaldaren;
using Zaldaren.Drawing;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.ToolTips;

/// <summary>
/// A template <see cref="Button"/> <see cref="RibbonButton" /> meant for putting on <see cref="CustomRibbon" />'s Quick Access Toolbar.
/// Does not support text (only images) and will automatically set the image to a small (16x16) image.
/// </summary>
public sealed class QatButton : RibbonButton
{
    /// <summary>
    /// Gets or sets the tool tip.
    /// </summary>
    /// <value>The tool tip.</value>
    public override SuperToolTip? ToolTip
    {
        // Getting the tooltip creates and stores an empty SuperToolTip whenever the command has
        // tooltip text, then refills it from the command on every read.
        get
        {
            var returnValue = base.ToolTip;

            if (returnValue == null && this.Command != null && !string.IsNullOrEmpty(this.Command.GetTooltip(this)))
            {
                returnValue = new SuperToolTip(string.Empty);
                base.ToolTip = returnValue;
            }

            if (returnValue != null && this.Command != null && !string.IsNullOrEmpty(this.Command.GetTooltip(this)))
            {
                var commandTooltip = this.Command.GetTooltip(this);

                // Text before the first '|' becomes the feature name and the rest the description;
                // "Save|Writes the file" gives "Save" and "Writes the file".
                var split = commandTooltip.Split(new[] { '|' }, 2);

                if (split.Length > 1)
                {
                    returnValue.FeatureName = SuperToolTipHelper.IndentFeatureName(split[0]);
                    returnValue.Description = split[1];
                }
                else
                {
                    returnValue.FeatureName = SuperToolTipHelper.IndentFeatureName(commandTooltip);
                    returnValue.Description = string.Empty;
                }

                returnValue.ShowHelp = this.Command.ShowF1;
            }

            return returnValue;
        }

        set
        {
            base.ToolTip = value;
        }
    }

    /// <summary>
    /// Updates this button with the specified command's information.
    /// </summary>
    /// <param name="command">The command.</param>
    /// <exception cref="System.ArgumentNullException"></exception>
    protected override void Update(ICommand command)
    {
        // Only image, enabled state, text, accessible name and checked state are copied; Visible
        // is not.
        if (command == null)
        {
            throw new ArgumentNullException("command");
        }

        // Has to be set before Image, because the Image setter rejects a replacement unless the
        // command can change its image.
        this.canImageChange = command is IHasChangingImage;
        this.Image = command.Image;
        this.Enabled = command.Enabled;
        this.Text = command.Text;
        this.AccessibleName = command.AccessibleName;
        this.Checked = command.Checked;
    }

    private Image lastAssignedImage;
    private bool canImageChange;

    /// <summary>
    /// Gets or sets the image.
    /// </summary>
    /// <value>The image.</value>
    public override Image Image
    {
        get
        {
            return base.Image;
        }

        set
        {
            // Null or the same source image is ignored, so a source is never resized twice in a
            // row.
            if (value == null || this.lastAssignedImage == value)
            {
                //Nooooooo
                return;
            }

            //Sanity check
            if (base.Image != null && !this.canImageChange)
            {
                return;
            }

            this.lastAssignedImage = value;

            var previousImage = base.Image;
            // Stores a 16x16 resized copy; this button owns the copy and disposes the one it
            // replaces, never the caller's source image.
            base.Image = value.Resize(16, 16, InterpolationMode.HighQualityBicubic);

            if (previousImage == null)
            {
                return;
            }

            previousImage.Dispose();
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="QatButton"/> class.
    /// </summary>
    public QatButton()
    {
        this.ShowText = false;
    }

    /// <inheritdoc />
    protected override void Dispose(bool disposing)
    {
        // Because the Image setter ignores null, this.Image = null leaves the copy in place; the
        // explicit Dispose call is what releases it.
        base.Dispose(disposing);
        if (disposing)
        {
            var oldImage = this.Image;

            if (oldImage != null)
            {
                this.Image = null;
                oldImage.Dispose();
                oldImage = null;
            }
        }
    }
}
