using System.Collections.Generic;

namespace Zaldaren.Collections
{
    /// <summary>
    /// A list of strings, kept in the order they are added.
    /// </summary>
    public class StringList : List<string>
    {
        public StringList()
        {
        }

        public StringList(IEnumerable<string> strings) : base(strings)
        {
        }
    }
}
