/*
 * Stores sent prompts and steps back and forward through them.
 */
using ElbeLia.AI.Chat.UI.Data;

namespace ElbeLia.AI.Chat.UI.ViewModel;

public interface IPromptHistory
{
   void AddPrompt(string prompt);
   string ToPrevious(string currentText);
   string ToNext();
   void Clear();
}
