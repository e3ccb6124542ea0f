/*
 * Adds display text to Option, where MinLength(1) makes an empty Text string fail validation.
 */
using Zaldaren;
using System.ComponentModel.DataAnnotations;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Options;

internal class TextOption : Option
{
    [MinLength(1)]
    public string Text { get; set; }

    public TextOption()
    {
    }

    public TextOption(TextOption other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        Text = other.Text;
    }
}
