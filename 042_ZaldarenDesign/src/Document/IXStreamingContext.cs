/*
 * Streaming context for model XML that is both an IXContext and an IModelWriterContext: it adds
 * media data parts, media, data-part and feature references, and builds model objects from
 * XElements.
 */
using System.Xml.Linq;
using Zaldaren.Design.Publish.Player.Toc.Model;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Package;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Document
{
	public interface IXStreamingContext : IXContext, IModelWriterContext
	{
        IClassFactory ClassFactory { get; }

        IMediaDataPart AddMediaDataPart(MediaDataPartType partType, string targetName);

        string AddMediaReference(IPart part, string targetName);
        string TryAddMediaReference(IPart part, string targetName);

        /// <summary>
        /// The type argument of AddDataPartReference must implement IDataPartReferenceRelationship.
        /// </summary>
        string AddDataPartReference<T>(IPart part, string targetName) where T: IDataPartReferenceRelationship;

        void AddFeatureReference(string manifestFeatureName);

        /// <summary>
        /// These Create methods take no IXContext, unlike those of IClassFactory, because this type
        /// is itself an IXContext.
        /// </summary>
        ITriggerBase CreateTrigger(XElement xelement);

        IShapeRenderer CreateShapeRenderer(XElement xelement);

        IScene CreateScene(XElement xelement);

        IScenes CreateScenes(XElement xelement);

        IVariable CreateVariable(XElement xelement);

        IVariables CreateVariables(XElement xelement);

        ITableOfContents CreateTableOfContents(XElement xelement);

        ISlide CreateSlide(XElement xelement);

        IShape CreateShape(XElement xelement);

        IXSerializable CreatePropertyBagItem(XElement xelement);
    }
}
