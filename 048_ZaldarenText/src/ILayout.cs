using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Zaldaren.Text {
    /// <summary>
    /// The positioned text for one document. Invalidated and LayoutUpdated mark its lifecycle.
    /// </summary>
    public interface ILayout : IDisposable {
        event EventHandler Invalidated;
        event EventHandler ValidateLayout;
        event EventHandler LayoutUpdated;
        Rectangle Bounds { get; set; }
        RectangleF Occupied { get; }
        float Scale { get; }
        bool Wrap { get; set; }
        bool Resize { get; set; }
        IFontCache FontCache { get; set; }
        IColorFactory ColorFactory { get; set; }
        PointF CurrentCaretPosition { get; }
        RectangleF CaretLayout { get; }
        IEnumerable<RectangleF> SelectionAreas { get; }
        int LineCount { get; }
        /// <summary>
        /// Layout work is done at the given scale; ScaleStyle chooses whether span sizes, block
        /// measures or both are scaled.
        /// </summary>
        void SetScale(float scale, ScaleStyle scaleStyle);
        Caret GetCaretForPoint(PointF point);
        Caret GetLineHomeCaret();
        Caret GetLineEndCaret();
        /// <summary>
        /// The y coordinate lets vertical movement keep its position, finding the caret on the
        /// adjacent line.
        /// </summary>
        Caret GetLinePreviousCaret(int y);
        Caret GetLineNextCaret(int y);
        IEnumerable<RectangleF> GetBounds(Range range);
        RectangleF GetCaretLayout(Caret caret);
        /// <summary>
        /// InvalidateContent marks the text as changed, while InvalidateLayout marks only the
        /// positions. UpdateContent and UpdateLayout rebuild them.
        /// </summary>
        void InvalidateContent();
        void InvalidateLayout();
        void UpdateContent();

        /// <summary>
        /// Either a Graphics or a raw device context can be used to measure text.
        /// </summary>
        void UpdateLayout(Graphics graphics);
        void UpdateLayout(IntPtr hdc);

        // For testing. In the future perhaps callers will be able to use style.FallbackFonts.Add
        // because that enables them to match against their own ranges. Also, for the same reason,
        // this method may be replaced with some override point near the end of the FontCascade module
        RangeMap<string> GetFontFallbackRanges();
    }
}
