/*
 * Ribbon fill command for tables: it shows the fill color shared by the table's background styles
 * and applies a picked color or gradient to the table's cells. Color picks and gradient choices
 * arrive as popup events. Each is stored in the command and applied through SetStyle inside one
 * undo group. A plain click applies the last picked color, or the default table style's header
 * color before any pick.
 */
using Zaldaren.Design;
using Zaldaren.Design.UI.Ribbon.Popups;
using ElbeLia.Shapes.Controls.Tables;
using ElbeLia.Shapes.Controls.Tables.Model;
using Zaldaren.Windows.Forms;
using System;
using System.Drawing;
using System.Linq;
using Zaldaren.Design.Commands.Ribbon;
using ElbeLiaProperties = ElbeLia.Properties;
namespace ElbeLia.Commands.TableCommands
{
    internal sealed class RibbonTableFillCommand : RibbonShapeFillCommand
    {
        public override string Text
        {
            get { return ElbeLiaProperties.Resources.RibbonTableFillCommand; }
        }

        public override string ToolTipTitle
        {
            get { return ElbeLiaProperties.Resources.RibbonTableFillCommandToolTip; }
        }

        /// <summary>
        /// Set only by the popup's events: choosing a gradient stores it, and picking a color
        /// clears it.
        /// </summary>
        public IGradient Gradient { get; private set; }

        public ThemeColor FillColor
        {
            get { return ((ColorRibbonPopup)((ShapeFillRibbonPopup)Popup)).CurrentColor; }
        }

        protected override void OnExecute(params object[] values)
        {
            SetStyle(ThemeColor.FromColor(GetFillColor()), null);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // With no table shape, the method returns right after base.OnUpdate and leaves Enabled
            // as the base set it.
            var tableShape = TableCommandContext.TableShape;
            if (tableShape == null) return;
            Enabled = true;
            var backgroundStyles = tableShape.GetBackgroundStyles().ToList();
            // With no styles there is no shared color, so ThemeColor.Empty is shown.
            if (!backgroundStyles.Any())
            {
                ((ColorRibbonPopup)((ShapeFillRibbonPopup)Popup)).CurrentColor = ThemeColor.Empty;
                return;
            }

            // Any style whose color differs from the first style's, or that has a gradient,
            // empties the shown color; red, red, blue gives Empty, while red, red, red shows red.
            foreach (var backgroundStyle in backgroundStyles)
            {
                if (!backgroundStyle.FillColor.Equals(backgroundStyles[0].FillColor) ||
                    backgroundStyle.Gradient != null)
                {
                    ((ColorRibbonPopup)((ShapeFillRibbonPopup)Popup)).CurrentColor = ThemeColor.Empty;
                    return;
                }
            }

            ((ColorRibbonPopup)((ShapeFillRibbonPopup)Popup)).CurrentColor = backgroundStyles[0].FillColor;
        }

        protected override ShapeFillRibbonPopup CreatePopupInstance()
        {
            var popup = new TableFillRibbonPopup();

            popup.GradientSelected += (sender, args) =>
            {
                this.Gradient = GetGradient(args);
                SetStyle(this.FillColor, this.Gradient);
            };
            popup.ColorPicked += (sender, args) =>
            {
                ((ColorRibbonPopup)((ShapeFillRibbonPopup)Popup)).CurrentColor = args.Color;
                this.Gradient = null;
                // The pick is stored as a drawing color converted through the project's drawing
                // theme, so later plain clicks reuse it.
                this.lastSelectedColor = args.Color.ToColor(ProjectProvider.DrawingTheme);
                SetStyle(this.FillColor, this.Gradient);
            };
            return popup;
        }

        private System.Drawing.Color? lastSelectedColor;

        protected override System.Drawing.Color GetFillColor()
        {
            return lastSelectedColor ?? (TableCommandContext.DefaultTableStyle.HeaderColor
                .ToColor(ProjectProvider.DrawingTheme));
        }

        private static void SetStyle(ThemeColor fillColor, IGradient gradient)
        {
            var tableShape = TableCommandContext.TableShape;
            if (tableShape == null) return;
            // The shape is added to the undo group before the style is set, so the change can be
            // undone as one step.
            using (var groupCommand = UndoManager.BeginUndoGrouping(ElbeLiaProperties.Resources.Fill_Color))
            {
                groupCommand.Add(tableShape);
                tableShape.SetCellStyle(fillColor, gradient);
            }
        }

        private static IGradient GetGradient(GradientEventArgs args)
        {
            var gradient = GradientCreator.CreateFill();
            gradient.Type = args.Type;
            gradient.Angle = (float)args.Angle;
            // Stops at 0, 50 and 100 take the event's three colors in order; the angle is narrowed
            // from the event's value to float.
            gradient.SetStops((0, args.Color1), (50, args.Color2), (100, args.Color3));
            return gradient;
        }
    }
}
