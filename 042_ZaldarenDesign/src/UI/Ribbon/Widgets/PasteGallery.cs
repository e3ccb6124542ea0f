/*
 * Popup gallery of paste options: a heading and one button for each of four paste commands. To the
 * left of them it draws a menu margin holding the main Paste command's image, dimmed when that
 * command is disabled. Items are created lazily on the first RefreshItems, then refreshed through
 * RibbonMenu.RefreshItems. DrawFixedForeground reads Items[0], so items must be loaded before the
 * gallery is drawn.
 */
using System.Drawing;

using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon.Popups;

namespace Zaldaren.Design.UI.Ribbon.Widgets;

internal sealed class PasteGallery : RibbonPopupGallery
{
    const int ViewportHeight = 52;
    const int ViewportWidth = 125;
    const int MenuMargin = 24;
    const int MenuMarginPadding = 26;

    private ICommand pasteCommand;

    protected override void DrawFixedForeground(RenderingContext context)
    {
        // The heading strip starts to the right of the viewport, stops 4 pixels short of the right
        // edge, and is as tall as the first item.
        Rectangle drawingBounds = new Rectangle(DrawingBounds.Left + ViewportBounds.Width, ViewportBounds.Top + 1, DrawingBounds.Width - ViewportBounds.Width - 4, Items[0].Bounds.Height);
        context.Renderer.DrawPopupHeading(context, drawingBounds, string.Empty, context.ControlFont, context.StandardNearsideText, false);

        // The margin strip is 26 pixels wide; it is 3 pixels shorter when no separator line is
        // drawn below.
        Rectangle menuMarginRectangle = new Rectangle(Padding.Left, DrawingBounds.Top, MenuMarginPadding, DrawingBounds.Height - (DrawSeparator ? 0 : 3));
        context.Renderer.DrawMenuMargin(context, menuMarginRectangle);

        // The Paste command is looked up once and cached for later draws.
        pasteCommand = pasteCommand ?? Command.GetCommand("Paste");

        var image = pasteCommand.Image;

        // The image is centered horizontally in the margin: a 16-pixel-wide image sits 5 pixels in
        // from the padding.
        Rectangle imageRectangle = new Rectangle(Padding.Left + (MenuMarginPadding - image.Width)/2, DrawingBounds.Top + 4, image.Width, image.Height);
        context.Renderer.DrawImage(context, imageRectangle, image,  pasteCommand.Enabled ? DrawState.Default : DrawState.Disabled);

        // Draw separator
        if (DrawSeparator)
        {
            using (Pen pen = new Pen(context.Renderer.ColorTable.MenuSeparator))
            {
                // The separator runs 4 pixels above the bottom, from 12 pixels in on the left to 5
                // pixels in on the right.
                context.Graphics.DrawLine(pen, DrawingBounds.X + 12, DrawingBounds.Bottom - 4, DrawingBounds.Right - 5, DrawingBounds.Bottom - 4);
            }
        }
    }

    public bool DrawSeparator { get; set; }

    public void RefreshItems()
    {
        // Loading only into an empty list keeps repeated refreshes from adding the heading and
        // buttons again.
        if(Items.Count == 0) LoadItems();

        RibbonMenu.RefreshItems(Items);
    }

    private void LoadItems()
    {
        // The heading goes first, so Items[0] is the heading row used for sizing in
        // DrawFixedForeground.
        Items.Add(new RibbonPopupHeading(Properties.Resources.PasteOptionsColon));                
        Items.Add(new PasteGalleryButton(Command.GetCommand("PasteClip")));
        Items.Add(new PasteGalleryButton(Command.GetCommand("PasteNoFormatting")));
        Items.Add(new PasteGalleryButton(Command.GetCommand("PasteWithFormatting")));
        Items.Add(new PasteGalleryButton(Command.GetCommand("PasteAsTextOnly")));
    }

    public PasteGallery()
    {            
        Margin = new WidgetEdges(24, 0, 0, 0);
        ViewportSize = new Size(125, 52);
        Stretch = true;

        DrawSeparator = true;
    }
}
