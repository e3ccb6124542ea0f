/*
 * Public contract for editing one character configuration, with an optional character factory that
 * overrides the default.
 */
using System.Windows.Forms;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.View
{
    public interface ISingleCharacterView
    {
        ICharacterConfiguration EditSingleCharacter(IWin32Window owner, CropType cropType, ICharacterConfiguration existingCharacterConfiguration, ConnectionStatus connectionStatus, ICharacterFactory characterFactoryOverride);
    }
}
