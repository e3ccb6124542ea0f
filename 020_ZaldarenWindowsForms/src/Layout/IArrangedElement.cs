/*
 * Layout contract for an element with bounds, children, a container and a property store, so a
 * layout pass can measure and place it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms.Layout
{
    internal interface IArrangedElement : IComponent, IDisposable
    {
        Rectangle Bounds { get; }
        ArrangedElementCollection Children { get; }
        IArrangedElement Container { get; }
        Rectangle DisplayRectangle { get; }
        bool ParticipatesInLayout { get; }
        PropertyStore Properties { get; }
        Size GetPreferredSize(Size proposedSize);
        void PerformLayout(IArrangedElement affectedElement, string propertyName);
        /// <summary>
        /// The BoundsSpecified flags choose which parts of the rectangle take effect.
        /// </summary>
        void SetBounds(Rectangle bounds, BoundsSpecified specified);
    }
}
