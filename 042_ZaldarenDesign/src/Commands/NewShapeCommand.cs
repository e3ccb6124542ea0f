/*
 * Defines a command entry with the shape image, the shape text and the Shape resource as its
 * tooltip title. Shortcut and Events are set to None, and OnUpdate keeps the entry visible,
 * enabling it only while a project is open and a current slide exists.
 */
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class NewShapeCommand : BaseCommand
{
    #region Constructor

    internal NewShapeCommand()
    {
        Shortcut = Shortcut.None;
        Events = ProjectEvent.None;

        Image = StockResources.GetSharedImage(StockImages.IconShape);
    }

    #endregion

    #region Command Implementions

    public override string Text => Resources.NewShapeCommandText;

    public override string ToolTipTitle => Resources.Shape;

    #endregion

    #region Implementation

    protected override void OnExecute(params object[] values)
    { }

    protected override void OnUpdate()
    {
        Enabled = HasProject && ProjectProvider.CurrentSlide != null;
        Visible = true;
    }

    #endregion
}
