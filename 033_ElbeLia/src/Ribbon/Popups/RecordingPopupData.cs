/*
 * Gallery button content that pairs a recording with its id; Id can be changed later, while
 * Recording is fixed at construction.
 */
using System;
using ElbeLia.Capture.Interfaces;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Ribbon.Popups
{
    public sealed class RecordingPopupData : IRibbonGalleryButtonContent
    {
        public Guid Id { get; set; }
        public IRecording Recording { get; private set; }

        public RecordingPopupData(Guid recordingId, IRecording recording)
        {
            Id = recordingId;
            Recording = recording;
        }
    }
}
