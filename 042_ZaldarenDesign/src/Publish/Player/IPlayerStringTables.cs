/*
 * A folder, a default file extension and a list of player string tables.
 */
using System.Collections.Generic;

namespace Zaldaren.Design.Publish.Player
{
    public interface IPlayerStringTables
    {
        string DefaultExt { get; }
        string Folder { get; }
        IList<IPlayerStringTable> Items { get; }
    }
}
