/*
 * Exposes the content-library package meta that an item refers to.
 */
namespace Zaldaren.ThreeSixty.Model
{
    public interface IContentLibraryPackageMetaReference
    {
        IContentLibraryPackageMeta PackageReference { get; }
    }
}
