using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using Zaldaren.Utility;

namespace Zaldaren.Design.Shapes.Controls.Dials
{
    /// <summary>
    /// Stage dial slider data.
    /// </summary>
    [Serializable]
    public sealed class DialData : IDialData
    {
        private const float RotationDefaultValue = 180;
        private const float RotateXPosOffsetDefaultValue = 0;
        private const float RotateyPosOffsetDefaultValue = 0;
        private const float StartValueDefaultValue = 0;
        private const float InitialValueDefaultValue = 6;
        private const float EndValueDefaultValue = 12;
        private const float IncrementDefaultValue = 1;
        private const int DefaultRotationIndicatorOffsetDegrees = 0;
        private const float DefaultIncrementMinValue = 0.01f;
        private const DialType DefaultDialType = DialType.None;
        private const DraggableControlUpdateAction DefaultUpdateAction = DraggableControlUpdateAction.Drag;
        private Guid defaultVariableGuid = Guid.Empty;
        private float endValue = EndValueDefaultValue;
        private float increment = IncrementDefaultValue;
        private float rotation = RotationDefaultValue;
        private DialRotationIndicatorPaintMode indicatorPaintMode = DialRotationIndicatorPaintMode.Always;
        private DraggableControlUpdateAction updateAction = DraggableControlUpdateAction.Drag;
        private Guid variableGuid = Guid.Empty;

        private float? cachedInitialValueDegrees;
        private DialType dialType;
        private float rotateXPosOffset;
        private float rotateYPosOffset;
        private int rotationIndicatorOffsetDegrees;
        private IShape shape;
        private float startValue;
        private IVariable variable;

        /// <summary>
        /// Event that is thrown when dial data changes.
        /// </summary>
        public event EventHandler<float> DialDataChanged;

        #region IDialData Members

        /// <summary>
        /// Gets or sets the dial type.
        /// </summary>
        /// <value>
        /// The dial type.
        /// </value>
        public DialType DialType
        {
            get => dialType;
            set
            {
                if (value != dialType)
                {
                    dialType = value;
                    EnsureVariableExists();
                }
            }
        }

        /// <summary>
        /// Gets the minimum start/end value.
        /// </summary>
        /// <value>
        /// The minimum.
        /// </value>
        public float Minimum => Math.Min(StartValue, EndValue);

        /// <summary>
        /// Gets the maximum start/end value.
        /// </summary>
        /// <value>
        /// The maximum.
        /// </value>
        public float Maximum => Math.Max(StartValue, EndValue);

        /// <summary>
        /// Gets or sets the rotation of the dial.
        /// </summary>
        /// <value>
        /// The rotation.
        /// </value>
        public float Rotation
        {
            get => rotation;
            set
            {
                if (!FloatingPointHelper.Equal(rotation, value))
                {
                    // The cached angle must be taken from the old rotation before it changes, so
                    // that OnDialDataChanged can report how far the initial value's angle moved.
                    CacheInitialValueDegreesForRotationSync();
                    // Negative rotations are clamped to zero; the player range then runs from 0 to
                    // 0 degrees.
                    rotation = Math.Max(0, value);
                    OnDialDataChanged();
                    MakeDirty();
                }
            }
        }

        /// <summary>
        /// Gets the location.
        /// </summary>
        /// <value>
        /// The location.
        /// </value>
        public RectangleF Location => shape.Location;

        /// <summary>
        /// Gets the shape rotation.
        /// </summary>
        /// <value>
        /// The shape rotation.
        /// </value>
        public float ShapeRotation => shape.Rotation;

        /// <summary>
        /// Gets or sets the rotate x position offset.
        /// </summary>
        /// <value>
        /// The rotate x position offset.
        /// </value>
        public float RotateXPosOffset
        {
            get => rotateXPosOffset;
            set
            {
                if (!FloatingPointHelper.Equal(rotateXPosOffset, value))
                {
                    rotateXPosOffset = value;
                    MakeDirty();
                }
            }
        }

        public float RotateYPosOffset
        {
            get => rotateYPosOffset;
            set
            {
                if (!FloatingPointHelper.Equal(rotateYPosOffset, value))
                {
                    rotateYPosOffset = value;
                    MakeDirty();
                }
            }
        }

