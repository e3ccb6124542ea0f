/*
 * Hosts the team slides browser and shows a half-transparent thumbnail of the dragged item next to
 * the mouse during drag and drop. The constructor must store the model before InitializeComponent,
 * which reads it. Drag enter and drag over on the pane, and a true DragUpdated from the folders,
 * show or refresh the thumbnail. Drag leave and a false DragUpdated hide it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Zaldaren.Drawing;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.ContentLibrary.View.Internal;

internal sealed partial class TeamSlidesPane : UserControl
{
    private const int DragImageWidth = 100;
    private const float DragImageAspectRatio = 4 / 3f;

    private readonly ITeamSlidesBrowserModel teamSlidesBrowserModel;

    public TeamSlidesPane(ITeamSlidesBrowserModel teamSlidesBrowserModel)
    {
        this.teamSlidesBrowserModel = teamSlidesBrowserModel;
        this.InitializeComponent();
        this.labelContext.Text = teamSlidesBrowserModel.Context;
        this.folders.DragUpdated += (_, args) =>
        {
            if (args.Value)
            {
                this.ShowCursorImageAndToolTip();
                return;
            }
            this.HideCursorImageAndToolTip();
        };
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        // Fills the table once the control has loaded, then gives it focus.
        this.tableTeamSlides.LoadLayers();
        this.tableTeamSlides.Select();
    }

    protected override void OnDragEnter(DragEventArgs drgevent)
    {
        base.OnDragEnter(drgevent);
        this.ShowCursorImageAndToolTip();
        this.dragCursorImage.BringToFront();
    }

    protected override void OnDragOver(DragEventArgs drgevent)
    {
        base.OnDragOver(drgevent);
        this.ShowCursorImageAndToolTip();
    }

    protected override void OnDragLeave(EventArgs e)
    {
        base.OnDragLeave(e);
        this.HideCursorImageAndToolTip();
        // Sends the table a left-button mouse-up at the current mouse position once the drag has
        // left the pane.
        this.tableTeamSlides.OnMouseUp();
    }

    private void HideCursorImageAndToolTip()
    {
        this.dragCursorImage.Visible = false;
        // Each show creates a new bitmap, so the old one is disposed before the reference is
        // dropped.
        this.dragCursorImage.Image?.Dispose();
        this.dragCursorImage.Image = null;
    }

    private void ShowCursorImageAndToolTip()
    {
        var mousePosition = this.PointToClient(MousePosition);
        // Puts the thumbnail 10 pixels below and to the right of the pointer.
        mousePosition.Offset(10, 10);

        try
        {
            // Shows nothing when no table item has started a drag; the finally block still
            // repaints.
            if (this.tableTeamSlides.DragBitmap is null)
            {
                return;
            }

            this.dragCursorImage.Location = mousePosition;

            this.dragCursorImage.Width = DragImageWidth;
            this.dragCursorImage.Height = 75;
            // 100 by 75 is 4:3 at 100 pixels wide. The shrunk copy is disposed at the end of the
            // block, while the half-opacity copy becomes the picture box's image.
            using var shrunkBitmap = this.tableTeamSlides.DragBitmap.ShrinkToBitmap(new Size(DragImageWidth, 75));
            var transparentBitmap = new Bitmap(shrunkBitmap.Width, shrunkBitmap.Height);
            using Graphics graphics = Graphics.FromImage(transparentBitmap);
            DrawingHelper.DrawImageWithOpacity(
                graphics,
                shrunkBitmap,
                new Rectangle(0, 0, shrunkBitmap.Width, shrunkBitmap.Height),
                0.5f,
                GraphicsUnit.Pixel);

            // Disposes the image from the previous show before replacing it.
            this.dragCursorImage.Image?.Dispose();
            this.dragCursorImage.Image = transparentBitmap;
            this.dragCursorImage.Visible = true;
        }
        finally
        {
            // Repaints at once on every path, including the early return.
            this.Refresh();
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
}
