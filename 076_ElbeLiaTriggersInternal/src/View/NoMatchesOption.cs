using ElbeLia.Triggers.Internal.ViewModel;
using ElbeLia.Triggers.Properties;

namespace ElbeLia.Triggers.Internal.View;

/// <summary>
/// For when a <see cref="ConditionEditorLinesViewModel"/> doesn't find any items to display after filtering
/// </summary>
internal sealed class NoMatchesOption : ITriggerOption
{
    /// <summary>
    /// A single shared instance; the option is disabled and never selected, and Select does
    /// nothing, so it can only show the no-matches text.
    /// </summary>
    public static NoMatchesOption Instance = new();

    private NoMatchesOption()
    {
    }

    public string DisplayName => Resources.NoMatches;
        
    public string EditorGroup => string.Empty;
        
    public bool IsEnabled => false;
        
    public bool IsSelected => false;
        
    public void Select()
    {
    }
}
