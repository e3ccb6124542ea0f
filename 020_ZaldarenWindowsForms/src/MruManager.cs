using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zaldaren.Configuration;

namespace Zaldaren.Windows.Forms;

/// <summary>
/// The recently used project files, most recent first, kept in the product's settings in the
/// registry. The recent projects policy decides which of them are shown.
/// </summary>
public sealed class MruManager
{
    private const string RecentFilesSetting = "RecentFiles";
    private const char Separator = '|';

    private readonly IRecentProjectsPolicy recentProjectsPolicy;
    private readonly List<string> files = new List<string>();

    public MruManager(IRecentProjectsPolicy recentProjectsPolicy)
    {
        this.recentProjectsPolicy = recentProjectsPolicy;
        RefreshList();
    }

    public int RememberCount { get; set; } = 10;

    /// <summary>
    /// Reads the list again from the settings.
    /// </summary>
    public void RefreshList()
    {
        files.Clear();
        var stored = RegistryHelper.ReadFromProductSettingsRegistryPath(RecentFilesSetting, string.Empty) as string;
        if (!string.IsNullOrEmpty(stored))
        {
            files.AddRange(stored.Split(new[] { Separator }, StringSplitOptions.RemoveEmptyEntries));
        }
    }

    public IReadOnlyList<string> GetShownFiles() => files.Where(recentProjectsPolicy.IsShown).ToList();

    /// <summary>
    /// The display name of the shown file at <paramref name="pos"/>; empty past the end of the list.
    /// </summary>
    public string DisplayFileNameAtPos(int pos)
    {
        IReadOnlyList<string> shown = GetShownFiles();
        return pos >= 0 && pos < shown.Count ? GetDisplayName(shown[pos]) : string.Empty;
    }

    public string GetDisplayName(string fileName) => Path.GetFileNameWithoutExtension(fileName);

    /// <summary>
    /// Moves the file to the top of the list, keeping at most <see cref="RememberCount"/> files.
    /// </summary>
    public void Add(string? fileName)
    {
        if (string.IsNullOrEmpty(fileName))
        {
            return;
        }
        Remove(fileName!);
        files.Insert(0, fileName!);
        if (files.Count > RememberCount)
        {
            files.RemoveRange(RememberCount, files.Count - RememberCount);
        }
        Save();
    }

    public void Delete(string fileName)
    {
        if (Remove(fileName))
        {
            Save();
        }
    }

    /// <summary>
    /// Empties the list.
    /// </summary>
    public void ClearList()
    {
        files.Clear();
        Save();
    }

    private bool Remove(string fileName) =>
        files.RemoveAll(file => string.Equals(file, fileName, StringComparison.OrdinalIgnoreCase)) > 0;

    private void Save() =>
        RegistryHelper.WriteToProductSettingsRegistryPath(RecentFilesSetting, string.Join(Separator.ToString(), files));
}
