using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    /// <summary>
    /// The character library as the service offers it over remoting.
    /// </summary>
    public interface ICharacterLibrary : ThreeSixty.Model.ICharacterLibrary, IContentLibraryPackageLibrary<ICharacterMeta>
    {
    }
}
