/*
 * Popup listing the project's recordings as RecordingsGalleryButton tiles supplied through
 * RecordingsContext, in a 250 by 400 viewport, with a menu of three commands. When the gallery has
 * no items, a message is drawn at the top left over the background.
 */
using System.Drawing.Text;
using System.Windows.Forms;
using Zaldaren.Design.UI.Ribbon.Popups;
using System.Drawing;
using Zaldaren.Ribbon.Items.Containers;
using ElbeLia.Properties;
using Zaldaren.Design.Commands;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using ElbeLia.Design.UI.Ribbon;

namespace ElbeLia.Ribbon.Popups;

public sealed class RecordingsPopup : RibbonPopup<RecordingsGalleryButton, RecordingPopupData, RecordingsContext>
{
    public override void SetViewPortSize()
    {
        Gallery.ViewportSize = new Size(250, 400);
    }

    /// <summary>
    /// The base setup runs first, and the menu is then added to Items after whatever the base has
    /// put there.
    /// </summary>
    protected override void InitializeComponent()
    {
        base.InitializeComponent();
        menu = new();
        menu.Items.Add(new RibbonMenuItem(Zaldaren.Design.Commands.Command.GetCommand("ActionFineTuning"), "Tuning", false));
        menu.Items.Add(new RibbonMenuItem(Zaldaren.Design.Commands.Command.GetCommand("StartRecordingPopup"), "Recording", false));
        menu.Items.Add(new RibbonMenuItem(Zaldaren.Design.Commands.Command.GetCommand("DeleteUnusedRecordingsPopup"), "Recording", false));
        Items.Add(menu);
    }
    
    protected override void DrawBackground(RenderingContext context)
    {
        base.DrawBackground(context);
        
        // The message is drawn after the base background so it appears on top, and only while the
        // gallery is empty.
        if (Gallery.Items.Count == 0)
        {
            var g = context.Graphics;
            using StringFormat stringFormat = new() { Trimming = StringTrimming.EllipsisCharacter };
            g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            g.DrawString("Your project has no screen recordings", Font, System.Drawing.Brushes.Black, new PointF(10, 10), stringFormat);
        }
    }

    private RibbonMenu menu;
}