        /// <summary>
        /// Gets or sets the start value.
        /// </summary>
        /// <value>
        /// The start value.
        /// </value>
        public float StartValue
        {
            get => startValue;
            set
            {
                if (!FloatingPointHelper.Equal(startValue, value))
                {
                    // Captures the angle of the initial value under the old start so the change
                    // can be reported as a degree offset.
                    CacheInitialValueDegreesForRotationSync();
                    startValue = value;
                    OnDialDataChanged();
                    MakeDirty();
                    // Only a start change re-syncs the variable; an end change leaves the stored
                    // value as is.
                    VariableControlValueHandler.SyncVariableWithControlValue(this);
                }
            }
        }

        /// <summary>
        /// Gets or sets the end value.
        /// </summary>
        /// <value>
        /// The end value.
        /// </value>
        public float EndValue
        {
            get => endValue;
            set
            {
                if (!FloatingPointHelper.Equal(endValue, value))
                {
                    // Captures the angle before the end value changes, as the start and rotation
                    // setters do.
                    CacheInitialValueDegreesForRotationSync();
                    endValue = value;
                    OnDialDataChanged();
                    MakeDirty();
                }
            }
        }

        /// <summary>
        /// Gets or sets the increment.
        /// </summary>
        /// <value>
        /// The increment.
        /// </value>
        public float Increment
        {
            get => increment;
            set
            {
                // The increment is kept between 0.01 and the span of the range, never below 0.01
                // even when start equals end. Example: start 0, end 12 allows 0.01 to 12.
                var maxValue = Math.Max(Maximum - Minimum, DefaultIncrementMinValue);
                value = MathEx.Constrain(value, DefaultIncrementMinValue, maxValue);

                if (!FloatingPointHelper.Equal(increment, value))
                {
                    // Captures the angle before the increment changes, as the other range setters
                    // do.
                    CacheInitialValueDegreesForRotationSync();
                    increment = value;
                    OnDialDataChanged();
                    MakeDirty();
                }
            }
        }

        /// <summary>
        /// Gets or sets the rotation indicator offset in degrees.
        /// </summary>
        public int RotationIndicatorOffsetDegrees
        {
            get => rotationIndicatorOffsetDegrees;
            set
            {
                if (rotationIndicatorOffsetDegrees != value)
                {
                    rotationIndicatorOffsetDegrees = value;
                    MakeDirty();
                }
            }
        }

        /// <summary>
        /// Gets or sets the update action.
        /// </summary>
        /// <value>
        /// The update action.
        /// </value>
        public DraggableControlUpdateAction UpdateAction
        {
            get => updateAction;
            set
            {
                if (updateAction != value)
                {
                    updateAction = value;
                    MakeDirty();
                }
            }
        }

        /// <summary>
        /// Gets or sets the variable.
        /// </summary>
        /// <value>
        /// The variable.
        /// </value>
        public IControlVariable Variable
        {
            get
            {
                EnsureVariableExists();

                return variable as IControlVariable;
            }
            set
            {
                // The old variable is unhooked before the comparison, because the getter below may
                // resolve or create a variable.
                if (variable != null && variable != value)
                {
                    UnhookVariable();
                }

                // Reading Variable here runs EnsureVariableExists, which may load or create a
                // variable before the comparison.
                if (Variable != value)
                {
                    variable = value;
                    HookVariable();
                    // A null value leaves the guid empty, so later lookups by guid find nothing.
                    variableGuid = variable != null ? value.Guid : Guid.Empty;
                    MakeDirty();
                }
            }
        }

        /// <summary>
        /// Gets the variable guid.
        /// </summary>
        /// <value>
        /// The variable unique identifier.
        /// </value>
        Guid IDialData.VariableGuid => variableGuid;

        private void HookVariable()
        {
            if (variable != null)
            {
                variable.ValueChanged += variable_ValueChanged;
            }
        }

        private void UnhookVariable()
        {
            if (variable != null)
            {
                variable.ValueChanged -= variable_ValueChanged;
            }
        }

        private void variable_ValueChanged(object sender, VariableChangedEventArgs e)
        {
            // Passes the old variable value as the override so the rotation offset is measured
            // from where the dial was, not from the value just set.
            SetInitialValue(
                VariableControlValueHandler.ParseVariableString(variable.Value, Minimum, Maximum),
                true,
                VariableControlValueHandler.ParseVariableString(e.OldValue, Minimum, Maximum));
        }

