/*
 * The three answers to an unsaved-changes prompt: save, discard or cancel.
 */
namespace ElbeLia.AI.Chat.Dev;

internal enum UnsavedChangesChoice
{
    Save,
    DontSave,
    Cancel
}
