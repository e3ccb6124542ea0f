/*
 * An installable, disposable product that outside code informs when a download is created or
 * progresses, optionally per asset download type, and when its product metas are updated; its
 * recorded failure can also be cleared.
 */
using System;
using System.Collections.Generic;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Common.Deployment
{
    public interface INotifiableProduct : IInstallableProduct, IDisposable
    {
        void NotifyDownloadCreated();
        void NotifyDownloadCreated(AssetDownloadType downloadType);
        void NotifyDownloadProgressed(int newProgressPercent);
        void NotifyDownloadProgressed(int newProgressPercent, AssetDownloadType assetDownloadType);
        void NotifyUpdated(IEnumerable<IProductMeta> newProductMetas = null);
        void ClearFailure();
    }
}
