/*
 * Pairs a product with one version, publish time and release-notes link, and reads name, family,
 * channel and architecture from the wrapped product. Equality and hashing use family, channel and
 * version only.
 */
using System;
using Zaldaren.Model;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Zaldaren.ThreeSixty.Model;

[DebuggerDisplay($"{{{nameof(Name)}}} {{{nameof(Family)}}} {{{nameof(Channel)}}} {{{nameof(Version)}}}")]
public sealed class ProductRelease : IProductRelease, IArchitectureAwareProduct
{
    private readonly IProduct product;

    public ProductRelease(IProduct product, Version version, DateTimeOffset publishedAt, string releaseNotesUri)
    {
        this.product = product;
        Version = version;
        PublishedAt = publishedAt;
        // Null, empty, relative or malformed text leaves ReleaseNotesUri null, with no exception.
        ReleaseNotesUri = Uri.TryCreate(releaseNotesUri, UriKind.Absolute, out var uri) ? uri : null;
    }

    public string Name => product.Name;

    public ProductFamily Family => product.Family;

    public ProductChannel Channel => product.Channel;

    public Version Version { get; }

    public DateTimeOffset PublishedAt { get; }

    public Uri ReleaseNotesUri { get; }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        unchecked
        {
            // Architecture and Name are left out, as in Equals; a null Version just skips its
            // term.
            int hash = 17;
            hash = hash * 23 + Family.GetHashCode();
            hash = hash * 23 + Channel.GetHashCode();

            if (Version != null)
            {
                hash = hash * 23 + Version.GetHashCode();
            }

            return hash;
        }
    }

    /// <inheritdoc />
    public override bool Equals(object obj) => Equals(obj as IProductRelease);

    /// <inheritdoc />
    public bool Equals(IProductRelease other)
    {
        return other is not null
               && Family == other.Family
               && Channel == other.Channel
               && Version == other.Version;
    }

    /// <summary>
    /// Explicit, so it is reachable only through the interface; a wrapped product without
    /// architecture reports X86.
    /// </summary>
    Architecture IArchitectureAwareProduct.PlatformArchitecture =>
        product is IArchitectureAwareProduct { PlatformArchitecture: var architecture }
            ? architecture
            : Architecture.X86;
}
