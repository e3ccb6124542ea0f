using System.Collections.Generic;

namespace Zaldaren.Design.Triggers;

/// <summary>
/// A model object that has variables used in it
/// </summary>
/// <remarks>This is an unstable interface and is for internal use only</remarks>
public interface IVariableReferenced
{
    /// <summary>
    /// Each item returned records a variable that this object uses.
    /// </summary>
    List<VariableReferenceItem> GetVariablesUsed();
}
