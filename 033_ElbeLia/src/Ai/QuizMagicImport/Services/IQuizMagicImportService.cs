/*
 * Declares one asynchronous, cancellable operation that turns source text into an import response.
 */
using System.CodeDom.Compiler;
using System.Threading.Tasks;
using ElbeLia.Ai.QuizMagicImport.Models;

namespace ElbeLia.Ai.QuizMagicImport.Services;

internal interface IQuizMagicImportService
{
    Task<QuizMagicImportResponse> ImportAsync(
        string sourceText,
        System.Threading.CancellationToken cancellationToken);
}
