using System.Collections.Generic;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design;

public abstract partial class SlideBase
{
    /// <summary>
    /// The application messages a slide dispatches (through ApplicationDispatcher.Messages) when
    /// its name, owner, shapes, shape order or selection change.
    /// </summary>
    public static class Messages
    {
        /// <summary>A message about one slide.</summary>
        public interface ISlideMessage
        {
            ISlideBase Slide { get; }
        }

        public abstract class SlideMessage : ISlideMessage
        {
            protected SlideMessage(ISlideBase slide)
            {
                Slide = slide;
            }

            public ISlideBase Slide { get; }

            /// <summary>The same slide as <see cref="Slide"/>.</summary>
            public ISlideBase SlideBase => Slide;
        }

        public sealed class NameChanged : SlideMessage
        {
            public NameChanged(ISlideBase slide) : base(slide) { }
        }

        public sealed class OwnerChanged : SlideMessage
        {
            public OwnerChanged(ISlideBase slide) : base(slide) { }
        }

        public sealed class ShapeAdded : SlideMessage
        {
            public ShapeAdded(ISlideBase slide, IReadOnlyList<IShape> shapes) : base(slide)
            {
                Shapes = shapes;
            }

            public IReadOnlyList<IShape> Shapes { get; }
        }

        public sealed class SelectionChanged : SlideMessage
        {
            public SelectionChanged(ISlideBase slide, LayerSelectionEventArgs selection) : base(slide)
            {
                Selection = selection;
            }

            public LayerSelectionEventArgs Selection { get; }
        }

        /// <summary>The shapes whose stacking order changed.</summary>
        public sealed class ZOrderChanged
        {
            public ZOrderChanged(IReadOnlyList<IShape> shapes)
            {
                Shapes = shapes;
            }

            public IReadOnlyList<IShape> Shapes { get; }
        }
    }
}
