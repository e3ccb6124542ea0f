using System;
using System.Collections.Generic;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms.Spelling
{
    /// <summary>
    /// The character format of each position of a rich text range, keyed by character index.
    /// </summary>
    public class CharFormatTable : Dictionary<int, CHARFORMAT>, ICloneable
    {
        public CharFormatTable()
        {
        }

        private CharFormatTable(CharFormatTable table) : base(table)
        {
        }

        public object Clone() => new CharFormatTable(this);
    }
}
