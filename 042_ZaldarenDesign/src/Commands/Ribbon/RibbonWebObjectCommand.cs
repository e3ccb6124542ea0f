/*
 * Inserts a new web object into the current slide. Running the command builds default settings and
 * shows the options dialog. If the user confirms, it creates the shape, either placed freely on
 * the slide or inside a placeholder passed as the first argument. Creating the shape and setting
 * its properties happen inside one undo group. After that, the shape is added to the slide's
 * grouping relative to the highest selected shape, and the main form's editing context is
 * refreshed.
 */
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using System.Windows.Forms;
using Zaldaren.Enums;
using Zaldaren.Windows.Forms;
using System.Drawing;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Design.UI;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class RibbonWebObjectCommand : BaseCommand
{
    public RibbonWebObjectCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.WebControl);

        QuickAccessKey = "J";

        // Refreshed on view and slide changes because enabling depends only on EditingSlide.
        Events = ProjectEvent.ViewChanged |
                 ProjectEvent.CurrentSlideChanged;

        Enabled = false;
        Visible = true;
    }

    public override string Text => Resources.WebNewLineObject;

    public override string ToolTipTitle => Resources.InsertWebObjectToolTip;

    protected override void OnExecute(params object[] values)
    {
        // Passed by reference to the dialog and later used as the new shape's size when no
        // placeholder is given.
        Size preferredSize = Size.Empty;

        // Starting values for the dialog: empty URL, shown in the slide, loaded automatically,
        // default browser controls, full-screen browser window with a 320 by 240 custom size, and
        // scaled to fit the slide.
        WebObjectData webObjectData = new()
        {
            Url = string.Empty,
            VideoDisplayMode = VideoDisplayMode.InSlide,
            LoadMode = PlayMovie.Automatically,
            BrowserControls = BrowserControls.Default,
            BrowserWindowSize = BrowserWindowSize.FullScreen,
            CustomWindowSize = new Size(320, 240),
            ScaleToFitSlide = true
        };

        // With no current slide, no dialog is shown and nothing is created.
        if (ProjectProvider.CurrentSlide != null)
        {
            using WebObjectOptionsPresenter dialog = new(webObjectData);

            // Only a true result leads to creation; otherwise the slide is left unchanged.
            if (dialog.Show(BaseCommand.MainForm, ref preferredSize))
            {
                IPlaceholder? placeholder = null;
                // The first argument, if any, is used as the placeholder; if it is not an
                // IPlaceholder, the as-cast yields null and the shape is placed freely.
                if (!CommandBase.IsNullOrEmpty(values))
                {
                    placeholder = values[0] as IPlaceholder;
                }

                CreateWebObject(webObjectData, preferredSize, placeholder);
            }
        }
    }

    private void CreateWebObject(IWebObjectData webObjectData,
                                 Size preferredSize,
                                 IPlaceholder? placeholder)
    {
        using (new WaitCursor())
        {
            IWebObjectShape webObject;

            // Captured before the new shape exists, so the grouping step below uses the selection
            // as it was before insertion.
            var highestSelectedShape = ProjectProvider.CurrentSlideBase.HighestSelectedShape;

            // Everything in this block is undone as one step, named by the InsertWebObject
            // resource.
            using (IUndoGroup undoGroup = CommandBase.UndoManager.BeginUndoGrouping(Resources.InsertWebObject, null))
            {
                // Registers the slide's active shape collection with the undo group before the new
                // shape is created.
                undoGroup.Add(((IShapeContainer)ProjectProvider.CurrentSlide).ActiveShapeManager.Shapes);

                if (placeholder == null)
                {
                    // Free placement uses the slide and the dialog's preferred size; the
                    // placeholder branch passes only the URL and takes no size.
                    webObject = ShapeFactory.CreateShape<IWebObjectShape>(shape => shape.Initialize(ProjectProvider.CurrentSlideBase, webObjectData.Url, preferredSize));
                }
                else
                {
                    webObject = ShapeFactory.CreateShape<IWebObjectShape>(shape => shape.Initialize(placeholder, webObjectData.Url));
                }

                // Dialog values are copied onto the shape while the undo group is still open, so
                // they belong to the same undo step.
                webObject.VideoDisplayMode = webObjectData.VideoDisplayMode;
                webObject.LoadMode = webObjectData.LoadMode;
                webObject.BrowserControls = webObjectData.BrowserControls;
                webObject.BrowserWindowSize = webObjectData.BrowserWindowSize;
                webObject.BrowserSize = webObjectData.CustomWindowSize;
                webObject.ScaleToFitSlide = webObjectData.ScaleToFitSlide;
            }

            // Runs after the undo group has closed, so this grouping is not part of the insert
            // step.
            ProjectProvider.CurrentSlideBase.AddShapesToGroup([webObject], highestSelectedShape);

            // The editing context is refreshed only when a slide view exists, is visible and sits
            // on a MainFormBase form.
            if (BaseCommand.SlideView != null && BaseCommand.SlideView.Visible)
            {
                if (BaseCommand.SlideView.ParentForm is MainFormBase mainFormBase)
                {
                    mainFormBase.UpdateEditingContext(true);
                }
            }
        }
    }

    protected override void OnUpdate()
    {
        // Enabled simply follows EditingSlide.
        Enabled = EditingSlide;
        Visible = true;
    }
}
