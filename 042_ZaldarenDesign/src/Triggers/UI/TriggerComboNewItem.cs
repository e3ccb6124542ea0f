/*
 * Defines a drop-down row that has no value of its own but holds an IShapeAddCommand that creates
 * shapes when the row is chosen. TriggerComboBox.UpdateCombo tells these rows apart so their null
 * Object does not make them count as headers.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Zaldaren.Design.Commands;
using Zaldaren.Enums;

namespace Zaldaren.Design.Triggers.UI;

[ToolboxItem(false)]
public sealed class TriggerComboNewItem : TriggerComboItem
{
    #region METHODS

    /// <summary>
    /// Runs the stored command and returns the shapes it reports creating.
    /// </summary>
    public IList<IShape> Add()
    {
        return command.Add();
    }

    public override string ToString()
    {
        // Shows the caption given to the constructor.
        return text;
    }

    #endregion

    #region PRIVATE FIELDS

    private readonly string text = string.Empty;
    private readonly IShapeAddCommand command;

    #endregion

    #region INSTANCE INITIALIZATION

    public TriggerComboNewItem(TriggerHyperlink link, string text, IShapeAddCommand command,
        ActionSubType subactiontype)
        : base(link, null, text)
    {
        this.text = text;
        this.command = command;
        ActionSubType = subactiontype;
    }

    #endregion

    #region PUBLIC PROPERTIES

    public ActionSubType ActionSubType { get; set; }

    #endregion
}
