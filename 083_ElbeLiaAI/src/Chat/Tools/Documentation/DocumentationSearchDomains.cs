/*
 * The two allowed documentation host names, re-exposed by DocumentationSearchTool's own constants.
 */
namespace ElbeLia.AI.Chat.Tools.Documentation
{
    internal static class DocumentationSearchDomains
    {
        internal const string RootZaldaren = "vendor.example";
        internal const string RootZaldarenSupport = "vendorsupport.example";
    }
}
