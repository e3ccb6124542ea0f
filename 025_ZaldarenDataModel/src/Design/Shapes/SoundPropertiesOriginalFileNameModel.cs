/*
 * Text element holding a sound's original file name; all behaviour comes from
 * ModelLeafTextElement.
 */
using Zaldaren.DataModel.Package;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Shapes
{
    [Schema("origFile")]
    public sealed class SoundPropertiesOriginalFileNameModel : ModelLeafTextElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<SoundPropertiesOriginalFileNameModel>(deep);
        }
    }
}
