/*
 * Creates TrackingMemoryStream instances, with or without a starting capacity, and accepts
 * memory-usage deltas.
 */
namespace Zaldaren.IO
{
    internal interface ITrackingMemoryStreamFactory
    {
        TrackingMemoryStream Create();
        TrackingMemoryStream Create(int capacity);
        void ReportMemoryUsageDelta(int delta);
    }
}
