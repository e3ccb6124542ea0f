using System;
using System.Linq;
using DocumentFormat.OpenXml.Presentation;
using ElbeLia.Import.PowerPoint.OpenXml;

namespace ElbeLia.Import.PowerPoint.Animations
{
    /// <summary>
    /// Base of every node in the imported timing tree, holding its parent, start time, node type
    /// and start condition.
    /// </summary>
    internal abstract class TimingNode
    {
        /// <summary>
        /// Create a <see cref="TimingNode"/> and the start time of the next animation
        /// </summary>
        public static (TimingNode node, uint? nextAnimationStartTime) FromCommonTimeNode(ContainerNode parentNode, uint? startTime, bool runChildrenInParallel, CommonTimeNode commonTimeNode)
        {
            // Take the preset to determine the animation type
            var presetType = commonTimeNode.PresetId?.Nullable();
            // A preset id marks an actual animation effect; nodes without one are containers that
            // hold further nodes.
            if (presetType != null)
            {
                var animationNode = AnimationNode.FromPresetCommonTimeNode(parentNode, startTime, commonTimeNode, presetType.Value);
                // For an animation the returned next start time is its run length, or zero when no
                // node could be created.
                return (animationNode!, animationNode?.RunLength ?? 0);
            }
            var (node, nextAnimationStartTime) = ContainerNode.FromNonPresetCommonTimeNode(parentNode, startTime, runChildrenInParallel, commonTimeNode);
            return (node, nextAnimationStartTime);
        }

        public ContainerNode ParentNode { get; }

        private uint? NodeId { get; }

        /// <summary>
        /// May not be available, in which case it is inherited from the parent node
        /// </summary>
        public TimeNodeValues? NodeType { get; }

        public uint? StartTime { get; }

        public TimingCondition TimingCondition { get; }

        protected TimingNode(ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode, TimeNodeValues? nodeType, TimingCondition? timingCondition)
        {
            this.ParentNode = parentNode;
            this.NodeId = commonTimeNode.Id?.Nullable();
            this.NodeType = nodeType;
            this.StartTime = startTime;
            this.TimingCondition = timingCondition ?? throw new ArgumentNullException(nameof(timingCondition));
        }


        /// <summary>
        /// Resolve the inherited node type. It's needed when the <see cref="TimingNode"/> does not have a
        /// node type itself; the node type of the nearest parent that has one is used then.
        /// </summary>
        public TimeNodeValues InheritedNodeType()
        {
            if (this.NodeType.HasValue)
            {
                return this.NodeType.Value;
            }
            // A node without a type and without a parent is treated as the timing root.
            if (this.ParentNode == null)
            {
                return TimeNodeValues.TmingRoot;
            }
            return this.ParentNode.InheritedNodeType();
        }

        /// <summary>
        /// Resolve the <see cref="TimingCondition"/> triggered by an event, looked up through the parent nodes
        /// </summary>
        public TimingCondition? EventTimingCondition()
        {
            if (this.TimingCondition.TriggeredByEvent)
            {
                return this.TimingCondition;
            }
            // Walks up the parents until one starts on an event; returns null when no ancestor is
            // event-triggered.
            return this.ParentNode?.EventTimingCondition();
        }

        /// <summary>
        /// Parse the shape ID of a <see cref="DocumentFormat.OpenXml.Presentation.TargetElement"/>.
        /// It may be not animating a shape object and therefore no id.
        /// </summary>
        public static uint? ShapeIdFromCommonBehavior(CommonBehavior commonBehavior)
        {
            var shapeIdString = commonBehavior.TargetElement?.ShapeTarget?.ShapeId?.Nullable();
            // A missing or non-numeric shape id gives null, since the target may not be a shape.
            if (!uint.TryParse(shapeIdString, out var shapeId))
            {
                return null;
            }
            return shapeId;
        }
    }
}
