/*
 * Wraps a shape together with the container it sits in directly and the container whose tab order
 * it belongs to. AltText, IsAccessible and TabIndex can be overridden on the wrapper without
 * touching the shape. Each getter returns the override if one was set; otherwise it reads the
 * shape, or for TabIndex asks the context container's tab order. Equality and hashing use only the
 * shape and the immediate parent container.
 */
namespace Zaldaren.Design.TabOrder
{
    using System;
    using Zaldaren.Collections;
    using Zaldaren.Model;

    public sealed class TabOrderShape
    {
        private readonly IShape shape;

        private readonly ITabOrderedObjectContainer immediateParentContainer;

        private readonly ITabOrderedObjectContainer tabOrderContextContainer;

        /// <summary>
        /// These three nullable fields hold pending overrides, and null means not overridden.
        /// </summary>
        private string? newAltText;

        private bool? newIsAccessible;

        private int? newTabIndex;

        /// <summary>
        /// All three arguments are required, and a null argument throws ArgumentNullException.
        /// </summary>
        public TabOrderShape(
            IShape shape,
            ITabOrderedObjectContainer immediateParentContainer,
            ITabOrderedObjectContainer tabOrderContextContainer)
        {
            if (shape == null)
            {
                throw new System.ArgumentNullException(nameof(shape));
            }

            if (immediateParentContainer == null)
            {
                throw new System.ArgumentNullException(nameof(immediateParentContainer));
            }

            if (tabOrderContextContainer == null)
            {
                throw new System.ArgumentNullException(nameof(tabOrderContextContainer));
            }

            this.shape = shape;
            this.immediateParentContainer = immediateParentContainer;
            this.tabOrderContextContainer = tabOrderContextContainer;
        }

        public IShape GetShape()
        {
            return this.shape;
        }

        /// <summary>
        /// True when the shape's slide, or that slide's root slide, is a master slide or a base
        /// layout.
        /// </summary>
        public bool IsOnLayout => this.shape.Slide is IMasterSlide || this.shape.Slide is IBaseLayout ||
                                  this.shape.Slide.RootSlide is IMasterSlide || this.shape.Slide.RootSlide is IBaseLayout;

        public string UniqueKey => this.shape.UniqueKey;

        public string Name => this.shape.Name;

        public ITabOrderedObjectContainer ImmediateParentContainer => this.immediateParentContainer;

        public ITabOrderedObjectContainer TabOrderContextContainer => this.tabOrderContextContainer;

        public string AltText
        {
            get => this.newAltText ?? this.shape.AltText;
            set => this.newAltText = value;
        }

        public bool IsAccessible
        {
            get => this.newIsAccessible ?? this.shape.IsAccessible;
            set => this.newIsAccessible = value;
        }

        public int TabIndex
        {
            // With no override, the index is looked up in the context container's
            // TabOrderForShapes for this shape within its immediate parent.
            get => this.newTabIndex ?? this.tabOrderContextContainer.TabOrderForShapes.GetTabIndexForShapeInContainer(this.shape, this.immediateParentContainer, this.tabOrderContextContainer);
            set => this.newTabIndex = value;
        }

        public string GetDisplayName()
        {
            // Uses the sub-slide's name when the immediate parent is an ISubSlide, the
            // slide-master resource text for master slides, and otherwise the slide's name.
            string slidename = this.immediateParentContainer is ISubSlide ? this.immediateParentContainer.Name : this.shape.Slide is IMasterSlide ? Properties.Resources.SlideMaster : this.shape.Slide.Name;
            // Text boxes with non-empty plain text get that text appended in quotes. The result
            // reads as slide, dash, type name, then the quoted text, with line breaks stripped.
            string shapeDescription = this.shape is Shapes.ITextBoxBase && !string.IsNullOrEmpty((this.shape as Shapes.ITextBoxBase).PlainText)
                ? " \"" + (this.shape as Shapes.ITextBoxBase).PlainText + "\""
                : string.Empty;

            return $"{slidename} - {this.shape.TypeName}{shapeDescription}".StripLineBreaks();
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (this.GetType() != obj.GetType())
            {
                return false;
            }

            var toCompare = (TabOrderShape)obj;
            // The container comparison is skipped when the other wrapper's immediate parent is
            // null.
            if (toCompare.ImmediateParentContainer != null &&
                !Equals(this.immediateParentContainer, toCompare.ImmediateParentContainer))
            {
                return false;
            }

            if (!Equals(this.shape, toCompare.shape))
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            if (this.immediateParentContainer != null)
            {
                // Combines the same two values that Equals compares, so equal wrappers hash alike.
                return (this.immediateParentContainer.GetHashCode() * 397) ^ this.shape.GetHashCode();
            }

            return this.shape.GetHashCode();
        }
    }
}
