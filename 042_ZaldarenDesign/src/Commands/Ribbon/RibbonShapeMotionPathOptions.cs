using System;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// Represents a ribbon command which when clicked on will show some custom options for the selected shape.
/// </summary>
public sealed class RibbonShapeMotionPathOptions : RibbonAnimationBase, IRibbonPopupCommand
{
    #region Constructors (1)

    internal RibbonShapeMotionPathOptions()
    {
        this.Image = StockResources.GetSharedImage(StockImages.Settings);
        this.QuickAccessKey = "O";
    }

    #endregion

    #region Properties (2)

    /// <summary>
    /// Returns the Text of the control.
    /// </summary>
    public override string Text
    {
        get
        {
            var text = Resources.RibbonShapeMotionPathOptionsText;
            // Makes the caption always span two lines: a single-line text gets a trailing newline,
            // a two-line one only a trailing space.
            return text.Contains(Environment.NewLine, StringComparison.Ordinal) ? $"{text} " : text + Environment.NewLine;
        }
    }

    /// <summary>
    /// Gets the tooltip title.
    /// </summary>
    /// <value>The tooltip title.</value>
    public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.EffectOptionsToolTip;

    #endregion

    #region Methods (4)

    protected override void OnExecute(params object[] values) { }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // Options apply only when the selection resolves to one motion path type.
        this.Enabled = AnimationContext.MotionPathType is not null;
    }

    #endregion

    #region IRibbonPopupCommand Members (1)

    private MotionPathOptionsRibbonPopup popup;

    /// <summary>
    /// Returns the popup provider for the command.
    /// </summary>
    /// <value>The popup provider.</value>
    public Zaldaren.Windows.Forms.Ribbon.IRibbonPopup Popup => popup ??= new MotionPathOptionsRibbonPopup();

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (!disposing || popup == null) return;
        popup.Dispose();
        popup = null;
    }

    #endregion
}
