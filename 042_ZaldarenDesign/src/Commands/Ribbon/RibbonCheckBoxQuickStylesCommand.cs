using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Windows.Forms.Commands;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Represents a command to apply a quick style to a selected shape.
/// </summary>
public sealed class RibbonCheckBoxQuickStylesCommand : RibbonShapeQuickStylesCommand
{
    /// <summary>
    /// Supplies the check box gallery in place of the one the shape quick styles base would build.
    /// </summary>
    protected override QuickStylesGallery CreateGalleryInstance()
    {
        return new CheckBoxQuickStylesGallery();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RibbonCheckBoxQuickStylesCommand"/> class.
    /// </summary>
    internal RibbonCheckBoxQuickStylesCommand()
    {
        // A two-letter access key that sets it apart from other shape style commands.
        QuickAccessKey = "CS";
    }
}