        /// <summary>
        /// Gets a value indicating whether this instances can be renamed.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance can rename; otherwise, <c>false</c>.
        /// </value>
        public bool CanRenameVariable => variableGuid == defaultVariableGuid;

        /// <summary>
        /// Indicates whether or not the shape is a state shape.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is state shape; otherwise, <c>false</c>.
        /// </value>
        public bool IsStateShape => ((IShapeItem) shape).IsStateShape;

        /// <summary>
        /// Gets the slide.
        /// </summary>
        public ISlideBase Slide => shape.Slide;

        /// <summary>
        /// Gets the project.
        /// </summary>
        public IProject Project => shape.Project;

        #endregion

        /// <summary>
        /// Value changed event.
        /// </summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// Gets or sets the initial value.
        /// </summary>
        /// <value>
        /// The initial value.
        /// </value>
        public float InitialValue
        {
            get
            {
                // Resolves or creates the variable first; a NoValue dial or a project with no
                // variables yields 0.
                EnsureVariableExists();
                if (variable == null)
                {
                    return 0.0f;
                }
                // The stored string is parsed and held within Minimum and Maximum.
                return VariableControlValueHandler.ParseVariableString(variable.Value, Minimum, Maximum);
            }
            set => SetInitialValue(value, true);
        }

