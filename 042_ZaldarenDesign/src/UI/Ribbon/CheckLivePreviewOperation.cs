/*
 * Applies a live-preview formatting change to the button appearance of each check-box shape in a
 * list as soon as the operation is constructed. Every specialised constructor first chains to the
 * basic one, which stores the shapes. It then passes a lambda to ForEach, which runs the lambda
 * once per check box with undo registration switched off, so the preview edits are not recorded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Enums;

namespace Zaldaren.Design.UI.Ribbon
{

    public sealed class CheckLivePreviewOperation : RibbonLivePreviewOperation
    {

        private readonly IReadOnlyList<IShape> shapes;

        private void ForEach(Action<IAppearance> appearanceAction)
        {
            // UndoManager may be null; the null-conditional then yields a null disposable, which
            // using accepts, so the loop still runs but without suppressing undo.
            using (UndoManager?.DisableUndoRegistration())
            {
                // Only check-box shapes are touched; other shapes in the list are skipped, and a
                // list with no check boxes makes the operation change nothing.
                foreach (var shape in shapes.OfType<ICheckBoxShape>())
                {
                    appearanceAction(shape.ButtonAppearance);
                }
            }

        }

        public CheckLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes)
            : base(e)
        {
            this.shapes = shapes;
        }

        public CheckLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, FillType fillType, ThemeColor fillColor)
            : this(e, shapes)
        {
            ForEach(appearance =>
            {
                appearance.FillType = fillType;
                appearance.SolidFill.Color = fillColor;
            });

        }

        public CheckLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, FillType fillType, string fileName)
            : this(e, shapes)
        {
            ForEach(appearance =>
            {
                appearance.FillType = fillType;
                appearance.PictureFill.Tile = true;
                // The file is loaded anew for each check box, so every shape gets its own Image
                // instance.
                appearance.PictureFill.Image = System.Drawing.Image.FromFile(fileName);
            });
        }

        public CheckLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, FillType fillType, GradientType type, int angle, ThemeColor color1, ThemeColor color2, ThemeColor color3)
            : this(e, shapes)
        {
            ForEach(appearance =>
            {
                appearance.FillType = fillType;
                appearance.GradientFill.Type = type;
                appearance.GradientFill.Angle = angle;

                // Three fixed stops are set: color1 at 0, color2 at 50 and color3 at 100, which
                // places the middle color halfway along the gradient at the given angle.
                appearance.GradientFill.SetStops(
                [
                    (0, color1),
                    (50, color2),
                    (100, color3)
                ]);
            });
        }

        public CheckLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, LineType lineType, ThemeColor lineColor)
            : this(e, shapes)
        {
            ForEach(appearance =>
            {
                appearance.LineType = lineType;
                appearance.SolidLine.Color = lineColor;
            });

        }

        public CheckLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, float lineWeight)
           : this(e, shapes)
        {
            ForEach(appearance =>
            {
                // Only the line width changes; the line type and color are left as they are.
                appearance.LineStyle.LineWidth = lineWeight;
            });

        }

        public CheckLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, IQuickStyle quickStyle)
            : this(e, shapes)
        {
            ForEach(appearance =>
            {
                appearance.QuickStyle = quickStyle;
                // After the quick style is set, a change notification is raised explicitly for
                // each appearance.
                appearance.NotifyAppearanceChanged();
            });
        }

    }
}
