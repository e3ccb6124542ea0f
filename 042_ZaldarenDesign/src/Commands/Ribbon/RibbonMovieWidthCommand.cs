using Zaldaren.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// A <see cref="ICommand"/> that controls the width of the selected shapes.
/// </summary>
[CommandAttribute("27071590-4CB6-41C9-8D81-A5A17CCC6534")]
public sealed class RibbonMovieWidthCommand : RibbonShapeWidthCommand
{
    /// <summary>
    /// The constructor is private, so instances come only from code that can reach private members,
    /// such as the command registry via reflection; only the tooltip title differs from the shape
    /// width command.
    /// </summary>
    private RibbonMovieWidthCommand()
    {
    }

    /// <inheritdoc />
    public override string ToolTipTitle => Resources.MovieWidthToolTipTitle;
}
