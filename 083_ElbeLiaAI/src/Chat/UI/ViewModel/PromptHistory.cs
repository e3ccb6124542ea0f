using System.Collections.Generic;

namespace ElbeLia.AI.Chat.UI.ViewModel;

/// <summary>
/// The prompts sent in this chat, walked back and forth with the arrow keys of the prompt box. The text
/// being typed when the walk starts is kept and comes back at the end of the walk.
/// </summary>
public sealed class PromptHistory : IPromptHistory
{
    private readonly List<string> prompts = [];
    private int position;
    private string draft;

    public void AddPrompt(string prompt)
    {
        if (!string.IsNullOrWhiteSpace(prompt))
        {
            prompts.Add(prompt);
        }

        position = prompts.Count;
        draft = null;
    }

    /// <summary>
    /// The prompt before the one shown, or null when there is none.
    /// </summary>
    public string ToPrevious(string currentText)
    {
        if (position == 0)
        {
            return null;
        }

        if (position == prompts.Count)
        {
            draft = currentText;
        }

        position--;
        return prompts[position];
    }

    /// <summary>
    /// The prompt after the one shown, the text typed before the walk when the walk comes back to its end,
    /// or null when the walk is already at its end.
    /// </summary>
    public string ToNext()
    {
        if (position >= prompts.Count)
        {
            return null;
        }

        position++;
        return position == prompts.Count ? draft ?? string.Empty : prompts[position];
    }

    public void Clear()
    {
        prompts.Clear();
        position = 0;
        draft = null;
    }
}
