/*
 * Applies a temporary ribbon preview style to one appearance of each selected shape of type T.
 * There is one constructor per kind of style: solid fill, three-stop gradient, dash pattern, line
 * type and colour, line width, quick style, or tiled picture fill. Each styling constructor first
 * chains to the two-argument one so the shape list is stored. It then loops over the list, skips
 * shapes that are not T, and calls the caller's lookup delegate to get the IAppearance to change.
 * Each edit sits between Suspend and Resume on that appearance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;

using Zaldaren.Design;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Drawing;
using Zaldaren.Enums;

namespace ElbeLia.Design.UI.Ribbon
{
    /// <summary>
    /// Base for previews aimed at a single appearance of a control shape; subclasses choose T to
    /// filter the selection and supply the lookup.
    /// </summary>
    public abstract class ControlShapeLivePreviewOperation<T> : RibbonLivePreviewOperation
        where T : class, IShape
    {
        /// <summary>
        /// The selection as passed in, never modified; it may hold shapes of other types, which
        /// every loop leaves untouched.
        /// </summary>
        private readonly IReadOnlyList<IShape> shapes;

        protected IReadOnlyList<IShape> Shapes => shapes;

        /// <summary>
        /// Only stores the list and changes no shape; every styling constructor chains here before
        /// its loop runs.
        /// </summary>
        protected ControlShapeLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes) : base(e)
        {
            this.shapes = shapes;
        }

        protected ControlShapeLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, Func<T, IAppearance> appearanceLookup, FillType fillType, ThemeColor fillColor) : this(e, shapes)
        {
            foreach (IShape shape in shapes)
            {
                // Non-T shapes are skipped silently, so an empty list or one without T shapes
                // changes nothing.
                if (shape is T control)
                {
                    var appearance = appearanceLookup(control);
                    // Resume sits in finally so an exception from a setter still ends the
                    // suspension begun here.
                    appearance.Suspend();
                    try
                    {
                        appearance.FillType = fillType;
                        appearance.SolidFill.Color = fillColor;
                    }
                    finally
                    {
                        appearance.Resume();
                    }
                }
            }
        }

        protected ControlShapeLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, Func<T, IAppearance> appearanceLookup, FillType fillType, GradientType type, int angle, ThemeColor color1, ThemeColor color2, ThemeColor color3) : this(e, shapes)
        {
            foreach (IShape shape in shapes)
            {
                if (shape is T control)
                {
                    var appearance = appearanceLookup(control);
                    appearance.Suspend();
                    try
                    {
                        appearance.FillType = fillType;
                        appearance.GradientFill.Type = type;
                        appearance.GradientFill.Angle = angle;
                        // Stops are fixed at 0, 50 and 100: color1 starts the gradient, color2
                        // sits midway and color3 ends it, whatever the angle.
                        appearance.GradientFill.SetStops((0, color1), (50, color2), (100, color3));
                    }
                    finally
                    {
                        appearance.Resume();
                    }
                }
            }
        }

        protected ControlShapeLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, Func<T, IAppearance> appearanceLookup, DashType dashType) : this(e, shapes)
        {
            // Shapes, this.shapes and the parameter all name the same list here, because the
            // chained constructor already stored it.
            foreach (IShape shape in Shapes)
            {
                if (shape is T control)
                {
                    var appearance = appearanceLookup(control);
                    appearance.Suspend();
                    try
                    {
                        appearance.LineStyle.LineDashType = dashType;
                    }
                    finally
                    {
                        appearance.Resume();
                    }
                }
            }
        }

        protected ControlShapeLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, Func<T, IAppearance> appearanceLookup, LineType lineType, ThemeColor lineColor) : this(e, shapes)
        {
            foreach (IShape shape in this.shapes)
            {
                if (shape is T control)
                {
                    var appearance = appearanceLookup(control);
                    appearance.Suspend();
                    try
                    {
                        appearance.LineType = lineType;
                        appearance.SolidLine.Color = lineColor;
                    }
                    finally
                    {
                        appearance.Resume();
                    }
                }
            }
        }

        protected ControlShapeLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, Func<T, IAppearance> appearanceLookup, float lineWeight) : this(e, shapes)
        {
            foreach (IShape shape in this.shapes)
            {
                if (shape is T control)
                {
                    var appearance = appearanceLookup(control);
                    appearance.Suspend();
                    try
                    {
                        appearance.LineStyle.LineWidth = lineWeight;
                    }
                    finally
                    {
                        appearance.Resume();
                    }
                }
            }
        }

        protected ControlShapeLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, Func<T, IAppearance> appearanceLookup, IQuickStyle quickStyle) : this(e, shapes)
        {
            foreach (IShape shape in this.shapes)
            {
                if (shape is T control)
                {
                    var appearance = appearanceLookup(control);
                    appearance.Suspend();
                    try
                    {
                        // The quick style must also implement IAppearance or this cast throws; its
                        // values are copied first, then the style itself is recorded.
                        appearance.CopyFrom((IAppearance)quickStyle);
                        appearance.QuickStyle = quickStyle;
                        // Unlike the other constructors, this one also marks the control itself
                        // dirty, not only its appearance.
                        control.MakeDirty(true);
                    }
                    finally
                    {
                        appearance.Resume();
                    }
                }
            }
        }

        [SuppressMessage("Major Bug", "S3966:Objects should not be disposed more than once", Justification = "Already handled by the way we created it.")]
        protected ControlShapeLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, Func<T, IAppearance> appearanceLookup, FillType fillType, string fileName) : this(e, shapes)
        {
            foreach (IShape shape in this.shapes)
            {
                if (shape is not T control)
                    continue;

                // If UndoManager is null the using target is null, which C# allows, so the fill is
                // still applied without undo registration being switched off.
                using (UndoManager?.DisableUndoRegistration())
                {
                    var appearance = appearanceLookup(control);
                    appearance.Suspend();
                    try
                    {
                        appearance.FillType = fillType;
                        appearance.PictureFill.Tile = true;
                        // Each T shape loads its own image from fileName; an unreadable file
                        // throws out of the constructor after earlier shapes were already changed.
                        appearance.PictureFill.Image = Image.FromFile(fileName);
                    }
                    finally
                    {
                        appearance.Resume();
                    }
                }
            }
        }
    }
}
