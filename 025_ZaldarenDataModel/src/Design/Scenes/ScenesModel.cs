/*
 * Abstract list base for scene collections. Its element constructor fills a new instance from XML
 * by calling Load with the optional writer context.
 */
#region

namespace Zaldaren.DataModel.Design.Scenes
{
    using System.Xml.Linq;


    #endregion

    public abstract class ScenesModel : ModelListElement
    {
        protected ScenesModel()
        {
        }

        protected ScenesModel(XElement element, Zaldaren.Package.IModelWriterContext context = null)
        {
            Load(element, context);
        }
    }
}
