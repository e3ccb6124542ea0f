/*
 * Reports whether any source is non-vectored; an empty sequence gives false.
 */
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Drawing.Imaging;

public static class MetaSourceExtensions
{
    public static bool ShouldUpscaleImage(this IEnumerable<MetaSource> sources) =>
        sources.Any(source => !source.Vectored);
}
