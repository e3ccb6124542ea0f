/*
 * Defines a previewable video shape built from a recording, with a copy-paste correlation Guid and
 * a mouse visibility flag. It keeps both original and current start and end frames. Initialize and
 * UpdateVideoAsset each take an editor and a frame range. UpdateVideoAsset also takes a context
 * start time, which defaults to 0.
 */
using System;
using Zaldaren.Capture.Recording;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using ElbeLia.Capture.Interfaces;

namespace ElbeLia.Shapes
{
    public interface IFlashbackVideoShape : IVideoShape, IWebObjectPreview
    {
        IRecording Recording { get; }

        Guid CopyPasteCorrelationGuid { get; }

        bool ShowMouse { get; set; }

        int OriginalStartFrame { get; set; }

        int OriginalEndFrame { get; set; }

        int StartFrame { get; set; }

        int EndFrame { get; set; }

        void ResetDirtyInformation();

        void UpdateVideoAsset(IFlashbackEditor editor, int startframe, int endframe, int contextStartTime = 0);

        void Initialize(IFlashbackEditor editor, int startframe, int endframe);
    }
}
