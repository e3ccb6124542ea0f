/*
 * Flags enum that records which data of a table-of-contents row has changed.
 */
using System;

namespace Zaldaren.Design.Publish.Player.Toc.View
{
    [Flags]
    public enum TocDataState
    {
        NoChange = 0,
        TitleChanged = 1
    }
}
