using System.Collections.Generic;

namespace Zaldaren.Design.Publish.Player;

/// <summary>
/// Results from glossary import
/// </summary>
internal sealed class PlayerGlossaryImportResult
{
    /// <summary>
    /// Holds the terms read by an import; it is set separately from the status code, which
    /// describes the outcome.
    /// </summary>
    internal List<PlayerGlossaryTerm> ImportedTerms { get; set; }

    internal PlayerGlossaryImportStatusCode StatusCode { get; set; }
}
