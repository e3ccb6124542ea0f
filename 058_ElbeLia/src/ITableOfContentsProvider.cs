/*
 * Supplies the ordered table-of-contents branch items for a generation event.
 */
using Zaldaren.Design;
using Zaldaren.Design.Publish.Player.Toc.Model;
using System.Collections.Generic;

namespace ElbeLia;

public interface ITableOfContentsProvider
{
    IList<IBranchItem> TocOrder(TocGeneratingEventArgs e);
}
