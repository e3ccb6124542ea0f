/*
 * Reads photographic character meta items from a metafile stream as a sequence.
 */
using System.Collections.Generic;
using System.IO;
using ElbeLia.Packaging.Characters.Model;

namespace ElbeLia.Packaging.Characters.ViewModel;

internal interface IPhotographicCharacterMetaItemFactory
{
    IEnumerable<PhotographicCharacterMetaItem> Create(Stream metafileStream);
}
