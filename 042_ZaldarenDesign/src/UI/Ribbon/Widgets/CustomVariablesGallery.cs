/*
 * Shows the project's user-defined variables as entries in a ribbon gallery submenu, sorted by
 * name, where picking one inserts a reference to that variable into the text being edited. The
 * gallery's command is bound to RefreshVariables, which clears and rebuilds the submenu through
 * the overridable BuildMenuItems and then sets the command's enabled and checked states. Each
 * entry carries a nested command holding the variable's Guid. That command works out its checked
 * state by comparing that Guid with FormatterContext.VariableGuid.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Zaldaren.Design.Commands;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.ToolTips;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Design.UI.Ribbon.Widgets;

public class CustomVariablesGallery : VariablesGallery
{
    public CustomVariablesGallery(string text)
        : base(text)
    {            
        Command = new RunDelegateCommand(text, RefreshVariables);
    }

    protected virtual void BuildMenuItems()
    {
        // Only variables of type User are offered here; a subclass can override this method and
        // pass a different set to AddVariables.
        AddVariables(ProjectFile.Current.Variables.Where(variable => variable.VariableType == VariableType.User));

        SizeGalleryToContent();
    }       

    protected void AddVariables(IEnumerable<IVariable> variables)
    {
        foreach (var variable in variables.OrderBy(variable => variable.Name, new NaturalStringComparer()))
        {
            // The text factory captures the variable, so the label is rebuilt from its current
            // name and value each time Text is read.
            subMenu.Items.Add(new GalleryMenuItem(new VariableContextMenuItemCommand(variable.Guid, () => dni(variable)), ""));
        }
    }
    void RefreshVariables()
    {
        // Clearing first keeps repeated refreshes from stacking duplicate entries.
        subMenu.Items.Clear();

        BuildMenuItems();

        var variables = subMenu.Items.OfType<RibbonMenuItem>();

        // With no user variables the submenu is empty, so the command is disabled.
        Command.Enabled = variables.Any();
        Command.Checked = variables.Any(item => (item.Command as VariableContextMenuItemCommand)?.VariableGuid == FormatterContext.VariableGuid);
    }

    internal static string dni(Design.Triggers.IVariable variable)
    {
        // For name "Score" and value "10" this gives "Score (10)"; with a null or empty value it
        // gives "Score " with a trailing space.
        return variable.Name + " " + (!String.IsNullOrEmpty(variable.Value) ? "(" + variable.Value + ")" : "");
    }

    [SkipAutomaticCommandLoading]
    private sealed class VariableContextMenuItemCommand : BaseCommand
    {
        private readonly Func<string> textFactory;

        public override string ToolTipTitle {
            get { return string.Empty; }
        }

        public override string Text {
            get { return textFactory(); }
        }

        public Guid VariableGuid { 
            get; 
        }

        public VariableContextMenuItemCommand(Guid variableGuid, Func<string> textFactory)
        {
            this.textFactory = textFactory;
            VariableGuid = variableGuid;
            // The command counts as ready from construction, with nothing to load first.
            Ready = true;
        }

        protected override void OnExecute(params object[] values)
        {
            FormatterContext.InsertReference(VariableGuid, "Inserting variable reference", EditingText, true);
        }        

        protected override void OnUpdate()
        {
            var value = FormatterContext.VariableGuid;
            Checked = value == VariableGuid;
        }        
    }
}
