using System;
using System.Collections.Generic;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms.Spelling
{
    /// <summary>
    /// The paragraph format at each position of a rich text range, keyed by character index.
    /// </summary>
    public class ParaFormatTable : Dictionary<int, PARAFORMAT2>, ICloneable
    {
        public ParaFormatTable()
        {
        }

        private ParaFormatTable(ParaFormatTable table) : base(table)
        {
        }

        public object Clone() => new ParaFormatTable(this);
    }
}
