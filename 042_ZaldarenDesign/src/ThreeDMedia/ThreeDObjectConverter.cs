/*
 * Replaces each 3D object shape in a project with a picture that copies its properties and
 * location, placed at the same slot in the slide's shape list. Null projects, and shapes lacking
 * an asset or slide, are left unchanged.
 */
namespace Zaldaren.Design.ThreeDMedia;

using System.Linq;
using Zaldaren.Design.Shapes;

internal static class ThreeDObjectConverter
{
    public static void ConvertThreeDObjectsToPictures(IProject? project)
    {
        if (project is null)
        {
            return;
        }

        foreach (var shape in project.GetAllShapes().OfType<IThreeDObjectShape>())
        {
            ConvertThreeDObjectToPicture(shape);
        }
    }

    private static void ConvertThreeDObjectToPicture(IThreeDObjectShape threeDObject)
    {
        if (threeDObject is not { Asset: IAsset _, Slide: { } oslide })
        {
            // 3d object has no asset or is not part of a slide.
            return;
        }

        var slide = oslide;
        var picture = new Picture();
        picture.Initialize(slide);
        picture.CopyFrom(threeDObject);
        picture.Location = threeDObject.Location;

        // The index is read before deletion, so the picture takes the deleted shape's slot. A
        // shape not found in the list is kept, and the picture is not inserted.
        var index = slide.Shapes.IndexOf(threeDObject);

        if (index < 0)
        {
            return;
        }

        threeDObject.Delete(DeleteReason.Unknown);
        slide.Shapes.Insert(index, picture);
    }
}
