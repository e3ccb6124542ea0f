/*
 * Contract for building a System.Drawing Image from an import source.
 */
using System.Drawing;

namespace ElbeLia.Import.Common.Characters
{
    internal interface IImageFactory
    {
        Image Create(IImportSource importSource);
    }
}
