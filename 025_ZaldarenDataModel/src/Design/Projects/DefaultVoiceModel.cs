/*
 * Reuses all of VoiceModel under the schema name "defaultVoice". It overrides only cloning, so
 * copies keep this concrete type.
 */
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Projects
{
    [Schema("defaultVoice")]
    public sealed class DefaultVoiceModel : VoiceModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<DefaultVoiceModel>(deep);
        }
    }
}
