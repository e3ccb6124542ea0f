/*
 * Wraps a slide-like part's animation timing tree: the root parallel time node becomes a
 * ContainerNode tree, and the animation nodes under it are collected once for callers.
 */
using ElbeLia.Import.PowerPoint.Slides;
using DocumentFormat.OpenXml.Presentation;
using System.Collections.Generic;
using System.Linq;

namespace ElbeLia.Import.PowerPoint.Animations
{
    internal class TimingImport
    {
        /// <summary>
        /// Create a timing import from a <see cref="SlidelikePart"/> if it has animation
        /// information
        /// </summary>
        /// <param name="slidelikePart"></param>
        /// <returns></returns>
        public static TimingImport? FromSlidelike(SlidelikePart slidelikePart)
        {
            var parallel = slidelikePart.Timing?.TimeNodeList?.ParallelTimeNode;
            // A part missing Timing, TimeNodeList or the parallel root has no animations, so null
            // is returned rather than an empty import.
            if (parallel is null)
            {
                return null;
            }
            return new TimingImport(parallel);
        }

        private ContainerNode RootNode { get; }

        public IReadOnlyList<AnimationNode> DescendantAnimationNodes { get; }

        public TimingImport(ParallelTimeNode parallel)
        {
            this.RootNode = ContainerNode.FromRootNode(parallel);
            // ToList runs the walk once, so repeated reads see the same nodes without re-walking
            // the tree.
            this.DescendantAnimationNodes = this.RootNode.DescendantAnimationNodes().ToList();
        }
    }
}
