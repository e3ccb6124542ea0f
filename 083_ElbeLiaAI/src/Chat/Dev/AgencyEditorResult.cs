/*
 * Mutable holder pairing a change flag with an optional name.
 */
namespace ElbeLia.AI.Chat.Dev;

internal sealed class AgencyEditorResult
{
    public bool AgenciesChangedOnDisk { get; set; } = false;
    /// <summary>
    /// Stays null unless a caller assigns a name.
    /// </summary>
    public string SelectedAgencyNameOnClose { get; set; } = null;
}
