/*
 * Hooks that decide whether a model, one of its attributes or a child model is persisted, and that
 * prepare and add content during writing. Its writer parameters are Zaldaren.Package.IModelWriter,
 * not the IModelWriter declared in this namespace.
 */
using System.Xml.Linq;

namespace Zaldaren.DataModel
{
    public interface IModelElementPersistenceParticipant
    {
        bool CanPersist(ModelElement model);
        bool CanPersistAttribute(ModelElement model, ModelAttribute attribute);
        bool CanPersistChildModel(ModelElement model, ModelElement childModel, IModelWriterParticipant writerParticipant);

        void Prepare(ModelElement model, Zaldaren.Package.IModelWriter writer);
        void AddContent(ModelElement model, XElement element, Zaldaren.Package.IModelWriter writer);

        void AddManifestFeatureNames(IModelWriterParticipant writerParticipant);
    }
}
