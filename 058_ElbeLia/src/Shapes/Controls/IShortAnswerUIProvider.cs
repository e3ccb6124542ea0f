/*
 * Holds a short answer control's settings: Guids for the correct-answer slide, the
 * incorrect-answer slide and a variable, a shape collection, a key, case sensitivity, and a
 * read-only answer list set through SetCorrectAnswers.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System;

namespace ElbeLia.Shapes.Controls;

/// <summary>
/// Provides UI elements for a short answer control
/// </summary>
public interface IShortAnswerUIProvider
{
    Guid CorrectSlideGuid { get; set; }

    Guid InCorrectSlideGuid { get; set; }

    Zaldaren.Design.IShapeCollection Shapes { get; set; }

    IReadOnlyList<string> CorrectAnswers { get; }

    Guid VariableGuid { get; set; }

    Keys KeyPressData { get; set; }

    bool CaseSensitive { get; set; }

    void SetCorrectAnswers(IEnumerable<string> answers);
}
