/*
 * Adds a link's id and the start and length of its text span to Hyperlink. For a null source these
 * three values stay 0.
 */
using System;

namespace Zaldaren.QuizmakerImport.Model;

[Serializable()]
public sealed class TextHyperlink : Hyperlink
{
    public TextHyperlink(object hyperlink) : base(hyperlink)
    {
        if (hyperlink is not null)
        {
            Id = GetProperty<int>(hyperlink, "Id");
            Start = GetProperty<int>(hyperlink, "Start");
            Length = GetProperty<int>(hyperlink, "Length");
        }
    }

    public int Id { get; private set; }
    public int Length { get; private set; }
    public int Start { get; private set; }
}
