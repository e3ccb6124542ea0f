using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using ElbeLia.AI.Chat.Context.Args;

namespace ElbeLia.AI.Chat.ProjectModel;

/// <summary>
/// Builds the shape models of a slide's context: every shape (group members too, each naming its
/// group as parent) or only the selected ones, pictures as <see cref="PictureModel"/>.
/// </summary>
internal static class SlideContentBuilder
{
    public static ShapeModelBase[] BuildShapes(ISlideBase slideBase, ShapeContextArgs args)
    {
        var selectedShapes = slideBase.SelectedShapes ?? [];
        var shapes = args.SelectedShapesOnly ? selectedShapes : ProjectModelHelper.GetShapes(slideBase);

        return shapes
            .Select(shape =>
            {
                // Selection is reported only when the args ask for it.
                bool? selected = args.Selected ? selectedShapes.Contains(shape) : null;
                return shape is IPictureShape picture
                    ? (ShapeModelBase)new PictureModel(picture, args, selected)
                    : new ShapeModel(shape, args, selected);
            })
            .ToArray();
    }
}
