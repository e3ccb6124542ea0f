/*
 * Two constant root domains for documentation searches, one for help content and one for support.
 */
namespace ElbeLia.AI.Chat.Tools.DocumentationAndHelp;

internal static class DocumentationSearchDomains
{
   internal const string RootZaldaren = "help-center.example";
   internal const string RootZaldarenSupport = "help-support.example";
}
