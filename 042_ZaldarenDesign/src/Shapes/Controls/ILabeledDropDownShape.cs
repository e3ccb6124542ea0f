
/*
 * Text box that owns a matching combo box as its DropDown, with settable drop-down width, height
 * and right margin. Callers reposition the combo with CenterCombo and report its text edits
 * through NotifyComboTextChanged.
 */
namespace Zaldaren.Design.Shapes.Controls;

public interface ILabeledDropDownShape : ITextBox
{
    int ActualStartTime { get; }
    float GetNaturalHeight(float width);
    IComboBoxMatchingShape DropDown { get; }
    float DropDownWidth { get; set; }
    float DropDownHeight { get; set; }
    float ComboRightMargin { get; set; }
    bool EditableCombo { get; set; }

    void CenterCombo(bool forceRightMargin = false);
    void NotifyComboTextChanged();
}
