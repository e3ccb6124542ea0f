using System;
using Zaldaren.Design.Triggers;
using Zaldaren.Model;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    /// <summary>
    /// View model for a line in a triggerWindow that has a condition item.
    /// </summary>
    public interface IConditionItem
    {
        /// <summary>
        /// Gets the description of the item.
        /// </summary>
        string Description { get; }
        /// <summary>
        /// Gets and sets the boolean value of the item (0 or 1).
        /// </summary>
        string BoolValue { get; set; }
        /// <summary>
        /// Gets or sets the shape state anem associated with the item.
        /// </summary>
        string ShapeStateName { get; set; }
        /// <summary>
        /// Gets the shape state name localized.
        /// </summary>
        string ShapeStateLocalName { get; }
        /// <summary>
        /// Gets or sets the value of the first operand.
        /// </summary>
        string Value1 { get; set; }
        /// <summary>
        /// Gets or sets the value of the second operand or empty if not applicable.
        /// </summary>
        string Value2 { get; set; }
        /// <summary>
        /// Gets or sets the value of the first operand converted from <see cref="Value1"/>.
        /// </summary>
        double FloatValue1 { get; set; }
        /// <summary>
        /// Gets or sets the value of the second operand converted from <see cref="Value2"/>.
        /// </summary>
        double FloatValue2 { get; set; }
        /// <summary>
        /// Gets the underlying <see cref="TriggerConditionItem"/> associated with the item.
        /// </summary>
        TriggerConditionItem LegacyConditionItem { get; }
        /// <summary>
        /// Gets and sets the guid of the shape associated with the shape state this item represents.
        /// </summary>
        Guid ShapeGuid { get; set; }
        /// <summary>
        /// Gets and sets the guid of variable which value will be used by the item. Only valid if <see cref="UsingVariable"/> is true.
        /// </summary>
        Guid VariableGuid { get; set; }
        /// <summary>
        /// Gets and sets the guid of the second variable which value will be used by the item. Only valid if <see cref="UsingVariable"/> is true.
        /// </summary>
        Guid Variable2Guid { get; set; }
        /// <summary>
        /// Gets and set the data type of the condition item.
        /// </summary>
        TriggerConditionDataType TriggerConditionDataType { get; set; }
        /// <summary>
        /// Gets and sets if this item using lightbox operators or not.
        /// </summary>
        bool LightBoxed { get; set; }
        /// <summary>
        /// Gets and sets the variable operator used for a variable item.
        /// </summary>
        Operators Operator { get; set; }
        /// <summary>
        /// Gets and sets the state operator used for a state item.
        /// </summary>
        Operators ShapeStateOperator { get; set; }
        /// <summary>
        /// Gets whether this item is using a variable.
        /// </summary>
        bool UsingVariable { get; }
        /// <summary>
        /// Gets or sets the value of the AndOr property of this condition item.
        /// </summary>
        TriggerANDOR AndOr { get; set; }
        /// <summary>
        /// Gets the historyData of this item.
        /// </summary>
        IHistoryData HistoryData { get; }
    }
}
