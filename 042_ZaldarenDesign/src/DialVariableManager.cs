/*
 * Holds temporary references to the variables of dial shapes while an operation runs. It collects
 * the variable of every shape whose DialType is not None and enlists the project variables in the
 * undo group. It then registers each variable under one fresh Guid, and Dispose removes those
 * references with the same Guid.
 */
namespace Zaldaren.Design;

using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Undo;
using System;
using System.Collections.Generic;
using System.Linq;

internal class DialVariableManager : IDisposable
{
    private Guid dummyObjectRefGuid;
    private IList<IControlVariable>? dialVariables;

    internal void AddTemporaryDialVariableReferences(IUndoGroup undoGroup, IReadOnlyList<IShape> shapeCollection)
    {
        // See if any controls are dials and add temporary variable references to their variables
        this.dialVariables = shapeCollection.Where(s => s.DialData.DialType is not DialType.None)
            .Select(s => s.DialData.Variable).ToList();

        // With no dial shapes, nothing is enlisted and no Guid is created.
        if (!this.dialVariables.Any())
        {
            return;
        }

        undoGroup.Add(ProjectFile.Current.Variables);

        // A single Guid is shared by all references so Dispose can remove exactly these.
        this.dummyObjectRefGuid = Guid.NewGuid();
        foreach (var controlVariable in this.dialVariables)
        {
            ProjectProvider.Current.AddTemporaryVariableReference(controlVariable.Guid, this.dummyObjectRefGuid);
        }
    }

    public void Dispose()
    {
        foreach (var controlVariable in this.dialVariables)
        {
            ProjectProvider.Current.RemoveTemporaryVariableReference(controlVariable.Guid, this.dummyObjectRefGuid);
        }
    }
}
