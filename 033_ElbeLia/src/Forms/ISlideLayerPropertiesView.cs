/*
 * Declares a disposable properties window for slide layers. It reports each edit as its own event
 * carrying one typed value through EventArgs, such as a reset mode, a labeling shape or a boolean
 * flag, and it also exposes closing and closed notifications. State flows back in through
 * UpdateData, while Show, Disable and Enable control the window itself.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.SlideLayers;
using Zaldaren.Enums;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Forms;

internal interface ISlideLayerPropertiesView : IDisposable, IWindowState
{
    event EventHandler<EventArgs<ResetMode>> RequestResetModeChange;

    event EventHandler<EventArgs<SeekMode>> RequestSeekModeChange;

    event EventHandler<EventArgs<SlideLayerPresentAs>> RequestPresentAsChange;

    event EventHandler<EventArgs<IShape>> RequestLabeledByChange;

    event EventHandler<EventArgs<IShape>> RequestDescribedByChange;

    event EventHandler<EventArgs<bool>> RequestHideAtTimeEndChange;

    event EventHandler<EventArgs<bool>> RequestModalChange;

    event EventHandler<EventArgs<bool>> RequestPauseMainTimelineChange;

    event EventHandler<EventArgs<bool>> RequestStopOtherSubSlidesChange;

    event EventHandler<EventArgs<bool>> RequestHideAllDuringExtendedTimeChange;

    event System.Windows.Forms.FormClosingEventHandler FormClosing;

    event EventHandler Closed;

    bool Visible { get; }

    /// <summary>
    /// Takes the whole displayed state in a single call. Most settings are nullable, and the
    /// selected sub-slide count and the text box shapes arrive together with them.
    /// </summary>
    void UpdateData(
        ResetMode? resetMode,
        SeekMode? seekMode,
        bool? hideAtTimeEnd,
        bool? modal,
        bool? pauseMainTimeline,
        bool? stopOtherSubSlides,
        bool? hideAllDuringExtendedTime,
        string title,
        SlideLayerPresentAs? presentAs,
        IShape labeledBy,
        IShape describedBy,
        IEnumerable<IShape> textBoxShapes,
        int numberOfSelectedSubSlides,
        SlideLayerType? slideLayerType);

    void Show(System.Windows.Forms.IWin32Window owner);

    void Disable();

    void Enable();
}
