/*
 * Collects the variables referenced by copied content and, when pasting into another project,
 * reconciles them with the target project's variables. GetVariables records each referenced
 * variable with its name at copy time. Restore runs ProcessVariables until one run succeeds; that
 * run reuses, clones or renames variables in the target and may ask the user through
 * VariableConflict. UpdateVariables then hands the resulting matches and renames to the provider,
 * so pasted content points at the target's variables. The recorded variables are also written to
 * and read from XML, with the copy-time name as an extra attribute on each variable element.
 */
namespace Zaldaren.Design;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design.Document;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;

[Serializable]
public sealed class ClipboardVariables : IDisposable, IDeserializationCallback
{
    public const string LocalName = "clipboardVariables";

    /// <summary>
    /// Maps each clipboard variable to its target variable and is filled by Restore. It stays null
    /// until a reconciliation succeeds, and being non-null marks that work as done.
    /// </summary>
    private Dictionary<IVariable, IVariable>? variableMatches;
    /// <summary>
    /// Maps each variable to the name it had before a rename during reconciliation; reset at the
    /// start of each ProcessVariables run.
    /// </summary>
    private Dictionary<IVariable, string>? renamedVariables;
    /// <summary>
    /// Set only by OnDeserialization, so Dispose releases the variables only for
    /// runtime-deserialized instances, not for ones that GetVariables filled with a live project's
    /// variables.
    /// </summary>
    private bool disposeVariables;
    private Guid projectGuid;
    private bool createNewVariables;

    /// <summary>
    /// The key is the variable object and the value its name when it was collected or read.
    /// </summary>
    private Dictionary<IVariable, string> Variables { get; } = [];

    public ClipboardVariables(Guid projectGuid, bool createNewVariables = false)
    {
        this.projectGuid = projectGuid;
        this.createNewVariables = createNewVariables;
    }

    public ClipboardVariables(XElement element, IXContext context) => ReadXElement(element, context);

    public void Dispose()
    {
        if (disposeVariables)
        {
            foreach (var key in Variables.Keys)
            {
                key.Dispose();
            }

            Variables.Clear();
        }
    }

    public void GetVariables(
        IProject project,
        IEnumerable<IClipboardProjectDataProvider> projectDataProviders)
    {
        if (projectDataProviders == null)
        {
            throw new ArgumentNullException(nameof(projectDataProviders));
        }

        foreach (var projectProvider in projectDataProviders)
        {
            // A provider without its own project falls back to the given project for the guid
            // lookup.
            var sourceProject = projectProvider.Project ?? project;
            foreach (var variableGuid in projectProvider.GetVariableGuids())
            {
                var variable = sourceProject.Variables.Find(variableGuid);
                // Guids the source project cannot resolve are skipped, and a variable referenced
                // by several providers is stored only once.
                if (variable != null && !Variables.ContainsKey(variable))
                {
                    Variables.Add(variable, variable.Name);
                }
            }
        }
    }

    public bool Restore(IProject project)
    {
        // Pasting into the source project needs no remapping, and a successful earlier run is not
        // repeated. After a declined run variableMatches is still null, so the next Restore
        // processes again.
        if (projectGuid.Equals(project.Guid) || variableMatches != null)
        {
            return true;
        }

        variableMatches = ProcessVariables(project.Variables);
        return variableMatches != null;
    }

    public void UpdateVariables(IClipboardProjectDataProvider projectDataProvider)
    {
        if (variableMatches?.Count > 0)
        {
            foreach (var match in variableMatches)
            {
                projectDataProvider.UpdateVariable(match.Key, match.Value);
            }
        }

        if (renamedVariables?.Count > 0)
        {
            foreach (var renamed in renamedVariables)
            {
                // By this point the key already carries its new name, so the provider gets the old
                // name first and then the new one.
                projectDataProvider.RenameVariable(renamed.Key, renamed.Value, renamed.Key.Name);
            }
        }
    }

    #region SerializationConstants

    private static class SerializationConstants
    {
        public const string ClipboardVariableName = "clipboardVariableName";
        public const string CreateNewVariables = "createNewVariables";
        public const string ProjectGuid = "projectGuid";
        public const string Variables = "variables";
    }

    #endregion

    public void OnDeserialization(object? sender) => disposeVariables = true;
    #region IXSerializable

    public XElement CreateXElement(IXWriter writer, XName? name = null)
    {
        var element = new XElement(name ?? LocalName,
            new XAttribute(SerializationConstants.ProjectGuid, projectGuid),
            new XAttribute(SerializationConstants.CreateNewVariables, createNewVariables));
        // With no variables the child element is omitted, and ReadXElement then returns early,
        // leaving the set empty.
        if (Variables.Any())
        {
            // This literal matches SerializationConstants.Variables, the name that ReadXElement
            // looks up.
            var clipboardVariables = new XElement("variables");
            foreach (var keyValuePair in Variables)
            {
                var variableElement = keyValuePair.Key.CreateXElement(writer, null);
                // The copy-time name is added to each variable's own element and read back as the
                // dictionary value.
                variableElement.Add(new XAttribute(SerializationConstants.ClipboardVariableName, keyValuePair.Value));
                clipboardVariables.Add(variableElement);
            }

            element.Add(clipboardVariables);
        }

        return element;
    }

