/*
 * Base for the check box insertion commands. After the shared drawing flow creates the shape, it
 * applies the check box style chosen by a subclass and a quick style that matches it from the
 * loaded set. Subclasses set only Style in their constructors, along with their tooltip and image
 * area.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Enums;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public abstract class NewCheckBoxCommand : NewButtonControlCommand
{
    #region Constructors

    internal NewCheckBoxCommand()
    {
        ShapeType = typeof(CheckBoxShape);
        ShapeRendererType = ShapeRendererType.CheckBox;
    }

    #endregion

    #region Drawing Operation Properties

    public override string Text => Resources.Checkbox;

    public override string ToolTipTitle => Resources.Checkbox;

    protected override string TransactionName => Resources.NewCheckBoxCommandTransactionName;

    #endregion

    #region Methods

    protected override void OnAddShape(StageOperationEventArgs e)
    {
        // The base call creates e.Shape and opens the undo group. The type test below skips all
        // styling unless the result is a check box shape.
        base.OnAddShape(e);

        // Styling runs with undo registration disabled, so these property changes are not
        // registered as separate undo entries.
        if (e.Shape is ICheckBoxShape checkbox)
            using (UndoManager.DisableUndoRegistration())
            {
                checkbox.Style = Style;

                QuickStyles styles = QuickStyles.Load();

                IQuickStyle quickStyle = Style switch
                                         {
                                             CheckBoxStyle.Style1 => styles[QuickStyles.CheckStyle1Accent1],
                                             CheckBoxStyle.Style2 => styles[QuickStyles.CheckStyle2Accent1],
                                             CheckBoxStyle.Style3 => styles[QuickStyles.CheckStyle3Custom2],
                                             CheckBoxStyle.Style4 => styles[QuickStyles.CheckStyle4Custom2],
                                             _                    => styles[QuickStyles.CheckStyle1Accent1]
                                         };

                checkbox.ButtonAppearance.QuickStyle = quickStyle;

                checkbox.SetDefaultShapeAppearance();
            }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Each subclass constructor sets this once, and it is read every time a new shape is styled.
    /// </summary>
    protected CheckBoxStyle Style { get; set; }

    #endregion
}
