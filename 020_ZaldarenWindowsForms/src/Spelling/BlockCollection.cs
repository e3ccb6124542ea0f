using System.Collections.Generic;

namespace Zaldaren.Windows.Forms.Spelling
{
    /// <summary>
    /// The blocks of a document that the spelling dialog visits in order.
    /// </summary>
    public class BlockCollection : List<IBlock>
    {
    }
}
