/*
 * Collects the variables referenced by copied content and reconciles them with a different target
 * project on paste. GetVariables records each distinct variable with its name at copy time.
 * Restore processes the target once, merging, mapping or cloning each variable into it and
 * recording old-to-new mappings and renames. A conflict dialog may appear; declining it removes
 * the added copies and makes Restore return false. UpdateVariables then applies the mappings and
 * renames to each pasted provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Zaldaren.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI;
using Zaldaren.Model;

namespace Zaldaren.Design.DataModel.Clipboard
{
    [Serializable]
    public sealed class ClipboardVariables : IDisposable, IDeserializationCallback
    {
        /// <summary>
        /// Set only by OnDeserialization. The copy-side instance, whose variables belong to the
        /// source project, therefore never disposes them, while a deserialized instance disposes
        /// its own copies.
        /// </summary>
        [NonSerialized]
		private bool disposeVariables;

        /// <summary>
        /// Maps each clipboard variable to the target variable that pasted content should
        /// reference. It stays null until Restore processes a target, and a non-null value makes
        /// later Restore calls return at once.
        /// </summary>
        private Dictionary<IVariable, IVariable> variableMatches;
        /// <summary>
        /// Maps a renamed variable to the name it had before renaming. RenameVariable fills it and
        /// UpdateVariables reads it.
        /// </summary>
        private Dictionary<IVariable, string> renamedVariables;

        private readonly Guid projectGuid;
        /// <summary>
        /// When true, DropHandle variables are always cloned instead of merged.
        /// </summary>
        private readonly bool createNewVariables;

        public ClipboardVariables(Guid projectGuid, bool createNewVariables = false)
        {
            this.projectGuid = projectGuid;
            this.createNewVariables = createNewVariables;
        }

        /// <summary>
        /// Keyed by variable object, so a variable referenced by several providers appears only
        /// once. The value is its name at copy time.
        /// </summary>
        private Dictionary<IVariable, string> Variables { get; } = new Dictionary<IVariable, string>();

        public void Dispose()
        {
            if (disposeVariables)
            {
                Variables.Keys.ForEach(v => v.Dispose());
                Variables.Clear();
            }
        }

        /// <summary>
        /// Each provider's own project is searched if it has one, otherwise the given project.
        /// Guids not found there are skipped silently.
        /// </summary>
        public void GetVariables(IProject project, IEnumerable<IClipboardProjectDataProvider> projectDataProviders)
        {
            if(projectDataProviders == null)
                throw new ArgumentNullException("projectDataProviders");

			foreach (var cc in projectDataProviders)
            {
                var sourceProject = cc.Project ?? project;
                foreach (var variableGuid in cc.GetVariableGuids())
                {
                    var variable = sourceProject.Variables.Find(variableGuid);
                    if (variable != null)
                    {
                        if (!Variables.ContainsKey(variable))
                        {
                            Variables.Add(variable, variable.Name);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true without doing anything when pasting into the source project or when a match
        /// map already exists. Otherwise it returns false only when ProcessVariables reports a
        /// declined conflict.
        /// </summary>
        public bool Restore(IProject project)
        {
            if (project.Guid.Equals(projectGuid) || variableMatches != null)
                return true;

            variableMatches = ProcessVariables(project.Variables);
            return variableMatches != null;
        }

        /// <summary>
        /// Every match is applied before any rename. Each rename is passed the old name and the
        /// variable's current name.
        /// </summary>
        public void UpdateVariables(IClipboardProjectDataProvider projectDataProvider)
        {
            if (variableMatches != null && variableMatches.Count > 0)
            {
                foreach (var keyValuePair in variableMatches)
                {
                    projectDataProvider.UpdateVariable(keyValuePair.Key, keyValuePair.Value);
                }
            }

            if (renamedVariables != null && renamedVariables.Count > 0)
            {
                foreach (var keyValuePair in renamedVariables)
                {
                    projectDataProvider.RenameVariable(keyValuePair.Key, keyValuePair.Value, keyValuePair.Key.Name);
                }
            }
        }

        public void OnDeserialization(object sender)
        {
            disposeVariables = true;
        }

        /// <summary>
        /// Returns the combined clipboard-to-target map, or null when the user declines the
        /// conflict dialog. renamedVariables is reset on each call.
        /// </summary>
        private Dictionary<IVariable, IVariable> ProcessVariables(IVariables variables)
        {
            var originalVariableMap = new Dictionary<IVariable, IVariable>();
            var updatedVariables = new Dictionary<IVariable, IVariable>();
            renamedVariables = new Dictionary<IVariable, string>();
            // Snapshot taken before any additions, so the Except below can find exactly what this
            // call added.
            var existingVariables = variables.ToList();

            foreach (IVariable variable in Variables.Keys)
            {
                switch (variable.VariableType)
                {
                    case VariableType.DropHandle:
                        // DropHandle variables are merged only when new variables are not forced
                        // and the feature is unavailable. Otherwise they get a fresh clone.
                        if (!createNewVariables && !Features.CombinedResultsSlide.IsAvailable())
                        {
                            MergeVariable(variables, variable, updatedVariables, originalVariableMap);
                        }                       
                        else
                        {
                            CreateNewVariable(variables, variable, originalVariableMap);
                        }
                        break;
                    // Slide variables are always cloned, never merged with an existing one.
                    case VariableType.Slide:
                        CreateNewVariable(variables, variable, originalVariableMap);
                        break;
                    case VariableType.IsDrop:
                    case VariableType.UserVariable:
                        MergeVariable(variables, variable, updatedVariables, originalVariableMap);
                       break;
                    // Any other variable type throws, which aborts the whole restore.
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            // Only same-name matches end up in updatedVariables. When there are none, no dialog is
            // shown and the result is just the clone map.
            if (!updatedVariables.Any())
            {
                return originalVariableMap.Concat(updatedVariables)
                    .ToDictionary(keyValuePair => keyValuePair.Key, keyValuePair => keyValuePair.Value);
            }

            // A true result means the user accepted the proposed matches and renames, and the
            // merged map is returned.
            if (VariableConflict.Show(variables, Variables, updatedVariables, renamedVariables))
            {
                return
                    originalVariableMap.Concat(updatedVariables)
                        .ToDictionary(keyValuePair => keyValuePair.Key, keyValuePair => keyValuePair.Value);
            }

            // Declined: the copies added above are taken out again, so the cancelled paste leaves
            // no variable behind.
            foreach (var added in variables.Except(existingVariables).ToList())
            {
                variables.Remove(added);
            }

            // A null result makes Restore return false, so the paste stops.
            return null;
        }

        /// <summary>
        /// The clone gets a new Guid so it cannot collide with the original. The original is mapped
        /// to the clone, and the clone is renamed only when the unique name differs from the old
        /// one.
        /// </summary>
        private void CreateNewVariable(IVariables variables, IVariable variable, IDictionary<IVariable, IVariable> updatedVariables)
        {
            var oldName = variable.Name;
            var newName = VariableConflict.GetUniqueVariableName(variables, variable);
            var newVariable = (IVariable)variable.DeepClone();
            newVariable.Guid = Guid.NewGuid();
            variables.Add(newVariable);
            updatedVariables.Add(variable, newVariable);

            RenameVariable(newVariable, oldName, newName);
        }

        /// <summary>
        /// Four cases. Guid and name both point to one existing variable: nothing to do. Guid taken
        /// otherwise: clone with a new Guid. Name taken by a variable of the same data type and
        /// variable type: map onto it, which later triggers the dialog. Name taken by an
        /// incompatible variable: rename the clipboard variable and add a copy. Neither taken: add
        /// a copy.
        /// </summary>
        private void MergeVariable(IVariables variables, IVariable variable, IDictionary<IVariable, IVariable> updatedVariables, IDictionary<IVariable, IVariable> newVariables)
        {
            var sameGuid = variables.Find(variable.Guid);
            var sameName = variables.GetVariableByName(variable.Name);

            if (sameGuid != null && sameName != null && sameGuid.Equals(sameName))
            {
                // ignore - we are referencing the same variable                                
            }
            else if (sameGuid != null)
            {
                CreateNewVariable(variables, variable, newVariables);
            }
            else if (sameName != null)
            {
                if (sameName.VariableDataType == variable.VariableDataType && sameName.VariableType == variable.VariableType)
                {
                    updatedVariables.Add(variable, sameName);
                }
                else
                {
                    var orgName = variable.Name;
                    var newName = VariableConflict.GetUniqueVariableName(variables, variable);
                    // The clipboard variable itself is renamed before cloning, so the added copy
                    // carries the unique name and keeps the original Guid.
                    RenameVariable(variable, orgName, newName);
                    variables.Add((IVariable)variable.DeepClone());
                }
            }
            else // add to project
            {
                variables.Add((IVariable)variable.DeepClone());
            }
        }

        /// <summary>
        /// Equal names record nothing, so renamedVariables only holds real renames.
        /// </summary>
        private void RenameVariable(IVariable variable, string oldName, string newName)
        {
            if (oldName != newName)
            {
                variable.SetName(newName);
                renamedVariables.Add(variable, oldName);
            }
        }
    }
}
