/*
 * Opens a modal variable editor over the current project's variables and turns a dialog confirmed
 * with OK into a new wrapped variable, returning null otherwise.
 */
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;
using Zaldaren.Enums;
using System;
using System.Windows.Forms;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal sealed class TriggerObjectFactory : ITriggerObjectFactory
    {
        public IVariableWrapper CreateVariable(VariableDataType? variableDataType = null)
        {
            using (var variableEditor = new VariableEditor(ProjectProvider.Current.Variables))
            {
                variableEditor.Variable = null;
                // When a data type is requested, the editor is preset to it and locked, so only a
                // variable of that type can be made. Without one, the editor's own default type
                // stands.
                if (variableDataType.HasValue)
                {
                    variableEditor.VariableDataType = variableDataType.Value;
                    variableEditor.LockVariableType = true;
                }
                if (variableEditor.ShowDialog() == DialogResult.OK)
                {
                    return new VariableWrapper(new Variable(variableEditor.VariableName, variableEditor.VariableDataType, variableEditor.VariableValue)
                    {
                        IsRandom = variableEditor.Random,
                        RandomMin = variableEditor.RandomMin,
                        RandomMax = variableEditor.RandomMax
                    });
                }
            }
            return null;
        }
    }
}
