/*
 * Implements the generic drag-and-drop sequence interaction. Its choices are SequenceDragDropItem
 * word-bank items placed by uniform layout, and it publishes to the player as a list addressed by
 * "list_" plus its unique key. GetStageObject resets the pos counter before calling the base, and
 * each PublishAddResponseDefinition call pairs one statement with the next list position, so
 * positions restart at 0 on each publish that goes through it. The shape itself returns no stage
 * object, adds no player events, exports no text and shows no children in review mode.
 */
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Quizzing;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Configuration;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Storyline.Shapes.Interactions;
using Zaldaren.Design;
using Zaldaren.Design.DataModel.Shapes.Controls;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Scoring;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Triggers;
using Zaldaren.Device;
using Zaldaren.Drawing;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using Zaldaren.Timeline.DataModel.Model;
using Zaldaren.Translation;
using Zaldaren.Validity;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;

namespace ElbeLia.DataModel.Shapes.Interactions
{
	[System.Serializable]
    public abstract class SequenceDragDropInteraction<TModel> : SequenceInteractionBase<TModel>, ISequenceDragDropInteractionShape, IWordBankList
        where TModel : SequenceDragDropInteractionShapeModel, new()
    {
        protected SequenceDragDropInteraction(TModel model)
            : base(model)
        {
        }

        protected SequenceDragDropInteraction(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override ThemeColor DefaultForeColor
        {
            get
            {
                // The getter always returns the fixed choice color; the setter only forwards the
                // value to the base.
                return ThemeColor.FromColor(ZaldarenColors.ChoiceForeColor, 100000);
            }
            set
            {
                base.DefaultForeColor = value;
            }
        }

        public override bwAction GetSubmitAction(ITrigger itrigger, string relativePath)
        {
            // With a null or empty relative path the bare InteractionID is evaluated; otherwise
            // PlayerUtils.BuildPath joins the path and the id.
            return new bwActEvalInteraction(string.IsNullOrEmpty(relativePath)
                ? InteractionID
                : PlayerUtils.BuildPath(relativePath, InteractionID));
        }

        protected override void InitializeShape()
        {
            base.InitializeShape();

            // Add some padding at the bottom for the scroll bar
            AutoScrollMargin = new SizeF(0, 15);
        }

        public override InteractionType InteractionType => InteractionType.SequenceDragDrop;

        protected override Type LayerType => typeof(SequenceDragDropInteractionLayer);

        protected override string DefaultName => CaptureResources.Resources.DefaultNameSequenceDragAndDrop;

        protected override string InteractionTypeId => "Sequence Drag and Drop";

        protected override IScoringDataProvider AddChoiceInternal(Action<IShape> initializeAction = null)
        {
            // New items are made editable, kept off the timeline and given the interaction's
            // right-to-left flag before the optional initializer runs, so the initializer can
            // override any of these.
            return ShapeFactory.Create<SequenceDragDropItem>(Slide, choice =>
            {
                choice.Editable = true;
                choice.ShowInTimeline = false;
                choice.RightToLeft = RightToLeft;
                initializeAction?.Invoke(choice);
            });
        }

        protected override IMargins GetChoiceOuterMargins(IShape choice = null)
        {

            // The top margin grows from 30 to 40 once there are more than 9 choices; for example,
            // 9 choices give 30 and 10 give 40.
            int topMargin = 30;

            if (Choices.Count > 9)
            {
                topMargin += 10;
            }

            var rightToLeft = RightToLeft;

            // A choice that is a text box decides the direction itself. Otherwise, including when
            // choice is null, the interaction's own flag is used.
            var textBoxBase = choice as ITextBoxBase;
            if (textBoxBase != null)
            {
                rightToLeft = textBoxBase.RightToLeft;
            }

            // For right-to-left text the first two Margins arguments swap, so the wider margin
            // follows the text direction.
            if (rightToLeft)
            {
                return new Margins(4, topMargin, 12, 2);
            }
            return new Margins(topMargin, 4, 12, 2);
        }

        protected override bool AdjustRightMarginForVScroll => true;

        protected override bool UsesUniformLayout => true;

        public override void DoUniformLayout()
        {
            base.DoUniformLayout();
            // Each choice shape is cast to ITextBoxBase. Items taller than 28 get 20 on both text
            // sides and the rest get 10; for example, height 30 gives 20 and height 28 gives 10.
            foreach (ITextBoxBase wordBankItem in ChoiceShapes)
            {
                if (wordBankItem.Height > 28)
                {
                    wordBankItem.TextMarginLeft = wordBankItem.TextMarginRight = 20;
                }
                else
                {
                    wordBankItem.TextMarginLeft = wordBankItem.TextMarginRight = 10;
                }
            }
        }

        /// <summary>
        /// Intentionally empty: item placement comes from DoUniformLayout, since UsesUniformLayout
        /// is true.
        /// </summary>
        protected override void LayoutChoices(IShape movedShape)
        {
        }

        /// <summary>
        /// Height bounds handed to the base uniform layout.
        /// </summary>
        protected override float MaxUniformItemHeight => 56;

        protected override float MinUniformItemHeight => 24;

        /// <summary>
        /// Rerunning the full uniform layout also recomputes the text margins that depend on each
        /// item's new height.
        /// </summary>
        public void NotifyItemTextChanged()
        {
            // Update word bank item positions
            DoUniformLayout();
        }

        public Color NumberTextColor
        {
            get
            {
                return ThemeColors.GetColor(ThemeColorType.BackgroundMedium1, ColorScheme);
            }
        }

        private Color HoverColor => ThemeColors.GetColor(ThemeColorType.HoverHighlight, ColorScheme);

        /// <summary>
        /// Index of the next list slot for response pairs; it is reset in GetStageObject and
        /// advanced once per response definition.
        /// </summary>
        private int pos = 0;

        public override void PublishAddResponseDefinition(string relativeShapeId, string choiceId,
            bwInteraction interaction)
        {
            // Pairs "statements.<choiceId>" with "list_<key>._pos<n>"; for example, the third call
            // after a reset targets _pos2.
            interaction.ResponseDefinition.AddAction(new bwActAddPairResponse(interaction.Id,
                "statements." + choiceId, ListId + "._pos" + pos,
                eValueType.Positive, eValueType.Indifferent));
            pos++;
        }

        public override bwStageObject GetStageObject(IPlayerService service, bwSlideBase slidebase)
        {
            // Without this reset a second publish would keep counting on from the last position.
            pos = 0;

            base.GetStageObject(service, slidebase);

            // The base result is discarded, so this interaction contributes no stage object of its
            // own.
            return null;
        }

        protected override List<IShape> GetShapesForReviewMode()
        {
            // Don't include children in review mode... draggable list is pointless...
            return new List<IShape>();
        }

        /// <summary>
        /// Left empty, so the interaction registers no player events here.
        /// </summary>
        protected override void AddPlayerEventsCore(IPlayerService service, IPlayerTimeline timeLine,
            bwStageObject stageObj)
        {
        }

        protected override bool ExportText => false;

        private bool HasRightToLeftChoices
        {
            get { return Children.AsReadOnly().OfType<ISequenceDragDropItemShape>().Any(x => x.RightToLeft); }
        }
        #region Player Only

        /// <summary>
        /// Also returned by GetPublishPath, so the publish path and the list addressed in the
        /// response pairs are the same id.
        /// </summary>
        private string ListId => "list_" + UniqueKey;

        public override string GetPublishPath()
        {
            return ListId;
        }
        #endregion Player Only
    }
}
