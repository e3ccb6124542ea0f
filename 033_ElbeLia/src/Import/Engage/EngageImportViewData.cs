/*
 * View data holding one EngageImportItem built from the thumbnail path; disposal runs the base
 * cleanup first, then disposes every non-null item.
 */
using System;
using ElbeLia.Import.Common;

namespace ElbeLia.Import.Engage;

public sealed class EngageImportViewData : ImportViewData,IDisposable
{
    public EngageImportViewData(string thumbPath)
    {
        Items.Add(new EngageImportItem(thumbPath));
    }

    protected override void DisposeManagedResources()
    {
        base.DisposeManagedResources();
        foreach (IDisposable disposable in Items)
        {
            if ( disposable != null )
            {
                disposable.Dispose();
            }
        }
    }
}
