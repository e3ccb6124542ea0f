using System.Collections.Generic;

namespace Zaldaren.Windows.Forms.Metro;

/// <summary>What an automation client reads of an open <see cref="MetroMessageBox"/>.</summary>
public sealed class MetroMessageBoxAutomationInfo
{
    public string Title { get; set; }

    public string Message { get; set; }

    public string MessageBoxButtonsKind { get; set; }

    public string MessageBoxIconKind { get; set; }

    public IReadOnlyList<MetroMessageBoxAutomationButton> Buttons { get; set; }

    public bool CheckBoxVisible { get; set; }

    public string CheckBoxText { get; set; }

    public bool CheckBoxChecked { get; set; }
}

/// <summary>One button of an open <see cref="MetroMessageBox"/>: its result and label.</summary>
public sealed class MetroMessageBoxAutomationButton
{
    public string DialogResultName { get; set; }

    public string Text { get; set; }
}