    public void ReadXElement(XElement element, IXContext context)
    {
        projectGuid = element.Attribute(SerializationConstants.ProjectGuid, Guid.Empty);
        createNewVariables = element.Attribute(SerializationConstants.CreateNewVariables, false);

        var clipboardVariables = element.Element(SerializationConstants.Variables)?.Elements();
        if (clipboardVariables == null)
        {
            return;
        }

        foreach (var variableElement in clipboardVariables)
        {
            // The context turns each element into a variable; Dictionary.Add throws if two
            // elements produce equal keys.
            Variables.Add(context.CreateVariable(variableElement),
                (string)variableElement.Attribute(SerializationConstants.ClipboardVariableName)!);
        }
    }

    #endregion

    /// <summary>
    /// Every variable type tries to reuse a target variable (built-in, system and player variables
    /// keep their fixed guid and name, so they map onto the target's own); a guid clash gets a fresh
    /// copy. The conflict dialog appears only when some variable would merge into an existing one
    /// by name.
    /// </summary>
    private Dictionary<IVariable, IVariable>? ProcessVariables(IVariables variables)
    {
        // At the MergeVariable call, this dictionary is passed as its newVariables parameter.
        // Guid-clash copies therefore land here, while merges by name land in updatedVariables.
        var matches = new Dictionary<IVariable, IVariable>();
        var updatedVariables = new Dictionary<IVariable, IVariable>();
        renamedVariables = [];
        // This snapshot of the target's variables is taken before any change, so a declined paste
        // can tell which ones were added below.
        var existingVariables = variables.ToList();

        foreach (var variable in Variables.Keys)
        {
            switch (variable.VariableType)
            {
                case VariableType.BuildIn:
                case VariableType.System:
                case VariableType.User:
                case VariableType.Property:
                    MergeVariable(variables, variable, updatedVariables, matches);
                    break;
                default:
                    // Any other variable type aborts the whole reconciliation with an exception.
                    throw new ArgumentOutOfRangeException();
            }
        }

        if (!updatedVariables.Any())
        {
            // updatedVariables is empty here, so the result holds only the guid-clash copies.
            return matches.Concat(updatedVariables).ToDictionary(keyValuePair => keyValuePair.Key,
                keyValuePair => keyValuePair.Value);
        }

        // The dialog also receives renamedVariables. A true result accepts both the guid-clash
        // copies and the merges by name.
        if (VariableConflict.Show(variables, Variables, updatedVariables, renamedVariables))
        {
            return matches.Concat(updatedVariables).ToDictionary(keyValuePair => keyValuePair.Key,
                keyValuePair => keyValuePair.Value);
        }

        // Declined: the copies added above are taken out again, so the cancelled paste leaves no
        // variable behind.
        foreach (var added in variables.Except(existingVariables).ToList())
        {
            variables.Remove(added);
        }

        return null;
    }

    private void CreateNewVariable(IVariables variables, IVariable variable,
        IDictionary<IVariable, IVariable> updatedVariables)
    {
        var oldName = variable.Name;
        // The unique name is computed against the target's variables as they stand, before the
        // clone is added.
        var newVariableName = VariableConflict.GetUniqueVariableName(variables, variable);
        var newVariable = (IVariable)variable.DeepClone();
        // The clone gets a fresh guid so it no longer collides with the target variable that holds
        // the original guid.
        newVariable.Guid = Guid.NewGuid();
        variables.Add(newVariable);
        updatedVariables.Add(variable, newVariable);
        // The rename is applied to the clone, so the renamedVariables entry is keyed by the
        // variable added to the target.
        RenameVariable(newVariable, oldName, newVariableName);
    }

    private void MergeVariable(IVariables variables, IVariable variable, IDictionary<IVariable, IVariable> updatedVariables,
        IDictionary<IVariable, IVariable> newVariables)
    {
        var variableByGuid = variables.Find(variable.Guid);
        var variableByName = variables.GetVariableByName(variable.Name);
        // When guid and name resolve to the same target variable, it already exists unchanged and
        // no mapping is recorded.
        if (variableByGuid != null && variableByName != null && variableByGuid.Equals(variableByName))
        {
            // Same variable
            return;
        }

        if (variableByGuid != null)
        {
            // Different variable with same guid, but a different name
            CreateNewVariable(variables, variable, newVariables);
            return;
        }

        if (variableByName != null)
        {
            // A name match is merged only when both data type and variable type agree. Two
            // variables with the same name but different data types take the rename path below
            // instead.
            if (variableByName.VariableDataType == variable.VariableDataType &&
                variableByName.VariableType == variable.VariableType)
            {
                updatedVariables.Add(variable, variableByName);
                return;
            }

            // Here the clipboard variable itself is renamed before cloning, so the added clone
            // carries the new name and the original guid.
            RenameVariable(variable, variable.Name, VariableConflict.GetUniqueVariableName(variables, variable));
            variables.Add((IVariable)variable.DeepClone());
        }
        else
        {
            // With neither the guid nor the name in use, a clone keeping the original guid and
            // name is added.
            variables.Add((IVariable)variable.DeepClone());
        }
    }

    private void RenameVariable(IVariable variable, String oldName, String newName)
    {
        // Unchanged names are not recorded, so UpdateVariables sees only actual renames.
        if (oldName == newName)
        {
            return;
        }

        variable.SetName(newName);
        // The null-forgiving access relies on ProcessVariables resetting renamedVariables before
        // any merge runs.
        renamedVariables!.Add(variable, oldName);
    }
}
