/*
 * Previews styling on the face of dial shapes. Each public constructor forwards its style
 * arguments to the matching base constructor together with a lookup returning the dial's face
 * appearance. As a result, only IDialShape items in the selection are changed, and only on their
 * face.
 */
using System.Collections.Generic;

using Zaldaren.Design;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Enums;
using ElbeLia.Shapes.Controls.Dials;

namespace ElbeLia.Design.UI.Ribbon
{
    /// <summary>
    /// T is IDialShape, so the base loops pass over any non-dial shape in the list.
    /// </summary>
    public sealed class DialFaceLivePreviewOperation : ControlShapeLivePreviewOperation<IDialShape>
    {
        /// <summary>
        /// Stores the selection without applying any style.
        /// </summary>
        public DialFaceLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes) : base(e, shapes)
        {
        }

        public DialFaceLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, FillType fillType, ThemeColor fillColor) : base(e, shapes, AppearanceLookup, fillType, fillColor)
        {
        }

        public DialFaceLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, FillType fillType, GradientType type, int angle, ThemeColor color1, ThemeColor color2, ThemeColor color3) : base(e, shapes, AppearanceLookup, fillType, type, angle, color1, color2, color3)
        {
        }

        public DialFaceLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, DashType dashType) : base(e, shapes, AppearanceLookup, dashType)
        {
        }

        public DialFaceLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, LineType lineType, ThemeColor lineColor) : base(e, shapes, AppearanceLookup, lineType, lineColor)
        {
        }

        public DialFaceLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, float lineWeight) : base(e, shapes, AppearanceLookup, lineWeight)
        {
        }

        public DialFaceLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, IQuickStyle quickStyle) : base(e, shapes, AppearanceLookup, quickStyle)
        {
        }

        public DialFaceLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, FillType fillType, string fileName) : base(e, shapes, AppearanceLookup, fillType, fileName)
        {
        }

        /// <summary>
        /// Method group handed to every styling base constructor; it returns FaceAppearance, so
        /// each preview edits that appearance of the dial.
        /// </summary>
        private static IAppearance AppearanceLookup(IDialShape dial) => dial.FaceAppearance;
    }
}
