/*
 * Represents one choice of a free-form interaction as an editable, undoable wrapper around an
 * InteractionFreeFormChoiceModel. Each property setter compares the new value with the model,
 * registers an undo step, writes the model and then asks the owning interaction to refresh through
 * NotifyChange. The two shape references are each stored as a guid plus a companion group-main
 * guid. Reads resolve them against the owning slide, so a reference can follow a shape that has
 * since been grouped or ungrouped. Scoring data is wrapped lazily and cached until the model
 * changes, old serialized entries are mapped back onto the model, and the choice text is exposed
 * for translation round-trips.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using Zaldaren.Collections;
using Zaldaren.DataModel.Collections;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Storyline.Shapes;
using Zaldaren.DataModel.Storyline.Shapes.Interactions;
using Zaldaren.Design;
using Zaldaren.Design.Document;
using Zaldaren.Design.Localization;
using Zaldaren.Design.Shapes;
using Zaldaren.Globalization;
using Zaldaren.Globalization.HumanTranslationReview;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using Zaldaren.Undo;
using Zaldaren.Utility;
using Zaldaren.Runtime;
using Resources = ElbeLia.Properties.CaptureResources.Resources;

namespace ElbeLia.DataModel.Shapes.Interactions
{
    /// <summary>
    /// The owning interaction must be set, either in the constructor or through Interaction, before
    /// Slide, ShapeGuid, MatchShapeGuid or ParentId are read. Slide dereferences it without a null
    /// check, while NotifyChange tolerates null.
    /// </summary>
    [Serializable]
    public sealed class InteractionFreeFormChoice
        : CollectionItem<InteractionFreeFormChoiceModel>,
            IInteractionFreeFormChoice
    {
        private IFreeFormInteractionBaseShape interaction;

        public InteractionFreeFormChoice(
            IFreeFormInteractionBaseShape interaction,
            InteractionFreeFormChoiceModel model
        )
            : base(model)
        {
            this.interaction = interaction;
        }

        /// <summary>
        /// The cached scoring wrapper is dropped as well, so the next read wraps the scoring data
        /// of a model that was swapped underneath it.
        /// </summary>
        public override void OnModelChanged()
        {
            base.OnModelChanged();
            // The next read of ScoringData builds a wrapper over the current model.
            this.scoringData = null;
        }

        #region IInteractionFreeFormChoice Members

        public ISlideBase Slide => Interaction.Slide;

        public IFreeFormInteractionBaseShape Interaction
        {
            get => this.interaction;
            set => this.interaction = value;
        }

        /// <summary>
        /// The null-conditional lets edits on a choice that is not yet attached to an interaction
        /// still update the model, with no notification raised.
        /// </summary>
        private void NotifyChange() => this.Interaction?.NotifyChange();

        public string Text
        {
            get => this.Model.Text;
            set
            {
                if (this.Model.Text != value)
                {
                    // RegisterUndo is called while the model still holds the previous text, and
                    // the write happens only afterwards.
                    this.RegisterUndo(Resources.TextChange, nameof(Text));
                    this.Model.Text.Text = value;
                    this.NotifyChange();
                }
            }
        }

        public Guid ShapeGuid
        {
            // Reading has side effects: ValidateGuid may rewrite the stored guid or the group-main
            // guid in the model when the referenced shape has been grouped or ungrouped.
            get => this.ValidateGuid(this.Model.ShapeGuid, this.Model.ShapeMainGroupGuid);
            set
            {
                if (this.Model.ShapeGuid != value)
                {
                    // RegisterUndo receives an applier, a getter for the currently stored guid,
                    // the requested value and the undo label. The applier first recomputes the
                    // group-main guid from the shape being applied, then stores the guid and
                    // notifies.
                    this.RegisterUndo(
                        oldValue =>
                        {
                            this.AddGroupGuid(oldValue, this.Model.ShapeMainGroupGuid);
                            this.Model.ShapeGuid = oldValue;
                            this.NotifyChange();
                        },
                        () => this.Model.ShapeGuid.Value,
                        value,
                        Resources.ShapeChange
                    );
                }
            }
        }

        public Guid MatchShapeGuid
        {
            // Resolves the same way as ShapeGuid, using MatchShapeMainGuid as the fallback
            // companion.
            get => this.ValidateGuid(this.Model.MatchShapeGuid, this.Model.MatchShapeMainGuid);
            set
            {
                if (this.Model.MatchShapeGuid != value)
                {
                    this.RegisterUndo(
                        oldValue =>
                        {
                            this.AddGroupGuid(oldValue, this.Model.MatchShapeMainGuid);
                            this.Model.MatchShapeGuid = oldValue;
                            this.NotifyChange();
                        },
                        () => this.Model.MatchShapeGuid.Value,
                        value,
                        Resources.ShapeChange
                    );
                }
            }
        }

        /// <summary>
        /// Each of the four shape guids and the scoring feedback guid is checked independently
        /// against e.OldGuid, so a single change can update several fields. These writes go
        /// straight to the model, without undo registration or NotifyChange.
        /// </summary>
        public void UpdateGuids(Zaldaren.Collections.GuidChangedEventArgs e)
        {
            if (this.Model.ShapeGuid == e.OldGuid)
            {
                this.Model.ShapeGuid = e.NewGuid;
            }
            if (this.Model.MatchShapeGuid == e.OldGuid)
            {
                this.Model.MatchShapeGuid = e.NewGuid;
            }
            if (this.Model.ShapeMainGroupGuid == e.OldGuid)
            {
                this.Model.ShapeMainGroupGuid = e.NewGuid;
            }
            if (this.Model.MatchShapeMainGuid == e.OldGuid)
            {
                this.Model.MatchShapeMainGuid = e.NewGuid;
            }
            // HasScoringData is constant true, so the feedback guid is always checked.
            // GetScoringDataInstance builds the wrapper here if it does not exist yet.
            if (this.HasScoringData)
            {
                var data = this.GetScoringDataInstance();
                if (e.OldGuid == data.FeedbackGuid)
                {
                    data.FeedbackGuid = e.NewGuid;
                }
            }
        }

        /// <summary>
        /// Resolves a stored shape reference against the current slide. If shapeGuid is not found
        /// but groupMainShapeGuid names a shape that now sits in a group, the stored guid is
        /// rewritten to that group's guid and returned. If that main shape is found ungrouped, its
        /// guid is returned without changing the model. If shapeGuid is found and grouped, the
        /// companion becomes the group's first child and the group guid is returned. Every other
        /// case, including both lookups failing, returns the stored guid unchanged.
        /// </summary>
        private Guid ValidateGuid(GuidValue shapeGuid, GuidValue groupMainShapeGuid)
        {
            var shape = this.Slide.GetShape(shapeGuid);
            if (shape == null)
            {
                var mainShape = this.Slide.GetShape(groupMainShapeGuid);
                if (mainShape != null)
                {
                    if (mainShape.IsGrouped)
                    {
                        if (mainShape.Parent is IGroup group)
                        {
                            shapeGuid.Value = group.Guid;
                            return shapeGuid;
                        }
                    }
                    else
                    {
                        return mainShape.Guid;
                    }
                }
            }
            else if (shape.IsGrouped)
            {
                if (shape.Parent is IGroup group)
                {
                    // Storing the first child means that if this group later disappears, the
                    // fallback lookup above finds the child and returns its guid instead.
                    groupMainShapeGuid.Value = group.Children[0].Guid;
                    return group.Guid;
                }
            }

            return shapeGuid;
        }

        /// <summary>
        /// Sets the companion guid for a newly applied shape. It is Guid.Empty unless the shape is
        /// a group with children, in which case the group's first child is stored so that
        /// ValidateGuid can fall back to it later.
        /// </summary>
        private void AddGroupGuid(Guid shapeGuid, GuidValue groupMainShapeGuid)
        {
            var shape = this.Slide.GetShape(shapeGuid);
            // The companion is cleared before the lookup, so a guid that is not on the slide, or a
            // non-group shape, leaves Guid.Empty rather than a stale value.
            groupMainShapeGuid.Value = Guid.Empty;
            if (shape != null)
            {
                if (shape is IGroup group && group.Children.Count > 0)
                {
                    groupMainShapeGuid.Value = group.Children[0].Guid;
                }
            }
        }

        public double NumberA
        {
            get => this.Model.NumberA;
            set
            {
                // FloatingPointHelper.NotEqual is given a tolerance of 1e-05. Values it treats as
                // equal within that tolerance add no undo step and raise no notification. NumberB
                // below follows the same rule.
                if (FloatingPointHelper.NotEqual(this.Model.NumberA, value, 1e-05))
                {
                    this.RegisterUndo(Resources.NumberChange, nameof(NumberA));
                    this.Model.NumberA = value;
                    this.NotifyChange();
                }
            }
        }

        public double NumberB
        {
            get => this.Model.NumberB;
            set
            {
                if (FloatingPointHelper.NotEqual(this.Model.NumberB, value, 1e-05))
                {
                    this.RegisterUndo(Resources.NumberChange, nameof(NumberB));
                    this.Model.NumberB = value;
                    this.NotifyChange();
                }
            }
        }

        public InteractionNumericCompareType NumericCompareType
        {
            get => this.Model.NumericCompareType;
            set
            {
                if (this.Model.NumericCompareType != value)
                {
                    this.RegisterUndo(Resources.ComparisonChange, nameof(NumericCompareType));
                    this.Model.NumericCompareType = value;
                    this.NotifyChange();
                }
            }
        }

        /// <summary>
        /// Cached wrapper over Model.ScoringData. Null means it is rebuilt on the next read, which
        /// OnModelChanged and LegacySetObjectData rely on after replacing the model or its scoring
        /// data.
        /// </summary>
        private InteractionScoringData scoringData;

        /// <summary>
        /// Builds the wrapper on first access and then reuses it, so callers of
        /// GetScoringDataInstance share one instance until the cache is cleared.
        /// </summary>
        private IScoringData ScoringData =>
            this.scoringData
            ?? (this.scoringData = new InteractionScoringData(this.Model.ScoringData));

        public IScoringData GetScoringDataInstance()
        {
            return this.ScoringData;
        }

        /// <summary>
        /// Constant true: every free-form choice carries scoring data, which lets UpdateGuids
        /// always inspect the feedback guid.
        /// </summary>
        public bool HasScoringData => true;

        #endregion

        #region Serialization

        /// <summary>
        /// Deserialization constructor; the field values are applied by the base class.
        /// </summary>
        private InteractionFreeFormChoice(
            SerializationInfo info,
            StreamingContext context
        ) : base(info, context) { }

        /// <summary>
        /// Snapshots the choice through its ISerializable data for the history system. Restore
        /// applies such a snapshot back.
        /// </summary>
        public IHistoryState Save()
        {
            return HistoryState.FromISerializable(this, true);
        }

        public void Restore(IHistoryState state)
        {
            // The history state travels as the streaming context's additional data, under
            // StreamingContextStates.Other.
            var context = new StreamingContext(StreamingContextStates.Other, state);
            this.SetObjectData(state.Info, context);
            // Notification follows the overwrite, so the owning interaction refreshes from the
            // restored model.
            this.NotifyChange();
        }

        /// <summary>
        /// Keys found in older serialized data; LegacySetObjectData matches entries against them.
        /// </summary>
        private static class SerializationConstants
        {
            public const string ScoringData = "scoringdata";
            public const string NumericCompareType = "numericcomparetype";
            public const string Text = "text";
            public const string MatchShapeGuid = "matchshapeguid";
            public const string ShapeGuid = "shapeguid";
            public const string ShapeMainGroupGuid = "shapemaingroupguid";
            public const string MatchShapeMainGroupGuid = "matchshapemaingroupguid";
            public const string NumberA = "numbera";
            public const string NumberB = "numberb";
        }

        /// <summary>
        /// Handles one serialized entry per call. The base class gets the first chance, then each
        /// known key is tried in turn and the first match consumes the entry. Returning false
        /// reports the entry as unrecognized.
        /// </summary>
        protected override bool LegacySetObjectData(
            SerializationEntry entry,
            IFormatterConverter c,
            StreamingContext context
        )
        {
            if (base.LegacySetObjectData(entry, c, context))
            {
                return true;
            }
            // Legacy scoring data arrives as an object and is converted to XML inside a new
            // scoring model. The cached wrapper is cleared so the next read wraps the new model
            // rather than the old one.
            if (Serialization.GetValue(entry, SerializationConstants.ScoringData) is IScoringData data)
            {
                this.Model.ScoringData = new InteractionFreeFormChoiceScoringDataModel()
                {
                    InnerElement = data.CreateXElement(
                        EmptyWriter.Empty,
                        "ScoringData"
                    )
                };
                this.scoringData = null;
                return true;
            }
            if (
                Serialization.GetSimpleValue(
                    entry,
                    SerializationConstants.NumericCompareType,
                    this.Model.NumericCompareType
                )
            )
            {
                return true;
            }
            if (
                Serialization.GetSimpleValue(
                    entry,
                    c,
                    SerializationConstants.Text,
                    this.Model.Text
                )
            )
            {
                return true;
            }
            if (
                Serialization.GetSimpleValue(
                    entry,
                    c,
                    SerializationConstants.MatchShapeGuid,
                    this.Model.MatchShapeGuid
                )
            )
            {
                return true;
            }
            if (
                Serialization.GetSimpleValue(
                    entry,
                    c,
                    SerializationConstants.ShapeGuid,
                    this.Model.ShapeGuid
                )
            )
            {
                return true;
            }
            if (
                Serialization.GetSimpleValue(
                    entry,
                    c,
                    SerializationConstants.ShapeMainGroupGuid,
                    this.Model.ShapeMainGroupGuid
                )
            )
            {
                return true;
            }
            // The serialized key uses the name MatchShapeMainGroupGuid but fills the model's
            // MatchShapeMainGuid.
            if (
                Serialization.GetSimpleValue(
                    entry,
                    c,
                    SerializationConstants.MatchShapeMainGroupGuid,
                    this.Model.MatchShapeMainGuid
                )
            )
            {
                return true;
            }
            if (
                Serialization.GetSimpleValue(
                    entry,
                    c,
                    SerializationConstants.NumberA,
                    this.Model.NumberA
                )
            )
            {
                return true;
            }
            if (
                Serialization.GetSimpleValue(
                    entry,
                    c,
                    SerializationConstants.NumberB,
                    this.Model.NumberB
                )
            )
            {
                return true;
            }
            return false;
        }

        #endregion

        #region ITranslationUnit

        public string ParentId => TranslationUnitHelper.GetParentId(this.Slide);

        /// <summary>
        /// Translation identity uses the item's UniqueKey, while TranslationNodeGuid further down
        /// uses Guid.
        /// </summary>
        string ITranslationUnit.Id => this.UniqueKey;

        /// <summary>
        /// Every source variant returns the same plain Text, so the choice has no separate
        /// rich-text form.
        /// </summary>
        string ITranslationUnit.SourceRtf => this.Text;

        string ITranslationUnit.SourceDocument => this.Text;

        public string FlattenedSourceDocument => this.Text;

        string ITranslationUnit.SourceText => this.Text;

        /// <summary>
        /// Every target variant writes through the Text setter, so an imported translation
        /// registers an undo step and notifies the interaction just like a manual edit.
        /// </summary>
        string ITranslationUnit.TargetRtf
        {
            set => this.Text = value;
        }

        string ITranslationUnit.TargetDocument
        {
            set => this.Text = value;
        }

        string ITranslationUnit.TargetText
        {
            set => this.Text = value;
        }

        string ITranslationUnit.ParentDisplayName => this.Interaction.DisplayName;

        string ITranslationUnit.DisplayName => Resources.Choice;

        TranslationUnitLoadResult ITranslationUnit.LoadResult
        {
            get => this.loadresult;
            set => this.loadresult = value;
        }

        /// <summary>
        /// Hyperlinks are not tracked for choices: fixing them does nothing, and GetWordHyperlinks
        /// returns null.
        /// </summary>
        void ITranslationUnit.FixHyperLinks(IList<WordHyperLink> hyperlinks)
        {
        }

        public TranslationMetaData MetaData { get; }

        IList<WordHyperLink> ITranslationUnit.GetWordHyperlinks()
        {
            return null;
        }

        public TranslationUnitFormat TranslationUnitFormat => default;

        /// <summary>
        /// Choices whose text is null or empty are left out of translation.
        /// </summary>
        bool ITranslationUnit.ShouldBeTranslated => !string.IsNullOrEmpty(((ITranslationUnit)this).SourceText);

        /// <summary>
        /// yield break produces an empty sequence rather than null, so callers can enumerate it
        /// without a check.
        /// </summary>
        public IEnumerable<ITranslationNode> GetNodes()
        {
            yield break;
        }

        private TranslationUnitLoadResult loadresult;

        public Guid TranslationNodeGuid => this.Guid;

        #endregion
    }
}
