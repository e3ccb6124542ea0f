/*
 * A publish target that also carries settable tracking data.
 */
using Zaldaren.Windows.Forms.Publishing;

namespace Zaldaren.Design.Publish;

public interface ITrackingDataPublishTarget : IPublishTarget
{
    TrackingData TrackingData { get; set; }
}
