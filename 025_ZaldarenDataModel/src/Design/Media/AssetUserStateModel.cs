/*
 * Stores an asset's user state as a size, and lets a System.Drawing.Size convert implicitly into a
 * new instance.
 */
namespace Zaldaren.DataModel.Design.Media;

using System.Drawing;
using Zaldaren.DataModel.SimpleModels;

/// <summary>
/// Represents the user state model for an asset.
/// </summary>
[Schema(name: "userState")]
public sealed class AssetUserStateModel : SizeModel
{
    public AssetUserStateModel()
    { }

    public AssetUserStateModel(Size size)
        : base(size)
    { }

    /// <summary>
    /// Lets callers assign a Size directly to AssetModel.UserState without building the model
    /// first.
    /// </summary>
    public static implicit operator AssetUserStateModel(Size value)
        => new(value);

    protected override ModelElement CloneModel(bool deep)
        => this.CloneModel<AssetUserStateModel>(deep);
}
