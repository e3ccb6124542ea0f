/*
 * Supplies a slide's notes, converted once at construction to plain text, as the single text of a
 * Notes sub-input.
 */
using System.Collections.Generic;

namespace Zaldaren.Design.Ai;

internal sealed class AiNotesSubInput : IAiSubInput
{
    public IEnumerable<string> AiSubInputText { get; }

    public AiSubInputType AiSubInputType => Design.Ai.AiSubInputType.Notes;

    public AiNotesSubInput(ISlide slide)
    {
        AiSubInputText = [TextEditor.GetPlainText(slide.Note)];
    }
}
