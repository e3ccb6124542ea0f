/*
 * A running asset download: progress is raised as an int and completion as a DownloadResult, which
 * ExecuteTask also yields; Cancel is provided to stop it.
 */
using System;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Model
{
    public interface IAssetDownload : IEquatable<IAssetDownload>
    {
        event EventHandler<EventArgs<int>> Progressed;
        
        event EventHandler<EventArgs<DownloadResult>> Completed;
        
        IDownloadableAsset Asset { get; }
        
        Task<DownloadResult> ExecuteTask { get; }
        
        AssetDownloadType DownloadType { get; }
        
        void Cancel();
    }
}