        /// <summary>
        /// Gets or sets when the rotation indicator is painted.
        /// </summary>
        public DialRotationIndicatorPaintMode IndicatorPaintMode
        {
            get => indicatorPaintMode;
            set
            {
                if (indicatorPaintMode != value)
                {
                    indicatorPaintMode = value;
                    MakeDirty();
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DialData" /> class.
        /// </summary>
        /// <param name="shape">The shape.</param>
        public DialData(IShape shape)
        {
            this.shape = shape;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DialData" /> class.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <param name="copyOptions"></param>
        public DialData(DialData other, CopyOptions copyOptions)
        {
            dialType = other.dialType;
            startValue = other.startValue;
            endValue = other.endValue;
            rotation = other.rotation;
            increment = other.increment;
            rotateXPosOffset = other.rotateXPosOffset;
            rotateYPosOffset = other.rotateYPosOffset;
            updateAction = other.updateAction;
            variableGuid = other.variableGuid;
            defaultVariableGuid = other.defaultVariableGuid;
            indicatorPaintMode = other.indicatorPaintMode;
            rotationIndicatorOffsetDegrees = other.rotationIndicatorOffsetDegrees;
            // The copy holds no variable object here, so this returns at once; the variable is
            // resolved later by guid.
            UpdateVariableReference();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DialData" /> class.
        /// </summary>
        /// <param name="xelement">The XML element to construct from.</param>
        /// <param name="context">The context.</param>
        /// <param name="shape">The shape.</param>
        public DialData(XElement xelement, IXContext context, IShape shape)
            : this(shape)
        {
            // ReadXElement needs the shape set by the chained constructor, because
            // UpdateVariableReference reads Project through it.
            ReadXElement(xelement, context);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DialData" /> class.
        /// </summary>
        /// <param name="info">SerializationInfo.</param>
        /// <param name="context">StreamingContext.</param>
        public DialData(SerializationInfo info, StreamingContext context)
        {
            SetObjectData(info, context);
        }

        /// <summary>
        /// Populates a <see cref="T:System.Runtime.Serialization.SerializationInfo" /> with the data needed to serialize the target object.
        /// </summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo" /> to populate with data.</param>
        /// <param name="context">The destination (see <see cref="T:System.Runtime.Serialization.StreamingContext" />) for this serialization.</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("dialType", dialType);
            info.AddValue("startValue", startValue);
            info.AddValue("endValue", endValue);
            info.AddValue("rotation", rotation);
            info.AddValue("increment", increment);
            info.AddValue("rotateXPosOffset", rotateXPosOffset);
            info.AddValue("rotateYPosOffset", rotateYPosOffset);
            info.AddValue("updateAction", updateAction);
            info.AddValue("variableGuid", variableGuid);
            info.AddValue("defaultVariableGuid", defaultVariableGuid);
            info.AddValue("indicatorPaintMode", indicatorPaintMode);
            info.AddValue("rotationIndicatorOffsetDegrees", rotationIndicatorOffsetDegrees);
        }

        /// <summary>
        /// Sets the object data.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public void SetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Every field falls back to its default when the key is absent, so older saved data
            // still loads.
            dialType = Zaldaren.Runtime.Serialization.Serialization.TryGetValue(info, "dialType", DefaultDialType);
            startValue = Zaldaren.Runtime.Serialization.Serialization.GetSingle(info, "startValue", StartValueDefaultValue);
            endValue = Zaldaren.Runtime.Serialization.Serialization.GetSingle(info, "endValue", EndValueDefaultValue);
            rotation = Zaldaren.Runtime.Serialization.Serialization.GetSingle(info, "rotation", RotationDefaultValue);
            increment = Zaldaren.Runtime.Serialization.Serialization.GetSingle(info, "increment", IncrementDefaultValue);
            rotateXPosOffset = Zaldaren.Runtime.Serialization.Serialization.GetSingle(info, "rotateXPosOffset", RotateXPosOffsetDefaultValue);
            rotateYPosOffset = Zaldaren.Runtime.Serialization.Serialization.GetSingle(info, "rotateYPosOffset", RotateyPosOffsetDefaultValue);
            updateAction = Zaldaren.Runtime.Serialization.Serialization.TryGetValue(info, "updateAction", DefaultUpdateAction);
            variableGuid = Zaldaren.Runtime.Serialization.Serialization.GetGuid(info, "variableGuid", Guid.Empty);
            defaultVariableGuid = Zaldaren.Runtime.Serialization.Serialization.GetGuid(info, "defaultVariableGuid", Guid.Empty);
            indicatorPaintMode = Zaldaren.Runtime.Serialization.Serialization.TryGetValue(info, "indicatorPaintMode", DialRotationIndicatorPaintMode.Always);
            rotationIndicatorOffsetDegrees = Zaldaren.Runtime.Serialization.Serialization.TryGetInt32(info, "rotationIndicatorOffsetDegrees", DefaultRotationIndicatorOffsetDegrees);
            // Undo restore goes through here, so the live variable is re-resolved when the saved
            // guid differs.
            UpdateVariableReference();
        }

        /// <summary>
        /// Writes this data to the specified writer.
        /// </summary>
        public XElement CreateXElement(IXWriter writer, XName name)
        {
            return new XElement(name,
                EnumValue.ToXAttribute("dialType", dialType),
                new XAttribute("varG", variableGuid),
                new XAttribute("defVarG", defaultVariableGuid),
                EnumValue.ToXAttribute("updateAction", updateAction),
                new XAttribute("increment", increment),
                new XAttribute("rotation", rotation),
                new XAttribute("rotationIndicatorOffsetDegrees", rotationIndicatorOffsetDegrees),
                EnumValue.ToXAttribute("indicatorPaintMode", indicatorPaintMode),
                new XElement("values",
                    new XAttribute("start", startValue),
                    new XAttribute("end", endValue)
                ),
                new XElement("rotationPoint",
                    new XAttribute("xOffset", rotateXPosOffset),
                    new XAttribute("yOffset", rotateYPosOffset)));
        }

        /// <summary>
        /// Reads the X element.
        /// </summary>
        public void ReadXElement(XElement xelement, IXContext context)
        {
            // Enum attributes are optional, but varG, defVarG, increment, values and rotationPoint
            // must exist or the casts throw.
            dialType = xelement.TryAttribute<DialType>("dialType")
                       ?? DefaultDialType;
            variableGuid = (Guid)xelement.Attribute("varG");
            defaultVariableGuid = (Guid)xelement.Attribute("defVarG");
            increment = (float)xelement.Attribute("increment");
            updateAction = xelement.TryAttribute<DraggableControlUpdateAction>("updateAction")
                           ?? DefaultUpdateAction;
            rotation = (float?)xelement.Attribute("rotation") ?? RotationDefaultValue;
            rotationIndicatorOffsetDegrees = (int?)xelement.Attribute("rotationIndicatorOffsetDegrees") ?? DefaultRotationIndicatorOffsetDegrees;
            indicatorPaintMode = xelement.TryAttribute<DialRotationIndicatorPaintMode>("indicatorPaintMode")
                                 ?? DialRotationIndicatorPaintMode.Always;

            var values = xelement.Element("values");
            startValue = (float)values.Attribute("start");
            endValue = (float)values.Attribute("end");
            var rotationPoint = xelement.Element("rotationPoint");
            rotateXPosOffset = (float)rotationPoint.Attribute("xOffset");
            rotateYPosOffset = (float)rotationPoint.Attribute("yOffset");

            UpdateVariableReference();
            // Hooking again after a prior hook would attach the handler twice.
            UnhookVariable();
            HookVariable();
        }

        /// <summary>
        /// Registers undo for the current project.
        /// </summary>
        /// <param name="transactionName">The transaction name.</param>
        public void RegisterUndo(string transactionName)
        {
            // Disposing the group closes it, so the state saved by group.Add becomes one undo
            // step.
            using (IUndoGroup group = Project.UndoManager.BeginUndoGrouping(transactionName))
            {
                group.Add(this);
            }
        }

        #region IUndoGroupParticipant Members

        /// <summary>
        /// Saves the state to undo group for this object.
        /// </summary>
        /// <returns></returns>
        public IHistoryState Save()
        {
            return HistoryState.FromISerializable(this);
        }

        /// <summary>
        /// Restores the state to undo group for this object.
        /// </summary>
        /// <param name="state">The state.</param>
        public void Restore(IHistoryState state)
        {
            // The history state is passed as context so SetObjectData can read from it.
            var context = new StreamingContext(StreamingContextStates.Other, state);
            SetObjectData(state.Info, context);
        }

        #endregion

        /// <summary>
        /// Gets the variables from this instance including nested control variables.
        /// </summary>
        /// <returns></returns>
        public IList<Guid> GetVariableGuids()
        {
            return new List<Guid>
            {
                variableGuid
            };
        }

        /// <summary>
        /// Copies the supplied data to this instance.
        /// </summary>
        public void CopyFrom(IDialData source)
        {
            dialType = source.DialType;
            rotation = source.Rotation;
            rotateXPosOffset = source.RotateXPosOffset;
            rotateYPosOffset = source.RotateYPosOffset;
            startValue = source.StartValue;
            endValue = source.EndValue;
            increment = source.Increment;
            rotationIndicatorOffsetDegrees = source.RotationIndicatorOffsetDegrees;
            updateAction = source.UpdateAction;
            indicatorPaintMode = source.IndicatorPaintMode;
            variableGuid = source.VariableGuid;
            // Unhooks the old variable before replacing it so it no longer drives this dial.
            UnhookVariable();
            variable = source.Variable;
            HookVariable();
        }

        /// <summary>
        /// Sets the shape.
        /// </summary>
        /// <param name="newShape">The new shape.</param>
        public void SetShape(IShape newShape)
        {
            shape = newShape;
        }

        /// <summary>
        /// Completes deserialization by resolving and hooking the variable.
        /// </summary>
        /// <param name="sender">The source of the deserialization event.</param>
        public void OnDeserializationComplete(object sender)
        {
            EnsureVariableExists();
            UnhookVariable();
            HookVariable();
        }

        /// <summary>
        /// Resets to defaults.
        /// </summary>
        public void ResetToDefaults()
        {
            dialType = DefaultDialType;
            rotation = RotationDefaultValue;
            startValue = StartValueDefaultValue;
            endValue = EndValueDefaultValue;
            rotateXPosOffset = RotateXPosOffsetDefaultValue;
            rotateYPosOffset = RotateyPosOffsetDefaultValue;
            increment = IncrementDefaultValue;
            updateAction = DefaultUpdateAction;
            indicatorPaintMode = DialRotationIndicatorPaintMode.Always;
            rotationIndicatorOffsetDegrees = DefaultRotationIndicatorOffsetDegrees;
            // Must run before the guid is cleared, since it finds the variable by that guid.
            RemoveVariableIfUnusedElsewhere();
            variableGuid = Guid.Empty;
            defaultVariableGuid = Guid.Empty;
            UnhookVariable();
            variable = null;
        }

        /// <summary>
        /// Resets variable with start default or last updated value (if not default).
        /// </summary>
        public void ResetVariable()
        {
            // Read before AddDefaultVariable replaces the variable, so the user's value carries
            // over.
            var initialVal = InitialValue;
            var orginalGuid = variableGuid;

            if (AddDefaultVariable())
            {
                UpdateVariableReference();
                SetInitialValue(initialVal, false);
                // Triggers that referred to the old variable guid are moved to the new one.
                new ControlTriggerUpdater(shape.Project.Variables).UpdateTriggers(shape, orginalGuid, variableGuid);
            }
        }

        public void RemoveVariableIfUnusedElsewhere()
        {
            var variables = Project?.Variables;
            if (variables == null || variableGuid == Guid.Empty)
            {
                return;
            }

            var typeVariable = variables.Find(variableGuid);
            if (typeVariable == null)
            {
                return;
            }

            var varUseListForVariable = variables.UseListForVariable(typeVariable);
            // Removes the variable only if nothing uses it, or its only use is this shape.
            if (varUseListForVariable.Count == 0 ||
                (varUseListForVariable.Count == 1 && varUseListForVariable[0].RefObjectGuid == shape.Guid))
            {
                variables.Remove(typeVariable);
            }
        }

        private void CacheInitialValueDegreesForRotationSync(float? initialValueOverride = null)
        {
            var intervalData = DialDataCalculator.CalculateRotationIntervalData(this, initialValueOverride);
            cachedInitialValueDegrees = intervalData.InitialValueRevolutionCounterClockwiseDegrees;
        }

        private void MakeDirty()
        {
            shape.ClearCache();
            shape.MakeDirty(true);
        }

        private void EnsureVariableExists()
        {
            // NoValue dials have no variable and never create one.
            if (variable != null || dialType == DialType.None)
            {
                return;
            }

            variable = Project?.Variables?.Find(variableGuid);
            if (variable == null)
            {
                // Falls back to creating a default variable when the guid is not in the project.
                AddDefaultVariable();
            }
        }

        private bool AddDefaultVariable()
        {
            var variables = Project?.Variables;
            if (variables == null)
            {
                return false;
            }

            var creator = new ControlDefaultVariableCreator(variables);
            // The existing guid is passed so the new variable can keep it, with 6 as its starting
            // value.
            var v = creator.CreateDefaultVariableForControl(
                variableGuid,
                shape.TypeName,
                InitialValueDefaultValue.ToString(CultureInfo.InvariantCulture));

            if (v == null)
            {
                return false;
            }

            UnhookVariable();
            variable = v;
            HookVariable();

            variableGuid = variable.Guid;
            defaultVariableGuid = variable.Guid;

            return true;
        }

        private void OnDialDataChanged()
        {
            try
            {
                // Does nothing unless a listener exists and an angle was cached first.
                if (DialDataChanged == null || !cachedInitialValueDegrees.HasValue)
                {
                    return;
                }

                var currentDegrees = DialDataCalculator.CalculateRotationIntervalData(this).InitialValueRevolutionCounterClockwiseDegrees;
                // Example: an initial angle cached at 90 that is now 120 raises an offset of 30.
                var degreeOffset = currentDegrees - cachedInitialValueDegrees.Value;
                DialDataChanged(this, degreeOffset);
            }
            finally
            {
                // The cache is cleared even on an exception, so a later change cannot use an old
                // angle.
                cachedInitialValueDegrees = null;
            }
        }

        private void UpdateVariableReference()
        {
            if (variable == null || variableGuid == variable.Guid)
            {
                return;
            }

            // Re-resolves when the held variable no longer matches the stored guid; the result may
            // be null.
            UnhookVariable();
            variable = Project?.Variables?.Find(variableGuid);
            HookVariable();
        }

        private void OnValueChanged(EventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, e);
            }
        }

        private void SetInitialValue(float value, bool syncRotation, float? initialValueOverride = null)
        {
            // The value is clamped to the range before it is compared or stored.
            value = MathEx.Constrain(value, Minimum, Maximum);
            var init = initialValueOverride ?? InitialValue;

            // Unhook the variable when updating the value from the var to avoid double-update
            UnhookVariable();
            try
            {
                if (!FloatingPointHelper.Equal(init, value))
                {
                    // Rotation sync is skipped when resetting the variable, so the dial does not
                    // jump.
                    if (syncRotation)
                    {
                        CacheInitialValueDegreesForRotationSync(initialValueOverride);
                    }
                    EnsureVariableExists();
                    // The variable is unhooked here, so this write does not re-enter
                    // variable_ValueChanged.
                    variable.Value = VariableControlValueHandler.FormatVariableString(value);
                    OnValueChanged(EventArgs.Empty);
                    if (syncRotation)
                    {
                        OnDialDataChanged();
                    }
                    MakeDirty();
                }
            }
            finally
            {
                // The variable is hooked again even if the write throws.
                HookVariable();
            }
        }

        float IVariableControl.ControlValue => InitialValue;
    }
}
