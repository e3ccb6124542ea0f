/*
 * Presents one character as a full character library with no download or publishing behaviour. The
 * list built in the constructor holds just that character, and Metas turns it into a single meta.
 * Every query reports it as published, downloaded and valid, never downloading or removable. The
 * event accessors discard handlers, so no event is raised.
 */
using System;
namespace ElbeLia.Packaging.Characters.ViewModel;

using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

internal sealed class CharacterLibrary : ICharacterLibrary
{
    private readonly IEnumerable<ICharacter> characters;

    /// <summary>
    /// The list always has exactly one entry, which is the one Metas reads with First, so First
    /// never meets an empty list.
    /// </summary>
    public CharacterLibrary(ICharacter character) => characters = new List<ICharacter> { character };
    
    /// <summary>
    /// Empty add and remove bodies drop subscribed handlers, so subscribers are never called.
    /// </summary>
    public event EventHandler<Zaldaren.ThreeSixty.Model.EventArgs<string>> Removed { add {} remove {} }
    
    public event EventHandler<Zaldaren.ThreeSixty.Model.EventArgs<string>> Unpublished { add {} remove {} }
    
    public event EventHandler<Zaldaren.ThreeSixty.Model.EventArgs<string>> DownloadCreated { add {} remove {} }
    
    public event EventHandler<Zaldaren.ThreeSixty.Model.EventArgs<string, int>> DownloadProgressed { add {} remove {} }
    
    public event EventHandler<Zaldaren.ThreeSixty.Model.EventArgs<string, DownloadResultStatus>> DownloadCompleted { add {} remove {} }
    
    public event EventHandler<Zaldaren.ThreeSixty.Model.EventArgs<Download>> TypedDownloadCreated { add {} remove {} }

    public event EventHandler<Zaldaren.ThreeSixty.Model.EventArgs<Download, int>> TypedDownloadProgressed { add {} remove {} }
    
    public event EventHandler<Zaldaren.ThreeSixty.Model.EventArgs<Download, DownloadResultStatus>> TypedDownloadCompleted { add {} remove {} }

    /// <summary>
    /// Each read creates a new FileCharacterMetaFactory and calls Create again, so the one-element
    /// list is rebuilt every time.
    /// </summary>
    public IEnumerable<ICharacterMeta> Metas => 
        new List<ICharacterMeta> { new FileCharacterMetaFactory().Create(characters.First()) };

    public IEnumerable<IFilter> Filters => new List<IFilter>();
    
    public IEnumerable<IFilter> PoseFilters => new List<IFilter>();
    
    public bool IsPublished(string characterId) => true;
    
    public bool IsDownloaded(string characterId) => true;
    
    public bool IsDownloading(string characterId) => false;

    /// <summary>
    /// There is never a download to return; callers get null for any package id.
    /// </summary>
    public Download GetDownload(string packageId) => null;

    public bool IsValid(string characterId) => true;

    /// <summary>
    /// Download and removal requests are accepted and ignored, consistent with IsDownloading and
    /// CanRemove returning false.
    /// </summary>
    public void CreateDownload(string characterId) {}

    public void CancelDownload(string characterId) {}

    public bool CanRemove(string characterId) => false;

    public void Remove(string characterId) {}

    public void NotifyInUse(string characterId) {}
}
