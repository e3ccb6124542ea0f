/*
 * Declares an abstract slide model base that adds nothing to SlideBaseModel.
 */
namespace Zaldaren.DataModel.Design.Slides
{


    public abstract class ShapeContainerModel : SlideBaseModel
    {
    }
}
