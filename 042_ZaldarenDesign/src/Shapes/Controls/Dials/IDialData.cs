using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Controls.Dials;

/// <summary>
/// Dial settings: value range, rotation and the bound variable. They take part in undo groups and
/// are serialized both to XML and through ISerializable.
/// </summary>
public interface IDialData : Zaldaren.Model.IUndoGroupParticipant, IXElementCreator, ISerializable, IUpdateActionControl, IVariableControl, IDeserializationComplete
{
    /// <summary>
    /// The float argument is the new dial value.
    /// </summary>
    public event EventHandler<float> DialDataChanged;
    DialType DialType { get; set; }
    float Rotation { get; set; }
    float RotateXPosOffset { get; set; }
    float RotateYPosOffset { get; set; }
    /// <summary>
    /// StartValue and EndValue can be set, while Minimum and Maximum are read-only, so Minimum and
    /// Maximum are worked out from the two ends.
    /// </summary>
    float StartValue { get; set; }
    float EndValue { get; set; }
    float Minimum { get; }
    float Maximum { get; }
    float Increment { get; set; }
    float InitialValue { get; set; }
    /// <summary>
    /// Angle offset in whole degrees for the rotation indicator.
    /// </summary>
    int RotationIndicatorOffsetDegrees { get; set; }

    RectangleF Location { get; }
    float ShapeRotation { get; }

    DialRotationIndicatorPaintMode IndicatorPaintMode { get; set; }

    Guid VariableGuid { get; }

    /// <summary>
    /// A dial can refer to more than the one variable given by VariableGuid.
    /// </summary>
    IList<Guid> GetVariableGuids();

    /// <summary>
    /// Copies the settings from another dial's data into this one.
    /// </summary>
    void CopyFrom(IDialData source);

    /// <summary>
    /// Called when the shape owned by this DialData is undone. This allows the DialData to remove any variables created
    /// for this slide then undone that are not used anywhere else (i.e. when a dial is undone before a variable is you
    /// could end up with lots of variables with nothing linked to them).
    /// </summary>
    void RemoveVariableIfUnusedElsewhere();

    /// <summary>
    /// Points this data at another owning shape, for example after a copy.
    /// </summary>
    void SetShape(IShape newShape);

    /// <summary>
    /// Resets the current digital data to use a new variable that is unused anywhere
    /// </summary>
    void ResetVariable();

    void ResetToDefaults();
}
