namespace Zaldaren.ThreeSixty.Core
{
    /// <summary>
    /// Schedules the products' downloads that run in the background; it returns once they are
    /// scheduled, not when they finish.
    /// </summary>
    public interface IProductBackgroundDownloader
    {
        void ScheduleBackgroundDownloads();
    }
}
