/*
 * A named list of player strings with a language code that can be saved to a file.
 */
using System.Collections.Generic;

namespace Zaldaren.Design.Publish.Player
{
    public interface IPlayerStrings
    {
        string Name { get; set; }

        string LanguageCode { get; set; }

        bool SaveToFile( string fileName );

        IList<IPlayerString> Strings { get; }

    }
}
