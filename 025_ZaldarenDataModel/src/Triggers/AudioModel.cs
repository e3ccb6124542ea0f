/*
 * Concrete "audio" media model: it adds no fields of its own, inheriting MediaModel's four guids,
 * and only supplies a clone of its own type.
 */
using Zaldaren.DataModel.SimpleTypes;
using System.Windows.Forms;

namespace Zaldaren.DataModel.Triggers
{
    [Schema("audio")]
    public sealed class AudioModel : MediaModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return base.CloneModel<AudioModel>(deep);
        }
    }
}
