using Zaldaren.Design.Commands;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;
using Zaldaren.Design.UI.Ribbon;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands;

/// <summary>
/// Entry of the variables context submenu: creates a project variable in the variable editor and
/// inserts a reference to it at the text selection.
/// </summary>
[SkipAutomaticCommandLoading]
internal sealed class AddNewVariableCommand : BaseCommand
{
    public AddNewVariableCommand()
    {
        Ready = true;
    }

    public override string Text => Zaldaren.Design.Properties.Resources.AddNewVariable;

    public override string ToolTipTitle => string.Empty;

    protected override void OnExecute(params object[] values)
    {
        var variables = Project.Variables;
        using var variableEditor = new VariableEditor(variables);
        variableEditor.Variable = null;
        if (variableEditor.ShowDialog() != DialogResult.OK)
            return;

        var variable = new Variable(variableEditor.VariableName, variableEditor.VariableDataType, variableEditor.VariableValue)
        {
            IsRandom = variableEditor.Random,
            RandomMin = variableEditor.RandomMin,
            RandomMax = variableEditor.RandomMax
        };
        variables.Add(variable);
        variables.NotifyVariableChanged(variable);

        FormatterContext.InsertReference(variable.Guid, Text, EditingText, true);
    }

    protected override void OnUpdate() =>
        Enabled = HasProject && FormatterContext.CanReference;
}
