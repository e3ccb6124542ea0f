/*
 * Serves as the base for the radio-button insertion commands, whose subclasses only pick a Style,
 * a tooltip and an image rectangle. After the inherited insertion creates the shape, OnAddShape
 * copies Style onto it, maps that style to an entry in the loaded quick-style collection, and
 * resets the shape's default appearance. All of this runs with undo registration off, so these
 * settings form the shape's initial state.
 */
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Enums;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public abstract class NewRadioButtonCommand : NewButtonControlCommand
{
    #region Constructor

    internal NewRadioButtonCommand()
    {
        ShapeType = typeof(RadioButtonShape);
        ShapeRendererType = ShapeRendererType.RadioButton;
    }
    #endregion

    #region Command Implementions

    public override string Text => Resources.NewRadioButtonCommandText;

    public override string ToolTipTitle => Resources.NewRadioButtonCommandText;

    protected override string TransactionName => Resources.NewRadioButtonCommand;

    #endregion

    #region Properties

    /// <summary>
    /// Set by each subclass constructor and read only when a shape is added.
    /// </summary>
    protected RadioButtonStyle Style { get; set; }

    #endregion

    #region Methods

    protected override void OnAddShape(StageOperationEventArgs e)
    {
        base.OnAddShape(e);

        // The as-cast yields null when no shape was created or the shape is not a radio button,
        // and then nothing is changed.
        var shape = e.Shape as IRadioButtonShape;

        if (shape != null)
        {
            using (CommandBase.UndoManager.DisableUndoRegistration())
            {
                shape.Style = Style;

                var styles = QuickStyles.Load();

                // Styles 1 and 2 map to Accent1 entries, and styles 3 and 4 map to Custom2
                // entries. Any other value falls back to the style 1 entry.
                IQuickStyle quickStyle = Style switch
                {
                    RadioButtonStyle.Style1 => styles[QuickStyles.RadioStyle1Accent1],
                    RadioButtonStyle.Style2 => styles[QuickStyles.RadioStyle2Accent1],
                    RadioButtonStyle.Style3 => styles[QuickStyles.RadioStyle3Custom2],
                    RadioButtonStyle.Style4 => styles[QuickStyles.RadioStyle4Custom2],
                    _ => styles[QuickStyles.RadioStyle1Accent1],
                };

                shape.ButtonAppearance.QuickStyle = quickStyle;

                // Reset the appearance
                shape.SetDefaultShapeAppearance();
            }
        }
    }

    #endregion
}
