/*
 * Holds a mutable collection of asset library scopes and must be disposed when no longer needed.
 */
using Autofac;
using System;
using System.Collections.ObjectModel;
using System.Timers;
using Zaldaren.Design;
using ElbeLia.AssetLibrary.Scope;

namespace ElbeLia.AssetLibrary.Internal.Scope
{
    internal interface IAssetLibraryScopeProvider : IDisposable
    {
        Collection<IAssetLibraryScope> Scopes { get; }
    }
}
