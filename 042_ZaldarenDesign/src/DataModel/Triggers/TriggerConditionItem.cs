/*
 * Wraps a trigger condition model for the designer, so that edits can be undone, saved to history
 * and restored, and loaded from serialized data. A condition takes one of four forms: a variable
 * compared with literal values, a variable compared with a second variable, the slide's lightbox
 * state, or the state of a shape. Most public setters write into `Model` through `RegisterUndo`,
 * and the two variable setters also notify the command layer when a reference changes.
 * `GetDescription` turns the current form into one localized line of text. The condition can
 * optionally be padded or have its shape name shortened to fit a measured width. The class also
 * acts as a translation unit whose only translatable text is `Value1`, and it lists every GUID it
 * references so callers can find and rewrite them.
 */
using Zaldaren.DataModel.Collections;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Triggers;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Localization;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;
using Zaldaren.Drawing;
using Zaldaren.Globalization;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using static Zaldaren.ThreeSixty.Facade.Factory;
using Zaldaren.Translation;
using Zaldaren.Undo;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Zaldaren.Design.DataModel.Triggers
{
    using Collections.Generic;

    /// <summary>
    /// The XML attribute names on the properties match the keys in `SerializationConstants`, so XML
    /// and `ISerializable` data use the same names.
    /// </summary>
    [Serializable]
    [XmlRoot("triggerconditionitem")]
    public sealed class TriggerConditionItem : CollectionItem<TriggerConditionItemModel>,
        ITriggerConditionItem
    {
        /// <summary>
        /// Fallback trigger, used only while the item has no owning collection; once owned, the
        /// collection's trigger takes over.
        /// </summary>
        private ITriggerBase trigger;

        /// <summary>
        /// Empty or null `Value1` means there is nothing to translate, which also covers shape and
        /// lightbox conditions that leave `Value1` unset.
        /// </summary>
        public bool ShouldTranslate => !string.IsNullOrEmpty(Value1);
        /// <summary>
        /// Requires `Trigger` to resolve; the parent ID comes from the root slide of the trigger
        /// that holds this condition.
        /// </summary>
        public string ParentId => TranslationUnitHelper.GetParentId(Trigger.ITrigger.RootSlide);
        string ITranslationUnit.Id => CommonUtils.GetUniqueKey(Guid);
        string ITranslationUnit.SourceRtf => ((ITranslationUnit) this).SourceText;
        string ITranslationUnit.SourceDocument => ((ITranslationUnit) this).SourceText;
        public string FlattenedSourceDocument => ((ITranslationUnit) this).SourceText;
        /// <summary>
        /// `Value1` is both the translation source and, through the three target setters below, the
        /// translation target. Applying a translation therefore overwrites the condition's
        /// comparison value.
        /// </summary>
        string ITranslationUnit.SourceText => Value1;
        string ITranslationUnit.TargetRtf
        {
            set => ((ITranslationUnit) this).TargetText = value;
        }

        string ITranslationUnit.TargetDocument
        {
            set => ((ITranslationUnit) this).TargetText = value;
        }

        string ITranslationUnit.TargetText
        {
            set => Value1 = value;
        }

        string ITranslationUnit.ParentDisplayName => Trigger.ITrigger.DisplayName;
        string ITranslationUnit.DisplayName => Resources.Condition;

        public TranslationUnitFormat TranslationUnitFormat => TranslationUnitFormat.Unknown;
        bool ITranslationUnit.ShouldBeTranslated => !string.IsNullOrEmpty(((ITranslationUnit) this).SourceText);
        public TranslationMetaData MetaData { get; }

        /// <summary>
        /// Ignores the culture and checksum; whether the text needs translating is decided only by
        /// `ShouldBeTranslated`.
        /// </summary>
        bool ITranslationUnit.ShouldBeTranslatedForCulture(System.Globalization.CultureInfo cultureInfo,
            string sourceCheckSum)
        {
            return true;
        }

        public bool IsTemp { get; set; }
        public bool MarkedForDeleting { get; set; }

        [XmlIgnore]
        public ITriggerBase Trigger
        {
            // The cast assumes the owner is always a `TriggerConditionCollection`. A detached item
            // returns whatever was assigned through the setter.
            get => owner != null ? ((TriggerConditionCollection) owner).Trigger : trigger;
            set => trigger = value;
        }

        /// <summary>
        /// The item's index in its owning collection decides whether an And/Or prefix is shown, so
        /// this property needs an owner.
        /// </summary>
        public string Description => GetDescription(((TriggerConditionCollection) owner).IndexOf(Guid));

        [XmlAttribute("variableguid")]
        public Guid VariableGuid
        {
            get => Model.VariableGuid;
            // `RegisterUndo` records and applies the new value. Listeners hear about the reference
            // change only when the new GUID differs from the stored one.
            set
            {
                var isSame = Model.VariableGuid != value;
                this.RegisterUndo(() => Model.VariableGuid, value, nameof(VariableGuid));
                if (isSame)
                {
                    Command.NotifyVariableReferenceChanged();
                }
            }
        }

        [XmlAttribute("variable2guid")]
        public Guid Variable2Guid
        {
            get => Model.Variable2Guid;
            // Same pattern as `VariableGuid`, used for the right-hand variable of a
            // variable-to-variable comparison.
            set
            {
                var isSame = Model.Variable2Guid != value;
                this.RegisterUndo(() => Model.Variable2Guid, value, nameof(Variable2Guid));
                if (isSame)
                {
                    Command.NotifyVariableReferenceChanged();
                }
            }
        }

        [XmlAttribute("_operator")]
        public Operators _Operator
        {
            get => Model.Operator;
            set => this.RegisterUndo(() => Model.Operator, value);
        }

        [XmlAttribute("value1")]
        public string Value1
        {
            get => Model.Value1;
            set => this.RegisterUndo(() => Model.Value1, value);
        }

        [XmlAttribute("floatvalue1")]
        public double FloatValue1
        {
            get => Model.FloatValue1;
            set => this.RegisterUndo(() => Model.FloatValue1, value);
        }

        [XmlAttribute("boolvalue")]
        public string BoolValue
        {
            get => Model.BoolValue;
            set => this.RegisterUndo(() => Model.BoolValue, value);
        }

        [XmlAttribute("value2")]
        public string Value2
        {
            get => Model.Value2;
            set => this.RegisterUndo(() => Model.Value2, value);
        }

        [XmlAttribute("floatvalue2")]
        public double FloatValue2
        {
            get => Model.FloatValue2;
            set => this.RegisterUndo(() => Model.FloatValue2, value);
        }

        [XmlAttribute("lightboxed")]
        public bool LightBoxed
        {
            get => Model.LightBoxed;
            set => this.RegisterUndo(() => Model.LightBoxed, value);
        }

        #region "xsd methods to handle triggers"

        [XmlAttribute("shapeguid")]
        public Guid ShapeGuid
        {
            get => Model.ShapeStateData.ShapeGuid;
            set => this.RegisterUndo(() => Model.ShapeStateData.ShapeGuid, value);
        }

        [XmlAttribute("shapestateoperator")]
        public Operators ShapeStateOperator
        {
            get => Model.ShapeStateData.ShapeStateOperator;
            set => this.RegisterUndo(() => Model.ShapeStateData.ShapeStateOperator, value);
        }

        [XmlAttribute("shapestatename")]
        public string ShapeStateName
        {
            get => Model.ShapeStateData.ShapeStateName;
            // Setting an unchanged name does nothing. A real change is recorded for undo, written
            // straight into the model, and clears the cached localized name.
            set
            {
                if (Model.ShapeStateData.ShapeStateName != value)
                {
                    this.RegisterUndo(null, nameof(ShapeStateName));
                    Model.ShapeStateData.ShapeStateName = value;
                    shapeStateLocalName = string.Empty;
                }
            }
        }

        /// <summary>
        /// Cache for `ShapeStateLocalName`; an empty string means "not yet computed".
        /// </summary>
        private string shapeStateLocalName = string.Empty;

        [XmlIgnore]
        public string ShapeStateLocalName
        {
            // The name is computed lazily and cached. If the translator returns an empty string,
            // the lookup is repeated on every read.
            get
            {
                if (string.IsNullOrEmpty(shapeStateLocalName))
                {
                    shapeStateLocalName =
                        ShapeStateNameTranslator.GetLocalName(ShapeStateName,
                            CharacterFactory.IllustratedCharacterFactory);
                }

                return shapeStateLocalName;
            }
        }

        [XmlAttribute("conditionDataType")]
        public TriggerConditionDataType TriggerConditionDataType
        {
            get => Model.ConditionDataType;
            set => this.RegisterUndo(() => Model.ConditionDataType, value);
        }

        /// <summary>
        /// True for both variable forms; lightbox and shape conditions return false.
        /// </summary>
        public bool UsingVariable => TriggerConditionDataType == TriggerConditionDataType.UsingVariable ||
                                     TriggerConditionDataType == TriggerConditionDataType.UsingVariableToVariable;

        /// <summary>
        /// Connector used by `GetDescription`, not saved by itself. It is reset from `Model.AndOr`
        /// after deserialization and in `LegacySetObjectData`.
        /// </summary>
        public TriggerANDOR AndOrTemp { get; set; }

        [XmlAttribute("andor")]
        public TriggerANDOR AndOr
        {
            get => Model.AndOr;

            set => this.RegisterUndo(() => Model.AndOr, value);
        }

        #endregion

        public TriggerConditionItem()
        {
        }

        public TriggerConditionItem(TriggerConditionItemModel model) : base(model)
        {
        }

        private TriggerConditionItem(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// A `maxWidth` of -1 and a null font and graphics turn off width fitting; a padding of 0
        /// adds no spaces.
        /// </summary>
        public string GetDescription(int idx) => GetDescription(idx, -1, 0, null, null);

        public string GetDescription(int idx, int maxWidth) => GetDescription(idx, maxWidth, 0, null, null);

        /// <summary>
        /// Builds the optional connector first, then formats it into the text for the chosen
        /// condition form, then pads both ends. Only the shape form uses `maxWidth`, `font` and
        /// `graphics`.
        /// </summary>
        public string GetDescription(int idx, int maxWidth, int padding, Font font, Graphics graphics)
        {
            var ret = string.Empty;

            // The first condition (`idx` 0) has no connector. Any later one gets "And" only when
            // `AndOrTemp` is `And`; every other value is shown as "Or".
            if (idx > 0)
            {
                ret = AndOrTemp == TriggerANDOR.And
                    ? TriggerANDORInfo.GetDescription(TriggerANDOR.And)
                    : TriggerANDORInfo.GetDescription(TriggerANDOR.Or);
            }

            // A missing second variable is shown as the localized "unassigned" text instead of an
            // empty slot.
            if (TriggerConditionDataType == TriggerConditionDataType.UsingVariableToVariable)
            {
                var var2 = Trigger.VariableName(Variable2Guid);
                if (string.IsNullOrEmpty(var2))
                {
                    var2 = Resources.Unassigned;
                }

                ret = string.Format(Resources.TriggerFormatting, ret, Trigger.VariableName(VariableGuid), _Operator.GetName(), var2);
            }
            else if (TriggerConditionDataType == TriggerConditionDataType.LightBox)
            {
                // The lightbox form ignores variables and values and shows one of two fixed
                // phrases based on `LightBoxed`.
                ret = LightBoxed ? String.Format(Resources.TriggerSlideIsLightBoxedX, ret) : String.Format(Resources.TriggerSlideIsInPlayerFrameX, ret);
            }
            else if (TriggerConditionDataType == TriggerConditionDataType.UsingVariable)
            {
                // An empty variable GUID makes the condition display as invalid, whatever the
                // operator is.
                if (VariableGuid != Guid.Empty)
                {
                    // Between uses both bounds. Precise-number variables show `FloatValue1` and
                    // `FloatValue2` with two decimals; for example, 1.5 and 3 become "1.50" and
                    // "3.00". Other types show the string `Value1` and `Value2`.
                    if (_Operator == Operators.Between)
                    {
                        if (TriggerWizard.GetVariableType(VariableGuid) == VariableDataType.PreciseNumber)
                        {
                            ret = string.Format(Resources.TriggerVarBetweenXandY, ret, Trigger.VariableName(VariableGuid),
                                FloatValue1.ToString("F2"), FloatValue2.ToString("F2"));
                        }
                        else
                        {
                            ret = string.Format(Resources.TriggerVarAndXXXX, ret, Trigger.VariableName(VariableGuid),
                                _Operator.GetLocalizedDescription(), Value1, Value2);
                        }
                    }
                    else if (TriggerWizard.GetVariableType(VariableGuid) == VariableDataType.Boolean)
                    {
                        // Boolean variables are compared with `BoolValue`, which is shown through
                        // its localized true/false text, not with `Value1`.
                        ret = ret + " " + Trigger.VariableName(VariableGuid) + " " + _Operator.GetLocalizedDescription() + " " + BooleanInfo.BooleanValueToLocalizedString(Model.BoolValue);
                    }
                    else if (TriggerWizard.GetVariableType(VariableGuid) == VariableDataType.PreciseNumber)
                    {
                        // Precise numbers show `FloatValue1` with two decimals, while the text
                        // fallback below shows `Value1` unchanged.
                        ret = string.Format("{0} {1} {2} {3:F2}", ret, Trigger.VariableName(VariableGuid), _Operator.GetLocalizedDescription(), FloatValue1);
                    }
                    else
                    {
                        ret = ret + " " + Trigger.VariableName(VariableGuid) + " " + _Operator.GetLocalizedDescription() + " " + Value1;
                    }
                }
                else
                {
                    // Keeps the connector in front of the invalid-condition text so the list still
                    // reads in sequence.
                    ret = string.Format(Resources.TriggerInvalidConditionX, ret);
                }
            }
            else
            {
                // This branch handles shape conditions and any condition type not matched above;
                // an empty shape GUID counts as invalid.
                if (ShapeGuid != Guid.Empty)
                {
                    var shapeName = Trigger.ShapeName(ShapeGuid);
                    if (string.IsNullOrEmpty(shapeName))
                    {
                        shapeName = Resources.Unassigned;
                    }

                    // Uses the operator's generic description by default, but Equals and NotEquals
                    // read better as "is" and "is not" beside a state name.
                    var oper = Model.ShapeStateData.ShapeStateOperator.Value.GetDescription();

                    if (Model.ShapeStateData.ShapeStateOperator == Operators.Equals)
                    {
                        oper = Resources.Is;
                    }
                    else if (Model.ShapeStateData.ShapeStateOperator == Operators.NotEquals)
                    {
                        oper = Resources.IsNot;
                    }

                    var temp = ret;
                    ret = String.Format(Resources.TriggerShapeXstateXX, temp, shapeName, oper, ShapeStateLocalName);

                    // Width fitting runs only when a font, a graphics context and a real
                    // `maxWidth` are all supplied.
                    if (graphics != null && font != null && maxWidth != -1)
                    {
                        var size = graphics.MeasureString(ret, font);
                        var added = false;

                        // Only the shape name is shortened, one trailing character at a time, and
                        // it always keeps at least one character. For example, if "Rectangle 12"
                        // still overflows until it is cut to "Rectan", the loop stops there.
                        while (size.Width >= maxWidth)
                        {
                            if (shapeName.Length <= 1)
                            {
                                break;
                            }

                            shapeName = shapeName.Remove(shapeName.Length - 1, 1);
                            ret = String.Format(Resources.TriggerShapeXstateXX, temp, shapeName, oper,
                                ShapeStateLocalName);
                            size = graphics.MeasureString(ret, font);
                            added = true;
                        }

                        // An ellipsis is added only if at least one character was removed, so
                        // "Rectan" becomes "Rectan...".
                        if (added)
                        {
                            shapeName += "...";
                        }

                        // The final text is rebuilt from the shortened name plus its ellipsis.
                        ret = String.Format(Resources.TriggerShapeXstateXX, temp, shapeName, oper, ShapeStateLocalName);
                    }
                }
                else
                {
                    ret = string.Format(Resources.TriggerInvalidConditionX, ret);
                }
            }

            var spaces = string.Empty;

            // `padding` adds that many spaces on each side; for example, 2 turns "X" into "  X  ".
            // A zero or negative value adds none.
            for (var i = 0; i < padding; i++)
            {
                spaces += " ";
            }

            return spaces + ret + spaces;
        }

        #region "ISerializable"

        /// <summary>
        /// After the base class finishes loading, the displayed connector is brought back in line
        /// with the loaded model value.
        /// </summary>
        public override void OnDeserializationComplete(EventArgs e)
        {
            base.OnDeserializationComplete(e);
            AndOrTemp = Model.AndOr;
        }

        /// <summary>
        /// Key names used in `ISerializable` data. "usingvariable" is only read: it picks between
        /// variable and shape conditions during loading.
        /// </summary>
        private static class SerializationConstants
        {
            public const string LightBoxed = "lightboxed";
            public const string VariableGuid = "variableguid";
            public const string Variable2Guid = "variable2guid";
            public const string ShapeGuid = "shapeguid";
            public const string Operator = "_operator";
            public const string ShapeStateOperator = "shapestateoperator";
            public const string Value1 = "value1";
            public const string Value2 = "value2";
            public const string FloatValue1 = "floatvalue1";
            public const string FloatValue2 = "floatvalue2";
            public const string BoolValue = "boolvalue";
            public const string ShapeStateName = "shapestatename";
            public const string ConditionDataType = "conditionDataType";
            public const string AndOr = "andor";
            public const string UsingVariable = "usingvariable";
        }

        /// <summary>
        /// Fills the model from `SerializationInfo`. Keys read with `GetValue` are required, while
        /// the `Try`/default variants fall back when a key is missing.
        /// </summary>
        protected override void LegacySetObjectData(SerializationInfo info, StreamingContext context)
        {
            // SetObjectData the gets serialized/deserialized from the actual file
            Model.Operator = (Operators) Serialization.GetValue(info, SerializationConstants.Operator, typeof(Operators));
            Model.Value1 = Serialization.GetString(info, SerializationConstants.Value1, string.Empty);
            // The float values are read as single precision and widened to double, so their
            // precision is limited to what single precision holds.
            Model.FloatValue1 =
                (double) Serialization.TryGetSingle(info, SerializationConstants.FloatValue1, 0);
            Model.Value2 = Serialization.GetString(info, SerializationConstants.Value2, string.Empty);
            Model.FloatValue2 =
                (double) Serialization.TryGetSingle(info, SerializationConstants.FloatValue2, 0);
            Model.BoolValue = Serialization.GetString(info, SerializationConstants.BoolValue, string.Empty);
            Model.VariableGuid = (Guid) Serialization.GetValue(info, SerializationConstants.VariableGuid, typeof(Guid));
            Model.Variable2Guid = Serialization.TryGetValue(info, SerializationConstants.Variable2Guid, Guid.Empty);
            Model.ShapeStateData.ShapeGuid = Serialization.TryGetGuid(info, SerializationConstants.ShapeGuid, Guid.Empty);
            Model.ShapeStateData.ShapeStateOperator = Serialization.TryGetValue(info,
                SerializationConstants.ShapeStateOperator, Operators.Is);
            Model.ShapeStateData.ShapeStateName = Serialization.TryGetString(info, SerializationConstants.ShapeStateName, string.Empty);

            // A missing "usingvariable" entry counts as true. When it is false, the condition
            // becomes a shape condition and any stored condition type is ignored.
            var usingVariable = Serialization.TryGetBoolean(info, SerializationConstants.UsingVariable, true);

            Model.ConditionDataType = usingVariable
                ? Serialization.TryGetValue(info, SerializationConstants.ConditionDataType,
                    TriggerConditionDataType.UsingVariable)
                : TriggerConditionDataType.Shape;

            Model.AndOr = (TriggerANDOR) Serialization.GetValue(info, SerializationConstants.AndOr,
                typeof(TriggerANDOR));
            // Keeps the display connector in step with the loaded value, the same as
            // `OnDeserializationComplete` does.
            AndOrTemp = Model.AndOr;

            Model.LightBoxed = Serialization.TryGetBoolean(info, SerializationConstants.LightBoxed);

            // The base data is loaded after all condition fields are set.
            base.LegacySetObjectData(info, context);
        }

        /// <summary>
        /// Takes an undo/history snapshot of this item through its `ISerializable` data.
        /// </summary>
        public IHistoryState Save()
        {
            return HistoryState.FromISerializable(this, true);
        }

        /// <summary>
        /// Reloads a snapshot from `Save`. The state object is passed as the streaming context's
        /// additional data, with the context state set to Other.
        /// </summary>
        public void Restore(IHistoryState state)
        {
            var context = new StreamingContext(StreamingContextStates.Other, state);
            SetObjectData(state.Info, context);
            // The restored state may have a different shape state name, so the cached localized
            // name is cleared and recomputed on the next read.
            shapeStateLocalName = string.Empty;
            // Tells the current project that the owning trigger changed so dependent views can
            // refresh.
            ProjectFile.Current.NotifyTriggerChanged(Trigger);
        }

        #endregion

        /// <summary>
        /// Writes straight into the model: unlike the property setters, it records no undo step and
        /// sends no variable-reference notification. Each of the three references is checked on its
        /// own, so one call can replace several of them.
        /// </summary>
        public void ReplaceGuidFast(Guid oldGuid, Guid newGuid)
        {
            if (Model.VariableGuid == oldGuid)
            {
                Model.VariableGuid = newGuid;
            }

            if (Model.Variable2Guid == oldGuid)
            {
                Model.Variable2Guid = newGuid;
            }

            if (Model.ShapeStateData.ShapeGuid == oldGuid)
            {
                Model.ShapeStateData.ShapeGuid = newGuid;
            }
        }

        /// <summary>
        /// Only shape conditions are checked. If the referenced shape exists, it is asked to add
        /// the named state when needed; if it can't be found, nothing happens.
        /// </summary>
        public void CheckShapeStates()
        {
            if (TriggerConditionDataType == TriggerConditionDataType.Shape)
            {
                var shape = Trigger.FindShape(ShapeGuid);
                shape?.AddStateIfNeeded(ShapeStateName);
            }
        }

        /// <summary>
        /// A condition has no child translation nodes, so the sequence is always empty.
        /// </summary>
        public IEnumerable<ITranslationNode> GetNodes()
        {
            yield break;
        }

        /// <summary>
        /// Combines the item GUID, the trigger's node GUID and the item's position in
        /// `Trigger.Conditions` into one string. Moving the condition to another index therefore
        /// yields a different GUID.
        /// </summary>
        public Guid TranslationNodeGuid =>
            TranslatableString.DeeplyCursedGuidCreation(Guid.ToString() +
                ((ITranslationNode) Trigger).TranslationNodeGuid.ToString() +
                Trigger.Conditions.IndexOf(this).ToString());

        /// <summary>
        /// Condition values carry no hyperlinks, so an empty list is returned and `FixHyperLinks`
        /// does nothing.
        /// </summary>
        IList<WordHyperLink> ITranslationUnit.GetWordHyperlinks()
        {
            return new List<WordHyperLink>();
        }

        TranslationUnitLoadResult ITranslationUnit.LoadResult { get; set; }

        void ITranslationUnit.FixHyperLinks(IList<WordHyperLink> hyperlinks)
        {
        }

        /// <summary>
        /// Always yields exactly three pairs, including empty GUIDs for references the condition
        /// does not use. Callers that rewrite these GUIDs can use `ReplaceGuidFast`.
        /// </summary>
        IEnumerable<(Guid, IIdentifierOwner)> IIdentifierOwner.Guids
        {
            get
            {
                yield return (Model.VariableGuid, this);
                yield return (Model.Variable2Guid, this);
                yield return (Model.ShapeStateData.ShapeGuid, this);
            }
        }
    }
}
