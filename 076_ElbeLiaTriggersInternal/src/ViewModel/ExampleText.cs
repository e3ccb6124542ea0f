/*
 * Example texts for the wizard, each built once by filling the same example format resource with a
 * sample value.
 */
namespace ElbeLia.Triggers.Internal.ViewModel;

internal static class ExampleText
{
    /// <summary>
    /// Static initializers run in textual order, so this field must stay above the fields that use
    /// it; moved below them, they would format with a null format and throw during type
    /// initialization.
    /// </summary>
    private static readonly string ExampleFormat = Properties.Resources.ExampleTextFormat;

    /// <summary>
    /// The strings are read once, when the type initializes, and are not recomputed afterwards.
    /// </summary>
    public static readonly string Event = string.Format(ExampleFormat, Properties.Resources.UserClicks);

    public static readonly string Action = string.Format(ExampleFormat, Properties.Resources.JumpToSlide);

    public static readonly string Animation = string.Format(ExampleFormat, Properties.Resources.Entrance);

    public static readonly string Dial = string.Format(ExampleFormat, Properties.Resources.Dial1);

    public static readonly string Slider = string.Format(ExampleFormat, Properties.Resources.Slider1);

    public static readonly string Slide = string.Format(ExampleFormat, Properties.Resources.NextSlide);

    public static readonly string Layer = string.Format(ExampleFormat, Properties.Resources.Layer1);

    public static readonly string Scene = string.Format(ExampleFormat, Properties.Resources.NextScene);

    public static readonly string Interaction = string.Format(ExampleFormat, Properties.Resources.TrueFalse);

    public static readonly string Email = string.Format(ExampleFormat, Properties.Resources.ExampleEmail);

    public static readonly string Url = string.Format(ExampleFormat, Properties.Resources.ExampleUrl);

    public static readonly string Media = string.Format(ExampleFormat, Properties.Resources.Video1);

    public static readonly string Shape = string.Format(ExampleFormat, Properties.Resources.Rectangle1);

    /// <summary>
    /// ThisLayer takes its sample from the Zaldaren.Design resources, unlike the other fields.
    /// </summary>
    public static readonly string ThisLayer = string.Format(ExampleFormat, Zaldaren.Design.Properties.Resources.ThisLayer);

    public static readonly string Key = string.Format(ExampleFormat, Properties.Resources.EnterKey);

    public static readonly string Path = string.Format(ExampleFormat, Properties.Resources.PathExample);

    public static readonly string Result = string.Format(ExampleFormat, Properties.Resources.ResultsExample);

    public static readonly string State = string.Format(ExampleFormat, Properties.Resources.StateExample);

    public static readonly string Variable = string.Format(ExampleFormat, Properties.Resources.VariableExample);

    public static readonly string Hyperlink = string.Format(ExampleFormat, Properties.Resources.ClickHere);

    /// <summary>
    /// XApiTarget and ThisSlide use the same sample resource, so they hold equal text.
    /// </summary>
    public static readonly string XApiTarget = string.Format(ExampleFormat, Properties.Resources.ThisSlideLower);

    public static readonly string ThisSlide = string.Format(ExampleFormat, Properties.Resources.ThisSlideLower);

    public static readonly string Emphasis = string.Format(ExampleFormat, Properties.Resources.EmphasisExample);
}
