namespace Zaldaren.DataModel.Design.Projects;

using System;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

/// <summary>
/// This model holds variable information that the user creates to hold and track interaction data.
/// </summary>
[Schema(name: "var")]
public sealed class VariableModel : CollectionItemModel
{
    /// <summary>
    /// Returns a copy typed as VariableModel, so a clone keeps the concrete type and its schema
    /// name "var".
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
        => this.CloneModel<VariableModel>(deep);

    /// <summary>
    /// Gets or sets the name of the variable.
    /// </summary>
    [Schema(name: "name")]
    public StringValue Name { get; set; } = String.Empty;

    /// <summary>
    /// Gets or sets the data type of the variable.
    /// </summary>
    [Schema(name: "dataType")]
    public EnumValue<VariableDataType> DataType { get; set; } =
        VariableDataType.String;

    /// <summary>
    /// Gets or sets the value of the variable.
    /// </summary>
    [Schema(name: "val")]
    public StringValue Value { get; set; } = String.Empty;

    /// <summary>
    /// Gets or sets the type of the variable.
    /// </summary>
    [Schema(name: "type")]
    public EnumValue<VariableType> Type { get; set; } =
        VariableType.User;

    /// <summary>
    /// Gets or sets the property path of the variable if it's a system variable.
    /// </summary>
    [Schema(name: "propPath")]
    public StringValue PropertyPath { get; set; } = String.Empty;

    /// <summary>
    /// Gets or sets a value indicating whether the variable is random.
    /// </summary>
    [Schema(name: "isRandom")]
    public BooleanValue IsRandom { get; set; } = false;

    /// <summary>
    /// Gets or sets the minimum value of the random variable.
    /// </summary>
    [Schema(name: "randomMin")]
    public Int32Value RandomMin { get; set; } = 0;

    /// <summary>
    /// Gets or sets the maximum value of the random variable.
    /// </summary>
    [Schema(name: "randomMax")]
    public Int32Value RandomMax { get; set; } = 0;

    /// <summary>
    /// Gets or sets a value indicating whether the variable should default to empty if zero.
    /// </summary>
    [Schema(name: "defaultEmptyIfZero")]
    public BooleanValue DefaultEmptyIfZero { get; set; } = false;
}
