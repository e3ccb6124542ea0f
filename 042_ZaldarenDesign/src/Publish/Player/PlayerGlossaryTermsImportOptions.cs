/*
 * Carries the file path and merge replace mode for a glossary import.
 */
namespace Zaldaren.Design.Publish.Player;
internal sealed class PlayerGlossaryTermsImportOptions
{
    public string Path { get; set; }
    public PlayerGlossaryTermMergeReplaceMode ReplaceMode { get; set; }
}
