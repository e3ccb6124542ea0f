using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SchemaManagement;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Storyline.Recording.Settings;

/// <summary>
/// Settings of one training mode (watch, try or test): which help is shown, the feedback given and
/// how many attempts a learner has. Subclasses give the element its name.
/// </summary>
[ChildElementInfo(typeof(LanguageModel))]
public abstract class TrainingSettingsModel : ModelCompositeElement
{
    [Schema("mode")]
    public EnumValue<RecordingMode> RecordingMode { get; set; } = Enums.RecordingMode.View;

    [Schema("hintCaptions")]
    public EnumValue<HintCaptionSetting> ShowHintCaptions { get; set; } = HintCaptionSetting.None;

    [Schema("tipsToRollover")]
    public BooleanValue ConvertTooltipsToRollover { get; set; } = false;

    [Schema("clickBoxes")]
    public BooleanValue AddClickHighlightBoxes { get; set; } = false;

    [Schema("showMouse")]
    public BooleanValue ShowMouse { get; set; } = false;

    [Schema("correctFb")]
    public BooleanValue ShowCorrectFeedback { get; set; } = false;

    [Schema("incorrectFb")]
    public BooleanValue ShowIncorrectFeedback { get; set; } = false;

    [Schema("tryAgainFb")]
    public BooleanValue ShowTryAgainFeedback { get; set; } = false;

    [Schema("maxAttempts")]
    public Int32Value MaxAttempts { get; set; } = 1;

    [Schema("handCursor")]
    public BooleanValue ShowHandCursorWhenHovering { get; set; } = false;

    [Schema("resultSlide")]
    public BooleanValue CreateResultSlide { get; set; } = false;

    public LanguageModel Language
    {
        get => GetElement<LanguageModel>();
        set => SetElement(value);
    }
}
