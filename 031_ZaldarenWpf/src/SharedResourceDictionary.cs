using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;

namespace Zaldaren.Wpf;

public sealed class SharedResourceDictionary : ResourceDictionary
{
    private static readonly ConcurrentDictionary<Uri, CachedResourceDictionary>
        SharedDictionaries = new();

    private Uri? sourceUri;

    internal static void ClearCacheForTests()
    {
        SharedDictionaries.Clear();
    }

    private static bool IsInDesignMode
    {
        get
        {
            // The default metadata value of IsInDesignMode is read, which differs only under a
            // designer host, not per element.
            bool IsInDesignMode = (bool)
                DependencyPropertyDescriptor
                    .FromProperty(DesignerProperties.IsInDesignModeProperty, typeof(DependencyObject))
                    .Metadata.DefaultValue;
            return IsInDesignMode;
        }
    }

    public new Uri Source
    {
        // Outside design mode this returns the requested URI even when the content came from a
        // merged shared dictionary.
        get => IsInDesignMode ? base.Source : sourceUri;

        set
        {
            if (IsInDesignMode)
            {
                // If we're in design mode, we just fallback to default behaviour as we're unable
                // to share the designer's surface and the resource lookup.
                base.Source = value;
                return;
            }

            // A null source bypasses the cache, since a null key cannot go into the
            // ConcurrentDictionary.
            if (value is null)
            {
                base.Source = value;
                return;
            }

            sourceUri = value;

            if (!SharedDictionaries.TryGetValue(sourceUri, out var cached))
            {
                // If no shared resource dictionary has been previously registered
                // we then register ourselves as the shared resource dictionary.
                base.Source = value;
                // TryAdd can lose a race to another thread; this instance still keeps its own
                // loaded copy.
                SharedDictionaries.TryAdd(
                    sourceUri,
                    new(this, Dispatcher.CurrentDispatcher));
                return;
            }

            // Resource dictionaries belong to the thread that loaded them, so another dispatcher
            // loads its own copy.
            if (cached.Dispatcher == Dispatcher.CurrentDispatcher)
            {
                // We must be running on the same dispatcher thread that our shared resource dictionary
                // was created on, otherwise we'll find ourselves in trouble.
                MergedDictionaries.Add(cached.Dictionary);
            }
            else
            {
                base.Source = value;
            }
        }
    }

    /// <summary>
    /// Remembers which dispatcher owns the cached dictionary.
    /// </summary>
    private sealed record CachedResourceDictionary(ResourceDictionary Dictionary, Dispatcher Dispatcher);
}
