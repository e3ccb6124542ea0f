/*
 * Builds model objects from XML elements: each Create method takes an XElement and an IXContext
 * and returns a trigger, renderer, scene, scene list, slide, shape, property bag item, table,
 * table of contents or variable. It extends ITimeLayerContextClassFactory, and IXStreamingContext
 * exposes an instance as ClassFactory.
 */
using System.Xml.Linq;
using Zaldaren.Design.Publish.Player.Toc.Model;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Interfaces.Model;

namespace Zaldaren.Design.Document
{
    public interface IClassFactory : ITimeLayerContextClassFactory
    {
        ITriggerBase CreateTrigger(XElement xelement, IXContext context);

        IShapeRenderer CreateShapeRenderer(XElement xelement, IXContext context);

        IScene CreateScene(XElement xelement, IXContext context);

        IScenes CreateScenes(XElement xelement, IXContext context);

        ISlide CreateSlide(XElement xelement, IXContext context);

        IShape CreateShape(XElement xelement, IXContext context);

        IXSerializable CreatePropertyBagItem(XElement xelement, IXContext context);

        /// <summary>
        /// CreateTable returns object, so callers cast the result themselves.
        /// </summary>
        object CreateTable(XElement xelement, IXContext context);

        ITableOfContents CreateTableOfContents(XElement xelement, IXContext context);

        IVariable CreateVariable(XElement xelement, IXContext xStreamingContext);

        IVariables CreateVariables(XElement xelement, IXContext xStreamingContext);
    }
}
