/*
 * Disposable table-of-contents row that exposes its title, its row and data state, and a way to
 * batch its updates.
 */
using System;

namespace Zaldaren.Design.Publish.Player.Toc.View
{
    public interface ITocRow : IDisposable
    {
        TocRowState RowState { get; }
        TocDataState DataState { get; }
        string Title { get; set; }
        void Refresh();
        void BeginUpdate();
        void EndUpdate();
    }
}
