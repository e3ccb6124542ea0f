/*
 * A container opened with a password that hands out named streams and has an explicit Close.
 */
using System.IO;

namespace Zaldaren.ThreeSixty.Model
{
    public interface ICharacterData
    {
        void OpenContainer(string password);
        Stream Open(string name);
        void Close();
    }
}
