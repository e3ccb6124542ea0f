/*
 * Shows a resizable gallery of pictogram buttons that either change the icon of the selected
 * marker or insert a new marker on the current slide. The gallery is filled on the first popup,
 * with one heading per pictogram group. The ChangeType value given at construction sets which of
 * these a button does, and Parent is handed to each button. Inserting starts a stage add
 * operation. Its callbacks create the marker under an undo group, then centre it on the drop point
 * and move its label to a position that stays on the slide.
 */
using Zaldaren.Attributes;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI;
using Zaldaren.Enums;
using Zaldaren.Ribbon;
using ElbeLia.Commands;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using System;
using System.Drawing;
using System.IO;
using System.Linq;

namespace ElbeLia.Ribbon.Popups;

// -> Gallery: Button Click - Add Marker
internal sealed class MarkerRibbonPopup : RibbonPopup
{
    /// <summary>
    /// Set after the first fill, so later popups do not add the pictograms a second time.
    /// </summary>
    private bool hasPoppedUp;

    public RibbonPopupGallery Gallery { get; private set; }

    public bool ChangeType { get; }

    public IShape? Parent { get; set; }

    /// <summary>
    /// Leaves Parent null. The other constructor leaves ChangeType false, so its buttons insert
    /// markers.
    /// </summary>
    public MarkerRibbonPopup(bool changeType)
    {
        this.ChangeType = changeType;
        this.InitializeComponent();
    }

    public MarkerRibbonPopup(IShape? parent)
    {
        this.Parent = parent;
        this.InitializeComponent();
    }

    private void InitializeComponent()
    {
        HideAnimation = PopupAnimation.Fade;
        this.Gallery = new();
        this.Items.Add(this.Gallery);
        this.ResizableGallery = this.Gallery;
        this.ResizeType = PopupResizeType.All;
        this.Gallery.ViewportSize = new Size(384, 662);
    }

    public void PopulateGallery()
    {
        // only apply once
        if (!hasPoppedUp)
        {
            // Add Pictograms
            var pictoGrams = Pictograms.GetAllPictograms();
            // Groups come in enum declaration order. A heading is added for every group, even one
            // with no matching pictograms.
            foreach (PictogramGroup pictoGramGroup in Enum.GetValues(typeof(PictogramGroup)))
            {
                this.Gallery.Items.Add(new RibbonPopupHeading(PictogramGroupInfo.GetDescription(pictoGramGroup)));
                // Each pictogram's group is read from its attribute, so the whole pictogram set is
                // scanned once per group.
                foreach (var pictoGram in pictoGrams.Where(a => PictogramAttribute.GetPictogram(a.Key).Group == pictoGramGroup))
                {
                    this.AddButton(pictoGram.Key, pictoGram.Value);
                }
            }

            // okay, fired
            hasPoppedUp = true;
        }
    }

