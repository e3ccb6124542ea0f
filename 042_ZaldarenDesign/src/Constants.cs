namespace Zaldaren.Design;

/// <summary>
/// The names of the built-in shape states, as the states are stored and looked up by name.
/// </summary>
public static class Constants
{
    public const string StateNormal = "Normal";
    public const string StateHover = "Hover";
    public const string StateDown = "Down";
    public const string StateVisited = "Visited";
    public const string StateDisabled = "Disabled";
    public const string StateSelected = "Selected";
    public const string StateHidden = "Hidden";
    public const string StateDragOver = "Drag Over";
    public const string StateDropCorrect = "Drop Correct";
    public const string StateDropIncorrect = "Drop Incorrect";
    public const string StateReview = "Review";

    /// <summary>The text of the [Obsolete] attribute on the binary serialization constructors.</summary>
    public const string BinarySerializationHandlerText = "This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+";
}
