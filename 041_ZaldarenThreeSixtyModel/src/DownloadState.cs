namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Download state of an asset
    /// </summary>
    public enum DownloadState
    {
        //No state was provided
        Unknown,
        //Asset is currently being downloaded
        Downloading,
        //Asset is available  locally
        Available,
        //No download and no local asset (the JSON-RPC helpers' name for it)
        None,
        //Asset is downloaded (the JSON-RPC helpers' name for a local asset)
        Downloaded,
    }
}