    protected internal override void OnBeforePopup(BeforePopupEventArgs e)
    {
        base.OnBeforePopup(e);
        this.PopulateGallery();
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing && this.Gallery != null)
        {
            this.Gallery.Dispose();
            this.Gallery = null;
        }
    }

    private void AddButton(Pictogram pictoGram, Image image)
    {
        MarkerGalleryButton button = new(pictoGram, image, this.ChangeType, this.Parent);
        this.Gallery.Items.Add(button);
        button.Activate += button_Activate;
    }

    // -> Gallery Button Event - select button
    private void button_Activate(object sender, EventArgs e)
    {
        MarkerGalleryButton button = sender as MarkerGalleryButton;

        if (button.ChangeType)
        {
            //-> Quick Styles
            using (CommandBase.UndoManager.BeginUndoGrouping(Resources.ChangeMarkerIcon))
            {
                exFormatterContext.SetMarkerPictogram(button.Pictogram);
            }
            // The quick-styles gallery is redrawn so its previews show the new pictogram. Nothing
            // is redrawn if that name does not yield a command of this type.
            if (Command.GetCommand("RibbonMarkerQuickStyles") is RibbonMarkerQuickStylesCommand command)
            {
                command.Gallery.InvalidateDrawing();
            }
        }
        else
        {
            // BeginInvoke posts the start of the add operation to the stage's message queue, so it
            // begins after this handler returns. The button travels as callback data and comes
            // back to OnAddMarker.
            if (BaseCommand.Stage is System.Windows.Forms.Control stage)
            {
                //-> Button Event - Draw / Click
                stage.BeginInvoke(new Action(() =>
                {
                    BaseCommand.Stage.StartAdd(StageDrawStyle.Drop, AddMarker, CancelMarker, callBackData: button);
                }));
            }
        }
    }

    private void AddMarker(object sender, StageOperationEventArgs e)
    {
        this.OnAddMarker(e);
    }

    /// <summary>
    /// Creates the marker shape on the current slide.
    /// </summary>
    private void OnAddMarker(StageOperationEventArgs e)
    {
        ISlideBase slide = ProjectProvider.CurrentSlideBase;
        // With no current slide, or no button in the callback data, neither a shape nor an undo
        // group is set on the event args.
        if (slide is not null)
        {
            if (e.CallBackData is MarkerGalleryButton button)
            {
                // The undo group goes back to the stage through the event args, and it records the
                // slide's shape collection before the marker is created.
                e.UndoGroup = CommandBase.UndoManager.BeginUndoGrouping(Resources.InsertMarker);
                e.UndoGroup.Add(slide.Shapes);
                e.Shape = ShapeFactory.Create<MarkerShape>((shape) =>
                {
                    shape.Initialize(slide, button.Pictogram);
                });
            }
        }
    }

    private void CancelMarker(object sender, StageOperationCancelEventArgs e)
    {
        this.OnCancelMarker(e);
    }

    /// <summary>
    /// Called when cancel marker.
    /// </summary>
    private void OnCancelMarker(StageOperationCancelEventArgs e)
    {
        // Only reposition if the user did not explicitly cancel the operation
        if (!e.Cancelled && e.Shape is not null)
        {
            // With registration off, the resizing and label placement below are not recorded as
            // undo steps of their own.
            using (UndoExtensions.UndoManager.DisableUndoRegistration())
            {
                SizeF defaultSize = e.Shape.DefaultSize;
                // Treats the drop point as the centre. With Left=100, Top=100 and a 40x20 default
                // size, the bounds become 80, 90, 40, 20.
                e.Shape.SetBounds(e.Shape.Left - defaultSize.Width / 2, e.Shape.Top - defaultSize.Height / 2, defaultSize.Width, defaultSize.Height);

                if (e.Shape is IMarkerShape marker)
                {
                    MarkerPosition position = marker.Position;

                    // calc label rect
                    SizeF slideSize = e.Shape.Slide.Size;
                    // The slide spans from the origin to its size, so a label is kept only when it
                    // lies wholly inside this rectangle.
                    RectangleF boundaryRect = new(0, 0, slideSize.Width, slideSize.Height);
                    RectangleF labelRect = marker.GetLabelBounds(position);

                    // outside of slide?
                    if (!boundaryRect.Contains(labelRect))
                    {
                        // find best position
                        foreach (MarkerPosition enumMarkerPosition in Enum.GetValues(typeof(MarkerPosition)))
                        {
                            // Positions are tried in enum order, skipping None. The first one
                            // whose label fits is kept; if none fits, the original position stays.
                            if (enumMarkerPosition != MarkerPosition.None)
                            {
                                labelRect = marker.GetLabelBounds(enumMarkerPosition);
                                if (boundaryRect.Contains(labelRect))
                                {
                                    position = enumMarkerPosition;
                                    break;
                                }
                            }
                        }
                    }

                    // set
                    marker.Position = position;
                    marker.AudioOnly = false;
                }
            }
        }
    }
}
