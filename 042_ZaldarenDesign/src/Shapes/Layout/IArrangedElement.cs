using Zaldaren.Design.Shapes;
using System.Drawing;
using System.Windows.Forms;
using System;
using Zaldaren.Drawing;

namespace Zaldaren.Design.Shapes.Layout;

/// <summary>
/// A layout participant in floating-point coordinates, shaped after the Windows Forms
/// arranged-element model.
/// </summary>
internal interface IArrangedElement : IDisposable
{
        /// <summary>
        /// Gets the preferred size of the element, given the proposed size.
        /// </summary>
        SizeF GetPreferredSize(SizeF proposedSize);

        /// <summary>
        /// Force the element to layout.
        /// </summary>
        void PerformLayout(IArrangedElement affectedElement, string propertyName);

        /// <summary>
        /// Sets the size and location of this element.
        /// </summary>
        void SetBounds(RectangleF bounds, BoundsSpecified specified);

        /// <summary>
        /// Gets the bounding rectangle that this element takes up in its parent.
        /// </summary>
        RectangleF Bounds
        {
            get;
        }

        /// <summary>
        /// Gets the rectangle that represents the virtual 'inside' of an element (in client coordinates).
        /// </summary>
        RectangleF DisplayRectangle
        {
            get;
        }

        /// <summary>
        /// Gets the parent container of this element.
        /// </summary>
        IArrangedElement Container
        {
            get;
        }

        /// <summary>
        /// Can return null, if there are no children.
        /// </summary>
        IArrangedElementCollection<IShape> Children
        {
            get;
        }

        /// <summary>
        /// True if this element participates in layout.
        /// </summary>
        bool ParticipatesInLayout
        {
            get;
        }
    }
