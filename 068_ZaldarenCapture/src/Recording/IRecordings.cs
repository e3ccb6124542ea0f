/*
 * A thread-safe, serialized list of recordings with an optional selected recording, a nullable
 * lookup by GUID, and add and remove events.
 */
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using System;

namespace Zaldaren.Capture.Recording;

public interface IRecordings : ISerializedCollectionBase<IRecordingBase>, IThreadSafeList<IRecordingBase>
{
    IRecordingBase? SelectedRecording { get; set; }
    IRecordingBase? FindByGuid(Guid recordingGuid);
    event RecordingEventHandler RecordingAdded;
    event RecordingEventHandler RecordingRemoved;
}
