/*
 * Defines one draggable item of the drag-and-drop sequence. It is a word-bank item that is allowed
 * to publish but adds nothing of its own to the player: no object data, an empty publish path, no
 * events, no timeline presence and no formatting.
 */
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Design;
using Zaldaren.Design.DataModel.Shapes.Controls;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Shapes.Interactions;
using System.Runtime.Serialization;

namespace ElbeLia.DataModel.Shapes.Interactions
{
    [System.Serializable]
    public sealed class SequenceDragDropItem : WordBankItem<SequenceDragDropItemShapeModel>, ISequenceDragDropItemShape
    {
        public SequenceDragDropItem()
            : base(new SequenceDragDropItemShapeModel())
        {
        }

        public SequenceDragDropItem(SequenceDragDropItemShapeModel model)
            : base(model)
        {
        }

        private SequenceDragDropItem(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override bool CanPublish => true;

        protected override bwObjectData CreateStageObjectDataInstance(ObjectDataEventArgs2 e)
        {
            // The base is still called for its side effects, but its result is dropped and null is
            // returned.
            base.CreateStageObjectDataInstance(e);

            return null;
        }

        public override string GetPublishPath()
        {
            return "";
        }

        protected override void AddPlayerEventsCore(IPlayerService service, IPlayerTimeline timeLine, Zaldaren.Bridgewater.Player.Objects.StageObjects.bwStageObject stageObj)
        {
            // All events are initialized by container stageObj
        }

        protected override void InitializeShape()
        {
            base.InitializeShape();

            // Set after the base initialization so that this value wins over whatever the base
            // set.
            ShowInTimeline = false;
        }

        public override bool CanFormat => false;

        protected override System.Type LayerType => typeof(SequenceDragDropItemLayer);

        /// <summary>
        /// Together with ShowInTimeline being false, this keeps items out of timeline handling.
        /// </summary>
        protected override bool UsesTimeline => false;
    }
}
