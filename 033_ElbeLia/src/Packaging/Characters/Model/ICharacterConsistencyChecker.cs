/*
 * Checks a directory asynchronously and returns a tuple of a validity flag, a cancellation flag
 * and a message.
 */
using System.Threading.Tasks;

namespace ElbeLia.Packaging.Characters.Model;

internal interface ICharacterConsistencyChecker
{
    Task<(bool isValid, bool isCancelled, string message)> CheckAsync(string directoryPath);
}
