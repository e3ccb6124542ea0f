
/*
 * Declares an abstract, memberless list element base for slide collections.
 */
namespace Zaldaren.DataModel.Design.Slides
{


    public abstract class SlideCollectionModel : ModelListElement
    {
       
    }
}
