/*
 * Declares a free-form text entry interaction. It links by guid to a variable, a text entry box
 * and a submit control, and has a case-sensitivity flag and calls to add text choices and create
 * or remove those parts.
 */
using System;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using ElbeLia.Shapes.Controls;
using ElbeLia.Quiz;
using Zaldaren.Design.Ai;

namespace ElbeLia.Shapes.Interactions;

public interface IFreeFormTextEntryInteractionShape : IFreeFormInteractionBaseShape
{
    Guid VariableGuid { get; }
    Guid TextEntryGuid { get; set; }
    Guid SubmitGuid { get; set; }
    bool CaseSensitive { get; set; }
    ITextEntryShape TextBox { get; }

    #region Methods

    IScoringDataProvider AddChoice(string text);
    void CreateTextEntry();
    /// <summary>
    /// The button type selects one of the two TextEntrySubmitButtonType kinds, a hotspot or a
    /// button.
    /// </summary>
    void CreateSubmitButton(TextEntrySubmitButtonType buttonType);
    void RemoveSubmitButton();

    #endregion
}
