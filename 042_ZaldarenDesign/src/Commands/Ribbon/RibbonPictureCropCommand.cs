/*
 * Toggles picture crop mode from the ribbon. Checking the button starts cropping on the stage and
 * keeps the picture being cropped. Unchecking it asks the stage to cancel. When the stage ends
 * cropping, its callback runs CancelCrop, which clears the check and turns off the picture's
 * Cropping flag. Every change to the check state triggers an update.
 */
using System;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonPictureCropCommand : BaseCommand
{
    /// <summary>
    /// The picture returned by StartCrop; null whenever no crop is active.
    /// </summary>
    private IPictureShape picture;

    internal RibbonPictureCropCommand()
    {
        Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.ShapeSelectionChanged;
        Image = StockResources.GetSharedImage(StockImages.Crop_Picture_32x);
        ShowF1 = false;
        QuickAccessKey = "C";
    }

    public override string Text => Properties.Resources.Crop;

    public override string ToolTipTitle => Properties.Resources.CropPictureToolTipTitle;

    /// <summary>
    /// This overload matches the callback signature that StartCrop expects.
    /// </summary>
    private void CancelCrop(object sender, EventArgs e)
    {
        CancelCrop();
    }

    /// <summary>
    /// Checked is cleared before the picture is released, so the button shows the crop as ended.
    /// </summary>
    private void CancelCrop()
    {
        Checked = false;

        if (picture != null)
        {
            picture.Cropping = false;
            picture = null;
        }
    }

    protected override void OnExecute(params object[] values)
    {
        // Without a stage, clicking does nothing and the check state stays as it is.
        if(Stage != null)
        {
            if(Checked == false)
            {
                Checked = true;
                // CancelCrop is handed to the stage, so the stage can end cropping and reset this
                // command.
                picture = Stage.StartCrop(CancelCrop);
            }
            else
            {
                Checked = false;
                // Picture state is not cleared here; that is left to the stage and the callback.
                Stage.CancelCrop();
            }
        }
    }

    protected override void OnCheckChanged(EventArgs e)
    {
        base.OnCheckChanged(e);
        // The update refreshes the enabled state after every toggle.
        Update();
    }

    protected override void OnUpdate()
    {
        // Cropping needs exactly one selected picture that can be resized.
        Enabled = HasProject && ProjectProvider.CurrentSlide != null && FormatterContext.Picture != null && FormatterContext.Shapes.Count == 1 && FormatterContext.CanSize;
        Visible = true;
    }
}
