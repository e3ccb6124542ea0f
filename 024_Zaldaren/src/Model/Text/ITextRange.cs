/*
 * Describes a span of document text by Start and Length, with its text, link id, serialized state,
 * font and paragraph formatting, and bounds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Enums;
using Zaldaren.Model.Text.TextStyles;

namespace Zaldaren.Model.Text;

public interface ITextRange : IMutableBoxedStyle
{
    int Start { get; }

    int Length { get; }

    string Text { get; set; }

    Guid? LinkId { get; set; }

    string State { get; set; }

    ITextFont Font { get; }

    ITextPara Paragraph { get; }

    void ChangeCase(TextCase textCase);

    void Select();

    IEnumerable<Rectangle> Bounds { get; }

    IHyperlink Hyperlink { get; }

    /// <summary>
    /// Save returns a plain object that Restore takes back, so callers keep it without looking
    /// inside.
    /// </summary>
    object Save();
    void Restore(object state);
}
