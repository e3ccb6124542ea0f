/*
 * Contract for one recorded action: its identity, window handles, time and frame span, cursor and
 * control geometry, display colors and icon, localized descriptions, and slide creation. It also
 * inherits binary and XML serialization, XML element creation and property-change notification, so
 * every implementer must support all of these alongside its own members.
 */
using Zaldaren.Capture.InputEvents.Helper;
using Zaldaren.Capture.InputEvents.Interfaces;
using Zaldaren.Capture.Recording;
using Zaldaren.Design;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Capture.Interfaces;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml;
using System;

namespace ElbeLia.Capture.Actions.Interfaces;

public interface IAction : ISerializable, INotifyPropertyChanged, IXSerializable, IXElementCreator
{
    string Name { get; }

    IActions Actions { get; }

    IRecording Recording { get; set; }

    nint ForegroundWindowHandle { get; }

    Guid ID { get; }

    int Index { get; }

    nint WindowHandle { get; }

    DateTime ActionTime { get; }

    ActionType ActionType { get; set; }
    bool CanPublish(IFlashbackEditor editor);
    int StartFrame { get; set; }
    int EndFrame { get; set; }
    Rectangle RecordingRectangle { get; }
    bool HasTooltips { get; }
    void SetTooltips(ITooltipAction[] tooltips);

    Point CursorPosition { get; }

    Point CursorEndPosition { get; }

    StockImages EventIcon { get; }

    AccessibilityHelper.Role Role { get; }

    Color BackgroundColor { get; set; }
    Color OutlineColor { get; }
    Color FontColor { get; }

    IFontDescriptor? ControlFont { get; }

    Rectangle ControlLocation { get; }

    /// <summary>
    /// Descriptions are resolved per language code; ActionDescriptionRTF is the rich-text
    /// counterpart of this plain string.
    /// </summary>
    string ActionDescription(string languageCode);

    bool Interactive { get; }

    string ActionDescriptionRTF(string languageCode);
    /// <summary>
    /// Returns an array, so one action can yield several slides; previousSlide is nullable and
    /// implementers must handle its absence.
    /// </summary>
    ISlide[] CreateSlide(IRecording recording, IFlashbackEditor editor, IScene scene, Guid associationGuid, ITrainingSettings trainingSettings, ISlide? previousSlide);

    /// <summary>
    /// The skipUniqueIDs flag selects whether unique identifiers go into the XML written here.
    /// </summary>
    void WriteXml(XmlWriter w, bool skipUniqueIDs);
    object Clone();
}
