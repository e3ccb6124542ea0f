using System.Linq;
using Zaldaren.Design.UI.Ribbon.Popups.ModernColorPicker;

using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Allows the <see cref="ModernColorPickerRibbonPopupHeading"/> panel to be floated.
/// </summary>
public sealed class ModernColorPickerRibbonPopupHeadingCommand : BaseCommand
{
    #region public properties

    /// <summary>
    /// Gets the text that is displayed on the control.
    /// </summary>
    public override string Text => Properties.Resources.ColorSelector;

    /// <summary>
    /// Gets the text to use as the tooltip title.
    /// </summary>
    public override string ToolTipTitle => Properties.Resources.ModernColorPickerRibbonPopupHeadingCommandToolTip;

    #endregion

    #region protected methods

    /// <see cref="CommandBase.OnExecute(object[])"/>
    protected override void OnExecute(params object[] values)
    {
        // Only the first argument is used. A missing or non-heading argument makes this command do
        // nothing.
        var heading = values.FirstOrDefault() as ModernColorPickerRibbonPopupHeading;
        // Floating detaches the color picker from its ribbon popup. A null heading skips this
        // without error.
        heading?.ColorPicker.FloatColorPicker();
    }

    /// <see cref="CommandBase.OnUpdate()"/>
    protected override void OnUpdate()
    {
        // nothing to do here
    }

    #endregion
}
