/*
 * One cloneable, disposable, history-tracked trigger condition. It stores what is compared: a
 * data-type selector, one or two variables, a shape and its state name, numeric and text operands,
 * and operators. It also links back to its owning trigger and reports its index there. It keeps
 * both an AndOr and an AndOrTemp value beside IsTemp and MarkedForDeleting flags.
 */
using System;
using System.Drawing;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;

namespace Zaldaren.Design.Triggers;

public interface ITriggerConditionItem : IHistoryData, System.ICloneable, System.IDisposable
{
    TriggerConditionDataType TriggerConditionDataType { get; set; }
    string BoolValue { get; set; }
    Guid VariableGuid { get; set; }
    Guid Variable2Guid { get; set; }
    Guid ShapeGuid { get; set; }
    bool LightBoxed { get; set; }
    Operators _Operator { get; set; }
    double FloatValue1 { get; set; }
    double FloatValue2 { get; set; }
    string Value1 { get; set; }
    string Value2 { get; set; }

    string GetValue1ForLanguage(ILanguage language);
    string ShapeStateLocalName { get; }
    Operators ShapeStateOperator { get; set; }
    string ShapeStateName { get; set; }
    bool MarkedForDeleting { get; set; }
    TriggerANDOR AndOrTemp { get; set; }
    TriggerANDOR AndOr { get; set; }
    bool IsTemp { get; set; }
    /// <summary>
    /// The condition's position in its trigger's conditions; the first is 0.
    /// </summary>
    int Index { get; }

    ITriggerBase Trigger { get; set; }
    void ReplaceGuidFast(Guid oldGuid, Guid newGuid);
    bool ShouldTranslate { get; }
    void CheckShapeStates();

    bool UsingVariable { get; }
    string Description { get; }
    /// <summary>
    /// Receives a Font and Graphics along with width and padding, so the description text can be
    /// measured to fit.
    /// </summary>
    string GetDescription(int idx, int maxWidth, int padding, Font font, Graphics graphics);
}
