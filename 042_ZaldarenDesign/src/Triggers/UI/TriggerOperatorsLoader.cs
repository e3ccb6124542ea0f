/*
 * Fills a combo box with the non-conditional operators that suit a project variable's data type,
 * then sizes its drop-down and may select the first entry. Items are added between BeginUpdate and
 * EndUpdate. The previous selection is read before the list is cleared, so a default is chosen
 * only when nothing was selected before.
 */
using Zaldaren.Enums;
using Zaldaren.Internal;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.Metro;
using System;
using System.Linq;

namespace Zaldaren.Design.Triggers.UI;

public class TriggerOperatorsLoader
{
    public static void LoadOperators(IMetroComboBox comboBox, Guid varguid, IVariables projectVariables, bool setDefaultIndex = true)
    {
        comboBox.BeginUpdate();
        int originallySelectedIndex = comboBox.SelectedIndex;
        try
        {
            comboBox.ClearItems();

            var variabletouse = projectVariables.GetVariableByGuid(varguid);
            if (variabletouse != null)
            {
                foreach (Operators op in Enum.GetValues(typeof(Operators)))
                {
                    if (op != Operators.None)
                    {
                        if (OperatorDataValues.ContainsVarDataType([variabletouse.VariableDataType], op))
                        {
                            // Conditional operators are left out; each entry carries Guid.Empty
                            // and the operator's description text.
                            if (!OperatorDataValues.IsConditional(op))
                            {
                                var id=new TriggerWizardComboItem(Guid.Empty, op, OperatorsInfo.GetDescription(op));
                                comboBox.AddItem(id);
                            }
                        }
                    }
                }
            }
        }
        finally
        {
            comboBox.EndUpdate();
        }
        SetDropDownHeight(comboBox);
        SetSelectedIndex(comboBox, setDefaultIndex, originallySelectedIndex);
    }

    private static void SetDropDownHeight(IMetroComboBox comboBox)
    {
        if (comboBox.ItemCount < 0)
        {
            return;
        }
        // Leaves room for one extra row, capped at 20 rows: 5 items give 6 row heights, and 30
        // items give 20.
        comboBox.DropDownHeight = Math.Min((comboBox.ItemCount + 1) * ObjectComboDrawing.ComboItemsHeight, 20 * ObjectComboDrawing.ComboItemsHeight);
    }

    private static void SetSelectedIndex(IMetroComboBox comboBox, bool setDefaultIndex, int originallySelectedIndex)
    {
        // Leaves the selection alone when defaults are off, when something was selected before the
        // reload, or when the list is empty.
        if (!setDefaultIndex || originallySelectedIndex >= 0 || comboBox.ItemCount <= 0)
        {
            return;
        }
        comboBox.SelectedIndex = 0;
    }
}
