/*
 * Gallery button for table border dash types in which the Solid entry stands for no border. For
 * Solid it draws the TablesNoBorder text instead of a dash sample and always shows a matching
 * tooltip, while other dash types use the base dash button. Activating any entry also updates the
 * border weight command.
 */
using System.Drawing;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.ToolTips;

namespace ElbeLia.Commands.TableCommands;

internal sealed class TableBorderDashTypeGalleryButton : DashGalleryButton
{
    /// <summary>
    /// This fixed row height is reported through DefaultHeight.
    /// </summary>
    public const int Height = 22;

    #region Fields

    private SuperToolTip noBordersToolTip;

    #endregion
    #region Properties

    /// <inheritdoc />
    public override int DefaultHeight => Height;

    /// <summary>
    /// The tooltip is created on first use and reused afterwards.
    /// </summary>
    private SuperToolTip NoBordersToolTip =>
        noBordersToolTip ?? (noBordersToolTip = new SuperToolTip(Properties.Resources.TablesNoBorder));

    /// <inheritdoc />
    protected override float PenWidth => 1.5F;

    /// <inheritdoc />
    public override SuperToolTip ToolTip
    {
        get
        {
            if (DashType != DashType.Solid)
                return base.ToolTip;

            return NoBordersToolTip;
        }
        // For Solid the assigned value is ignored and the no-border tooltip is stored instead, so
        // the getter and setter agree.
        set => base.ToolTip = DashType == DashType.Solid ? NoBordersToolTip : value;
    }

    #endregion
    #region Constructors

    /// <summary>
    ///     Initializes a new instance of the <see cref="TableBorderDashTypeGalleryButton" /> class.
    /// </summary>
    /// <param name="dashType">The dash type.</param>
    public TableBorderDashTypeGalleryButton(DashType dashType)
        : base(dashType)
    {
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="TableBorderDashTypeGalleryButton" />
    ///     class.
    /// </summary>
    /// <param name="popup">The popup.</param>
    /// <param name="dashType">The dash type.</param>
    public TableBorderDashTypeGalleryButton(ShapeOutlineRibbonPopup popup, DashType dashType)
        : base(popup, dashType)
    {
    }

    #endregion
    #region Methods

    /// <inheritdoc />
    public override void DrawContent(RenderingContext context, DrawState state, Rectangle bounds)
    {
        // Bounds other than the button's own are narrowed by 4 on the right, so a width of 100
        // becomes 96. The protected overload passes Bounds and is therefore never narrowed.
        if (bounds != Bounds)
            bounds = new Rectangle(bounds.Location, new Size(bounds.Width - 4, bounds.Height));

        if (DashType != DashType.Solid)
        {
            base.DrawContent(context, state, bounds);
            return;
        }

        // Saving and restoring the graphics state stops the ClearType hint set below from
        // affecting later drawing, even if DrawString throws.
        var graphicsState = context.Graphics.Save();
        try
        {
            context.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            using (var brush = new SolidBrush(Color.Black))
            using (var format = new StringFormat { Alignment = StringAlignment.Near, LineAlignment = StringAlignment.Center })
            {
                // The text box is inset by one on the left and top. The text is left-aligned and
                // vertically centred.
                var textBounds = new Rectangle(bounds.X + 1, bounds.Y + 1, bounds.Width - 1, bounds.Height - 1);
                context.Graphics.DrawString(Properties.Resources.TablesNoBorder, Font, brush, textBounds, format);
            }
        }
        finally
        {
            context.Graphics.Restore(graphicsState);
        }
    }

    /// <inheritdoc />
    protected override bool OnActivate(ActivateEventArgs e)
    {
        var result = base.OnActivate(e);

        // The weight command is updated only after the base activation has run, and the base
        // result is returned unchanged.
        Zaldaren.Windows.Forms.Instances.UICommands
            .GetCommand<RibbonTableBorderWeightCommand>()
            .Update();

        return result;
    }

    /// <inheritdoc />
    protected override void DrawContent(RenderingContext context, DrawState state)
    {
        // Forwards the button's own bounds, which skips the narrowing in the public overload.
        DrawContent(context, state, Bounds);
    }

    #endregion
}
