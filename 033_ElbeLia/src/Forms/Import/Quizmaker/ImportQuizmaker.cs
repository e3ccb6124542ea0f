using System.Collections.Generic;
using Zaldaren.QuizmakerImport.Model;
using ElbeLia.Forms.Import.Common;

namespace ElbeLia.Forms.Import.Quizmaker;

public sealed class ImportQuizmaker
{
    /// <summary>
    /// Shows the specified quiz project.
    /// </summary>
    /// <param name="quizProject">The quiz project.</param>
    /// <param name="destination">The destination.</param>
    /// <param name="destinations">The destinations.</param>
    /// <returns>System.Boolean.</returns>
    public static bool Show(QuizProject quizProject, ref object destination, IList<ImportFormSceneDestination> destinations)
    {
        return false;
    }
}
