/*
 * Asks the user asynchronously about automatic generation for one kind, and resets these settings.
 */
using System.Threading.Tasks;

namespace Zaldaren.Design.Ai.AiAutoGeneration;

public interface IAiAutoGenSettings
{
    Task<bool> PromptUserForAutomaticAiGenerationAsync(AiAutoGenerationType aiAutoGenerationType);

    void ResetSettings();
}
