/*
 * Internal contracts to export glossary terms, import them into a result object, and merge a
 * source term list into a destination list.
 */
using System.Collections;
using System.Windows.Forms;
using Zaldaren.Design.Controls;
using System.Collections.Generic;

namespace Zaldaren.Design.Publish.Player;

internal interface IPlayerGlossaryTermExporter
{
    void Export(IList<PlayerGlossaryTerm> terms);
}

internal interface IPlayerGlossaryTermImporter
{
    PlayerGlossaryImportResult Import();
}

internal interface IPlayerGlossaryTermListMerger
{
    IList<PlayerGlossaryTerm> Merge(IEnumerable<PlayerGlossaryTerm> destinationList,
        IEnumerable<PlayerGlossaryTerm> sourceList);
}
