/*
 * Acts as the "characterNameMap" container, with CharacterNameMapItemModel declared as its child
 * type. When written, it adds one manifest feature name to the ones the base class adds.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Projects
{
    [ChildElementInfo(typeof(CharacterNameMapItemModel))]
    [Schema("characterNameMap")]
    public sealed class CharacterNameMapModel : ModelCompositeElement
    {
        internal override void AddManifestFeatureNames(IModelWriterParticipant modelWriterParticipant)
        {
            // The base call runs first so that inherited feature names are kept before this one is
            // added.
            base.AddManifestFeatureNames(modelWriterParticipant);
            modelWriterParticipant.AddManifestFeature("MediaLibraryCharacterMap");
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<CharacterNameMapModel>(deep);
        }
    }
}
