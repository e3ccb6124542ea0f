/*
 * Options for training slides created in one recording mode, covering feedback, attempts, hint
 * captions, click and keyboard inputs, mouse visibility and language; it can also produce an XML
 * element.
 */
using Zaldaren.Capture.Recording;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.Capture.Interfaces;

public interface ITrainingSettings : IXElementCreator
{
    bool ShowCorrectFeedback { get; set; }

    bool ShowIncorrectFeedback { get; set; }

    bool CreateResultSlide { get; set; }

    int MaxAttempts { get; set; }

    bool ShowTryAgainFeedback { get; set; }

    bool ShowHandCursorWhenHovering { get; set; }

    /// <summary>
    /// This member and UseInteractionForClickBoxesAndKeyboardInputs have only getters, so callers
    /// cannot set them through this interface.
    /// </summary>
    bool AddClickBoxesAndKeyboardInputs { get; }

    RecordingMode RecordingMode { get; set; }

    HintCaptionSetting ShowHintCaptions { get; set; }

    bool AddClickHighlightBoxes { get; set; }

    bool UseInteractionForClickBoxesAndKeyboardInputs { get; }

    bool ShowMouse { get; set; }

    ILanguage? Language { get; set; }
}
