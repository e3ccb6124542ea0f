namespace Zaldaren.Windows.Forms.Ribbon;

using System.Drawing;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Rendering;

/// <summary>
/// A menu item for the references that has an embedded separator.
/// </summary>
public sealed class ReferencesMenuItemHeader : RibbonMenuItemHeader
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ReferencesMenuItemHeader"/> class.
    /// </summary>
    /// <param name="text">The text which should be the reference.</param>
    public ReferencesMenuItemHeader(string text)
        : base(text)
    {
        // The negative left and top margins pull the header over the neighbouring edge so that it
        // can carry its own separator.
        this.Margin = new WidgetEdges(-1, -2, 0, 0);
    }

    /// <inheritdoc />
    protected override void DrawSeparator(RenderingContext context, Rectangle bounds)
    {
        //Do nothing - this is embedded
    }
}
