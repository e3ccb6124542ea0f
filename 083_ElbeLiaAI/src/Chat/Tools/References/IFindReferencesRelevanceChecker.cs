/*
 * Asynchronously judges candidate reference places against a question, given the content language,
 * and returns one combined result.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Tools.References;

internal interface IFindReferencesRelevanceChecker
{
   Task<FindReferencesRelevanceResult> CheckPlacesAsync(string question, string contentLanguage, IReadOnlyList<FindReferencesPlaceContext> places, CancellationToken cancellationToken);
}
