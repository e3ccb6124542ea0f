/*
 * Which kind of value editor a triage test case property uses.
 */
namespace ElbeLia.AI.Chat.Dev.TriageTesting;

internal enum TriageTestCasePropertyEditorKind
{
    String,
    Boolean,
    Number,
    Json,
    Choice
}
