namespace Zaldaren.ThreeSixty.Api
{
    /// <summary>
    /// Progress for one downloaded file. The name can differ from the artifact name.
    /// </summary>
    public interface IDownloadProgress
    {
        /// File name for downloaded content, not necessarily artifact name.
        string Name { get; }

        /// File bytes copied as (%) of total bytes.
        int TotalProgress { get; }
    }
}
