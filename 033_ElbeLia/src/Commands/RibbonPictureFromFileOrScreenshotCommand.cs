/*
 * Picture command that extends the file-picture command with a popup that also offers screenshots.
 * The popup is built on first access, and its screenshot event is wired once to
 * popup_ScreenshotSelected. That handler creates a picture shape from the screenshot inside an
 * undo group and records the import for analytics. It then adds the shape to the group of the
 * highest selected shape and dispatches a message asking for alt text for the picture's asset. The
 * popup is disposed with the command.
 */
using System;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Resources;
using ElbeLia.Properties;
using ElbeLia.Ribbon.Popups;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using Ribbon = Zaldaren.Design.Commands.Ribbon;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Messages = Zaldaren.ApplicationDispatcher.Messages;

namespace ElbeLia.Commands;

public sealed class RibbonPictureFromFileOrScreenshotCommand : PictureFromFileCommand, IRibbonPopupCommand
{
    private PictureAndScreenshotRibbonPopup popup;

    private RibbonPictureFromFileOrScreenshotCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.PictureAndScreenshotRibbon);
        // Using |= keeps the events set by the base command and adds current-slide changes.
        Events |= ProjectEvent.CurrentSlideChanged;
        QuickAccessKey = "PC";
        Shortcut = Shortcut.CtrlJ;
    }

    public override string Text
    {
        get { return Zaldaren.Design.Properties.Resources.PictureNewLine; }
    }

    public override string ToolTipTitle
    {
        get { return Zaldaren.Design.Properties.Resources.InsertPictureRibbonToolTip; }
    }

    protected override void OnUpdate()
    {
        Enabled = EditingSlide;
        Visible = true;
    }

    public IRibbonPopup Popup
    {
        get
        {
            if (popup == null)
            {
                popup = new PictureAndScreenshotRibbonPopup();
                // The handler is attached only when the popup is created, so it is subscribed once
                // per popup instance.
                popup.ScreenshotPopup.ScreenshotSelected += popup_ScreenshotSelected;
            }
            return popup;
        }
    }

    void popup_ScreenshotSelected(object sender, ScreenshotSelectedEventArgs e)
    {
        if (e.Screenshot != null)
        {
            IShape shape;
            // Read before the new shape exists, so grouping is based on the selection as it was
            // when the screenshot was picked.
            IShape rootHighestSelectedShape = ProjectProvider.CurrentSlideBase?.HighestSelectedShape;

            using (var group = UndoManager.BeginUndoGrouping(ElbeLia.Properties.Resources.InsertSpaceScreenshot))
            {
                // The shape collection joins the undo group before the analytics call and the
                // shape creation.
                group.Add(ProjectProvider.CurrentSlideBase.Shapes);
                ImageImportAnalytics.TrackImport(Zaldaren.Model.ImageImportSource.ScreenCaptureTool, e.Screenshot);
                shape = ShapeFactory.CreateShape<IPictureShape>(shape =>
                {
                    shape.Initialize(ProjectProvider.CurrentSlideBase, e.Screenshot, null);
                });
            }

            ProjectProvider.CurrentSlideBase?.AddShapesToGroup([shape], rootHighestSelectedShape);

            DispatchAiAltTextSuggestions(shape);

            if (SlideView != null
                && SlideView.Visible
                && SlideView.ParentForm is MainFormBase form)
            {
                // Refreshes the main form's editing context only when the slide view is shown
                // inside a main form.
                form.UpdateEditingContext(true);
            }
        }
    }

    private static void DispatchAiAltTextSuggestions(IShape shape)
    {
        // Shapes without an asset dispatch no alt-text message.
        IAsset? asset = shape.Asset;
        if (asset is null)
        {
            return;
        }

        // A one-item list is sized with SetCount and its single slot is written through the span
        // instead of calling Add. The message carries that list, this command's name as the
        // source, and true.
        var assets = new List<IAsset>(1);
        CollectionsMarshal.SetCount(assets, 1);
        CollectionsMarshal.AsSpan(assets)[0] = asset;

        Messages.Dispatch(new Zaldaren.Design.AssetMessages.AssetsRequiringAltTextAdded(
            assets,
            nameof(RibbonPictureFromFileOrScreenshotCommand),
            true));
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing && popup != null)
        {
            popup.Dispose();
            popup = null;
        }
    }
}
