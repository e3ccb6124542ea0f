namespace Zaldaren.Design.ThreeDMedia;

/// <summary>
/// A 3D model (glTF binary) held as a project asset.
/// </summary>
public interface IThreeDObjectAsset : IAsset
{
}
