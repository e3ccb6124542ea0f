using System;
using System.Drawing;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// The width and height of an import item for one <see cref="ImportChildSize"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ImportChildSizeDataAttribute : Attribute
    {
        public ImportChildSizeDataAttribute(int width, int height)
        {
            Size = new Size(width, height);
        }

        public Size Size { get; }
    }
}
