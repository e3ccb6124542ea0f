using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Projects;

/// <summary>
/// This model holds information about the variables that the user creates to hold
/// and track interaction data.
/// </summary>
[Schema(name: "varLst")]
[ChildElementInfo(elementType: typeof(VariableModel))]
public sealed class VariablesModel : ModelCompositeElement
{
    /// <summary>
    /// Clones the list together with its VariableModel children when deep is true.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
        => this.CloneModel<VariablesModel>(deep);
}
