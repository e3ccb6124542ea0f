/*
 * Clears the track outline of the selected slider shapes as one undoable step. The command shows
 * as checked when none of those sliders has a track outline.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Enums;
using Zaldaren.Resources;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using ElbeLia.Shapes.Controls;
using Zaldaren.Windows.Forms;
using System.Linq;
using Zaldaren.Design;

namespace ElbeLia.Commands;

public sealed class SliderTrackOutlineColorNoneCommand : RibbonShapeBaseCommand
{
    internal SliderTrackOutlineColorNoneCommand()
        : base()
    {
        Image = StockResources.GetSharedImage(StockImages.None);
    }

    /// <inheritdoc />
    public override string Text
    {
        get => Resources.AndNoOutline;
    }

    /// <inheritdoc />
    public override string ToolTipTitle
    {
        get { return string.Empty; }
    }

    /// <inheritdoc />
    protected override void OnExecute(params object[] values)
    {
        using (CommandBase.UndoManager!.BeginUndoGrouping(Resources.Noline))
        {
            exFormatterContext.TrackClearOutline();
        }
    }

    /// <inheritdoc />
    protected override void OnUpdate()
    {
        base.OnUpdate();

        // Shapes that are not sliders are ignored. An empty selection or a null slide base counts
        // as checked, because All is true on an empty sequence, while a null current slide leaves
        // it unchecked. Example: one slider with LineType.None plus one non-slider shape gives
        // checked.
        Checked = ProjectProvider.CurrentSlide is not null &&
           (ProjectProvider.CurrentSlideBase is null || ProjectProvider.CurrentSlideBase.SelectedShapes.All(shape => shape is not ISliderShape sliderShape || sliderShape.TrackAppearance!.LineType == LineType.None));
    }
}
