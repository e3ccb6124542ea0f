/*
 * A fixed single import item showing a thumbnail loaded from a file when that file exists.
 * Selection and Guid setters ignore writes, so the item always reads as selected, with an empty
 * Guid, no name and no children. The loaded thumbnail is disposed with the item.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Zaldaren.Windows.Forms;
using Zaldaren;

namespace ElbeLia.Import.Engage;

public sealed class EngageImportItem : DisposableBase, IImportItem
{
    private Image thumbnail;
    public EngageImportItem(string thumbPath)
    {
        if (File.Exists(thumbPath))
        {
            thumbnail = Image.FromFile(thumbPath);
        }
    }
        
    public bool Selected { get => true; set {}
        
    }

    public Image Thumbnail => thumbnail;

    public string Name => string.Empty;

    /// <summary>
    /// Returns a new empty list on every read, so anything added to it is lost.
    /// </summary>
    public List<IImportItem> Children => new List<IImportItem>();

    public bool AllChildrenSelected => true;

    public int SelectedChildrenCount => 0;

    public Guid Guid { get => Guid.Empty; set {}
        
    }

    public event EventHandler SelectionChange;

    public void NotifySelectionChange()
    {
        OnSelectionChange(EventArgs.Empty);
    }

    public ImportChildStyle ItemStyle { get; private set; }

    private void OnSelectionChange(EventArgs e)
    {
        SelectionChange?.Invoke(this, e);
    }

    protected override void DisposeManagedResources()
    {
        if (thumbnail is not null )
        {
            thumbnail.Dispose();
            thumbnail = null;
        }
    }
    protected override void DisposeUnmanagedResources()
    {
    }


}
