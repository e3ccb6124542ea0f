using System.Collections.Generic;

namespace Zaldaren.ContentLibrary.Core.Internal
{
    /// <summary>
    /// The ids of the characters installed with older versions of the program.
    /// </summary>
    internal interface ILegacyCharacters : IEnumerable<string>
    {
    }
}
