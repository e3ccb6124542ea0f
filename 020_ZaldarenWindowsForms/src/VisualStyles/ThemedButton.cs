/*
 * Button parts and states with explicit values: 0 for don't-care and 1 for root, then push button
 * states 2 to 6, radio button states 7 to 14, check box states 15 to 26, group box states 27 and
 * 28, and UserButton 29. Because every value is written out, reordering members in source does not
 * change any number.
 */
namespace Zaldaren.Windows.Forms.VisualStyles
{
    // Defining the possible states of any button
    public enum ThemedButton
    {
        ButtonDontCare = 0,
        ButtonRoot = 1,
        PushButtonNormal = 2,
        PushButtonHot = 3,
        PushButtonPressed = 4,
        PushButtonDisabled = 5,
        PushButtonDefault = 6,
        /// <summary>
        /// Each radio and check box block runs normal, hot, pressed, disabled, so
        /// CheckBoxCheckedNormal is 19 and CheckBoxCheckedPressed, two steps later, is 21.
        /// </summary>
        RadioButtonUncheckedNormal = 7,
        RadioButtonUncheckedHot = 8,
        RadioButtonUncheckedPressed = 9,
        RadioButtonUncheckedDisabled = 10,
        RadioButtonCheckedNormal = 11,
        RadioButtonCheckedHot = 12,
        RadioButtonCheckedPressed = 13,
        RadioButtonCheckedDisabled = 14,
        CheckBoxUncheckedNormal = 15,
        CheckBoxUncheckedHot = 16,
        CheckBoxUncheckedPressed = 17,
        CheckBoxUncheckedDisabled = 18,
        CheckBoxCheckedNormal = 19,
        CheckBoxCheckedHot = 20,
        CheckBoxCheckedPressed = 21,
        CheckBoxCheckedDisabled = 22,
        CheckBoxMixedNormal = 23,
        CheckBoxMixedHot = 24,
        CheckBoxMixedPressed = 25,
        CheckBoxMixedDisabled = 26,
        GroupBoxNormal = 27,
        GroupBoxDisabled = 28,
        UserButton = 29,
    }
}
