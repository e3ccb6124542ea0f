using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Zaldaren.Caching;
using Zaldaren.Player;

namespace Zaldaren.Design;

/// <summary>
/// A published file kept in the player cache: a copy of the file in the publish scratch folder
/// (or its bytes), the bounds and offsets it was published with, and the items published with it
/// under their names. A later publish writes the copy out instead of publishing again; removing
/// the item from the cache deletes the copy.
/// </summary>
public sealed class PublishBackingStoreItem
{
    private readonly Dictionary<string, PublishBackingStoreItem> items = new();

    public PublishBackingStoreItem()
    {
    }

    /// <summary>Keeps a copy of the file at <paramref name="filename"/>; a missing file keeps none.</summary>
    public PublishBackingStoreItem(string filename)
    {
        Filename = filename;
        if (!File.Exists(filename))
        {
            return;
        }

        var folder = Path.Combine(WorkingPublishFolder.PublishScratchDirectory, "Cache");
        Directory.CreateDirectory(folder);
        TempFilename = Path.Combine(folder, Guid.NewGuid().ToString("N") + Path.GetExtension(filename));
        File.Copy(filename, TempFilename, true);
    }

    /// <summary>The path the file was published to.</summary>
    public string Filename { get; set; }

    /// <summary>The cached copy of the file; null where none was kept.</summary>
    public string TempFilename { get; set; }

    public RectangleF Bounds { get; set; }
    public Rectangle Html5Bounds { get; set; }

    /// <summary>The file's content where it is held in memory rather than in a copy.</summary>
    public byte[] Bytes { get; set; }

    public int ShadowIndex { get; set; }
    public int XOffset { get; set; }
    public int YOffset { get; set; }
    public Dictionary<string, string> SpriteIndexes { get; set; }

    public Dictionary<string, PublishBackingStoreItem> Items => items;

    /// <summary>The item published with this one under <paramref name="name"/>; null where there is none.</summary>
    public PublishBackingStoreItem this[string name]
    {
        get => items.TryGetValue(name, out var item) ? item : null;
        set => items[name] = value;
    }

    /// <summary>
    /// Writes the kept content to <paramref name="filename"/>; false where nothing is kept or it
    /// can't be written.
    /// </summary>
    public bool SaveToFile(string filename)
    {
        try
        {
            var directory = Path.GetDirectoryName(filename);
            if (!string.IsNullOrEmpty(directory))
            {
                Directory.CreateDirectory(directory);
            }

            if (Bytes != null)
            {
                File.WriteAllBytes(filename, Bytes);
                return true;
            }

            if (TempFilename != null && File.Exists(TempFilename))
            {
                File.Copy(TempFilename, filename, true);
                return true;
            }
        }
        catch (IOException)
        {
        }
        catch (UnauthorizedAccessException)
        {
        }

        return false;
    }

    /// <summary>
    /// The action that deletes the copies of this item and of its items when the cache drops it;
    /// null where no copy is kept.
    /// </summary>
    public ICacheItemRefreshAction GetCacheItemRefreshAction()
    {
        var actions = GetRefreshActions().ToList();
        return actions.Count switch
        {
            0 => null,
            1 => actions[0],
            _ => new CompositePublishBackingStoreRefreshAction(actions)
        };
    }

    private IEnumerable<PublishBackingStoreRefreshAction> GetRefreshActions()
    {
        if (TempFilename != null)
        {
            yield return new PublishBackingStoreRefreshAction(TempFilename);
        }

        foreach (var item in items.Values.Where(item => item != null))
        {
            foreach (var action in item.GetRefreshActions())
            {
                yield return action;
            }
        }
    }
}
