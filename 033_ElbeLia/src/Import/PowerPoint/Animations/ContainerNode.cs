/*
 * Turns the nested sequence and parallel time nodes of a slide's timing tree into a tree of
 * ContainerNode objects. It also works out each container's total run length. Each child is built
 * with a start time from its parent. The parent then adds the child's run length to its own: by
 * summing for sequences, or by taking the maximum for parallel groups. DescendantAnimationNodes
 * later walks the finished tree to collect the animation leaves.
 */
using ElbeLia.Import.PowerPoint.OpenXml;
using DocumentFormat.OpenXml.Presentation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElbeLia.Import.PowerPoint.Animations;

internal sealed class ContainerNode : TimingNode
{
    public static ContainerNode FromRootNode(ParallelTimeNode parallel)
    {
        // Builds the root with no parent, start time 0 and its children run in parallel. If this
        // fails, the Node in the returned tuple is null.
        return FromNonPresetCommonTimeNode(null, 0u, true, parallel.CommonTimeNode).Node;
    }

    public static (ContainerNode? Node, uint? RunLength) FromNonPresetCommonTimeNode(
        ContainerNode? parentNode, uint? startTime,
        bool runChildrenInParallel, CommonTimeNode? commonTimeNode)
    {
        try
        {
            var nodeType = commonTimeNode?.NodeType.Nullable();
            // When the element has no NodeType, the type is taken from the parent. A null parent
            // at that point throws, and the catch below handles it.
            var timingCondition = TimingCondition.FromCommonTimeNode(nodeType ?? parentNode!.InheritedNodeType(), commonTimeNode);

            var node = new ContainerNode(parentNode, commonTimeNode, nodeType, startTime, timingCondition);
            uint? runLength = 0u;
            if (commonTimeNode?.ChildTimeNodeList != null) 
            {
                // Children of an event-triggered container get a null start time, because their
                // timing is not known ahead of time. Otherwise they start after this container's
                // RunDelay.
                var childStartTime = timingCondition.TriggeredByEvent ? null : startTime + timingCondition.RunDelay;
                foreach (var childElement in commonTimeNode.ChildTimeNodeList)
                {
                    TimingNode? childNode = null;
                    uint? childRunLength = null;
                    // Only sequence and parallel elements become child nodes, and any other
                    // element is skipped. A sequence runs its own children one after another, and
                    // a parallel element runs them together.
                    if (childElement is SequenceTimeNode sequence)
                    {
                        (childNode, childRunLength) = FromCommonTimeNode(node, childStartTime, false, sequence.CommonTimeNode);
                    }
                    else if (childElement is ParallelTimeNode parallel)
                    {
                        (childNode, childRunLength) = FromCommonTimeNode(node, childStartTime, true, parallel.CommonTimeNode);
                    }
                    if (childNode != null)
                    {
                        node.AddChild(childNode);
                        // A null on either side makes the sum null. The unknown length then
                        // spreads upward through the tree.
                        var combinedRunLength = childNode.TimingCondition.EffectiveRunDelay + childRunLength;
                        if (runChildrenInParallel)
                        {
                            // In parallel, the longest child wins, and one unknown child makes the
                            // whole length unknown. For example, children of 100+500 and 0+400
                            // give 600.
                            runLength = runLength.HasValue && combinedRunLength.HasValue
                                ? Math.Max(runLength.Value, combinedRunLength.Value)
                                : null;
                        }
                        else
                        {
                            // In sequence, lengths add up, and each child starts where the one
                            // before it ended. For example, with a start of 1000 and children of
                            // 0+500 and 100+300, the second child gets a start of 1500 and the run
                            // length comes to 900.
                            runLength += combinedRunLength;
                            childStartTime += combinedRunLength;
                        }
                    }
                }
            }
            return (node, runLength);
        }
        catch (Exception ex)
        {
            // Any failure while building this subtree is logged. It yields no node and a run
            // length of 0, so the parent skips it.
            PowerPointImportLog.Exception(ex);
            return (null, 0);
        }
    }

    private IList<TimingNode> ChildNodes { get; }

    public ContainerNode(
        ContainerNode? parentNode, CommonTimeNode? commonTimeNode,
        TimeNodeValues? nodeType, uint? startTime, TimingCondition timingCondition)
        : base(parentNode, startTime, commonTimeNode, nodeType, timingCondition)
    {
        ChildNodes = new List<TimingNode>();
    }

    private void AddChild(TimingNode node)
    {
        ChildNodes.Add(node);
    }

    /// <summary>
    /// Walks the tree depth first in document order and yields each AnimationNode. Nested
    /// containers are entered in place. The walk is lazy, so changes to the tree during enumeration
    /// are seen.
    /// </summary>
    public IEnumerable<AnimationNode> DescendantAnimationNodes()
    {
        foreach (var node in ChildNodes)
        {
            if (node is AnimationNode animationNode)
            {
                yield return animationNode;
            }
            if (node is ContainerNode containerNode)
            {
                IEnumerable<AnimationNode> descendantAnimationNodes = containerNode.DescendantAnimationNodes();
                foreach (var descendant in descendantAnimationNodes)
                {
                    yield return descendant;
                }
            }
        }
    }

}
