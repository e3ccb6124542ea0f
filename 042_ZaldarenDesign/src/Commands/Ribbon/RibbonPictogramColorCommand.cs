/*
 * Adds the pictogram color split button. Clicking the button applies the last used pictogram color
 * again. Its drop-down popup picks a new color, which becomes both the applied color and the
 * remembered last color, in one undo group. The button paints a four-pixel strip in the last color
 * and repaints when that color changes. The button, the popup and the event subscription are
 * created on demand, and Dispose removes all of them.
 */
using System;
using System.Drawing;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Drawing;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonPictogramColorCommand : RibbonShapeBaseCommand, IRibbonPopupCommand, IRibbonWidgetCommand
{
    /// <summary>
    /// Created on the first read of Button; that is also where the LastPictogramColorChanged
    /// subscription is made.
    /// </summary>
    private RibbonCustomButton button;
	/// <summary>
	/// Created on the first read of Popup, with its ColorPicked handler attached once.
	/// </summary>
	private PictogramColorRibbonPopup popup;
    
    private RibbonPictogramColorCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.FillColor_32x);
        QuickAccessKey = "LF";
    }
    
    public override string Text => Properties.Resources.IconColor;
    
    public override string ToolTipTitle => Properties.Resources.IconColorToolTip;

    protected override void OnExecute(params object[] values)
    {
        using (UndoManager.BeginUndoGrouping(Properties.Resources.IconColor))
        {
            // Executing the main part reuses the remembered color, so no popup is involved.
            FormatterContext.PictogramColor = FormatterContext.LastPictogramColor; 
        }
    }
    
    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = true;
    }
    
    private void popup_ColorPicked(object sender, ThemeColorContextEventArgs e)
    {
        // Picks from any other color context are ignored.
        if (e.ColorContext == FormatterContext.ColorContextPictogramColor)
        {
            using (UndoManager.BeginUndoGrouping(Properties.Resources.IconColor))
            {
                // Both values are set inside one undo group, so the pick is a single undo step and
                // the strip shows the new color.
                FormatterContext.LastPictogramColor = e.Color;
                FormatterContext.PictogramColor = e.Color;
            }
        }
    }
    
    #region IRibbonWidgetCommand Members
    
    public Windows.Forms.Ribbon.RibbonButton Button
	{
		get
		{
			if (button == null)
			{
				// The button's popup comes from the Popup property, so reading Button also creates
				// the popup.
				button = new RibbonCustomButton { Command = this, DropDownStyle = Zaldaren.Ribbon.DropDownStyle.Separate, Popup = Popup };
				button.Draw += button_Draw;
                // The handler is attached only here, so the strip repaints only after the button
                // exists.
                FormatterContext.LastPictogramColorChanged += FormatterContext_PictogramLastColorChanged;
			}
			
			return button;
		}
	}
    
    private void button_Draw(object sender, DrawEventArgs e)
    {
        if (e.State != Zaldaren.Ribbon.Rendering.DrawState.Pressed) // button draw conflicts with gallery colors
        {
            // Without a current slide there are no theme colors to resolve against, so a fixed
            // blue is drawn.
            var c = ProjectProvider.CurrentSlide != null ? FormatterContext.LastPictogramColor.ToColor(ProjectProvider.CurrentThemeColors, FormatterContext.ColorScheme) : Color.Blue;
            // ToOpaqueColor is applied so the strip is drawn as an opaque color.
            using var brush = new SolidBrush(c.ToOpaqueColor());
            var rc = e.Bounds;
            // The bounds are moved down by height minus 4 and cut to 4 pixels high. For bounds 32
            // pixels high at y 0, the strip covers rows 28 to 31.
            rc.Offset(0, rc.Height - 4);
            rc.Height = 4;
            e.Context.Graphics.FillRectangle(brush, rc);
        }
    }
    
	#endregion
    
    #region IRibbonPopupCommand Members
    
	public IRibbonPopup Popup
	{
		get
		{
			if (popup == null)
			{
				popup = new PictogramColorRibbonPopup(FormatterContext.ColorContextPictogramColor, true, false); 
                popup.ColorPicked += popup_ColorPicked;
			}
			
			return popup;
		}
	}
    
	#endregion
    
    #region IRibbonWidgetCommand Members
    
	/// <summary>
	/// The widget is the same instance as Button, so it is built lazily too.
	/// </summary>
	public Zaldaren.Ribbon.Items.WidgetBase Widget => Button;
	
	#endregion

    #region IDisposable Members
        
	protected override void Dispose(bool disposing)
	{
        base.Dispose(disposing);
        // This unsubscribes whatever the value of disposing, so FormatterContext no longer calls
        // into this command after disposal.
        FormatterContext.LastPictogramColorChanged -= FormatterContext_PictogramLastColorChanged;
		if (disposing)
		{
            if (popup != null)
            {
                popup.Dispose();
                popup = null;
            }
            
			if (button != null)
			{
                button.Dispose();
                button = null;
			}
		}
	}
	#endregion

    private void FormatterContext_PictogramLastColorChanged(object sender, EventArgs e)
    {
        // Only a button that has been created is invalidated.
        if(button != null)
            button.InvalidateDrawing();
    }
}
