namespace Zaldaren.Windows.Forms.Metro;

/// <summary>
/// A tool button where colors can be customized.
/// </summary>
public class MetroCustomToolButton
    : MetroToolButton
{
    private System.Drawing.Color customBackColor;
    private System.Drawing.Color customBorderColor;

    /// <summary>
    /// Gets or sets the color of the rectangle interior.
    /// </summary>
    /// <value>The color of the fill.</value>
    public System.Drawing.Color CustomBackColor
    {
        get
        {
            return customBackColor;
        }

        set
        {
            if (customBackColor != value)
            {
                customBackColor = value;
                Invalidate();
            }
        }
    }

    /// <summary>
    /// Gets the color of the border.
    /// </summary>
    /// <value>The color of the border.</value>
    public System.Drawing.Color CustomBorderColor
    {
        get
        {
            return customBorderColor;
        }

        set
        {
            if (customBorderColor != value)
            {
                customBorderColor = value;
                Invalidate();
            }
        }
    }

    protected override System.Drawing.Color FillColor
    {
        get
        {
            // Color.Empty means no custom colour was set, so the base button colours apply in
            // every state.
            if (this.CustomBackColor == System.Drawing.Color.Empty)
            {
                return base.FillColor;
            }

            // Disabled, pressed and hover states keep the theme colours even with a custom back
            // colour; it shows only in the resting state.
            if (Enabled == false)
            {
                return ColorTable.ToolButtonDisabledColor;
            }

            if (this.Down || this.MouseIsPressed)
            {
                return ColorTable.ToolButtonDownColor;
            }

            if (this.MouseIsOver)
            {
                return ColorTable.ToolButtonHoverColor;
            }

            return this.CustomBackColor;
        }
    }

    protected override System.Drawing.Color BorderColor
    {
        get
        {
            // Unlike the fill, a custom border colour applies in every state.
            if (this.CustomBorderColor != System.Drawing.Color.Empty)
            {
                return this.CustomBorderColor;
            }

            return base.BorderColor;
        }
    }
}
