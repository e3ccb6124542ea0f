/*
 * Holds one primary thumbnail provider plus per-language providers keyed by language name,
 * case-insensitively, all guarded by one lock. The cache owns every stored provider and disposes
 * any it replaces or clears. A render reads the generation through CaptureRenderState, builds a
 * provider, then hands it to Publish with that generation. Any change made in between advances the
 * generation, so the late result is refused. Version advances only on invalidation-style changes,
 * while generation also advances on every content change.
 */
using Zaldaren.Model;
using Zaldaren.Translation;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Zaldaren.Design;

internal sealed class ThumbnailCache
{
    private int version;
    /// <summary>
    /// Incremented by every replace, clear, publish and version advance, so a captured value
    /// matches only while nothing has changed.
    /// </summary>
    private int generation;
    private bool isDirty = true;
    private readonly Dictionary<string, ThumbnailProvider> localized = new(StringComparer.OrdinalIgnoreCase);
    private ThumbnailProvider? primary;
    private readonly Lock syncRoot = new();

    public bool HasPrimary
    {
        get
        {
            using Lock.Scope _ = syncRoot.EnterScope();
            return primary != null;
        }
    }

    /// <summary>The main preview itself (not a copy); null when there is none. The cache keeps owning it.</summary>
    public ThumbnailProvider? Primary
    {
        get
        {
            using Lock.Scope _ = syncRoot.EnterScope();
            return primary;
        }
    }

    public bool IsDirty
    {
        get
        {
            using Lock.Scope _ = syncRoot.EnterScope();
            return isDirty;
        }
    }

    public int Version
    {
        get
        {
            using Lock.Scope _ = syncRoot.EnterScope();
            return version;
        }
    }

    /// <summary>
    /// Returns true only on a clean-to-dirty transition, but always advances the version, even when
    /// the cache is already dirty.
    /// </summary>
    public bool Invalidate()
    {
        using Lock.Scope _ = syncRoot.EnterScope();
        bool wasDirty = isDirty;
        isDirty = true;
        AdvanceVersion();
        return !wasDirty;
    }

    public void MarkClean()
    {
        using Lock.Scope _ = syncRoot.EnterScope();
        isDirty = false;
    }

    public void RestoreDirtyState(bool wasDirty)
    {
        using Lock.Scope _ = syncRoot.EnterScope();
        isDirty = wasDirty;
        AdvanceVersion();
    }

    public (int Generation, int Version) CaptureRenderState()
    {
        using Lock.Scope _ = syncRoot.EnterScope();
        return (generation, version);
    }

    public ThumbnailProvider? ClonePrimary()
    {
        using Lock.Scope _ = syncRoot.EnterScope();
        return (ThumbnailProvider?)primary?.Clone();
    }

    public IThumbnail? ClonePrimary(int maxSize)
    {
        using Lock.Scope _ = syncRoot.EnterScope();
        return primary?.Clone(maxSize);
    }

    /// <summary>
    /// Yields a clone only when an image exists, the cache is clean, any source is valid, and the
    /// provider can serve the size; for example, preferred 256 with maxSize 128 clones, while
    /// maxSize 512 returns null.
    /// </summary>
    public IThumbnail? CloneValid(ILanguage language, int maxSize)
    {
        using Lock.Scope _ = syncRoot.EnterScope();
        var provider = GetProvider(language);

        return provider?.Image != null
               && !isDirty
               && (provider.Source == null || provider.IsValid)
               && provider.PreferredSize >= maxSize
            ? provider.Clone(maxSize)
            : null;
    }

    public int? GetWidth(ILanguage? language)
    {
        using Lock.Scope _ = syncRoot.EnterScope();
        return GetProvider(language)?.Width;
    }

    public IThumbnail Publish(
        ThumbnailProvider provider,
        ILanguage? language,
        int renderGeneration,
        Func<bool> canPublish)
    {
        using Lock.Scope _ = syncRoot.EnterScope();
        // On a stale or vetoed publish the provider is returned unstored, so the cache never takes
        // ownership of it.
        if (renderGeneration != generation || !canPublish())
        {
            return provider;
        }

        var clone = provider.Clone(provider.PreferredSize);

        // Ownership transfers only after Clone succeeds. The generation check ensures a late render cannot
        // replace a thumbnail that was changed after the render started.
        ReplaceCore(provider, language);
        isDirty = false;
        // Advancing here makes a second render captured at the same generation fail its check.
        generation++;
        return clone;
    }

    public void Replace(ThumbnailProvider? provider, ILanguage? language)
    {
        using Lock.Scope _ = syncRoot.EnterScope();
        ReplaceCore(provider, language);
        generation++;
    }

    public void RestorePrimary(ThumbnailProvider? provider, bool updateDirtyState)
    {
        using Lock.Scope _ = syncRoot.EnterScope();
        ReplaceCore(provider, null);

        if (updateDirtyState)
        {
            // A restored provider without an image leaves the cache dirty, and only then does the
            // version advance.
            isDirty = provider?.Image == null;
            if (isDirty)
            {
                AdvanceVersion();
            }
        }

        generation++;
    }

    public void Clear(ILanguage? language)
    {
        Replace(null, language);
    }

    public void ClearAll()
    {
        using Lock.Scope _ = syncRoot.EnterScope();
        ClearAllCore();
        generation++;
    }

    /// <summary>
    /// Unlike ClearAll, also advances the version, which marks the emptied cache as a new state.
    /// </summary>
    public void Discard()
    {
        using Lock.Scope _ = syncRoot.EnterScope();
        ClearAllCore();
        AdvanceVersion();
    }

    public void SetPrimarySource(IThumbnailSource? source)
    {
        using Lock.Scope _ = syncRoot.EnterScope();
        // With no primary, the source is dropped.
        if (primary != null)
        {
            primary.Source = source;
        }
    }

    /// <summary>
    /// Bumping generation alongside version means any version change also rejects renders already
    /// in flight.
    /// </summary>
    private void AdvanceVersion()
    {
        version++;
        generation++;
    }

    private void ClearAllCore()
    {
        foreach (var cachedProvider in localized.Values)
        {
            cachedProvider.Dispose();
        }

        localized.Clear();
        primary?.Dispose();
        primary = null;
    }

    private ThumbnailProvider? GetProvider(ILanguage? language)
    {
        return language != null
            ? localized.GetValueOrDefault(language.Name)
            : primary;
    }

    private void ReplaceCore(ThumbnailProvider? provider, ILanguage? language)
    {
        if (language != null)
        {
            // Removing before Add keeps Add from throwing on an existing key, and a null provider
            // simply leaves the entry removed.
            if (localized.Remove(language.Name, out var existing))
            {
                existing.Dispose();
            }

            if (provider != null)
            {
                localized.Add(language.Name, provider);
            }

            return;
        }

        // A null language targets the primary, whose old provider is disposed before being
        // overwritten.
        primary?.Dispose();
        primary = provider;
    }
}
